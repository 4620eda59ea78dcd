namespace ZenteDex.Network
{
    /// <summary>
    /// 소셜 관계의 내용: 즐겨찾기 여부와 오늘 이 친구에게서 받은 하트 풍선 수.
    /// </summary>
    public class ValrinorSocialContents
    {
        public bool favorite;
        public int todayHeartCount;
    }
}
