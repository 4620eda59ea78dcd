/*
 * A player's core game state: level, exp, currencies, container ids, daily counters and tutorial
 * completion.
 */
namespace ZenteDex.Network
{
    public class UserGameData
    {
		/// <summary>
		/// Three tutorial stages as ints from 0 to 2, the same type as completedAllTutorial.
		/// </summary>
		public const int TUTORIAL_STATE_PROGRESSING = 0;
		public const int TUTORIAL_STATE_COMPLETE_STEP_1 = 1;
		public const int TUTORIAL_STATE_COMPLETE_ALL = 2;
	
		public string playerId;
        public int level;
        public int exp;
        /// <summary>
        /// Gold is the only long currency here; heart and both cash kinds are ints.
        /// </summary>
        public long gold;
        public int heart;
        public int cashFree;
        public int cashPay;
        public int inventoryId;
        public int dressroomId;
        public int userMarketId;
        public int foodCount;
        public int heartCount;
        public long dailyResetTime;
        public int completedAllTutorial;
    }
}
