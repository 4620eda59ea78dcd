using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

/// <summary>
/// Binds this window to the CDRequestInfo context. Shows one user, friend or NPC request, with its
/// actions and reward animations.
/// </summary>
[ContextLinkAttribute(typeof(CDRequestInfo))]
public class RsUIWindowRequestInfo : RsUIWindow
{
    #region 대응 함수
    public delegate bool _OnButtonAccept(eRequestType RequestType);
    public delegate bool _OnButtonGiveUp(eRequestType RequestType);
    private _OnButtonAccept onButtonAccept = null;
    private _OnButtonGiveUp onButtonGiveUp = null;
    #endregion

    #region 멤버 변수
    public RsObjectHandler m_CharacterObjectHandler = null;
    public RsObjectHandler m_ItemObjectHandler = null;
    public RsUIBaseItemSlotInfo m_BaseItemInfo = null;
    public UILabel m_ItemCountLabel = null;

    public RsUIChildWidgetAlign m_RewardAlign = null;
    public UIWidget[] m_NpcRewardWidgets = null;
    public UILabel[] m_NpcRewardLabels = null;
    public RsObjectHandler[] m_RewardItemObjectHandler = null;
    public UISprite[] m_RewardItemSprite = null;
    public UISprite[] m_RewardItemSkinColorBGLayerA = null;
    public UISprite[] m_RewardItemSkinColorBGLayerB = null;

    public RsUITweenAnimPlayer m_NpcDialogue = null;
    public RsUITweenAnimPlayer m_ReplyNpcDialogue = null;

    public RsUIUrlImageLoader m_UrlLoader = null;
    public UISprite m_DefaultProfileSprite = null;
    #endregion

    #region 프로퍼티
    /// <summary>
    /// An empty string means no user request is loaded.
    /// </summary>
    public string RequestId_Valrinor
    {
        get
        {
            if (m_CurrentRequestItem != null && m_CurrentRequestItem.UserRequest != null)
            {
                return m_CurrentRequestItem.UserRequest.id;
            }
            else
            {
                return string.Empty;
            }
        }
    }
    #endregion

    #region 기본 동작
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        //대화를 먼저 띄운 후 보상을 등장 시킨다.
        SetNpcRewardShowAfter();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // The cached friend and NPC data is dropped only when the Request mode is no longer open.
        // Staying in Request mode keeps it so the window can be reshown.
        if (false == RsUtil.IsExistModeNow(eRsUIMode.Request))
        {
            m_FriendData = null;
            m_NpcData = null;
        }
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        //전체 동작이 끝났지만 아래 것 중 몇 개가 Stop되어 있어서.. 일단 여기서 다시 실행한다.

        //보유 수량 결과값을 재 갱신한다.
        if (m_ItemCountLabel != null)
        {
            m_ItemCountLabel.UpdateAnchors();
        }
    }

    /// <summary>
    /// TweenAnimation등에 관계없이 강제 창 닫기
    /// </summary>
    public void CloseWindowForce()
    {
        // CloseWindow is required here because it triggers the hide tween.
        CloseWindow();//이 함수로 불러주는 OnTweenPlayHideAction(true); 반드시 필요
    }

    /// <summary>
    /// Idle은 열림 효과 정보 재설정 없이 창만 다시 연다.(강제 선택 호출 2자)
    /// </summary>
    public void ShowWindowForce()
    {
        ShowWindow();//이 함수로 불러주는 OnTweenPlayShowAction(true) 반드시 필요
        // The update event is raised after ShowWindow so bound widgets refresh with the window
        // open.
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// NPC rewards are filled only after the show, so the dialogue appears before the rewards.
    /// </summary>
    private void SetNpcRewardShowAfter()
    {
        if (RequestType == eRequestType.Npc)
        {
            //대화에서 0초 후(OnTweenPlayShowAction에서 반드시 0초 후로 실행) 보상 UI 재등장 시켜준다.
            //그때 쓰이는 정보다.
            if (m_NpcData != null)
            {
                SetNpcReward(m_NpcData);
            }
            else
            {
                RsDebug.LogError("RsUIWindowRequestInfo.OnShowActionFinish() RsUILayoutRequestNpcSlot.RequestNpcSlotData is Null!");
            }
        }
    }
    #endregion

    #region 외부 호출 함수
    /// <summary>
    /// Request Type : User
    /// </summary>
    /// <param name="UserData"></param>
    public void SetRequestInfoByUser(RsUILayoutRequestUserSlot.RequestUserSlotData UserData)
    {
        #region 초기화/변수 셋팅
        //창을 닫아준다. 닫혀 있어야 한다.
        CloseWindow();//이 함수로 불러주는 OnTweenPlayHideAction(true); 반드시 필요

        //내용을 초기화 해준다.
        RequestType = eRequestType.Me;

        m_FriendData = null;
        m_NpcData = null;

        //제한 시간 표시 갱신을 위해 유지시킨다.
        m_CurrentUserData = UserData;

        //현재 요청 정보를 넣어준다.
        m_CurrentRequestItem = UserData.cdRequestItem;

        //아이템 정보의 셋팅은 별도로 해준다.
        SetItemInfo(UserData);

        //수량 표시(유저 요청은 Slot정보의 표시)
        if (m_ItemCountLabel != null)
        {
            string Value1 = string.Format("{0}{1}[-]", "[ad8b81FF]", UserData.cdRequestItem.ItemCount.ToString());
            RsUtil.SetLabelText(m_ItemCountLabel, Value1);
            m_ItemCountLabel.UpdateAnchors();
        }

        //필요 정보를 채워준다.(RequestType의 결정과 필요 정보 셋팅은 항상 일치해야 한다.)
        CDRequestInfo.Get.SetRequestInfoByUser(UserData);

        //캐릭터 정보 설정
        if (m_CharacterObjectHandler != null)
        {
            m_CharacterObjectHandler.DisplayType = RsObjectHandler.eDisplay.MyChar;
            m_CharacterObjectHandler.InitCharObject();
        }

        //함수 연결
        onButtonAccept = new _OnButtonAccept(RequestReceive);//보상 지급과 결과값 표시 요청
        onButtonGiveUp = new _OnButtonGiveUp(RequestCancel);

        //Context 연결 및 갱신 요청
        SetContext(CDRequestInfo.Get);
        #endregion

        NotUseDialogue();

        //창을 연다.
        ShowWindow();//이 함수로 불러주는 OnTweenPlayShowAction(true) 반드시 필요
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Refreshes the held count and the context after the inventory changes. For a user request
    /// neither data field is set, so only the update event fires.
    /// </summary>
    public void UpdateUIByItemChange()
    {
        if (m_FriendData != null)
        {
            SetItemCountInfo(m_FriendData.cdRequestItem.ItemId, m_FriendData.cdRequestItem.ItemCount);
            CDRequestInfo.Get.SetRequestInfoByFriend(m_FriendData);
        }
        else if (m_NpcData != null)
        {
            SetItemCountInfo(m_NpcData.cdRequestItem.ItemId, m_NpcData.cdRequestItem.ItemCount);
            CDRequestInfo.Get.SetRequestInfoByNpc(m_NpcData);
        }

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Request Type : Friend
    /// </summary>
    /// <param name="FriendData"></param>
    public void SetRequestInfoByFriend(RsUILayoutRequestFriendSlot.RequestFriendSlotData FriendData, UserProfile userProfile = null, List<UserDressroomItem> equipedDressroomItems = null)
    {
        #region 초기화/변수 셋팅
        //창을 닫아준다. 닫혀 있어야 한다.
        CloseWindow();//이 함수로 불러주는 OnTweenPlayHideAction(true); 반드시 필요

        //내용을 초기화 해준다.
        RequestType = eRequestType.Friend;

        // Only one of m_FriendData and m_NpcData is non-null at a time. UpdateUIByItemChange
        // checks friend first and then NPC.
        m_FriendData = FriendData;
        m_NpcData = null;

        //현재 요청 정보를 넣어준다.
        m_CurrentRequestItem = FriendData.cdRequestItem;

        //아이템 정보의 셋팅은 별도로 해준다.
        SetItemInfo(FriendData);

        //수량 표시(지인/NPC 요청은 인벤토리 보유 수량)
        SetItemCountInfo(FriendData.cdRequestItem.ItemId, FriendData.cdRequestItem.ItemCount);

        //필요 정보를 채워준다.(RequestType의 결정과 필요 정보 셋팅은 항상 일치해야 한다.)
        CDRequestInfo.Get.SetRequestInfoByFriend(FriendData);

        //캐릭터 정보 설정
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsUtil.SetProfileImage(userProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true);
            if (m_CharacterObjectHandler != null)
            {
                RsUtil.SetFriendChar(m_CharacterObjectHandler, userProfile, equipedDressroomItems);
            }
        }
        else
        {
            RsUtil.SetProfileImage(FriendData.cdRequestItem.friendInfo, m_UrlLoader, m_DefaultProfileSprite);
            if (m_CharacterObjectHandler != null)
            {
                RsUtil.SetFriendChar(m_CharacterObjectHandler, FriendData.cdRequestItem.friendInfo.FriendChar);
            }
        }

        //함수 연결
        onButtonAccept = new _OnButtonAccept(RequestAccept);//보상 지급과 결과값 표시 요청
        onButtonGiveUp = new _OnButtonGiveUp(RequestGiveUp);

        //Context 연결 및 갱신 요청
        SetContext(CDRequestInfo.Get);
        #endregion

        NotUseDialogue();

        //창을 연다.
        ShowWindow();//이 함수로 불러주는 OnTweenPlayShowAction(true) 반드시 필요
        EventExecuteUpdateInfo();
    }

    public void OnButton_ShowFriendProfile()
    {
        #region 튜토리얼 처리
        // Blocked while in a friend's home.
        if (ObjectManager.instance.isFriendHome)
        {
            return;
        }
        #endregion

        if (m_CurrentRequestItem == null)
        {
            RsDebug.LogError("OnButton_ShowFriendProfile() CDRequestItem is Null!");
        }
        else
        {
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                RsTask.Get.Request(RsRequest._GetUserProfile(m_CurrentRequestItem.valrinorFriendInfo.briefProfile.playerId, m_CurrentRequestItem.valrinorFriendInfo.briefProfile.nickname));
            }
            else
            {
                RsUIMode.WindowFriendProfile.ShowFriendProfileWindow(m_CurrentRequestItem.friendInfo);
            }
        }
    }

    /// <summary>
    /// Request Type : Npc
    /// </summary>
    /// <param name="NpcData"></param>
    public void SetRequestInfoByNpc(RsUILayoutRequestNpcSlot.RequestNpcSlotData NpcData)
    {
        #region 초기화/변수 셋팅
        //창을 닫아준다. 닫혀 있어야 한다.
        CloseWindow();//이 함수로 불러주는 OnTweenPlayHideAction(true); 반드시 필요

        //내용을 초기화 해준다.
        RequestType = eRequestType.Npc;

        m_CurrentRequestItem = NpcData.cdRequestItem;

        m_NpcData = NpcData;
        m_FriendData = null;

        //아이템 정보의 셋팅은 별도로 해준다.
        SetItemInfo(NpcData);

        //수량 표시(지인/NPC 요청은 인벤토리 보유 수량)
        SetItemCountInfo(NpcData.cdRequestItem.ItemId, NpcData.cdRequestItem.ItemCount);

        //필요 정보를 채워준다.(RequestType의 결정과 필요 정보 셋팅은 항상 일치해야 한다.)
        CDRequestInfo.Get.SetRequestInfoByNpc(NpcData);

        // When the window is already open, rewards are filled now. Otherwise OnShowAfter fills
        // them through SetNpcRewardShowAfter once the window has opened.
        if (IsShowState == true)//열려 있는 중이다
        {
            SetNpcReward(NpcData);
        }

        // Npc Object : NpcData.CharacterSceneOptionData
        if (m_CharacterObjectHandler != null)
        {
            m_CharacterObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
            RsUILayoutRequestNpcSlot.SetNpcCharacter(m_CharacterObjectHandler, NpcData, null);
        }

        //함수 연결
        onButtonAccept = new _OnButtonAccept(RequestAccept);
        onButtonGiveUp = new _OnButtonGiveUp(RequestGiveUp);

        //Context 연결 및 갱신 요청
        SetContext(CDRequestInfo.Get);

        // The NPC line is turned on first, then the 2 second swap to the reply dialogue is
        // scheduled.
        if (m_NpcDialogue != null)
        {
            m_NpcDialogue.SelfEnable();
            OnButton_NpcDialogueSelfDisable();
        }
        #endregion

        //창을 연다.
        ShowWindow();//이 함수로 불러주는 OnTweenPlayShowAction(true) 반드시 필요
        EventExecuteUpdateInfo();
    }

    public void OnButton_NpcDialogueSelfDisable()
    {
        if (m_ReplyNpcDialogue != null)
        {
            m_ReplyNpcDialogue.SelfDisable();
        }

        // Cancelling before Invoke restarts the 2 second timer instead of stacking a second call.
        // Without it, a second click could hide a newer dialogue early.
        CancelInvoke("NpcDialogueSelfDisable");
        Invoke("NpcDialogueSelfDisable", 2.0f);
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Runs 2 seconds after OnButton_NpcDialogueSelfDisable. It swaps the NPC line for the reply
    /// dialogue.
    /// </summary>
    private void NpcDialogueSelfDisable()
    {
        if (m_NpcDialogue != null)
        {
            m_NpcDialogue.SelfDisable();
        }

        if (m_ReplyNpcDialogue != null)
        {
            m_ReplyNpcDialogue.SelfEnable();
        }
    }

    /// <summary>
    /// Used for user and friend requests. It also cancels a pending dialogue swap left by an NPC
    /// request that was shown earlier in the same window.
    /// </summary>
    private void NotUseDialogue()
    {
        //대화 관련 정보를 스킵 시킨다.
        CancelInvoke("NpcDialogueSelfDisable");

        if (m_NpcDialogue != null)
        {
            m_NpcDialogue.SelfDisable();
        }

        if (m_ReplyNpcDialogue != null)
        {
            m_ReplyNpcDialogue.SelfDisable();
        }
    }

    /// <summary>
    /// 보상 정보(Key:Data)를 UI에 출력
    /// </summary>
    /// <param name="NpcData"></param>
    private void SetNpcReward(RsUILayoutRequestNpcSlot.RequestNpcSlotData NpcData)
    {
        //이전 리워드 정보를 지운다.
        foreach (UIWidget CWidget in m_NpcRewardWidgets)
        {
            RsUtil.SetActive(CWidget, false);
        }

        #region 렙 보상
        RsUILayoutRequestNpcSlot.SetRewardByType(NpcData.RequestData.RewType1, NpcData.RequestData.RewStatusValue1, NpcData.RequestData.RewItemId1, NpcData.RequestData.RewItemCnt1, NpcData.RequestData.RewGfValue1,
            m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite, m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB);
        #endregion

        #region 골드 보상
        RsUILayoutRequestNpcSlot.SetRewardByType(NpcData.RequestData.RewType2, NpcData.RequestData.RewStatusValue2, NpcData.RequestData.RewItemId2, NpcData.RequestData.RewItemCnt2, NpcData.RequestData.RewGfValue2,
            m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite, m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB);
        #endregion

        #region 아이템 보상
        RsUILayoutRequestNpcSlot.SetRewardByType(NpcData.RequestData.RewType3, NpcData.RequestData.RewStatusValue3, NpcData.RequestData.RewItemId3, NpcData.RequestData.RewItemCnt3, NpcData.RequestData.RewGfValue3,
            m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite, m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB);
        #endregion

        //앵커 변경 효과를 위한 재갱신 처리
        foreach (UIWidget CWidget in m_NpcRewardWidgets)
        {
            if (RsUtil.GetActive(CWidget) == true)
            {
                CWidget.UpdateAnchors();
            }
        }

        //열리고 있는 상태가 아닌데 보상 화면이 나오는 상황이 발생했다.
        //원래는 이런 상황이 발생할 순 없으나.. 혹시나 하는 잠재 버그 방지를 위해 처리함.
        if (IsShowWindow == false)
        {
            OnTweenPlayShowAction(true);//이 함수 실행중에 Windows음소거 상태 문제가 발생하므로 이 시점 처리 권장.
            EventExecuteUpdateInfo();
        }

        //보상 적용
        if (m_RewardAlign != null)
        {
            m_RewardAlign.ReAlign();
        }

        // Must come after ReAlign. It undoes the temporary show above, because IsShowWindow was
        // still false there.
        if (IsShowWindow == false)
        {
            OnTweenPlayHideAction(true);//이 함수 실행중에 Windows음소거 상태 문제가 발생하므로 이 시점 처리 권장.
        }
    }

    public void SetItemCountInfo(int ItemId, int ItemCount)
    {
        #region 수량 표시
        if (m_ItemCountLabel != null)
        {
            // The count text is coloured with one of three colour tags depending on how the held
            // amount compares to ItemCount.
            string Value2 = RsGlobalUserMgr.Get.MyData.GetItemCountTextApplyColor(ItemId, ItemCount, "[6c9231FF]", "[d46a64FF]", "[ad8b81FF]", true, true);
            RsUtil.SetLabelText(m_ItemCountLabel, Value2);
            m_ItemCountLabel.UpdateAnchors();

            //Child 형태 라벨(내부에 Background 라벨 존재)
            UIWidget[] CWidgets = m_ItemCountLabel.GetComponentsInChildren<UIWidget>();//GC발생..
            foreach (UIWidget CWidget in CWidgets)
            {
                CWidget.UpdateAnchors();
            }
        }
        #endregion
    }

    //(외부 요청) 아이템 정보를 UI에 출력
    public void SetItemInfo(RsUILayoutRequestBaseSlot.RequestSlotData Data)
    {
        #region 셋팅
        // ItemId 0 or a missing request item leaves the slot showing whatever it showed before.
        if (m_BaseItemInfo != null && Data.cdRequestItem != null && Data.cdRequestItem.ItemId != 0)
        {
            //Slot의 기본 정보 셋팅(정보를 셋팅한 후 아이템 오브젝트 비주얼을 결정해줘야 아이콘 타입을 결정할 수 있다.)
            m_BaseItemInfo.SetItemSlot(Data.ItemData, 1);

            bool IsSuccess = false;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
            {
                RsUtil.SetTk2dSprite(m_ItemObjectHandler,Data.ItemData , m_BaseItemInfo.m_ItemIconSprite, out IsSuccess);
            }
        }
        #endregion
    }

    public void OnButton_Share()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Request(Ref_GameFeed.REQUEST, m_CurrentRequestItem);
    }

    public void OnButton_Share_Disable()
    {
        RsString.MsgBox(Ref_MessageBox.Request_Gamefeed_Faliled);
    }

    public void UpdateByShareTimeLine()
    {
        if (m_CurrentUserData != null && m_CurrentUserData.cdRequestItem != null && m_CurrentUserData.cdRequestItem.UserRequest != null)
        {
            // Share time is stored as a Unix timestamp taken from the game's UTC clock. The share
            // button and the main request list are updated from that same value.
            m_CurrentUserData.cdRequestItem.UserRequest.shareTime = RsUtil.DateTimeToUnixTimeStamp(RsTimeSystem.UtcNow);
            CDRequestInfo.Get.SetShareButton(m_CurrentUserData.cdRequestItem.UserRequest.shareTime);
            RsUIMode.WindowRequestMain.ChangeShareTime(m_CurrentUserData);

            EventExecuteUpdateInfo();
        }
    }

    public void OnButton_RequestReceive()
    {
        if (onButtonAccept != null)
        {
            // The argument is ignored by both accept handlers. eRequestType.None is passed only to
            // satisfy the delegate.
            onButtonAccept(eRequestType.None);
        }
        else
        {
            RsDebug.LogError("RsUIWindowRequestInfo _OnButtonAccept is Not Setting!");
        }
    }

    /// <summary>
    /// RequestType : Friend, Npc
    /// 지인
    /// NPC 요청 보상
    /// </summary>
    public void OnButton_RequestAccept()
    {
        if (onButtonAccept != null)
        {
            onButtonAccept(eRequestType.None);
        }
        else
        {
            RsDebug.LogError("RsUIWindowRequestInfo _OnButtonAccept is Not Setting!");
        }
    }

    /// <summary>
    /// RequestType : Friend, Npc, User
    /// </summary>
    public void OnButton_RequestGiveUp()
    {
        if (onButtonGiveUp != null)
        {
            onButtonGiveUp(RequestType);
        }
        else
        {
            RsDebug.LogError("RsUIWindowRequestInfo _OnButtonGiveUp is Not Setting!");
        }
    }
    #endregion

    #region 내부 호출 코드
    #region 기본 값 획득
    private eRequestType RequestType;
    private CDRequestItem m_CurrentRequestItem = null;
    private RsUILayoutRequestFriendSlot.RequestFriendSlotData m_FriendData = null;
    private RsUILayoutRequestNpcSlot.RequestNpcSlotData m_NpcData = null;
    private RsUILayoutRequestUserSlot.RequestUserSlotData m_CurrentUserData = null;
    public ResLevelUpInfo _resLevelUpInfo_Client = null;
    public List<LevelUpInfo> _resLevelUpInfo_Valrinor = null;
    #endregion

    #region 내부 호출
    /// <summary>
    /// 받기/주기 버튼에 대한 연결 함수 >> true : 창 닫기/false : 창 닫지 않기
    /// </summary>
    /// <returns></returns>
    private bool RequestReceive(eRequestType RequestType)
    {
        if (m_CurrentRequestItem == null)
        {
            RsDebug.LogError("OnButton_RequestReceive() CDRequestItem is Null!");
            return false;
        }
        else
        {
            //서버에는 현재 funcType과 userRequest의 id값을 보낸다.
            RsTask.Get.Request(RsRequest._Receive_Request(m_CurrentRequestItem.RequestType, m_CurrentRequestItem.UniqueKey));
        }

        return true;
    }

    /// <summary>
    /// 받기/주기 버튼에 대한 연결 함수 >> true : 창 닫기/false : 창 닫지 않기
    /// </summary>
    /// <returns></returns>
    private bool RequestAccept(eRequestType RequestType)
    {
        if (m_CurrentRequestItem == null)
        {
            RsDebug.LogError("OnButton_RequestAccept.NpcRequestAccept() CDRequestItem is Null!");
            return false;
        }
        else
        {
            // Valrinor accept sends string and numeric ids. A missing user request sends an empty
            // string and a missing NPC request sends 0. Other network kinds send UniqueKey.
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                string id = m_CurrentRequestItem.UserRequest != null ? m_CurrentRequestItem.UserRequest.id : string.Empty;
                long npcId = m_CurrentRequestItem.NpcRequest != null ? m_CurrentRequestItem.NpcRequest.id : 0;
                string requester = m_CurrentRequestItem.UserRequest != null ? m_CurrentRequestItem.UserRequest.requester : string.Empty;
                RsTask.Get.Request(RsRequest._Accept_ValrinorRequest(m_CurrentRequestItem.RequestType, id, npcId, requester));
            }
            else
            {
                RsTask.Get.Request(RsRequest._Accept_Request(m_CurrentRequestItem.RequestType, m_CurrentRequestItem.UniqueKey));
            }
        }
        return true;
    }

    /// <summary>
    /// 받기/주기 버튼에 대한 연결 함수 >> true : 창 닫기/false : 창 닫지 않기
    /// </summary>
    /// <returns></returns>
    private bool RequestCancel(eRequestType RequestType)
    {
        // Price type row 0 is fixed. Its name is shown as the currency of the cancel commission.
        DBC_PriceType dbc = DBC_PriceType.GetData(0);//이 값은 현재 고정이므로 바꾸려면 여기서 바꾼다.
        if (dbc == null)
        {
            RsDebug.LogError("RsUIWindowRequestInfo.RequestCancel() DBC_PriceType.GetData({0}) is Null!", Ref_PriceType.GOLD);
            return false;
        }

        // The cancel is only confirmed through the message box. The server call happens in
        // Res_Request_Cancel on OK.
        if (m_CurrentRequestItem == null)
        {
            RsDebug.LogError("OnButton_RequestAccept.NpcRequestAccept() CDRequestItem is Null!");
            return false;
        }
        else
        {
            RsString.MsgBox(Ref_MessageBox.Request_Cancel_Ask, Res_Request_Cancel, m_CurrentRequestItem.CommissionValue, dbc.Name);
        }
        return true;
    }

    /// <summary>
    /// 받기/주기 버튼에 대한 연결 함수 >> true : 창 닫기/false : 창 닫지 않기
    /// </summary>
    /// <returns></returns>
    private bool RequestGiveUp(eRequestType RequestType)
    {
        RsString.MsgBox(Ref_MessageBox.Request_GiveUp_Ask, Res_Request_Cancel);
        return true;
    }

    /// <summary>
    /// Only OK sends the give-up request. Any other result does nothing, and the window stays open
    /// either way.
    /// </summary>
    private void Res_Request_Cancel(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        switch (result)
        {
            case Type_MessageBoxResult.Result_OK:
                {
                    if (m_CurrentRequestItem == null)
                    {
                        RsDebug.LogError("OnButton_RequestAccept.NpcRequestAccept() CDRequestItem is Null!");
                    }
                    else
                    {
                        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                        {
                            string id = m_CurrentRequestItem.UserRequest != null ? m_CurrentRequestItem.UserRequest.id : string.Empty;
                            long npcId = m_CurrentRequestItem.NpcRequest != null ? m_CurrentRequestItem.NpcRequest.id : 0;
                            RsTask.Get.Request(RsRequest._GiveUp_ValrinorRequest(m_CurrentRequestItem.RequestType, id, npcId));
                        }
                        else
                        {
                            RsTask.Get.Request(RsRequest._GiveUp_Request(m_CurrentRequestItem.RequestType, m_CurrentRequestItem.UniqueKey));
                        }
                    }

                    //닫지 않는다.
                }
                break;
        }
    }
    #endregion

    #region 지니 의뢰 완료 프로세스
    public void AfterValrinorNpcAcceptProcess(int RequestDataId, bool IsAddPost = false)
    {
        StartCoroutine(_AfterValrinorNpcAcceptProcess(RequestDataId, IsAddPost));
    }

    public IEnumerator _AfterValrinorNpcAcceptProcess(int RequestDataId, bool IsAddPost)
    {
        // Input is locked for the whole reward animation. Every path below must reach the unlock,
        // so no early exit may be added between lock and unlock.
        RsUIGlobalCommon.Get.GlobalInputLock("RequestAccept", true);

        //Max이면서 보상을 까는 경우는 강제로 Mail 보상 얻기로 전환 시켰다.
        if (RequestDataId != 0)
        {
            DBC_RequestData dbcRequestData = DBC_RequestData.GetData(RequestDataId);
            if (dbcRequestData != null)
            {
                ShowNpcReward(dbcRequestData);//보상을 보여주는 애니가 있다.

                if (m_CharacterObjectHandler != null)
                {
                    m_CharacterObjectHandler.SettingStartAnimInfo(dbcRequestData.ThankAnimName);
                }

                // The thank line is written into the context before the dialogue is enabled, so
                // the dialogue shows the new text.
                CDRequestInfo.Get.NpcScript = RsString.GetWithFormat(this, dbcRequestData.NpcThankScript, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                if (m_NpcDialogue != null)
                {
                    m_NpcDialogue.SelfEnable();
                    OnButton_NpcDialogueSelfDisable();
                }
            }

            yield return new WaitForSeconds(2.0f);
        }

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();

        RsUIGlobalCommon.Get.GlobalInputLock("RequestAccept", false);

        // The level-up window and the mailbox notice open only after the input unlock, so the
        // player can dismiss them.
        if (_resLevelUpInfo_Valrinor != null)
        {
            CDLevelUpResult.Get.ShowWindowByRequestAccept_Valrinor(_resLevelUpInfo_Valrinor);
        }

        if (IsAddPost == true)
        {
            //우편함으로 보상이 이동됨을 알려준다.
            RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox);
        }

        yield return null;
    }
    #endregion

    #region 지니 지인 카드 완료 프로세스
    /// <summary>
    /// 지니 지인 카드 완료 프로세스
    /// </summary>
    /// <param name="completeRequest"></param>
    public void AfterValrinorFriendAcceptProcess(UserPlayerRequest completeRequest)
    {
        StartCoroutine(_AfterValrinorFriendAcceptProcess(completeRequest));
    }

    /// <summary>
    /// 지니 지인 카드 완료 프로세스
    /// </summary>
    /// <param name="completeRequest"></param>
    public IEnumerator _AfterValrinorFriendAcceptProcess(UserPlayerRequest completeRequest)
    {
        RsUIGlobalCommon.Get.GlobalInputLock("RequestAccept", true);

        if (completeRequest != null)
        {
            // Server values are long and are cast to int for the animation. Values above
            // int.MaxValue would wrap.
            ShowFriendReward((int)completeRequest.unitPrice, (int)completeRequest.itemId, (int)completeRequest.itemCount);//보상을 보여주는 애니가 있다.
        }

        // Called here as well as inside ShowFriendReward, so it also runs when completeRequest is
        // null.
        CDHudDisplay.SettingEnd();

        if (m_CharacterObjectHandler != null)
        {
            m_CharacterObjectHandler.SettingStartAnimInfo("happy01");
        }


        yield return new WaitForSeconds(1.0f);

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();

        RsUIGlobalCommon.Get.GlobalInputLock("RequestAccept", false);

        if (_resLevelUpInfo_Valrinor != null)
        {
            CDLevelUpResult.Get.ShowWindowByRequestAccept_Valrinor(_resLevelUpInfo_Valrinor);
        }

        yield return null;
    }
    #endregion

    #region 일반 의뢰 완료 프로세스
    public void AfterAcceptProcess(int RequestDataId, bool IsAddPost)
    {
        StartCoroutine(_AfterAcceptProcess(RequestDataId, IsAddPost));
    }

    /// <summary>
    /// AcceptProcessByDelay처럼 딜레이와 기타 정보 요청 형태를 고려한 구성
    /// </summary>
    /// <returns></returns>
    public IEnumerator _AfterAcceptProcess(int RequestDataId, bool IsAddPost)
    {
        RsUIGlobalCommon.Get.GlobalInputLock("RequestAccept", true);

        //Max이면서 보상을 까는 경우는 강제로 Mail 보상 얻기로 전환 시켰다.
        if (RequestDataId != 0)
        {
            DBC_RequestData dbcRequestData = DBC_RequestData.GetData(RequestDataId);
            if (dbcRequestData != null)
            {
                ShowNpcReward(dbcRequestData);//보상을 보여주는 애니가 있다.

                if (m_CharacterObjectHandler != null)
                {
                    m_CharacterObjectHandler.SettingStartAnimInfo(dbcRequestData.ThankAnimName);
                }

                CDRequestInfo.Get.NpcScript = RsString.GetWithFormat(this, dbcRequestData.NpcThankScript, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                if (m_NpcDialogue != null)
                {
                    m_NpcDialogue.SelfEnable();
                    OnButton_NpcDialogueSelfDisable();
                }
            }

            yield return new WaitForSeconds(2.0f);
        }
        else
        {
            if (m_CharacterObjectHandler != null)
            {
                m_CharacterObjectHandler.SettingStartAnimInfo("happy01");
            }

            yield return new WaitForSeconds(1.0f);
        }

        RsUIMode.WindowRequestMain.UpdateByRequestAccept();

        RsUIGlobalCommon.Get.GlobalInputLock("RequestAccept", false);

        // The client result is shown only when it reports a level-up. The Valrinor paths show it
        // whenever the list is non-null.
        if (_resLevelUpInfo_Client != null && _resLevelUpInfo_Client.IsLevelUp == true)
        {
            CDLevelUpResult.Get.ShowWindowByRequestAccept_Client(_resLevelUpInfo_Client);
        }

        if (IsAddPost == true)
        {
            //우편함으로 보상이 이동됨을 알려준다.
            RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox);
        }

        yield return null;
    }
    #endregion

    public void OnButton_ShowGetItemInfo()
    {
        #region 튜토리얼 처리
        if (ObjectManager.instance.isFriendHome)
        {
            return;
        }
        #endregion

        if (m_CurrentRequestItem != null)
        {
            RsUIMode.WindowItemInfo.ShowItemInfo(m_CurrentRequestItem.ItemId, eItemState.IsGetItem, false);
        }
    }
    #endregion

    #region 지인 보상 연출
    private void ShowFriendReward(int price, int requestItemId, int requestItemValue)
    {
        #region 방어 코드
        // The reward panel manager may not exist. In that case the animations and the quest item
        // deduction are skipped.
        if (null == RsUIPanelResultObjMgr.Get)
        {//제거되거나 발생되지 않았음.
            return;
        }
        #endregion

        #region 골드 보상
        int createIndex = 0;
        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, price, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref createIndex, false, GetRewardPosition(Ref_RewardType.GOLD));
        #endregion

        #region 퀘스트 차감
        if (m_BaseItemInfo != null)
        {
            // The requested item is animated out of the wanted-item slot.
            RsUIPanelResultObjMgr.Get.QuestItemMinus(requestItemId, requestItemValue, m_BaseItemInfo.transform.position);
        }
        #endregion

        //애니를 위한 셋팅 변수가 되돌려지지 않도록 한다.
        CDHudDisplay.SettingEnd();
    }
    #endregion

    #region NPC 보상 연출
    private void ShowNpcReward(DBC_RequestData dbcRequestData)
    {
        #region 방어 코드
        if (null == RsUIPanelResultObjMgr.Get)
        {//제거되거나 발생되지 않았음.
            return;
        }
        #endregion

        #region 보상 종류에 따른 연출
        int createIndex = 0;
        // The reward rows share one createIndex by ref, so the creation order of the reward
        // objects follows row order 1, 2, 3. The first argument picks the item slot only for ITEM
        // rewards.
        ShowNpcRewardByType(0, ref createIndex, dbcRequestData.RewType1, dbcRequestData.RewStatusValue1, dbcRequestData.RewItemId1, dbcRequestData.RewItemCnt1, dbcRequestData.RewGfValue1);
        ShowNpcRewardByType(1, ref createIndex, dbcRequestData.RewType2, dbcRequestData.RewStatusValue2, dbcRequestData.RewItemId2, dbcRequestData.RewItemCnt2, dbcRequestData.RewGfValue2);
        ShowNpcRewardByType(2, ref createIndex, dbcRequestData.RewType3, dbcRequestData.RewStatusValue3, dbcRequestData.RewItemId3, dbcRequestData.RewItemCnt3, dbcRequestData.RewGfValue3);
        #endregion

        #region 퀘스트 차감
        if (m_BaseItemInfo != null)
        {
            RsUIPanelResultObjMgr.Get.QuestItemMinus(dbcRequestData.RequestItemId, dbcRequestData.RequestItemValue, m_BaseItemInfo.transform.position);
        }
        #endregion

        CDHudDisplay.SettingEnd();
    }

    private void ShowNpcRewardByType(int Idx, ref int createIndex, Ref_RewardType rewardType, int StatusValue, int ItemId, int ItemCount, int GfNpcValue)
    {
        switch (rewardType)
        {
            case Ref_RewardType.EXP:
                RsUIPanelResultObjMgr.Get.AddExp(StatusValue, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref createIndex, false, GetRewardPosition(rewardType));
                break;
            case Ref_RewardType.GOLD:
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, StatusValue, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref createIndex, false, GetRewardPosition(rewardType));
                break;
            case Ref_RewardType.HEART:
                // The third argument is the current balance the animation starts from, so it must
                // belong to the same currency as the first.
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, StatusValue, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref createIndex, false, GetRewardPosition(rewardType));
                break;
            case Ref_RewardType.CASH:
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, StatusValue, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref createIndex, false, GetRewardPosition(rewardType));
                break;
            case Ref_RewardType.ITEM:
                RsUIPanelResultObjMgr.Get.AddItem(ItemId, ItemCount, ref createIndex, false, GetRewardPosition(rewardType, Idx));
                break;
        }
    }

    private Vector3 GetRewardPosition(Ref_RewardType rewardType, int Idx = 0)
    {
        switch (rewardType)
        {
            case Ref_RewardType.EXP:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 0)
                {
                    return m_NpcRewardWidgets[0].transform.position;
                }
                break;
            case Ref_RewardType.GOLD:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 1)
                {
                    return m_NpcRewardWidgets[1].transform.position;
                }
                break;
            case Ref_RewardType.HEART:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 2)
                {
                    return m_NpcRewardWidgets[2].transform.position;
                }
                break;
            case Ref_RewardType.CASH:
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 3)
                {
                    return m_NpcRewardWidgets[3].transform.position;
                }
                break;
            case Ref_RewardType.ITEM:
                // Item rewards start at widget index 5, so Idx 0..2 map to widgets 5..7. Index 4
                // is never used by this method. With fewer than 6 widgets, every item reward falls
                // back to the window position.
                if (m_NpcRewardWidgets != null && m_NpcRewardWidgets.Length > 5 + Idx)//아이템 슬롯 시작 Idx
                {
                    return m_NpcRewardWidgets[5 + Idx].transform.position;
                }
                break;
        }

        return transform.position;
    }
    #endregion
}
