/*
 * Result of cancelling a sale: money, the item added back and sendPost.
 */
namespace ZenteDex.Network
{
    public class CancelMySaleRes : Res_Valrinor
    {
        public UserMoney money;
        public UserStackItem addedStackItem;
        public UserDressroomItem addedDressroomItem;
        public bool sendPost;
    }
}
