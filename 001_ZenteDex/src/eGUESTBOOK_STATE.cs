/// <summary>
/// Guest book state; GUEST_NORMAL is its only value, zero.
/// </summary>
public enum eGUESTBOOK_STATE
{
    GUEST_NORMAL,
}
