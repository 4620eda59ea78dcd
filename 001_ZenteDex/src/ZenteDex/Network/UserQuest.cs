/*
 * One quest's state and steps; state uses constants 0 to 3 and readState the two read constants.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserQuest
    {
        /// <summary>
        /// Same values as the state constants of UserAchievement.
        /// </summary>
        public const int STATE_PROGRESSING = 0;
        public const int STATE_COMPLETED = 1;
        public const int STATE_REWARDED = 2;
        public const int STATE_END = 3;

        public const int READ_STATE = 1;
        public const int UNREAD_STATE = 0;
        
        public int questId;
        public int state;
        public List<UserQuestStep> userQuestSteps;
        public int readState; //1:읽음 0:안읽음
    }
}
