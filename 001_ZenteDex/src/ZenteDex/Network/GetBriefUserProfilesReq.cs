using System.Collections.Generic;

namespace ZenteDex.Network
{
    /// <summary>
    /// 카카오 친구 목록에 대응하는 게임 유저들의 간단 프로필을 요청한다 (RsPlatformMgr._GetBrifeUserProfile).
    /// Url은 같은 계열 요청(GetBlockInfosReq → social/getBlockInfos 등)의 명명 규칙을 따른 것이다.
    /// </summary>
    public class GetBriefUserProfilesReq : Req_Valrinor
    {
        /// <summary>프로필을 받을 플레이어 id 목록</summary>
        public List<string> targetPlayerIds;

        public override string Url { get { return "myhome_game://v1/social/getBriefUserProfiles"; } }
    }
}
