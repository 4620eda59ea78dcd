/// <summary>
/// How a drag position is given; five members, values 0 to 4.
/// </summary>
public enum TDragPostionType
{
    TileCoord,
    Position,
    ItemId,
    UIButtonName,
    UISpriteName,
}
