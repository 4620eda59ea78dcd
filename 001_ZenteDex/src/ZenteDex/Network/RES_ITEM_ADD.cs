/*
 * Item add reply carrying an RsDBInventory.
 */
namespace ZenteDex.Network
{
    public class RES_ITEM_ADD : Res_Base
    {
        public RsDBInventory Inventory;
    }
}
