/*
 * Request that adds or removes readerId's preference on articleId, depending on addOrSubtract.
 */
namespace ZenteDex.Network
{
    public class REQ_TIMELINE_PREFER_ARTICLE : Req_Base
    {
        public string articleId;
        public string readerId;
        public bool addOrSubtract;
    }
}
