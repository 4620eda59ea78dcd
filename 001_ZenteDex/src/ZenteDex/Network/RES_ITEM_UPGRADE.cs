/*
 * Upgrade reply that names the field object, with a GrowthTime, a profile, and inventory changes.
 */
namespace ZenteDex.Network
{
    public class RES_ITEM_UPGRADE : Res_Base
    {
        public int Field_ID;
        public long FieldObject_Uniquekey;
        public int GrowthTime;
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
