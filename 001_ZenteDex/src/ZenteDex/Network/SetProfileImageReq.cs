/*
 * Request that sets one profile image slot by profileIndex, with file and thumbnail names and a
 * main flag.
 */
namespace ZenteDex.Network
{
    public class SetProfileImageReq : Req_Valrinor
    {
        public int profileIndex;
        public string filename;
        public string thumbFilename;
        public bool main;
        public override string Url { get { return "myhome_game://v1/profile/image/set"; } }
    }
}
