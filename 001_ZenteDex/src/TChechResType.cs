/// <summary>
/// Response kinds to check, names as spelled; values 0 to 4.
/// </summary>
public enum TChechResType
{
    BUY_ITEM,
    SELL_ITEM,
    EDIT_COMPLETE,
    REWARD_ITEM,
    CRAFT_COMPLETE,
}
