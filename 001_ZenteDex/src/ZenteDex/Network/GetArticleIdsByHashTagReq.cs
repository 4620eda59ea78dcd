/*
 * Paged timeline query for the article ids under one hashTag, as seen by readerId; offset and
 * limit select the page.
 */
namespace ZenteDex.Network
{
    public class GetArticleIdsByHashTagReq : Req_Valrinor
    {
        public string readerId;
        public string hashTag;
        public int offset;
        public int limit;
        public long socialReadTime;
        public override string Url { get { return "myhome_social://v1/timeline/getArticleIdsByHashTag"; } }
    }
}
