/*
 * Base item: a long instance id and an int item id.
 */
namespace ZenteDex.Network
{
    public class UserItem
    {
        public long id;
        public int itemId;
    }
}
