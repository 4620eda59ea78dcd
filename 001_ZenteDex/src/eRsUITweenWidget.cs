/// <summary>
/// Names are tween keys (RsEnum).
/// </summary>
public enum eRsUITweenWidget
{
    None,
}
