/// <summary>
/// Whether a GSM action runs immediately or saves a value.
/// </summary>
public enum eGSMExecuteKind
{
    Immediate,
    SaveValue,
}
