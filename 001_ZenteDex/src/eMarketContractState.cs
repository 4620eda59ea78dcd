/// <summary>
/// Market contract state: Standby, which is zero and the default, or End.
/// </summary>
public enum eMarketContractState
{
    Standby,
    End,
}
