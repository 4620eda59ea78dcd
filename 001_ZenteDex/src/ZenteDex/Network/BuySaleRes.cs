/*
 * Result of buying a sale: the sale, money, the added item and sendPost.
 */
namespace ZenteDex.Network
{
    public class BuySaleRes : Res_Valrinor
    {
        public UserMarketSale sale;
        public UserMoney money;
        public UserStackItem addedStackItem;
        public UserDressroomItem addedDressroomItem;
        public bool sendPost;
    }
}
