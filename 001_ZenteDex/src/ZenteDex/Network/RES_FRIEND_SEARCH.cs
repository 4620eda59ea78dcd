/*
 * Friend search reply listing the matches in FindFriendInfos.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_FRIEND_SEARCH : Res_Base
    {
        public List<RsFriendInfo> FindFriendInfos;
    }
}
