/// <summary>
/// Inventory kinds, with None as the default value 0.
/// </summary>
public enum InvenType
{
    None,
    Main_Inven,
    Edit_Inven,
}
