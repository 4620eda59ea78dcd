/*
 * An equipped item's long instance id, its item id and two skin colors.
 */
namespace ZenteDex.Network
{
    public class UserEquipItem
    {
        public long id;
        public int itemId;
        public int skinColorIdA;
        public int skinColorIdB;
    }
}
