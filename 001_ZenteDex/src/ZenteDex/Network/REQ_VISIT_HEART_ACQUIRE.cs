/*
 * Heart acquire request that names a FriendID and one field object key.
 */
namespace ZenteDex.Network
{
    public class REQ_VISIT_HEART_ACQUIRE : Req_Base
    {
        public string FriendID;
        public long FieldObject_UniqueKey;
    }
}
