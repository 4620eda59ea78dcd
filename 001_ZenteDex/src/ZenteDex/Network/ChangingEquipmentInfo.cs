/*
 * Pairs the long id of an equipped item with the id of its replacement.
 */
namespace ZenteDex.Network
{
    public class ChangingEquipmentInfo
    {
        public long oldItemId;
        public long newItemId;
    }
}
