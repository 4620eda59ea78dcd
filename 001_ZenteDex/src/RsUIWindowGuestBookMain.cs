/*
 * Shows one user's guest book as a paged scrolling list and keeps it matched to server replies.
 * hostId picks whose book is shown; InitByMainButton, InitWithHostId and ChangeGuestBook set it.
 * OnRefresh then resets paging state, rebuilds the layout and requests the notice first.
 * SetGuestBookNotice stores any notice and asks for the first page. SetGuestBookDatas merges a
 * batch into mGuestBookList, sorts it and attaches layout items, and each draw of the paging slot
 * asks for the next page. Comments and deletions patch both mGuestBookList and
 * GuestBookLayoutItemDatas in place, then refresh the scroll view.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDGuestBook))]
public class RsUIWindowGuestBookMain : RsUIWindow
{
    public RsUILayoutScrollView GuestBookScrollView;
    public GameObject Widget_Alarm;
    public RsUIButton Button_Write_Main;
    public RsUIButton Button_Write_Friend;
    public GameObject Sprite_Empty;
    public UIRect m_Rect;

    [HideInInspector] public RsUISubState SubState;

    /// <summary>
    /// Offset of the most recent page request, copied from offset in LoadGuestBook.
    /// </summary>
    private int lastoffset = 0;
    /// <summary>
    /// While true, drawing the paging slot requests the next page. AddLayoutItem clears it while
    /// attaching items.
    /// </summary>
    private bool bPaging;

    //페이징 관련
    public bool hasNotice = false;
    /// <summary>
    /// Start index of the next page. It is advanced by GUESTBOOK_LOADING_COUNT each time the paging
    /// slot is drawn and reset to 0 by init and ChangeGuestBook.
    /// </summary>
    public int offset = 0;
    /// <summary>
    /// OpenGuestBook overwrites this with GUESTBOOK_LOADING_COUNT before the first page is
    /// requested.
    /// </summary>
    public int limit = 50;

    /// <summary>
    /// Every loaded entry, the notice included, kept sorted by SortArticle; the layout is built
    /// from this list.
    /// </summary>
    private List<ZenteDex.Network.GuestBook> mGuestBookList = new List<ZenteDex.Network.GuestBook>();

    /// <summary>
    /// Layout items in the scroll view. After InitLayoutScroll the first one is the paging slot,
    /// and entry slots follow it.
    /// </summary>
    private List<RsUILayoutItem> GuestBookLayoutItemDatas = new List<RsUILayoutItem>();
    private List<RsUILayoutDrawItem> GuestBookLayoutDrawItemDatas = new List<RsUILayoutDrawItem>();

    public RsUIButton Button_Refresh;

    public Color SlotColor_Normal = Color.white;
    public Color SlotColor_Sceret = Color.white;
    [HideInInspector] public string avatarSP = "_AVT_";

    /// <summary>
    /// When hostId equals myId the book is the local user's own; see IsMyGuestBook.
    /// </summary>
    [HideInInspector] public string hostId;
    [HideInInspector] public string myId;

    /// <summary>
    /// The notice currently shown; RemoveNotice uses its id.
    /// </summary>
    private ZenteDex.Network.GuestBook currnetNotice;
    private RsUILayoutGroup VerticalGroup;
    /// <summary>
    /// Guards InitByMainButton and InitWithHostId against running twice. init and ChangeGuestBook
    /// clear it again.
    /// </summary>
    private bool hasInit = false;
    /// <summary>
    /// Id of the entry a comment is being written for. OnSubmitComment does nothing while it is
    /// empty, and a successful comment clears it.
    /// </summary>
    private string CommentTarget_GBId = string.Empty;

    void OnEnable()
    {
        // SetRefreshButton hides the button for anyone else's book whatever is passed.
        SetRefreshButton(false);
    }

    void OnDisable()
    {
    }

	void UI_OnClick(GameObject obj)
    {
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // A color left at white in the inspector is replaced with a fixed slot color; any other
        // inspector value is kept.
        if (SlotColor_Normal == Color.white)
        {
            ColorUtility.TryParseHtmlString("#FFFDF9FF", out SlotColor_Normal);
        }

        if (SlotColor_Sceret == Color.white)
        {
            ColorUtility.TryParseHtmlString("#FFECABFF", out SlotColor_Sceret);
        }

        SetContext(CDGuestBook.Get);

        this.SubState = this.gameObject.GetComponent<RsUISubState>();

        CDGuestBook.Get.IsSshowRefesh = false;

        CDGuestBook.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;

        // Routes layout draw events to OnLayoutEvent, which drives paging.
        GuestBookScrollView.onLayoutEvent = OnLayoutEvent;
    }
	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.OnDrawBefore:
                {
                    // Only the paging slot carries SlotData, so draws of entry slots return here.
                    // The paging slot sits below the entry group, so it is drawn when the list
                    // reaches its end. With a loading count of 20, offset goes 0 → 20 and the next
                    // request asks for entries from index 20.
                    var drawData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
                    if (drawData == null)
                        return;

                    //Paging 처리..
                    if (bPaging == true)
                    {
                        offset += RsServerConstants.Get.GUESTBOOK_LOADING_COUNT;
                        LoadGuestBook(hostId);
                    }

                    return;
                }
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Opening the book counts articles as read. The social alarm becomes the remaining unread
        // count plus the timeline alarm count.
        CDGuestBook.Get.UnreadArticleCount = 0;
        CDGuestBook.Get.UnreadCount = CDGuestBook.Get.NoticeCount;
        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
    }


    /// <summary>
    /// Resets paging and rebuilds an empty layout. Clearing hasInit means the next InitByMainButton
    /// or InitWithHostId call runs in full even after they have already run.
    /// </summary>
    void init()
    {
        lastoffset = 0;
        offset = 0;
        hasNotice = false;
        hasInit = false;

        GuestBookScrollView.UnUseItemAll();
        CDGuestBook.Get.UnreadArticleCount = 0;

        InitLayoutScroll();
        bPaging = true;
    }


    public bool IsMyGuestBook()
    {
        if (this.myId == this.hostId) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In the local user's own home the host is the local user and the alarm widget is shown. In a
    /// friend's home the host is the friend and the alarm widget is hidden. It ends with OnRefresh,
    /// which starts the notice and page requests.
    /// </summary>
    public void InitByMainButton()
    {
        if (hasInit == false)
        {
            hasInit = true;

            if (IsShowWindow == false)
                this.ShowWindow();

            myId = RsGlobalUserMgr.Get.MyData.Profile.UserID;

            if (ObjectManager.instance.isFriendHome == false)
            {
                this.SetSubState(eRsUISubState.Window_Show);
                Widget_Alarm.SetActive(true);
                this.hostId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            }
            else
            {
                this.SetSubState(eRsUISubState.Guestbook_Friend);
                Widget_Alarm.SetActive(false);
                this.hostId = RsGlobalUserMgr.Get.FriendData.Friend_UserId;
            }

            CDGuestBook.Get.IsSshowRefesh = false;
            OnRefresh();
        }
    }

    /// <summary>
    /// Clears paging state and hasInit so that InitWithHostId accepts the new id.
    /// </summary>
    public void ChangeGuestBook(string id)
    {
        lastoffset = 0;
        offset = 0;
        hasNotice = false;
        hasInit = false;
        CDGuestBook.Get.IsSshowRefesh = false;
        InitWithHostId(id);
    }

    public void InitWithHostId(string id)
    {
        if (hasInit == false)
        {
            hasInit = true;

            myId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            hostId = id;

            // SetGuestBookSubstate runs half a second later through Unity's Invoke. It shows the
            // window only for the local user's own book and then refreshes.
            Invoke("SetGuestBookSubstate", 0.5f);
        }
    }
    
    void SetGuestBookSubstate()
    {
        if (IsMyGuestBook())
        {
            this.ShowWindow();
            this.SetSubState(eRsUISubState.Window_Show);
            Widget_Alarm.SetActive(true);
        }
        else
        {
            this.SetSubState(eRsUISubState.Guestbook_Friend);
            Widget_Alarm.SetActive(false);
        }
        CDGuestBook.Get.IsSshowRefesh = false;
        OnRefresh();

    }

    public void SetRefreshButton(bool active)
    {
        if (!IsMyGuestBook())
        {
            Button_Refresh.gameObject.SetActive(false);
            return;
        }

        Button_Refresh.gameObject.SetActive(active);
    }

    /// <summary>
    /// Order matters: init rebuilds the layout and resets offsets before the entry list is emptied.
    /// The notice request is sent last, and its reply leads on to the first page request.
    /// </summary>
    public void OnRefresh()
    {
        init();

        SetRefreshButton(false);

        GuestBookScrollView.UnUseItemAll();
        mGuestBookList.Clear();

        GuestBookLayoutItemDatas.Clear();

        GetGuestNotice(hostId);
    }

    public void GetActivityCount()
    {
        // Requests are only sent when the network kind is Valrinor; for any other kind nothing is
        // requested.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest.GetGuestBook_ActivityCount(), 100);
        }
    }

    public void GetGuestNotice(string UserId)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest.GetGuestBookNotice(UserId), 100);
        }
    }

    public void SetGuestBookNotice(ZenteDex.Network.GuestBook notice)
    {
        // A notice is added to mGuestBookList before any page loads, and sorting later keeps it at
        // the top. The first page is requested whether or not a notice exists.
        if (notice == null)
        {
            hasNotice = false;
        }
        else
        {
            hasNotice = true;
            currnetNotice = notice;

            RsDebug.Log(eRsDebug.ByTed, "SetGuestBookNotice : {0}, {1}, {2}"
                , notice.playerId, notice.nickname, notice.content);
            mGuestBookList.Add(notice);
        }

        OpenGuestBook(hostId);
    }

    public void OpenGuestBook(string UserId)
    {
        // The first page uses the offset left by init, which is 0 after a refresh.
        limit = RsServerConstants.Get.GUESTBOOK_LOADING_COUNT;
        LoadGuestBook(UserId);
    }

    /// <summary>
    /// Records the requested offset and, only on the Valrinor network kind, requests limit entries
    /// starting there for the given user.
    /// </summary>
    public void LoadGuestBook(string UserId)
    {
        lastoffset = offset;

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest.GetGuestBook(UserId, lastoffset, limit), 100);
        }
    }

    /// <summary>
    /// Wraps a single new entry as a batch. A notice replaces currnetNotice so that RemoveNotice
    /// can later find it.
    /// </summary>
    public void AddOneGuestBookData(ZenteDex.Network.GuestBook book)
    {
        if (book.type == ZenteDex.Network.GuestBook.Type.NOTICE)
        {
            hasNotice = true;
            currnetNotice = book;
        }

        List<ZenteDex.Network.GuestBook> guestbookList = new List<ZenteDex.Network.GuestBook>();
        guestbookList.Add(book);

        SetGuestBookDatas(guestbookList, true);
    }
	
    public void SetGuestBookDatas(List<ZenteDex.Network.GuestBook> GuestBookList, bool bShowPosSave = false)
    {
        // Because the list was just cleared, InitLayoutScroll runs on every call. AddLayoutItem
        // then attaches the whole merged mGuestBookList, not only the new batch.
        GuestBookLayoutItemDatas.Clear();

        if (GuestBookLayoutItemDatas.Count == 0)
        {
            InitLayoutScroll();
            bPaging = true;
        }
        
         // 방명록 정렬 //
        foreach (ZenteDex.Network.GuestBook book in GuestBookList)
        {
            mGuestBookList.Add(book);
        }

        mGuestBookList = SortArticle(mGuestBookList);
        AddLayoutItem(mGuestBookList);

        // Index 0 is the paging slot, so more than one item means at least one entry is shown. For
        // example, a single visible entry gives a count of 2 and hides the empty sprite.
        if (GuestBookLayoutItemDatas.Count > 1)
        {
            Sprite_Empty.SetActive(false);
        }
        else
        {
            Sprite_Empty.SetActive(true);
        }
    }

    // 게시물 Item 리스트 불러옴
    void InitLayoutScroll()
    {
        // Builds the fixed layout: an optional top space, the VerticalGroup that entry rows attach
        // into, and then a separate group holding the paging slot.
        GuestBookScrollView.ShowPositionToStartPosition();

        if (GuestBookScrollView != null)
        {
            GuestBookScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);

            if (GuestBookScrollView.MainTopSpace > 0)
                GuestBookScrollView.AddSpace(1, GuestBookScrollView.MainTopSpace);

            VerticalGroup = GuestBookScrollView.BeginVertical("TimelineActivity_Slot_BeginVertical", eRsLayoutAlign.Center);

            if (GuestBookScrollView.MainBottomSpace > 0)
                GuestBookScrollView.AddSpace(1, GuestBookScrollView.MainBottomSpace);

            GuestBookScrollView.EndVertical();

            GuestBookScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot", eRsLayoutAlign.Center);
            GuestBookScrollView.BeginHorizontal(string.Format("TimelineActivity_PageMoreSlot_BeginHorizontal. "), eRsLayoutAlign.TopLeft);

            RsUILayoutItem.DrawData drawData = new RsUILayoutPagingSlot.SlotData();

            // If no slot type matches, the method stops before the paging item and the layout are
            // finished.
            Type prType = GetPrefabType(drawData);
            if (prType == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowTimelineActivity.InitLayoutScroll PAGING GetPrefabType() is Null");
                return;
            }

            RsUILayoutItem item = GuestBookScrollView.AddItem(prType, drawData, insertPosition: -1);

            if (item != null)
            {
                GuestBookLayoutItemDatas.Add(item);
            }

            GuestBookScrollView.EndHorizontal();
            GuestBookScrollView.EndVertical();
            GuestBookScrollView.EndLayoutScroll();
            GuestBookScrollView.RefreshScrollView(true);
        }


        GuestBookScrollView.ApplyStartPosition();
    }

    public void AddLayoutItem(List<ZenteDex.Network.GuestBook> guestBookList)
    {
        // An empty batch changes nothing.
        if (guestBookList == null || guestBookList.Count == 0)
            return;

        // 아래 AttachItem() 함수에서 페이징처리 호출을 막는다
        bool old = bPaging;
        bPaging = false;

        List<RsUILayoutItem.DrawData> addItems = new List<RsUILayoutItem.DrawData>();

        foreach (ZenteDex.Network.GuestBook item in guestBookList)
        {
            // Entries whose guestId is blocked in either direction are skipped. A notice gets a
            // notice slot and every other type gets a regular slot.
            if (!CDFriend.Get.IsBlockValrinorFriend(item.guestId) && !CDFriend.Get.IsBlockerValrinorFriend(item.guestId))
            {
                //리스트 정보에 따라 content들을 분줄
                if (item.type == ZenteDex.Network.GuestBook.Type.NOTICE)
                {
                    addItems.Add(new RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData(item, m_Rect, true));
                }
                else
                    // 방명록 리스트에 아이템 넣기 //
                    addItems.Add(new RsUILayoutGuestBookSlot.GuestBookSlotData(item, m_Rect, false));
            }
        }

        for (int i = 0; i < addItems.Count; ++i)
        {
            // Each entry gets its own horizontal row inside VerticalGroup, with optional left and
            // right spaces around the slot.
            RsUILayoutGroup HorizontalLayout = GuestBookScrollView.AttachHorizontal(VerticalGroup, string.Format("VerticalGroup_BeginHorizontal."));

            if (GuestBookScrollView.MainLeftSpace > 0)
            {
                GuestBookScrollView.AttachSpace(HorizontalLayout, GuestBookScrollView.MainLeftSpace, 1);
            }

            RsUILayoutItem.DrawData drawData = addItems[i];

            Type prType = GetPrefabType(drawData);
            if (prType == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowTimelineActivity.AddLayoutItem GetPrefabType() is Null");
                return;
            }

            RsUILayoutItem item = GuestBookScrollView.AttachItem(HorizontalLayout, prType, drawData);

            if (item != null)
            {
                GuestBookLayoutItemDatas.Add(item);
            }

            if (GuestBookScrollView.MainRightSpace > 0)
            {
                GuestBookScrollView.AttachSpace(HorizontalLayout, GuestBookScrollView.MainRightSpace, 1);
            }
        }

        GuestBookScrollView.RefreshScrollView(true);

        //다시..
        bPaging = old;
    }

    /// <summary>
    /// Copies the new comment and its time onto the stored entry. It then finds the matching
    /// regular slot, parses the comment JSON and its avatar JSON again, and redraws the slot.
    /// </summary>
    public void AddGuestBookComment(ZenteDex.Network.GuestBook book)
    {
        ZenteDex.Network.GuestBook findBookItem = null; 
        foreach (ZenteDex.Network.GuestBook gb_book in mGuestBookList)
        {
            if(gb_book.guestBookId == book.guestBookId)
            {
                gb_book.comment = book.comment;
                gb_book.commentTime = book.commentTime;
                findBookItem = gb_book;
                break;
            }
        }

        if (findBookItem != null)
        {
            foreach (RsUILayoutItem layoutItem in this.GuestBookLayoutItemDatas)
            {
                RsUILayoutGuestBookSlot.GuestBookSlotData drawData = layoutItem.mDrawData as RsUILayoutGuestBookSlot.GuestBookSlotData;
                if (drawData != null)
                {
                    if (drawData.mGuestBook.guestBookId == book.guestBookId)
                    {
                        drawData.mGuestBook = findBookItem;

                        if (!String.IsNullOrEmpty(findBookItem.comment))
                        {
                            try
                            {
                                drawData.cdComment = RsNetFunction.ToObject<GuestBookJson>(findBookItem.comment);
                                if (!String.IsNullOrEmpty(drawData.cdComment.avatarJson))
                                    drawData.commentAvatar = RsNetFunction.ToObject<GameFeed_Avatar>(drawData.cdComment.avatarJson);
                            }
                            catch (Exception ex)
                            {
                                // A comment that fails to parse is only logged; the slot is still
                                // redrawn with the updated entry.
                                RsDebug.LogWarning(eRsDebug.ByTed, ex.ToString());
                            }
                        }

                        RsUILayoutGuestBookSlot slot = layoutItem.GetDrawItem<RsUILayoutGuestBookSlot>();
                        slot.UpdataSlotInfo_Valrinor(drawData);

                        // Marks the item so its view rect is recalculated, since the comment
                        // changes the slot's content.
                        layoutItem.IsDirtyViewRect = true;
                    }
                }
            }
        }

        GuestBookScrollView.RefreshScrollView(true);
    }

    public bool RemoveNotice()
    {
        // Expects currnetNotice to be set, because its id is read directly.
        return RemoveLayoutItem(currnetNotice.guestBookId, ZenteDex.Network.GuestBook.Type.NOTICE);
    }
    /// <summary>
    /// Removes the first entry with the matching id from the list, then detaches the first slot of
    /// the given kind that matches. Returns true only when a slot was detached.
    /// </summary>
    public bool RemoveLayoutItem(string removedBookId, ZenteDex.Network.GuestBook.Type gbType)
    {
        bool result = false;
        for (int i = 0; i < mGuestBookList.Count; i++)
        {
            ZenteDex.Network.GuestBook compareBook = mGuestBookList[i];

            if (compareBook.guestBookId == removedBookId)
            {
                mGuestBookList.Remove(compareBook);
                break;
            }
        }

        foreach (RsUILayoutItem item in this.GuestBookLayoutItemDatas)
        {
            if (gbType == ZenteDex.Network.GuestBook.Type.NOTICE)
            {
                RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData drawData = item.mDrawData as RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData;
                if (drawData != null)
                {
                    if (drawData.mGuestBook.guestBookId == removedBookId)
                    {
                        // The notice is also removed by reference and the notice state is cleared,
                        // so hasNotice and currnetNotice stop pointing at it.
                        mGuestBookList.Remove(currnetNotice);
                        hasNotice = false;
                        currnetNotice = null;

                        item.Detach();

                        GuestBookScrollView.RefreshScrollView(true);
                        result = true;
                        break;
                    }
                }
            }
            else
            {
                RsUILayoutGuestBookSlot.GuestBookSlotData drawData = item.mDrawData as RsUILayoutGuestBookSlot.GuestBookSlotData;
                if (drawData != null)
                {
                    if (drawData.mGuestBook.guestBookId == removedBookId)
                    {
                        // The slot's parsed content and comment are cleared before it is detached.
                        drawData.cdMainContent = null;
                        drawData.cdComment = null;
                        item.Detach();

                        GuestBookScrollView.RefreshScrollView(true);
                        result = true;
                        break;
                    }
                }
            }
        }

        // Here the empty sprite follows the entry list count, unlike SetGuestBookDatas, which uses
        // the layout item count.
        if (mGuestBookList.Count > 0)
        {
            Sprite_Empty.SetActive(false);
        }
        else
        {
            Sprite_Empty.SetActive(true);
        }

        return result;
    }

    /// <summary>
    /// Clears the comment on the stored entry and redraws its slot. Returns true only when a
    /// matching regular slot was found and updated.
    /// </summary>
    public bool RemoveComment(string removedBookId)
    {
        ZenteDex.Network.GuestBook findBookItem = null;
        foreach (ZenteDex.Network.GuestBook gb_book in mGuestBookList)
        {
            if (gb_book.guestBookId == removedBookId)
            {
                gb_book.comment = string.Empty;
                gb_book.commentTime = 0;
                findBookItem = gb_book;
                break;
            }
        }

        if (findBookItem != null)
        {
            foreach (RsUILayoutItem layoutItem in this.GuestBookLayoutItemDatas)
            {
                RsUILayoutGuestBookSlot.GuestBookSlotData drawData = layoutItem.mDrawData as RsUILayoutGuestBookSlot.GuestBookSlotData;
                if (drawData != null)
                {
                    if (drawData.mGuestBook.guestBookId == removedBookId)
                    {
                        drawData.mGuestBook = findBookItem;
                        drawData.cdComment = null;

                        RsUILayoutGuestBookSlot slot = layoutItem.GetDrawItem<RsUILayoutGuestBookSlot>();
                        slot.UpdataSlotInfo_Valrinor(drawData);

                        layoutItem.IsDirtyViewRect = true;
                        GuestBookScrollView.RefreshScrollView(true);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sorts in place and returns the same list. Notices come before every other type, then entries
    /// are ordered by regTime with the newest first; for example, 300 goes before 100. Equal times
    /// compare as 0, and List.Sort does not promise to keep such pairs in their original order.
    /// </summary>
    List<ZenteDex.Network.GuestBook> SortArticle(List<ZenteDex.Network.GuestBook> ArticleList)
    {
        ArticleList.Sort(delegate (ZenteDex.Network.GuestBook left, ZenteDex.Network.GuestBook right)
        {
            bool leftNotice = left.type == ZenteDex.Network.GuestBook.Type.NOTICE;
            bool rightNotice = right.type == ZenteDex.Network.GuestBook.Type.NOTICE;
            if (leftNotice != rightNotice)
            {
                return leftNotice ? -1 : 1;
            }

            if (left.regTime == right.regTime)
            {
                return 0;
            }
            else if (left.regTime < right.regTime)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });

        return ArticleList;
    }

    /// <summary>
    /// Maps draw data to its slot class by runtime type. Anything else, or null, gives null, and
    /// both callers log an error and stop.
    /// </summary>
    Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            if(drawData as RsUILayoutGuestBookSlot.GuestBookSlotData != null)
            {
                return typeof(RsUILayoutGuestBookSlot);
            }
            else if (drawData as RsUILayoutGuestBookNoticeSlot.GuestBookNoticeData != null)
            {
                return typeof(RsUILayoutGuestBookNoticeSlot);
            }
            else if (drawData as RsUILayoutPagingSlot.SlotData != null)
            {
                return typeof(RsUILayoutPagingSlot);
            }
        }

        return null;
    }

    public void SetSubState(eRsUISubState state)
    {
        // The state change is queued to run as the next task rather than being applied
        // immediately.
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(SetSubstate(state), 100));
    }

    IEnumerator SetSubstate(eRsUISubState state)
    {
        this.SubState.SetState(state, false);
        yield return new WaitForEndOfFrame();
    }

    protected override void OnUpdateUI()
    {
    }

    public void SetCommentTargetId(string targetId)
    {
        CommentTarget_GBId = targetId;
    }

    /// <summary>
    /// Needs a target id and a non-empty message, and sends only on the Valrinor network kind.
    /// Unlike the entry write, no profile URL is included.
    /// </summary>
    public void OnSubmitComment(string msg)
    {
        if (String.IsNullOrEmpty(CommentTarget_GBId))
            return;
        if (String.IsNullOrEmpty(msg))
            return;

        GuestBookJson jsonData = new GuestBookJson();
        jsonData.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
        jsonData.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
        jsonData.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
        jsonData.avatarJson = GetAvatarJsonString();
        jsonData.content = msg;

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest.GetGuestBook_Comment_Write(CommentTarget_GBId, jsonData), 100);
        }
    }

    public void OnRegistGuestbookCommentComplete(Ref_CmdResult cmdResult, GuestBook guestBook)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            // On success this closes the separate comment write window, clears the target and
            // patches the entry and its slot. On failure the target id is kept.
            RsUIWindow.CloseWindow(RsUIMode.WindowGuestBookWrite);
            RsString.MsgBox(Ref_MessageBox.Guestbook_Write_Success);
            CommentTarget_GBId = string.Empty;
            this.AddGuestBookComment(guestBook);
        }
        else
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Write_Failed);
        }
    }

    string GetAvatarJsonString()
    {
        // Serializes the local user's character avatar to JSON for the comment.
        var avatar = RsGlobalUserMgr.Get.MyData.Char;
        GameFeed_Avatar feedAvatar = avatar.GetGameFeedAvatar();
        return RsNetFunction.ToJson(feedAvatar);
    }
}
