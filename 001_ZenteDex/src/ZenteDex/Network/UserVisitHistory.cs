/*
 * One visit record: visitor id and long time.
 */
namespace ZenteDex.Network
{
    public class UserVisitHistory
    {
        public string visitorId;
        public long regTime;
    }
}
