/*
 * Article comment: commenter id, text, modDate and love count.
 */
namespace ZenteDex.Network
{
    public class ArticleComment
    {
        public string commenterId;
        public string content;
        public long modDate;
        public int loveCount;
    }
}
