/*
 * Reply listing RsDBGameFeedArticle entries in GFarticleIds.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_TIMELINE_GET_ARTICLES : Res_Base
    {
        public List<RsDBGameFeedArticle> GFarticleIds;
    }
}
