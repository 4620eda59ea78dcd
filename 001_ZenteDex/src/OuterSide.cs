/// <summary>
/// The four sides plus None, which is 0 and therefore the default.
/// </summary>
public enum OuterSide
{
    None,
    TOP,
    BOTTOM,
    LEFT,
    RIGHT,
}
