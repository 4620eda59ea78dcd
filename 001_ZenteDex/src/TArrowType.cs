/// <summary>
/// Arrow display kind; UI_DEFAULT is 0, the default value.
/// </summary>
public enum TArrowType
{
    UI_DEFAULT,
    ARROW,
    TAP,
    HOLD,
}
