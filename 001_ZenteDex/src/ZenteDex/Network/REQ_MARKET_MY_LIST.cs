/*
 * Request for the player's own market list; it adds no fields to Req_Base.
 */
namespace ZenteDex.Network
{
    public class REQ_MARKET_MY_LIST : Req_Base
    {
    }
}
