/// <summary>
/// Tooltip flags, one bit each, so several can be combined.
/// </summary>
[System.Flags]
public enum eRsUITooltipOption
{
    Follow = 1 << 0,
    Pivot = 1 << 1,
    RestrictInCamera = 1 << 2,
    TouchHider = 1 << 3,
}
