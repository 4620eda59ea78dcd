/*
 * Request for one article by articleId, on behalf of readerId.
 */
namespace ZenteDex.Network
{
    public class GetArticleReq : Req_Valrinor
    {
        public string readerId;
        public string articleId;
        public override string Url { get { return "myhome_social://v1/timeline/getArticle"; } }
    }
}
