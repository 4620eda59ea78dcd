/*
 * Reply listing the timeline article ids as strings.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_TIMELINE_GET_ARTICLE_IDS : Res_Base
    {
        public List<string> articleIds;
    }
}
