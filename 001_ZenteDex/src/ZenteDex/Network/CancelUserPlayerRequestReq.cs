/*
 * Request cancelling a player request named by a string requestId.
 */
namespace ZenteDex.Network
{
    public class CancelUserPlayerRequestReq : Req_Valrinor
    {
        public string requestId;
        public override string Url { get { return "myhome_game://v1/request/player/cancel"; } }
    }
}
