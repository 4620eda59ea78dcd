/*
 * Accept request that names a request by type and unique key, with a Friend_UserId string.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class REQ_REQUEST_ACCEPT : Req_Base
    {
        public eRequestType RequestType;
        public long RequestUniqueKey;
        public string Friend_UserId;
    }
}
