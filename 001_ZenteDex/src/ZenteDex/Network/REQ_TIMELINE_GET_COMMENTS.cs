/*
 * Paged comment request for one article, on behalf of readerId.
 */
namespace ZenteDex.Network
{
    public class REQ_TIMELINE_GET_COMMENTS : Req_Base
    {
        public string readerId;
        public string articleId;
        public int offset;
        public int limit;
    }
}
