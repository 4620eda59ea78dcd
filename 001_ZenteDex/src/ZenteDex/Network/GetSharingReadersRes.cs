/*
 * Reply with one page of BriefPlayer sharing readers and a sharingCount.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetSharingReadersRes : Res_Valrinor
    {
        public List<BriefPlayer> players;
        public int sharingCount;
    }
}
