/*
 * Reply type for loving a comment; it declares no fields.
 */
namespace ZenteDex.Network
{
    public class LoveCommentRes : Res_Valrinor
    {
    }
}
