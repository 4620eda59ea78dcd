/*
 * Plain data of a game feed article: author, nickname, level, feed type, text, open level, tag,
 * two values and image links.
 */
namespace ZenteDex.Network
{
    public class WriteGameFeedArticle
    {
        public string authorId;
        public string nickname;
        public int level;
        public int type;
        public string content;
        public int openLevel;
        public string tag;
        public string value1;
        public string value2;
        public string imageUrl;
        public string thumbnailUrl;
    }
}
