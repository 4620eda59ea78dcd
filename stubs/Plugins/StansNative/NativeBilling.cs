// Stands in for Stan's Assets Android Native / IOS Native billing. Billing is not rebuilt: the store
// calls reach no store and nothing answers them, so nothing is ever bought (the game calls them only
// on a device platform). The templates keep the product and purchase fields the game fills.
public static class AN_BillingProxy
{
    public static void Connect(string ids, string base64EncodedPublicKey) { }
    public static void RetrieveProducDetails() { }
    public static void Purchase(string sku, string developerPayload) { }
    public static void Consume(string sku) { }
}

public static class IOSNativeMarketBridge
{
    public static void loadStore(string ids) { }
}

public class GoogleProductTemplate
{
    public string SKU, LocalizedPrice, Title, Description, PriceCurrencyCode, OriginalJson;
    public long PriceAmountMicros;
}

public class GooglePurchaseTemplate
{
    public string SKU, packageName, developerPayload, orderId, token, signature, originalJson;
    public long time;
    public int state;

    public void SetState(string code) { int.TryParse(code, out state); }
}

public class IOSProductTemplate
{
    public string DisplayName, Description, LocalizedPrice, CurrencyCode, CurrencySymbol;
    public float Price;
    public bool IsAvaliable;
}
