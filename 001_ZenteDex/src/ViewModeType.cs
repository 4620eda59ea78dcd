/// <summary>
/// View mode kind; four members with implicit values 0 to 3.
/// </summary>
public enum ViewModeType
{
    NORMAL,
    FLAT,
    CARPET,
    FIELD,
}
