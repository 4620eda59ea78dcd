/*
 * Lists guest book activity notices in a paged scroll view and shows a single guest book entry in
 * a second, detail scroll view. Showing the window requests offset 0 and clears the guest book
 * unread counters; the reply arrives through SetPlayerNotices, which filters, sorts newest first
 * and attaches one slot per notice. A paging slot placed after the notice group raises a Paging
 * layout event, and OnLayoutEvent then requests the page at Nextoffset while bPaging is set.
 * Hiding detaches the detail item and clears both views and lists, so each show starts again from
 * the first page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;


[ContextLink(typeof(CDGuestBook))]
public class RsUIWindowGuestBookActivity : RsUIWindow
{
    public RsUILayoutScrollView LayoutScrollView;
    public RsUILayoutScrollView GuestBookScrollView;

    public GameObject Sprite_Empty;
    public GameObject Sprite_Empty_Detail;

    public UILabel Label_GuestBook_Title;

    public UIRect m_Rect;

    RsUISubState SubState;

    /// <summary>
    /// Every accepted notice from all pages loaded since the last init, re-sorted newest first
    /// after each page.
    /// </summary>
    List<PlayerNotice> mPlayerNotices = new List<PlayerNotice>();

    /// <summary>
    /// Items attached to LayoutScrollView, including the paging slot; an empty list means the
    /// layout has not been built since the last init.
    /// </summary>
    List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();

    /// <summary>
    /// The group created in InitLayoutScroll; rows for every later page are attached to it.
    /// </summary>
    RsUILayoutGroup VerticalGroup;

    /// <summary>
    /// Offset for the next paging request; bPaging below says whether a Paging event may send it.
    /// </summary>
    int Nextoffset;
    bool bPaging = false;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(CDGuestBook.Get);

        LayoutScrollView.onLayoutEvent = OnLayoutEvent;
        SubState = this.gameObject.GetComponent<RsUISubState>();
    }

    /// <summary>
    /// Only Paging events with paging slot data act, and they request a page only while bPaging is
    /// true, which SetPlayerNotices clears on an empty page and AddLayoutItem clears while
    /// attaching.
    /// </summary>
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.Paging)
        {
            RsUILayoutPagingSlot.SlotData pagingData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();

            if (pagingData == null) return;

            if (bPaging)
            {
                GuestBook_GetActivity(Nextoffset);
            }
        }
    }
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        SetSubState(eRsUISubState.Window_Show);
        GuestBook_GetActivity(0);
        // With both guest book counters zeroed, the social alarm count drops to TimelineAlarmCount
        // alone, e.g. 3 timeline alarms give 3 whatever the guest book count was.
        CDGuestBook.Get.NoticeCount = 0;
        CDGuestBook.Get.UnreadCount = 0;
        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        init();
    }

    /// <summary>
    /// Emptying LayoutItems makes the next non-empty SetPlayerNotices rebuild the layout from
    /// scratch.
    /// </summary>
    public void init()
    {
        LayoutScrollView.UnUseItemAll();
        GuestBookScrollView.UnUseItemAll();
        mPlayerNotices.Clear();
        LayoutItems.Clear();
        LayoutScrollView.ClearLayout();
        GuestBookScrollView.ClearLayout();
    }

    protected override void OnHideBefore()
    {
        // Returns the sub state to Window_Show and detaches the detail slot before the window
        // hides.
        base.OnHideBefore();
        SetSubState(eRsUISubState.Window_Show);
        ResetDetailView();
    }

    public void GuestBook_GetActivity(int offset)
    {
        // Nextoffset advances when the request is sent, not when the reply comes: with a loading
        // count of 20, offset 0 sets it to 20, and the paging request for 20 then sets it to 40.
        Nextoffset = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
        RsTask.Get.Request(RsRequest.GetGuestBookActivity(offset), 100, 0);
    }

    public void SetPlayerNotices(List<PlayerNotice> playerNotices)
    {
        // Shows the window if it is hidden; an empty page turns paging off and returns before the
        // empty sprite is updated, so that sprite keeps its current state.
        if (IsShowWindow == false) this.ShowWindow();
        if (playerNotices.Count == 0)
        {
            bPaging = false;
            return;
        }
        // InitLayoutScroll adds the paging slot to LayoutItems, so only the first non-empty page
        // after init builds the layout and turns paging on.
        if( LayoutItems.Count == 0 )
        {
           InitLayoutScroll();
            bPaging = true;
        }

        List<PlayerNotice> newNotices = new List<PlayerNotice>();
        // A notice is kept only if its group is GUEST_BOOK, its state is ADD or READ, and its type
        // is COMMENT, COMMENT_REPLY or ADD_FOLLOWER; all others go into neither list.
        foreach (var itemNotice in playerNotices)
        {
            if (itemNotice.noticeGroup == ZenteDex.Network.PlayerNotice.NoticeGroup.GUEST_BOOK)
            {
                if (itemNotice.noticeState == PlayerNotice.NoticeState.ADD || itemNotice.noticeState == PlayerNotice.NoticeState.READ)
                {
                    if (itemNotice.noticeType == PlayerNotice.NoticeType.COMMENT || itemNotice.noticeType == PlayerNotice.NoticeType.COMMENT_REPLY || itemNotice.noticeType == PlayerNotice.NoticeType.ADD_FOLLOWER)
                    {
                        mPlayerNotices.Add(itemNotice);
                        newNotices.Add(itemNotice);
                    }
                }
            }
        }
        // The empty sprite reflects all notices accepted so far, not just this page.
        if (mPlayerNotices != null && mPlayerNotices.Count > 0)
        {
            Sprite_Empty.SetActive(false);
        }
        else
        {
            Sprite_Empty.SetActive(true);
        }
        // The whole accumulated list is re-sorted, and only this page's notices are passed to
        // AddLayoutItem, so items from earlier pages are not attached again.
        mPlayerNotices = SortPlayerNotice(mPlayerNotices);
        AddLayoutItem(SortPlayerNotice(newNotices));
        
    }

    /// <summary>
    /// Builds the skeleton: optional top space, VerticalGroup left in place for rows attached
    /// later, then a separate vertical group holding only the paging slot, so the paging slot
    /// follows the notices. The scroll position is saved first and re-applied at the end.
    /// </summary>
    void InitLayoutScroll()
    {
        LayoutScrollView.ShowPositionToStartPosition();
        if (LayoutScrollView != null)
        {
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);
            if (LayoutScrollView.MainTopSpace > 0) LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);
            VerticalGroup = LayoutScrollView.BeginVertical("TimelineActivity_Slot_BeginVertical", eRsLayoutAlign.Center, -1, null, null);
            if (LayoutScrollView.MainBottomSpace > 0) LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);
            LayoutScrollView.EndVertical();

            LayoutScrollView.BeginVertical("GuestBook_BeginVertical PageMoreSlot", eRsLayoutAlign.Center, -1, null, null);
            LayoutScrollView.BeginHorizontal(string.Format("TimelineActivity_PageMoreSlot_BeginHorizontal. "), eRsLayoutAlign.TopLeft, -1, null, null);

            RsUILayoutItem.DrawData drawData = new RsUILayoutPagingSlot.SlotData();
            Type prefabType = GetPrefabType(drawData);
            if (prefabType == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelineActivity.InitLayoutScroll PAGING GetPrefabType() is Null");
                return;
            }

            RsUILayoutItem item = LayoutScrollView.AddItem(prefabType, drawData, -1);
            if (item != null) LayoutItems.Add(item);

            LayoutScrollView.EndHorizontal();
            LayoutScrollView.EndVertical();


            LayoutScrollView.EndLayoutScroll();
            LayoutScrollView.RefreshScrollView(true);
        }

        LayoutScrollView.ApplyStartPosition();
    }

    /// <summary>
    /// Turns paging off while attaching, so Paging events raised during the refresh do not request
    /// another page, then restores the saved value. Notices from players for whom
    /// IsBlockValrinorFriend is true get no slot.
    /// </summary>
    public void AddLayoutItem(List<PlayerNotice> Notices)
    {
        if (Notices == null || Notices.Count == 0)
        {
            return;
        }

        bool bPagingSave = bPaging;
        bPaging = false;
        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();

        foreach (var itemNotice in Notices)
        {
            if (CDFriend.Get.IsBlockValrinorFriend(itemNotice.noticePlayerId) == false)
            {
                ItemDatas.Add(new RsUILayoutTimelinePlayerNoticeSlot.SlotData(itemNotice));
            }                      
        }

        // Each notice gets its own horizontal row inside VerticalGroup, padded by MainLeftSpace
        // and MainRightSpace when those are positive.
        for (int i = 0; i < ItemDatas.Count; i++)
        {
            // 좌측 여백.
            RsUILayoutGroup horizontalGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft, -1, null, null);
            if (LayoutScrollView.MainLeftSpace > 0) LayoutScrollView.AttachSpace(horizontalGroup, LayoutScrollView.MainLeftSpace, 1, -1);


            RsUILayoutItem.DrawData drawData = ItemDatas[i];
            Type prefabType = GetPrefabType(drawData);
            if (prefabType == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelineActivity.AddLayoutItem GetPrefabType() is Null");
                return;
            }

            RsUILayoutItem item = LayoutScrollView.AttachItem(horizontalGroup, prefabType, drawData, -1);

            if (item != null) LayoutItems.Add(item);


            if (LayoutScrollView.MainRightSpace > 0) LayoutScrollView.AttachSpace(horizontalGroup, LayoutScrollView.MainRightSpace, 1, -1);
        }
        LayoutScrollView.RefreshScrollView(true);

        bPaging = bPagingSave;
    }

    /// <summary>
    /// Sorts the given list in place by modTime, descending, and returns that same list; modTimes
    /// 5, 9 and 7 come out as 9, 7, 5. Equal times compare as 0, and List.Sort is not stable, so
    /// their relative order may change.
    /// </summary>
    private List<PlayerNotice> SortPlayerNotice(List<PlayerNotice> PlayerNotices)
    {
        PlayerNotices.Sort(delegate (PlayerNotice left, PlayerNotice right)
        {
            if (left.modTime == right.modTime) return 0;
            else if (left.modTime < right.modTime) return 1;
            else return -1;
        });
        return PlayerNotices;
    }

    RsUILayoutItem mLayoutItem;
    /// <summary>
    /// A null book switches to the activity sub state and shows the empty sprite. Otherwise the
    /// comment is parsed as GuestBookJson and its avatarJson, if present, as GameFeed_Avatar; a
    /// parse error is only logged, and the slot is shown with whatever was parsed.
    /// </summary>
    public void ShowOneGuestBookDetail(GuestBook book)
    {
        if (book == null)
        {
            SetSubState(eRsUISubState.Guestbook_Activity_show);
            Sprite_Empty_Detail.SetActive(true);
        }
        else
        {
            Sprite_Empty_Detail.SetActive(false);
            List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
            var Item_DATA = new RsUILayoutGuestBookSlot.GuestBookSlotData(book, m_Rect, false);

            if (!string.IsNullOrEmpty(book.comment))
            {
                try
                {
                    Item_DATA.cdComment = RsNetFunction.ToObject<GuestBookJson>(book.comment);
                    if (!string.IsNullOrEmpty(Item_DATA.cdComment.avatarJson))
                    {
                        Item_DATA.commentAvatar = RsNetFunction.ToObject<GameFeed_Avatar>(Item_DATA.cdComment.avatarJson);
                    }
                }
                catch (Exception e)
                {
                    RsDebug.LogWarning(eRsDebug.ByTed, e.ToString());
                }
            }

            ItemDatas.Add(Item_DATA);
            UpdateLayoutScroll_Detail(ItemDatas, false);
            // The title uses the parsed comment's nickName and is set only when the sub state call
            // returns true and the comment was parsed.
            if (SetSubState(eRsUISubState.Guestbook_Activity_show))
            {
                if (Item_DATA.cdComment != null)
                {
                    CDGuestBook.Get.ActivityTitle = string.Format(RsString.Get(Ref_UIString.Title_Guestbook_Other), Item_DATA.cdComment.nickName);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole detail layout from ItemDatas on every call; bShowPosSave keeps the
    /// current scroll position, otherwise the saved start position is cleared.
    /// </summary>
    void UpdateLayoutScroll_Detail(List<RsUILayoutItem.DrawData> ItemDatas, bool bShowPosSave = false)
    {
        if (bShowPosSave)
        {
            GuestBookScrollView.ShowPositionToStartPosition();
        }
        else
        {
            GuestBookScrollView.ClearStartPosition();
        }

        if (GuestBookScrollView != null)
        {
            GuestBookScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);

            if (GuestBookScrollView.MainTopSpace > 0) GuestBookScrollView.AddSpace(1, GuestBookScrollView.MainTopSpace);

            RsUILayoutGroup vertivalGroup = GuestBookScrollView.BeginVertical("Timeline_BeginVertical", eRsLayoutAlign.Center, -1, null, null);

            int row = 0;
            RsDebug.Log(eRsDebug.ByTed, "UpdateLayoutScroll : ItemDatas.Count = " + ItemDatas.Count);
            if (ItemDatas.Count > 0)
            {
                Sprite_Empty_Detail.SetActive(false);
            }
            else
            {
                Sprite_Empty_Detail.SetActive(true);
            }

            for (int i = 0; i < ItemDatas.Count; i++)
            {
                GuestBookScrollView.BeginHorizontal(string.Format("Request_BeginHorizontal. Row : {0}", row.ToString()), eRsLayoutAlign.TopLeft, -1, null, null);

                if (GuestBookScrollView.MainLeftSpace > 0) GuestBookScrollView.AddSpace(GuestBookScrollView.MainLeftSpace, 1);

                RsUILayoutItem.DrawData drawData = ItemDatas[i];
                Type prefabType = typeof(RsUILayoutGuestBookSlot);
                if (prefabType == null)
                {
                    RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowRequest.UpdateLayoutScroll GetPrefabType() is Null");
                    return;
                }

                // Holds only the last slot added here, which ResetDetailView later detaches.
                mLayoutItem = GuestBookScrollView.AddItem(prefabType, drawData, -1);

                GuestBookScrollView.EndHorizontal();
                ++row;
            }
            if (GuestBookScrollView.MainBottomSpace > 0) GuestBookScrollView.AddSpace(1, GuestBookScrollView.MainBottomSpace);

            GuestBookScrollView.EndVertical();

            GuestBookScrollView.EndLayoutScroll();
            GuestBookScrollView.RefreshScrollView(true);
        }

        GuestBookScrollView.ApplyStartPosition();
    }

    public void ResetDetailView()
    {
        if(mLayoutItem != null)
            mLayoutItem.Detach();
    }


    /// <summary>
    /// Maps notice slot data to RsUILayoutTimelinePlayerNoticeSlot and paging data to
    /// RsUILayoutPagingSlot; anything else, or null, gives null, which makes the callers log an
    /// error and stop.
    /// </summary>
    Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutTimelinePlayerNoticeSlot.SlotData slot0 = drawData as RsUILayoutTimelinePlayerNoticeSlot.SlotData;
            if (slot0 != null) return typeof(RsUILayoutTimelinePlayerNoticeSlot);
            RsUILayoutPagingSlot.SlotData slot1 = drawData as RsUILayoutPagingSlot.SlotData;
            if (slot1 != null) return typeof(RsUILayoutPagingSlot);
        }
        return null;
    }
    /// <summary>
    /// Forwards to the RsUISubState found on this GameObject in OnAwakeUI and returns its result.
    /// </summary>
    public bool SetSubState(eRsUISubState state)
    {
        return SubState.SetState(state, false);
    }
}
