/// <summary>
/// Character kind: Player (zero, the default) or Npc.
/// </summary>
public enum eRsCharKind
{
    Player,
    Npc,
}
