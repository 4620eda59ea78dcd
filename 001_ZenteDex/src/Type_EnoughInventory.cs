/// <summary>
/// Inventory check result; NOT_ENOUGH aliases LackInventory, both value 1.
/// </summary>
public enum Type_EnoughInventory
{
    ENOUGHT,
    LackInventory,
    NOT_ENOUGH = LackInventory,
}
