/// <summary>
/// HUD result states; ForceUpdate shares NoChange's zero, so the two compare equal.
/// </summary>
public enum eRsHudStatus
{
    NoChange,
    ForceUpdate = NoChange,
    NotSetResultObj,
    WaitResultObj,
    HaveResultObj,
    ZeroResultObj,
}
