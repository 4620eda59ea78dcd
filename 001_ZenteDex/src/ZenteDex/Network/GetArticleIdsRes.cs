/*
 * Reply with the timeline articleIds and a separate noticeIds list.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetArticleIdsRes : Res_Valrinor
    {
        public List<string> articleIds;
        public List<string> noticeIds;
    }
}
