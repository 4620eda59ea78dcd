/*
 * Request that batches several article ids into one call to the getArticles route.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetArticlesReq : Req_Valrinor
    {
        public List<string> articleIds;
        public override string Url { get { return "myhome_social://v1/timeline/getArticles"; } }
    }
}
