/*
 * One market sale with an int state and no enum, plus a dressroom item id and skin colors.
 */
namespace ZenteDex.Network
{
    public class UserMarketSale
    {
        public string saleId;
        public string sellerId;
        public int state;
        public int itemId;
        public long itemPrice;
        public int itemCount;

        public string buyerId;
        public long dressroomItemId;
        public int skinColorIdA;
        public int skinColorIdB;
    }
}
