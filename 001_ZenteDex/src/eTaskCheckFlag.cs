/// <summary>
/// And needs every flag; Or needs one (RsTaskGroup.IsCheckFlag).
/// </summary>
public enum eTaskCheckFlag
{
    And,
    Or,
}
