/*
 * An event id with long start and end times.
 */
namespace ZenteDex.Network
{
    public class PeriodicEvent
    {
        public int id;
        public long startTime;
        public long endTime;
    }
}
