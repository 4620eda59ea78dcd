/*
 * NPC shop reply with the RsDBShopNpc and a price type and value.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_GOODS_NPCSHOP : Res_Base
    {
        public RsDBShopNpc dbShopNpc;
        public Ref_PriceType PriceType;
        public int PriceValue;
    }
}
