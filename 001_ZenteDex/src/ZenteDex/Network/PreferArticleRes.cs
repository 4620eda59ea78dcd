/*
 * Reply type for an article preference change; it declares no fields.
 */
namespace ZenteDex.Network
{
    public class PreferArticleRes : Res_Valrinor
    {
    }
}
