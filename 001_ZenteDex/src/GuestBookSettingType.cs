/// <summary>
/// Four guest book settings, valued 0 to 3 in declaration order.
/// </summary>
public enum GuestBookSettingType
{
    Normal,
    Normal_With_Comment,
    Comment,
    Notice,
}
