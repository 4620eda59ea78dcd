/*
 * One item in a shop set, by index, set id, item id and value.
 */
namespace ZenteDex.Network
{
    public class UserShopSetItem
    {
        public int shopSetItemIndex;
        public int shopSetId;
        public int itemId;        
        public int itemValue;
    }
}
