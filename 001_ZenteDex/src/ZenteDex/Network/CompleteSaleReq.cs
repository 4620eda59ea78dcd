/*
 * Request completing the market sale named by saleId.
 */
namespace ZenteDex.Network
{
    public class CompleteSaleReq : Req_Valrinor
    {
        public string saleId;
        public override string Url { get { return "myhome_game://v1/market/sale/complete"; } }
    }
}
