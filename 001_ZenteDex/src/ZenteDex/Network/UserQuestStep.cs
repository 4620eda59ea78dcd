/*
 * One quest step: ids, type, a progress state of 0 or 1, a long value and a change time.
 */
namespace ZenteDex.Network
{
    public class UserQuestStep
    {
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;

        public const int CHECK_TYPE_BY_ACTION = 0;
        public const int CHECK_TYPE_AT_VIEW = 1;

        public int questId;
        public int stepId;
        public int stepType;
        public int state;
        public long val;
        public long modTime;
    }
}
