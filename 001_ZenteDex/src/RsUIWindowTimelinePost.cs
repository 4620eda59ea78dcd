/*
 * Shows one timeline article and its comments in a vertical scroll layout and keeps the rows in
 * step with server replies. Open builds a fixed layout of an article row, a 'more comments' row
 * and an empty comment group, then requests the first page. AddComment appends each page into that
 * group while Nextoffset tracks paging. Other handlers edit rows in place after likes, deletions,
 * profile changes or blocks, using LayoutItems for comment rows and LayoutItemArticle for the
 * article row. Input handling writes RemainText and IsWriteComment into CDTimeline, the context
 * the window is bound to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDTimeline))]
public class RsUIWindowTimelinePost : RsUIWindow
{
    public RsUILayoutScrollView LayoutScrollView;

    /// <summary>
    /// The article row, kept apart from LayoutItems; the comment-count, like and profile updates
    /// reach the article through this field.
    /// </summary>
    private RsUILayoutItem LayoutItemArticle;

    /// <summary>
    /// Comment rows attached into VerticalGroup, plus rows added through the DrawData overload;
    /// emptied on show, on hide and when the first page of comments arrives.
    /// </summary>
    private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    private RsUILayoutItem CommentMoreLayoutItem;
    /// <summary>
    /// Number of the comment to scroll to and animate once the next batch is laid out; -1 means
    /// none is pending.
    /// </summary>
    private int WriteCommentNo = -1;
    /// <summary>
    /// The group comment rows are attached to; InitLayoutScroll creates it empty, so adding
    /// comments relies on Open having run first.
    /// </summary>
    private RsUILayoutGroup VerticalGroup = null;
    private RsUILayoutGroup VerticalGroupArticle = null;
    /// <summary>
    /// Holds the 'more comments' row; deactivated once a page returns fewer comments than a full
    /// page.
    /// </summary>
    private RsUILayoutGroup VerticalGroupCommentMore = null;
    /// <summary>
    /// Offset of the next page to request, set to the requested offset plus
    /// TIMELINE_REPLY_LOADING_COUNT before each request.
    /// </summary>
    int Nextoffset = 0;
    public UIInput CommentInput;

    /// <summary>
    /// Article for the Valrinor path, set by Open(Article); CurArticle is the game-feed article
    /// used by the other network path.
    /// </summary>
    ZenteDex.Network.Article mCurArticle;
    GameFeedArticle CurArticle;
    public UIRect ListRect;
    /// <summary>
    /// Cached in OnAwakeUI; the depth shift in Open and RevertPanelDepth applies only to these
    /// panels.
    /// </summary>
    UIPanel[] Panels;
    /// <summary>
    /// True while Panels carry the extra nAddDepth, so the shift is applied once and reverted once.
    /// </summary>
    bool bAddDepth = false;
    public int nAddDepth = 150;
    public int GetLayoutItemCount
    {
        get { return LayoutItems.Count; }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // The character limit and the remaining-count both start from the same server constant, so
        // the counter begins at the maximum.
        CommentInput.characterLimit = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;
        CDTimeline.Get.RemainText = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;
		Panels = this.gameObject.GetComponentsInChildren<UIPanel>();

		this.SetContext(CDTimeline.Get);
    }

    /// <summary>
    /// Requests the page at Nextoffset, which the previous request has already advanced.
    /// </summary>
    public void GetNextComment()
    {
        Timeline_GetTimeLineComments(Nextoffset);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // Each show starts with empty input, no tracked rows, a reset scroll start position and no
        // pending comment focus.
        InputClear();
        LayoutItems.Clear();
        LayoutScrollView.ClearStartPosition();
        LayoutScrollView.ApplyStartPosition();
        WriteCommentNo = -1;

         CDTimeline.Get.RemainText = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        InputClear();
        LayoutItems.Clear();
        // Hiding also clears the layout itself, undoes any depth shift raised by Open and drops
        // the layout event handler.
        LayoutScrollView.ClearLayout();
        RevertPanelDepth();
		LayoutScrollView.onLayoutEvent = null;
	}

    public void InputClear()
    {
        CommentInput.value = string.Empty;
        CommentInput.label.text = string.Empty;
        // Clearing the text also clears IsWriteComment, so the write state matches an empty box.
        CDTimeline.Get.IsWriteComment = false;
        CDTimeline.Get.RemainText = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;
    }

    /// <summary>
    /// The number is only used once the next comment batch arrives, when AddLayoutItem calls
    /// FocusWriteComment.
    /// </summary>
    public void SetWriteCommentNo(int commentNo)
    {
        WriteCommentNo = commentNo;
    }

    public void RevertPanelDepth()
    {

        // Subtracts the amount Open added; e.g. with nAddDepth 150, a panel at depth 10 goes to
        // 160 in Open and back to 10 here.
        if (bAddDepth)
        {
            bAddDepth = false;

            foreach (var item in Panels)
            {
                item.depth -= nAddDepth;
            }
        }
    }

    public void Open(ZenteDex.Network.Article ArticleInfo)
    {
        // While the hashtag result window is open, the post's panels are pushed above it by
        // nAddDepth; bAddDepth stops a second Open from stacking the shift.
        if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow)
        {
            if (!bAddDepth)
            {
                bAddDepth = true;

                foreach (var item in Panels)
                {
                    item.depth += nAddDepth;
                }
            }

        }
     
        this.ShowWindow();

        // mCurArticle must be set before InitLayoutScroll, which builds the article row from it,
        // and before the request, which sends its articleId.
        mCurArticle = ArticleInfo;

        InitLayoutScroll();

        // Offset 0 asks for the first page; AddComment recognises it through Nextoffset and clears
        // the old comment rows.
        Timeline_GetTimeLineComments(0);   
    }


    public void Timeline_GetTimeLineComments(int offset)
    {
        // Nextoffset moves on before the reply arrives; e.g. with a page size of 20, requesting
        // offset 0 sets it to 20, so GetNextComment then asks for offset 20.
        Nextoffset = offset + RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT;
        RsTask.Get.Request(RsRequest._Timeline_GetTimeLineComments(mCurArticle.articleId, offset), 100, 0);
    }

    public void AddComment(List<ZenteDex.Network.Comment> Comments)
    {
        // The window is shown first if it is hidden, then the rows are added.
        if (!IsShowWindow)
            this.ShowWindow();
        // Nextoffset equals one page size only after a request at offset 0, so the first page
        // replaces earlier rows and later pages append.
        if (Nextoffset == RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT)
        {
            LayoutItems.Clear();
            VerticalGroup.DetachChildAll();
        }  

        // A short page means no further comments; e.g. 12 comments with a page size of 20 hides
        // the 'more' row.
        if (Comments.Count < RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT)
        {
            if (VerticalGroupCommentMore != null)
                VerticalGroupCommentMore.Active = false;
        }

        AddLayoutItem(Comments);
        
    }

    public void StopAnimLoading()
    {
        if (CommentMoreLayoutItem != null)
        {
            // The loading indicator lives on the 'more' row's draw item, which may not be drawn,
            // hence the null checks.
            RsUILayoutTimelineCommentMoreSlot ItemComp = CommentMoreLayoutItem.GetDrawItem<RsUILayoutTimelineCommentMoreSlot>();
            if (ItemComp != null)
                ItemComp.Loading.SelfDisable();
        }
    }
    
    public void RemoveComment(int CommentNo)
    {
        foreach (RsUILayoutItem item in LayoutItems)
        {
            if (!(item.mDrawData is RsUILayoutTimelineCommentSlot.CommentSlotData))
                continue;

            RsUILayoutTimelineCommentSlot.CommentSlotData data = item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (data.Comment.commentNo == CommentNo)
            {
                // Keeps the article's comment total in step with the removed row.
                mCurArticle.commentCount--;
                

                // The break right after Remove matters: continuing the foreach over the changed
                // list would throw.
                item.Detach();
                LayoutItems.Remove(item);
                LayoutScrollView.RefreshScrollView();
                break;
            }
        }
    }

    /// <summary>
    /// Builds the fixed post layout in this order: top space, the article row between side spaces,
    /// the 'more comments' row, an empty vertical group for comments, and bottom space. Comment
    /// rows are attached into that last group later, so they appear below the 'more' row.
    /// </summary>
    private void InitLayoutScroll()
    {
        LayoutScrollView.ShowPositionToStartPosition();

        if (LayoutScrollView != null)
        {
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);

            if(LayoutScrollView.MainTopSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);

            VerticalGroupArticle = LayoutScrollView.BeginVertical("TimelinePost_BeginVertical Article");
            LayoutScrollView.BeginHorizontal(string.Format("TimelinePost_BeginHorizontal Article"));
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainLeftSpace, 1);

            RsUILayoutItem.DrawData data = new RsUILayoutTimelineArticleSlot.ArticleSlotData(mCurArticle, ListRect, eRsWindowType.TimeLine_post);
            Type t = GetPrefabType(data);
            
            // With no slot type the method returns here, before the groups are closed and before
            // ApplyStartPosition runs.
            if (t == null)
                return;
            LayoutItemArticle = LayoutScrollView.AddItem(t, data);

            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainRightSpace, 1);

            LayoutScrollView.EndHorizontal();
            LayoutScrollView.EndVertical();

            // CommentsMoreBtn
            VerticalGroupCommentMore = LayoutScrollView.BeginVertical("TimelinePost_BeginVertical COMMENT_MORE");
            LayoutScrollView.BeginHorizontal(string.Format("TimelinePost_BeginHorizontal COMMENT_MORE"));

            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainLeftSpace, 1);

            RsUILayoutItem.DrawData dataCommentMore = new RsUILayoutTimelineCommentMoreSlot.CommentMoretSlotData();
            Type commentMoreType = GetPrefabType(dataCommentMore);

            if (commentMoreType == null)
                return;
            CommentMoreLayoutItem = LayoutScrollView.AddItem(commentMoreType, dataCommentMore);
            

            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainRightSpace, 1);

            LayoutScrollView.EndHorizontal();
            LayoutScrollView.EndVertical();



            // Opened and closed with nothing inside; the AddLayoutItem overloads fill it later
            // through AttachSpace and AttachItem.
            VerticalGroup = LayoutScrollView.BeginVertical("Timeline_Post_BeginVertical Comment");


            LayoutScrollView.EndVertical();


            if (LayoutScrollView.MainBottomSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);

            LayoutScrollView.EndLayoutScroll();

            LayoutScrollView.RefreshScrollView();

            
        }
        // This runs after the layout is built and refreshed, so the start position is applied to
        // the finished layout.
        LayoutScrollView.ApplyStartPosition();
    }

    public void AddLayoutItem(List<ZenteDex.Network.Comment> comments)
    {
        // Clears any layout event handler before the batch is attached.
        LayoutScrollView.onLayoutEvent = null;
        foreach (ZenteDex.Network.Comment comment in comments)
        {
            // A comment gets no row when its author is blocked in either direction or its
            // preference is DISCARD or REPORT.
            if (ZenteDex.GameContext.CDFriend.Get.IsBlockValrinorFriend(comment.playerId))
                continue;
            if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(comment.playerId))
                continue;
            if (comment.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.DISCARD
                || comment.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.REPORT)
                continue;
            
            // Each row is attached without a refresh, using insert position 0 instead of the
            // default -1; a single refresh follows the loop.
            AddLayoutItem(comment, false, 0);
        }

        LayoutScrollView.RefreshScrollView();
        
        // Focusing comes after the refresh so the row has its final rect; FocusWriteComment then
        // resets WriteCommentNo.
        if (WriteCommentNo != -1)
            FocusWriteComment();

    }

    /// <summary>
    /// Adds one comment row into VerticalGroup between optional left and right spaces; when
    /// bRefresh is false the caller must refresh the scroll view.
    /// </summary>
    public void AddLayoutItem(ZenteDex.Network.Comment addcomment, bool bRefresh = true, int insertPosition = -1)
    {

        if (LayoutScrollView.MainLeftSpace > 0)
            LayoutScrollView.AttachSpace(VerticalGroup, LayoutScrollView.MainLeftSpace, 1);

        RsUILayoutItem.DrawData data = new RsUILayoutTimelineCommentSlot.CommentSlotData(addcomment, ListRect);
        Type t = GetPrefabType(data);
        
        if (t == null)
        {
            RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowTimelinePost.AddLayoutItem GetPrefabType() is Null");
            return;
        }
            
        RsUILayoutItem item = LayoutScrollView.AttachItem(VerticalGroup, t, data, insertPosition);

        // A row is tracked only when AttachItem returns one, so lookups by comment number see only
        // rows that exist.
        if (item != null)
            LayoutItems.Add(item);

        if (LayoutScrollView.MainRightSpace > 0)
            LayoutScrollView.AttachSpace(VerticalGroup, LayoutScrollView.MainRightSpace, 1);
        
        if(bRefresh) LayoutScrollView.RefreshScrollView();
    }

    /// <summary>
    /// Scrolls the first row whose comment number matches WriteCommentNo to the bottom edge and
    /// plays its new-row tween; WriteCommentNo is cleared whether or not a row matched.
    /// </summary>
    private void FocusWriteComment()
    {
        foreach (RsUILayoutItem item in LayoutItems)
        {
            if (!(item.mDrawData is RsUILayoutTimelineCommentSlot.CommentSlotData))
                continue;

            RsUILayoutTimelineCommentSlot.CommentSlotData data = item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (data.Comment.commentNo == WriteCommentNo)
            {
              
                LayoutScrollView.FocusLayoutRect(item, eRsLayoutAlign.Bottom, 0);
                RsUILayoutTimelineCommentSlot ItemComp = item.GetDrawItem<RsUILayoutTimelineCommentSlot>();
                ItemComp.ExecuteNewTween();
                break;
            }
        }
        WriteCommentNo = -1;
    }

    /// <summary>
    /// Writes the new count into the article row's draw data, updates the slot if it is drawn, and
    /// passes the article on to the main timeline window.
    /// </summary>
    public void RefreshArticleCommentCount(int count)
    {
        RsUILayoutTimelineArticleSlot.ArticleSlotData data = LayoutItemArticle.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
        if (data != null)
            data.mArticle.commentCount = count;

        RsUILayoutTimelineArticleSlot ItemComp = LayoutItemArticle.GetDrawItem<RsUILayoutTimelineArticleSlot>();
        if (ItemComp != null)
            ItemComp.UpdateCommentCount(count);
        if(data.mArticle != null)
            RsUIMode.WindowTimelineMain.UpdateArticle(data.mArticle);
    }

    public void UpdateLoveCount(string articleId, int LoveCount)
    {
        // Only article slots are matched here, and LayoutItems holds only comment rows when it is
        // filled through AddLayoutItem(Comment), so the article row is checked below.
        foreach (RsUILayoutItem item in LayoutItems)
        {
            if (!(item.mDrawData is RsUILayoutTimelineArticleSlot.ArticleSlotData))
                continue;

            RsUILayoutTimelineArticleSlot.ArticleSlotData data = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (data.mArticle.articleId == articleId)
            {
                RsUILayoutTimelineArticleSlot ItemComp = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                ItemComp.UpdateLoveCount(LoveCount);
                break;
            }
        }

        if (LayoutItemArticle != null)
        {
            RsUILayoutTimelineArticleSlot.ArticleSlotData ArticleData = LayoutItemArticle.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            // Matches by article id after checking the draw data and its article, then updates the
            // drawn slot if it exists.
            if (ArticleData != null && ArticleData.mArticle != null && ArticleData.mArticle.articleId == articleId)
            {
                RsUILayoutTimelineArticleSlot ArticleComp = LayoutItemArticle.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                if (ArticleComp != null)
                    ArticleComp.UpdateLoveCount(LoveCount);
            }
        }
    }


    public void UpdateCommentLoveCount(int commentNo, int LoveCount)
    {
        // There is no break here, so every row carrying that comment number is updated.
        foreach (RsUILayoutItem item in LayoutItems)
        {
            if (!(item.mDrawData is RsUILayoutTimelineCommentSlot.CommentSlotData))
                continue;

            RsUILayoutTimelineCommentSlot.CommentSlotData data = item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (data.Comment.commentNo == commentNo)
            {
                RsUILayoutTimelineCommentSlot ItemComp = item.GetDrawItem<RsUILayoutTimelineCommentSlot>();
                ItemComp.UpdateLoveCount(LoveCount);
            }
        }
    }

    /// <summary>
    /// Updates the picture on every comment row written by the local user, then on the article row
    /// if the local user is its author.
    /// </summary>
    public void UpdateMyProfileUrl(string ProfileUrl)
    {
        foreach (RsUILayoutItem item in LayoutItems)
        {
            if (!(item.mDrawData is RsUILayoutTimelineCommentSlot.CommentSlotData))
                continue;

            RsUILayoutTimelineCommentSlot.CommentSlotData data = item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (data.Comment.commenterId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
            {
                RsUILayoutTimelineCommentSlot ItemComp = item.GetDrawItem<RsUILayoutTimelineCommentSlot>();
                ItemComp.UpdateMyProfileUrl(ProfileUrl);
            }
        }

        if (LayoutItemArticle != null)
        {
            RsUILayoutTimelineArticleSlot.ArticleSlotData ArticleData = LayoutItemArticle.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (ArticleData != null
                && ArticleData.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
            {
                RsUILayoutTimelineArticleSlot ItemComp = LayoutItemArticle.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                if(ItemComp != null)
                    ItemComp.UpdateMyProfileUrl(ProfileUrl);    
            }
        }
    }


    /// <summary>
    /// Rebuilds the whole list from RsTimelineMgr, showing the window first if it is hidden.
    /// </summary>
    public void RsfreshList(bool bShowPosSave = false)
    {
        if (!IsShowWindow)
            this.ShowWindow();

        // The Valrinor network uses the Comment list; other networks use the ArticleComment list and
        // the GameFeedArticle set by Open(GameFeedArticle).
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            UpdateList(RsTimelineMgr.Get.Comments);
        else
            UpdateList(RsTimelineMgr.Get.CommentList);
    }

    /// <summary>
    /// Maps a draw-data class to the slot component that renders it: article, comment, 'more
    /// comments' or paging slot. Null or any other data logs an error and returns null, which
    /// callers treat as a stop.
    /// </summary>
    Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutTimelineArticleSlot.ArticleSlotData typeA = drawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (typeA != null)
            {
                return typeof(RsUILayoutTimelineArticleSlot);
            }
            
            RsUILayoutTimelineCommentSlot.CommentSlotData typeB = drawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (typeB != null)
            {
                return typeof(RsUILayoutTimelineCommentSlot);
            }


            RsUILayoutTimelineCommentMoreSlot.CommentMoretSlotData typeC = drawData as RsUILayoutTimelineCommentMoreSlot.CommentMoretSlotData;
            if (typeC != null)
            {
                return typeof(RsUILayoutTimelineCommentMoreSlot);
            }

            RsUILayoutPagingSlot.SlotData typePaging = drawData as RsUILayoutPagingSlot.SlotData;
            if (typePaging != null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }
        RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowTimelinePost.AddLayoutItem GetPrefabType() is Null");
        return null;
    }

    public void OnChangeInput(UILabel label)
    {
        // Newlines become spaces, so a comment stays on one line.
        CommentInput.value = CommentInput.value.Replace("\n", " ");

        // Counts down from the server maximum and never goes below 0; e.g. with a maximum of 200,
        // 50 characters leave 150 and 230 leave 0.
        CDTimeline.Get.RemainText = Math.Max(0, (RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX - label.text.Length));
        if (CDTimeline.Get.RemainText >= 0 && CDTimeline.Get.RemainText <= RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX)
        {
            // Spaces are stripped before the length test, so input made only of spaces does not
            // enable writing.
            string str = label.text.Replace(" ", string.Empty);
            RsDebug.Log(eRsDebug.DalneVik, "str.length = " + str.Length);
            CDTimeline.Get.IsWriteComment = str.Length > 0;
        }
        else
        {
            CDTimeline.Get.IsWriteComment = false;
        }

        EventExecuteUpdateInfo();
    }


    /// <summary>
    /// Adds each draw data as its own horizontal row inside VerticalGroup; an unknown type ends the
    /// method at once, leaving rows already attached in place without the final refresh.
    /// </summary>
    public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        for (int i = 0; i < ItemDatas.Count; i++)
        {
            RsUILayoutGroup itemGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AttachSpace(itemGroup, LayoutScrollView.MainLeftSpace, 1);

            RsUILayoutItem.DrawData data = ItemDatas[i];
            var type = GetPrefabType(data);
            
            if (type == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowTimelinePost.AddLayoutItem GetPrefabType() is Null");
                return;
            }
            RsUILayoutItem item = LayoutScrollView.AttachItem(itemGroup, type, data);
            
            if (item != null)
                LayoutItems.Add(item);
            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AttachSpace(itemGroup, LayoutScrollView.MainRightSpace, 1);
        }
        LayoutScrollView.RefreshScrollView();
    }

    public void RefreshBlockUser(string BlockPlayerId)
    {
        // If the blocked player wrote the article, the whole post closes and the main timeline
        // handles it; otherwise only that player's comments are removed.
        if (mCurArticle.authorId == BlockPlayerId)
        {
            this.CloseWindow();
            RsUIMode.WindowTimelineMain.RefreshBlockUser(BlockPlayerId);
        }
        else
        {
            // 블럭된댓글들 푸쉬
            List<RsUILayoutItem> DetachItem = new List<RsUILayoutItem>();
            // Matches are collected first and detached in a second loop, because removing from
            // LayoutItems inside its own foreach would throw.
            foreach (RsUILayoutItem item in LayoutItems)
            {
                if (!(item.mDrawData is RsUILayoutTimelineCommentSlot.CommentSlotData))
                    continue;

                RsUILayoutTimelineCommentSlot.CommentSlotData data = item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
                if (data.Comment.commenterId == BlockPlayerId)
                {
                    DetachItem.Add(item);
                }
            }

            foreach(RsUILayoutItem item in DetachItem)
            {
                item.Detach();
                LayoutItems.Remove(item);
            }

            LayoutScrollView.RefreshScrollView();
        }
    }
    /// <summary>
    /// Builds the article row for CurArticle followed by one comment row per entry, then rebuilds
    /// the layout from scratch; a null or empty list gives the article row alone.
    /// </summary>
    void UpdateList(List<ArticleComment> Comments)
    {
        List<RsUILayoutItem.DrawData> datas = new List<RsUILayoutItem.DrawData>();
        datas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(CurArticle, ListRect, false));

        if (Comments != null && Comments.Count > 0)
        {

            foreach (var item in Comments)
            {
                datas.Add(new RsUILayoutTimelineCommentSlot.CommentSlotData(item, ListRect));
            }
        }

        UpdateLayoutScroll(datas);
    }

    /// <summary>
    /// Lays out ItemDatas in rows of AutoLayoutItemCountForLine items, filling each row left to
    /// right inside one vertical group.
    /// </summary>
    private void UpdateLayoutScroll(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        if (LayoutScrollView != null)
        {
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);

            RsUILayoutGroup group = LayoutScrollView.BeginVertical("TimelinePost_BeginVertical");
            
            int row = 0;
            int idx = 0;
            // The row count rounds up; e.g. 7 items at 3 per line gives 7 / 3 = 2, and the
            // remainder of 1 adds a third row holding one item.
            int maxRow = ItemDatas.Count / LayoutScrollView.AutoLayoutItemCountForLine;
            if (ItemDatas.Count % LayoutScrollView.AutoLayoutItemCountForLine != 0)
                ++maxRow;

            for (int i = 0; i < maxRow; ++i)
            {
                LayoutScrollView.BeginHorizontal(string.Format("TimelinePost_BeginHorizontal. Row : {0}", row.ToString()));

                for (int j = 0; j < LayoutScrollView.AutoLayoutItemCountForLine; ++j)
                {
                    // The last row stops early once every item is placed.
                    if (ItemDatas.Count > idx)
                    {
                        RsUILayoutItem.DrawData data = ItemDatas[idx];
                        Type t = GetPrefabType(data);
                        
                        if (t == null)
                        {
                            RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowTimelinePost.UpdateLayoutScroll GetPrefabType() is Null");
                            // Returning here skips EndVertical, EndLayoutScroll and the update
                            // event.
                            return;
                        }
                        
                        LayoutScrollView.AddItem(t, data);
                        ++idx;
                    }
                    else
                        break;
                }
                LayoutScrollView.EndHorizontal();
                row++;
            }

            LayoutScrollView.EndVertical();
            LayoutScrollView.EndLayoutScroll();
            LayoutScrollView.RefreshScrollView();
        }

        // The update event fires even when LayoutScrollView is null.
        EventExecuteUpdateInfo();
    }

    


    public void OnClickCommentWrite()
    {
        // On Valrinor the summary log is written first, then the write is refused if the article's
        // author has blocked the local player: a message shows, the post closes and the main
        // timeline refreshes for that author.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.timeline_writeComment, mCurArticle.authorId);
            if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(mCurArticle.authorId))
            {
                RsString.MsgBox(Ref_MessageBox.Blocked_User_Timeline_Reply_Failed);
                this.CloseWindow();
                RsUIMode.WindowTimelineMain.RefreshBlockUser(mCurArticle.authorId);
            }
            else
            {
                WriteComment comment = new WriteComment();

                // Sends the local network user id as authorId, along with level and nickname; the
                // text is read from the input's label and tagPlayerIds stays null.
                comment.authorId = RsNetwork.Get.UserID;
                comment.articleId = mCurArticle.articleId;
                comment.content = CommentInput.label.text;
                comment.commenterLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
                comment.commenterNickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
                comment.tagPlayerIds = null;

                RsTask.Get.Request(RsRequest._Timeline_WriteComment(comment), 100, 0);
            }
        }
        else
        {
            // The other network path uses CurArticle from Open(GameFeedArticle) and the profile
            // user id, and sends no level or nickname.
            WriteComment comment = new WriteComment();

            comment.authorId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            comment.articleId = CurArticle.articleId;
            comment.content = CommentInput.label.text;
            comment.tagPlayerIds = null;

            RsTask.Get.Request(RsRequest._Timeline_WriteComment(comment), 100, 0);
        }
    }

    /// <summary>
    /// Only stores the article; nothing is shown or requested here.
    /// </summary>
    public void Open(GameFeedArticle Article)
    {
        CurArticle = Article;
    }
    
    /// <summary>
    /// The same rebuild as the ArticleComment overload, but built from mCurArticle and network
    /// Comment entries, with the article row created for the TimeLine_post window type.
    /// </summary>
    void UpdateList(List<ZenteDex.Network.Comment> Comments)
    {
        List<RsUILayoutItem.DrawData> datas = new List<RsUILayoutItem.DrawData>();
        datas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(mCurArticle, ListRect, eRsWindowType.TimeLine_post));

        if (Comments != null && Comments.Count > 0)
        {

            foreach (ZenteDex.Network.Comment item in Comments)
            {
                datas.Add(new RsUILayoutTimelineCommentSlot.CommentSlotData(item, ListRect));
            }
        }

        UpdateLayoutScroll(datas);
    }

   
}
