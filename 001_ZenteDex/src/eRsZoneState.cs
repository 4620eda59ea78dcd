/// <summary>
/// Stored as int in CDZone; 0 is a zone not opened yet.
/// </summary>
public enum eRsZoneState
{
    Closed,
    Opened,
}
