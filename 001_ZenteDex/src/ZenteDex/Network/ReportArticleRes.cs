/*
 * Response to the article report; it declares no fields of its own.
 */
namespace ZenteDex.Network
{
    public class ReportArticleRes : Res_Valrinor
    {
    }
}
