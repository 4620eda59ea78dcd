/*
 * Market listing request: item id, count and unique key, a RewardUnitValue, and two skin color
 * ids.
 */
namespace ZenteDex.Network
{
    public class REQ_MARKET_SIGNUP : Req_Base
    {
        public int ItemId;
        public int ItemCount;
        public long ItemUniqueKey;
        public int RewardUnitValue;
        public int SkinColorIdA;
        public int SkinColorIdB;
    }
}
