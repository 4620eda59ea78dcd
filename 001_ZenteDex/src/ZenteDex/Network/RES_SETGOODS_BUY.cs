/*
 * Set purchase reply with the item name, prices keyed by Ref_PriceType, and inventory changes;
 * both objects are created with the reply.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_SETGOODS_BUY : Res_Base
    {
        public string ItemName;
        public Dictionary<Ref_PriceType, int> PriceDict = new Dictionary<Ref_PriceType, int>();
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
