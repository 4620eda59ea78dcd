/*
 * Request that resets a player request named by a string requestId, with a useCash flag.
 */
namespace ZenteDex.Network
{
    public class ResetUserPlayerRequestReq : Req_Valrinor
    {
        public string requestId;
        public bool useCash;
        public override string Url { get { return "myhome_game://v1/request/player/reset"; } }
    }
}
