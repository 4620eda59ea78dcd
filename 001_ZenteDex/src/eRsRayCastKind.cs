/// <summary>
/// Raycast modes: Normal (zero), FarmingSelect or FarmingHarvest.
/// </summary>
public enum eRsRayCastKind
{
    Normal,
    FarmingSelect,
    FarmingHarvest,
}
