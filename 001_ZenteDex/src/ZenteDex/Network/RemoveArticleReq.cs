/*
 * Request asking the timeline to remove the article named by articleId.
 */
namespace ZenteDex.Network
{
    public class RemoveArticleReq : Req_Valrinor
    {
        public string articleId;
        public override string Url { get { return "myhome_social://v1/timeline/removeArticle"; } }
    }
}
