/*
 * One food table slot: field object, order, owner, eater and time.
 */
namespace ZenteDex.Network
{
    public class UserFoodTable
    {
        public long userFieldObjectId;
        public int orderNo;
        public string ownerId;
        public string eaterId;
        public long regTime;
    }
}
