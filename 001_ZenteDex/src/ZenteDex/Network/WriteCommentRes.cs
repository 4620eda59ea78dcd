/*
 * Reply to a comment write, carrying the resulting Comment object.
 */
namespace ZenteDex.Network
{
    public class WriteCommentRes : Res_Valrinor
    {
        public Comment comment;
    }
}
