/// <summary>
/// Has a single furniture kind, FOR_WALL, which is also the default value 0.
/// </summary>
public enum FurnitureType
{
    FOR_WALL,
}
