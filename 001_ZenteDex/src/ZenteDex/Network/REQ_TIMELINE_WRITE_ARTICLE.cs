/*
 * Article write request that wraps one WriteGameFeedArticle.
 */
namespace ZenteDex.Network
{
    public class REQ_TIMELINE_WRITE_ARTICLE : Req_Base
    {
        public WriteGameFeedArticle GFWriteArticle;
    }
}
