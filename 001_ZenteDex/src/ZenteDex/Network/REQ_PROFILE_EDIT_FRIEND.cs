using System;

namespace ZenteDex.Network
{
    public class REQ_PROFILE_EDIT_FRIEND : Req_Base
    {
        // Flags: one edit may combine states, e.g. unblock and follow = AddFriend | RemoveBlock.
        [Flags]
        public enum eEditState
        {
            AddFriend = 1,
            RemoveFriend = 2,
            AddFavorite = 4,
            RemoveFavorite = 8,
            AddBlock = 16,
            RemoveBlock = 32,
            AddFollow = 64,
            NewBlock = 128,
            UpdateState_BLOCK_TO_FRIEND = AddFriend | RemoveBlock,
        }

        public string FriendId;
        public eEditState EditState;
    }
}
