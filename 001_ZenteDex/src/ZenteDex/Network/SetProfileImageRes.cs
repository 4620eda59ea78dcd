/*
 * Response returning the profile image URI the server stored.
 */
namespace ZenteDex.Network
{
    public class SetProfileImageRes : Res_Valrinor
    {
        public string profileImageUri;
    }
}
