/*
 * A CommonUserRequest between players; its id is a string, unlike the long id of UserNpcRequest.
 */
namespace ZenteDex.Network
{
    public class UserPlayerRequest : CommonUserRequest
    {
        public string id;

        public string requester;
        public string completer;

        public int itemId;
        public int itemCount;

        public long unitPrice;
        public long fee;

        public long shareTime;
    }
}
