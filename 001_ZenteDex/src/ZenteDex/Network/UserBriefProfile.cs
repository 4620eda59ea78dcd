/*
 * Short player profile; UserProfile and UserVisitHistoryEx extend it with more fields.
 */
namespace ZenteDex.Network
{
    public class UserBriefProfile
    {
        public string playerId;
        public string nickname;
        public int level;
        public string todayWord;
        public long lastLoginTime;
        public string profileUrl;
    }
}
