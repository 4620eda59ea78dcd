/*
 * Comment write reply; it declares no fields.
 */
namespace ZenteDex.Network
{
    public class RES_TIMELINE_COMMENT_WRITE : Res_Base
    {
    }
}
