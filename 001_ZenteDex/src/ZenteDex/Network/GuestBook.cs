/*
 * Data record for one guest book entry: host, guest and player ids, a nickname and level, a Type
 * of GENERAL, NOTICE or PRIVATE, a state, the content and a comment, and two long time stamps for
 * registration and comment.
 */
namespace ZenteDex.Network
{
    public class GuestBook
    {
        public enum Type
        {
            GENERAL,
            NOTICE,
            PRIVATE,
        }

        public enum STATE
        {
            ACTIVE,
        }

        public string guestBookId;
        public string hostId;
        public string guestId;
        public string playerId;
        public string nickname;
        public int level;
        public Type type;
        public eGUESTBOOK_STATE state;
        public string content;
        public string comment;
        public long regTime;
        public long commentTime;
    }
}
