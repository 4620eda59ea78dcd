/// <summary>
/// Sell-source kinds; three members with implicit values 0, 1 and 2.
/// </summary>
public enum SELL_TYPE
{
    SELL_ROOM,
    SELL_TEMP,
    SELL_INVEN,
}
