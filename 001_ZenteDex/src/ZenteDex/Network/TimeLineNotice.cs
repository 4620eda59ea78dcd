/*
 * Declares an empty class; an instance of it holds no values.
 */
namespace ZenteDex.Network
{
    public class TimeLineNotice
    {
    }
}
