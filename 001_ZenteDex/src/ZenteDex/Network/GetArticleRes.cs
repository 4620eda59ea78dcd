/*
 * Reply that wraps the single Article returned for an article lookup.
 */
namespace ZenteDex.Network
{
    public class GetArticleRes : Res_Valrinor
    {
        public Article article;
    }
}
