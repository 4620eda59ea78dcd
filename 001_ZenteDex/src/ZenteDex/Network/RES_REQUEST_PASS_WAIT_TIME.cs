/*
 * Wait time pass reply in which IsPassRequest starts as true, plus the type and key to update, an
 * added request and friend, and a profile.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_REQUEST_PASS_WAIT_TIME : Res_Base
    {
        public bool IsPassRequest = true;
        public eRequestType Update_RequestType;
        public long Update_RequestUniqueKey;
        public RsDBRequestItem AddRequestItem;
        public RsFriendInfo AddFriendInfo;
        public RsDBProfile Profile;
    }
}
