/*
 * Listing reply with the added RsDBMarketItem and inventory changes.
 */
namespace ZenteDex.Network
{
    public class RES_MARKET_SIGNUP : Res_Base
    {
        public RsDBMarketItem AddMarketItem;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
