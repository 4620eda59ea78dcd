/*
 * Give-up reply: IsAlreadyDone, the type and key of the request to remove, an added request item
 * and friend info, a profile, and inventory changes.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_REQUEST_GIVEUP : Res_Base
    {
        public bool IsAlreadyDone;
        public eRequestType Remove_RequestType;
        public long Remove_RequestUniqueKey;
        public RsDBRequestItem AddRequestItem;
        public RsFriendInfo AddFriendInfo;
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
