/*
 * Response to the NPC request reset, returning money and the full lists of own, friend and NPC
 * requests.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ResetUserNpcRequestRes : Res_Valrinor
    {
        public UserMoney money;
        public List<UserPlayerRequest> myRequests;
        public List<UserPlayerRequest> friendRequests;
        public List<UserNpcRequest> npcRequests;
    }
}
