/*
 * Three request lists: the player's own, friends', and NPC requests.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserRequestResult
    {
        public List<UserPlayerRequest> myRequests;
        public List<UserPlayerRequest> friendRequests;
        public List<UserNpcRequest> npcRequests;
    }
}
