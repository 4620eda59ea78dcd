/*
 * Request deleting the profile image at profileIndex.
 */
namespace ZenteDex.Network
{
    public class DeleteProfileImageReq : Req_Valrinor
    {
        public int profileIndex;
        public override string Url { get { return "myhome_game://v1/profile/image/delete"; } }
    }
}
