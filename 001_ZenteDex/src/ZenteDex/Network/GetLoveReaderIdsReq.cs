/*
 * Request for the love reader ids of the article in articeId.
 */
namespace ZenteDex.Network
{
    public class GetLoveReaderIdsReq : Req_Valrinor
    {
        public string articeId;
        public override string Url { get { return "myhome_social://v1/timeline/getLoveReaderIds"; } }
    }
}
