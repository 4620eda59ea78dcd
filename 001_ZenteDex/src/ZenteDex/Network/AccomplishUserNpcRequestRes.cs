/*
 * Response to accomplishing an NPC request: the finished request and its replacements, updated
 * money, level and experience, and changed items and GF info.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class AccomplishUserNpcRequestRes : Res_Valrinor
    {
        public UserNpcRequest completedNpcRequest;
        public List<UserNpcRequest> newNpcRequests;
        public UserMoney money;
        public int userLevel;
        public int userExp;
        public ModifiedInfo<int, UserStackItem> modifiedStackItems;
        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
        public Dictionary<int, UserGFInfo> modifiedNpcGfInfos;
        public bool sendPostReward;
    }
}
