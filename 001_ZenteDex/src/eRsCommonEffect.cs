/// <summary>
/// Shared effects; HarvestRareGet is the only value, zero.
/// </summary>
public enum eRsCommonEffect
{
    HarvestRareGet,
}
