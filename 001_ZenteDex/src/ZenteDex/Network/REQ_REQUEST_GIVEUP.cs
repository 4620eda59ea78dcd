/*
 * Give-up request that names its target by eRequestType and a long unique key.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class REQ_REQUEST_GIVEUP : Req_Base
    {
        public eRequestType RequestType;
        public long RequestUniqueKey;
    }
}
