/*
 * Request that reports an article, by articleId, with a reportType string to the timeline.
 */
namespace ZenteDex.Network
{
    public class ReportArticleReq : Req_Valrinor
    {
        public string articleId;
        public string reportType;
        public override string Url { get { return "myhome_social://v1/timeline/reportArticle"; } }
    }
}
