/*
 * Result of deleting a player notice; declares no fields beyond Res_Valrinor's.
 */
namespace ZenteDex.Network
{
    public class DeletePlayerNoticeRes : Res_Valrinor
    {
    }
}
