/*
 * Request for the friend list; it adds no fields to Req_Base.
 */
namespace ZenteDex.Network
{
    public class REQ_FRIEND_LIST : Req_Base
    {
    }
}
