/// <summary>
/// Declared in flow order: RsGlobalGameStatusMgr compares statuses by order (from Login on is past the splash, after VersionCheck is past the asset bundles).
/// </summary>
public enum eRsGameStatus
{
    None,
    Splash,
    LoadingLogin,
    Login,
    Login_Kakao,
    Login_Device,
    Login_Failed,
    VersionCheck,
    InitGame,
    GameServerConnect,
    LoadingPrologue,
    Prologue,
    Prologue_AfterCreateAccount,
    LoadingHome,
    PlayingStart,
    Playing,
    LogOut,
    ReLogin,
    ReConnect,
    Leave,
}
