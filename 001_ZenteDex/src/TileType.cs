/// <summary>
/// Tile kind with one member, so its default value is FLOOR.
/// </summary>
public enum TileType
{
    FLOOR,
}
