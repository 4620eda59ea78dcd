/// <summary>
/// Loading flags, one bit each, so options combine with bitwise OR.
/// </summary>
[System.Flags]
public enum eRsLoadingOption
{
    MainLoadingWindow = 1 << 0,
    LoadLevel = 1 << 1,
    FadeInOut = 1 << 2,
    MinSeconds = 1 << 3,
    Tip_Priority = 1 << 4,
    Tip_Random = 1 << 5,
}
