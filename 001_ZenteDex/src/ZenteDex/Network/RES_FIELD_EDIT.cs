/*
 * Field edit reply with a profile plus field and inventory change objects, both created with the
 * object.
 */
namespace ZenteDex.Network
{
    public class RES_FIELD_EDIT : Res_Base
    {
        public RsDBProfile Profile;
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
