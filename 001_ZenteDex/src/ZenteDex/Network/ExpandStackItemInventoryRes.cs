/*
 * Reply to a stack item inventory expansion, with the inventory id and a UserMoney value.
 */
namespace ZenteDex.Network
{
    public class ExpandStackItemInventoryRes : Res_Valrinor
    {
        public int stackItemInventoryId;
        public UserMoney money;
    }
}
