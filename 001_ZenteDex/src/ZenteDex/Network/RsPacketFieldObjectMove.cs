/*
 * Packet describing a placed field object's move: unique key, parent, zone, item, flip flag and
 * base tile coordinates.
 */
namespace ZenteDex.Network
{
    public class RsPacketFieldObjectMove
    {
        public long FieldObject_UniqueKey;
        public long Parent_ClientKey;
        public int Zone_ID;
        public int Item_ID;
        public bool isFlip;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;
    }
}
