/*
 * Heart acquire reply: friend and object keys, a success flag, a list of acquired object keys, an
 * int map of hearts, a profile, and inventory changes, with the collections created with the
 * object.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_VISIT_HEART_ACQUIRE : Res_Base
    {
        public string FriendID;
        public long FieldObject_UniqueKey;
        public bool bAcquireSuccess;
        public List<long> AcquireObjectUniqueKeyList = new List<long>();
        public Dictionary<int, int> RewHeartDic = new Dictionary<int, int>();
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
