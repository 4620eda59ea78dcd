/*
 * Response to the comment report; it declares no fields of its own.
 */
namespace ZenteDex.Network
{
    public class ReportCommentRes : Res_Valrinor
    {
    }
}
