/*
 * Request to give up one NPC request, named by a long npcRequestId.
 */
namespace ZenteDex.Network
{
    public class GiveUpUserNpcRequestReq : Req_Valrinor
    {
        public long npcRequestId;
        public override string Url { get { return "myhome_game://v1/request/npc/giveUp"; } }
    }
}
