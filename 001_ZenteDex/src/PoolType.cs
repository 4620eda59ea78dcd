/// <summary>
/// Pool kinds: a single object (0) or cloned objects (1).
/// </summary>
public enum PoolType
{
    SINGLE_OBJECT,
    CLONE_OBJECT,
}
