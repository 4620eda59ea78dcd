/// <summary>
/// Notification window bound to a message context; ShowNotify force-closes the window, stores the
/// new message, then shows the window again.
/// </summary>
[ContextLinkAttribute(typeof(CDUICommonNotify))]
public class RsUIWindowCommonNotify : RsUIWindow
{
    protected CDUICommonNotify NotifyContext = new CDUICommonNotify();

    protected override void OnStartUI()
    {
        base.OnStartUI();

        SetContext(NotifyContext);
    }

    public void ShowNotify(string message)
    {
        ForceCloseWindow(this);

        NotifyContext.Message = message;

        ShowWindow(this);
    }
}
