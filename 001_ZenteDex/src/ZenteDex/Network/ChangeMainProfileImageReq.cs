/*
 * Request making the profile image at profileIndex the main one.
 */
namespace ZenteDex.Network
{
    public class ChangeMainProfileImageReq : Req_Valrinor
    {
        public int profileIndex;
        public override string Url { get { return "myhome_game://v1/profile/image/main/change"; } }
    }
}
