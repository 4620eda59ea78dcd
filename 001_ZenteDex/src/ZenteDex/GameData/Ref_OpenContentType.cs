/*
 * Enum of content kinds: item, zone open, farm, crafting and upgrade.
 */
namespace ZenteDex.GameData
{
    public enum Ref_OpenContentType
    {
        ITEM,
        ZONEOPEN,
        FARM,
        CRAFTING,
        UPGRADE,
    }
}
