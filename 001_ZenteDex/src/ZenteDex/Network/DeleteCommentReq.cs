/*
 * Request deleting comment commentNo from article articleId on the social timeline.
 */
namespace ZenteDex.Network
{
    public class DeleteCommentReq : Req_Valrinor
    {
        public string articleId;
        public int commentNo;
        public override string Url { get { return "myhome_social://v1/timeline/deleteComment"; } }
    }
}
