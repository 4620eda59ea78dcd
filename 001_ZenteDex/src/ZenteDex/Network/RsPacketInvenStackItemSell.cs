/*
 * Packet that sells a count of one stackable inventory item.
 */
namespace ZenteDex.Network
{
    public class RsPacketInvenStackItemSell
    {
        public int Item_ID;
        public int Item_Count;
    }
}
