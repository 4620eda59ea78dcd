/// <summary>
/// Color contexts: InGame (zero, the default), Field or Tint.
/// </summary>
public enum eVisibleColor
{
    InGame,
    Field,
    Tint,
}
