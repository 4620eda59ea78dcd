/*
 * A UserItem with an int count of stacked copies.
 */
namespace ZenteDex.Network
{
    public class UserStackItem : UserItem
    {
        public int count;
    }
}
