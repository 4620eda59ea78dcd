/*
 * Reply that carries a single playerNoticeCount integer.
 */
namespace ZenteDex.Network
{
    public class GetPlayerNoticeCountRes : Res_Valrinor
    {
        public int playerNoticeCount;
    }
}
