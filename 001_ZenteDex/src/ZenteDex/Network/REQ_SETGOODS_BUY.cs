/*
 * Purchase request for the shop set in ShopSetId.
 */
namespace ZenteDex.Network
{
    public class REQ_SETGOODS_BUY : Req_Base
    {
        public int ShopSetId;
    }
}
