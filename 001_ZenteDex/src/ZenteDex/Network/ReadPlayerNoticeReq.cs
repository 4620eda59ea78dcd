/*
 * Request that sends noticeSeq to the timeline readPlayerNotice path held in Url.
 */
namespace ZenteDex.Network
{
    public class ReadPlayerNoticeReq : Req_Valrinor
    {
        public long noticeSeq;
        public override string Url { get { return "myhome_social://v1/timeline/readPlayerNotice"; } }
    }
}
