public enum eRsHudStatus
{
    NoChange,
    ForceUpdate,
    NotSetResultObj,
    WaitResultObj,
    HaveResultObj,
    ZeroResultObj,
}
