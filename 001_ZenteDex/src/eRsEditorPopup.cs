/// <summary>
/// Editor popups: None (zero), or one of five dbc entries.
/// </summary>
public enum eRsEditorPopup
{
    None,
    dbcNpcData,
    dbcItemData,
    dbcFieldList,
    dbcPlacementObject,
    dbcFarmingObject,
}
