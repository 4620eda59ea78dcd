/*
 * Paged request for the readers who loved the article in articeId.
 */
namespace ZenteDex.Network
{
    public class GetLoveReadersReq : Req_Valrinor
    {
        public string articeId;
        public int offset;
        public int limit;
        public override string Url { get { return "myhome_social://v1/timeline/getLoveReaders"; } }
    }
}
