/*
 * Purchase reply that echoes goods id, place type and field id, with the item name, a profile, a
 * changed NPC shop item, prices, and inventory and field change objects.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_GOODS_BUY : Res_Base
    {
        public int ShopGoodsId;
        public Goods_BuyPlaceType BuyPlaceType;
        public int Field_ID;
        public string ItemName;
        public RsDBProfile Profile;
        public RsDBShopNpcItem ChangeShopGoodsItem;
        /// <summary>
        /// Prices are keyed by Ref_PriceType, so each price type holds one amount.
        /// </summary>
        public Dictionary<Ref_PriceType, int> PriceDict = new Dictionary<Ref_PriceType, int>();
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
    }
}
