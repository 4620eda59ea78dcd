/*
 * Reply that returns the UserPlayerRequest that was given up.
 */
namespace ZenteDex.Network
{
    public class GiveUpUserPlayerRequestRes : Res_Valrinor
    {
        public UserPlayerRequest abandonedPlayerRequest;
    }
}
