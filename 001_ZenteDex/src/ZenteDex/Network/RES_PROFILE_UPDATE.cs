/*
 * Profile update reply with an RsDBProfile and a list of visit friend info.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_PROFILE_UPDATE : Res_Base
    {
        public RsDBProfile dbProfile;
        public List<RsFriendInfo> VisitFriendInfo;
    }
}
