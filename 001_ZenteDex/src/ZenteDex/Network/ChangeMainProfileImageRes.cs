/*
 * Result of changing the main profile image: the new image URI.
 */
namespace ZenteDex.Network
{
    public class ChangeMainProfileImageRes : Res_Valrinor
    {
        public string mainProfileImageUri;
    }
}
