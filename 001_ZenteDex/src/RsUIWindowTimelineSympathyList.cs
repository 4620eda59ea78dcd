/*
 * Shows a paged list of the players who loved an article or a comment, or who shared an article.
 * Open or OpenShare records which list is wanted and requests the first page at offest, then
 * advances offest by one page size. SetLovePlayers receives each page and fills the shared
 * CDTimeline header fields. It then appends rows to the scroll view and sets bPaging when the page
 * was full. When the paging slot at the end of the list is attached, OnLayoutEvent requests the
 * next page of the same list type. Hiding the window resets offset, items and the love count, but
 * it keeps the built layout skeleton.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDTimeline))]
public class RsUIWindowTimelineSympathyList : RsUIWindow
{
    /// <summary>
    /// Chooses which request OnLayoutEvent repeats for later pages, and which title SetLovePlayers
    /// shows.
    /// </summary>
    private enum ListType
    {
        Article_Love,
        Comment_Love,
        Article_Share,
    }

    public RsUILayoutScrollView LayoutScrollView;
    private RsUILayoutGroup VerticalGroup;

    [HideInInspector]
    public string mArticleId;
    public int mCommentNo;
    private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    private ListType eListType;

    /// <summary>
    /// The server offset for the next page request. It goes up by TIMELINE_BODY_LOADING_COUNT each
    /// time a request is sent, and it is reset to zero on hide.
    /// </summary>
    private int offest;
    /// <summary>
    /// Set when a full page arrives, and cleared once the next page is requested in OnLayoutEvent.
    /// </summary>
    private bool bPaging;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(CDTimeline.Get);

        offest = 0;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        LayoutScrollView.ClearStartPosition();
        LayoutScrollView.ApplyStartPosition();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        LayoutItems.Clear();
       
        // VerticalGroup is only emptied, not cleared to null, so UpdateLayoutScroll reuses the
        // existing skeleton instead of calling InitLayoutScroll again.
        if (VerticalGroup != null)
            VerticalGroup.DetachChildAll();

        offest = 0;

        CDTimeline.Get.LoveUserCount = 0;
    }

    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.AttachCompleted:
                {
                    // Only the paging slot's attach triggers a fetch, and other slot types return
                    // here. With a page size of 20, Open requests offset 0 and sets offest to 20.
                    // A full reply of 20 sets bPaging, so the paging slot's attach requests offset
                    // 20 and sets offest to 40. A reply of 7 leaves bPaging false and stops
                    // paging.
                    RsUILayoutPagingSlot.SlotData slotData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
                    if (slotData == null)
                        return;

                    if (bPaging)
                    {
                        switch (eListType)
                        {
                            case ListType.Article_Love:
                                RsTask.Get.Request(RsRequest._Timeline_GetLoveReaders(offest, mArticleId));
                                break;
                            case ListType.Comment_Love:
                                RsTask.Get.Request(RsRequest._Timeline_GetLoveCommentReaders(offest, mArticleId, mCommentNo));
                                break;
                            case ListType.Article_Share:
                                RsTask.Get.Request(RsRequest._Timeline_GetSharingReaders(offest, mArticleId));
                                break;
                        }

                        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
                        // Clearing the flag means that further attach events for the paging slot
                        // send nothing until another full page arrives.
                        bPaging = false;
                    }
                }
                break;
        }
    }

    public void Open(string articleId)
    {
        eListType = ListType.Article_Love;

        mArticleId = articleId;
        RsTask.Get.Request(RsRequest._Timeline_GetLoveReaders(offest, mArticleId));

        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
    }

    public void Open(string articleId, int commentNo)
    {
        eListType = ListType.Comment_Love;

        mArticleId = articleId;
        mCommentNo = commentNo;
        RsTask.Get.Request(RsRequest._Timeline_GetLoveCommentReaders(offest, mArticleId, commentNo));

        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
    }

    public void OpenShare(string articleId)
    {
        eListType = ListType.Article_Share;

        mArticleId = articleId;
        RsTask.Get.Request(RsRequest._Timeline_GetSharingReaders(offest, mArticleId));

        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
    }

    public void SetLovePlayers(List<BriefPlayer> players, int LoveCount)
    {
        // A null player list is ignored, so the window is neither shown nor updated.
        if (players == null)
            return;

        CDTimeline.Get.LoveUserCount = LoveCount;
        // A page shorter than the page size is taken as the last one.
        bPaging = players.Count >= RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

		// Sharing lists have no sympathy icon and use the share title and count unit. Both love
		// lists use the sympathy title and unit.
		if (eListType == ListType.Article_Share)
		{
			CDTimeline.Get.IsSympathyIcon = false;
			CDTimeline.Get.Sympathy_title = RsString.Get(Ref_UIString.Btn_post_share);
			CDTimeline.Get.Sympathy_ea = RsString.Get(Ref_UIString.Title_Count);
		}
		else
		{
			CDTimeline.Get.IsSympathyIcon = true;
			CDTimeline.Get.Sympathy_title = RsString.Get(Ref_UIString.Btn_sympathy);
			CDTimeline.Get.Sympathy_ea = RsString.Get(Ref_UIString.Title_Quantity_unit_01);
		}

		ShowWindow();
        UpdateLayoutScroll(players);
        EventExecuteUpdateInfo();
    }

    private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        // Maps draw data to its slot prefab type by its runtime class. Unknown or null data gives
        // null, which callers log and stop on.
        if (drawData != null)
        {
            RsUILayoutTimelineSympthUserSlot.SlotData SlotData = drawData as RsUILayoutTimelineSympthUserSlot.SlotData;
            if (SlotData != null)
                return typeof(RsUILayoutTimelineSympthUserSlot);

            RsUILayoutPagingSlot.SlotData PagingData = drawData as RsUILayoutPagingSlot.SlotData;
            if (PagingData != null)
                return typeof(RsUILayoutPagingSlot);
        }

        return null;
    }

    void InitLayoutScroll()
    {
        LayoutScrollView.ShowPositionToStartPosition();

        if (LayoutScrollView != null)
        {
            // Builds the skeleton once. It is top space, then the slot group kept in
            // VerticalGroup, then a separate group holding one paging slot. Later rows are
            // attached into VerticalGroup, so the paging slot stays after them.
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true);

            if (LayoutScrollView.MainTopSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);

            VerticalGroup = LayoutScrollView.BeginVertical(string.Format("TimelineSympathyList_BeginVertical_SLOT"), eRsLayoutAlign.Center);

            if (LayoutScrollView.MainBottomSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);

            LayoutScrollView.EndVertical();

            LayoutScrollView.BeginVertical(string.Format("TimelineSympathyList_BeginVertical_PAGING "), eRsLayoutAlign.Center);
            LayoutScrollView.BeginHorizontal(string.Format("TimelineSympathyList_BeginHorizontal_PAGING"), eRsLayoutAlign.TopLeft);

            RsUILayoutItem.DrawData PagingData = new RsUILayoutPagingSlot.SlotData();
            Type PagePrefabType = GetPrefabType(PagingData);
            if (PagePrefabType == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "TimelineSympathyList.InitLayoutScroll PAGING GetPrefabType() is Null");
                return;
            }

            LayoutScrollView.AddItem(PagePrefabType, PagingData);

            LayoutScrollView.EndHorizontal();
            LayoutScrollView.EndVertical();

            LayoutScrollView.EndLayoutScroll();

            LayoutScrollView.RefreshScrollView();
        }

        LayoutScrollView.ApplyStartPosition();
    }

    void UpdateLayoutScroll(List<BriefPlayer> DisplayItems)
    {
        // Detaching the handler here and re-adding it at the end keeps attach events from firing
        // paging while rows are added. It also stops each call from stacking one more
        // subscription, which would send duplicate page requests.
        LayoutScrollView.onLayoutEvent = null;
        if (VerticalGroup == null)
            InitLayoutScroll();

        List<RsUILayoutItem.DrawData> dataList = new List<RsUILayoutItem.DrawData>();
        for (int i = 0; i < DisplayItems.Count; ++i)
        {
            // Players in either block relation with the user are skipped, so a row can hold fewer
            // players than the page returned.
            if (CDFriend.Get.IsBlockValrinorFriend(DisplayItems[i].playerId))
                continue;
            if (CDFriend.Get.IsBlockerValrinorFriend(DisplayItems[i].playerId))
                continue;

            RsUILayoutTimelineSympthUserSlot.SlotData data = new RsUILayoutTimelineSympthUserSlot.SlotData(DisplayItems[i], 1);
            dataList.Add(data);
        }

        int nLayoutVLine = 0;
        int nDataIndex = 0;
        // The row count rounds up. For example, 7 players at 3 per line gives 7/3 = 2 rows, and
        // the remainder adds a third row that holds one player.
        int nVLineCount = dataList.Count / LayoutScrollView.AutoLayoutItemCountForLine;
        if (dataList.Count % LayoutScrollView.AutoLayoutItemCountForLine != 0)
            nVLineCount += 1;

        for (int v = 0; v < nVLineCount; ++v)
        {
            RsUILayoutGroup HGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft);
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AttachSpace(HGroup, LayoutScrollView.MainLeftSpace, 1, -1);

            for (int h = 0; h < LayoutScrollView.AutoLayoutItemCountForLine; ++h)
            {
                // The inner loop stops as soon as the data runs out, which leaves the last row
                // partly filled.
                if (dataList.Count > nDataIndex)
                {
                    RsUILayoutItem.DrawData data = dataList[nDataIndex];
                    Type PrefabType = GetPrefabType(data);
                    if (PrefabType == null)
                    {
                        RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowTimelineActivity.AddLayoutItem GetPrefabType() is Null");
                        return;
                    }

                    RsUILayoutItem layoutItem = LayoutScrollView.AttachItem(HGroup, PrefabType, data);
                    if (layoutItem != null)
                        LayoutItems.Add(layoutItem);

                    ++nDataIndex;
                }
                else
                    break;
            }

            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AttachSpace(HGroup, LayoutScrollView.MainRightSpace, 1, -1);

            ++nLayoutVLine;
        }

        LayoutScrollView.RefreshScrollView();
        LayoutScrollView.onLayoutEvent += OnLayoutEvent;
    }
}
