/*
 * Reply split into three lists: myRequests and friendRequests hold UserPlayerRequest entries, and
 * npcRequests holds UserNpcRequest entries.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetMyRequestsRes : Res_Valrinor
    {
        public List<UserPlayerRequest> myRequests;
        public List<UserPlayerRequest> friendRequests;
        public List<UserNpcRequest> npcRequests;
    }
}
