/// <summary>
/// 염색 인벤토리 칸의 표시 설정.
/// </summary>
public static class RsUIDyeInven
{
    /// <summary>
    /// 아이템 칸 하나가 보여주는 아이템 수(색 하나당 한 개).
    /// </summary>
    public static class UsedColorOption
    {
        public const int _1 = 1;
    }
}
