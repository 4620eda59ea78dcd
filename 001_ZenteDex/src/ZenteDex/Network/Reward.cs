/*
 * Generic reward whose rewardType takes constants 1 to 7, with separate item, gf, zone and gender
 * fields.
 */
namespace ZenteDex.Network
{
    public class Reward
    {
        public const int REWARD_TYPE_EXP = 1;
        public const int REWARD_TYPE_GOLD = 2;
        public const int REWARD_TYPE_HEART = 3;
        public const int REWARD_TYPE_CASH = 4;
        public const int REWARD_TYPE_ITEM = 5;
        public const int REWARD_TYPE_GF = 6;
        public const int REWARD_TYPE_OPENFIELD = 7;

        /// <summary>
        /// A plain int; this class never checks it against the constants.
        /// </summary>
        public int rewardType;
        public int statusValue;

        public int itemId;
        public int itemCnt;

        public int gfNpcId;
        public int gfValue;
		
        public int zoneId;
        public int itemIdForMale;
        public bool genderCheck;
    }
}
