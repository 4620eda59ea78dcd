/*
 * Request that names one stack item inventory by id for the stackItem expand route.
 */
namespace ZenteDex.Network
{
    public class ExpandStackItemInventoryReq : Req_Valrinor
    {
        public int stackItemInventoryId;
        public override string Url { get { return "myhome_game://v1/inventory/stackItem/expand"; } }
    }
}
