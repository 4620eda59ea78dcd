/// <summary>
/// Whether a tutorial step targets a UI mode or a window.
/// </summary>
public enum TUIType
{
    UIMODE,
    UIWINDOW,
}
