/*
 * A text notice with a sequence number, active time window, authors and timestamps.
 */
namespace ZenteDex.Network
{	
    public class SimpleNotice
    {
        public enum State { INACTIVE, ACTIVE }

        public int seq;
        public string content;
        /// <summary>
        /// An int, so compare it to (int)State.ACTIVE, which is 1.
        /// </summary>
        public int state;
        public long beginTime;
        public long endTime;
        public string regUserId;
        public string modUserId;
        public long regTime;
        public long modTime;
    }
}
