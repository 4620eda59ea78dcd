/// <summary>
/// Off clears the indicator, so it is None.
/// </summary>
[System.Flags]
public enum eRsIndicatorOption
{
    None = 0,
    Off = None,
    DespawnByTouch = 1 << 0,
    IgnorePanelClipping = 1 << 1,
    DespawnByTargetInActive = 1 << 2,
}
