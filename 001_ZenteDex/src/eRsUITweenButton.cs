/// <summary>
/// Names are tween keys (RsEnum).
/// </summary>
public enum eRsUITweenButton
{
    None,
    Default,
}
