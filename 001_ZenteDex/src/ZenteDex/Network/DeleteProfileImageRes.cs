/*
 * Result of deleting a profile image: the main profile index afterwards.
 */
namespace ZenteDex.Network
{
    public class DeleteProfileImageRes : Res_Valrinor
    {
        public int mainProfileIndex;
    }
}
