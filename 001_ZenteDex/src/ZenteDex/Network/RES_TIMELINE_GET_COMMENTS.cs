/*
 * Reply listing RsDBArticleComment entries.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_TIMELINE_GET_COMMENTS : Res_Base
    {
        public List<RsDBArticleComment> Comments;
    }
}
