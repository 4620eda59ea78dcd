/*
 * Comment write request that wraps a single WriteComment object.
 */
namespace ZenteDex.Network
{
    public class REQ_TIMELINE_COMMENT_WRITE : Req_Base
    {
        public WriteComment Comment;
    }
}
