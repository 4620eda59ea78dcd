using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


/// <summary>
/// Unity also runs this component's callbacks in the editor outside play mode.
/// </summary>
[ExecuteInEditMode]
public class RsGlobalGameStatusMgr : MonoBehaviour
{
    /// <summary>
    /// Set only by `Get`. `OnApplicationQuit` and `OnDestroy` clear it, and only when it still
    /// points at the object being shut down.
    /// </summary>
    private static RsGlobalGameStatusMgr m_Instance;
    public static bool IsInstancing { get { return m_Instance != null ? true : false; } }
    /// <summary>
    /// Creates the manager on first use. `AddComponent` runs `Awake` at once, so the event
    /// subscriptions exist before `Init` and the transition table are set up. `DontDestroyOnLoad`
    /// keeps the object across scene loads. After application quit, `m_IsAllowMake` is false and a
    /// missing instance makes this return null.
    /// </summary>
    public static RsGlobalGameStatusMgr Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject manager = new GameObject();
                manager.name = "RsGlobalGameStatusMgr";
                m_Instance = manager.AddComponent<RsGlobalGameStatusMgr>();
                m_Instance.Init();
                m_Instance.InitStatusAllow();
                DontDestroyOnLoad(manager);

                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Never set back to true in this class. Once the app has started quitting, calls to `Get` get
    /// null rather than a new object.
    /// </summary>
    private static bool m_IsAllowMake = true;
    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
            m_Instance = null;
    }


    public class TestLogin
    {
        public Login2Res data;
    }

    public bool IsFriendHome = false;
    public bool IsStartFromLogin = false;
    public CDDailyResetTimer DailyResetTimer = new CDDailyResetTimer();
 
    /// <summary>
    /// Maps each from-state to the set of allowed to-states. The bool is always true, so the inner
    /// dictionary is used as a set. A transition missing from the table is logged as an error by
    /// the setter but still applied.
    /// </summary>
    private Dictionary<eRsGameStatus, Dictionary<eRsGameStatus, bool>> m_StatusAllowDic = new Dictionary<eRsGameStatus, Dictionary<eRsGameStatus, bool>>();
    /// <summary>
    /// Called once from `Get`. For example, Login may go to VersionCheck or LoadingPrologue, while
    /// VersionCheck may only go to InitGame. Running this twice would throw, because
    /// `RegisterStatusAllow` uses `Dictionary.Add`.
    /// </summary>
    void InitStatusAllow()
    {
        RegisterStatusAllow(eRsGameStatus.None, eRsGameStatus.Splash);
        RegisterStatusAllow(eRsGameStatus.None, eRsGameStatus.Login);
        RegisterStatusAllow(eRsGameStatus.None, eRsGameStatus.InitGame);

        RegisterStatusAllow(eRsGameStatus.Splash, eRsGameStatus.LoadingLogin);
        RegisterStatusAllow(eRsGameStatus.LogOut, eRsGameStatus.LoadingLogin);
        RegisterStatusAllow(eRsGameStatus.ReLogin, eRsGameStatus.LoadingLogin);
        RegisterStatusAllow(eRsGameStatus.Leave, eRsGameStatus.LoadingLogin);

        RegisterStatusAllow(eRsGameStatus.LoadingLogin, eRsGameStatus.Login);

        RegisterStatusAllow(eRsGameStatus.Login, eRsGameStatus.Login_Kakao);
        RegisterStatusAllow(eRsGameStatus.Login, eRsGameStatus.Login_Device);
        RegisterStatusAllow(eRsGameStatus.Login, eRsGameStatus.VersionCheck);
        RegisterStatusAllow(eRsGameStatus.Login, eRsGameStatus.LoadingPrologue);
        
        RegisterStatusAllow(eRsGameStatus.Login_Kakao, eRsGameStatus.VersionCheck);
        RegisterStatusAllow(eRsGameStatus.Login_Kakao, eRsGameStatus.Login_Failed);
        
        RegisterStatusAllow(eRsGameStatus.Login_Device, eRsGameStatus.VersionCheck);
        RegisterStatusAllow(eRsGameStatus.Login_Device, eRsGameStatus.Login_Failed);
        
        RegisterStatusAllow(eRsGameStatus.Login_Failed, eRsGameStatus.Login_Kakao);
        RegisterStatusAllow(eRsGameStatus.Login_Failed, eRsGameStatus.Login_Device);

        RegisterStatusAllow(eRsGameStatus.VersionCheck, eRsGameStatus.InitGame);

        RegisterStatusAllow(eRsGameStatus.InitGame, eRsGameStatus.GameServerConnect);
        RegisterStatusAllow(eRsGameStatus.InitGame, eRsGameStatus.LoadingPrologue);
        RegisterStatusAllow(eRsGameStatus.InitGame, eRsGameStatus.PlayingStart);

        RegisterStatusAllow(eRsGameStatus.GameServerConnect, eRsGameStatus.Login);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect, eRsGameStatus.LoadingHome);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect, eRsGameStatus.LoadingPrologue);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect, eRsGameStatus.LogOut);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect, eRsGameStatus.ReLogin);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect, eRsGameStatus.ReConnect);
        RegisterStatusAllow(eRsGameStatus.GameServerConnect, eRsGameStatus.Leave);

        RegisterStatusAllow(eRsGameStatus.LoadingPrologue, eRsGameStatus.Prologue);

        RegisterStatusAllow(eRsGameStatus.Prologue, eRsGameStatus.ReLogin);
        RegisterStatusAllow(eRsGameStatus.Prologue, eRsGameStatus.Prologue_AfterCreateAccount);

        RegisterStatusAllow(eRsGameStatus.Prologue_AfterCreateAccount, eRsGameStatus.PlayingStart);

        RegisterStatusAllow(eRsGameStatus.LoadingHome, eRsGameStatus.PlayingStart);

        RegisterStatusAllow(eRsGameStatus.PlayingStart, eRsGameStatus.Playing);
        RegisterStatusAllow(eRsGameStatus.PlayingStart, eRsGameStatus.ReLogin);

        RegisterStatusAllow(eRsGameStatus.Playing, eRsGameStatus.LogOut);
        RegisterStatusAllow(eRsGameStatus.Playing, eRsGameStatus.ReLogin);
        RegisterStatusAllow(eRsGameStatus.Playing, eRsGameStatus.ReConnect);
        RegisterStatusAllow(eRsGameStatus.Playing, eRsGameStatus.Leave);

        RegisterStatusAllow(eRsGameStatus.ReConnect, eRsGameStatus.InitGame);
    }
    /// <summary>
    /// Creates the inner set for a from-state the first time it appears. Registering the same
    /// from/to pair twice throws `ArgumentException` from `Dictionary.Add`.
    /// </summary>
    public void RegisterStatusAllow(eRsGameStatus from, eRsGameStatus to)
    {
        Dictionary<eRsGameStatus, bool> toDic = null;
        if (m_StatusAllowDic.TryGetValue(from, out toDic) == false)
        {
            toDic = new Dictionary<eRsGameStatus, bool>();
            m_StatusAllowDic.Add(from, toDic);
        }

        toDic.Add(to, true);
    }
    /// <summary>
    /// A from-state with no registered entries returns false for every target.
    /// </summary>
    private bool IsStatusAllow(eRsGameStatus from, eRsGameStatus to)
    {
        Dictionary<eRsGameStatus, bool> toDic = null;
        if (m_StatusAllowDic.TryGetValue(from, out toDic) == true)
        {
            if (toDic.ContainsKey(to) == true)
                return true;
        }

        return false;
    }
    /// <summary>
    /// Called by `Get` right after the component is added. The frame rate here is the literal 30.
    /// </summary>
    public void Init()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// Guards both `InitGameComponent` and `ClearGameComponent`. A clear resets it, so the next
    /// InitGame state initializes everything again.
    /// </summary>
    protected bool IsInitComponent = false;
    /// <summary>
    /// Runs at most once per clear. The order is time, game data, UI, local config (only for the
    /// Client or None network kinds), user, then notifications. The user manager is initialized
    /// after the local config load.
    /// </summary>
    public void InitGameComponent()
    {
        if (IsInitComponent == false)
        {
            RsGlobalTimeMgr.Get.Init();
            RsGameDataMgr.Get.Init();
            RsUIGlobalCommon.Get.Init();
            if (RsNetwork.Get.Kind == eRsNetworkKind.Client || RsNetwork.Get.Kind == eRsNetworkKind.None)
                RsGlobalLocalDBMgr.Get.LoadConfig();
            RsGlobalUserMgr.Get.Init();
            RsLocalNotificationMgr.Get.Init();
            IsInitComponent = true;
        }
    }

    public void InitFreeBundleData()
    {
        RsFreeBundleDataManager.Get.InitData();
    }

    /// <summary>
    /// Called at the start of every `_Login`, so a logout or relogin begins from fresh managers.
    /// Returns at once if nothing was initialized. `DestroyObject` (Unity's `Destroy`) only removes
    /// the objects at the end of the current frame.
    /// </summary>
    public void ClearGameComponent()
    {
        if (IsInitComponent == false)
        {// 이미 Clear되어 있는 상태

            return;
        }

        {// Despawn All Object

            // Despawns pooled scene objects first, while the pools and managers they may use still
            // exist.
            RsObjectHandler.DespawnAllObject();
        }

        {// 튜토리얼 메니저 검사 및 소멸

            if (RsTutorialManager.IsInstancing)
            {
                DestroyObject(RsTutorialManager.GET.gameObject);
            }
        }

        {// 파노라마 재생 중지 처리

            if (RsPanoramaManager.GET != null)
            {
                RsPanoramaManager.GET.StopPanrama();
            }
        }

        if ( RsPrologueMgr.IsInstancing )
        {
            DestroyObject( RsPrologueMgr.Get.gameObject );
        }

        if (RsGlobalUserMgr.IsInstancing)
        {
            DestroyObject(RsGlobalUserMgr.Get.gameObject);
        }

        RsStringFormat.Clear();

        if (RsGlobalTimeMgr.IsInstancing)
        {
            DestroyObject(RsGlobalTimeMgr.Get.gameObject);
        }

        if (RsUIGlobalWindowMgr.IsInstancing)
        {
            DestroyObject(RsUIGlobalWindowMgr.Get.gameObject);
        }
        
        if (RsUITweenAnimManager.IsInstancing)
        {
            DestroyObject(RsUITweenAnimManager.Get.gameObject);
        }

        if ( RsUISoundManager.IsInstancing )
        {
            DestroyObject( RsUISoundManager.Get.gameObject );
        }

        if ( RsSoundMgr.IsInstancing )
        {
            DestroyObject( RsSoundMgr.Get.gameObject );
        }
        
        if (RsPrefabPool.IsInstancing)
        {
            DestroyObject(RsPrefabPool.Get.gameObject);
        }

        if (RsEffectPool.IsInstancing)
        {
            DestroyObject(RsEffectPool.Get.gameObject);
        }

        if (RsLoadAsset.IsInstancing)
        {
            DestroyObject(RsLoadAsset.Instance.gameObject);
        }


        // `ObjectManager` and `RsSqliteDBMgr` are only cleared, not destroyed, unlike the managers
        // around them.
        if (ObjectManager.instance != null)
        {
            ObjectManager.instance.ClearAllObject();
        }

        if ( RsGameDataMgr.IsInstancing )
        {
            DestroyObject ( RsGameDataMgr.Get.gameObject );
        }

        if (RsSqliteDBMgr.IsInstancing)
        {
            RsSqliteDBMgr.Instance.Clear();
        }

        // Clears the shared network game data after every manager is gone, then drops the flag so
        // InitGame can rebuild.
        RsNetGameData.Clear();
        IsInitComponent = false;
    }

    #region Status
    /// <summary>
    /// Relies on the declared numeric order of `eRsGameStatus`: any status at or after Login
    /// counts. `Update` uses it to ignore Escape during the splash.
    /// </summary>
    public bool CurrentStatusIsSplashAfter
    {
        get
        {
            if (m_currentStatus < eRsGameStatus.Login)
                return false;

            return true;
        }
    }
    /// <summary>
    /// True only strictly after VersionCheck in enum order. `OnCheckedLimitOption` uses it so the
    /// guest warning waits until the patch stage is over.
    /// </summary>
    public bool CurrentStatusIsAssetBundleAfter
    {
        get
        {
            if (m_currentStatus <= eRsGameStatus.VersionCheck)
                return false;

            return true;
        }
    }
    /// <summary>
    /// Gates the network pre/post response hooks and the notice polling loop.
    /// </summary>
    public bool CurrentStatusIsPlaying
    {
        get
        {
            if (m_currentStatus == eRsGameStatus.PlayingStart ||
                m_currentStatus == eRsGameStatus.Playing)
                return true;

            return false;
        }
    }

    private eRsGameStatus m_currentStatus;
    /// <summary>
    /// Assigning the current value does nothing: no log, no notify, no state action. Some cases
    /// below assign `CurrentStatus` again from inside this setter, so observers see two changes in
    /// a row, for example LogOut then LoadingLogin.
    /// </summary>
    public eRsGameStatus CurrentStatus
    {
        get { return m_currentStatus; }
        set
        {
            if (m_currentStatus != value)
            {
                RsDebug.Log(
                    eRsDebug.Singleton,
                    "RsGlobalGameStatusMgr Status Change [ from={0}, to={1} ]",
                    m_currentStatus, value
                    );

                // This only logs; the new status is still stored and its action still runs.
                if (IsStatusAllow(m_currentStatus, value) == false)
                {
                    // 상태 변경에 문제가 있는 경우.
                    RsDebug.LogError(
                        eRsDebug.Singleton,
                        "RsGlobalGameStatusMgr Status Change Error!!!!! from={0}, to={1}",
                        m_currentStatus, value
                        );
                }

                // The previous status is captured before the field is overwritten, so the start
                // object gets the real from/to pair.
                eRsGameStatus prevStatus = m_currentStatus;
                m_currentStatus = value;

                if (RsStartBase.CurrentStart != null)
                {
                    RsStartBase.CurrentStart.OnStatusChanged(prevStatus, m_currentStatus);
                }

                switch (value)
                {
                    case eRsGameStatus.None:
                        break;
                    case eRsGameStatus.LoadingLogin:
                        // Loads the scene whose name equals the enum member name, so the scene
                        // name must match `MainLogin` exactly.
                        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eRsSceneType.MainLogin.ToString());
                        break;
                    case eRsGameStatus.Login:
                        StartCoroutine( _Login() );
                        break;
                    case eRsGameStatus.Login_Kakao:
                        RsPlatformMgr.Get.DoPlatformLoginKakao2();
                        break;
                    case eRsGameStatus.Login_Device:
                        RsPlatformMgr.Get.DoPlatformLoginDevice();
                        break;
                    case eRsGameStatus.VersionCheck:
                        StartCoroutine(_VersionCheck());
                        break;
                    case eRsGameStatus.InitGame:
                        InitGameComponent();
                        break;
                    // The login request is sent only when a user ID is set. Otherwise an OK-only
                    // box quits the app on OK. `GuestBookInfoGsm` is held here and run later, but
                    // `_PlayingStart` does not wait for it.
                    case eRsGameStatus.GameServerConnect:
                        // The messages that follow the login are kept until _PlayingStart runs them
                        // (ExecuteLater) in the room.
                        RsGameServerMessage.Get.SetExecuteKind<GoodsDiscountRateInfoGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<FriendInfosGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<BlockingIdsGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<BlockerIdsGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<UserRequestResultGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<UserMarketSalesGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<FoodInfosGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<UserAchievementInfoGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<UserTutorialsGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<TimelineInfoGsm>(eGSMExecuteKind.SaveValue);
                        RsGameServerMessage.Get.SetExecuteKind<GuestBookInfoGsm>(eGSMExecuteKind.SaveValue);
                        if (string.IsNullOrEmpty(RsNetwork.Get.UserID) == false)
                            RsRequest.Do_Login ( false );
                        else
                            RsString.MsgBoxOk("InValid PlayerID!!", (msgBox, result) => { if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit(); });
                        break;
                    // Preloads game data, then loads the prologue scene with fade and tip options.
                    // The numbers passed to the task constructors are handed to `RsTask` as given.
                    case eRsGameStatus.LoadingPrologue:
                        {
                            List<RsTask_Base> taskList = new List<RsTask_Base>();
                            taskList.Add(new RsTask_PreLoadingGameData(10000));
                            taskList.Add( new RsTask_LoadingPrologue());
                            CDLoading.Get.TipDesc = RsString.Get( Ref_FreeBundleString.Loading_Opening );
                            RsUIGlobalCommon.Get.Loading(eRsSceneType.MainPrologue, eRsLoadingOption.LoadLevel | eRsLoadingOption.FadeInOut | eRsLoadingOption.Tip_Priority, taskList);
                        }
                        break;
                    case eRsGameStatus.Prologue:
                        // Deletes the saved game option file before the prologue window is shown.
                        ResetLocalDatas();
                        RsUIWindow.ShowWindow(RsPrologueMgr.WindowPrologue);
                        RsPrologueMgr.Get.PlayPrologue();
                        break;
                    // Ends the account-create UI mode and hides its window before showing the
                    // prologue window again. The nickname is copied from the account form before
                    // the next prologue step reads it.
                    case eRsGameStatus.Prologue_AfterCreateAccount:
                        RsUIMode.End(eRsUIMode.AccountCreate, RsUIMode.eOption.useWindowTask);
                        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Account_Create, false);
                        RsUIWindow.ShowWindow(RsPrologueMgr.WindowPrologue);
                        if (null != RsPrologueMgr.WindowPrologue) {
                            RsPrologueMgr.WindowPrologue.SetCharacterObjectHandler();
                        }
                        RsPrologueMgr.Get.NickName = CDAccountCreate.Get.NickName;
                        RsPrologueMgr.Get.PlayNextPrologueStep();
                        break;
                    // Builds the room scene and its window groups inside one loading screen. The
                    // group order and numbers are passed to the loader as given.
                    case eRsGameStatus.LoadingHome:
                        {
                            List<RsTask_Base> taskList = new List<RsTask_Base>();
                            taskList.Add(new RsTask_PreLoadingGameData(10000));
                            taskList.Add(new RsTask_MakeWindowGroup(3000, eRsWindowGroup.Room));
                            taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Craft));
                            taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Farming));
                            taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Popup));
                            taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Dye));
                            taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.ZoneOpen));
                            taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Request));
                            taskList.Add ( new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Quest));
                            RsUIGlobalCommon.Get.Loading(eRsSceneType.MainRoom, eRsLoadingOption.LoadLevel | eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, taskList);
                        }
                        break;
                    // `_PlayingStart` runs as an `RsTask_Enumerator` in the `RsTask` queue rather
                    // than through `StartCoroutine`.
                    case eRsGameStatus.PlayingStart:
                        RsTask.Get.AddTaskAtNext(new RsTask_PreLoadingGameData(1));
                        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_PlayingStart(), 1000, 1000));
                        break;
                    // Sends the login event to AppsFlyer only for the Valrinor network kind.
                    case ( eRsGameStatus.Playing ):
                    {
                        if ( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
                            AppsFlyer.trackRichEvent( "af_login", new Dictionary< string, string >() );
                    }
                        break;
                    // Saves config, clears the remembered user ID and saves options. It then sets
                    // the one-shot `IsLogOut` flag, which `_Login` reads to show the logout
                    // message, and goes back to LoadingLogin.
                    case eRsGameStatus.LogOut:
                    {
                        RsGlobalLocalDBMgr.Get.SaveConfig();
                        RsGlobalLocalDBMgr.Get.GameOption.LastUserID = string.Empty;
                        RsGlobalLocalDBMgr.Get.SaveOption();

                        IsLogOut = true;
                        CurrentStatus = eRsGameStatus.LoadingLogin;
                    }
                    break;
                // Stops all running task groups first, including the PlayingStart group, so queued
                // start tasks do not continue after the relogin. No message flag is set, so
                // `_Login` shows nothing.
                case eRsGameStatus.ReLogin:
                    {
                        if (RsTaskGroupManager.IsInstancing)
                            RsTaskGroupManager.Get.StopAllTaskGroup();

                        RsGlobalLocalDBMgr.Get.SaveConfig();
                        RsGlobalLocalDBMgr.Get.GameOption.LastUserID = string.Empty;
                        RsGlobalLocalDBMgr.Get.SaveOption();

                        CurrentStatus = eRsGameStatus.LoadingLogin;
                    }
                    break;
                    // Same sequence as ReLogin, plus the `IsLeave` flag, which makes `_Login` show
                    // the deactivation message.
                    case eRsGameStatus.Leave:
                        {
                            if (RsTaskGroupManager.IsInstancing)
                                RsTaskGroupManager.Get.StopAllTaskGroup();

                            RsGlobalLocalDBMgr.Get.SaveConfig();
                            RsGlobalLocalDBMgr.Get.GameOption.LastUserID = string.Empty;
                            RsGlobalLocalDBMgr.Get.SaveOption();

                            IsLeave = true;
                            CurrentStatus = eRsGameStatus.LoadingLogin;
                        }
                        break;
                // Stops task groups and queues the reconnect loading list. Managers are not
                // cleared and InitGame is not queued, so the current game data is reused.
                case eRsGameStatus.ReConnect:
                {
                        if (RsTaskGroupManager.IsInstancing)
                            RsTaskGroupManager.Get.StopAllTaskGroup();

                        AddGameServerReConnectTask();
                }
                        break;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// One-shot flags set by the LogOut and Leave cases. `_Login` clears whichever it finds, and
    /// checks logout first.
    /// </summary>
    private bool IsLogOut = false;
    private bool IsLeave = false;
    /// <summary>
    /// Polls every frame until the splash reports it has finished, then removes it and clears every
    /// manager. When a logout or leave message is pending, it waits until that box returns OK. It
    /// then starts the platform login, yields one frame and loads the free bundle data.
    /// </summary>
    IEnumerator _Login()
    {
        while ( RsUIRootSplash.isSplashFinish == false )
        {
            yield return true;
        }

        RsUIRootSplash.DestroySplash ();

        ClearGameComponent();
        
        if (IsLogOut)
        {
            IsLogOut = false;
            bool isWaitMsgBox = true;
            RsString.MsgBox(Ref_FreeBundleString.Option_Logout_Success, (msgBox, result) => { if (result == Type_MessageBoxResult.OK) isWaitMsgBox = false; } );
            while ( isWaitMsgBox )
            {
                yield return null;
            }
        }
        else if (IsLeave)
        {
            IsLeave = false;
            bool isWaitMsgBox = true;
            RsString.MsgBox( Ref_FreeBundleString.Option_Deactivate_Success , ( msgBox , result ) => { if ( result == Type_MessageBoxResult.OK ) isWaitMsgBox = false; } );
            while ( isWaitMsgBox )
            {
                yield return null;
            }
        }

        RsPlatformMgr.Get.DoPlatformStart();
        yield return null;

        InitFreeBundleData();

        yield break;
    }

    /// <summary>
    /// Turns the pending login result into `MyData`. When login data exists, it uses the DB user
    /// for Client or the server response for Valrinor, then clears all the login fields whatever
    /// the outcome, so they are used once. Without login data, only the None kind builds a local
    /// user. A login-data case matching neither kind returns false without reaching the error log
    /// at the end.
    /// </summary>
    bool SettingPlayerInfo()
    {
        RsDebug.Log(eRsDebug.Singleton, "RsGlobalGameStatusMgr.SettingPlayerInfo [ IsHaveLoginData = {0}, NetworkKind = {1} ]", RsRequest.IsHaveLoginData, RsNetwork.Get.Kind);

        if (RsRequest.IsHaveLoginData)
        {
            bool result = false;

            IsStartFromLogin = true;

            if (RsNetwork.Get.Kind == eRsNetworkKind.Client
                && RsRequest.LoginDBUser != null
                )
            {
                RsGlobalUserMgr.Get.MyData.SetByDB(RsRequest.LoginDBUser);
                RsGlobalUserMgr.Get.SettingContext();
                result = true;
            }
            else if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor
                && RsRequest.LoginRes_Valrinor != null
                )
            {
                // Value scanning is switched off only while the server's admin codes are copied
                // into `RsServerConstants`, and switched back on right after.
                SafeValueTick.allowScan = false;
                RsServerConstants set = RsServerConstants.Get;
                ZenteDex.Network.RsNetFunction.CopyTo( set , RsRequest.LoginRes_Valrinor.gmAdminCode );
                SafeValueTick.allowScan = true;

                CDShopNpc.Get.SetShopNpcObject( RsRequest.LoginRes_Valrinor.dailyReset );

                RsGlobalUserMgr.Get.MyData.SetByDB( RsRequest.LoginRes_Valrinor.userInfo , RsRequest.LoginRes_Valrinor.userFieldData , null );

                // The market slot is set only when both `userInfo` and its `gameData` are present.
                if ( RsRequest.LoginRes_Valrinor.userInfo != null && RsRequest.LoginRes_Valrinor.userInfo.gameData != null )
                    CDMarket.Get.SetMyMarketSlotInfo( RsRequest.LoginRes_Valrinor.userInfo.gameData.userMarketId );

                // Periodic quests and achievements are applied only when the lists are non-empty.
                // `SettingContext` runs after all the data is in place.
                if( RsRequest.LoginRes_Valrinor.periodicQuests != null && RsRequest.LoginRes_Valrinor.periodicQuests.Count > 0 )
                    RsGlobalUserMgr.Get.MyData.Quest.SetByDB( RsRequest.LoginRes_Valrinor.periodicQuests );

                if (RsRequest.LoginRes_Valrinor.periodicAchievements != null && RsRequest.LoginRes_Valrinor.periodicAchievements.Count > 0)
                    RsGlobalUserMgr.Get.MyData.Achievement.SetLimitTimes_Valrinor( RsRequest.LoginRes_Valrinor.periodicAchievements );

                RsGlobalUserMgr.Get.SettingContext();
                result = true;
            }

            RsRequest.IsHaveLoginData = false;
            RsRequest.LoginDBUser = null;
            RsRequest.LoginRes_Valrinor = null;

            return result;
        }
        else
        {
            // Local play: switches the kind to Client and allows local DB access only around the
            // read and write of the user record. `IsStartFromLogin` stays false, so
            // `_WaitMainTutorial` does not wait.
            if (RsNetwork.Get.Kind == eRsNetworkKind.None)
            {
                IsStartFromLogin = false;
                RsNetwork.Get.Kind = eRsNetworkKind.Client;
                RsGlobalLocalDBMgr.IsLocalDbAvailable = true;

                RsDBUser user = null;
                // When no stored user exists for this ID, a new one is created with the ID as
                // nickname and registered.
                if (!RsGlobalLocalDBMgr.Get.UserDB.GetData(RsNetwork.Get.UserID, ref user))
                {
                    user = new RsDBUser(true, RsNetwork.Get.UserID, 3000);
                    user.Profile.NickName = RsNetwork.Get.UserID;
                    RsGlobalLocalDBMgr.Get.UserDB.RegisterData(RsNetwork.Get.UserID, user);
                }

                // The record is written back only when `UpdateUserInfo` reports a change.
                if (user.UpdateUserInfo(eRsDBUpdate.All, true))
                {
                    RsGlobalLocalDBMgr.Get.UserDB.SetData(RsNetwork.Get.UserID, user);
                }

                RsGlobalLocalDBMgr.IsLocalDbAvailable = false;

                RsGlobalUserMgr.Get.MyData.SetByDB(user);
                RsGlobalUserMgr.Get.SettingContext();
                return true;
            }
        }

        {
            RsDebug.LogError(eRsDebug.Singleton, "RsGlobalGameStatusMgr.SettingPlayerInfo is failed !!! ");
            return false;
        }
    }


    /// <summary>
    /// Runs inside `AddComponent` in `Get`, before `Init`. It hooks input validation, debug
    /// options, the window events, the common network responses and the threaded log callback.
    /// </summary>
    private void Awake()
    {
        UIInput.onCustomValidate = RsUnicode.Get.RemoveSurrogatePair;

        RsGlobalLocalDBMgr.LoadDebugLogOption();

        RsUIGlobalWindowMgr.OnEvent_CheckedLimitOption += OnCheckedLimitOption;
        
        RsUIGlobalWindowMgr.OnEvent_ShowHideBatchProcessingAfter += OnEvent_ShowHideBatchProcessingAfter;

        RsNetwork.Get.BasePreCommonRes += GameServer_BasePreCommonRes;
        RsNetwork.Get.BasePostCommonRes += GameServer_BasePostCommonRes;

        // Unity may call this callback from any thread. The handler passes on only
        // `LogType.Exception` entries.
        Application.logMessageReceivedThreaded += OnLogMessageReceivedThreaded;
    }
    private void OnLogMessageReceivedThreaded(string logString , string stackTrace , UnityEngine.LogType type)
    {
        if (type == LogType.Exception)
        {
            Write_ActionLog_Exception(logString, stackTrace);
        }
    }
    /// <summary>
    /// Key is the current request type plus the hash of the message. The value is the UTC time of
    /// the last save for that key.
    /// </summary>
    private Dictionary<string, DateTime> saveExceptionXmlDic = new Dictionary<string, DateTime>();
    /// <summary>
    /// Skips an exception whose key was saved less than 3 seconds ago. For example, saves at t=0,
    /// skips at t=2, saves at t=4. The timestamp is set only on a save, so skipped repeats do not
    /// extend the window. `GameServer_PostCommonResult` also calls this, with the response type
    /// name as the message.
    /// </summary>
    private void Write_ActionLog_Exception ( string logString , string stackTrace )
    {
        string key = string.Format("{0}_{1}", RsNetwork.CurrentReqestType, logString.GetHashCode());
        DateTime dateTime;
        if (saveExceptionXmlDic.TryGetValue(key, out dateTime))
        {
            if ((DateTime.UtcNow - dateTime).TotalSeconds < 3)
            {//3초 이내 같은 Exception은 SaveXml하지 않음
                return;
            }
        }



        if ( RsPlatformMgr.IsInstancing )
            RsPlatformMgr.Get.Write_ActionLog_Exception ( logString , stackTrace , RsNetwork.CurrentReqestType );

        RsGlobalLocalDBMgr.Get.SaveExceptionXml ( logString , stackTrace , RsNetwork.CurrentReqestType );

        saveExceptionXmlDic[key] = DateTime.UtcNow;
    }
    /// <summary>
    /// The network check comes first so that `RsNetwork.Get` is reached only while a network
    /// instance exists.
    /// </summary>
    private void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }


        if (RsNetwork.IsInstancing)
        {
            RsNetwork.Get.BasePreCommonRes -= GameServer_BasePreCommonRes;
            RsNetwork.Get.BasePostCommonRes -= GameServer_BasePostCommonRes;
        }

        Application.logMessageReceivedThreaded -= OnLogMessageReceivedThreaded;
    }

    // Use this for initialization
    void Start()
    {
        // Registers the default pre/post result handlers and the daily refresh callback on the
        // network. Start runs after `Awake` and `Init`, so `m_Instance` is already set.
        RsNetwork.Get.RegisterDefaultPreCommonResponse(m_Instance.GameServer_PreCommonResult);
        RsNetwork.Get.RegisterDefaultPostCommonResponse(m_Instance.GameServer_PostCommonResult);
        RsNetwork.Get.RegisterRefreshGameData(RsRequest.OnRes_ResetDailyGameData);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is ignored before Login. After touches are cleared, the tutorial blocks it, then
        // the UI and back-button handlers may consume it. Otherwise a second Escape cancels an
        // open quit box, or else the ending promotion runs or the quit confirmation box opens.
        if (Input.GetKeyDown(KeyCode.Escape) && CurrentStatusIsSplashAfter)
        {
            UICamera.ClearAllTouch();
            RsUITouchHider.HideAll();

            if (Constants.IsStartTutorial)
                return;

            if (!RsUIGlobalCommon.Get.ExecuteBackButton() && !RsUIBackButtonHandler.ExecuteBackButtonHandler())
            {
                if (RsUIGlobalCommon.Get.IsHaveMsgBox(Ref_FreeBundleString.Game_Quit_Ask) == true)
                {
                    RsUIMessageBox msgBox = RsUIGlobalCommon.Get.GetMsgBox(Ref_FreeBundleString.Game_Quit_Ask);
                    if (msgBox != null)
                        msgBox.OnButtonCancel();
                }
                else
                {
                    if ( RsPlatformMgr.Get.DoEndingPromotion() == false)
                        RsUIGlobalCommon.Get.MsgBox(Ref_FreeBundleString.Game_Quit_Ask, (msgBox, result) => { if (result == Type_MessageBoxResult.OK) RsUtil.ApplicationQuit(); });
                }
            }

        }
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Valrinor first waits for the loading image response. The bundle load type then picks the
    /// path: Resources_Prefab connects at once, Local_Bundle loads assets and then connects, and
    /// any other type runs the patch check. When `EnableDownLoad` is false, no connect task is
    /// queued here.
    /// </summary>
    IEnumerator _VersionCheck()
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            GetLoadingImageReq req = new GetLoadingImageReq();
            yield return RsNetwork.Get.RequestValrinor<GetLoadingImageRes>(req, OnRes_GetLoadingImage, 0f, true, 0f);
        }
        
        eAssetBuldleLoadType bundleLoadType = RsLoadAsset.Instance.buildinfo.CurrentAssetBundleLoadType;
        switch (bundleLoadType)
        {
            case eAssetBuldleLoadType.Resources_Prefab:
            {
                AddGameServerConnectTask();
            }
            break;
            
            case eAssetBuldleLoadType.Local_Bundle:
            {
                yield return StartCoroutine(RsLoadAsset.Instance.Init());
                AddGameServerConnectTask();
            }
            break;
            
            default:
            {
                RsPatcher Patch = RsPatcher.Instance;

                yield return StartCoroutine(Patch.PatchCheck());
                
                if (Patch.EnableDownLoad)
                {
                    // With files to fetch, the patch task is queued only if disk space suffices.
                    // Otherwise a box quits the app on OK. With nothing to fetch, assets are
                    // loaded and the patcher finished before connecting.
                    if (Patch.DownLoadFileCount > 0)
                    {
                        if (Patch.CheckDiskSpace())
                            AddGameServerConnectTask(Patch);
                        else
                        {
                            RsString.MsgBox(Ref_FreeBundleString.NOT_ENOUGH_STORAGE , ( msgBox , result ) => { if ( result == Type_MessageBoxResult.OK ) RsUtil.ApplicationQuit (); } );
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(RsLoadAsset.Instance.Init());

                        Patch.Finish();
                        AddGameServerConnectTask();
                    }
                }
            }
            break;
        }

        yield break;
    }


    /// <summary>
    /// A failed result is only logged. Both paths return PassThrough. On success, tips and the
    /// loading image are set, then every image URL not already cached is loaded.
    /// </summary>
    private eCommonResponse OnRes_GetLoadingImage(Ref_CmdResult cmdResult, GetLoadingImageRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            RsDebug.LogError(eRsDebug.Network, "RsGlobalGameStatus.OnRes_GetLoadingImage [ cmdResult = {0} ]", cmdResult);
            return eCommonResponse.PassThrough;
        }

        CDLoading.Get.ArticleInfos = data.loadingArticles;
        CDLoading.Get.ImageInfos = data.loadingImages;
        CDLoading.Get.SettingTipInfo();
        RsUIGlobalCommon.Get.SettingLoadingImage();

        if (data.loadingImages != null)
            foreach (var info in data.loadingImages)
        {
            if (RsUrlImageLoadManager.Get.GetCashingImage(info.imageUrl) == null)
                RsUrlImageLoadManager.Get.LoadImage(info.imageUrl);
        }

        return eCommonResponse.PassThrough;
    }


    /// <summary>
    /// The patch task gets 1000 times the file count as its second argument (e.g. 5 files → 5000).
    /// It is followed by the InitGame and GameServerConnect status tasks, all in one loading screen
    /// with no scene change.
    /// </summary>
    void AddGameServerConnectTask(RsPatcher patcher = null)
    {
        List<RsTask_Base> taskList = new List<RsTask_Base>();

        if ( patcher != null )
            taskList.Add( new RsTask_AssetbundlePatch( patcher , 1000 * patcher.DownLoadFileCount ) );

        taskList.Add(new RsTask_GameStatus(eRsGameStatus.InitGame, 200, 1000));
        taskList.Add(new RsTask_GameStatus(eRsGameStatus.GameServerConnect, 100, 10000));
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, taskList);
    }

    /// <summary>
    /// Resets the friend visitors, tutorial and NPCs on the existing scene, then queues only
    /// GameServerConnect. The `patcher` parameter is not read.
    /// </summary>
    void AddGameServerReConnectTask(RsPatcher patcher = null)
    {
        List<RsTask_Base> taskList = new List<RsTask_Base>();
        // 없을 수도 있음, 있을 수도 있음
        taskList.Add ( new RsTask_Enumerator ( SpawnFriendVisitManager ( ) , 100 , 0 ) );
        taskList.Add(new RsTask_Enumerator(ResetTutorialManager(), 100, 0));
        taskList.Add(new RsTask_Enumerator(ResetNPCManager(), 100, 0));
        // 프로그램의 기존 데이터로 다시 동작, 메인 로비와 같지만 서버에서 정보 갱신 필요

        // 서버 재접속
        taskList.Add(new RsTask_GameStatus(eRsGameStatus.GameServerConnect, 100, 10000));
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, taskList);
    }

    /// <summary>
    /// Created on the first PlayingStart and reused on later ones.
    /// </summary>
    private RsTaskGroup PlayingStartTaskGroup = null;
    /// <summary>
    /// When `SettingPlayerInfo` fails, an OK box moves to ReLogin. On success, Valrinor waits for
    /// the held server messages and runs them. It then saves options, spawns the player's room
    /// character, enters Room mode and queues field, environment, billing and tutorial tasks. A
    /// task group queued after them sets Playing.
    /// </summary>
    private IEnumerator _PlayingStart ( )
    {
        if ( SettingPlayerInfo( ) )
        {
            float elapsedTimes = 0.0f;
            if ( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
            {
                // `elapsedTimes` grows by unscaled frame time. Once all ten messages are present
                // the loop breaks. After 10 seconds a box lists each missing message, and its OK
                // clears `IsWaitExtraData`, which ends the loop.
                while ( RsRequest.IsWaitExtraData )
                {
                    elapsedTimes += Time.unscaledDeltaTime;

                    if ( RsGameServerMessage.Get.IsHaveValue<FriendInfosGsm> ( ) && 
                         RsGameServerMessage.Get.IsHaveValue<GoodsDiscountRateInfoGsm> ( ) && 
                         RsGameServerMessage.Get.IsHaveValue<BlockingIdsGsm> ( ) && 
                         RsGameServerMessage.Get.IsHaveValue<BlockerIdsGsm> ( ) && 
                         RsGameServerMessage.Get.IsHaveValue<UserRequestResultGsm> ( ) && 
                         RsGameServerMessage.Get.IsHaveValue<UserMarketSalesGsm> ( ) && 
                         RsGameServerMessage.Get.IsHaveValue<FoodInfosGsm> () &&
                         RsGameServerMessage.Get.IsHaveValue<UserAchievementInfoGsm>() &&
                         RsGameServerMessage.Get.IsHaveValue<UserTutorialsGsm>() &&
                         RsGameServerMessage.Get.IsHaveValue<TimelineInfoGsm>() )
                    {
                        RsRequest.IsWaitExtraData = true;
                        break;
                    }

                    if ( elapsedTimes > 10.0f )
                    {
                        StringBuilder builder = new StringBuilder ( );
                        builder.Append ( "Login Extra Data Recv Failed !!" );
                        if ( false == RsGameServerMessage.Get.IsHaveValue<GoodsDiscountRateInfoGsm>( ) )
                            builder.Append( "\nGoodsDiscountRateInfoGsm" );

                        if ( false == RsGameServerMessage.Get.IsHaveValue<FriendInfosGsm>( ) )
                            builder.Append( "\nFriendInfosGsm" );

                        if ( false == RsGameServerMessage.Get.IsHaveValue<BlockingIdsGsm>( ) )
                            builder.Append( "\nBlockingIdsGsm" );

                        if ( false == RsGameServerMessage.Get.IsHaveValue<BlockerIdsGsm>( ) )
                            builder.Append( "\nBlockerIdsGsm" );

                        if ( false == RsGameServerMessage.Get.IsHaveValue<UserRequestResultGsm>( ) )
                            builder.Append( "\nUserRequestResultGsm" );

                        if ( false == RsGameServerMessage.Get.IsHaveValue<UserMarketSalesGsm>( ) )
                            builder.Append( "\nUserMarketSalesGsm" );

                        if ( false == RsGameServerMessage.Get.IsHaveValue<FoodInfosGsm>( ) )
                            builder.Append( "\nFoodInfosGsm" );

                        if (false == RsGameServerMessage.Get.IsHaveValue<UserAchievementInfoGsm>())
                            builder.Append("\nUserAchievementInfoGsm");

                        if (false == RsGameServerMessage.Get.IsHaveValue<UserTutorialsGsm>())
                            builder.Append("\nUserTutorialsGsm");

                        if (false == RsGameServerMessage.Get.IsHaveValue<TimelineInfoGsm>())
                            builder.Append("\nTimelineInfoGsm");

                        bool isMsgBoxShow = true;
                        RsString.MsgBoxOk ( builder.ToString ( ) , ( msgBox , result ) =>
                            {
                                if ( result == Type_MessageBoxResult.OK )
                                {
                                    RsRequest.IsWaitExtraData = false;
                                    isMsgBoxShow = false;
                                }
                            } );

                        while ( isMsgBoxShow )
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                }
                // Runs the messages held since GameServerConnect, in this order, including
                // `GuestBookInfoGsm`, which the loop above does not wait for.
                RsGameServerMessage.Get.ExecuteLater<GoodsDiscountRateInfoGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<FriendInfosGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<BlockingIdsGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<BlockerIdsGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<UserRequestResultGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<UserMarketSalesGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<FoodInfosGsm>(true, true, eGSMExecuteKind.Immediate);

                RsGameServerMessage.Get.ExecuteLater<UserAchievementInfoGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<UserTutorialsGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<TimelineInfoGsm>(true, true, eGSMExecuteKind.Immediate);
                RsGameServerMessage.Get.ExecuteLater<GuestBookInfoGsm>(true, true, eGSMExecuteKind.Immediate);

                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                    RsNetValrinorMsg_Post.LoadUnreadMessage();
            }

            // `IsLastServerNetwork` is true for any network kind other than Client. The push flags
            // are copied from the platform before saving.
            RsGlobalLocalDBMgr.Get.GameOption.LastUserID = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            RsGlobalLocalDBMgr.Get.GameOption.IsLastServerNetwork = RsNetwork.Get.Kind != eRsNetworkKind.Client;
            RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON = RsPlatformMgr.Get.IsPushOptionPlayer;
            RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON = RsPlatformMgr.Get.IsPushOptionNight;
            RsGlobalLocalDBMgr.Get.SaveOption();

            RsLocalNotificationMgr.Get.SetPushAlarm(); 

            // The current field must be set before the character spawns and before its name is
            // used for `CurrentPosName`.
            RsGlobalUserMgr.Get.MyData.Home.SettingCurrentField();

            RsObjectHandler roomCharHandler = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);
            if (roomCharHandler != null)
            {
                roomCharHandler.SpawnObject();
            }

            RsGlobalUserMgr.Get.MyData.CurrentPosName = RsString.Get(Ref_GameString.Room_Name, RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldName);
            RsDebug.Log(eRsDebug.Field, gameObject, RsGlobalUserMgr.Get.MyData.Home.CurrentField.FieldName);

            RsUIMode.Init(eRsUIMode.Room);
            RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.DynamicIsFirstSet));

            //월드 환경처리
            RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(RsGlobalUserMgr.Get.MyData.Home.CurrentField));

            RsTask.Get.AddTaskAtNext(new RsTask_BillingInit());
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_MainTutorialStart(), 1000, 0));
            
            // Reset here and set by a task added at the end of the main queue. `_WaitMainTutorial`
            // waits for it, so the group's tasks start only after the main queue reaches that last
            // task.
            IsPlayingStartEndTask = false;
            RsTask.Get.AddTaskAtLast(new RsTask_Enumerator(_PlayingStartEndTask(), 1, 0));

            if (PlayingStartTaskGroup == null)
                PlayingStartTaskGroup = RsTaskGroup.MakeTaskGroup("PlayingStartGroup");

            // Tasks are added and played only when `Begin` returns true. The group's last task
            // sets the Playing status.
            if (PlayingStartTaskGroup.Begin("PlayingStart"))
            {

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(_WaitMainTutorial(), 100, 0));

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(RsPlatformMgr.Get._StartingPromotion(PlayingStartTaskGroup), 100,0));

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_LoginBonus());
                
                PlayingStartTaskGroup.AddTaskAtNext( new RsTask_CashPromotionLogin() );
                
                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_NPCManagerInit());
                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(RsRequest._GetShopNpc_GoodsList(), 100, 0));
                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_Enumerator(SpawnFriendVisitManager(), 100, 0));

                PlayingStartTaskGroup.AddTaskAtNext(new RsTask_GameStatus(eRsGameStatus.Playing));
                
                PlayingStartTaskGroup.Play("PlayingStart");

                // The notice loop is started once for Valrinor. `m_InitNoticeBar` turns true when
                // the coroutine first runs, and false if the loop stops itself.
                if (!m_InitNoticeBar && RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                    SettingNoticeBarProcess(true);
            }

        }
        else
        {
            //  가져오기 실패
            RsString.MsgBoxOk("PlayerInfo Failed !!", (msgBox, result) => { if (result == Type_MessageBoxResult.OK) { CurrentStatus = eRsGameStatus.ReLogin; } });
        }

        yield break;
    }

    private IEnumerator _MainTutorialStart ( )
    {
        if ( RsTutorialManager.GET != null && RsTutorialManager.GET.Init ( ) )
        {
            RsTutorialManager.GET.InitTutorial ( );
        }

        yield break;
    }

    private bool IsPlayingStartEndTask = false;
    private IEnumerator _PlayingStartEndTask()
    {
        IsPlayingStartEndTask = true;

        yield break;
    }

    /// <summary>
    /// Waits only when the session came from login data. It needs the main-room tutorial done, Room
    /// as the current UI mode, and the end-of-queue task finished.
    /// </summary>
    private IEnumerator _WaitMainTutorial()
    {
        if (Get.IsStartFromLogin)
        {
            while ((!RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom || RsUIMode.Current != eRsUIMode.Room) || !IsPlayingStartEndTask)
            {
                yield return null;
            }
        }

        yield break;
    }

    #region NetworkResult_Handler
    /// <summary>
    /// During the tutorial, successful results are passed to the tutorial manager. Every result
    /// returns NextExecute.
    /// </summary>
    public eCommonResponse GameServer_PreCommonResult ( Type resType , Ref_CmdResult cmdResult , List< string > subParams , bool useRetry )
    {
        if ( cmdResult == Ref_CmdResult.SUCCESS )
        {
            if ( Constants.IsStartTutorial && RsTutorialManager.GET != null )
            {
                RsTutorialManager.GET.SetResStatus( resType , cmdResult );
            }
        }

        return eCommonResponse.NextExecute;
    }
    
    /// <summary>
    /// Success, refreshed game data, and a network failure on a retried request are not treated as
    /// errors. Anything else is logged for Valrinor and sent to `_GameServerError`.
    /// </summary>
    public void GameServer_PostCommonResult ( Type resType , Ref_CmdResult cmdResult , List< string > subParams , bool useRetry )
    {
        if ( cmdResult != Ref_CmdResult.SUCCESS &&
             cmdResult != Ref_CmdResult.REFRESHED_GAME_DATA &&
            !( useRetry && ( cmdResult == Ref_CmdResult.VALRINOR_NETWORKFAILURE ) ) )
        {
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                Write_ActionLog_Exception(resType.ToString(), string.Format("cmdResult = {0}", cmdResult));

            StartCoroutine(_GameServerError(cmdResult, subParams));
        }
    }

    /// <summary>
    /// Waits for any button on the error box; the callback ignores which button. The result code
    /// goes into the message as an int, then the status moves to ReLogin.
    /// </summary>
    IEnumerator _GameServerError(Ref_CmdResult cmdResult, List<string> subParams)
    {
        string[] subParamArray = null;
        if (subParams != null)
            subParamArray = subParams.ToArray();

        bool isWaitMsgBox = true;
        RsDebug.LogWarning(eRsDebug.Network, "RsGlobalGameStatusMgr._GameServerError [ cmdResult = {0} ]", cmdResult);
        RsString.MsgBox( Ref_FreeBundleString.NZGameServer_Error, (msgBox, result) => { isWaitMsgBox = false; }, (int)cmdResult );

        while (isWaitMsgBox)
        {
            yield return null;
        }

        CurrentStatus = eRsGameStatus.ReLogin;
        yield break;
    }

    /// <summary>
    /// Runs only while playing. Quest and achievement changes from both response shapes go into
    /// `MyData`. A level-up in either shape starts the HUD batch that the Room-mode event ends.
    /// </summary>
    private void GameServer_BasePreCommonRes(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry)
    {
        if (CurrentStatusIsPlaying)
        {
            if (resValrinorSubInfo != null && resValrinorSubInfo.changeQuest != null)
            {
                RsGlobalUserMgr.Get.MyData.Quest.SetQuestInfo(resValrinorSubInfo.changeQuest);
            }

            if (resBase != null && resBase.ChangeQuestDict != null && resBase.ChangeQuestDict.Count > 0)
            {
                RsGlobalUserMgr.Get.MyData.Quest.SetQuestInfo(resBase.ChangeQuestDict);
            }
            
            if (resBase != null && resBase.ChangeAchievementDict != null && resBase.ChangeAchievementDict.Count > 0)
            {
                RsGlobalUserMgr.Get.MyData.Achievement.SetAchievementInfo(resBase.ChangeAchievementDict, true);
            }
            
            if (resValrinorSubInfo != null && resValrinorSubInfo.changeAchieve != null && resValrinorSubInfo.changeAchieve.Count > 0)
            {
                RsGlobalUserMgr.Get.MyData.Achievement.SetAchievementInfo(resValrinorSubInfo.changeAchieve,true);
            }
            
            // the cash and item counters wait for the level-up window, which the post handler shows on a level-up only
            if(resBase != null && resBase.LevelUpInfo != null && resBase.LevelUpInfo.IsLevelUp )
            {
                CDHudDisplay.SettingBegin(false, false, true, false, true);
            }
            
            if(resValrinorSubInfo != null && resValrinorSubInfo.levelUpInfos != null && resValrinorSubInfo.levelUpInfos.Count > 0)
            {
                CDHudDisplay.SettingBegin(false, false, true, false, true);
            }
        }
    }

    /// <summary>
    /// Refreshes the quest and achievement windows only when they are shown and their lists are
    /// open. The give-item quest check runs on every response while playing. Level-up info is
    /// passed on whenever it is non-null.
    /// </summary>
    private void GameServer_BasePostCommonRes(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry)
    {
        if (CurrentStatusIsPlaying)
        {
            if (resBase != null && resBase.ChangeQuestDict != null && resBase.ChangeQuestDict.Count > 0)
            {
                if (RsUIMode.WindowRoomQuest.IsShowWindow && RsUIMode.WindowRoomQuest.IsListOpenState())
                {
                    RsUIMode.WindowRoomQuest.UpdateQuestList();
                }
                if (RsUIMode.WindowQuestMain.IsShowWindow)
                {
                    RsUIMode.WindowQuestMain.UpdateQuestInfo();
                }
            }

            if (resValrinorSubInfo != null && resValrinorSubInfo.changeQuest != null && resValrinorSubInfo.changeQuest.Count > 0)
            {
                if (RsUIMode.WindowRoomQuest.IsShowWindow && RsUIMode.WindowRoomQuest.IsListOpenState())
                {
                    RsUIMode.WindowRoomQuest.UpdateQuestList();
                }
                if (RsUIMode.WindowQuestMain.IsShowWindow)
                {
                    RsUIMode.WindowQuestMain.UpdateQuestInfo();
                }
            }
            
            if (RsGlobalUserMgr.IsInstancing && RsGlobalUserMgr.Get != null && RsGlobalUserMgr.Get.MyData != null)
            {// UI Quest와는 무관하게 Quest 가능 여부 체크
                RsGlobalUserMgr.Get.MyData.Quest.UpdateStepTypeGiveItem();
            }
            
            if (resBase != null && resBase.ChangeAchievementDict != null && resBase.ChangeAchievementDict.Count >0)
            {
                if (RsUIMode.WindowAchievementMain.IsShowWindow && 
                    RsUIMode.WindowAchievementMain.IsListOpenState())
                {
                    RsUIMode.WindowAchievementMain.UpdateAchieveList();
                }
            }
            
            if (resValrinorSubInfo != null && resValrinorSubInfo.changeAchieve != null && resValrinorSubInfo.changeAchieve.Count > 0)
            {
                if (RsUIMode.WindowAchievementMain.IsShowWindow && 
                    RsUIMode.WindowAchievementMain.IsListOpenState())
                {
                    RsUIMode.WindowAchievementMain.UpdateAchieveList();
                }
            }
            
            if(resBase != null && resBase.LevelUpInfo != null )
            {
                CDLevelUpResult.Get.ShowLevelUpInfo( resBase.LevelUpInfo );
            }
            
            if(resValrinorSubInfo != null && resValrinorSubInfo.levelUpInfos != null )
            {
                CDLevelUpResult.Get.ShowLevelUpInfo( resValrinorSubInfo.levelUpInfos );
            }
        }
    }

    /// <summary>
    /// Called only on entering Prologue. Removes the saved game option file when it exists.
    /// </summary>
    void ResetLocalDatas()
    {
        string filePath = Constants.FILE_GAMEOPTION;
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }
    #endregion //NetworkResult_Handler

    #region EventRouting
    /// <summary>
    /// Tests the LoginDevice bit of the flag set. After VersionCheck it shows the guest message,
    /// and OK opens the settings mode.
    /// </summary>
    public void OnCheckedLimitOption( eRsUILimitOption checkedOption )
    {
        if ( ( checkedOption & eRsUILimitOption.LoginDevice ) == eRsUILimitOption.LoginDevice && CurrentStatusIsAssetBundleAfter)
        {
            RsString.MsgBox ( Ref_MessageBox.Guest_User_Cannot_Open , ( msgBox , result ) => { if ( result == Type_MessageBoxResult.OK ) { RsUIMode.Begin( eRsUIMode.Setting_main, RsUIMode.eOption.useWindowTask ); } } );
        }
    }
    
    #endregion //EventRouting
    
    #region OnEvent_ShowHideBatchProcessing
    
    /// <summary>
    /// When a batch ends in Room mode, closes the HUD batch begun in the pre-response hook. Each
    /// counter whose reward type has no pending result objects (count ≤ 0) is then told it is at
    /// zero.
    /// </summary>
    private void OnEvent_ShowHideBatchProcessingAfter(string keyName, RsUIModeArgs batchEventArgs)
    {
        if (batchEventArgs == null)
            return;

        if (batchEventArgs.CurrentMode == eRsUIMode.Room)
        {
            CDHudDisplay.SettingEnd ();
            if ( RsUIPanelResultObjMgr.Get != null && CDHudDisplay.Get != null )
            {//Lobby UI 정리

                if ( RsUIPanelResultObjMgr.Get.GetResultObjectCount ( Ref_RewardType.EXP ) <= 0 )
                    CDHudDisplay.Get.LevelInfo.OnResultObjectIsZero ( );
                if ( RsUIPanelResultObjMgr.Get.GetResultObjectCount ( Ref_RewardType.GOLD ) <= 0 )
                    CDHudDisplay.Get.Gold.OnResultObjectIsZero ( );
                if ( RsUIPanelResultObjMgr.Get.GetResultObjectCount ( Ref_RewardType.CASH ) <= 0 )
                    CDHudDisplay.Get.Cash.OnResultObjectIsZero ( );
                if ( RsUIPanelResultObjMgr.Get.GetResultObjectCount ( Ref_RewardType.HEART ) <= 0 )
                    CDHudDisplay.Get.Heart.OnResultObjectIsZero ( );
            }
        }
    }
    
    #endregion //OnEvent_ShowHideBatchProcessing
    
    #region NoticeBar
    private Coroutine NoticeBarProcess_Coroutine = null;
    private bool m_InitNoticeBar = false;
    /// <summary>
    /// Stops any running loop before starting a new one, so at most one notice loop runs from here.
    /// </summary>
    public void SettingNoticeBarProcess(bool enable)
    {
        if(enable)
        {
            if (NoticeBarProcess_Coroutine != null)
                StopCoroutine(NoticeBarProcess_Coroutine);

            NoticeBarProcess_Coroutine = StartCoroutine(_NoticeBarProcess());
        }
        else
        {
            if (NoticeBarProcess_Coroutine != null)
            {
                StopCoroutine(NoticeBarProcess_Coroutine);
                NoticeBarProcess_Coroutine = null;
            }
        }
    }
    
    /// <summary>
    /// Holds the last shown sequence number per notice type. The array is sized by `Max`, so it has
    /// two entries.
    /// </summary>
    private int[] m_NoticeSequences = new int[ (int)eSimpleNoticeType.Max ];
    /// <summary>
    /// Clears the sequences, then repeats: wait until playing, stop itself if the kind is not
    /// Valrinor, wait 60 seconds, and request notices. The playing check happens before the wait,
    /// so a request can go out after the status has changed.
    /// </summary>
    private IEnumerator _NoticeBarProcess()
    {
        m_InitNoticeBar = true;

        for (int i = 0; i < m_NoticeSequences.Length; i++)
        {
            m_NoticeSequences[i] = 0;
        }
        
        while (true)
        {
            while(!CurrentStatusIsPlaying)
            {
                yield return null;
            }

            if ( RsNetwork.Get.Kind != eRsNetworkKind.Valrinor )
            {
                m_InitNoticeBar = false;
                NoticeBarProcess_Coroutine = null;
                yield break;
            }

            yield return new WaitForSeconds( 60f );
            RsDebug.Log( eRsDebug.Network , "RsGlobalGameStatus._NoticeBarProcess" );

            GetSimpleNoticeReq req = new GetSimpleNoticeReq();
            yield return RsNetwork.Get.RequestValrinor<GetSimpleNoticeRes>( req , Res_GetSimpleNotice , 0.0f,true,0f);
        }
    }

    /// <summary>
    /// The scheduled notice is checked only when no new immediate one was shown. A skipped
    /// scheduled notice is shown on a later poll if its sequence is still new. Every path returns
    /// PassThrough.
    /// </summary>
    private eCommonResponse Res_GetSimpleNotice( Ref_CmdResult cmdResult, GetSimpleNoticeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            if(ShowNoticeBar( res.immediatelyNotice , eSimpleNoticeType.Immediate ))
                return eCommonResponse.PassThrough;

            if (ShowNoticeBar(res.scheduledNotice, eSimpleNoticeType.Schedule))
                return eCommonResponse.PassThrough;
        }

        return eCommonResponse.PassThrough;
    }

    private enum eSimpleNoticeType
    {
        Immediate = 0,
        Schedule,
        Max,
    }
    /// <summary>
    /// Shows a notice only when its sequence differs from the last one of that type. For example,
    /// after seq 7 is shown, seq 7 again is skipped and seq 8 is shown. Entries start at 0, so a
    /// notice with seq 0 is never shown. The sequence is recorded even when no window exists.
    /// </summary>
    private bool ShowNoticeBar(SimpleNotice notice, eSimpleNoticeType type)
    {
        if (notice == null)
            return false;

        int currentSequence = m_NoticeSequences[(int)type];
        if (currentSequence == notice.seq)
            return false;

        if ( null != RsUIGlobalCommon.Get.WindowNoticeBar )
            RsUIGlobalCommon.Get.WindowNoticeBar.SetNotice( notice.content , notice.endTime , eSimpleNoticeType.Schedule == type );

        m_NoticeSequences[(int)type] = notice.seq;
        return true;
    }
    #endregion //NoticeBar

    #region MainConnect
    /// <summary>
    /// Shared by the PlayingStart group and the reconnect list. It initializes the friend avatar
    /// manager when one exists and waits for the end of the frame, as the tutorial and NPC resets
    /// below do.
    /// </summary>
    private IEnumerator SpawnFriendVisitManager()
    {
        if ( RsFriendAvatarManager.GET != null )
        {
            RsFriendAvatarManager.GET.init();
        }

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator ResetTutorialManager()
    {
        if ( RsTutorialManager.GET != null )
        {
            RsTutorialManager.GET.ResetByReconnect();
        }

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator ResetNPCManager ( )
    {
        if ( RsNPCManager.Get != null )
        {
            RsNPCManager.Get.DespawnEveryNPC();
        }

        yield return new WaitForEndOfFrame ( );
    }
    #endregion //MainConnect
}
