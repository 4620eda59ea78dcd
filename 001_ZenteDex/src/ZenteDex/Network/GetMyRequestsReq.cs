/*
 * Request for the player's own requests, sent to the request/my/get route with no fields.
 */
namespace ZenteDex.Network
{
    public class GetMyRequestsReq : Req_Valrinor
    {
        public override string Url { get { return "myhome_game://v1/request/my/get"; } }
    }
}
