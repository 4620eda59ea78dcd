/*
 * Reply listing, as strings, the article ids found for a hashtag query.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetArticleIdsByHashTagRes : Res_Valrinor
    {
        public List<string> articleIds;
    }
}
