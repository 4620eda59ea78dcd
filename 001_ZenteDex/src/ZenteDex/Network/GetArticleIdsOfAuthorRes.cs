/*
 * Reply holding the article ids of one author as a list of strings.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetArticleIdsOfAuthorRes : Res_Valrinor
    {
        public List<string> articleIds;
    }
}
