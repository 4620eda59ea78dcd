/*
 * Request cancelling the user's own market sale by saleId.
 */
namespace ZenteDex.Network
{
    public class CancelMySaleReq : Req_Valrinor
    {
        public string saleId;
        public override string Url { get { return "myhome_game://v1/market/sale/cancel"; } }
    }
}
