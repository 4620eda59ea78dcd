/*
 * Packet that sells a placed field object, named by unique key and item id.
 */
namespace ZenteDex.Network
{
    public class RsPacketFieldObjectSell
    {
        public long FieldObject_UniqueKey;
        public int Item_ID;
    }
}
