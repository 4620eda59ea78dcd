/*
 * Declares a class with no members, so its instances carry no data.
 */
namespace ZenteDex.Network
{
    public class TimeLineArticle
    {
    }
}
