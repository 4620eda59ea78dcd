/// <summary>
/// Progress kinds passed to RsTask.Request as the task's progress amount.
/// </summary>
public static class RsProgressBarType
{
    public const int Icon = 100;    // the default task amount
}
