/*
 * Receive reply that names the request to remove by type and key, with inventory changes.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_REQUEST_RECEIVE : Res_Base
    {
        public eRequestType Remove_RequestType;
        public long Remove_RequestUniqueKey;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
