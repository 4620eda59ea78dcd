/// <summary>
/// Placement area: Floor, Wall or Child; None is zero.
/// </summary>
public enum eRsPutonAreaKind
{
    None,
    Floor,
    Wall,
    Child,
}
