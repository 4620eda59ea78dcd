/*
 * Request with no fields, sent to the market my/get route for the player's own sales.
 */
namespace ZenteDex.Network
{
    public class GetMySalesReq : Req_Valrinor
    {
        public override string Url { get { return "myhome_game://v1/market/my/get"; } }
    }
}
