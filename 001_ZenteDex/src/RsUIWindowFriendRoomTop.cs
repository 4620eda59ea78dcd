/*
 * Drives the top bar shown while visiting another player's room: it keeps a horizontal strip of
 * friend or visitor slots, prev/next shortcuts to the neighbouring entries, and buttons for adding
 * a friend, opening a profile and going home. A visit response (UserVisit) fills the shared
 * CDVisitInfo context, rebuilds the strip through UpdateList and then UpdateShortcut, which
 * derives the prev/next user ids from the list currently shown. On the Valrinor network kind the
 * strip reads ValrinorFriends, which points at either the friend list or the paged visitor
 * history. Other network kinds read UserInfoList instead.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top bar of a friend's room: friend/visitor strip, prev/next shortcuts, add friend, profile and
/// return home. Valrinor network uses ValrinorFriends; other kinds use UserInfoList.
/// </summary>
[ContextLinkAttribute(typeof(ZenteDex.GameContext.CDVisitInfo))]
public class RsUIWindowFriendRoomTop : RsUIWindow
{
    /// <summary>
    /// Sub-state machine checked by _GoToMyHome, so that leaving via the home button closes an open
    /// friends list.
    /// </summary>
    public RsUISubState UISubState;
    [HideInInspector] public RsUITweenAnimPlayer OpenTodayMsg;
    [HideInInspector] public RsUITweenAnimPlayer CloseTodayMsg;
    [HideInInspector] public RsUITweenAnimPlayer FriendList;
    public RsUILayoutScrollView FriendLayoutScrollView;
    /// <summary>
    /// Row that holds the slot items; created once by InitLayoutScroll and emptied and refilled on
    /// every rebuild.
    /// </summary>
    RsUILayoutGroup HorizontalGroup;
    [HideInInspector] public UIToggle ToggleFriend;
    [HideInInspector] public UIToggle ToggleMyVisitor;
    /// <summary>
    /// Source for the Valrinor strip and the Valrinor prev/next shortcuts; it refers to an existing
    /// list rather than owning one, so removals made through it change that list.
    /// </summary>
    private List<ValrinorFriendInfo> ValrinorFriends = new List<ValrinorFriendInfo>();
    public UIToggle ToggleSort;
    
    /// <summary>
    /// True once a visit-history page has arrived since the last reset; it decides whether the next
    /// history response clears ValrinorVisits and whether the visitor tab refetches.
    /// </summary>
    bool bReqVisitlist = false;
    public float TodayMsgShowTime = 5f;

    /// <summary>
    /// Layout items of the current strip, rebuilt alongside it; the focus, mark and heart helpers
    /// search this list by user id.
    /// </summary>
    List<RsUILayoutItem> FriendItemDatas = new List<RsUILayoutItem>();
    /// <summary>
    /// Scroll position of the friend tab, saved when switching to visitors and restored when
    /// switching back.
    /// </summary>
    Vector2 ScrollPositionMyFriend = Vector2.zero;
    /// <summary>
    /// Source for the non-Valrinor strip and shortcuts; holds either the friend list or the visitor
    /// list from CDVisitInfo.
    /// </summary>
    private List<RsFriendInfo> UserInfoList = new List<RsFriendInfo>();
    /// <summary>
    /// Accumulated visit-history entries across pages, with blocked players left out.
    /// </summary>
    private List<ValrinorFriendInfo> ValrinorVisits = new List<ValrinorFriendInfo>();
    string PrevFriendName = string.Empty;
    string NextFriendName = string.Empty;
    /// <summary>
    /// True while the friend tab is active, false for the visitor tab; visit responses set the two
    /// toggles from it.
    /// </summary>
    bool bMyFriendVisit = true;
    public RsUIUrlImageLoader PrevUrl;
    public RsUIUrlImageLoader NextUrl;
    /// <summary>
    /// Offset of the next visit-history page; it grows by TODAY_VISITOR_LOADING_COUNT per request,
    /// e.g. 0, then 20, then 40 when that count is 20.
    /// </summary>
    int offest = 0;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetContext(CDVisitInfo.Get);
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        // Clears the new-post flag and shows the post box object while this window opens.
        RsGlobalUserMgr.Get.MyData.PostBox.NewPostState(false);
        RsGlobalUserMgr.Get.MyData.PostBox.PostBoxObjectState(true);
        // Each opening resets the saved friend-tab scroll and the sort toggle.
        ScrollPositionMyFriend = Vector2.zero;
        ToggleSort.Set(false);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
        // Heart at or above the maximum counts as full, e.g. 100 of a maximum of 100 gives true.
        CDVisitInfo.Get.MyHeartFull = RsGlobalUserMgr.Get.MyData.Profile.Heart >= RsServerConstants.Get.USER_HEART_MAX ? true : false;
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        FriendItemDatas.Clear();
        // Shown layout items are dropped before hiding, so helpers that search FriendItemDatas
        // find nothing until the next rebuild.
        FriendList.SelfDisable();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        if (HorizontalGroup != null)
        {
            HorizontalGroup.DetachChildAll();
        }
        FriendLayoutScrollView.ClearStartPosition();
        FriendLayoutScrollView.ApplyStartPosition();
        // After hiding, the toggles go back to the visitor tab selected, whatever bMyFriendVisit
        // holds.
        ToggleFriend.Set(false);
        ToggleMyVisitor.Set(true);
    }

    public void OnToggle_RandomCharMoveProcess()
    {
        RsUIWindowCheatConsole.RandomCharMoveProcess = !RsUIWindowCheatConsole.RandomCharMoveProcess;
    }

    public void StateFriendVisit()
    {
        bMyFriendVisit = true;
    }

    public void StateMyVisitor()
    {
        bMyFriendVisit = false;
    }

    public void UpdateVisitFriendInfo(RsFriendInfo info)
    {
        // Stores the visited user and friendship flag in the shared context before rebuilding the
        // strip from the current UserInfoList.
        CDVisitInfo.Get.VisitUser = info;
        CDVisitInfo.Get.IsFriend = info.IsFriend;
        UpdateList();
    }

    public void UpdateVisitFriendInfo_Valrinor(FriendInfo info)
    {
        if (info == null)
            return;

        ValrinorFriendInfo fInfo = new ValrinorFriendInfo(info);
        CDVisitInfo.Get.VisitUserValrinor = fInfo;
        CDVisitInfo.Get.IsFriend = fInfo.IsFriend;
        UpdateList();
    }

    /// <summary>
    /// Handles a non-Valrinor visit response: it switches to friend-home mode if needed, syncs the
    /// toggles to the active tab, stores the response lists in CDVisitInfo, then updates the
    /// shortcuts.
    /// </summary>
    public void UserVisit(RES_VISIT_USER res)
    {
        if (!IsShowWindow)
            RsUIMode.Begin(eRsUIMode.Friend_home, RsUIMode.eOption.useWindowTask);

        if (bMyFriendVisit)
        {
            ToggleFriend.Set(true);
            ToggleMyVisitor.Set(false);
        }
        else
        {
            ToggleFriend.Set(false);
            ToggleMyVisitor.Set(true);
        }

        CDVisitInfo.Get.AcquireObjectUniqueKeyList = res.AcquireObjectUniqueKeyList;
        CDVisitInfo.Get.EatFoodUniqueKeyList = res.EatFoodUniqueKeyList;
        CDVisitInfo.Get.SetFriendInfoList(res.FriendInfos);
        CDVisitInfo.Get.MyVisitorList = res.MyVisitorInfos;

        UpdateVisitFriendInfo(res.VisitFriendInfo);

        // The list used for shortcuts follows the friend toggle just set from bMyFriendVisit.
        if (ToggleFriend.value)
            UserInfoList = CDVisitInfo.Get.FriendInfoList;
        else
            UserInfoList = CDVisitInfo.Get.MyVisitorList;

        // Shortcuts are only recomputed when the visited id appears in the chosen list; otherwise
        // the previous prev/next ids stay.
        foreach (RsFriendInfo fi in UserInfoList)
        {
            if (fi.UserId == res.VisitUserID)
            {
                UpdateShortcut(fi.UserId);
                break;
            }
        }
    }

    public void UserVisit(VisitToOtherHomeRes res)//valrinor
    {
        // Handles a Valrinor visit response; besides the context update it rebuilds the per-visit
        // key lists from the harvest and food tables.
        CDVisitInfo.Get.TodayVisited = res.todayVisitCount;

        if (!IsShowWindow)
            RsUIMode.Begin(eRsUIMode.Friend_home, RsUIMode.eOption.useWindowTask);

        if (bMyFriendVisit)
        {
            ToggleFriend.Set(true);
            ToggleMyVisitor.Set(false);
        }
        else
        {
            ToggleFriend.Set(false);
            ToggleMyVisitor.Set(true);
        }

        // Resetting this flag makes the next visitor-tab request start from the first history page
        // and clear the old entries.
        bReqVisitlist = false;
        // ValrinorFriends must be assigned before UpdateList and UpdateShortcut below, which both
        // iterate it.
        ValrinorFriends = (bMyFriendVisit) ? CDFriend.Get.ValrinorFriends : ValrinorVisits;

        UpdateVisitFriendInfo_Valrinor(res.info);

        // Fresh lists on every visit, so keys from the previous room never carry over.
        CDVisitInfo.Get.AcquireObjectUniqueKeyList = new List<long>();
        CDVisitInfo.Get.EatFoodUniqueKeyList = new List<long>();
        if (res.harvestedFriendHeart != null)
            foreach (UserHarvestFriendHeart l in res.harvestedFriendHeart)
            {
                if (l == null)
                    continue;

                // Only heart harvests against the friend id matching CDVisitInfo.Get.UserID are
                // kept, and null entries are skipped.
                if(l.friendId == CDVisitInfo.Get.UserID)
                    CDVisitInfo.Get.AcquireObjectUniqueKeyList.Add(l.friendFieldObjectId);
            }

        if (res.foodTable != null)
            foreach (UserFoodTable l in res.foodTable)
            {
                if (l == null)
                    continue;

                // Only food eaten by the local network user is kept.
                if (l.eaterId == RsNetwork.Get.UserID)
                    CDVisitInfo.Get.EatFoodUniqueKeyList.Add(l.userFieldObjectId);
            }

        // res.info is used without a null check here, although UpdateVisitFriendInfo_Valrinor returns
        // early on null.
        UpdateShortcut(res.info.briefProfile.playerId);
    }

    /// <summary>
    /// Paging handler: when the paging slot at the end of the strip reports its paging position,
    /// the next history page is requested and the offset advanced.
    /// </summary>
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.Event_OnVertical_PagingPos:
                {
                    RsUILayoutPagingSlot.SlotData slotData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
                    if (slotData == null)
                        return;

                    RsTask.Get.Request(RsRequest._GetVisitHistoryReq(offest));
                    offest += RsServerConstants.Get.TODAY_VISITOR_LOADING_COUNT;
                }
                break;
        }
    }

    /// <summary>
    /// Re-sorts only the Valrinor friend tab; with other kinds or on the visitor tab this just
    /// empties the strip row.
    /// </summary>
    public void OnClickSortToggle()
    {
        if (HorizontalGroup != null)
        {
            HorizontalGroup.DetachChildAll();
        }
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            if (bMyFriendVisit)
            {
                ValrinorFriends = CDFriend.Get.SortFriend(CDFriend.Get.ValrinorFriends, ToggleSort.value);
                UpdateList();
            }
        }
    }

    /// <summary>
    /// Refreshes the strip when the list panel opens, sorted by the sort toggle for friends; the
    /// Valrinor visitor tab goes through the history fetch path.
    /// </summary>
    public void OnOpenList()
    {
        if (HorizontalGroup != null)
        {
            HorizontalGroup.DetachChildAll();
        }
            
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            if (bMyFriendVisit) 
            {
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_searchFriendList);
                ValrinorFriends = CDFriend.Get.SortFriend(CDFriend.Get.ValrinorFriends, ToggleSort.value);
                UpdateList();
            }
            else
                OnClickMyVisitorList();
        }
        else if (bMyFriendVisit)
            UpdateList();
    }

    /// <summary>
    /// Switches to the friend tab, rebuilds the strip, then restores the scroll position saved when
    /// the visitor tab was opened.
    /// </summary>
    public void OnClickFriendList()
    {
        bMyFriendVisit = true;

        if (HorizontalGroup != null)
        {
            HorizontalGroup.DetachChildAll();
        }
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            ValrinorFriends = CDFriend.Get.SortFriend(CDFriend.Get.ValrinorFriends, ToggleSort.value);
        else
            UserInfoList = CDVisitInfo.Get.FriendInfoList;

        UpdateList();

        // Position is copied to the start position and applied before the refresh, so the rebuilt
        // view opens at the saved spot.
        FriendLayoutScrollView.SetShowPosition(ScrollPositionMyFriend);
        FriendLayoutScrollView.ShowPositionToStartPosition();
        FriendLayoutScrollView.ApplyStartPosition();

        FriendLayoutScrollView.RefreshScrollView(true);
    }

    /// <summary>
    /// Switches to the visitor tab; the current friend-tab scroll is saved first, and the view is
    /// reset to the start.
    /// </summary>
    public void OnClickMyVisitorList()
    {
        bMyFriendVisit = false;

        ScrollPositionMyFriend = FriendLayoutScrollView.GetShowPosition();
        FriendLayoutScrollView.SetShowPosition(Vector2.zero);
        if (HorizontalGroup != null)
        {
            HorizontalGroup.DetachChildAll();
        }

        // The first time, the history is fetched from offset 0; later the cached ValrinorVisits is
        // shown.
        if (!bReqVisitlist)
        {
            offest = 0;
            // Offset starts at 0 and then points at the second page, e.g. 0 then 20 for a count of
            // 20.
            RsTask.Get.Request(RsRequest._GetVisitHistoryReq(offest));
            offest += RsServerConstants.Get.TODAY_VISITOR_LOADING_COUNT;
        }
        else
        {
            ValrinorFriends = ValrinorVisits;
            UpdateList();
        }
    }

    /// <summary>
    /// Receives one page of visit history, appends the non-blocked entries and shows the
    /// accumulated list.
    /// </summary>
    public void Res_GetVisitHistory_Valrinor(List<UserVisitHistoryEx> historys)
    {
        // The first response after a reset rebuilds the list, later pages append to it, and blocked players are skipped.
        if (!bReqVisitlist)
            ValrinorVisits.Clear();
        bReqVisitlist = true;
        if (historys != null)
        {
            // Entries are ordered by RsUtil.SortUserVisitHistory within each page only; pages are
            // appended in arrival order.
            historys = RsUtil.SortUserVisitHistory(historys);
            foreach (UserVisitHistoryEx u in historys)
            {
                if (CDFriend.Get.IsBlockValrinorFriend(u.playerId))
                    continue;

                ValrinorFriendInfo fInfo = new ValrinorFriendInfo(u, false);
                ValrinorVisits.Add(fInfo);
            }
        }
        // ValrinorFriends aliases ValrinorVisits, so a later Clear here also empties the list being
        // shown.
        ValrinorFriends = ValrinorVisits;
        UpdateList();
        // AddLayoutItem cleared the paging handler, so it is reattached only when this page had
        // entries; an empty page stops further paging.
        if ((historys != null) && (historys.Count > 0))
        {
            FriendLayoutScrollView.onLayoutEvent = OnLayoutEvent;
        }
    }

    /// <summary>
    /// Single rebuild entry point; the Valrinor path ignores UserInfoList, and only the other path
    /// focuses the visited user's slot.
    /// </summary>
    public void UpdateList()
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            UpdateLayoutItem_Valrinor();
        else
        {
            SetFriendList(UserInfoList);
            FocusLayout();
        }
    }

    /// <summary>
    /// Builds slot data from ValrinorFriends, skipping players who are blocked in either direction,
    /// and sets the empty-list message when nothing remains.
    /// </summary>
    private void UpdateLayoutItem_Valrinor()
    {
        FriendItemDatas.Clear();
        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        foreach (ValrinorFriendInfo fi in ValrinorFriends)
        {
            if (CDFriend.Get.IsBlockValrinorFriend(fi.briefProfile.playerId))
                continue;

            if (CDFriend.Get.IsBlockerValrinorFriend(fi.briefProfile.playerId))
                continue;

            RsUILayoutItem.DrawData itemData = new RsUILayoutFriendVisitSlot.FriendSlotData(fi);
            ItemDatas.Add(itemData);
        }

        if (ItemDatas.Count == 0)
        {
            // Empty data message
            CDVisitInfo.Get.IsListNone = true;
            // The message depends on the friend toggle, e.g. an empty visitor tab shows the
            // visitor-none text.
            CDVisitInfo.Get.ListNoneMsg = (ToggleFriend.value == true) ? RsString.Get(Ref_GameString.Dsc_friend_none) : RsString.Get(Ref_GameString.Dsc_visitor_none);
        }
        else
            CDVisitInfo.Get.IsListNone = false;

        UpdateLayoutScrollView(ItemDatas);
    }

    /// <summary>
    /// Sorting honours the sort toggle only on the friend tab; the visitor list is always sorted
    /// with false.
    /// </summary>
    private void SetFriendList(List<RsFriendInfo> friendList)
    {
        friendList = CDFriend.Get.SortFriend(friendList, (bMyFriendVisit == true) ? ToggleSort.value : false);
        FriendItemDatas.Clear();

        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        foreach (RsFriendInfo fi in friendList)
        {
            ItemDatas.Add(new RsUILayoutFriendVisitSlot.FriendSlotData(fi));
        }
        UpdateLayoutScrollView(ItemDatas);
    }

    /// <summary>
    /// Creates the scroll structure the first time it is needed, then replaces the row contents.
    /// </summary>
    void UpdateLayoutScrollView(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        if (HorizontalGroup == null)
            InitLayoutScroll();
        AddLayoutItem(ItemDatas);
    }

    /// <summary>
    /// Maps slot data to its slot prefab type: friend slot data to the visit slot, paging data to
    /// the paging slot, anything else to null.
    /// </summary>
    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutFriendVisitSlot.FriendSlotData friendSlotData = drawData as RsUILayoutFriendVisitSlot.FriendSlotData;
            if (friendSlotData != null) { return typeof(RsUILayoutFriendVisitSlot); }

            RsUILayoutPagingSlot.SlotData personPageSlot = drawData as RsUILayoutPagingSlot.SlotData;
            if (personPageSlot != null) { return typeof(RsUILayoutPagingSlot); }
        }
        return null;
    }

    /// <summary>
    /// Builds the fixed layout once: an optional top space, the HorizontalGroup row for slots, an
    /// optional bottom space, then a nested row holding one paging slot.
    /// </summary>
    void InitLayoutScroll()
    {
        FriendLayoutScrollView.ShowPositionToStartPosition();

        if (FriendLayoutScrollView != null)
        {
            FriendLayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Horizontal);
            if (FriendLayoutScrollView.MainTopSpace > 0)
            {
                FriendLayoutScrollView.AddSpace(1, FriendLayoutScrollView.MainTopSpace);
            }
            HorizontalGroup = FriendLayoutScrollView.BeginHorizontal("VisitList_BeginHorizontal_SLOT", eRsLayoutAlign.Center);
            if (FriendLayoutScrollView.MainBottomSpace > 0)
            {
                FriendLayoutScrollView.AddSpace(1, FriendLayoutScrollView.MainBottomSpace);
            }
            FriendLayoutScrollView.EndHorizontal();

            FriendLayoutScrollView.BeginHorizontal("VisitList_BeginHorizontal_PAGING ", eRsLayoutAlign.Center);
            {
                FriendLayoutScrollView.BeginHorizontal(string.Format("VisitList_BeginHorizontal_PAGING"), eRsLayoutAlign.TopLeft);
                RsUILayoutItem.DrawData dd = new RsUILayoutPagingSlot.SlotData();
                System.Type pref = GetPrefabType(dd);
                // Returning here leaves the scroll unfinished, though HorizontalGroup is already
                // set and later rebuilds reuse it.
                if (pref == null)
                {
                    RsDebug.LogError(eRsDebug.UILayout, gameObject, "VisitList.InitLayoutScroll PAGING GetPrefabType() is Null");
                    return;
                }
                FriendLayoutScrollView.AddItem(pref, dd);
                FriendLayoutScrollView.EndHorizontal();
            }
            FriendLayoutScrollView.EndHorizontal();

            FriendLayoutScrollView.EndLayoutScroll();

            FriendLayoutScrollView.RefreshScrollView(true);
        }

        FriendLayoutScrollView.ApplyStartPosition();
    }

    /// <summary>
    /// Replaces every slot in HorizontalGroup with one per draw data, padded by the optional side
    /// spaces; HorizontalGroup must already exist.
    /// </summary>
    public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        // Clears the paging handler on each rebuild; only a non-empty history response sets it
        // again.
        FriendLayoutScrollView.onLayoutEvent = null;
        HorizontalGroup.DetachChildAll();
        RsUILayoutGroup groupId = FriendLayoutScrollView.AttachHorizontal(HorizontalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft);
        for (int ii = 0; ii < ItemDatas.Count; ii++)
        {
            // With a left space of 10 and no right space, three items become space, item, space,
            // item, space, item.
            if (FriendLayoutScrollView.MainLeftSpace > 0)
            {
                FriendLayoutScrollView.AttachSpace(groupId, FriendLayoutScrollView.MainLeftSpace, 1);
            }

            RsUILayoutItem.DrawData drawData = ItemDatas[ii];
            System.Type pref = GetPrefabType(drawData);
            if (pref == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelineActivity.AddLayoutItem GetPrefabType() is Null");
                // An unknown data type stops the loop, so later items are not attached.
                return;
            }
            RsUILayoutItem item = FriendLayoutScrollView.AttachItem(groupId, pref, drawData);

            // Only attached items are recorded; callers clear FriendItemDatas before calling.
            if (item != null)
                FriendItemDatas.Add(item);

            if (FriendLayoutScrollView.MainRightSpace > 0)
            {
                FriendLayoutScrollView.AttachSpace(groupId, FriendLayoutScrollView.MainRightSpace, 1);
            }
        }
        FriendLayoutScrollView.RefreshScrollView(true);
    }

    /// <summary>
    /// Scrolls the view so the visited user's slot is left-aligned, matching on UserId.
    /// </summary>
    void FocusLayout()
    {
        foreach (RsUILayoutItem item in FriendItemDatas)
        {
            // Both branches compare the non-Valrinor VisitUser and friendInfo fields.
            RsUILayoutFriendVisitSlot.FriendSlotData draw = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                if (draw.friendInfo.UserId == CDVisitInfo.Get.VisitUser.UserId)
                    FriendLayoutScrollView.FocusLayoutRect(item, eRsLayoutAlign.Left, 0.0f);
            }
            else
            {
                if (draw.friendInfo.UserId == CDVisitInfo.Get.VisitUser.UserId)
                    FriendLayoutScrollView.FocusLayoutRect(item, eRsLayoutAlign.Left, 0.0f);
            }
        }
    }

    /// <summary>
    /// Turns the last-visit marker on for the slot of the given user and off for every other slot
    /// that has a draw item.
    /// </summary>
    void SelectVisitMark(RsFriendInfo fi)
    {
        foreach (RsUILayoutItem item in FriendItemDatas)
        {
            RsUILayoutFriendVisitSlot draw = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
            RsUILayoutFriendVisitSlot.FriendSlotData _drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
            if (draw != null)
            {
                if (_drawData.friendInfo.UserId == fi.UserId)
                    draw.LateVisit.SetActive(true);
                else
                    draw.LateVisit.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts one more harvested heart for the matching Valrinor friend, creating the social
    /// contents if missing; at the daily per-friend maximum, that friend's heart icon is hidden.
    /// </summary>
    public void UpdateTodayHeartCount(UserHarvestFriendHeart harvestHeartInfo, int TodayCount)
    {
        foreach (ValrinorFriendInfo f in CDFriend.Get.ValrinorFriends)
        {
            if (harvestHeartInfo.friendId == f.briefProfile.playerId)
            {
                if (f.socialInfo.contents == null)
                {
                    f.socialInfo.contents = new ValrinorSocialContents();
                    f.socialInfo.contents.favorite = false; 
                }

                f.socialInfo.contents.todayHeartCount++;

                // The icon is hidden only when the count reaches the maximum exactly, e.g. going
                // from 2 to 3 with a maximum of 3.
                if (f.socialInfo.contents.todayHeartCount == RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND)
                {
                    foreach (RsUILayoutItem item in FriendItemDatas)
                    {
                        RsUILayoutFriendVisitSlot draw = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
                        RsUILayoutFriendVisitSlot.FriendSlotData drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
                        if ((draw != null) &&
                            (f.briefProfile != null) &&
                            (drawData.friendInfoValrinor != null)&&
                            (drawData.friendInfoValrinor.briefProfile.playerId == f.briefProfile.playerId) &&
                            (draw.Heart != null))
                        {
                            draw.Heart.SetActive(false);
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Refreshes the slot showing the given user with new info; slots without a draw item are left
    /// alone.
    /// </summary>
    void UpdateVisitSlot(RsFriendInfo fi)
    {
        foreach (RsUILayoutItem item in FriendItemDatas)
        {
            RsUILayoutFriendVisitSlot draw = item.GetDrawItem<RsUILayoutFriendVisitSlot>();
            RsUILayoutFriendVisitSlot.FriendSlotData _drawData = item.GetDrawData<RsUILayoutFriendVisitSlot.FriendSlotData>();
            if (draw != null)
            {
                if (_drawData.friendInfo.UserId == fi.UserId)
                    draw.UpdateSlotInfo(fi);
            }
        }
    }

    public void OnTodayMessage()
    {
        // Restarting stops any running timer, so the wait counts from the latest call.
        StopAllCoroutines();
        StartCoroutine(CloseTodayMessage());
    }

    IEnumerator CloseTodayMessage()
    {
        yield return new WaitForSeconds(TodayMsgShowTime);
        yield return null;
    }

    /// <summary>
    /// Sets the prev/next shortcut ids, heart flags and, for Valrinor, profile images from the
    /// neighbours of the visited user in the active list; both ids are empty unless the user is
    /// found.
    /// </summary>
    public void UpdateShortcut(string visitUserID)
    {
        CDVisitInfo.Get.PrevUserID = string.Empty;
        CDVisitInfo.Get.NextUserID = string.Empty;

        // Entries without a profile are removed from the referenced list first, on any network
        // kind; i is stepped back so that, for [X, Y, A] with X and Y lacking profiles, Y is also
        // checked after X is removed.
        for (int i = 0; i < ValrinorFriends.Count; i++)
        {
            if (ValrinorFriends[i].briefProfile == null)
            {
                ValrinorFriends.Remove(ValrinorFriends[i]);
                i--;
            }
        }

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            for (int i = 0; i < ValrinorFriends.Count; i++)
            {
                ValrinorFriendInfo fi = ValrinorFriends[i];
                // E.g. for [A, B, C] visiting B gives prev A and next C; visiting A leaves prev
                // empty and sets next B.
                if (fi.briefProfile.playerId.Equals(visitUserID))
                {
                    if (0 <= (i - 1))//prev
                    {
                        CDVisitInfo.Get.PrevUserID = ValrinorFriends[i - 1].briefProfile.playerId;
                        CDVisitInfo.Get.IsPrevUserHeart = ValrinorFriends[i - 1].IsCanHarvestHeart;
                        RsUtil.SetProfileImage(ValrinorFriends[i - 1].briefProfile.profileUrl, PrevUrl, null);
                    }

                    if (ValrinorFriends.Count > (i + 1))//next
                    {
                        CDVisitInfo.Get.NextUserID = ValrinorFriends[i + 1].briefProfile.playerId;
                        CDVisitInfo.Get.IsNextUserHeart = ValrinorFriends[i + 1].IsCanHarvestHeart;
                        RsUtil.SetProfileImage(ValrinorFriends[i + 1].briefProfile.profileUrl, NextUrl, null);
                    }
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < UserInfoList.Count; i++)
            {
                RsFriendInfo fi = UserInfoList[i];
                if (fi.UserId.Equals(visitUserID))
                {
                    if (0 <= (i - 1))//prev
                    {
                        CDVisitInfo.Get.PrevUserID = UserInfoList[i - 1].UserId;
                        CDVisitInfo.Get.IsPrevUserHeart = UserInfoList[i - 1].IsCanGetHeart;
                    }

                    if (UserInfoList.Count > (i + 1))//next
                    {
                        CDVisitInfo.Get.NextUserID = UserInfoList[i + 1].UserId;
                        CDVisitInfo.Get.IsNextUserHeart = UserInfoList[i + 1].IsCanGetHeart;
                    }
                    break;
                }
            }
        }
        // The shared context is updated first, so listeners see the new prev/next values.
        EventExecuteUpdateInfo();
    }

    public void OnPrevVisit()
    {
        // Visiting the previous user runs through the normal visit request, whose response calls
        // UserVisit again.
        RsTask.Get.Request(RsRequest._User_Visit(CDVisitInfo.Get.PrevUserID));
    }

    public void OnNextVisit()
    {
        RsTask.Get.Request(RsRequest._User_Visit(CDVisitInfo.Get.NextUserID));
    }

    /// <summary>
    /// Runs the home transition inside a main loading window with a random tip; the friend tab
    /// becomes the default for the next visit.
    /// </summary>
    public void OnMyRoom()
    {
        List<RsTask_Base> taskList = new List<RsTask_Base>();
        taskList.Add(new RsTask_Enumerator(_GoToMyHome(), 100));
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random, null, taskList);
        bMyFriendVisit = true;
    }

    /// <summary>
    /// Switches back to the player's own room: closes an open friends list, restarts room mode,
    /// queues field and environment setup for the current home field, and restores the normal view
    /// mode.
    /// </summary>
    IEnumerator _GoToMyHome()
    {
        if (UISubState.LastSubStateName.Equals(eRsUISubState.Friends_List_Show.ToString()))
            UISubState.SetState(eRsUISubState.Window_Show);

        RsUIMode.Init(eRsUIMode.Room);
        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
        eRsSettingFieldOption FieldOption = eRsSettingFieldOption.CharIsShow | eRsSettingFieldOption.CharIsFirstSet | eRsSettingFieldOption.CharSetStandAni | eRsSettingFieldOption.DynamicIsFirstSet;
        RsTask.Get.AddTaskAtNext(new RsTask_SettingField(RsGlobalUserMgr.Get.MyData.Home.CurrentField, FieldOption));
        RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false));
        
        if (ObjectManager.instance != null)
        {
            ObjectManager.instance.CurrentViewMode = ViewModeType.NORMAL;
            RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
        }

        if (RsFriendAvatarManager.GET != null)
            RsFriendAvatarManager.GET.CheckLastAvatars();

        ObjectManager.instance.isFriendHome = false;
        yield return null;
    }

    public void OnFriendAdd()
    {
        // The id comes from the Valrinor visit info or from the plain visit info, matching the
        // network kind.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest._Edit_Friend(CDVisitInfo.Get.VisitUserValrinor.briefProfile.playerId,
                REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend));
        }
        else
        {
            RsTask.Get.Request(RsRequest._Edit_Friend(CDVisitInfo.Get.VisitUser.UserId,
                REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend));
        }
    }

    public void OnClickProfile()
    {
        // Profile lookup uses the loaded friend data's user id and nickname rather than the visit
        // context.
        RsTask.Get.Request(RsRequest._GetUserProfile(RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName));
    }
}
