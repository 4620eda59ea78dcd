/// <summary>
/// Layout direction: Vertical (zero, the default) or Horizontal.
/// </summary>
public enum eRsLayoutDir
{
    Vertical,
    Horizontal,
}
