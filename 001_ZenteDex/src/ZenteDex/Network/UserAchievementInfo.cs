/*
 * Sorts achievements into four maps by int key, one per state: processing, completed, rewarded and
 * ended.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserAchievementInfo
    {
        public Dictionary<int, UserAchievement> processingUserAchievementMap;
        public Dictionary<int, UserAchievement> completedUserAchievementMap;
        public Dictionary<int, UserAchievement> rewardedUserAchievementMap;
        public Dictionary<int, UserAchievement> endedUserAchievementMap;
    }
}
