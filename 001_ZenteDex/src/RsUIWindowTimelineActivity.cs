/*
 * Shows the player's timeline notices as a vertically scrolling list that loads in pages. Showing
 * the window requests the first page at offset 0, and each batch passed to AddPlayerNotice is
 * stored, sorted and attached as one row per TIMELINE notice under VerticalGroup. A paging slot
 * sits below those rows. When a notice slot scrolls into view, OnLayoutEvent asks for the next
 * page at Nextoffset, gated by bPaging and bPageRequested. CDTimeline.IsNoticeEmpyt is kept in
 * step with the number of attached notice items.
 */
using System.Collections.Generic;
using UnityEngine;

using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDTimeline))]
public class RsUIWindowTimelineActivity : RsUIWindow
{
    public RsUILayoutScrollView LayoutScrollView = null;
    /// <summary>
    /// Holds attached notice slot items only. The paging slot is added through AddItem and never
    /// stored here, so this count alone decides IsNoticeEmpyt.
    /// </summary>
    List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    /// <summary>
    /// Every notice received so far. It is appended to and re-sorted on each batch, and OnHideAfter
    /// does not clear it.
    /// </summary>
    List<PlayerNotice> mPlayerNotices = new List<PlayerNotice>();
    /// <summary>
    /// Set by InitLayoutScroll. Notice rows are attached into this group after the skeleton is
    /// built.
    /// </summary>
    RsUILayoutGroup VerticalGroup;
    int Nextoffset = 0;
    /// <summary>
    /// True while more pages may be requested. AddPlayerNotice turns it off on an empty batch and
    /// on again whenever it builds a fresh skeleton.
    /// </summary>
    bool bPaging = false;
    /// <summary>
    /// Set when a page request is sent and cleared in AddPlayerNotice and OnShowAfter, so at most
    /// one paging request goes out between batches.
    /// </summary>
    bool bPageRequested = false;
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetContext(CDTimeline.Get);
        LayoutScrollView.onLayoutEvent = OnLayoutEvent;
        // Reset to not-empty until the first batch decides otherwise.
        CDTimeline.Get.IsNoticeEmpyt = false;
    }
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.Visible)
        {
            var drawdata = item.GetDrawData<RsUILayoutTimelinePlayerNoticeSlot.SlotData>();
            if (drawdata == null)
                return;
            // Fires whenever any notice slot becomes visible; while bPaging is set, only one request
            // for the next page at Nextoffset is outstanding until its reply arrives.
            if (bPaging && !bPageRequested)// 라벨 paginng 때문에 비쥬얼된 라벨 한번 무조건 넘어감.
            {
                bPageRequested = true;
                Timeline_GetPlayerNotices(Nextoffset);
            }
        }
    }
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // Cleared so that a visible slot in the new listing can request the next page.
        bPageRequested = false;
        Timeline_GetPlayerNotices(0);
    }
    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // Dropping the items and the layout makes the next batch rebuild the skeleton, because
        // AddPlayerNotice only calls InitLayoutScroll when LayoutItems is empty.
        LayoutItems.Clear();
        LayoutScrollView.ClearLayout();
    }
    public void Timeline_GetPlayerNotices(int offset)
    {
        // Nextoffset is computed before sending. With offset 0 and a TIMELINE_BODY_LOADING_COUNT
        // of 20, the next page is requested at 20.
        Nextoffset = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
        RsTask.Get.Request(RsRequest._Timeline_GetPlayerNotices(offset));
    }
    public void RemoveLayoutItem(long removednoticeSeq)
    {
        foreach (RsUILayoutItem item in LayoutItems)
        {
            var drawData = item.mDrawData as RsUILayoutTimelinePlayerNoticeSlot.SlotData;
            if (drawData == null)
                continue;

            if (drawData.Notice.noticeSeq == removednoticeSeq)
            {
                item.Detach();
                LayoutItems.Remove(item);
                // Only the first matching item is removed. The break also leaves the foreach
                // before the modified list is enumerated again, which would throw.
                break;
            }
        }
        LayoutScrollView.RefreshScrollView();
        CDTimeline.Get.IsNoticeEmpyt = LayoutItems.Count == 0;
    }
    public void AddPlayerNotice(List<PlayerNotice> Notices)
    {
        if (!IsShowWindow)
            ShowWindow();

        bPageRequested = false;

        if (Notices.Count == 0)
            bPaging = false;

        // An empty LayoutItems means a fresh listing, so the skeleton is built and paging is
        // enabled. This runs after the empty-batch check above.
        if (LayoutItems.Count == 0)
        {
            InitLayoutScroll();
            bPaging = true;
        }

        foreach (PlayerNotice item in Notices)
            mPlayerNotices.Add(item);

        // Sorted newest first by modTime. The slots below are still added from Notices in the
        // order that list has.
        mPlayerNotices = SortPlayerNotice(mPlayerNotices);

        AddLayoutItem(Notices);

        CDTimeline.Get.IsNoticeEmpyt = LayoutItems.Count == 0;
    }
    void InitLayoutScroll()
    {
        LayoutScrollView.ShowPositionToStartPosition();
        if (LayoutScrollView != null)
        {
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
            if (LayoutScrollView.MainTopSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);

            // Notice rows go into this group later through AttachHorizontal. The paging slot sits
            // in a separate group after it, so new rows appear above the paging slot.
            VerticalGroup = LayoutScrollView.BeginVertical("TimelineActivity_Slot_BeginVertical");

            if (LayoutScrollView.MainBottomSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);

            LayoutScrollView.EndVertical();

            LayoutScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot");
            LayoutScrollView.BeginHorizontal(string.Format("TimelineActivity_PageMoreSlot_BeginHorizontal. "));
            RsUILayoutItem.DrawData paging = new RsUILayoutPagingSlot.SlotData();
            var pagingType = GetPrefabType(paging);
            if (pagingType == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelineActivity.InitLayoutScroll PAGING GetPrefabType() is Null");
                // Returning here skips EndLayoutScroll, the refresh and ApplyStartPosition.
                return;
            }
            LayoutScrollView.AddItem(pagingType, paging);
            LayoutScrollView.EndHorizontal();
            LayoutScrollView.EndVertical();

            LayoutScrollView.EndLayoutScroll();
            LayoutScrollView.RefreshScrollView();
        }
        LayoutScrollView.ApplyStartPosition();
    }
    public void AddLayoutItem(List<PlayerNotice> Notices)
    {
        if (Notices == null || Notices.Count == 0)
            return;

        // Paging is switched off while rows are attached and refreshed, so Visible events raised
        // during the build cannot request another page. The saved value is restored at the end.
        bool bpage = bPaging;
        bPaging = false;

        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        foreach (PlayerNotice notice in Notices)
        {
            // Only TIMELINE-group notices get a slot. Notices from other groups are kept in
            // mPlayerNotices but never drawn.
            if (notice.noticeGroup != PlayerNotice.NoticeGroup.TIMELINE)
                continue;
            ItemDatas.Add(new RsUILayoutTimelinePlayerNoticeSlot.SlotData(notice));
        }

        for (int i = 0; i < ItemDatas.Count; i++)
        {
            RsUILayoutGroup subbody = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AttachSpace(subbody, LayoutScrollView.MainLeftSpace, 1);
            RsUILayoutItem.DrawData drawData = ItemDatas[i];
            var type = GetPrefabType(drawData);
            if (type == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelineActivity.AddLayoutItem GetPrefabType() is Null");
                // This return skips the final restore, which leaves bPaging false.
                return;
            }

            RsUILayoutItem item = LayoutScrollView.AttachItem(subbody, type, drawData);
            if (item != null)
                LayoutItems.Add(item);

            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AttachSpace(subbody, LayoutScrollView.MainRightSpace, 1);
        }

        LayoutScrollView.RefreshScrollView();
        bPaging = bpage;
    }
    /// <summary>
    /// Maps draw data to the slot component type that renders it. Null or unknown data gives null,
    /// and callers log that and stop.
    /// </summary>
    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            var bodySlotData = drawData as RsUILayoutTimelinePlayerNoticeSlot.SlotData;
            if (bodySlotData != null)
                return typeof(RsUILayoutTimelinePlayerNoticeSlot);

            var pagingSlotData = drawData as RsUILayoutPagingSlot.SlotData;
            if (pagingSlotData != null)
                return typeof(RsUILayoutPagingSlot);
        }
        return null;
    }
    List<PlayerNotice> SortPlayerNotice(List<PlayerNotice> PlayerNotices)
    {
        // Sorts in place by modTime, larger first, so times 5 and 9 come out as 9, 5. Equal times
        // compare as 0, and List.Sort is not stable, so their relative order may change.
        PlayerNotices.Sort(
            delegate (PlayerNotice left, PlayerNotice right)
            {
                if (left.modTime == right.modTime)
                {
                    return 0;
                }
                else if (left.modTime < right.modTime)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        );


        return PlayerNotices;
    }
}
