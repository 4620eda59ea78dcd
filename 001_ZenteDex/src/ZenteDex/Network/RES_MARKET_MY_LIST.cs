/*
 * Reply carrying the player's RsDBMarket.
 */
namespace ZenteDex.Network
{
    public class RES_MARKET_MY_LIST : Res_Base
    {
        public RsDBMarket dbMarket;
    }
}
