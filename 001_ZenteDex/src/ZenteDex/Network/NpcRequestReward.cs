/*
 * One NPC request reward: rewardType selects among constants 1 to 6, with item and gf fields
 * beside a general statusValue.
 */
namespace ZenteDex.Network
{
    public class NpcRequestReward
    {
        public const int REWARD_TYPE_EXP = 1;
        public const int REWARD_TYPE_GOLD = 2;
        public const int REWARD_TYPE_HEART = 3;
        public const int REWARD_TYPE_CASH = 4;
        public const int REWARD_TYPE_ITEM = 5;
        public const int REWARD_TYPE_GF = 6;

        /// <summary>
        /// A plain int, so a value outside 1 to 6 is not rejected here.
        /// </summary>
        public int rewardType;
        public int statusValue;

        public int itemId;
        public int itemCnt;

        public int gfNpcId;
        public int gfValue;
    }
}
