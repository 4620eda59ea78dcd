/*
 * Reply listing the blocked friends as RsFriendInfo entries.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_BLOCKFRIEND_LIST : Res_Base
    {
        public List<RsFriendInfo> BlockFriendInfos;
    }
}
