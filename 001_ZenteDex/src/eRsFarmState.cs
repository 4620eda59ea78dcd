/// <summary>
/// Farm progress: None (zero), Producing or Complete.
/// </summary>
public enum eRsFarmState
{
    None,
    Producing,
    Complete,
}
