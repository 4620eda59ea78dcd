/*
 * A player's saved tutorial point, tutorial id, reward id and time.
 */
namespace ZenteDex.Network
{
    public class UserTutorial
    {
        public string playerId;
        public int savePointId;
        public int tutorialId;
        public int rewardId;
        public long regTime;
    }
}
