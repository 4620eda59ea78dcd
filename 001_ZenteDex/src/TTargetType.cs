/// <summary>
/// Target kind: MY_CHARACTER (0), PLAYER (1) or NPC (2).
/// </summary>
public enum TTargetType
{
    MY_CHARACTER,
    PLAYER,
    NPC,
}
