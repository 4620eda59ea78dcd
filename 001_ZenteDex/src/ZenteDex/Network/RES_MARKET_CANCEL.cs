/*
 * Market cancel reply: the listing state, the key to remove, a profile, and inventory changes.
 */
namespace ZenteDex.Network
{
    public class RES_MARKET_CANCEL : Res_Base
    {
        public eMarketItemState MarketItemState;
        public long Remove_MarketUniqueKey;
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
