/// <summary>
/// Request states None, Normal, Wait and AlreadyDone; None is zero.
/// </summary>
public enum eOtherRequestState
{
    None,
    Normal,
    Wait,
    AlreadyDone,
}
