/*
 * Reply with one page of BriefPlayer love readers and a loveCount.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetLoveReadersRes : Res_Valrinor
    {
        public List<BriefPlayer> players;
        public int loveCount;
    }
}
