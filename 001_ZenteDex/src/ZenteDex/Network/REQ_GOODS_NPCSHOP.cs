/*
 * Request for the NPC shop, with an IsForceUpdate flag.
 */
namespace ZenteDex.Network
{
    public class REQ_GOODS_NPCSHOP : Req_Base
    {
        public bool IsForceUpdate;
    }
}
