/*
 * Request that registers a market sale: item id, count and price, plus dressroomItemId, sent to
 * the sale-register path.
 */
namespace ZenteDex.Network
{
    public class RegisterSaleReq : Req_Valrinor
    {
        public int itemId;
        public int itemCount;
        public int itemPrice;
        public long dressroomItemId;
        public override string Url { get { return "myhome_game://v1/market/sale/register"; } }
    }
}
