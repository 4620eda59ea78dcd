/// <summary>
/// Arrow side: LEFT is 0, the default, and RIGHT is 1.
/// </summary>
public enum TArrowDirection
{
    LEFT,
    RIGHT,
}
