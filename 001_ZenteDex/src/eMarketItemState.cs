/// <summary>
/// Market item state: None (zero), Normal or IsAlreadySell.
/// </summary>
public enum eMarketItemState
{
    None,
    Normal,
    IsAlreadySell,
}
