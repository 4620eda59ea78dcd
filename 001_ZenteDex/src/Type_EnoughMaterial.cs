/// <summary>
/// Material check result: EnoughMaterial is 0, the default; LackMaterial is 1.
/// </summary>
public enum Type_EnoughMaterial
{
    EnoughMaterial,
    LackMaterial,
}
