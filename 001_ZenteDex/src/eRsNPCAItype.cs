/// <summary>
/// Same numbering as Type_NPCAIType (the NPCAIData AIType column).
/// </summary>
public enum eRsNPCAItype
{
    None,
    MoveToPoints,
    MoveToTarget,
    Talking,
    NPCSpwan,
}
