/// <summary>
/// Layout clipping: None (zero, the default) or Clipping.
/// </summary>
public enum eRsLayoutClippingKind
{
    None,
    Clipping,
}
