/*
 * Request sending a long npcRequestId to the NPC request accomplish endpoint.
 */
namespace ZenteDex.Network
{
    public class AccomplishUserNpcRequestReq : Req_Valrinor
    {
        public long npcRequestId;
        public override string Url { get { return "myhome_game://v1/request/npc/accomplish"; } }
    }
}
