/*
 * An NPC shop id with the long time of the previous purchase.
 */
namespace ZenteDex.Network
{
    public class UserNpcShopItem
    {
        public int shopId;
        public long prevBuyTime;
    }
}
