/*
 * Reply with one page of comments and a commentCount alongside the list.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetCommentsRes : Res_Valrinor
    {
        public List<Comment> comments;
        public int commentCount;
    }
}
