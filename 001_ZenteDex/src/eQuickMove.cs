/// <summary>
/// Shortcuts an item or quest step offers; callers test each bit.
/// </summary>
[System.Flags]
public enum eQuickMove
{
    None = 0,
    Inven = 1 << 0,
    InvenParent = 1 << 1,
    FieldObject = 1 << 2,
    Farm = 1 << 3,
    FarmStart = 1 << 4,
    Crafting = 1 << 5,
    Shop = 1 << 6,
    ShopNpc = 1 << 7,
    CashShop = 1 << 8,
    Market = 1 << 9,
    Request = 1 << 10,
    Dressroom = 1 << 11,
    FriendVisit = 1 << 12,
}
