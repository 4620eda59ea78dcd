/// <summary>
/// Condition checked on the field (0) or the inventory (1).
/// </summary>
public enum TCheckConditionType
{
    CHECK_FIELD,
    CHECK_INVENTORY,
}
