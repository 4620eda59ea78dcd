/*
 * Shop purchase request naming goods, item and value, plus a BuyPlaceType and the field id, parent
 * key, base tile X and Y, and flip values.
 */
namespace ZenteDex.Network
{
    public class REQ_GOODS_BUY : Req_Base
    {
        public int ShopGoodsId;
        public int ItemId;
        public int ItemValue;
        public Goods_BuyPlaceType BuyPlaceType;
        public int Field_ID;
        public long ParentUniqueKey;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;
        public bool IsFlip;
    }
}
