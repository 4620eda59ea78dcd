/// <summary>
/// Room view mode buttons: NORMAL, FLAT and CARPET, valued 0 to 2.
/// </summary>
public enum RoomViewModeButtonType
{
    NORMAL,
    FLAT,
    CARPET,
}
