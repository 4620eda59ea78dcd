/*
 * Request to pass the wait time of the request given by type and key.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class REQ_REQUEST_PASS_WAIT_TIME : Req_Base
    {
        public eRequestType RequestType;
        public long RequestUniqueKey;
    }
}
