/// <summary>
/// Field object kinds: furniture, carpet, ground, produce, farm; None is zero.
/// </summary>
public enum eRsFieldObjectKind
{
    None,
    Furniture_Floor,
    Furniture_Wall,
    Carpet,
    Ground,
    Produce_Static,
    Produce_Dynamic,
    CollectFarm,
}
