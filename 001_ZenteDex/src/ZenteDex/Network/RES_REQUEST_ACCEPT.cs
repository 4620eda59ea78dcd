/*
 * Accept reply: an IsAlreadyDone flag, the type, key and data id of the request to remove, an
 * added request and friend, profile and level info, an NPC id with its GF exp, and inventory
 * changes.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_REQUEST_ACCEPT : Res_Base
    {
        public bool IsAlreadyDone;
        public eRequestType Remove_RequestType;
        public long Remove_RequestUniqueKey;
        public int Remove_RequestDataId;
        public RsDBRequestItem AddRequestItem;
        public RsFriendInfo AddFriendInfo;
        public RsDBProfile Profile;
        public RsDBLevelInfo LevelInfo;
        public int NpcId;
        public int CurrentNpcGFExp;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
