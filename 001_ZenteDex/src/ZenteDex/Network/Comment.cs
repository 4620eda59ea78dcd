/*
 * Timeline comment numbered by commentNo within articleId, with commenter details, text, regTime,
 * loves and the viewer's preference.
 */
namespace ZenteDex.Network
{
    public class Comment
    {
        public string articleId;
        public int commentNo;
        public string commenterId;
        public string playerId;
        public string nickname;
        public int level;
        public string profileUrl;
        public string content;
        public long regTime;
        public int loveCount;
        public ReadingHistory.PreferenceType preferenceType;
    }
}
