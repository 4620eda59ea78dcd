/*
 * Request that resets one NPC request, picked by a numeric requestId.
 */
namespace ZenteDex.Network
{
    public class ResetUserNpcRequestReq : Req_Valrinor
    {
        public long requestId;
        public override string Url { get { return "myhome_game://v1/request/npc/reset"; } }
    }
}
