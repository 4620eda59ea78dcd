/// <summary>
/// Data-binding context that holds one string message, with Message reading and writing the value
/// kept in the bound MessageProperty.
/// </summary>
public class CDUICommonNotify : EZData.Context
{
    private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();

    public EZData.Property<string> MessageProperty
    {
        get { return _privateMessageProperty; }
    }

    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }
}
