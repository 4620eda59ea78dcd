/*
 * Paged request for the readers who loved one comment, found by articeId and commentNo.
 */
namespace ZenteDex.Network
{
    public class GetLoveCommentReadersReq : Req_Valrinor
    {
        public string articeId;
        public int commentNo;
        public int offset;
        public int limit;
        public override string Url { get { return "myhome_social://v1/timeline/getLoveCommentReaders"; } }
    }
}
