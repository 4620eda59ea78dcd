/// <summary>
/// Market tabs: ProductSell (zero, the default) or ProductPurchase.
/// </summary>
public enum eMarketTabType
{
    ProductSell,
    ProductPurchase,
}
