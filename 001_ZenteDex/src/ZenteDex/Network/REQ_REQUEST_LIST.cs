/*
 * Request for the request list; it adds no fields to Req_Base.
 */
namespace ZenteDex.Network
{
    public class REQ_REQUEST_LIST : Req_Base
    {
    }
}
