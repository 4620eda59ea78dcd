/*
 * Paged request for the comments on one article, with offset and limit.
 */
namespace ZenteDex.Network
{
    public class GetCommentsReq : Req_Valrinor
    {
        public string articleId;
        public int offset;
        public int limit;
        public override string Url { get { return "myhome_social://v1/timeline/getComments"; } }
    }
}
