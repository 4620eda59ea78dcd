/// <summary>
/// Icon data kinds: ITEM, ZONE and FARM, valued 0 to 2.
/// </summary>
public enum Ref_IconDataType
{
    ITEM,
    ZONE,
    FARM,
}
