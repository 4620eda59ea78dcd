/*
 * Shows a paged timeline feed in two modes picked by a toggle: every post, or only the current
 * user's own posts. Each mode keeps its own list of drawn layout items, its own next-page offset
 * and its own paging flag, but both share one scroll view. Showing or refreshing the window resets
 * this state, requests the first page of article ids and builds an empty layout of two vertical
 * groups followed by a paging slot; when that slot scrolls into view, OnLayoutEvent requests the
 * next page. Fetched ids and articles pass through Timeline_GetArticles, GetShareArticles,
 * AddShareArticle and AddArticle, which stamp admin posts with a locally stored first-seen time,
 * sort newest first and attach slots to the active group. The remaining public methods patch drawn
 * slots in place after deletions, blocks, edits and count changes, and an older set of methods
 * rebuilds the whole list from the timeline manager's cached list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ZenteDex;
using ZenteDex.Network;
using System.IO;
using System.Xml.Serialization;

namespace ZenteDex
{
    /// <summary>
    /// Ties the window to the timeline context type, whose singleton OnAwakeUI sets as this
    /// window's context.
    /// </summary>
    [ContextLink(typeof(GameContext.CDTimeline))]
    public class RsUIWindowTimelineMain : RsUIWindow
    {
        #region UI Object

        /// <summary>
        /// One scroll view holds the rows of both feeds plus the trailing paging slot; only the
        /// active feed's group is made visible.
        /// </summary>
        public RsUILayoutScrollView ArticleScrollView;
        /// <summary>
        /// Set by InitLayoutScroll each time the layout is rebuilt; AddLayoutItem attaches new rows
        /// to it, and OnClickArticleListType treats null as a sign that no layout has been built
        /// yet.
        /// </summary>
        RsUILayoutGroup VerticalGroupAll;           // ArticleScrollView 레이아웃 그룹

        /// <summary>
        /// The "mine" counterpart of VerticalGroupAll, rebuilt at the same time and hidden whenever
        /// the all-posts feed is shown.
        /// </summary>
        RsUILayoutGroup VerticalGroupAuthor;        // ArticleScrollView 레이아웃 그룹

        /// <summary>
        /// Passed into every article slot data this window creates.
        /// </summary>
        public UIRect ListRect;

        /// <summary>
        /// Read live through IsArticleAllShow, so every choice of list, offset, paging flag and
        /// group depends on the toggle state at the moment of the call, not on the state when a
        /// request was sent.
        /// </summary>
        public UIToggle ToggleArticleAll;           // 전체 피드 인지 나의 피드인지 알려주는 Toogle
        #endregion

        #region 페이지 관련 변수

        /// <summary>
        /// Advanced when a request is sent, not when its reply arrives, so the next ShowSlot asks
        /// for the following page even before the current one is drawn.
        /// </summary>
        private int NextoffsetAll = 0;              // 게시물 전체보기 다음 페이지 값

        private int NextoffsetAuthor = 0;           // 게시물 나의 게시물 보기 다음 페이지 값

        /// <summary>
        /// Layout items of drawn article and banner slots for the all-posts feed; the paging slot
        /// is never put in here.
        /// </summary>
        private List<RsUILayoutItem> AllLayoutItemDatas = new List<RsUILayoutItem>();

        /// <summary>
        /// Same for the "mine" feed; the LayoutItemDatas property picks between the two lists.
        /// </summary>
        private List<RsUILayoutItem> AuthorLayoutItemDatas = new List<RsUILayoutItem>();
        #endregion


        #region 페이징
        private List<GameFeedArticle> mGameArticleList = new List<GameFeedArticle>();

        /// <summary>
        /// Global gate checked by OnLayoutEvent; InitLayoutScroll holds it false while the layout
        /// is being built so that ShowSlot events raised during the build do not start page
        /// requests.
        /// </summary>
        private bool bPaging = true;

        /// <summary>
        /// Cleared when a page comes back with no ids, which stops further paging of this feed
        /// until a reset sets it back to true.
        /// </summary>
        private bool bPagingAll = true;         // 게시물 전체 페이징

        private bool bPagingAuthor = true;      // 게시물 나의 게시물 페이징
        #endregion

        #region 운영자 정보 관련 변수
        /// <summary>
        /// Holds the latest page after GetShareArticles drops reported and discarded posts;
        /// AddShareArticle draws from it once the share targets are in.
        /// </summary>
        private List<ZenteDex.Network.Article> mArticles = new List<ZenteDex.Network.Article>();          // 순서된 게시물 리스트

        /// <summary>
        /// Share targets, both fetched in the second step and collected from drawn slots by
        /// AddShareTargetArticle; searched by GetShareArticle.
        /// </summary>
        private List<ZenteDex.Network.Article> mShareArticles = new List<ZenteDex.Network.Article>();     // 가져온 게시물에 대한 모든 정보

        /// <summary>
        /// First-seen time for each admin article, loaded from and saved to the XML file;
        /// AddArticle copies it into regTime so an admin post keeps its sort position across
        /// reloads.
        /// </summary>
        List<AdminArticleInfo> AdminReadInfoList = new List<AdminArticleInfo>();

        Dictionary<string, AdminArticleInfo> AdminArticleInfoDic = new Dictionary<string, AdminArticleInfo>();

        /// <summary>
        /// Resolved once in OnAwakeUI; both the load and the save of admin read info depend on it
        /// being set.
        /// </summary>
        string AdminArticleInfoXmlFilePath;
        #endregion

        //-------------------------------------------------------------------------------------------------------------
        private bool IsArticleAllShow
        {
            // True selects the all-posts feed, false the "mine" feed.
            get { return ToggleArticleAll.value; }
        }
        private List<RsUILayoutItem> LayoutItemDatas
        {
            get
            {
                if (IsArticleAllShow)
                    return AllLayoutItemDatas;
                else
                    return AuthorLayoutItemDatas;
            }
            // Replaces the whole list of whichever feed is active; used by UpdateLayoutScrollView
            // to store what the auto layout returned.
            set
            {
                if (IsArticleAllShow)
                    AllLayoutItemDatas = value;
                else
                    AuthorLayoutItemDatas = value;
            }
        }
        
        /// <summary>
        /// Binds the shared timeline context, clears its write and empty flags, and resolves the
        /// admin read-info file path before any show can load or save it.
        /// </summary>
        protected override void OnAwakeUI()
        {
            base.OnAwakeUI();

            SetContext(GameContext.CDTimeline.Get);
            GameContext.CDTimeline.Get.IsWrite = false;
            GameContext.CDTimeline.Get.IsArticleEmpty = false;

            AdminArticleInfoXmlFilePath = RsUtil.pathForDocumentsFile(Constants.FILE_ARTICLE_INFO);      
        }

        /// <summary>
        /// Only ShowSlot matters here, and only for the paging slot: a page is requested when the
        /// global gate and the active feed's own paging flag both allow it, using that feed's
        /// stored next offset.
        /// </summary>
        public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
        {
            switch (layoutEvent)
            {
                // 페이징 슬롯이 화면에 나오면 NextOffset 을 보내서 다음 리스트들을 불러온다.
                case eRsLayoutEvent.ShowSlot:
                    {
                        // Article and banner slots carry other draw data, so GetDrawData returns
                        // null for them and their ShowSlot events are ignored.
                        RsUILayoutPagingSlot.SlotData _slot = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
                        if (_slot == null)
                            break;

                        // False only while InitLayoutScroll is building the layout.
                        if (!bPaging)
                            break;
                        
                        if (IsArticleAllShow)
                        {
                            if (bPagingAll)
                            {
                                Timeline_GetArticleIds(NextoffsetAll);
                            }
                            
                        }
                        else
                        {
                            if (bPagingAuthor)
                            {
                                Timeline_GetArticleIdsOfAuthor(NextoffsetAuthor);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each show starts from a clean slate: admin read info is reloaded before any articles can
        /// be drawn, every list, offset and paging flag is reset, only the active feed's first page
        /// is requested, and an empty layout is built for the replies to attach to.
        /// </summary>
        protected override void OnShowAfter()
        {
            base.OnShowAfter();

            RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickTimeline);

            //운영자 정보 읽기 정보 리스트 읽어들이기
            LoadAdminArticleInfoList();

            // Raises the context's refresh flag on every show.
            GameContext.CDTimeline.Get.Refresh = true;
            mArticles.Clear();
            mShareArticles.Clear();
            AllLayoutItemDatas.Clear();
            AuthorLayoutItemDatas.Clear();

            // Clears the timeline manager's stored articles along with this window's lists.
            RsTimelineMgr.Get.ArticleClear();

            // 현재까지 가져온 값 을 0으로 초기화한다.
            bPagingAll = true;
            bPagingAuthor = true;

            NextoffsetAll = 0;
            NextoffsetAuthor = 0;

            // Only the active feed is fetched now; the other one is fetched with offset 0 the
            // first time the toggle switches to it while its group is empty.
            if (IsArticleAllShow)
                Timeline_GetArticleIds(0);
            else
                Timeline_GetArticleIdsOfAuthor(0);

            // Builds the two empty groups and the paging slot; AddLayoutItem needs these group
            // references to attach rows to.
            InitLayoutScroll(null);

            //페이드 인
            ArticleScrollView.SetOverlaySubState(true);

        }

        /// <summary>
        /// Drops the drawn items and the layout but leaves offsets and paging flags as they are;
        /// the next OnShowAfter resets them.
        /// </summary>
        protected override void OnHideAfter()
        {
            base.OnHideAfter();

            AllLayoutItemDatas.Clear();
            AuthorLayoutItemDatas.Clear();

            ArticleScrollView.ClearLayout();

            RsTimelineMgr.Get.ArticleClear();
        }

        /// <summary>
        /// Performs the same reset as OnShowAfter and also clears the existing layout, but without
        /// reloading admin read info, without the summary log and without the fade.
        /// </summary>
        public void RefrestList()
        {
            mArticles.Clear();
            mShareArticles.Clear();
            AllLayoutItemDatas.Clear();
            AuthorLayoutItemDatas.Clear();

            ArticleScrollView.ClearLayout();

            RsTimelineMgr.Get.ArticleClear();

            // 현재까지 가져온 값 을 0으로 초기화한다.
            bPagingAll = true;
            bPagingAuthor = true;

            NextoffsetAll = 0;
            NextoffsetAuthor = 0;

            if (IsArticleAllShow)
                Timeline_GetArticleIds(0);
            else
                Timeline_GetArticleIdsOfAuthor(0);

            InitLayoutScroll(null);
        }

        #region ---------- Request Timeline ----------
        /// 게시물 전체
        /// 게시물 아이디 리스트 요청
        public void Timeline_GetArticleIds(int offset)
        {
            // The offset moves forward by one page as soon as the request goes out; with a loading
            // count of 10, a call with offset 30 sets NextoffsetAll to 40, whatever the reply
            // holds.
            NextoffsetAll = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

            RsTask.Get.Request(RsRequest._Timeline_GetArticleIds(offset));
        }

        /// 나의 게시물
        /// 나의 게시물 아이디 리스트 요청
        public void Timeline_GetArticleIdsOfAuthor(int offset)
        {
            // Same rule for the "mine" feed, kept separately so switching feeds does not disturb
            // the other feed's position.
            NextoffsetAuthor = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

            RsTask.Get.Request(RsRequest._Timeline_GetArticleIdsOfAuthor(offset));
        }

        // 게시물 상세 데이터 요청
        public void Timeline_GetArticles(List<string> articleIds)
        {
            // A non-empty id list leads to a detail request with the context's UI type set to
            // Main. An empty or null list marks the end of the active feed, stops its paging,
            // updates the empty flag and closes the wait window, because no further request
            // follows.
            if (articleIds != null && articleIds.Count > 0)
            {
                GameContext.CDTimeline.Get.UIType = GameContext.CDTimeline.UIArticleType.Main;
                RsTask.Get.Request(RsRequest._Timeline_GetArticles(articleIds));
            }
            else
            {
                // 가져온 게시물이 없으며
                // 이미 가져온 게시물 이므로 페이징을 막아준다.

                if (IsArticleAllShow)
                    bPagingAll = false;
                else
                    bPagingAuthor = false;

                // If the very first page is empty, nothing has been drawn and the flag becomes
                // true; an empty page after 20 drawn items leaves it false.
                GameContext.CDTimeline.Get.IsArticleEmpty = LayoutItemDatas.Count == 0 ? true : false;

                RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
            }
        }

        /// <summary>
        /// 1단계 게시물 목록 가져오기
        /// </summary>
        /// <param name="articles"></param>
        public void GetShareArticles(List<ZenteDex.Network.Article> articles)
        {
            // First step of drawing a page: the page replaces mArticles after reported and
            // discarded posts are dropped, and for each share-type game-feed post the target id
            // held in value1 is collected.
            mArticles.Clear();
            List<string> _commonIds = new List<string>();
            foreach (var item in articles)
            {
                if (item.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.REPORT)
                    continue;
                if (item.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.DISCARD)
                    continue;

                // Only game-feed posts whose feed type is SHARE point at another article through
                // value1.
                if (item.type == ZenteDex.Network.Article.Type.GAME_FEED && item.gameFeed.type == (int)RsServerConstants.eArticleType.SHARE)
                    _commonIds.Add(item.gameFeed.value1);

                mArticles.Add(item);
            }

            // If the page contains any shares, their targets are requested first; otherwise the
            // page is drawn at once.
            if (_commonIds.Count > 0)
            {
                RsTask.Get.Request(RsRequest._Timeline_GetArticles(_commonIds, true));
            }
            else
            {
                AddArticle(mArticles);
            }

        }
        /// <summary>
        /// 2단계 게시물 목록 가져오기
        /// </summary>
        /// <param name="articleId"></param>
        /// <returns></returns>
        public ZenteDex.Network.Article GetShareArticle(string articleId)
        {
            // Linear search returning the first share target with this id, or null when it has not
            // been loaded.
            foreach (var item in mShareArticles)
            {
                if (item.articleId == articleId)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// 타겟 게시물에 공유 하기
        /// </summary>
        /// <param name="articleId"></param>
        public void AddShareTargetArticle(string articleId)
        {
            // Finds the drawn article slot with this id in the active feed and records its article
            // object as a share target, so that GetShareArticle and UpdateRemoveShareArticle can
            // find it; nothing is added when no slot matches, and only the first match is used.
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                if (tmpSlotData.mArticle.articleId == articleId)
                {
                    mShareArticles.Add(tmpSlotData.mArticle);
                    break;
                }
            }
        }

        //일단 글 쓰고 서버로부터 잘반았을 때 사용
        //서버 한번 거쳐 온 값들은 RsTimelineMgr.Get.ArticleList 에 저장되기 때문에, RefreshList() 로 처리가능.
        public void AddShareArticle(List<ZenteDex.Network.Article> articles)
        {
            // Targets are appended without a duplicate check, then the page stored in mArticles by
            // GetShareArticles is drawn.
            foreach (var item in articles)
            {
                mShareArticles.Add(item);
            }

            //게시물 만들기
            AddArticle(mArticles);
        }

        /// <summary>
        /// 게시물 추가 하기
        /// </summary>
        /// <param name="articles"></param>
        public void AddArticle(List<ZenteDex.Network.Article> articles)
        {
            // Works in two passes: admin articles first get their regTime from the read-info list,
            // then the page is sorted and turned into slot data, which is attached to the active
            // feed.
            List<RsUILayoutItem.DrawData> _itemDatas = new List<RsUILayoutItem.DrawData>();


            //운영자계정 게시물 읽기 정보 리스트 확인하기
            bool isNew = false;
            foreach (var item in articles)
            {
                // The three admin types are the same ones IsAdmin checks.
                if (item.type == Article.Type.ADMIN_IMAGE || item.type == Article.Type.ADMIN_TEXT || item.type == Article.Type.ADMIN_TARGET)
                {
                    bool check = true;
                    foreach (var item2 in AdminReadInfoList)
                    {
                        if (item.articleId == item2.articleid)
                        {
                            check = false;
                            // A known admin article takes its stored first-seen time in place of
                            // the server's regTime, so its place in the newest-first order stays
                            // the same across reloads.
                            item.regTime = item2.regTime;
                            break;
                        }
                    }
                    //운영자 리드 정보 리스트에 없다면 정보 만들고 운영자 리스트에 추가해주기
                    if (check)
                    {
                        // First sighting stamps the current server-based UTC time as a Unix
                        // timestamp and marks the list as needing a save.
                        isNew = true;

                        AdminArticleInfo info = new AdminArticleInfo();
                        info.articleid = item.articleId;
                        info.regTime = RsUtil.DateTimeToUnixTimeStamp(RsNetwork.CalculateServerUtcNow);
                        AdminReadInfoList.Add(info); //운영자 게시물에 대한 정보.
                        item.regTime = info.regTime;
                    }
                }
            }

            // The file is written at most once per call, and only when an unseen admin article
            // appeared.
            if (isNew)
                SaveAdminArticleInfoList();

            // SortArticle sorts in place, so the list passed in, for example mArticles, is
            // reordered as well.
            articles = SortArticle(articles);

            foreach (var item in articles)
            {
                // Reported and discarded posts are filtered again here, which covers lists that
                // reach AddArticle without passing through GetShareArticles.
                if (item.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.REPORT)
                    continue;
                if (item.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.DISCARD)
                    continue;
                // Only ADMIN_IMAGE gets a banner slot; ADMIN_TEXT and ADMIN_TARGET are drawn as
                // ordinary article slots.
                if (item.type == Article.Type.ADMIN_IMAGE)
                {
                    _itemDatas.Add(new RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot(item, eRsWindowType.TimeLine_main));
                }
                else
                {
                    _itemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(item, ListRect, eRsWindowType.TimeLine_main));
                }
            }

            //게시물 그려주기
            AddLayoutItem(_itemDatas);
        }

        /// <summary>
        /// Inserts one new article, given the index of the first drawn article slot that is not an
        /// admin post as its insert position, after resetting the scroll start position. For layout
        /// items [banner, admin text, user post] the index is 2; if no such slot exists, nothing is
        /// added.
        /// </summary>
        public void AddArticle(ZenteDex.Network.Article article)
        {
            List<RsUILayoutItem.DrawData> _itemDatas = new List<RsUILayoutItem.DrawData>();


            _itemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(article, ListRect, eRsWindowType.TimeLine_main));

            ArticleScrollView.ClearStartPosition();
            ArticleScrollView.ApplyStartPosition();

            for (int i = 0; i < LayoutItemDatas.Count; i++)
            {
                RsUILayoutItem _item = LayoutItemDatas[i];
                // Banner slots are skipped here, and admin article slots are skipped just below.
                RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot _adminSLotData = _item.mDrawData as RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot;

                if (_adminSLotData != null)
                    continue;

                RsUILayoutTimelineArticleSlot.ArticleSlotData _articleSlotData = _item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;

                if (_articleSlotData != null)
                {
                    if (IsAdmin(_articleSlotData.mArticle.type))
                        continue;

                    AddLayoutItem(_itemDatas, i);
                    break;
                }

            }
        }

        /// <summary>
        /// True for ADMIN_TEXT, ADMIN_IMAGE and ADMIN_TARGET.
        /// </summary>
        public bool IsAdmin(ZenteDex.Network.Article.Type type)
        {
            if (type == Article.Type.ADMIN_TEXT || type == Article.Type.ADMIN_IMAGE || type == Article.Type.ADMIN_TARGET)
                return true;

            return false;
        }

        /// <summary>
        /// 처음 게시물 셋팅
        /// </summary>
        /// <param name="ArticleList"></param>
        private void InitLayoutItem(List<ZenteDex.Network.Article> ArticleList, bool bShowPosSave = false)
        {
            ArticleList = SortArticle(ArticleList);

            List<RsUILayoutItem.DrawData> _itemDatas = new List<RsUILayoutItem.DrawData>();
            foreach (var item in ArticleList)
            {
                if (item.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.REPORT)
                    continue;
                if (item.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.DISCARD)
                    continue;

                _itemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(item, ListRect, eRsWindowType.TimeLine_main));
            }
        }

        /// <summary>
        /// Maps slot data to the prefab type the scroll view instantiates; null data or any other
        /// data type gives null, and every caller logs that and stops building.
        /// </summary>
        private System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
        {
            if (drawData != null)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData _slotRank = drawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (_slotRank != null) return typeof(RsUILayoutTimelineArticleSlot);

                RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot _adminSlr = drawData as RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot;
                if (_adminSlr != null) return typeof(RsUILayoutTimelineAdminBannerSlot);

                RsUILayoutPagingSlot.SlotData _slotPage = drawData as RsUILayoutPagingSlot.SlotData;
                if (_slotPage != null) return typeof(RsUILayoutPagingSlot);
            }
            return null;
        }
        
        /// <summary>
        /// Rebuilds the whole scroll layout: optional top space, the all-posts group, the "mine"
        /// group, a group holding the paging slot and optional bottom space. Only the group
        /// matching the active feed receives rows from ItemDatas, and each created item is added to
        /// LayoutItemDatas. The paging gate is saved, forced off during the build and put back at
        /// the end.
        /// </summary>
        private void InitLayoutScroll(List<RsUILayoutItem.DrawData> ItemDatas)
        {
            bool isPaging = bPaging;
            bPaging = false;

            ArticleScrollView.ClearStartPosition();

            if (ArticleScrollView != null)
            {
                ArticleScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
                if (ArticleScrollView.MainTopSpace > 0)
                    ArticleScrollView.AddSpace(1, ArticleScrollView.MainTopSpace);


                // The group references are replaced on every rebuild; AddLayoutItem and
                // OnClickArticleListType use whichever references were stored last.
                VerticalGroupAll = ArticleScrollView.BeginVertical("Timeline_BeginVertical All");
                if (IsArticleAllShow && ItemDatas != null)
                {
                    for (int i = 0; i < ItemDatas.Count; i++)
                    {
                        // Each item gets its own horizontal row, with optional left and right
                        // spaces around it.
                        ArticleScrollView.BeginHorizontal(string.Format("RsUIWindowTimelineMain_BeginHorizontal. Row : {0}", i.ToString()));
                        if (ArticleScrollView.MainLeftSpace > 0)
                            ArticleScrollView.AddSpace(ArticleScrollView.MainLeftSpace, 1);


                        RsUILayoutItem.DrawData _drawData = ItemDatas[i];
                        System.Type _prefabType = GetPrefabType(_drawData);

                        // An unrecognised draw data type stops the build at this row.
                        if (_prefabType == null)
                        {
                            // Assert
                            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelineMain.UpdateLayoutScroll GetPrefabType() is Null");
                            return;
                        }

                        RsUILayoutItem _item = ArticleScrollView.AddItem(_prefabType, _drawData);
                        if (_item != null)
                            LayoutItemDatas.Add(_item);

                        if (ArticleScrollView.MainRightSpace > 0)
                            ArticleScrollView.AddSpace(ArticleScrollView.MainRightSpace, 1);


                        ArticleScrollView.EndHorizontal();
                    }
                }

                ArticleScrollView.EndVertical();

                // Built even when empty, so the feed toggle can reveal it later without a rebuild.
                VerticalGroupAuthor = ArticleScrollView.BeginVertical("Timeline_BeginVertical Author");
                if (!IsArticleAllShow && ItemDatas != null)
                {
                    for (int i = 0; i < ItemDatas.Count; i++)
                    {
                        ArticleScrollView.BeginHorizontal(string.Format("RsUIWindowTimelineMain_BeginHorizontal. Row : {0}", i.ToString()));
                        if (ArticleScrollView.MainLeftSpace > 0)
                            ArticleScrollView.AddSpace(ArticleScrollView.MainLeftSpace, 1);


                        RsUILayoutItem.DrawData _drawData = ItemDatas[i];
                        System.Type _prefabType = GetPrefabType(_drawData);

                        if (_prefabType == null)
                        {
                            // Assert
                            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowTimelineMain.UpdateLayoutScroll GetPrefabType() is Null");
                            return;
                        }

                        RsUILayoutItem _item = ArticleScrollView.AddItem(_prefabType, _drawData);
                        if (_item != null)
                            LayoutItemDatas.Add(_item);

                        if (ArticleScrollView.MainRightSpace > 0)
                            ArticleScrollView.AddSpace(ArticleScrollView.MainRightSpace, 1);


                        ArticleScrollView.EndHorizontal();
                    }
                }
                ArticleScrollView.EndVertical();

                // The paging slot sits below both feed groups, so it comes into view only after
                // the visible rows have been scrolled past, and that raises the ShowSlot event
                // OnLayoutEvent waits for.
                ArticleScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot");
                {
                    // Action Slots
                    ArticleScrollView.BeginHorizontal(string.Format("Request_BeginHorizontal. PageMoreSlot"));
                    {
                        // 페이징 슬롯
                        RsUILayoutItem.DrawData _drawData = new RsUILayoutPagingSlot.SlotData();
                        System.Type _prefabType = GetPrefabType(_drawData);

                        if (_prefabType == null)
                        {
                            // Assert
                            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowRequest.UpdateLayoutScroll GetPrefabType() is Null");
                            return;
                        }

                        // The paging slot's item is not stored in LayoutItemDatas, so counts and
                        // searches over that list see only articles and banners.
                        RsUILayoutItem _item = ArticleScrollView.AddItem(_prefabType, _drawData);
                    }
                    ArticleScrollView.EndHorizontal();
                }
                ArticleScrollView.EndVertical();

                if (ArticleScrollView.MainBottomSpace > 0)
                    ArticleScrollView.AddSpace(1, ArticleScrollView.MainBottomSpace);

                // 전체 글이 보야하는 지 나의 글이 보여야 하는 지
                VerticalGroupAll.Active = IsArticleAllShow;
                // Only one feed group is visible at a time, picked by the toggle.
                VerticalGroupAuthor.Active = !IsArticleAllShow;

                ArticleScrollView.EndLayoutScroll();
                ArticleScrollView.RefreshScrollView();
            }

            // Restores the start position and the paging gate that were saved before the build.
            ArticleScrollView.ApplyStartPosition();
            bPaging = isPaging;
        }

        /// <summary>
        /// Attaches each draw data as a new horizontal row in the active feed's group at
        /// insertPosition, where -1 is the default, and appends the created layout items to
        /// LayoutItemDatas. The layout callback is detached while attaching so that events raised
        /// by new rows cannot start paging, and it is attached again at the end.
        /// </summary>
        public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas, int insertPosition = -1)
        {
            ArticleScrollView.onLayoutEvent = null; //추가 시 LoadSlot이 불리는 문제 해결

            for (int i = 0; i < ItemDatas.Count; i++)
            {
                RsUILayoutGroup _group = null;

                if (IsArticleAllShow)
                    _group = ArticleScrollView.AttachHorizontal(VerticalGroupAll, "Request_BeginHorizontal.", eRsLayoutAlign.TopLeft, insertPosition);
                else
                    _group = ArticleScrollView.AttachHorizontal(VerticalGroupAuthor, "Request_BeginHorizontal.", eRsLayoutAlign.TopLeft, insertPosition);

                // Side spaces mirror the ones InitLayoutScroll adds, so attached rows line up with
                // built ones.
                if (ArticleScrollView.MainLeftSpace > 0)
                    ArticleScrollView.AttachSpace(_group, ArticleScrollView.MainLeftSpace, 1, -1);


                RsUILayoutItem.DrawData _drawData = ItemDatas[i];
                System.Type _prefabType = GetPrefabType(_drawData);

                if (_prefabType == null)
                {
                    // Assert
                    RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowRequest.AddLayoutItem GetPrefabType() is Null");
                    return;
                }

                RsUILayoutItem _item = ArticleScrollView.AttachItem(_group, _prefabType, _drawData, -1);
                if (_item != null)
                    LayoutItemDatas.Add(_item);

                if (ArticleScrollView.MainRightSpace > 0)
                    ArticleScrollView.AttachSpace(_group, ArticleScrollView.MainRightSpace, 1, -1);

            }

            ArticleScrollView.RefreshScrollView();

            // Only clears the empty flag; setting it is left to the paths that remove items or
            // find an empty page.
            if (LayoutItemDatas.Count > 0)
                GameContext.CDTimeline.Get.IsArticleEmpty = false;

            //다시 onLayoutEvent 셋팅
            ArticleScrollView.onLayoutEvent = OnLayoutEvent;
        }
        #endregion

        /// <summary>
        /// Removes the first article slot with this id from the active feed. The loop breaks right
        /// after the Remove call, because changing a List during foreach would make the next step
        /// of the enumerator throw.
        /// </summary>
        public void RemoveLayoutItem(string removedArticleId)
        {
            // 리스트 슬롯에서 지운
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                if (tmpSlotData.mArticle.articleId == removedArticleId)
                {
                    item.Detach();
                    LayoutItemDatas.Remove(item);
                    break;
                }
            }
            ArticleScrollView.RefreshScrollView();

            // Marks the context empty once the last slot of the active feed is gone.
            if (LayoutItemDatas.Count == 0)
                GameContext.CDTimeline.Get.IsArticleEmpty = true;
        }

        /// <summary>
        /// Removes every article slot by this author from the active feed. Matches are collected
        /// first and removed afterwards, since removing inside the foreach would break the
        /// enumerator; banner slots are never removed here.
        /// </summary>
        public void RefreshBlockUser(string BlockPlayerId)
        {
            List<RsUILayoutItem> _removedList = new List<RsUILayoutItem>();

            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                if (tmpSlotData.mArticle.authorId == BlockPlayerId)
                {
                    _removedList.Add(item);
                }
            }


            foreach (var item in _removedList)
            {
                item.Detach();
                LayoutItemDatas.Remove(item);
            }


            // The scroll start is reset because rows above the current position may have
            // disappeared.
            ArticleScrollView.ClearStartPosition();
            ArticleScrollView.ApplyStartPosition();


            ArticleScrollView.RefreshScrollView();

            if (LayoutItemDatas.Count == 0)
                GameContext.CDTimeline.Get.IsArticleEmpty = true;
        }

        /// <summary>
        /// Raises the stored comment count of the matching slot's article and pushes it to its draw
        /// item; the stored count is raised even when no draw item is returned.
        /// </summary>
        public void AddCommentCount(string articleId)
        {
            // 리스트 슬롯에서 찾기
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                // 타겟 게시물에 카운트 올려주기
                if (tmpSlotData.mArticle.articleId == articleId)
                {
                    tmpSlotData.mArticle.commentCount++;

                    RsUILayoutTimelineArticleSlot _drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                    if (_drawItem != null)
                        _drawItem.UpdateCommentCount(tmpSlotData.mArticle.commentCount);

                    break;
                }
            }
        }

        /// <summary>
        /// Pushes the new love count to the matching slot's draw item only; the stored article data
        /// is left unchanged.
        /// </summary>
        public void UpdateLoveCount(string articleId, int LoveCount)
        {
            // 리스트 슬롯에서 찾기
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                // Love 카운팅
                if (tmpSlotData.mArticle.articleId == articleId)
                {
                    RsUILayoutTimelineArticleSlot _drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                    if (_drawItem != null)
                        _drawItem.UpdateLoveCount(LoveCount);

                    break;
                }
            }
        }

        /// <summary>
        /// Same search, but the draw item also receives the preference type along with true.
        /// </summary>
        public void UpdateLoveCount(string articleId, int LoveCount, ZenteDex.Network.ReadingHistory.PreferenceType preferenceType)
        {
            // 리스트 슬롯에서 찾기
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                // Love 카운팅
                if (tmpSlotData.mArticle.articleId == articleId)
                {
                    RsUILayoutTimelineArticleSlot _drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                    if (_drawItem != null)
                        _drawItem.UpdateLoveCount(LoveCount, preferenceType, true);

                    break;
                }
            }
        }

        /// <summary>
        /// When a share post is deleted, the shared target loses one share. The new count is pushed
        /// to the target's slot and to every share slot of that target. This does nothing if the deleted
        /// post or its target is not loaded.
        /// </summary>
        public void UpdateRemoveShareArticle(string articleId)
        {
            // The deleted post is looked up among the active feed's drawn slots, so if
            // RemoveLayoutItem has already detached it, nothing is updated.
            ZenteDex.Network.Article _copyArticle = GetLayoutItemArticle(articleId);
            if (_copyArticle == null)
                return;

            if (_copyArticle.gameFeed != null)
            {
                if (_copyArticle.gameFeed.type == (int)RsServerConstants.eArticleType.SHARE)
                {
                    // 타겟 게시물 얻어오기
                    ZenteDex.Network.Article _targetArticle = GetShareArticle(_copyArticle.gameFeed.value1);

                    if (_targetArticle == null)
                        return;

                    // 공유하기 카운트
                    _targetArticle.shareCount--;

                    // With a target share count going from 3 to 2, every drawn share of that
                    // target and the target's own slot all show 2; the target slot's stored count
                    // is changed only when it has a draw item.
                    foreach (var item in LayoutItemDatas)
                    {
                        RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                        if (tmpSlotData == null)
                            continue;

                        if (tmpSlotData.mArticle.gameFeed != null && tmpSlotData.mArticle.gameFeed.type == (int)RsServerConstants.eArticleType.SHARE && tmpSlotData.mArticle.gameFeed.value1 == _targetArticle.articleId)
                        {
                            RsUILayoutTimelineArticleSlot _drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                            if (_drawItem != null)
                            {
                                _drawItem.UpdateShareCount(_targetArticle.shareCount);
                            }
                        }

                        if (tmpSlotData.mArticle.articleId == _targetArticle.articleId)
                        {
                            RsUILayoutTimelineArticleSlot _drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                            if (_drawItem != null)
                            {
                                tmpSlotData.mArticle.shareCount = _targetArticle.shareCount;
                                _drawItem.UpdateShareCount(_targetArticle.shareCount);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only the first slot in the active feed written by the current user gets the new profile
        /// URL, because the loop breaks after that match.
        /// </summary>
        public void UpdateMyProfileUrl(string ProfileUrl)
        {
            // 리스트 슬롯에서 찾기
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;
               
                if (tmpSlotData.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
                {
                    RsUILayoutTimelineArticleSlot _drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                    if (_drawItem != null)
                        _drawItem.UpdateMyProfileUrl(ProfileUrl);

                    break;
                }
            }
        }
        /// <summary>
        /// Hands the new article to the matching slot's draw item; the slot's stored mArticle
        /// object itself is not replaced.
        /// </summary>
        public void UpdateArticle(Article article)
        {
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                if (tmpSlotData.mArticle.articleId == article.articleId)
                {
                    RsUILayoutTimelineArticleSlot _drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                    if (_drawItem != null)
                        _drawItem.UpdateArtice(article);

                    break;
                }
            }
        }

        /// <summary>
        /// Returns the slot's own article object, not a copy, so changes made through it show up in
        /// the slot data.
        /// </summary>
        private ZenteDex.Network.Article GetLayoutItemArticle(string articleId)
        {
            foreach (var item in LayoutItemDatas)
            {
                RsUILayoutTimelineArticleSlot.ArticleSlotData tmpSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (tmpSlotData == null)
                    continue;

                if (tmpSlotData.mArticle.articleId == articleId)
                    return tmpSlotData.mArticle;
            }

            return null;
        }

        /// <summary>
        /// Sorts in place by regTime, newest first: regTimes 5, 9, 7 become 9, 7, 5. List.Sort is
        /// not stable, so articles with equal regTime may swap places.
        /// </summary>
        private List<ZenteDex.Network.Article> SortArticle(List<ZenteDex.Network.Article> ArticleList)
        {
            //uploadTime 정렬
            ArticleList.Sort((left, right) => { 
                if(left.regTime == right.regTime)
                     return 0;    
                else if (left.regTime < right.regTime)   
                     return 1;
                else                   
                    return -1;
            });

            return ArticleList;
        }

        #region ----------button click function ----------
        /// <summary>
        /// Switches the visible feed. The layout is built first if it never was, and nothing
        /// happens when the all-posts group's visibility already equals the toggle's value.
        /// </summary>
        public void OnClickArticleListType(UIToggle toggle)
        {
            if (VerticalGroupAll == null)
            {
                InitLayoutScroll(null);
            }

            if (VerticalGroupAll.Active == toggle.value)
                return;

            // Kept null through the switch so the paging slot does not request a page for the feed
            // being hidden. AddLayoutItem puts the callback back when the reply is drawn, and an
            // already-loaded feed gets it back below.
            ArticleScrollView.onLayoutEvent = null;

            VerticalGroupAll.Active = IsArticleAllShow;
            VerticalGroupAuthor.Active = !IsArticleAllShow;

            // An offset restarts at 0 only for a feed with nothing drawn. A reload requests the
            // first page again, and an already-loaded feed keeps paging from where it stopped.
            if (VerticalGroupAll.mChildRect.Count == 0)
                NextoffsetAll = 0;
            if (VerticalGroupAuthor.mChildRect.Count == 0)
                NextoffsetAuthor = 0;

            ArticleScrollView.ClearStartPosition();
            ArticleScrollView.ApplyStartPosition();

            // The cached article lists are shared by both feeds, so they are cleared whichever
            // feed is loaded fresh, together with that feed's own item list.
            if (VerticalGroupAll.Active && VerticalGroupAll.mChildRect.Count == 0)
            {
                mArticles.Clear();
                mShareArticles.Clear();
                AllLayoutItemDatas.Clear();

                Timeline_GetArticleIds(0);
            }
            else if (VerticalGroupAuthor.Active && VerticalGroupAuthor.mChildRect.Count == 0)
            {
                mArticles.Clear();
                mShareArticles.Clear();
                AuthorLayoutItemDatas.Clear();

                Timeline_GetArticleIdsOfAuthor(0);
            }
            else
            {
                // An already-loaded feed only needs a redraw and a fresh empty flag.
                ArticleScrollView.RefreshScrollView();
                GameContext.CDTimeline.Get.IsArticleEmpty = LayoutItemDatas.Count == 0 ? true : false;
                ArticleScrollView.onLayoutEvent = OnLayoutEvent;
            }


        }

        /// <summary>
        /// 글 쓰기(유저)
        /// </summary>
        public void OnButton_Write()
        {
            // Hands off to the timeline write window in user-post mode.
            RsUIMode.WindowTimelineWrite.SetWriteUserArticle();
        }


        /// 운영자 읽기 정보 저장 리스트 저장하기
        public void SaveAdminArticleInfoList()
        {
            // Wraps the current list, as the same list reference, in its container and writes it
            // as XML to the documents path, replacing any earlier file.
            AdminArticleReadInfo _adminReadInfo = new AdminArticleReadInfo();
            _adminReadInfo.Admininfolist = AdminReadInfoList;

            RsNetConstants.SaveXml<AdminArticleReadInfo>(AdminArticleInfoXmlFilePath, _adminReadInfo);
        }

        // 운영자 읽기 정보 리스트 불러오기
        public void LoadAdminArticleInfoList()
        {
            // Starts from an empty list; a missing file or a null result from LoadXml leaves it
            // empty, otherwise the loaded list replaces it.
            AdminReadInfoList.Clear();
            AdminArticleInfoDic.Clear();

            FileInfo _saveFileInfo = new FileInfo(AdminArticleInfoXmlFilePath);
            if (_saveFileInfo.Exists)
            {
                AdminArticleReadInfo _data = RsNetConstants.LoadXml<AdminArticleReadInfo>(AdminArticleInfoXmlFilePath);
                if (_data != null)
                {
                    AdminReadInfoList = _data.Admininfolist;
                }
            }
        }

        #endregion

        #region 1.0.58 버전이하 사용 함수

        /// <summary>
        /// Rebuilds from the manager's cached list when the window is visible. Nothing is done for
        /// the Valrinor network kind.
        /// </summary>
        public void RsfreshList(bool bShowPosSave = false)
        {
            // Nothing is rebuilt while the window is hidden.
            if (!IsShowWindow)
                return;

            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
            }
            else
            {
                // Passes false for position saving, so the scroll always returns to the start.
                SetArticleList(RsTimelineMgr.Get.ArticleList, false);
            }
        }

        /// <summary>
        /// Lets the scroll view build the layout automatically with one prefab kind and stores the
        /// returned items as the active feed's list through the LayoutItemDatas setter.
        /// </summary>
        private void UpdateLayoutScrollView(List<RsUILayoutItem.DrawData> ItemDatas)
        {

            ArticleScrollView.AutolayoutItemPrefabNum = 1;

            if (ArticleScrollView != null)
            {
                LayoutItemDatas = ArticleScrollView.AutoSettingLayout(false, ItemDatas.Count, ItemDatas);
            }
            EventExecuteUpdateInfo();
        }

        // 1.0.58 버전이하 사용 함수
        private void SetArticleList(List<GameFeedArticle> ArticleList, bool bShowPosSave = false)
        {


            // Builds rows from GameFeedArticle data; each article row is followed by one row for
            // each of its comments.
            List<RsUILayoutItem.DrawData> _itemDatas = new List<RsUILayoutItem.DrawData>();
            foreach (var item in ArticleList)
            {
                // 전체 보기 에서는 모든 게시물을 보여주며 나의 게시물 보기에서는 나의 게시물일 경우에만 보여준다.
                if (!ToggleArticleAll.value && !item.nickname.Equals(RsGlobalUserMgr.Get.MyData.Profile.NickName))
                    continue;

                _itemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(item, ListRect, true));
                if (item.Comments != null && item.Comments.Count > 0)
                {
                    foreach (var item2 in item.Comments)
                    {
                        _itemDatas.Add(new RsUILayoutTimelineCommentSlot.CommentSlotData(item2, ListRect));
                    }
                }
            }

            UpdateLayoutScroll(_itemDatas, bShowPosSave);
        }

        // 1.0.58 버전이하 사용 함수
        private void UpdateLayoutScroll(List<RsUILayoutItem.DrawData> ItemDatas, bool bShowPosSave = false)
        {
            // True keeps the current scroll position as the start position; false resets it to the
            // top.
            if (bShowPosSave)
                ArticleScrollView.ShowPositionToStartPosition();
            else
                ArticleScrollView.ClearStartPosition();

            if (ArticleScrollView != null)
            {
                ArticleScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
                if (ArticleScrollView.MainTopSpace > 0)
                    ArticleScrollView.AddSpace(1, ArticleScrollView.MainTopSpace);
                {
                    // This layout uses a single vertical group with no paging slot, and it does
                    // not add the created items to LayoutItemDatas.
                    RsUILayoutGroup _vertical = ArticleScrollView.BeginVertical("Timeline_BeginVertical");

                    // i only numbers the rows for their names and always equals j.
                    int i = 0;
                    for (int j = 0; j < ItemDatas.Count; j++)
                    {
                        // Action Slots
                        ArticleScrollView.BeginHorizontal(string.Format("Request_BeginHorizontal. Row : {0}", i.ToString()));
                        {
                            if (ArticleScrollView.MainLeftSpace > 0)
                                ArticleScrollView.AddSpace(ArticleScrollView.MainLeftSpace, 1);

                            RsUILayoutItem.DrawData _drawData = ItemDatas[j];
                            System.Type _prefabType = GetPrefabType(_drawData);

                            if (_prefabType == null)
                            {
                                // Assert
                                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowRequest.UpdateLayoutScroll GetPrefabType() is Null");
                                return;
                            }

                            ArticleScrollView.AddItem(_prefabType, _drawData);

                            if (ArticleScrollView.MainRightSpace > 0)
                                ArticleScrollView.AddSpace(ArticleScrollView.MainRightSpace, 1);
                        }
                        ArticleScrollView.EndHorizontal();

                        ++i;
                    }

                    if (ArticleScrollView.MainBottomSpace > 0)
                        ArticleScrollView.AddSpace(1, ArticleScrollView.MainBottomSpace);
                }
                ArticleScrollView.EndVertical();

                ArticleScrollView.EndLayoutScroll();
                ArticleScrollView.RefreshScrollView();
            }

            ArticleScrollView.ApplyStartPosition();
        }

        // 1.0.58 버전이하 사용 함수
        private List<GameFeedArticle> SortArticle(List<GameFeedArticle> ArticleList)
        {
            //uploadTime 정렬
            ArticleList.Sort((left, right) => {
                if (left.modDate == right.modDate)
                    return 0;
                else if (left.modDate < right.modDate)
                    return 1;
                else
                    return -1;
            });

            return ArticleList;
        }

        #endregion
    }
}
