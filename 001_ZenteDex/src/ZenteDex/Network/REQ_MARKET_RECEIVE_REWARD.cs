/*
 * Request to receive the market reward for the listing in MarketUniqueKey.
 */
namespace ZenteDex.Network
{
    public class REQ_MARKET_RECEIVE_REWARD : Req_Base
    {
        public long MarketUniqueKey;
    }
}
