/// <summary>
/// Field object draw modes: Normal (zero), AlwaysDraw or FoodEmpty.
/// </summary>
public enum eRsFieldObjectDrawKind
{
    Normal,
    AlwaysDraw,
    FoodEmpty,
}
