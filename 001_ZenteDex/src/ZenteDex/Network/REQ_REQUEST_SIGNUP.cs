/*
 * Request signup with item id and count, reward and commission values, and a Ref_PriceType.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class REQ_REQUEST_SIGNUP : Req_Base
    {
        public int ItemId;
        public int ItemCount;
        public int RewardValue;
        public int CommissionValue;
        public Ref_PriceType PriceType;
    }
}
