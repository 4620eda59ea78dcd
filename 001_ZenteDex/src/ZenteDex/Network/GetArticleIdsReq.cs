/*
 * Paged timeline query of article ids for readerId, with offset, limit and a long socialReadTime.
 */
namespace ZenteDex.Network
{
    public class GetArticleIdsReq : Req_Valrinor
    {
        public string readerId;
        public int offset;
        public int limit;
        public long socialReadTime;
        public override string Url { get { return "myhome_social://v1/timeline/getArticleIds"; } }
    }
}
