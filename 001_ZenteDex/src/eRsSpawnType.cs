/// <summary>
/// Spawn target: Field (zero, the default), UI or Pool.
/// </summary>
public enum eRsSpawnType
{
    Field,
    UI,
    Pool,
}
