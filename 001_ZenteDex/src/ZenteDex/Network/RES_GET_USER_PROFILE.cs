/*
 * Reply carrying one RsFriendInfo for a profile lookup.
 */
namespace ZenteDex.Network
{
    public class RES_GET_USER_PROFILE : Res_Base
    {
        public RsFriendInfo friend;
    }
}
