/*
 * Packet that returns a placed field object, by unique key and item id, to the inventory.
 */
namespace ZenteDex.Network
{
    public class RsPacketFieldObjectToInven
    {
        public long FieldObject_UniqueKey;
        public int Item_ID;
    }
}
