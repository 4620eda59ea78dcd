/*
 * Reply with the Article objects of a batched fetch.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetArticlesRes : Res_Valrinor
    {
        public List<Article> articles;
    }
}
