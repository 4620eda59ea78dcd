/*
 * Runs the friend, home-visit, visit-history, heart-pickup and market-search network requests for
 * the static RsRequest class. Each request coroutine shows the packet wait window and picks the
 * Valrinor or the client protocol from RsNetwork.Get.Kind. It then yields the request with a
 * response handler and hides the window again. Handlers check cmdResult first, then push the data
 * into CD* stores and RsUIMode windows, or queue loading tasks. Static fields carry values from a
 * request to its handler or to a later loading coroutine, so each must be set before the matching
 * response or task runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;
using ZenteDex.GameContext;

/// <summary>
/// 친구관련 요청함수
/// </summary>
public static partial class RsRequest
{
    /// <summary>
    /// Item ids that the Valrinor market-search handler guarantees a row for; while it is null, the
    /// handler adds no rows.
    /// </summary>
    static List<int> CurrentSummaryList = null;
    /// <summary>
    /// Holds the text of the latest Valrinor friend search and keeps it until the next one, because
    /// client-path searches do not touch it.
    /// </summary>
    static string CurrentSearchText = null;
	/// <summary>
	/// One result-display instance shared by every heart pickup: it is cleared before each heart
	/// request and played after the pick animation.
	/// </summary>
	private static RsDisplayResultInfo DisplayResultInfo = new RsDisplayResultInfo();

	/// <summary>
	/// Valrinor market-search response. Server summaries are merged with the item ids kept in
	/// CurrentSummaryList, so that every requested item gets a row even when the server omitted it.
	/// </summary>
	private static eCommonResponse OnRes_SearchSaleSummary_Valrinor(Ref_CmdResult cmdResult, SearchSaleSummaryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// Valrinor handlers return NextExecute on any non-success, connection failures included.
		// Client handlers instead pass connection failures and timeouts through.
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

        //SaleRevision 에이전트 목록이 추가되면서 목록이 넘어 올수 있으므로 서버에서 내려온 예약카운트가 0가 인경우 클라이언트에서 추가하여 표시한다.
        Dictionary<int, SaleSummaryInfo> dic = new Dictionary<int, SaleSummaryInfo>();
        // The dictionary is only a lookup of ids already present, and the first summary per itemId
        // is kept in it. Duplicate summaries from the server still stay in data.summarys.
        foreach (var info in data.summarys)
        {
            if (!dic.ContainsKey(info.itemId))
                dic.Add(info.itemId, info);
        }
        // Example: the server returns ids [5, 5, 7] and CurrentSummaryList is [5, 9]. Then 9 is
        // missing from the lookup and the list becomes [5, 5, 7, 9], with 9 carrying saleCount 0.
        if (CurrentSummaryList != null)
        {
            foreach (var key in CurrentSummaryList)
            {
                // The lookup is not updated when a row is added, so an id repeated in
                // CurrentSummaryList gets one padded row per repeat.
                if (!dic.ContainsKey(key))
                {
                    SaleSummaryInfo info = new SaleSummaryInfo();
                    info.itemId = key;
                    info.saleCount = 0;
                    // Padded rows are appended to the server's own list, so they come after every
                    // server row.
                    data.summarys.Add(info);
                }
            }
        }

		// The search state is marked successful, then the list is handed to the window, then the
		// purchase scroll view is set up after the list is in place.
		CDMarket.Get.SetSearchInfo(CDMarket.eSearchInfoState.SearchSuccess);
        RsUIMode.WindowMarketMain.SetMarketSearchList(data.summarys);
		RsUIMode.WindowMarketMain.SettingPurchaseScrollView();
		
		return eCommonResponse.PassThrough;
	}
    
	/// <summary>
	/// 검색 결과 리스트
	/// </summary>
	public static ZenteDex.Network.eCommonResponse Res_MarketProductList(Ref_CmdResult cmdResult, RES_MARKET_PRODUCT_LIST res, EventArgs args)
    {
        // Connection failure, timeout and connect error return PassThrough, and every other
        // non-success returns NextExecute. Either way the window and the search state are left
        // unchanged.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

		CDMarket.Get.SetSearchInfo(CDMarket.eSearchInfoState.SearchSuccess);

        // The client path passes the server's dictionary straight to the window, with none of the
        // padding the Valrinor path does.
        RsUIMode.WindowMarketMain.SetMarketSearchList(res.ProductItemIdDict);
		
		RsUIMode.WindowMarketMain.SettingPurchaseScrollView();

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 친구목록 요청
    /// </summary>
    public static IEnumerator _Get_Friend_List()
    {
        // The wait window stays up across every request yielded below and is only closed after the
        // last one completes.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            GetRelationsReq req = new GetRelationsReq();
            yield return RsNetwork.Get.RequestValrinor<GetRelationsRes>(req, OnRes_GetRelations_Valrinor);
			// The friend-list summary log is written after the relations request has been yielded,
			// whether or not it succeeded.
			RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickFriendList);
			// The promotion request is sent only while InviteFriendRewardMaster is null; once it
			// holds a value, opening the list sends the relations request alone.
			if (CDFriendAdd.Get.InviteFriendRewardMaster == null)
			{
				GetInviteFriendPromotionReq rewardreq = new GetInviteFriendPromotionReq();
				yield return RsNetwork.Get.RequestValrinor<GetInviteFriendPromotionRes>(rewardreq, OnRes_GetInviteFriendPromotion_Valrinor);
			}
        }
        else
        {
            REQ_FRIEND_LIST req = new REQ_FRIEND_LIST();
            yield return RsNetwork.Get.Request<RES_FRIEND_LIST>(req, Res_FriendList_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private static eCommonResponse OnRes_GetRelations_Valrinor(Ref_CmdResult cmdResult, GetRelationsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        // The NPC and recommended lists are stored before ShowFriendWindow, so the stores already
        // hold this response when the window opens.
        CDFriend.Get.SetNpcFriends(data.npcs);
        CDFriend.Get.SetRecommendFriends(data.recommended);
        RsUIMode.WindowFriend.ShowFriendWindow(data.followInfos);
		return eCommonResponse.PassThrough;
    }

	private static eCommonResponse OnRes_GetInviteFriendPromotion_Valrinor(Ref_CmdResult cmdResult, GetInviteFriendPromotionRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		// The reward master and the inviting count are stored together in one call.
		CDFriendAdd.Get.SetPromotionRewardInfo(data.inviteFriendRewardMaster, data.invitingCount);
		return eCommonResponse.PassThrough;
	}

    /// <summary>
    /// 응답 친구 리스트
    /// </summary>
	public static eCommonResponse Res_FriendList_Client(Ref_CmdResult cmdResult, RES_FRIEND_LIST res, EventArgs args)
    {
        // Connection-type failures pass through untouched, and other failures hand on with
        // NextExecute. Only SUCCESS reaches the update below.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 추천친구에 대한 갱신된 시간 정보 갱신하기
        CDFriend.Get.UpdateTime = res.RecommandUpdateTime;

        // The recommendation update time is stored first, so it is current when the friend window
        // is shown.
        RsUIMode.WindowFriend.ShowFriendWindow(res.FriendInfos);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 친구검색 요청
    /// </summary>
    public static IEnumerator _Friend_Search(string searchText)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        // Only one of the two branches runs. The Valrinor search goes by nickname, and the client
        // search sends the raw text as SearchText.
        if( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
        {
			// The text is kept so the response handler can quote it in the no-result message. Only
			// the Valrinor path sets it.
			CurrentSearchText = searchText;
            SearchFriendReq req = new SearchFriendReq();
            req.nickname = searchText;
            yield return RsNetwork.Get.RequestValrinor<SearchFriendRes>(req, OnRes_SearchFriend_Valrinor);
        }
        else
        { 
			REQ_FRIEND_SEARCH req = new REQ_FRIEND_SEARCH();
			req.SearchText = searchText;
			yield return RsNetwork.Get.Request<RES_FRIEND_SEARCH>(req, Res_FriendSearch_Client);
        }
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private static eCommonResponse OnRes_SearchFriend_Valrinor(Ref_CmdResult cmdResult, SearchFriendRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
		}
		List<UserProfile> serchfriends = new List<UserProfile>();
        // Profiles are dropped if they are the local user, an existing friend, someone the user
        // blocked, or someone who blocked the user. Example: results [own id, a friend, a
        // stranger] leave only the stranger.
        foreach(var info in data.userProfiles)
        {
            if (RsNetwork.Get.UserID == info.playerId)
                continue;
            else if (CDFriend.Get.IsValrinorFriend(info.playerId))
                continue;
            else if (CDFriend.Get.IsBlockValrinorFriend(info.playerId))
                continue;
            else if (CDFriend.Get.IsBlockerValrinorFriend(info.playerId))
                continue;
			else
				serchfriends.Add(info);
        }
		// An empty filtered list shows the failure message quoting the search text. The empty list
		// is still passed to the window afterwards, so earlier results are replaced.
		if (serchfriends.Count <= 0)
		{
			// 검색결과가 0개 이면 메시지를...
			RsString.MsgBox(Ref_MessageBox.Friend_Search_Failed_Desc,null,CurrentSearchText);
		}
		// Unlike the client path, no layout refresh is called after setting the list.
		RsUIMode.WindowFriendAdd.SetSearchFriendList(serchfriends);

		return eCommonResponse.PassThrough;
    }

    public static eCommonResponse Res_FriendSearch_Client(Ref_CmdResult cmdResult, RES_FRIEND_SEARCH res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        
        RsUIMode.WindowFriendAdd.SetSearchFriendList(res.FindFriendInfos);
		// The client path refreshes the layout itself, with no tab and false. The Valrinor path
		// leaves the layout unchanged.
		RsUIMode.WindowFriendAdd.UpdateLayoutScrollView(eFriendAddTabType.None, false);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 차단 친구 목록 받아오기
    /// </summary>
    public static IEnumerator _Get_BlockFriend_List()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // The request carries no fields; the handler receives the block list as brief
            // profiles.
            GetBlockInfosReq req = new GetBlockInfosReq();
            yield return RsNetwork.Get.RequestValrinor<GetBlockInfosRes>(req, OnRes_GetBlockInfos_Valrinor);
        }
        else
        {
            REQ_BLOCKFRIEND_LIST req = new REQ_BLOCKFRIEND_LIST();
            yield return RsNetwork.Get.Request<RES_BLOCKFRIEND_LIST>(req, Res_BlockFriendList_Client);
        }
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private static eCommonResponse OnRes_GetBlockInfos_Valrinor(Ref_CmdResult cmdResult, GetBlockInfosRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The Valrinor path only sets the list on the block window, while the client path calls
        // ShowBlockFriendWindow with its list.
        RsUIMode.WindowBlockFriend.SetBlockFriendList(data.briefProfiles);
        return eCommonResponse.PassThrough;
    }
    
    public static eCommonResponse Res_BlockFriendList_Client(Ref_CmdResult cmdResult, RES_BLOCKFRIEND_LIST res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Client block info goes to ShowBlockFriendWindow instead of SetBlockFriendList.
        RsUIMode.WindowBlockFriend.ShowBlockFriendWindow(res.BlockFriendInfos);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 친구홈 방문 요청
    /// </summary>
	static bool VisitOpenGuestBook = false;
    public static IEnumerator _User_Visit(string VisitUserID, bool openGuestBook = false)
    {
        // The block check runs before the wait window opens, so a refused visit returns without
        // touching the window or sending a request.
        if (RsUtil.IsBlockOrBlocker(VisitUserID))
        {
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
            yield break;
        }
		// The flag is set only after the block check passes, so a refused visit leaves the
		// previous value in place.
		VisitOpenGuestBook = openGuestBook;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            VisitToOtherHomeReq req = new VisitToOtherHomeReq();
            req.targetUserId = VisitUserID;
            // The log entry depends on whether the player is already in a friend's home when
            // starting this visit.
            if (ObjectManager.instance.isFriendHome == true)
            {
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_visitAnotherFriendHome, VisitUserID);
            }
            else
            {
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_visitFriendHome, VisitUserID);
            }
            yield return RsNetwork.Get.RequestValrinor<VisitToOtherHomeRes>(req, Res_UserVisit_Valrinor);
        }
        else
        {
            REQ_VISIT_USER req = new REQ_VISIT_USER();
            req.VisitUserID = VisitUserID;
            yield return RsNetwork.Get.Request<RES_VISIT_USER>(req, Res_UserVisit_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    public static eCommonResponse Res_UserVisit_Valrinor(Ref_CmdResult cmdResult, VisitToOtherHomeRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Same checks as the client visit handler: LEAVED_PLAYER shows the cannot-visit message
        // and passes through instead of falling to NextExecute.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.FriendData.SetByDB(res); // A. 데이터 셋팅 먼저 한 후 화면 전환이 일어남
		
		// The current field is read from the friend data that SetByDB just filled, so this must
		// stay after that call.
		CDField currentField = RsGlobalUserMgr.Get.FriendData.Home.CurrentField;
		if (currentField != null)
		{
            List<RsTask_Base> listTask = new List<RsTask_Base>();
            // The field setup runs as a task inside the main loading window with a random tip,
            // while the client path asks for a priority tip. A null field skips loading entirely
            // and only logs and shows the message.
            listTask.Add(new RsTask_Enumerator(_Loading_UserVisit_Valrinor(res, currentField), 100, 0));
            RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random, null, listTask);
		}
		else
		{
			RsDebug.LogError(eRsDebug.Critical | eRsDebug.Network, "RsRequest._Loading_UserVisit_Valrinor [ currentField is null ]");
			RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
		}

        return eCommonResponse.PassThrough;
	}

    public static IEnumerator _Loading_UserVisit_Valrinor(VisitToOtherHomeRes res, CDField field)
    {
		// The UI mode is initialised to the friend home before the room-top window receives the
		// visit response.
		RsUIMode.Init(eRsUIMode.Friend_home);
		RsUIMode.WindowFriendRoomTop.UserVisit(res); // 위에 fieldId와 isFriendRoomVisit 셋팅이 되어있어야 함
		
		// 새로운 친구 홈으로 들어갔으니까 단백질 벌룬은 강제로 닫는다.
        RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.FRIENDHEART);

		// 버전에서 이미 필드가 있는 경우는 없으니까 필드 구축까지 필요..
        ObjectManager.instance.isFriendHome = true;
		// This differs from the client path: it adds CharIsFirstSet and DynamicIsFirstSet, because
		// the Valrinor path always builds the field from scratch.
		eRsSettingFieldOption FieldOption = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.UsePrevCoord | eRsSettingFieldOption.FriendVisit | eRsSettingFieldOption.DynamicIsFirstSet;
        // Field building and its environment are queued as tasks rather than run inline, and both
        // use the field passed in from the handler.
        RsTask.Get.AddTaskAtNext(new RsTask_SettingField(field, FieldOption));
		RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(field));
        
        // Casting to UnityEngine.Object uses Unity's overloaded equality, so a destroyed
        // ObjectManager also counts as null here.
        if ((UnityEngine.Object)ObjectManager.instance != (UnityEngine.Object)null)
        {
            ObjectManager.instance.CurrentViewMode = ViewModeType.NORMAL;
            RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
        }

		// 친구 집으로 이동하면 채팅을 초대에서 친구초대로 바꿔줘야 할듯.
		RsUIMode.WindowRequestMain.ChangeAnimObject();

		RsDebug.Log(eRsDebug.ByTed, "_Loading_UserVisit_Valrinor : VisitOpenGuestBook = {0}", VisitOpenGuestBook);
		// The guestbook opens only when the visit asked for it and RsUIMode.Begin succeeds. The
		// write task is queued with AddTaskAtLast, unlike the field tasks, which are queued with
		// AddTaskAtNext.
		if (VisitOpenGuestBook)
		{
			if(RsUIMode.Begin(eRsUIMode.Friend_Guestbook, RsUIMode.eOption.useWindowTask))
			{
				RsUIMode.WindowGuestBookMain.ChangeGuestBook(RsGlobalUserMgr.Get.FriendData.Profile.UserID);
				RsTask.Get.AddTaskAtLast(new RsTask_OpenFriendGuestbookWrite());
			}
		}
        yield return null;
    }

	/// <summary>
	/// Opens the guestbook write window for the visited friend, using the ID and nickname from
	/// FriendData, then waits until the end of the frame.
	/// </summary>
	static IEnumerator OpenGuestBookWrite()
	{
		RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName);
		yield return new WaitForEndOfFrame();
	}
	
    public static eCommonResponse Res_UserVisit_Client(Ref_CmdResult cmdResult, RES_VISIT_USER res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Unlike the Valrinor handler, the friend data is not set here; _Loading_UserVisit_Client
        // fills it inside the loading task.
        List<RsTask_Base> listTask = new List<RsTask_Base>();
        listTask.Add(new RsTask_Enumerator(_Loading_UserVisit_Client(res), 100, 0));
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Priority, null, listTask);

        return eCommonResponse.PassThrough;
    }

    public static IEnumerator _Loading_UserVisit_Client(RES_VISIT_USER res)
    {
        RsUIMode.Init(eRsUIMode.Friend_home);
        // Friend data and friend requests are set before the current field is read, because the
        // field comes from the home just stored.
        RsGlobalUserMgr.Get.FriendData.SetByDB(res.Profile, res.Char, res.Home, res.LevelInfo, res.Market);
        RsGlobalUserMgr.Get.FriendData.SetFriendRequest(res.VisitFriendInfo, res.FriendRequests);
        CDField field = RsGlobalUserMgr.Get.FriendData.Home.CurrentField;

        // 새로운 친구 홈으로 들어갔으니까 단백질 벌룬은 강제로 닫는다.
        RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.FRIENDHEART);

		// The friend-home flag and the room-top visit are set before the field tasks are queued.
		ObjectManager.instance.isFriendHome = true;
		RsUIMode.WindowFriendRoomTop.UserVisit(res);
		// This uses fewer options than the Valrinor path: there is no first-set for character or
		// dynamic objects.
		eRsSettingFieldOption FieldOption = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.UsePrevCoord | eRsSettingFieldOption.FriendVisit;
		RsTask.Get.AddTaskAtNext(new RsTask_SettingField(field, FieldOption));
		RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(field));
		if ((UnityEngine.Object)ObjectManager.instance != (UnityEngine.Object)null)
        {
            ObjectManager.instance.CurrentViewMode = ViewModeType.NORMAL;
            RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
        }
        yield return null;
    }

    /// <summary>
    /// 내 방 방문 히스토리 호출
    /// </summary>
    public static IEnumerator _GetMyRoomVisitHistory(int offset, int limit = 50)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        // On non-Valrinor networks no request is sent; only the wait window is toggled.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            GetVisitHistoryReq req = new GetVisitHistoryReq();
            // The player id is always the local user's own ID, so this reads the history of the
            // player's own room.
            req.playerId = RsNetwork.Get.UserID;
            req.offset = offset;
            req.limit = limit;
            yield return RsNetwork.Get.RequestValrinor<GetVisitHistoryRes>(req, OnRes_GetMyRoomVisitHistory_Valrinor);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// The history goes to the player's own profile window; the friend-room handler sends the same
    /// response type to WindowFriendProfile instead.
    /// </summary>
    private static eCommonResponse OnRes_GetMyRoomVisitHistory_Valrinor(Ref_CmdResult cmdResult, GetVisitHistoryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 설정된 프로필 오픈
        RsUIMode.WindowProfile.SetVisitFriendLayoutView(data.historys);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 친구 방 방문 히스토리 호출
    /// </summary>
    public static IEnumerator _GetFriendRoomVisitHistory(string playerId, int offset, int limit = 50)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            GetVisitHistoryReq req = new GetVisitHistoryReq();
            // The target room comes from the caller's playerId, and offset and limit page through
            // it (limit defaults to 50).
            req.playerId = playerId;
            req.offset = offset;
            req.limit = limit;
            yield return RsNetwork.Get.RequestValrinor<GetVisitHistoryRes>(req, OnRes_GetFriendRoomVisitHistory_Valrinor);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private static eCommonResponse OnRes_GetFriendRoomVisitHistory_Valrinor(Ref_CmdResult cmdResult, GetVisitHistoryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 설정된 프로필 오픈
        RsUIMode.WindowFriendProfile.SetVisitFriendLayoutView(data.historys);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 방문기록 보기 요청
    /// </summary>
    public static IEnumerator _GetVisitHistoryReq(int offest)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
			GetVisitHistoryReq req = new GetVisitHistoryReq();
			req.playerId = RsNetwork.Get.UserID;
			// The second assignment decides: limit is always 10, whatever the server constant
			// holds, and the offset stays at the request's default.
			req.limit = RsServerConstants.Get.TODAY_VISITOR_LOADING_COUNT;
			req.limit = 10;	// 10개 짜리 코드를 변경시, 태그 "T_SEEM_DAILY_10"을 참조하여 수정
            yield return RsNetwork.Get.RequestValrinor<GetVisitHistoryRes>(req, OnRes_GetVisitHistory_Valrinor);
		}
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private static eCommonResponse OnRes_GetVisitHistory_Valrinor(Ref_CmdResult cmdResult, GetVisitHistoryRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The history goes to the friend room-top window, not to a profile window.
        RsUIMode.WindowFriendRoomTop.Res_GetVisitHistory_Valrinor(data.historys);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 하트 보상 
    /// </summary>
    public static bool Do_Visiting_Heart(RsPlacementObject placementObject)
    {
        // Returns false when the object has no context data, when CDVisitInfo does not report its
        // unique key as acquirable, or when the heart balloon is missing. If the balloon panel
        // itself is null, that balloon check is skipped.
        CDFieldObject fieldObject = placementObject.contextData;
        if (fieldObject != null)
        {
            if (!CDVisitInfo.Get.IsAcquireObject(fieldObject.FieldObject_UniqueKey))
            {
                return false;
            }

            if(RsUIPanelFieldBalloon.Get != null)
            {
                RsUIFieldBalloonInfo info = RsUIPanelFieldBalloon.Get.GetBalloonInfo(Ref_BalloonIconType.FRIENDHEART, placementObject.contextData.FieldObject_ClientKey);
                if(info == null)
                {
                    return false;
                }

                RsUIPanelFieldBalloon.Get.CloseBalloon(info);
            }

			RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_getHeart);

            // The pickup runs as a coroutine, so true means it was started, not that the server
            // accepted it.
            RsTask.StartCoroutine(_HeartAcquire_One(placementObject, fieldObject.CurrentFarm, fieldObject.FieldObject_UniqueKey, 0));
            return true;
        }

        return false;
    }

    public static IEnumerator _HeartAcquire_One(RsPlacementObject placementObject, CDFarm cdFarm, long fieldObjectUniqueKey, long collectFarmUniqueKey)
    {
        // The farm is marked as harvest-started on the client before any request is sent.
        cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientStart;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        // Example: with a daily max of 5 and 4 hearts already taken, 4 + 1 = 5 reaches the max and
        // all heart balloons close. With 3 taken, 4 < 5 and only this object's balloon closes.
        if (CDVisitInfo.Get.GetAcquireObjectCount() + 1 >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND)
        {
            RsUIPanelFieldBalloon.Get.CloseBalloonAll(Ref_BalloonIconType.FRIENDHEART);
        }
        else
        {
            RsUIPanelFieldBalloon.Get.CloseBalloon(Ref_BalloonIconType.FRIENDHEART, placementObject.contextData.FieldObject_ClientKey);
        }
        // Cleared before the request, so the display played later starts empty for this pickup.
        DisplayResultInfo.Clear();
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            HarvestHeartReq req = new HarvestHeartReq();
            // Both protocols send the visited owner's ID from CDVisitInfo together with the field
            // object's unique key.
            req.ownerId = CDVisitInfo.Get.UserID;
            req.fieldObjectId = fieldObjectUniqueKey;
            yield return RsNetwork.Get.RequestValrinor<HarvestHeartRes>(req, Res_Friend_HeartAcquire_Valrinor);
        }
        else
        {
            REQ_VISIT_HEART_ACQUIRE req = new REQ_VISIT_HEART_ACQUIRE();
            req.FriendID = CDVisitInfo.Get.UserID;
            req.FieldObject_UniqueKey = fieldObjectUniqueKey;
            yield return RsNetwork.Get.Request<RES_VISIT_HEART_ACQUIRE>(req, Res_Friend_HeartAcquire_Client);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);

		// The pick animation starts only after the request has been answered and the wait window
		// closed.
		placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Select, true, RsSkelAnimControl.ePlayType.AutoSetting);
		float duration = placementObject.GetAniDuration(eRsPlacementAnimState.Char_Farming_Select);
		duration = 0.8f; //대기시간을 강제로 설정한다..
		// With the duration fixed at 0.8 seconds, this check always passes and the wait always
		// runs.
		if (duration > 0)
		{
			yield return new WaitForSeconds(duration);
		}
		// The result display plays at the object's grid center after the animation wait.
		DisplayResultInfo.Play(true, placementObject.GridCenterPosition);
		
		yield return null;
    }
}
