/*
 * Packet that places an inventory item on the field: client key, parent key, field and zone ids,
 * item id, flip flag and base tile coordinates.
 */
namespace ZenteDex.Network
{
    public class RsPacketInvenToFieldObject
    {
        public long FieldObject_ClientKey;
        public long Parent_ClientKey;
        public int Field_ID;
        public int Zone_ID;
        public int Item_ID;
        public bool isFlip;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;
    }
}
