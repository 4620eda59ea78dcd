/*
 * Plain record of one promotion: its type, reward item id, amount and a result text.
 */
namespace ZenteDex.Network
{
    public class UserPromotionHistory
    {
        public string promotionType;
        public int rewardItemId;
        public int rewardAmount;
        public string resultText;
    }
}
