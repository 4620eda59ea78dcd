/// <summary>
/// Names are the scene names (RsEnum).
/// </summary>
public enum eRsSceneType
{
    None,
    MainLogin,
    MainPrologue,
    MainRoom,
}
