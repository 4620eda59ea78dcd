/*
 * Request to write a game feed article at a fixed timeline endpoint; besides the user article's
 * fields, it carries the feed type, tags, two values and image links.
 */
namespace ZenteDex.Network
{
    public class WriteGameFeedArticleReq : Req_Valrinor
    {
        public string nickname;
        public int level;
        public string content;
        public int openLevel;
        public string lang;
        public string imageUrl;
        public string thumbnailUrl;
        public int gameFeedType;
        public string gameFeedTags;
        public string gameFeedValue1;
        public string gameFeedValue2;
        public override string Url { get { return "myhome_social://v1/timeline/writeGameFeedArticle"; } }
    }
}
