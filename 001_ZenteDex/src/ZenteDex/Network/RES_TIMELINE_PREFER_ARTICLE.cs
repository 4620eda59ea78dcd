/*
 * Article preference reply; it declares no fields.
 */
namespace ZenteDex.Network
{
    public class RES_TIMELINE_PREFER_ARTICLE : Res_Base
    {
    }
}
