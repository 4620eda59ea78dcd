namespace ZenteDex.Network
{
    /// <summary>
    /// 한 플레이어와 나의 소셜 관계: 관계 종류, 관계의 내용(즐겨찾기, 오늘 준 하트), 그 플레이어의 팔로우/친구 수.
    /// </summary>
    public class ValrinorSocialEntity
    {
        public enum RelationType
        {
            NONE,
            NO_RELATION,
            FOLLOW,
            FRIEND,
            BLOCK,
        }

        public RelationType relationType;
        public ValrinorSocialContents contents;
        public ValrinorSocialCounts counts;
    }
}
