/*
 * Describes one friend or, when npc is true, an NPC entry, with profiles and social data.
 */
namespace ZenteDex.Network
{
    public class FriendInfo
    {
        public bool npc;

        public UserBriefProfile briefProfile; // npc일때는 필요 없다.
        public UserProfile profile;
        public ValrinorSocialEntity socialInfo;
    }
}
