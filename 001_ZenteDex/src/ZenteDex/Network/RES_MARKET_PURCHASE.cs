/*
 * Purchase reply: the listing state, the key to remove, the purchased item id, a profile, and
 * inventory changes.
 */
namespace ZenteDex.Network
{
    public class RES_MARKET_PURCHASE : Res_Base
    {
        public eMarketItemState MarketItemState;
        public long Remove_MarketUniqueKey;
        public int PurchaseItemId;
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
