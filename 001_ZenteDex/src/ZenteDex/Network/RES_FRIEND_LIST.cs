/*
 * Friend list reply with RsFriendInfo entries and a RecommandUpdateTime DateTime.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_FRIEND_LIST : Res_Base
    {
        public List<RsFriendInfo> FriendInfos;
        public DateTime RecommandUpdateTime;
    }
}
