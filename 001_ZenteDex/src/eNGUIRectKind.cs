/// <summary>
/// Max means none (RsEnum falls back to it).
/// </summary>
public enum eNGUIRectKind
{
    Normal,
    Small,
    Large,
    Preview,
    Max,
}
