/*
 * Routes game requests over one of three transports chosen by Kind, as a Unity singleton component
 * that survives scene loads. Client mode serializes the packet and runs a handler registered in
 * the constructor, in process. Http mode posts through HttpUtility. Valrinor mode sends through
 * NZGameServer inside a loop that can refresh game data or retry after a network failure. Each
 * request coroutine first clears the ResponseDic slot for its response type and ends by storing
 * the RsCommandFunction there, so a caller can yield the returned Coroutine and then read the
 * result. Responses pass through base handlers, which record the server time offset, and through
 * pre/post handlers keyed by result code.
 */
using ZenteDex;
using GameContext = ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valrinor.SDK;

public class RsNetwork : MonoBehaviour
{
    //------------------------------------------------------------------------------------------
    public const int TimeOutSeconds = 20;

    /// <summary>
    /// Both timestamps start at the local UTC time when the class is loaded, and PacketRecvTimeGap
    /// starts as a zero TimeSpan. Until the first response arrives, the calculated server times
    /// therefore equal local time.
    /// </summary>
    public static DateTime PacketRecvServerTime = DateTime.UtcNow;
    public static DateTime PacketRecvClientTime = DateTime.UtcNow;
    public static TimeSpan PacketRecvTimeGap;

    /// <summary>
    /// Called from ExecuteBasePreCommonResponse and from the Valrinor success path. It stores the
    /// server time against the local clock at the moment of receipt. Example: the server reports
    /// 12:00:05 and the local clock reads 12:00:00, so the gap is +5 s and every later server-time
    /// estimate adds 5 s.
    /// </summary>
    public static void SettingPacketRecvServerTime(DateTime serverTime)
    {
        PacketRecvServerTime = serverTime;
        PacketRecvClientTime = RsTimeSystem.UtcNow;

        PacketRecvTimeGap = PacketRecvServerTime - PacketRecvClientTime;
    }

    /// <summary>
    /// Estimates the current server UTC time by shifting the local UTC clock by the gap measured at
    /// the last response.
    /// </summary>
    public static DateTime CalculateServerUtcNow
    {
        get
        {
            return RsTimeSystem.UtcNow + PacketRecvTimeGap;
        }
    }
    /// <summary>
    /// Applies the same UTC-derived gap to local wall time, which gives a server-aligned time in
    /// the local zone.
    /// </summary>
    public static DateTime CalculateServerNow
    {
        get
        {
            return RsTimeSystem.Now + PacketRecvTimeGap;
        }
    }

    public class Command
    {
        public Req_Base req;
        public IRsFunction func;
    }

    public static RsNetwork m_Instance = null;
    private static bool m_IsAllowMake = true;
    /// <summary>
    /// Creates the singleton lazily on first access, on a new GameObject marked DontDestroyOnLoad.
    /// After OnApplicationQuit has cleared m_IsAllowMake, access logs an error and returns null
    /// instead of creating a new object during shutdown.
    /// </summary>
    public static RsNetwork Get
    {
        get
        {
            if (null == m_Instance)
            {
                if (m_IsAllowMake)
                {
                    GameObject instanceObj = new GameObject("RsNetwork");
                    m_Instance = instanceObj.AddComponent<RsNetwork>();
                    GameObject.DontDestroyOnLoad(instanceObj);
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Singleton, "RsNetwork.Get Failed [ IsAllowMake == false ]");
                }
            }
            return m_Instance;
        }
    }


    //------------------------------------------------------------------------------------------
    private DateTime m_lastPingPongTime = new DateTime();

    private int m_seq;

    /// <summary>
    /// Selects the transport. Request accepts only Client and Http, and each request coroutine
    /// checks that Kind matches its own transport before sending.
    /// </summary>
    public eRsNetworkKind Kind;

    //------------------------------------------------------------------------------------------
    protected Dictionary<string, IRsDelegate> m_funcMap = new Dictionary<string, IRsDelegate>();
    /// <summary>
    /// Holds one handler per result code. A missing or null entry falls back to the default
    /// handler.
    /// </summary>
    protected Dictionary<Ref_CmdResult, RsPreCommonResult> m_PreCommonResponseFuncMap = new Dictionary<Ref_CmdResult, RsPreCommonResult>();
    protected Dictionary<Ref_CmdResult, RsPostCommonResult> m_PostCommonResponseFuncMap = new Dictionary<Ref_CmdResult, RsPostCommonResult>();
    /// <summary>
    /// Holds the full type name of the packet in flight on the Client and Valrinor paths, and is
    /// reset to empty on every exit of those coroutines.
    /// </summary>
    public static string CurrentReqestType = string.Empty;

    /// <summary>
    /// Newest entries are kept at index 0. The Add methods reuse an existing entry with the same
    /// path, so each path has one entry.
    /// </summary>
    public static List<PacketDebug> PacketDebugList = new List<PacketDebug>();
    /// <summary>
    /// The path is the packet type's short Name. The request and response strings are filled in
    /// separately by the Add methods.
    /// </summary>
    public class PacketDebug
    {
        public string mPath;
        public string mReqString;
        public string mResString;
        public PacketDebug(string path)
        {
            mPath = path;
        }
    }


    /// <summary>
    /// Every debug method below returns at once when network debug drawing is off, so the list
    /// stays empty in that case.
    /// </summary>
    public static bool UsePacketDebug
    {
        get
        {
            return RsDebug.IsDraw(eRsDebug.Network);
        }
    }

    /// <summary>
    /// Called at the start of each request so the request and response strings logged afterwards
    /// belong to the same exchange.
    /// </summary>
    public static void ClearPacketDebug(string path)
    {
        if (!UsePacketDebug)
            return;

        PacketDebug check = PacketDebugList.Find((PacketDebug d) => { return d.mPath == path; });
        if (check != null)
        {
            PacketDebugList.Remove(check);
        }
    }

    /// <summary>
    /// Finds or creates the entry for the path, placing a new entry at the front, and overwrites
    /// only its request string.
    /// </summary>
    public static void AddReqPacketDebug(string path, string reqString)
    {
        if (!UsePacketDebug)
            return;

        PacketDebug d = PacketDebugList.Find((PacketDebug check) => { return check.mPath == path; });
        if (d == null)
        {
            d = new PacketDebug(path);
            PacketDebugList.Insert(0, d);
        }
        d.mReqString = reqString;
        RsDebug.Log(eRsDebug.Network, "Request.{0} = {1}", path, reqString);
    }

    /// <summary>
    /// This overload runs when the request is not typed as string, such as the body dictionary on
    /// the Valrinor path. Class instances are serialized to JSON, other values use ToString, and
    /// null is recorded as the text "null".
    /// </summary>
    public static void AddReqPacketDebug(string path, object res)
    {
        if (!UsePacketDebug)
            return;

        string sRes = null;
        if (res != null)
        {
            if (res.GetType().IsClass)
            {
                sRes = RsNetFunction.ToJson(res);
            }
            else
            {
                sRes = res.ToString();
            }
        }
        else
        {
            sRes = "null";
        }

        PacketDebug d = PacketDebugList.Find((PacketDebug check) => { return check.mPath == path; });
        if (d == null)
        {
            d = new PacketDebug(path);
            PacketDebugList.Insert(0, d);
        }
        d.mReqString = sRes;
        RsDebug.Log(eRsDebug.Network, "Request.{0} = {1}", path, sRes);
    }

    /// <summary>
    /// Besides recording the response, it passes the stored request and this response to the local
    /// DB manager. The request must therefore be added first if the saved pair is to be complete.
    /// </summary>
    public static void AddResPacketDebug(string path, string resString)
    {
        if (!UsePacketDebug)
            return;

        PacketDebug d = PacketDebugList.Find((PacketDebug check) => { return check.mPath == path; });
        if (d == null)
        {
            d = new PacketDebug(path);
            PacketDebugList.Insert(0, d);
        }
        d.mResString = resString;
        RsDebug.Log(eRsDebug.Network, "Response.{0} = {1}", path, resString);
        if (RsDebug.IsDraw(eRsDebug.Network))
        {            
            RsGlobalLocalDBMgr.Get.SavePacketDebugXml(path, d.mReqString, resString);
        }
    }


    /// <summary>
    /// Takes the same object-to-text conversion as the request overload. The Valrinor success path
    /// uses it with the raw response content.
    /// </summary>
    public static void AddResPacketDebug(string path, object res)
    {
        if (!UsePacketDebug)
            return;

        string sRes = null;
        if(res != null)
        {
            if (res.GetType().IsClass)
            {
                sRes = RsNetFunction.ToJson(res);
            }
            else
            {
                sRes = res.ToString();
            }
        }
        else
        {
            sRes = "null";
        }

        PacketDebug d = PacketDebugList.Find((PacketDebug check) => { return check.mPath == path; });
        if (d == null)
        {
            d = new PacketDebug(path);
            PacketDebugList.Insert(0, d);
        }
        d.mResString = sRes;
        RsDebug.Log(eRsDebug.Network, "Response.{0} = {1}", path, sRes);
        if (RsDebug.IsDraw(eRsDebug.Network))
        {
            RsGlobalLocalDBMgr.Get.SavePacketDebugXml(path, d.mReqString, sRes);
        }
    }


    /// <summary>
    /// Builds the table that Dispatch searches on the Client path. Register uses Dictionary.Add, so
    /// registering the same request type twice throws during construction.
    /// </summary>
    public RsNetwork()
    {
        // C/S 공용 패킷
        Register<Req_Login>(RsNetPacketProcess.Login);
        Register<Req_CreateUser>(RsNetPacketProcess.CreateUser);
        Register<Req_CharEquipChange>(RsNetPacketProcess.CharEquipChange);
        Register<Req_CharPartChange>(RsNetPacketProcess.CharacterPartChange);
        Register<Req_ItemColorChange>(RsNetPacketProcess.ItemSkinColorChange);
        Register<Req_ItemSell>(RsNetPacketProcess.ItemSell);
        Register<Req_InvenExpand>(RsNetPacketProcess.InvenExtend);
        Register<Req_DressroomInvenExpand>(RsNetPacketProcess.DressRoomInvenExtend);

        Register<REQ_CRAFTING_MAKEITEM>( RsNetPacketProcess.MakeItem );

        Register<REQ_FIELD_EDIT>( RsNetPacketProcess.FieldEdit );
        Register<REQ_OPEN_ZONE>( RsNetPacketProcess.FieldZoneOpen );

        Register<REQ_FARMING_COMPLETE>( RsNetPacketProcess.FarmingComplete );
        Register<REQ_FARMING_HARVEST>( RsNetPacketProcess.FarmingHarvest );
        Register<REQ_FARMING_SELECT>( RsNetPacketProcess.FarmingSelect );

        Register<REQ_CHEAT_COMMAND>(RsNetPacketProcess.CheatCommand);

        // 굿즈샵
        Register<Req_GetSetGoods>( RsNetPacketProcess.GetSetGoods );
        Register<REQ_GOODS_BUY>( RsNetPacketProcess.GoodsBuy );
        Register<REQ_SETGOODS_BUY>( RsNetPacketProcess.SetAllGoodsBuy );
        Register<REQ_GOODS_NPCSHOP>( RsNetPacketProcess.GetShopNpcGoods );
        Register<REQ_GOODS_PASS_STOCKTIME>( RsNetPacketProcess.GoodsPassStockEndTime );

        Register<REQ_ITEM_UPGRADE>( RsNetPacketProcess.ItemUpgrade );
        Register<REQ_ITEM_UPGRADE_RESULT>( RsNetPacketProcess.ItemUpgradeResult );

        Register<REQ_ITEM_ADD>( RsNetPacketProcess.ItemAdd);
		
		Register<REQ_ITEM_USE>( RsNetPacketProcess.ItemUse);

        Register<REQ_REQUEST_LIST>(RsNetPacketProcess.RequestList);
        Register<REQ_REQUEST_SIGNUP>(RsNetPacketProcess.RequestSignUp);
        Register<REQ_REQUEST_ACCEPT>(RsNetPacketProcess.RequestAccept);
        Register<REQ_REQUEST_GIVEUP>(RsNetPacketProcess.RequestGiveUp);
        Register<REQ_REQUEST_PASS_WAIT_TIME>(RsNetPacketProcess.RequestPassWaitTime);
        Register<REQ_REQUEST_RECEIVE>(RsNetPacketProcess.RequestReceive);

        //마켓
        Register<REQ_MARKET_MY_LIST>(RsNetPacketProcess.MarketMyList);
        Register<REQ_MARKET_SIGNUP>(RsNetPacketProcess.MarketSignUp);
        Register<REQ_MARKET_CANCEL>(RsNetPacketProcess.MarketCancel);
        Register<REQ_MARKET_PRODUCT_LIST>(RsNetPacketProcess.MarketProductList);
        Register<REQ_MARKET_PRODUCT_DETAIL>(RsNetPacketProcess.MarketProductDetail);
        Register<REQ_MARKET_PURCHASE>(RsNetPacketProcess.MarketPurchase);
        Register<REQ_MARKET_RECEIVE_REWARD>(RsNetPacketProcess.MarketReceiveReward);
        Register<REQ_MARKET_OPEN_SLOT>(RsNetPacketProcess.MarketOpenSlot);

        Register<REQ_FRIEND_LIST>(RsNetPacketProcess.FriendList);
        Register<REQ_FRIEND_SEARCH>(RsNetPacketProcess.FriendSearch);
        Register<REQ_BLOCKFRIEND_LIST>(RsNetPacketProcess.BlockFriendList);
        Register<REQ_VISIT_USER>(RsNetPacketProcess.FriendVisit);
        Register<REQ_VISIT_HEART_ACQUIRE>(RsNetPacketProcess.VisitHeartAcquire);

        Register<REQ_PROFILE_UPDATE>(RsNetPacketProcess.ProfileUpdate);

    //프로필에 있는게 좀 많아서 나눠서 등록
    Register<REQ_PROFILE_EDIT_INFO>(RsNetPacketProcess.EditInfo);
    Register<REQ_PROFILE_EDIT_MESSAGE>(RsNetPacketProcess.EditTodayMessage);
    Register<REQ_PROFILE_EDIT_FRIEND>(RsNetPacketProcess.EditFriend);

    Register<REQ_GET_USER_PROFILE>(RsNetPacketProcess.GetUserProfile);
        Register<REQ_SET_MAINPROFILE_IDX>(RsNetPacketProcess.SetMainProfileIdx);
        Register<REQ_CHANGE_PROFILE_URL>(RsNetPacketProcess.ChangeProfileUrl);
        Register<REQ_DELETE_PROFILE_URL>(RsNetPacketProcess.DeleteProfileUrl);

        Register<REQ_FIELD_CHANGE>(RsNetPacketProcess.FieldChange);

        Register<REQ_POSTBOX_INFO>(RsNetPacketProcess.PostBoxInfo);
        Register<REQ_POSTBOX_RECEIVE>(RsNetPacketProcess.PostBoxReceive);
        Register<REQ_POSTBOX_DELETE>(RsNetPacketProcess.PostBoxDelete);
        Register<REQ_QUEST_CHECK>(RsNetPacketProcess.QuestCheck);
        Register<REQ_QUEST_STEP_COMPLETE>(RsNetPacketProcess.QuestStepComplete);
        Register<REQ_QUEST_COMPLETE>(RsNetPacketProcess.QuestComplete);

        Register<REQ_GFInfo>(RsNetPacketProcess.AddGFExpPoint);

        Register<REQ_TutorialStartCheck>(RsNetPacketProcess.CheckTutorialStart);
        Register<REQ_TutorialInfo>(RsNetPacketProcess.SaveTutorialInfo);
        Register<REQ_Tutorial_RequestItem>(RsNetPacketProcess.SetTutorialRewardItem);


        Register<REQ_ACHIEVEMENT_CHECK>(RsNetPacketProcess.CheckAchievement);
        Register<REQ_ACHIEVEMENT_COMPLETE>(RsNetPacketProcess.AchieveComplete);
        Register<REQ_ACHIEVEMENT_USETITLE>(RsNetPacketProcess.UseAchiveTitle);

        Register<REQ_TIMELINE_GET_ARTICLE_IDS>(RsNetPacketProcess.TimeLineGetArticleIds);
        Register<REQ_TIMELINE_WRITE_ARTICLE>(RsNetPacketProcess.TimeLineWriteArticle);
        Register<REQ_TIMELINE_GET_ARTICLES>(RsNetPacketProcess.TimeLineGetArticles);
        Register<REQ_TIMELINE_PREFER_ARTICLE>(RsNetPacketProcess.TimeLinePreferArticle);
        Register<REQ_TIMELINE_COMMENT_WRITE>(RsNetPacketProcess.TimeLineWriteComment);
        Register<REQ_TIMELINE_GET_COMMENTS>(RsNetPacketProcess.TimeLineGetComments);

        Register<REQ_EATFOOD>(RsNetPacketProcess.EatFood);
        Register<REQ_PUTAWAYPLATE>(RsNetPacketProcess.PutAwayPlate);

        Register<REQ_LOGINBONUS>(RsNetPacketProcess.LoginBonus);

        Register<REQ_CASHPROMOTION_LOGIN>(RsNetPacketProcess.CashPromotion_Login);
        Register<REQ_CASHPROMOTION_LVUP>(RsNetPacketProcess.CashPromotion_LvUp);
    }

    /// <summary>
    /// Copied into the userId of every Client and Http packet just before it is sent.
    /// </summary>
    public string UserID { get { return m_userID; } set { m_userID = value; } }
    private string m_userID = "TestUser01";

    /// <summary>
    /// Read from NZAuth on each access rather than stored here.
    /// </summary>
    public string ValrinorTokenID { get { return NZAuth.valrinorAccessToken; } }

    /// <summary>
    /// Raised by ExecuteBasePreCommonResponse after the server time has been updated, so
    /// subscribers already see the new offset.
    /// </summary>
    public event RsBasePreCommonResponse BasePreCommonRes;
    public event RsBasePostCommonResponse BasePostCommonRes;

    /// <summary>
    /// Checks for an instance without creating one, unlike Get.
    /// </summary>
    public static bool IsInstancing { get { return ((m_Instance != null) ? true : false); } }

    /// <summary>
    /// These fallbacks are used when a result code has no specific pre or post handler.
    /// </summary>
    protected RsPreCommonResult m_defaultPreCommonResponseFunc = null;
    protected RsPostCommonResult m_defaultPostCommonResponseFunc = null;

    /// <summary>
    /// Handles the reset request sent when a Valrinor call returns REFRESHED_GAME_DATA. If none is
    /// registered, the refresh is skipped and an error is logged.
    /// </summary>
    protected RsValrinorEvent<ResetDailyUserGameDataRes, EventArgs> m_ResetDailyUserGameData = null;

    /// <summary>
    /// These pause snapshots are only used when Kind is not Client. The initializers read the time
    /// when the component is constructed.
    /// </summary>
    private DateTime pauseStartDate = DateTime.UtcNow;
    private float pauseStartUnScaledTime = Time.unscaledTime;
    private float pauseStartRealtimeSinceStartup = Time.realtimeSinceStartup;

    /// <summary>
    /// Blocks Get from recreating the singleton during shutdown and releases the static reference.
    /// </summary>
    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        if (m_Instance == this)
            m_Instance = null;
    }

    /// <summary>
    /// Clears the static reference only when this object is the registered singleton.
    /// </summary>
    public void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }

    /// <summary>
    /// Reads Kind through Get, not through this object. On the Client path, resuming hands the
    /// current UTC time to the cooldown timers.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
        {
            if(pauseStatus == false)
            {
                //이니셜라이즈 됐을 때만 Tick 돌기전에 중간에 pause걸리고 풀렸을 때 경우가 있어서 체크하는 로직
                GameContext.CDTimer.AdjustTimers(RsTimeSystem.UtcNow);
            }            
        }
        else
        {
            if (pauseStatus)
            {
                // Records three clocks at the moment of pausing. Only the UTC time and
                // realtimeSinceStartup are compared on resume.
                pauseStartDate = RsTimeSystem.UtcNow;
                pauseStartUnScaledTime = Time.unscaledTime;
                pauseStartRealtimeSinceStartup = Time.realtimeSinceStartup;
            }
            else
            {
                // Measures the pause with two clocks and takes the smaller. Example: 30 s by
                // UtcNow and 28 s by realtimeSinceStartup moves the timers by 28 s.
                double diffNow = (RsTimeSystem.UtcNow - pauseStartDate).TotalSeconds;
                double diffSinceStartup = Time.realtimeSinceStartup - pauseStartRealtimeSinceStartup;

                GameContext.CDTimer.AdjustTimers(Math.Min(diffNow, diffSinceStartup));
            }
        }
    }

    /// <summary>
    /// Looks up the handler by the packet's full type name and runs it synchronously on the JSON.
    /// An unknown name returns UNDEFINED_REQUEST with the name as its single parameter.
    /// </summary>
    public RsCmdResult Dispatch( string reqTypeName, string json )
    {
        if( m_funcMap.ContainsKey(reqTypeName) )
        {
            return m_funcMap[reqTypeName].Execute(json);
        }

        return new RsCmdResult(Ref_CmdResult.UNDEFINED_REQUEST,new object[1]{ reqTypeName });
    }

    //string key : Req_Login의 모델명
    public void Register<T>( RsHandler<T> func ) where T : Req_Base
    {
        // The key is the full type name, which matches packet.GetType().ToString() in
        // _RequestClient.
        m_funcMap.Add( typeof(T).ToString(), new RsDelegate<T>( func ) );
    }

    public void RegisterDefaultPreCommonResponse(RsPreCommonResult func)
    {
        m_defaultPreCommonResponseFunc = func;
    }

    /// <summary>
    /// Replaces any handler already stored for the code, so the last registration wins.
    /// </summary>
    public void RegisterPreCommonResponse(Ref_CmdResult cmdResult, RsPreCommonResult func)
    {
        if (m_PreCommonResponseFuncMap.ContainsKey(cmdResult))
        {
            m_PreCommonResponseFuncMap[cmdResult] = func;
        }
        else
        {
            m_PreCommonResponseFuncMap.Add(cmdResult, func);
        }
    }

    public void RegisterPostCommonResponse(Ref_CmdResult cmdResult, RsPostCommonResult func)
    {
        if (m_PostCommonResponseFuncMap.ContainsKey(cmdResult))
        {
            m_PostCommonResponseFuncMap[cmdResult] = func;
        }
        else
        {
            m_PostCommonResponseFuncMap.Add(cmdResult, func);
        }
    }



    public void RegisterDefaultPostCommonResponse(RsPostCommonResult res)
    {
        m_defaultPostCommonResponseFunc = res;
    }

    /// <summary>
    /// Stores the handler that receives the reset response in the refresh step of
    /// _RequestValrinorWithRefresh.
    /// </summary>
    public void RegisterRefreshGameData(RsValrinorEvent<ResetDailyUserGameDataRes, EventArgs> res)
    {
        m_ResetDailyUserGameData = res;
    }

    /// <summary>
    /// Passed to every RsCommandFunction as its base pre-hook. A null resBase skips the time sync
    /// but still raises the event.
    /// </summary>
    public void ExecuteBasePreCommonResponse(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry)
    {
        if (resBase != null)
        {
            SettingPacketRecvServerTime(resBase.utcNow);
        }

        if (BasePreCommonRes != null)
            BasePreCommonRes(resBase, resValrinorSubInfo, useRetry);
    }

    public void ExecuteBasePostCommonResponse( Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry )
    {
        if (BasePostCommonRes != null)
            BasePostCommonRes(resBase, resValrinorSubInfo, useRetry);
    }

    /// <summary>
    /// Checks in order: a non-null handler for this code, then the default handler. With neither,
    /// it returns NextExecute. A code mapped to null falls through to the default.
    /// </summary>
    public eCommonResponse ExecutePreCommonResponse(Type resType, Ref_CmdResult cmdResult, List<string> subParams, bool useRetry)
    {
        if (m_PreCommonResponseFuncMap.ContainsKey(cmdResult))
        {
            RsPreCommonResult func = m_PreCommonResponseFuncMap[cmdResult];
            if (func != null)
                return func(resType, cmdResult, subParams, useRetry);
        }

        if (m_defaultPreCommonResponseFunc != null)
        {
            return m_defaultPreCommonResponseFunc(resType, cmdResult, subParams, useRetry);
        }

        return eCommonResponse.NextExecute;
    }

    /// <summary>
    /// Uses the same order as the pre handler. The return after the specific handler stops the
    /// default from also running.
    /// </summary>
    public void ExecutePostCommonResponse(Type resType, Ref_CmdResult cmdResult, List<string> subParams, bool useRetry)
    {
        if (m_PostCommonResponseFuncMap.ContainsKey(cmdResult))
        {
            RsPostCommonResult func = m_PostCommonResponseFuncMap[cmdResult];
            if (func != null)
            {
                func(resType, cmdResult, subParams, useRetry);
                return;
            }
        }

        if (m_defaultPostCommonResponseFunc != null)
        {
            m_defaultPostCommonResponseFunc(resType, cmdResult, subParams, useRetry);
        }
    }

    /// <summary>
    /// Holds one slot per response type, filled when a request finishes. A newer request for the
    /// same type removes and then replaces the slot.
    /// </summary>
    Dictionary<Type, ResponseInfo> ResponseDic = new Dictionary<Type, ResponseInfo>();

    /// <summary>
    /// Wraps the command function so that ResponseDic can store a null entry, which marks a request
    /// that ended early, separately from a missing key.
    /// </summary>
    public class ResponseInfo
    {
        public IRsFunction MyFunc;
        public ResponseInfo()
        {

        }

        public ResponseInfo(IRsFunction func)
        {
            MyFunc = func;
        }
    }

    /// <summary>
    /// Returns true once a request for this type has stored its slot, including the null slot left
    /// by early exits.
    /// </summary>
    public bool IsRecvResponse(Type resType)
    {
        return ResponseDic.ContainsKey(resType);
    }

    /// <summary>
    /// Gives back the function from the last finished request, through which a caller can read the
    /// result code.
    /// </summary>
    public IRsFunction GetRecvResponseFunc(Type resType)
    {
        ResponseInfo resInfo;
        if (ResponseDic.TryGetValue(resType, out resInfo))
        {
            return resInfo.MyFunc;
        }

        return null;
    }

    /// <summary>
    /// Runs the request in process. It clears the slot, checks Kind, waits the optional delay and
    /// then one frame, serializes the packet, dispatches it, and feeds the handler's result to the
    /// caller's callback.
    /// </summary>
    IEnumerator _RequestClient<RES, RESArgs>(Req_Base packet, RsCommandEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0) where RES : Res_Base
    {
        CurrentReqestType = packet.GetType().ToString();
        Type resType = typeof(RES);
        // Removing the stale slot makes IsRecvResponse return false while this request is running.
        if (ResponseDic.ContainsKey(resType))
            ResponseDic.Remove(resType);

        if (Kind != eRsNetworkKind.Client)
        {
            RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestClient is Error !!! Packet = {0}, Kind = {1}", packet.GetType(), Kind);
            // A null slot lets pollers see that the request ended even though nothing was
            // executed.
            ResponseDic[resType] = null;
            CurrentReqestType = string.Empty;
            yield break;
        }

        if (waitForSeconds > 0)
            yield return new WaitForSeconds(waitForSeconds);

        yield return null;

        string debugKey = packet.GetType().Name;
        ClearPacketDebug(debugKey);

        packet.userId = UserID;
        

        // The flag is raised only around Dispatch, which runs the handler synchronously, so local
        // DB access is permitted only while the handler runs.
        RsGlobalLocalDBMgr.IsLocalDbAvailable = true;
        string reqString = RsNetFunction.ToJson(packet);
        AddReqPacketDebug(debugKey, reqString);
        
        RsCmdResult cmdResult = Dispatch(packet.GetType().ToString(), reqString);

        RsGlobalLocalDBMgr.IsLocalDbAvailable = false;

        // Wires the caller's callback to this instance's base and common response handlers. Retry
        // is off on this path.
        RsCommandFunction<RES, RESArgs> func = new RsCommandFunction<RES, RESArgs>(res, args, false, 
            new RsBasePreCommonResponse(ExecuteBasePreCommonResponse), new RsBasePostCommonResponse(ExecuteBasePostCommonResponse),
            new RsPreCommonResult(ExecutePreCommonResponse), new RsPostCommonResult(ExecutePostCommonResponse));

        // When the handler produced no data JSON, only the result code is passed on, and the debug
        // log records that code.
        if (cmdResult.m_datajsonString != null)
        {
            AddResPacketDebug(debugKey, cmdResult.m_datajsonString);
            func.Execute(cmdResult.m_cmdResult, cmdResult.m_datajsonString);
        }
        else
        {
            AddResPacketDebug(debugKey, string.Format("res is null. CmdResult = {0}", cmdResult.m_cmdResult));
            func.Execute(cmdResult.m_cmdResult);
        }

        // The slot is stored after the callback has run, so a poller that sees it also sees the
        // callback's effects.
        ResponseDic[typeof(RES)] = new ResponseInfo(func);

        CurrentReqestType = string.Empty;
        yield return null;
    }

    /// <summary>
    /// Posts the packet to RsNetworkDefine.Url with the packet's own sub-url. Both a Kind mismatch
    /// and an empty sub-url leave a null slot.
    /// </summary>
    IEnumerator _RequestHttp<RES, RESArgs>(Req_Base packet, RsCommandEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0) where RES : Res_Base
    {
        Type resType = typeof(RES);
        if (ResponseDic.ContainsKey(resType))
            ResponseDic.Remove(resType);

        if(Kind != eRsNetworkKind.Http)
        {
            RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestHttp is Error !!! Packet = {0}, Kind = {1}", packet.GetType(), Kind);
            ResponseDic[resType] = null;
            CurrentReqestType = string.Empty;
            yield break;
        }

        if (string.IsNullOrEmpty(packet.Url))
        {
            RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestHttp is Error !!! sub url is null or empty!!! packet = {0}", packet.GetType());

            ResponseDic[resType] = null;
            CurrentReqestType = string.Empty;
            yield break;
        }

        if (waitForSeconds > 0)
            yield return new WaitForSeconds(waitForSeconds);

        RsDebug.Log(eRsDebug.Network, "Request = {0}", packet.GetType().ToString());
        RsCommandFunction<RES, RESArgs> func = new RsCommandFunction<RES, RESArgs>(res, args, false,
            new RsBasePreCommonResponse(ExecuteBasePreCommonResponse), new RsBasePostCommonResponse(ExecuteBasePostCommonResponse),
            new RsPreCommonResult(ExecutePreCommonResponse), new RsPostCommonResult(ExecutePostCommonResponse));        

        packet.userId = UserID;                
        
        // Yielding the started coroutine suspends this one until the HTTP post finishes. Only then
        // is the slot stored.
        yield return RsNetwork.Get.StartCoroutine(HttpUtility.HttpPost2(RsNetworkDefine.Url, func, packet, packet.Url));
        ResponseDic[typeof(RES)] = new ResponseInfo(func);

        CurrentReqestType = string.Empty;
    }

    /// <summary>
    /// Sends through _RequestValrinor in a loop. If the result is REFRESHED_GAME_DATA and a refresh
    /// handler is registered, it sends the reset request and resends the packet once. If the result
    /// is a network failure and useRetry is set, it asks the user whether to retry. Every other
    /// result ends the loop after one attempt.
    /// </summary>
    IEnumerator _RequestValrinorWithRefresh<RES, RESArgs>(Req_Valrinor packet, RsValrinorEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0, bool useRetry = true, float retryWaitForSeconds = 2.0f) where RES : Res_Valrinor
    {
        CurrentReqestType = packet.GetType().ToString();
        Type resType = typeof(RES);
        if (ResponseDic.ContainsKey(resType))
            ResponseDic.Remove(resType);

        if (Kind != eRsNetworkKind.Valrinor)
        {
            RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinorWithRefresh is Error !!! Packet = {0}, Kind = {1}", packet.GetType(), Kind);
            ResponseDic[resType] = null;
            CurrentReqestType = string.Empty;
            yield break;
        }

        if (string.IsNullOrEmpty(packet.Url))
        {
            RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinorWithRefresh is Error !!! sub url is null or empty!!! packet = {0}", packet.GetType());

            ResponseDic[resType] = null;
            CurrentReqestType = string.Empty;
            yield break;
        }

        // The flag is set true before each attempt, so the loop repeats only when the retry path
        // sets it back to false.
        bool isRequestSuccess = false;
        while (isRequestSuccess == false)
        {
            // This delay comes back on every pass. Example: with waitForSeconds 1 and
            // retryWaitForSeconds 2, each retry starts about 3 s after the user presses OK.
            if (waitForSeconds > 0)
                yield return new WaitForSeconds(waitForSeconds);

            isRequestSuccess = true;
            yield return Get.StartCoroutine(_RequestValrinor(packet, res, args, useRetry));

            ResponseInfo resInfo = null;
            if (ResponseDic.TryGetValue(resType, out resInfo))
            {
                if (resInfo.MyFunc != null && resInfo.MyFunc.GetResult() == Ref_CmdResult.REFRESHED_GAME_DATA)
                {
                    if (m_ResetDailyUserGameData != null)
                    {
                        ResetDailyUserGameDataReq refreshPacket = new ResetDailyUserGameDataReq();
                        // The reset request has no args and passes useRetry false to its command
                        // function. Its result lands in the slot of its own response type, not
                        // resType.
                        yield return Get.StartCoroutine(_RequestValrinor(refreshPacket, m_ResetDailyUserGameData, null, false));

                        // Clearing the slot lets the resent request's outcome replace the refresh
                        // result. A failure of the resend is logged and not retried.
                        ResponseDic.Remove(resType);
                        yield return Get.StartCoroutine(_RequestValrinor(packet, res, args, useRetry));

                        if (ResponseDic.TryGetValue(resType, out resInfo))
                        {
                            if (resInfo.MyFunc == null)
                            {
                                RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinorWithRefresh is Error !!! Refresh GameData Failed!!!. resInfo.MyFunc is null.");
                            }
                            else if (resInfo.MyFunc.GetResult() != Ref_CmdResult.SUCCESS)
                            {
                                RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinorWithRefresh is Error !!! Refresh GameData Failed!!!. Packet = {0}, cmdResult = {1}", packet.GetType(), resInfo.MyFunc.GetResult());
                            }
                        }
                        else
                        {
                            RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinorWithRefresh is Error !!! Refresh GameData Failed!!!. resInfo is null.");
                        }
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinorWithRefresh is Error !!! refresh Function is null.");
                    }
                }
                else if (useRetry == true)
                {
                    if (resInfo.MyFunc.GetResult() == Ref_CmdResult.VALRINOR_NETWORKFAILURE)
                    {
                        bool isRetryOk = false;
                        bool msgBoxShow = true;
                        // The callback clears msgBoxShow when the box closes and sets isRetryOk
                        // only for OK. The loop below polls once per frame until then.
                        RsString.MsgBox(Ref_MessageBox.Network_Unstable_Retry, (RsUIMessageBox msgBox, Type_MessageBoxResult result) =>
                        {
                            msgBoxShow = false;
                            if (result == Type_MessageBoxResult.OK)
                            {
                                isRetryOk = true;
                            }
                        });

                        while (msgBoxShow == true)
                            yield return null;

                        if (isRetryOk == true)
                        {
                            if (retryWaitForSeconds > 0)
                                yield return new WaitForSeconds(retryWaitForSeconds);

                            // Clears the failed result so the next attempt's slot is the one
                            // callers will read.
                            ResponseDic.Remove(resType);
                            isRequestSuccess = false;
                        }
                        else
                        {
                            // Declining the retry quits the application and ends the coroutine.
                            RsUtil.ApplicationQuit();
                            CurrentReqestType = string.Empty;
                            yield break;
                        }
                    }
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinorWithRefresh is Error !!! ResponseDic Find Failed!!!. Packet = {0}, cmdResult = {1}", packet.GetType(), resInfo.MyFunc.GetResult());
            }
        }
        CurrentReqestType = string.Empty;
    }

    /// <summary>
    /// Sends one request and waits once per frame until the NZGameServer callback has run. The
    /// response code is cast to Ref_CmdResult. Success passes the "data" JSON and sub info to the
    /// callback, REFRESHED_GAME_DATA only calls RefreshSetting, and other codes execute with null
    /// data.
    /// </summary>
    IEnumerator _RequestValrinor<RES, RESArgs>(Req_Valrinor packet, RsValrinorEvent<RES, RESArgs> res, RESArgs args, bool useRetry) where RES : Res_Valrinor
    {
        Type resType = typeof(RES);
        string debugKey = packet.GetType().Name;
        ClearPacketDebug(debugKey);

        RsCommandFunction<RES, RESArgs> func = new RsCommandFunction<RES, RESArgs>(res, args,useRetry, 
            new RsBasePreCommonResponse(ExecuteBasePreCommonResponse), new RsBasePostCommonResponse(ExecuteBasePostCommonResponse),
            new RsPreCommonResult(ExecutePreCommonResponse), new RsPostCommonResult(ExecutePostCommonResponse));

        // The body is built from the packet's fields with MakeChildObjectDic. No header is sent.
        string uri = RsNetworkDefine.GetURI(packet.Url);

        Dictionary<string, object> header = null;
        Dictionary<string, object> body = RsNetFunction.MakeChildObjectDic(packet);
        AddReqPacketDebug(debugKey, body);

        long timeout = TimeOutSeconds * 1000;
        bool isRecvResponse = false;

        NZGameServer.Request(uri, header, body, timeout, result =>
        {
            Ref_CmdResult cmdResult = (Ref_CmdResult)result.code;
            if (cmdResult == Ref_CmdResult.SUCCESS)
            {
                AddResPacketDebug(debugKey, result.content);

                if (result.content != null)
                {
                    Dictionary<string, object> response = result.content;
                    object utcData;
                    if (response.TryGetValue("utcNow", out utcData))
                    {
                        // The server time comes from the top-level "utcNow" field and is converted
                        // from a Unix timestamp before being recorded.
                        SettingPacketRecvServerTime(RsUtil.UnixTimeStampToDateTime(Convert.ToInt64(utcData)));
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.Network, "RsNetwork._RequestValrinor() response.utcNow not exist. Packet = {0}", packet.GetType());
                    }

                    // The sub info is read from the whole response dictionary, while the payload
                    // is taken from the "data" key alone.
                    Res_ValrinorSubInfo resValrinorSubInfo = RsNetFunction.ToObject<Res_ValrinorSubInfo>(response);

                    object data;
                    if (response.TryGetValue("data", out data))
                    {
                        string json = RsNetFunction.ToJson(data);
                        func.ExecuteValrinor(cmdResult, json, resValrinorSubInfo);
                    }
                    else
                    {
                        // When "data" is absent, a default RES is serialized so the callback still
                        // receives parsable JSON. RES needs a public parameterless constructor for
                        // this.
                        RES emptyRes = Activator.CreateInstance<RES>();
                        string json = RsNetFunction.ToJson(emptyRes);
                        RsDebug.Log(eRsDebug.Network, "Response = {0}", typeof(RES).ToString());
                        func.ExecuteValrinor(cmdResult, json, resValrinorSubInfo);
                    }
                }
                else
                {
                    func.ExecuteValrinor(cmdResult, null, null);
                    string errorCode =
                        string.Format("RsNetwork._RequestValrinor is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}", packet.GetType(), result.code, cmdResult);
                    AddResPacketDebug(debugKey, errorCode);
                }
            }
            else if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA)
            {
                // This branch does not run the caller's callback. The wrapper coroutine reads the
                // stored result and runs the refresh step.
                func.RefreshSetting();
                string errorCode =
                    string.Format("RsNetwork._RequestValrinor is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}",
                        packet.GetType(), result.code, cmdResult);
                AddResPacketDebug(debugKey, errorCode);

            }
            else
            {
                func.ExecuteValrinor(cmdResult, null, null);
                string errorCode =
                    string.Format("RsNetwork._RequestValrinor is Error !!! Packet = {0}, Code = {1}, cmdResult = {2}",
                        packet.GetType(), result.code, cmdResult);
                AddResPacketDebug(debugKey, errorCode);
            }
            // The slot is stored before the flag is raised, so the waiting loop ends only after
            // the result is readable.
            ResponseDic[resType] = new ResponseInfo(func);
            isRecvResponse = true;
        });

        while (isRecvResponse == false)
            yield return null;
    }

    /// <summary>
    /// Routes by Kind with null args. For any Kind other than Client or Http it returns null and
    /// starts nothing, so Valrinor calls go through RequestValrinor.
    /// </summary>
    public Coroutine Request<RES>( Req_Base packet, RsCommandEvent<RES, EventArgs> res, float waitForSeconds = 0 ) where RES : Res_Base
    {
        if (Kind == eRsNetworkKind.Client)
        {
            return Get.StartCoroutine(_RequestClient(packet, res, null, waitForSeconds));
        }
        else if(Kind == eRsNetworkKind.Http)
        {  
            return RsNetwork.Get.StartCoroutine(_RequestHttp(packet, res, null, waitForSeconds));
        }

        return null;
    }

    /// <summary>
    /// Works like the overload above but passes caller-supplied args to the response callback.
    /// </summary>
    public Coroutine Request<RES, RESArgs>(Req_Base packet, RsCommandEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0) where RES : Res_Base
    {
        if (Kind == eRsNetworkKind.Client)
        {
            return Get.StartCoroutine(_RequestClient(packet, res, args, waitForSeconds));
        }
        else if (Kind == eRsNetworkKind.Http)
        {
            return Get.StartCoroutine(_RequestHttp(packet, res, args, waitForSeconds));
        }

        return null;
    }

    /// <summary>
    /// Does not check Kind itself. When Kind is not Valrinor, the coroutine logs an error and
    /// leaves a null slot. The retry delay defaults to 0 here, so after OK the request is resent
    /// without an extra wait.
    /// </summary>
    public Coroutine RequestValrinor<RES>( Req_Valrinor packet, RsValrinorEvent<RES, EventArgs> res, float waitForSeconds = 0, bool useRetry = true, float retryWaitForSeconds = 0) where RES : Res_Valrinor
    {
        return Get.StartCoroutine(_RequestValrinorWithRefresh(packet, res, null, waitForSeconds, useRetry, retryWaitForSeconds));
    }

    /// <summary>
    /// Works like the overload above but passes caller-supplied args through to the response
    /// callback.
    /// </summary>
    public Coroutine RequestValrinor<RES, RESArgs>(Req_Valrinor packet, RsValrinorEvent<RES, RESArgs> res, RESArgs args, float waitForSeconds = 0, bool useRetry = true, float retryWaitForSeconds = 0) where RES : Res_Valrinor
    {
        return Get.StartCoroutine(_RequestValrinorWithRefresh(packet, res, args, waitForSeconds, useRetry, retryWaitForSeconds));
    }
}
