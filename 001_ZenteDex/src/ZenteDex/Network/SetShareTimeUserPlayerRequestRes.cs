/*
 * Response to the share-time request; it declares no fields of its own.
 */
namespace ZenteDex.Network
{
    public class SetShareTimeUserPlayerRequestRes : Res_Valrinor
    {
    }
}
