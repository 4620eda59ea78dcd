/*
 * Response carrying the user's updated money and the newly registered player request.
 */
namespace ZenteDex.Network
{
    public class RegisterUserPlayerRequestRes : Res_Valrinor
    {
        public UserMoney money;
        public UserPlayerRequest playerRequest;
    }
}
