/*
 * Reply type for the love reader ids call; it declares no fields of its own.
 */
namespace ZenteDex.Network
{
    public class GetLoveReaderIdsRes : Res_Valrinor
    {
    }
}
