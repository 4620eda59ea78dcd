/*
 * Shows the timeline articles found for one hashtag as a paged, scrolling list. Open resets the
 * layout, builds the skeleton, stores the tag in CDTimeline.SelectTag and asks for article ids at
 * offset 0. Timeline_TagGetArticles turns a page of ids into an article request, and AddArticle
 * filters the articles and attaches one row for each. Paging is driven by the paging slot below
 * the rows: when it becomes visible, OnLayoutEvent requests the next page at Nextoffset. The
 * onLayoutEvent hook is set only after rows are added and is removed on reset, on hide or when an
 * id page comes back empty.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDTimeline))]
public class RsUIWindowTimelineHashTagResult : RsUIWindow
{
    public RsUILayoutScrollView LayoutScrollView = null;
    /// <summary>
    /// Passed into every article slot's data.
    /// </summary>
    public UIRect ListRect = null;

    /// <summary>
    /// Holds attached article items only; the paging slot is not stored here.
    /// </summary>
    List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    RsUILayoutGroup VerticalGroup;
    int Nextoffset = 0;
    /// <summary>
    /// Gates OnLayoutEvent. It is set again on every id request and cleared when a page of ids or
    /// articles comes back empty.
    /// </summary>
    bool bPaging = true;
    UIPanel[] Panels = null;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetContext(CDTimeline.Get);
    }
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.Visible)
        {
            // Items without paging-slot data return here, so only the paging slot becoming visible
            // leads to a request.
            var drawdata = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
            if (drawdata == null)
                return;
            if (bPaging)// 라벨 paginng 때문에 비쥬얼된 라벨 한번 무조건 넘어감.
                Timeline_TagGetArticleIds(Nextoffset);
        }

    }
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }
    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        LayoutItems.Clear();
        LayoutScrollView.ClearLayout();
        // Removing the hook stops layout events raised while hidden from sending requests.
        LayoutScrollView.onLayoutEvent = null;
    }

    public void Open(string Tag)
    {
        if (RsUIMode.WindowTimelinePost.IsShowWindow == true)
            RsUIMode.WindowTimelinePost.RevertPanelDepth();

        // Clearing first means a new tag always starts from an empty list and a new skeleton, even
        // if the window already shows another tag's results. The hook stays off until
        // AddLayoutItem attaches rows.
        LayoutItems.Clear();
        LayoutScrollView.ClearLayout();
        LayoutScrollView.onLayoutEvent = null;
        InitLayoutScroll();
        CDTimeline.Get.SelectTag = Tag;
        Timeline_TagGetArticleIds(0);

    }
    public void Timeline_TagGetArticleIds(int offset)
    {
        string tag = CDTimeline.Get.SelectTag;
        // Every '#' is stripped before the request, so '#abc' is searched as 'abc'.
        tag = tag.Replace("#", string.Empty);

        bPaging = true;
        // The next offset is one page further. From 0 with a loading count of 10, it becomes 10.
        Nextoffset = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
        RsTask.Get.Request(RsRequest._Timeline_GetArticleIdsByHashTagReq(tag, offset));
    }

    public void Timeline_TagGetArticles(List<string> articleIds)
    {
        // A null or empty id list ends paging. The hook is removed and the packet wait window is
        // hidden, since no article request follows.
        if (articleIds != null && articleIds.Count > 0)
        {
            CDTimeline.Get.UIType = CDTimeline.UIArticleType.Tag;
            RsTask.Get.Request(RsRequest._Timeline_GetArticles(articleIds, false));
        }
        else
        {
            bPaging = false;
            LayoutScrollView.onLayoutEvent = null;

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }
    }
    public void AddArticle(List<Article> articles)
    {
        if (!IsShowWindow)
            ShowWindow();

        if (articles.Count == 0)
            bPaging = false;

        // 게시글이 없을때 메세지띄우고 창닫기
        if (LayoutItems.Count == 0 && articles.Count == 0)
        {
            RsString.MsgBox(Ref_GameString.Timeline_Search_No_Result);
            CloseWindow();
            return;
        }

        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        foreach (Article item in articles)
        {
            // Follower-only articles by other players are kept only when friend info exists for
            // the author and IsBothFollow is true. The player's own articles skip this check.
            if (item.openLevel == Article.OpenLevel.FOLLOWER &&
                item.authorId != RsGlobalUserMgr.Get.MyData.Profile.UserID)  //팔로우공개일때
            {
                var oneweek = CDFriend.Get.GetValrinorFriendInfo(item.authorId);
                if (oneweek == null)
                    continue;

                if (!oneweek.IsBothFollow)
                    continue;
            }
            // 미확인/신고글은 리스트에 넣지않는다.
            if (item.preferenceType == ReadingHistory.PreferenceType.REPORT)
                continue;
            if (item.preferenceType == ReadingHistory.PreferenceType.DISCARD)
                continue;

            ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(item, ListRect, eRsWindowType.TimeLine_HashTagResult));
        }

        // 게시글이 없을때 메세지띄우고 창닫기
        if (LayoutItems.Count == 0 && ItemDatas.Count == 0)
        {
            RsString.MsgBox(Ref_GameString.Timeline_Search_No_Result);
            CloseWindow();
            return;
        }

        AddLayoutItem(ItemDatas);
    }
    void InitLayoutScroll()
    {
        // The start position is cleared before the skeleton is rebuilt and applied after it, so
        // every new search starts from the start position.
        LayoutScrollView.ClearStartPosition();
        if (LayoutScrollView != null)
        {
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
            if (LayoutScrollView.MainTopSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);

            // Article rows are attached into this group later. The paging slot follows in its own
            // group, so it stays below every row.
            VerticalGroup = LayoutScrollView.BeginVertical("Timeline_Post_BeginVertical");
            LayoutScrollView.EndVertical();

            LayoutScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot");
            LayoutScrollView.BeginHorizontal(string.Format("Post_BeginHorizontal. PageMoreSlot"));
            RsUILayoutItem.DrawData paging = new RsUILayoutPagingSlot.SlotData();
            var pagingType = GetPrefabType(paging);
            if (pagingType == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelinePost.InitLayoutScroll PAGING GetPrefabType() is Null");
                // Returning here skips EndLayoutScroll and the position and refresh calls that
                // follow.
                return;
            }
            LayoutScrollView.AddItem(pagingType, paging);
            LayoutScrollView.EndHorizontal();
            LayoutScrollView.EndVertical();
            if (LayoutScrollView.MainBottomSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);
            LayoutScrollView.EndLayoutScroll();
        }
        LayoutScrollView.ApplyStartPosition();
        LayoutScrollView.RefreshScrollView();
    }
    public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        // The hook is off while rows are attached and the view refreshed, so the paging slot's
        // visibility during the build does not request a page. Setting it afterwards arms the next
        // request.
        LayoutScrollView.onLayoutEvent = null;
        for (int i = 0; i < ItemDatas.Count; i++)
        {
            RsUILayoutGroup subbody = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AttachSpace(subbody, LayoutScrollView.MainLeftSpace, 1);
            RsUILayoutItem.DrawData drawData = ItemDatas[i];
            var type = GetPrefabType(drawData);
            if (type == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelinePost.AddLayoutItem GetPrefabType() is Null");
                // An early return leaves the hook unset, so no further pages are requested.
                return;
            }
            RsUILayoutItem item = LayoutScrollView.AttachItem(subbody, type, drawData);
            if (item != null)
                LayoutItems.Add(item);
            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AttachSpace(subbody, LayoutScrollView.MainRightSpace, 1);
        }
        LayoutScrollView.RefreshScrollView();
        LayoutScrollView.onLayoutEvent = OnLayoutEvent;
    }
    public void UpdateMyProfileUrl(string ProfileUrl)
    {
        // Only the first listed article by the current user gets the new URL; the loop stops
        // there.
        foreach (RsUILayoutItem item in LayoutItems)
        {
            var drawData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (drawData == null)
                continue;

            if (drawData.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
            {
                var slot = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                if (slot != null)
                    slot.UpdateMyProfileUrl(ProfileUrl);
                break;
            }
        }
    }


    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            var bodySlotData = drawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (bodySlotData != null)
                return typeof(RsUILayoutTimelineArticleSlot);

            var pagingSlotData = drawData as RsUILayoutPagingSlot.SlotData;
            if (pagingSlotData != null)
                return typeof(RsUILayoutPagingSlot);
        }
        return null;
    }

    public void RefreshBlockUser(string BlockPlayerId)
    {
        // Matches are collected first and removed in a second loop, because removing from
        // LayoutItems inside its own foreach would throw.
        List<RsUILayoutItem> removeItems = new List<RsUILayoutItem>();

        foreach (RsUILayoutItem item in LayoutItems)
        {
            var drawData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (drawData == null)
                continue;

            if (drawData.mArticle.authorId == BlockPlayerId)
                removeItems.Add(item);
        }

        foreach (RsUILayoutItem item in removeItems)
        {
            item.Detach();
            LayoutItems.Remove(item);
        }

        LayoutScrollView.ClearStartPosition();
        LayoutScrollView.ApplyStartPosition();
        LayoutScrollView.RefreshScrollView();

        // The flag is only ever set true here. It is not cleared when items remain.
        if (LayoutItems.Count == 0)
            CDTimeline.Get.IsArticleEmpty = true;
    }
}
