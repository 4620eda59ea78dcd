/// <summary>
/// Move kinds named by source and target; implicit values 0 to 2.
/// </summary>
public enum SkinDataType
{
    ZONEtoINVEN,
    INVENtoZONE,
    ZONEtoSELL,
}
