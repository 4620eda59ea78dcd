/*
 * Article write reply carrying an int GameFeedType.
 */
namespace ZenteDex.Network
{
    public class RES_TIMELINE_WRITE_ARTICLE : Res_Base
    {
        public int GameFeedType;
    }
}
