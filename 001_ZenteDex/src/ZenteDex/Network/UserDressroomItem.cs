/*
 * A UserItem with two skin color ids, an equip flag and an equip type.
 */
namespace ZenteDex.Network
{
    public class UserDressroomItem : UserItem
    {
        public int skinColorIdA;
        public int skinColorIdB;
        public bool isEquip;
        public int equipType;
    }
}
