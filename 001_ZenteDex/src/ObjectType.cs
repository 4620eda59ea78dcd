/// <summary>
/// Declares no members, so every value of this type is an unnamed integer, 0 by default.
/// </summary>
public enum ObjectType
{
}
