/*
 * Request that adds or removes a preference on articleId, depending on addOrSubtract.
 */
namespace ZenteDex.Network
{
    public class PreferArticleReq : Req_Valrinor
    {
        public string articleId;
        public bool addOrSubtract;
        public override string Url { get { return "myhome_social://v1/timeline/preferArticle"; } }
    }
}
