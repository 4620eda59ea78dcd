/*
 * Routes game messages pushed by the server to typed handlers. RecvBody takes the last segment of
 * a message key as the message name. ExecuteGSM finds the GSMDelegate registered under that name.
 * The delegate turns the body into JSON, then either deserializes it into its message type and
 * calls the handler, or stores the JSON for a later ExecuteLater call. Handlers are registered
 * once, keyed by type name, on the lazily created singleton, and each one pushes the message data
 * into a game-side manager. SetExecuteKind, IsHaveValue and ExecuteLater let callers hold back a
 * message type and replay it later.
 */
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// T is built from the received or stored JSON before the handler is called.
/// </summary>
public delegate void GSMHandler<T>(T gsm) where T : Gsm_Valrinor;

/// <summary>
/// Non-generic view of GSMDelegate, so delegates for different message types can share one
/// dictionary in RsGameServerMessage.
/// </summary>
public interface IGSMDelegate
{
    void RecvMessage(object valueObj);
    void Execute(string json);
    void ExecuteLater(bool clear = true, bool kindChange = false, eGSMExecuteKind nextKind = eGSMExecuteKind.Immediate);
    bool IsHaveValue();
    void SetExecuteKind(eGSMExecuteKind kind);
}

/// <summary>
/// Binds one message type to its handler. It holds the execute mode and, when handling is deferred,
/// the last JSON received.
/// </summary>
public class GSMDelegate<T> : IGSMDelegate where T : Gsm_Valrinor
{
    public string m_GSMName;
    /// <summary>
    /// With Immediate, the handler runs on receipt. With any other kind, RecvMessage stores the
    /// JSON instead.
    /// </summary>
    eGSMExecuteKind m_ExecuteKind = eGSMExecuteKind.Immediate;

    GSMHandler<T> m_Function;
    /// <summary>
    /// Holds only the latest deferred message, because each non-immediate receive replaces it. Null
    /// means nothing is pending.
    /// </summary>
    SafeString m_JsonValue = null;

    public GSMDelegate(string gsmName, GSMHandler<T> func) { m_GSMName = gsmName; m_Function = func; }

    public void RecvMessage(object valueObj)
    {
        // The body becomes JSON first, so the same text feeds both the debug record and
        // deserialization into T.
        string json = RsNetFunction.ToJson(valueObj, false);
        // Clearing before adding leaves one debug entry per message name, holding the most recent
        // packet.
        RsNetwork.ClearPacketDebug(m_GSMName);
        RsNetwork.AddResPacketDebug(m_GSMName, json);
        if (m_ExecuteKind == eGSMExecuteKind.Immediate)
        {
            Execute(json);
        }
        else
        {
            // A new SafeString is made on every receive, so an earlier message of this type that
            // never ran is dropped.
            m_JsonValue = new SafeString();
            m_JsonValue.Set(json);
            // Debug-only round-trip check. If reading back the stored value does not give the JSON
            // that was stored, the name and both strings are logged.
            if (RsDebug.IsDraw(eRsDebug.Network))
            {
                string getString = m_JsonValue.Get();
                if (!json.Equals(getString))
                {
                    RsDebug.LogError(eRsDebug.Network, "GSMDelegate.Execute string not equal. gsmName = {0}", m_GSMName);
                    RsDebug.LogError(eRsDebug.Network, "GSMDelegate.Original string = {0}", json);
                    RsDebug.LogError(eRsDebug.Network, "GSMDelegate.SafeValue string = {0}", getString);
                }
            }
        }
    }

    public void Execute(string json)
    {
        m_Function(RsNetFunction.ToObject<T>(json));
    }

    /// <summary>
    /// Replays the stored JSON only when the kind is SaveValue and a value is present. Any other
    /// kind, or a missing value, logs an error and calls no handler. With clear=false the same
    /// message can be replayed again, and kindChange switches the mode afterwards, for example back
    /// to Immediate.
    /// </summary>
    public void ExecuteLater(bool clear = true, bool kindChange = false, eGSMExecuteKind nextKind = eGSMExecuteKind.Immediate)
    {
        if (m_ExecuteKind == eGSMExecuteKind.SaveValue)
        {
            if (m_JsonValue != null)
            {
                Execute(m_JsonValue.Get());
                // Clearing comes after the handler runs, so if the handler throws, the value stays
                // stored and the mode is unchanged.
                if (clear) m_JsonValue = null;
                if (kindChange) m_ExecuteKind = nextKind;
            }
            else RsDebug.LogError(eRsDebug.Network, "GSMDelegate.ExecuteLater is failed. [ gsmName = {0}, value = null. ]", m_GSMName);
            
        }
        else RsDebug.LogError(eRsDebug.Network, "GSMDelegate.ExecuteLater is failed. [ gsnName = {0}, kind = {1} ]", m_GSMName, m_ExecuteKind);
        
    }

    public bool IsHaveValue()
    {
        if (m_JsonValue != null) return true;
        return false;
    }

    public void SetExecuteKind(eGSMExecuteKind kind) { m_ExecuteKind = kind; }

}

public class RsGameServerMessage
{
    /// <summary>
    /// Created by Get on first access, and InitClassGSM runs straight after construction, so the
    /// map is filled before any lookup through Get.
    /// </summary>
    public static RsGameServerMessage m_Instance = null;
    private static bool m_IsAllowMake = true;

    Dictionary<string, IGSMDelegate> m_funcMap = new Dictionary<string, IGSMDelegate>();
    public static bool IsInstancing { get { return m_Instance != null ? true : false; } }
    /// <summary>
    /// If no instance exists and m_IsAllowMake is false, Get logs an error and returns null, so
    /// callers must handle null.
    /// </summary>
    public static RsGameServerMessage Get
    {
        get
        {
            if (RsGameServerMessage.m_Instance == null)
            {
                if (RsGameServerMessage.m_IsAllowMake)
                {
                    RsGameServerMessage.m_Instance = new RsGameServerMessage();
                    RsGameServerMessage.m_Instance.InitClassGSM();
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Singleton, "RsGameServerMessage.Get Failed [ IsAllowMake == false ]");
                }
            }

            return RsGameServerMessage.m_Instance;
        }
    }

    /// <summary>
    /// The key is the class name of T without its namespace, and it must match the last token of
    /// the incoming message key. Dictionary.Add throws if the same name is registered twice.
    /// </summary>
    void RegisterFunc<T>(GSMHandler<T> func) where T : Gsm_Valrinor
    {
        string gsmName = typeof(T).Name;
        m_funcMap.Add(gsmName, new GSMDelegate<T>(gsmName, func));

    }

    /// <summary>
    /// Keeps repeated InitClassGSM calls, from Get and from every RecvBody, from registering twice
    /// and making Dictionary.Add throw.
    /// </summary>
    bool mInitGSM = false;

    public void InitClassGSM()
    {
        if (!mInitGSM)
        {
            RegisterFunc<GoodsDiscountRateInfoGsm>(Recv_GoodsDiscountRateInfos); 
            RegisterFunc<FriendInfosGsm>(Recv_FriendInfos);
            RegisterFunc<BlockingIdsGsm>(Recv_BlockingIds);
            RegisterFunc<BlockerIdsGsm>(Recv_BlockerIds);
            RegisterFunc<UserRequestResultGsm>(Recv_UserRequestResult);
            RegisterFunc<UserMarketSalesGsm>(Recv_UserMarketSales);
            RegisterFunc<FoodInfosGsm>(Recv_FoodInfosGsm);
            RegisterFunc<UserAchievementInfoGsm>(Recv_UserAchievementInfo);
            RegisterFunc<UserTutorialsGsm>(Recv_UserTutorials);
            RegisterFunc<TimelineInfoGsm>(Recv_TimelineInfoGsm);
            RegisterFunc<GuestBookInfoGsm>(Recv_GuestBookInfoGsm);
            RegisterFunc<KickOldUserGsm>(Recv_KickOldUserGsm);
            RegisterFunc<AddedUserQuestGsm>(Recv_AddedUserQuestGsm);
            mInitGSM = true;
        }
    }

    public void RecvBody(string key, Dictionary<string, object> body)
    {
        // A null body or an empty key is dropped without any log.
        if (body == null || string.IsNullOrEmpty(key))
        {
            return;
        }

        InitClassGSM();

        // Any of '.', '/' or ':' separates segments, and only the last one is used. For example,
        // "game/social:FriendInfosGsm" gives "FriendInfosGsm". A key that ends in a separator
        // gives an empty name, which matches no handler.
        string[] tokenList = key.Split('.', '/', ':');
        if (tokenList.Length > 0)
        {
            ExecuteGSM(tokenList[tokenList.Length - 1], body);
        }
    }

    void ExecuteGSM(string gsmName, object obj)
    {
        IGSMDelegate del = null;
        if (m_funcMap.TryGetValue(gsmName, out del))
        {
            del.RecvMessage(obj);
        }
        else
        {
            // Unknown names are recorded with a [FindFailed] suffix, so they stand apart from
            // handled packets in the packet debug record.
            string packetTypeStr = string.Format("{0}[FindFailed]", gsmName);
            RsNetwork.ClearPacketDebug(packetTypeStr);
            RsNetwork.AddResPacketDebug(packetTypeStr, obj);
            RsDebug.LogWarning(eRsDebug.Network, "RsGameServerMessage.RecvGSM [ Find Failed. : gsmName = {0} ]", gsmName);
        }
    }

    /// <summary>
    /// Returns false when the type is not registered, or when its delegate is not a
    /// GSMDelegate&lt;T&gt;.
    /// </summary>
    public bool IsHaveValue<T>() where T : Gsm_Valrinor
    {
        IGSMDelegate del;
        if (m_funcMap.TryGetValue(typeof(T).Name, out del))
        {
            GSMDelegate<T> funcDel = del as GSMDelegate<T>;
            if (funcDel != null) return funcDel.IsHaveValue();
        }
        else RsDebug.LogError(eRsDebug.Network, "RsGameServerMessage.IsHaveValue [ Find Failed. : gsmName = {0}", typeof(T).Name);
        return false;
    }

    /// <summary>
    /// Returns true whenever the type is registered, even if the delegate's ExecuteLater logged a
    /// failure and ran nothing.
    /// </summary>
    public bool ExecuteLater<T>(bool clear = true, bool kindChange = false, eGSMExecuteKind nextKind = eGSMExecuteKind.Immediate) where T : Gsm_Valrinor
    {
        IGSMDelegate del;
        if (m_funcMap.TryGetValue(typeof(T).Name, out del))
        {
            del.ExecuteLater(clear, kindChange, nextKind);
            return true;
        }
        RsDebug.LogError(eRsDebug.Network, "RsGameServerMessage.IsHaveValue [ Find Failed. : gsmName = {0}", typeof(T).Name);
        return false;
    }

    public void SetExecuteKind<T>(eGSMExecuteKind kind) where T : Gsm_Valrinor
    {
        IGSMDelegate del;
        if (m_funcMap.TryGetValue(typeof(T).Name, out del))
        {
            del.SetExecuteKind(kind);
        }
        else RsDebug.LogError(eRsDebug.Network, "RsGameServerMessage.IsHaveValue [ Find Failed. : gsmName = {0}", typeof(T).Name);
    }

    public void Recv_GoodsDiscountRateInfos(GoodsDiscountRateInfoGsm gsm)
    {
        CDShop.Get.SetDisCountInfos(gsm.goodsDiscountRateInfo);
    }

    public void Recv_FriendInfos(FriendInfosGsm gsm)
    {
        CDFriend.Get.SetNpcFriends(gsm.npcs);
        CDFriend.Get.SetValrinorFriend(gsm.friendInfos);
    }
    public void Recv_BlockingIds(BlockingIdsGsm gsm)
    {
        CDFriend.Get.SetBlockValrinorPlayerIds(gsm.blockingIds);
    }
    public void Recv_BlockerIds(BlockerIdsGsm gsm)
    {
        CDFriend.Get.SetBlockerValrinorPlayerIds(gsm.blockerIds);
    }
    public void Recv_UserRequestResult(UserRequestResultGsm gsm)
    {
        // A missing result leaves the request data and the request window untouched.
        if (gsm.userRequestResult == null)
        {
            return;
        }

        CDRequest.Get.SetValrinorMyRequests(gsm.userRequestResult.myRequests, gsm.userRequestResult.friendRequests, gsm.userRequestResult.npcRequests);

        // Runs only after the new request lists are stored, so the window's animation refresh
        // works from the updated data.
        RsUIMode.WindowRequestMain.RequestBoardObject = null;
        RsUIMode.WindowRequestMain.ChangeAnimObject();
    }
    public void Recv_UserMarketSales(UserMarketSalesGsm gsm)
    {
        CDMarket.Get.SetValrinorMySales(gsm.sales);
    }

    public void Recv_UserAchievementInfo(UserAchievementInfoGsm gsm)
    {
        RsGlobalUserMgr.Get.MyData.Achievement.SetByValrinor(gsm.userAchievementInfo);
    }

    public void Recv_FoodInfosGsm(FoodInfosGsm gsm)
    {
        RsGlobalUserMgr.Get.MyData.Home.SetFoodInfo(gsm.foodInfos);
    }

    public void Recv_UserTutorials(UserTutorialsGsm gsm)
    {
        RsGlobalUserMgr.Get.MyData.Tutorial.SetByValrinor(gsm.userTutorials);
    }

    public void Recv_TimelineInfoGsm(TimelineInfoGsm gsm)
    {
        // The derived counts depend on order. For example, 3 unread articles and 2 notices give
        // UnreadCount 5, and with 4 timeline notices SocialAlarmCount becomes 9. Computing
        // SocialAlarmCount before UnreadCount would use the old value.
        if (gsm != null && gsm.loginInfo != null)
        {
            CDTimeline.Get.NoticeCount = gsm.loginInfo.playerNoticeCount;
            CDMainMenu.Get.TimelineAlarmCount = gsm.loginInfo.playerNoticeCount;
            CDGuestBook.Get.UnreadArticleCount = gsm.loginInfo.guestBookUnreadCount;
            CDGuestBook.Get.NoticeCount = gsm.loginInfo.guestBookNoticeCount;
            CDGuestBook.Get.UnreadCount = CDGuestBook.Get.UnreadArticleCount + CDGuestBook.Get.NoticeCount;
            CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
        }
    }

    public void Recv_GuestBookInfoGsm(GuestBookInfoGsm gsm)
    {
        // Entries are appended, not replaced, so recentGuestBooks keeps growing across messages. A
        // null or empty list changes nothing.
        if (gsm != null && gsm.recentGuestBooks != null && gsm.recentGuestBooks.Count > 0)
        {
            foreach (GuestBook guestBook in gsm.recentGuestBooks)
            {
                CDGuestBook.Get.recentGuestBooks.Add(guestBook);
            }
        }
    }

    public void Recv_KickOldUserGsm(KickOldUserGsm gsm)
    {
        // Only an OK result quits the application. Any other result takes no action here.
        RsString.MsgBox(Ref_MessageBox.Login_Conflict, (msgBox, result) =>
        {
            if (result == Type_MessageBoxResult.OK)
            {
                RsUtil.ApplicationQuit();
            }
        });
    }

    public void Recv_AddedUserQuestGsm(AddedUserQuestGsm gsm)
    {
        RsGlobalUserMgr.Get.MyData.Quest.SetByDB(gsm.addedUserQuests);
    }
}
