/*
 * Stock time pass reply with the goods id and a price type and value.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_GOODS_PASS_STOCKTIME : Res_Base
    {
        public int ShopGoodsId;
        public Ref_PriceType PriceType;
        public int PriceValue;
    }
}
