/*
 * Market purchase request that names a listing by MarketUserID and MarketUniqueKey.
 */
namespace ZenteDex.Network
{
    public class REQ_MARKET_PURCHASE : Req_Base
    {
        public string MarketUserID;
        public long MarketUniqueKey;
    }
}
