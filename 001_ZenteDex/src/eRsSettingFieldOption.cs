/// <summary>
/// FriendVisitEnum_Clear is cleared before the other bits are read; it holds none of them.
/// </summary>
[System.Flags]
public enum eRsSettingFieldOption
{
    NONE = 0,
    CharIsShow = 1 << 0,
    CharIsFirstSet = 1 << 1,
    CharSetStandAni = 1 << 2,
    DynamicIsFirstSet = 1 << 3,
    UsePrevCoord = 1 << 4,
    IsEditMode = 1 << 5,
    FriendVisit = 1 << 6,
    UseIngameGuestBook = 1 << 7,
    FriendVisitEnum_Clear = 1 << 16,
}
