/*
 * Slot open reply with the next market expand id and a profile.
 */
namespace ZenteDex.Network
{
    public class RES_MARKET_OPEN_SLOT : Res_Base
    {
        public int NextMarketExpandId;
        public RsDBProfile Profile;
    }
}
