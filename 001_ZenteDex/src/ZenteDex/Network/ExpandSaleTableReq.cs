/*
 * Request to the market table expand route; it has no fields of its own, only the Url override.
 */
namespace ZenteDex.Network
{
    public class ExpandSaleTableReq : Req_Valrinor
    {
        public override string Url { get { return "myhome_game://v1/market/table/expand"; } }
    }
}
