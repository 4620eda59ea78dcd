/// <summary>
/// Facing side: LEFT (zero, the default) or RIGHT.
/// </summary>
public enum eRsFrontSide
{
    LEFT,
    RIGHT,
}
