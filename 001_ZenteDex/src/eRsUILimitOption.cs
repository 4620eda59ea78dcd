/// <summary>
/// UI limit flags, one bit each; values combine with bitwise OR.
/// </summary>
[System.Flags]
public enum eRsUILimitOption
{
    AOS = 1 << 0,
    LoginDevice = 1 << 1,
    LoginKakao = 1 << 2,
    Local = 1 << 3,
}
