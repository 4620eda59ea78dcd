/*
 * Request for timeline articles by a list of ids, on behalf of readerId.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class REQ_TIMELINE_GET_ARTICLES : Req_Base
    {
        public string readerId;
        public List<string> articleIds;
    }
}
