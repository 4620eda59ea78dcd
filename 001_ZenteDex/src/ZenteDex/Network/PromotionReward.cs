/*
 * Record of a promotion reward: sender, condition, reward item id and amount, an image url, and a
 * title held in three language fields.
 */
namespace ZenteDex.Network
{
    public class PromotionReward
    {
        public string senderId;
        public string rewardCondition;
        public int rewardItemId;
        public int rewardAmount;
        public string imageUrl;
        public string title_kor;
        public string title_eng;
        public string title_jpn;
    }
}
