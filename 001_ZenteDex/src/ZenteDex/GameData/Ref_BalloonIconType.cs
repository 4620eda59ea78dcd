/*
 * Balloon icon kinds numbered implicitly from NONE as 0 to DIALOG as 15, so Max is 16.
 */
namespace ZenteDex.GameData
{
    /// <summary>
    /// The BalloonIconType table rows follow this order.
    /// </summary>
    public enum Ref_BalloonIconType
    {
        NONE,
        FARMINGRESULT,
        CRAFTING,
        UPGRADEPROGRESS,
        UPGRADEREADY,
        UPGRADEFINISH,
        ZONEOPEN,
        SHORTCUT,
        UI_LINK,
        FRIENDHEART,
        FRIENDFOOD,
        CLEANFOOD,
        MARKETSALE,
        MARKETSOLD,
        MAILBOXNEW,
        DIALOG,
        /// <summary>
        /// Inserting a member above Max shifts every later value, and so the table row each one
        /// matches.
        /// </summary>
        Max,
    }
}
