/*
 * Quest reward with the same constants and fields as Reward: types 1 to 7, plus item, gf, zone and
 * gender-related item data.
 */
namespace ZenteDex.Network
{
    public class QuestReward
    {
        public const int REWARD_TYPE_EXP = 1;
        public const int REWARD_TYPE_GOLD = 2;
        public const int REWARD_TYPE_HEART = 3;
        public const int REWARD_TYPE_CASH = 4;
        public const int REWARD_TYPE_ITEM = 5;
        public const int REWARD_TYPE_GF = 6;
        /// <summary>
        /// Value 7 is absent from NpcRequestReward, whose constants stop at 6.
        /// </summary>
        public const int REWARD_TYPE_OPENFIELD = 7;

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
