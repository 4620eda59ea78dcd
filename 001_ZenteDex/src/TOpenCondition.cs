/// <summary>
/// Open condition, by scene (0) or by UI (1).
/// </summary>
public enum TOpenCondition
{
    OPEN_SCENE,
    OPEN_UI,
}
