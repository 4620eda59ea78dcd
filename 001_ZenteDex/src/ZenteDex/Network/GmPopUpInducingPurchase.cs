/*
 * Describes one purchase popup: image, trigger and product settings, long start and end times,
 * display order and a show flag.
 */
namespace ZenteDex.Network
{
    public class GmPopUpInducingPurchase
    {
        public long id;
        public string imageUrl;
        public int viewPoint;
        public int purchaseType;
        public int displayTime;
        public int productItemId;
        public int criteriaRate;
        public int criteriaLevel;
        public long startTime;
        public long endTime;
        public int orderNum;
        public bool isShow;
    }
}
