/*
 * Paged request for player notices, with offset, limit and a beforeDays integer.
 */
namespace ZenteDex.Network
{
    public class GetPlayerNoticesReq : Req_Valrinor
    {
        public int offset;
        public int limit;
        public int beforeDays;
        public override string Url { get { return "myhome_social://v1/timeline/getPlayerNotices"; } }
    }
}
