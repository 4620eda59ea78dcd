/*
 * Record of one notice shown to a player: its group (timeline or guest book), its type and read
 * state, the content id, the id, nickname, level and profile url of the player behind it, a
 * combinedCount and a long modTime.
 */
namespace ZenteDex.Network
{
    public class PlayerNotice
    {
        /// <summary>
        /// Types cover loves on articles and on comments, comments, replies to comments, and new
        /// followers.
        /// </summary>
        public enum NoticeType
        {
            LOVE_ARTICLE,
            LOVE_COMMENT,
            COMMENT,
            COMMENT_REPLY,
            ADD_FOLLOWER,
        }

        public enum NoticeState
        {
            NEW,
            READ,
            ADD,
        }

        public enum NoticeGroup
        {
            TIMELINE,
            GUEST_BOOK,
        }

        public long noticeSeq;
        public NoticeGroup noticeGroup;
        public NoticeType noticeType;
        public NoticeState noticeState;
        public string contentId;
        public string noticePlayerId;
        public string noticePlayerNickname;
        public int noticePlayerLevel;
        public string noticeProfileUrl;
        public int combinedCount;
        public long modTime;
    }
}
