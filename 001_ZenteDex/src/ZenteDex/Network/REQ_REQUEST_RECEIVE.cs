/*
 * Receive request for the request given by eRequestType and unique key.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class REQ_REQUEST_RECEIVE : Req_Base
    {
        public eRequestType RequestType;
        public long RequestUniqueKey;
    }
}
