/*
 * Response returning the id of the article that the server removed.
 */
namespace ZenteDex.Network
{
    public class RemoveArticleRes : Res_Valrinor
    {
        public string removedArticleId;
    }
}
