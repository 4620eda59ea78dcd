/*
 * Upgrade result reply: field object keys, IsPass, a price type and value, a profile, and field
 * changes created with the object.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_ITEM_UPGRADE_RESULT : Res_Base
    {
        public int Field_ID;
        public long FieldObject_Uniquekey;
        public bool IsPass;
        public Ref_PriceType PriceType;
        public int PriceValue;
        public RsDBProfile Profile;
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
    }
}
