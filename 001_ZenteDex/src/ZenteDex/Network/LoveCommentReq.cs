/*
 * Request to set or clear love on one comment, chosen by articleId and commentNo; loveOrNot
 * selects which of the two happens.
 */
namespace ZenteDex.Network
{
    public class LoveCommentReq : Req_Valrinor
    {
        public string articleId;
        public int commentNo;
        public bool loveOrNot;
        public override string Url { get { return "myhome_social://v1/timeline/loveComment"; } }
    }
}
