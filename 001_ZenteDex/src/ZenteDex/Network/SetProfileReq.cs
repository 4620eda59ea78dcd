/*
 * Request that updates the profile: nickname, gender, birthday as a long, title id, today's words
 * and whether the birthday shows.
 */
namespace ZenteDex.Network
{
    public class SetProfileReq : Req_Valrinor
    {
        public string nickname;
        public int gender;
        public long birthday;
        public int titleId;
        public string todayWords;
        public bool showBirthDay;
        public override string Url { get { return "myhome_game://v1/profile/set"; } }
    }
}
