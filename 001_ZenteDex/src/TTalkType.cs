/// <summary>
/// Talk display kind: Normal_Talk is 0, UI_Ballon is 1.
/// </summary>
public enum TTalkType
{
    Normal_Talk,
    UI_Ballon,
}
