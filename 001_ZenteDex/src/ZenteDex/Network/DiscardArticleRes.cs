/*
 * Result of discarding an article; declares no fields beyond Res_Valrinor's.
 */
namespace ZenteDex.Network
{
    public class DiscardArticleRes : Res_Valrinor
    {
    }
}
