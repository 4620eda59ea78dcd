/// <summary>
/// Layout despawn kinds; ClippingOut is the only one, zero.
/// </summary>
public enum eRsLayoutDespawnKind
{
    ClippingOut,
}
