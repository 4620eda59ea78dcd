/*
 * Reply listing BriefPlayer entries for the readers who loved a comment, with a loveCount.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetLoveCommentReadersRes : Res_Valrinor
    {
        public List<BriefPlayer> players;
        public int loveCount;
    }
}
