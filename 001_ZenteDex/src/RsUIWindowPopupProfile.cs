/*
 * Shows the player's own profile: a star-tree sprite, up to three profile photos and a
 * horizontally scrolling list of today's visitors loaded page by page. Showing the window closes
 * any open friend profile and queues a profile request through RsTask. The ShowProfileWindow
 * overloads copy profile data into the global profile, set the sprite and images, and bind
 * CDPopupProfile as the context. Visitor pages arrive through the UserVisitHistoryEx overload of
 * SetVisitFriendLayoutView. Offset and IsRequest carry the paging state between a page, a click on
 * its paging slot and the next request, until OnHideAfter resets them.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections.Generic;

[ContextLink(typeof(CDPopupProfile))]
public class RsUIWindowPopupProfile : RsUIWindow
{
    public RsObjectHandler m_TreeObjectHandler;
    public UISprite m_TreeSprite;

    public RsUILayoutScrollView VisitFriendLayout;
    public RsUIUrlImageLoader m_MainUrlLoader;
    public RsUIUrlImageLoader m_MainUrlLoader2;
    public RsUIUrlImageLoader m_MainUrlLoader3;

    public RsUIUrlImageLoader m_UrlLoader;
    public RsUIUrlImageLoader m_UrlLoader2;
    public RsUIUrlImageLoader m_UrlLoader3;

    /// <summary>
    /// Number of history entries already received, used as the start of the next 50-entry request.
    /// </summary>
    int Offset = 0;
    /// <summary>
    /// True only when the last page was full, which lets a click on the paging slot fetch another
    /// page.
    /// </summary>
    bool IsRequest = false;
    RsUILayoutGroup VerticalGroup;
    /// <summary>
    /// Filled by the RsFriendInfo overload of SetVisitFriendLayoutView; the paged path uses
    /// LayoutItems instead.
    /// </summary>
    List<RsUILayoutItem> ItemDatas = new List<RsUILayoutItem>();
    /// <summary>
    /// Items attached by the paged path; at most one of them is a paging slot at any time.
    /// </summary>
    List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    List<RsUILayoutItem.DrawData> VisitorItemDatas = new List<RsUILayoutItem.DrawData>();

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // The friend profile is closed before this window is shown, so the two are never open
        // together.
        if (RsUIMode.WindowFriendProfile.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowFriendProfile);
        }

        _Get_MyProfile();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    public void _Get_MyProfile()
    {
        RsTask.Get.Request(RsRequest._Profile_Update(), 100, 0);
    }

    public void ShowProfileWindow(FriendInfo userInfo, int todayVisitCount)
    {
        // This overload also stores today's visit count and social info, which the RsDBProfile
        // overload leaves untouched.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(userInfo.profile);
        RsGlobalUserMgr.Get.MyData.Profile.SetSocialInfo(todayVisitCount, userInfo.socialInfo);

        if ((m_TreeObjectHandler != null) && (m_TreeSprite != null))
        {
            DBC_ItemData treeData = DBC_ItemData.GetData(userInfo.profile.starTree, true);     
            // A missing item entry is only logged; SetTk2dSprite is still called with the null
            // data.
            if (treeData == null)
            {
                RsDebug.LogError("RsUIWindowPopupProfile.ShowProfileWindow() DBC_ItemData.GetData({0}) is Null!", userInfo.profile.starTree);
            }

            bool isDelayLoading = false;
            RsUtil.SetTk2dSprite(m_TreeObjectHandler, treeData, m_TreeSprite, out isDelayLoading);
        }

        SetProfileUrl();

        CDPopupProfile.Get.SetProfilePopup();
        SetContext(CDPopupProfile.Get);
    }

    public void ShowProfileWindow(RsDBProfile dbProfile, List<RsFriendInfo> VisitFriendInfo)
    {
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(dbProfile);

        if ((m_TreeObjectHandler != null) && (m_TreeSprite != null))
        {
            DBC_ItemData treeData = DBC_ItemData.GetData(dbProfile.StarTreeID, true);
            if (treeData == null)
            {
                RsDebug.LogError("RsUIWindowPopupProfile.ShowProfileWindow() DBC_ItemData.GetData({0}) is Null!", dbProfile.StarTreeID);
            }

            bool isDelayLoading = false;
            RsUtil.SetTk2dSprite(m_TreeObjectHandler, treeData, m_TreeSprite, out isDelayLoading);
        }

        SetVisitFriendLayoutView(VisitFriendInfo);
        SetProfileUrl();

        CDPopupProfile.Get.SetProfilePopup();
        SetContext(CDPopupProfile.Get);
    }

    public void SetVisitFriendLayoutView(List<RsFriendInfo> VisitFriendInfo)
    {
        if ((VisitFriendInfo != null) && (VisitFriendLayout != null))
        {
            List<RsUILayoutItem.DrawData> drawDatas = new List<RsUILayoutItem.DrawData>();
            foreach (RsFriendInfo friendInfo in VisitFriendInfo)
            {
                RsUILayoutProfileVisitSlot.FriendSlotData slotData = new RsUILayoutProfileVisitSlot.FriendSlotData(friendInfo);
                drawDatas.Add(slotData);
            }

            ItemDatas = VisitFriendLayout.AutoSettingLayout(false, drawDatas.Count, drawDatas);
        }
    }

    public void SetProfileUrl()
    {
        // Each of the three URLs feeds both a main loader and a second loader; a null or empty URL
        // leaves that pair untouched.
        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl))
        {
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl, m_MainUrlLoader, null, true, true, null, true);
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.ProfileUrl, m_UrlLoader, null, true, true, null, true);
        }

        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url))
        {
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url, m_MainUrlLoader2, null, true, true, null, true);
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile2Url, m_UrlLoader2, null, true, true, null, true);
        }

        if (!string.IsNullOrEmpty(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url))
        {
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url, m_MainUrlLoader3, null, true, true, null, true);
            RsUtil.SetProfileImage(RsGlobalUserMgr.Get.MyData.Profile.Profile3Url, m_UrlLoader3, null, true, true, null, true);
        }  
    }

    public void OnButton_ShowEditWindow()
    {
        RsUIMode.WindowProfileEdit.ShowProfileEditWindow();
    }

    public void OnButton_ShowEditAchievementWindow()
    {
        RsUIMode.WindowAchievementMain.ShowTitleNamesTab();
        RsUIMode.Begin(eRsUIMode.Achievement, RsUIMode.eOption.useWindowTask);
    }

    public void OnButton_SelectFirstSlot()
    {
        // Slot indices passed to CDPopupProfile are 1-based: 1, 2 and 3.
        CDPopupProfile.Get.SetCurrentSlotIdx(1);
    }

    public void OnButton_SelectSecondSlot()
    {
        CDPopupProfile.Get.SetCurrentSlotIdx(2);
    }

    public void OnButton_SelectThirdSlot()
    {
        CDPopupProfile.Get.SetCurrentSlotIdx(3);
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (VisitFriendLayout != null)
        {
            // Hooked once at awake, so clicks on any slot in the visitor layout reach
            // OnLayoutEvent.
            VisitFriendLayout.onLayoutEvent = this.OnLayoutEvent;
        }
    }

    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.ClickItem:
                {
                    // Handling stops when GetDrawData returns null for the clicked item; otherwise
                    // a further page is requested only while IsRequest is set.
                    var drawData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();

                    if (drawData == null)
                        return;

                    if (IsRequest)
                    {
                        // The next page starts at Offset, e.g. entries 50 to 99 after one full
                        // first page.
                        RsTask.Get.Request(RsRequest._GetMyRoomVisitHistory(Offset, 50), 100, 0);
                    }
                }
                break;
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Reset on hide so the next visitor request starts again at 0 and rebuilds the scroll
        // group.
        Offset = 0;
        IsRequest = false;
        LayoutItems.Clear();
        VisitFriendLayout.ClearLayout();
    }

    public void OnButton_ShowVisitorList()
    {
        // The first page is requested only when nothing is listed yet and the profile reports at
        // least one visit today; later pages come through the paging slot.
        if (LayoutItems.Count == 0 && RsGlobalUserMgr.Get.MyData.Profile.TodayVisited > 0)
            RsTask.Get.Request(RsRequest._GetMyRoomVisitHistory(Offset, 50), 100, 0);
    }

    public void SetVisitFriendLayoutView(List<UserVisitHistoryEx> VisitHistoryEx)
    {
        // The scroll view and its single horizontal group are built only for the first page; later
        // pages attach into the same VerticalGroup.
        if (Offset == 0)
        {
            if ((VisitFriendLayout != null))
            {
                VisitFriendLayout.BeginLayoutScroll(eRsLayoutDir.Horizontal, true, null);
                VerticalGroup = VisitFriendLayout.BeginHorizontal("ProfileVisit_BeginHorizontal", eRsLayoutAlign.Center, -1);
                VisitFriendLayout.EndHorizontal();
                VisitFriendLayout.EndLayoutScroll();
            }
        }

        // The buffer is reused for each page, so it holds only the current page's slots.
        VisitorItemDatas.Clear();
        if ((VisitHistoryEx != null) && (VisitFriendLayout != null))
        {
            VisitHistoryEx = RsUtil.SortUserVisitHistory(VisitHistoryEx);

            foreach(UserVisitHistoryEx exhistory in VisitHistoryEx)
            {
                // Blocked players are left out of the display, but Offset below still advances by
                // the full list count.
                if(!CDFriend.Get.IsBlockValrinorFriend(exhistory.playerId))
                {
                    RsUILayoutProfileVisitSlot.FriendSlotData FriendSlotData = new RsUILayoutProfileVisitSlot.FriendSlotData(exhistory);
                    VisitorItemDatas.Add(FriendSlotData);
                }
            }

            RsUILayoutItem slotDatas = null;
            // Finds the paging slot left by the previous page, if any.
            foreach (RsUILayoutItem layoutItem in LayoutItems)
            {
                var drawData = layoutItem.mDrawData as RsUILayoutPagingSlot.SlotData;
                if (drawData != null)
                {
                    slotDatas = layoutItem;
                    break;
                }
            }

            // Removes the old paging slot from the layout and from LayoutItems; the new page's
            // paging slot, if any, is added after the visitors.
            if (slotDatas != null)
            {
                slotDatas.Detach();
                LayoutItems.Remove(slotDatas);
            }

            // Each visitor gets its own horizontal cell in VerticalGroup; if no prefab type is
            // found the method returns, so later items and the paging slot are not attached and
            // IsRequest stays unchanged.
            for (int i = 0; i < VisitorItemDatas.Count; i++)
            {
                var item = VisitFriendLayout.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft, -1);
                var data = VisitorItemDatas[i];

                var type = GetPrefabType(data);
                if (type == null)
                {
                    RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowPopupProfile.AddLayoutItem GetPrefabType() is Null");
                    return;
                }

                var retItem = VisitFriendLayout.AttachItem(item, type, data);
                if (retItem != null)
                {
                    LayoutItems.Add(retItem);
                }
            }

            // A page of 50 or more may not be the last one: for example 50 entries move Offset
            // from 0 to 50, set IsRequest and append a paging slot at the end, while a page of 20
            // clears IsRequest and adds no slot.
            if (VisitHistoryEx.Count >= 50)
            {
                IsRequest = true;
                Offset += VisitHistoryEx.Count;

                {
                    VisitFriendLayout.ShowPositionToStartPosition();
                    var item = VisitFriendLayout.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft, -1);

                    RsUILayoutItem.DrawData data = new RsUILayoutPagingSlot.SlotData();
                    var type = GetPrefabType(data);
                    if (type == null)
                    {
                        RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowMarketSearch.AddLayoutItem GetPrefabType() is Null");
                        return;
                    }

                    var retItem = VisitFriendLayout.AttachItem(item, type, data);
                    if (retItem != null)
                    {
                        LayoutItems.Add(retItem);
                    }
                }

            }
            else
            {
                IsRequest = false;
            }

            // The refresh and start-position steps run after every page, including one that added
            // no items.
            VisitFriendLayout.RefreshScrollView(true);
            VisitFriendLayout.ApplyStartPosition();
        }
    }

    /// <summary>
    /// Maps draw data to the slot component to instantiate; null draw data or any other type yields
    /// null, which the callers log as an error before returning.
    /// </summary>
    private System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            var friendData = drawData as RsUILayoutProfileVisitSlot.FriendSlotData;
            if (friendData != null)
            {
                return typeof(RsUILayoutProfileVisitSlot);
            }

            var pagingdata = drawData as RsUILayoutPagingSlot.SlotData;
            if (pagingdata != null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }

        return null;
    }
}
