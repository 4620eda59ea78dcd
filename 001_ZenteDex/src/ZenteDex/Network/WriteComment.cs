/*
 * Plain data of one comment: target article and its author, the commenter's nickname and level,
 * the text, and tagged player ids.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class WriteComment
    {
        public string articleId;
        public string authorId;
        public string commenterNickname;
        public int commenterLevel;
        public string content;
        public List<string> tagPlayerIds;
    }
}
