/*
 * Response to accomplishing a player request: the finished request, new requests, money, and
 * changed stack and dressroom items.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class AccomplishUserPlayerRequestRes : Res_Valrinor
    {
        public UserPlayerRequest completedPlayerRequest;
        public List<UserPlayerRequest> newPlayerRequests;
        public UserMoney money;
        public ModifiedInfo<int, UserStackItem> modifiedStackItems;
        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
    }
}
