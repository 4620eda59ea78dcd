/// <summary>
/// Names three path drawing modes: NORMAL, FLAT and HANDLES, valued 0 to 2.
/// </summary>
public enum DrawPathType
{
    NORMAL,
    FLAT,
    HANDLES,
}
