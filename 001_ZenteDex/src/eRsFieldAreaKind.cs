/// <summary>
/// Field area kinds: floors, walls, stair, door, fishery; None is zero.
/// </summary>
public enum eRsFieldAreaKind
{
    None,
    Area,
    Floor,
    Wall,
    RegionFloor,
    RegionWall,
    Stair,
    Door,
    OutSideWall,
    BeachFloor,
    ForestFloor,
    Fishery,
}
