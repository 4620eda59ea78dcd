/// <summary>
/// Names are sound keys (RsEnum).
/// </summary>
public enum eRsUISound
{
    None,
    Default,
}
