/*
 * Batch edit of one field, keyed by FieldUniqueKey, in which each array holds one kind of change:
 * moves between inventory and field, moves within the field, sales from the field or the
 * inventory, and zone skin item moves and sales.
 */
namespace ZenteDex.Network
{
    public class REQ_FIELD_EDIT : Req_Base
    {
        public int FieldUniqueKey;
        public RsPacketFieldObjectKeyPair[] FieldObjectKeyPairs;
        public RsPacketInvenToFieldObject[] InvenToFieldObjects;
        public RsPacketFieldObjectToInven[] FieldObjectToInvens;
        public RsPacketFieldObjectMove[] FieldObjectMoves;
        public RsPacketFieldObjectSell[] FieldObjectSells;
        public RsPacketInvenUniqItemSell[] InvenUniqItemSells;
        public RsPacketInvenStackItemSell[] InvenStackItemSells;
        public RsPacketInvenToZoneSkinItem[] InvenToZoneSkinItems;
        public RsPacketZoneToInvenSkinItem[] ZoneToInvenSkinItems;
        public RsPacketZoneToSellSkinItem[] ZoneToSellSkinItems;
    }
}
