/*
 * Packet that sells one unique inventory item by its unique key and item id.
 */
namespace ZenteDex.Network
{
    public class RsPacketInvenUniqItemSell
    {
        public long Item_UniqueKey;
        public int Item_ID;
    }
}
