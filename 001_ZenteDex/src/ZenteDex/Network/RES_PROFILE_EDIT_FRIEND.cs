/*
 * Friend edit reply: friend id and nickname, an EditState from REQ_PROFILE_EDIT_FRIEND, IsSuccess
 * starting as true, and added or updated friend info.
 */
namespace ZenteDex.Network
{
    public class RES_PROFILE_EDIT_FRIEND : Res_Base
    {
        public string FriendId;
        public REQ_PROFILE_EDIT_FRIEND.eEditState EditState;
        public string FriendNickName;
        public bool IsSuccess = true;
        public RsFriendInfo AddFriendInfo;
        public RsFriendInfo UpdateFriendInfo;
    }
}
