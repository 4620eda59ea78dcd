/*
 * Request for the blocked friend list; it adds no fields to Req_Base.
 */
namespace ZenteDex.Network
{
    public class REQ_BLOCKFRIEND_LIST : Req_Base
    {
    }
}
