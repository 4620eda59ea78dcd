/*
 * Reward receive reply with the listing key to remove and a profile.
 */
namespace ZenteDex.Network
{
    public class RES_MARKET_RECEIVE_REWARD : Res_Base
    {
        public long Remove_MarketUniqueKey;
        public RsDBProfile Profile;
    }
}
