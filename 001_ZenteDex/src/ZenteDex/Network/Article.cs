/*
 * Timeline article as received: author details, type, visibility level, text or admin content, an
 * attached game feed, and reaction counts.
 */
namespace ZenteDex.Network
{
    public class Article
    {
        public enum Type
        {
            GAME_FEED,
            ADMIN_TEXT,
            ADMIN_IMAGE,
            ADMIN_TARGET,
        }

        // openLevel values (0: everyone).
        public static class OpenLevel
        {
            public const int FOLLOWER = 2;
        }

        public string articleId;
        public string authorId;
        public string nickname;
        public int level;
        public string profileUrl;
        public int npcId;
        public Type type;
        /// <summary>
        /// Holds an Article.OpenLevel value, such as FOLLOWER.
        /// </summary>
        public int openLevel;
        public string content;
        public string imageUrl;
        public string linkUrl;
        public string adminBody;
        public string adminBodyImageUrl;
        public GameFeed gameFeed;
        public long regTime;
        public int loveCount;
        public int commentCount;
        public int shareCount;
        public bool canLove;
        public bool canComment;
        /// <summary>
        /// The viewer's own preference on this article, as a ReadingHistory.PreferenceType.
        /// </summary>
        public ReadingHistory.PreferenceType preferenceType;
    }
}
