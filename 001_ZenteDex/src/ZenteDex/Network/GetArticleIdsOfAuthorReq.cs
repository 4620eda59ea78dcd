/*
 * Paged query for the article ids of authorId, with the window set by offset and limit.
 */
namespace ZenteDex.Network
{
    public class GetArticleIdsOfAuthorReq : Req_Valrinor
    {
        public string authorId;
        public int offset;
        public int limit;
        public override string Url { get { return "myhome_social://v1/timeline/getArticleIdsOfAuthor"; } }
    }
}
