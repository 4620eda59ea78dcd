/*
 * Response returning the updated UserProfile.
 */
namespace ZenteDex.Network
{
    public class SetProfileRes : Res_Valrinor
    {
        public UserProfile profile;
    }
}
