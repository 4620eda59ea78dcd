/// <summary>
/// No zero member: RsUIResultTargetHandler matches every declared kind as a mask.
/// </summary>
[System.Flags]
public enum eRsUIResultTargetKind
{
    Exp = 1 << 0,
    Gold = 1 << 1,
    Heart = 1 << 2,
    Cash = 1 << 3,
    Item = 1 << 4,
}
