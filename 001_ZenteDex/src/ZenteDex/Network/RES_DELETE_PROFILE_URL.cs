/*
 * Reply to a profile url deletion, echoing Idx.
 */
namespace ZenteDex.Network
{
    public class RES_DELETE_PROFILE_URL : Res_Base
    {
        public int Idx;
    }
}
