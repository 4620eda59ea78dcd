/*
 * Full profile built on UserBriefProfile, adding three extra image URLs, appearance ids, gender, a
 * birthday with a visibility flag, a title and a logout time.
 */
namespace ZenteDex.Network
{
    public class UserProfile : UserBriefProfile
    {
        public string profile1Url;
        public string profile2Url;
        public string profile3Url;

        public int characterId;
        public int eyeColorId;
        public int hairSkinId;
        public int hairColorId;
        public int clothSkinId;
        public int bodyColorId;
        public int faceSkinId;
        public int starTree;
        /// <summary>
        /// Gender and birthday are plain numbers, and nothing here limits their range.
        /// </summary>
        public int gender;
        public long birthday;
        public bool showBirthday;
        public int titleId;
        public long lastLogoutTime;
        public bool kakaoUser;
    }
}
