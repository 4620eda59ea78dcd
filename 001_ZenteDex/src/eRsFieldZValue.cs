/// <summary>
/// Z value choice for the field: Zero or Object.
/// </summary>
public enum eRsFieldZValue
{
    Zero,
    Object,
}
