/// <summary>
/// Spawn kind: SPAWN is 0, the default; DESPAWN is 1.
/// </summary>
public enum TSpawnType
{
    SPAWN,
    DESPAWN,
}
