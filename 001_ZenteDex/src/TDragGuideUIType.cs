/// <summary>
/// Drag-guide UI kind with one member, ITEM, value 0.
/// </summary>
public enum TDragGuideUIType
{
    ITEM,
}
