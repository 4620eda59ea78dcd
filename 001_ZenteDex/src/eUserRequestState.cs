/// <summary>
/// User request state: Normal (zero, the default) or SignUp.
/// </summary>
public enum eUserRequestState
{
    Normal,
    SignUp,
}
