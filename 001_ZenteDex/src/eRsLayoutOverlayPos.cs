/// <summary>
/// Layout overlay edge: Top (zero), Bottom, Left or Right.
/// </summary>
public enum eRsLayoutOverlayPos
{
    Top,
    Bottom,
    Left,
    Right,
}
