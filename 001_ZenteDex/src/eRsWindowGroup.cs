/// <summary>
/// Window groups: None (zero), then Room through Quest.
/// </summary>
public enum eRsWindowGroup
{
    None,
    Room,
    Craft,
    Farming,
    Popup,
    Dye,
    ZoneOpen,
    Request,
    Quest,
}
