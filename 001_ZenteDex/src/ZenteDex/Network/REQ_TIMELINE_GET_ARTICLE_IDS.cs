/*
 * Paged article id request for readerId, with the window set by offset and limit.
 */
namespace ZenteDex.Network
{
    public class REQ_TIMELINE_GET_ARTICLE_IDS : Req_Base
    {
        public string readerId;
        public int offset;
        public int limit;
    }
}
