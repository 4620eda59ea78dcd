/*
 * One achievement's progress: its id, a state constant from 0 to 3, step and progress ids, and
 * current versus target long values.
 */
namespace ZenteDex.Network
{
    public class UserAchievement
    {
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;
        public const int STATE_REWARDED = 2;
        public const int STATE_END = 3;

        public int achieveId;
        public int state;
        public int stepType;
        public int progressId;
        public long progressValue;
        public long targetValue;
    }
}
