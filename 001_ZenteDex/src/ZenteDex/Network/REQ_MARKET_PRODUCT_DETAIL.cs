/*
 * Request for the market product detail of one ItemId.
 */
namespace ZenteDex.Network
{
    public class REQ_MARKET_PRODUCT_DETAIL : Req_Base
    {
        public int ItemId;
    }
}
