using System.Collections.Generic;

namespace ZenteDex.Network
{
    /// <summary>
    /// GetBriefUserProfilesReq의 응답: 요청한 플레이어들의 간단 프로필.
    /// </summary>
    public class GetBriefUserProfilesRes : Res_Valrinor
    {
        public List<UserBriefProfile> briefProfiles;
    }
}
