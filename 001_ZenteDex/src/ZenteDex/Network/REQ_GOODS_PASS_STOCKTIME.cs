/*
 * Request to pass the stock time of the goods in ShopGoodsId.
 */
namespace ZenteDex.Network
{
    public class REQ_GOODS_PASS_STOCKTIME : Req_Base
    {
        public int ShopGoodsId;
    }
}
