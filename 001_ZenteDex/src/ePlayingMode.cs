/// <summary>
/// RsStartRoom reads the game status as this; None matches eRsGameStatus.None (0).
/// </summary>
public enum ePlayingMode
{
    None,
}
