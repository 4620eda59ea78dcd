/*
 * Wraps a UserFieldObject with a long client-side key and parent key.
 */
namespace ZenteDex.Network
{
    public class UserFieldObjectEx
    {
        public long clientKey;
        public long clientParentKey;
        public UserFieldObject fieldObject;
    }
}
