/// <summary>
/// Layout spawn result: None (zero) or UpdateRect.
/// </summary>
public enum eRsLayoutSpawnResult
{
    None,
    UpdateRect,
}
