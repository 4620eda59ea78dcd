/*
 * Request that reports one comment, picked by articleId and commentNo, with a reportType string.
 */
namespace ZenteDex.Network
{
    public class ReportCommentReq : Req_Valrinor
    {
        public string articleId;
        public int commentNo;
        public string reportType;
        public override string Url { get { return "myhome_social://v1/timeline/reportComment"; } }
    }
}
