namespace ZenteDex.Network
{
    /// <summary>
    /// 플레이어의 소셜 수: 내가 팔로우하는 수, 나를 팔로우하는 수, 서로 친구인 수.
    /// </summary>
    public class ValrinorSocialCounts
    {
        public int followCount;
        public int followedCount;
        public int friendCount;
    }
}
