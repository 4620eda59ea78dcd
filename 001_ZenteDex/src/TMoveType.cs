/// <summary>
/// Move kind: to a position (0) or to an object (1).
/// </summary>
public enum TMoveType
{
    POSITION,
    TO_OBJECT,
}
