/// <summary>
/// Skel animation events: Complete (zero), CompleteNext or WithRandom.
/// </summary>
public enum eSkelAnimEvent
{
    Complete,
    CompleteNext,
    WithRandom,
}
