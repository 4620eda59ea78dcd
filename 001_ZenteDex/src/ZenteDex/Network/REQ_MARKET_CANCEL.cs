/*
 * Market cancel request that names the listing by MarketUniqueKey.
 */
namespace ZenteDex.Network
{
    public class REQ_MARKET_CANCEL : Req_Base
    {
        public long MarketUniqueKey;
    }
}
