/// <summary>
/// RequestData rows hold (int)Npc.
/// </summary>
public enum eRequestType
{
    None = 0,
    Npc = 1,
    Friend = 2,
    Me = 3,
}
