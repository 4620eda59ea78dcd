/*
 * Response to the read-notice request; it declares no fields of its own.
 */
namespace ZenteDex.Network
{
    public class ReadPlayerNoticeRes : Res_Valrinor
    {
    }
}
