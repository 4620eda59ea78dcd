/// <summary>
/// Purchase outcomes. E_SUCCEED aliases Success, so both are 0 and Cancel is 1.
/// </summary>
public enum PurhcaseResultType
{
    Success,
    E_SUCCEED = Success,
    Cancel,
    Fail,
    Fail_DataNotFound,
}
