/*
 * Reply to a user article write, carrying the written Article.
 */
namespace ZenteDex.Network
{
    public class WriteUserArticleRes : Res_Valrinor
    {
        public Article article;
    }
}
