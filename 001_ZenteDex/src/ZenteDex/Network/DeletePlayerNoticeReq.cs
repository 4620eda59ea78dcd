/*
 * Request deleting the player notice identified by noticeSeq.
 */
namespace ZenteDex.Network
{
    public class DeletePlayerNoticeReq : Req_Valrinor
    {
        public long noticeSeq;
        public override string Url { get { return "myhome_social://v1/timeline/deletePlayerNotice"; } }
    }
}
