/*
 * Shared base for player and NPC requests, holding the owner id, a numeric state and two long
 * timestamps.
 */
namespace ZenteDex.Network
{
    public class CommonUserRequest
    {
        /// <summary>
        /// These numbers differ from DemandSlot.State ordinals, where WAIT is 1 and COMPLETE is 2,
        /// so don't cast between the two.
        /// </summary>
        public const int STATE_REGISTER = 0;
        public const int STATE_COMPLETE = 1;
        public const int STATE_WAIT = 2;
        public const int STATE_TERMINATE = 3;

        public string playerId;
        public int state;
        public long regTime;
        public long modTime;
    }
}
