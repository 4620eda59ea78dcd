/// <summary>
/// Walkable flags; None is zero, and each other value is one combinable bit.
/// </summary>
[System.Flags]
public enum eRsWalkableKind
{
    None = 0,
    CharObject = 1 << 0,
    FieldObject = 1 << 1,
    FieldObject2 = 1 << 2,
}
