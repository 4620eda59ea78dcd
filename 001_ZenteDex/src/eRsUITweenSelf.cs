/// <summary>
/// Names are tween keys (RsEnum).
/// </summary>
public enum eRsUITweenSelf
{
    None,
}
