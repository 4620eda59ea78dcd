/*
 * A visitor's brief profile plus the long visit time.
 */
namespace ZenteDex.Network
{
    public class UserVisitHistoryEx: UserBriefProfile
    {
        public long visitTime;
    }
}
