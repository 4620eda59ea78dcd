/*
 * Upgrade request for the field object given by Field_ID and FieldObject_Uniquekey.
 */
namespace ZenteDex.Network
{
    public class REQ_ITEM_UPGRADE : Req_Base
    {
        public int Field_ID;
        public long FieldObject_Uniquekey;
    }
}
