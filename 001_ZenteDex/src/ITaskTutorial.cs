/// <summary>
/// A task that a tutorial step can run; GuiDesc describes it.
/// </summary>
public interface ITaskTutorial
{
    string GuiDesc();
}
