/*
 * Result of deleting a comment; declares no fields beyond Res_Valrinor's.
 */
namespace ZenteDex.Network
{
    public class DeleteCommentRes : Res_Valrinor
    {
    }
}
