/*
 * Reply listing the PlayerNotice records of one notice page.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetPlayerNoticesRes : Res_Valrinor
    {
        public List<PlayerNotice> playerNotices;
    }
}
