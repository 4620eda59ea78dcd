/*
 * Request to open a market slot; it adds no fields to Req_Base.
 */
namespace ZenteDex.Network
{
    public class REQ_MARKET_OPEN_SLOT : Req_Base
    {
    }
}
