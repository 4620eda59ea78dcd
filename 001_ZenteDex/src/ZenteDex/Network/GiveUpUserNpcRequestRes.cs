/*
 * Reply that returns the UserNpcRequest that was given up.
 */
namespace ZenteDex.Network
{
    public class GiveUpUserNpcRequestRes : Res_Valrinor
    {
        public UserNpcRequest abandonedNpcRequest;
    }
}
