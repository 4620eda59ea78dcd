/*
 * Runs the player's own market window, which has a sell tab and a purchase tab. Each tab has its
 * own scroll view, fed by a list of draw data (ProductItemDatas for selling, SearchItemDatas for
 * search results). When the window shows, it either asks the server for the player's list or
 * rebuilds the sell tab at once; the public Set…/Update… methods let other code refill the lists,
 * change search counts or apply a sale notification. The list contents come from CDMarket: a list
 * of sales for the Valrinor network kind, a dictionary of market items otherwise.
 * CheckChangeAnimObject finds the market building among the world's furniture and sets its
 * animation and field balloons from the sold state.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// RsUIWindowMarket
/// 상테도에 대한 클래스를 정의합니다.
/// </summary>
[ContextLink(typeof(ZenteDex.GameContext.CDMarket))]
public class RsUIWindowMarket : RsUIWindow
{
    public RsUILayoutScrollView MarketSellLayoutScrollView;     //!< 판매자용 스크롤뷰 
    public RsUILayoutScrollView MarketPurchaseLayoutScrollView; //!< 구매자용 스크롤뷰

    public UIInput m_SearchInput;   //!<구매자용 검색 Input box
    public UILabel m_SearchLabel;   //!<구매자용 검색 버튼 Label

    /// <summary>
    /// Tab that UpdateLayoutScrollView redraws; UpdateRequestSelectTabByType compares against it to
    /// skip reselecting the current tab.
    /// </summary>
    private eMarketTabType m_CurrentTabType;

    /// <summary>
    /// Both lists are rebuilt with Clear and Add, then the same list instances are passed to the
    /// scroll views by SettingSellScrollView and SettingPurchaseScrollView.
    /// </summary>
    private List<RsUILayoutItem.DrawData> ProductItemDatas = new List<RsUILayoutItem.DrawData>();  //!<판매자용 리스트
    private List<RsUILayoutItem.DrawData> SearchItemDatas = new List<RsUILayoutItem.DrawData>();   //!<구매자용 리스트
    /// <summary>
    /// Both Show… methods reset this to false; while it is false and CDMarket reports IsUpdateList,
    /// OnShowAfter requests the list from the server instead of drawing.
    /// </summary>
    public bool IsOpenMarket = false;       //!<처음 상태도를 열었는지 체크
    /// <summary>
    /// Set by ShowMarketWindowByGetItem so that the next OnShowAfter clears it and returns early,
    /// keeping the purchase tab and its search instead of switching to the sell tab.
    /// </summary>
    public bool IsOpenGetItem = false;

    public RsPlacementObject MarketObject;
    public UILabel m_CommisionRateMessageLabel;
    public Vector3 RewardGoldPosition = new Vector3();  //!<UI 리워드 이펙트 시작할 위치 스타 코인 위치

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // The rate is a fraction multiplied by 100 for display, so a rate of 0.05 is shown as 5.
        var txt = RsString.Get(Ref_GameString.Market_SellList_Commision, RsServerConstants.Get.MARKET_COMMISION_RATE * 100f);
        RsUtil.SetLabelText(m_CommisionRateMessageLabel, txt);
    }

    /// <summary>UI 실행후 실행됩니다.</summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // The open-from-item path has already set up the tab, context and search, so the normal
        // show logic is skipped once.
        if (IsOpenGetItem)
        {
            IsOpenGetItem = false;
            return;
        }

        // The sell toggle is selected before either branch, so it already shows as selected while
        // a server request is pending.
        SetMarketToggleButton(eMarketTabType.ProductSell);

        //처음 실행시 Server에서 판매 리스트를 가져온다.
        if (IsOpenMarket == false && ZenteDex.GameContext.CDMarket.Get.IsUpdateList)
        {
            // The lists are not rebuilt on this path; this method does not call ShowMarketWindow
            // after making the request.
            RsTask.Get.Request(RsRequest._Get_Market_MyList(), 100);
        }
        else
        {
            ShowMarketWindow();
        }
    }

    /// <summary>UI 토글 상태를 변경 한다.</summary>
    public void SetMarketToggleButton(eMarketTabType MarketTabType)
    {
        // Passing true includes inactive children, so hidden tab objects are updated too.
        RsUIToggledObjects[] Toggles = base.GetComponentsInChildren<RsUIToggledObjects>(true);
        foreach (var toggle in Toggles)
        {
            var tabHandler = toggle.GetComponent<RsUIMarketTabHandler>();
            if (tabHandler != null)
            {
                // Only toggles that carry a tab handler take part, and each is active only when
                // its handler's tab type matches the requested one.
                toggle.SetActive(MarketTabType == tabHandler.m_TabType, false);
            }
        }
    }

    /// <summary>판매자용 상태도 리스트</summary>
    public void ShowMarketWindow()
    {
        IsOpenMarket = false;

        // The sell data must be built before UpdateLayoutScrollView, because that call draws
        // ProductItemDatas as it stands.
        m_CurrentTabType = eMarketTabType.ProductSell;
        SetMarketMyList();
        UpdateLayoutScrollView();
        // Search state goes back to ready, so a leftover success or fail state is not carried into
        // the next visit to the purchase tab.
        ZenteDex.GameContext.CDMarket.Get.SetSearchInfo(ZenteDex.GameContext.CDMarket.eSearchInfoState.SearchReady);
        SetContext(ZenteDex.GameContext.CDMarket.Get);
        CheckChangeAnimObject();

        RsUIMode.Begin(eRsUIMode.Market);
    }

    /// <summary>상태도 보옥 상자에서 바로 실행됩니다.</summary>
    public void ShowMarketWindowByGetItem(DBC_ItemData dbcItemData)
    {
        IsOpenGetItem = true;
        IsOpenMarket = false;
        // The tab must be Purchase before UpdateLayoutScrollView, so that the purchase branch runs
        // and resets the search box.
        m_CurrentTabType = eMarketTabType.ProductPurchase;
        // The sell list is rebuilt here too, so it is current if the user switches tabs later.
        SetMarketMyList();

        SetMarketToggleButton(eMarketTabType.ProductPurchase);
        UpdateLayoutScrollView();
        SetContext(ZenteDex.GameContext.CDMarket.Get);
        RsUIMode.Begin(eRsUIMode.Market);

        // The item name is written after UpdateLayoutScrollView, because that call empties
        // m_SearchInput; OnButton_SearchProduct then searches for this name.
        if (m_SearchInput != null)
            m_SearchInput.value = dbcItemData.Name;

        OnButton_SearchProduct();
    }

    /// <summary>판매자 & 구매자용 상태도 창을 선택합니다</summary>
    public void UpdateRequestSelectTabByType(eMarketTabType tabType)
    {
        // Tab requests are ignored unless the window is shown, and reselecting the current tab
        // does nothing, so the purchase tab's typed search and results are kept.
        if (this.CurUIState != UIState.Show)
            return;

        if (m_CurrentTabType == tabType)
            return;

        m_CurrentTabType = tabType;
        SetMarketToggleButton(tabType);
        UpdateLayoutScrollView();
    }

    /// <summary>상태도 판매 알림을 반영합니다.</summary>
    public void UpdateByMarketPush(string saleid, string buyerid, string buyer_nickName, string buyer_profileUrl)
    {
        bool isUpdate = false;
        // Only the first sale whose saleId matches is changed: its state becomes 2 and the buyer
        // id is stored; if no sale matches, the method returns without touching anything else.
        var sales = ZenteDex.GameContext.CDMarket.Get.GetValrinorMySales();
        foreach (UserMarketSale sale in sales)
        {
            if (sale.saleId == saleid)
            {
                sale.state = 2;
                sale.buyerId = buyerid;
                isUpdate = true;
                break;
            }
        }

        if (isUpdate == false)
            return;

        // Buyer info is recorded whenever a sale matched, even when the view is not redrawn.
        ZenteDex.GameContext.CDMarket.Get.AddSellerInfo(buyerid, buyer_nickName, buyer_profileUrl);
        // The view and the building animation are redrawn only when the player is at their own
        // home; the sale record is updated either way.
        if (ObjectManager.instance.isFriendHome == false)
        {
            SetMarketMyList();
            UpdateLayoutScrollView();
            CheckChangeAnimObject();
        }
    }

    /// <summary>판매자 리스트 갱신</summary>
    public void SetMarketMyList()
    {
        // Resulting order: empty SignUp slots first, then the sales, then one AddSlot entry if
        // adding is possible; for example 2 empty slots, 3 sales and IsPossibleAddSlot give 6
        // entries in that order.
        ProductItemDatas.Clear();
        
        int remainSlotCount = ZenteDex.GameContext.CDMarket.Get.GetEmptyMyMarketSlot();
        // A count of zero or less adds no SignUp slots.
        if (remainSlotCount > 0)
        {
            for (int i=0; i<remainSlotCount; i++)
            {
                ProductItemDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(eMarketSlotState.SignUp));   //!< 판매리스트 리워드 없을시엔 빈슬롯 기입칸
            }
        }

        // Valrinor sales come as a list; other kinds come from a dictionary and keep its enumeration
        // order.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            List<UserMarketSale> mySales = ZenteDex.GameContext.CDMarket.Get.GetValrinorMySales();
            if (mySales != null)
            {
                foreach (var sale in mySales)
                {
                    ProductItemDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(sale));
                }
            }

            if (ZenteDex.GameContext.CDMarket.Get.IsPossibleAddSlot)
            {
                ProductItemDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(eMarketSlotState.AddSlot));
            }
        }

        else
        {
            Dictionary<long, ZenteDex.GameContext.CDMarketItem> myMarketItemDict = ZenteDex.GameContext.CDMarket.Get.GetMyMarketProducts();
            if (myMarketItemDict != null)
            {
                foreach (var keyValue in myMarketItemDict)
                {
                    ProductItemDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(keyValue.Value));
                }
            }

            if (ZenteDex.GameContext.CDMarket.Get.IsPossibleAddSlot)
            {
                ProductItemDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(eMarketSlotState.AddSlot));
            }
        }
    }

    /// <summary>
    /// Clears only the data; the purchase scroll view keeps its old items until
    /// SettingPurchaseScrollView runs.
    /// </summary>
    public void ClearMarketSearchList()
    {
        SearchItemDatas.Clear();
    }

    /// <summary>구매자 리스트 갱신</summary>
    public void SetMarketSearchList(List<SaleSummaryInfo> summarys)
    {
        // Adds one product slot per summary, built from its item id and sale count; a null list
        // leaves the results empty, and nothing is redrawn here.
        SearchItemDatas.Clear();
        if (summarys != null)
        {
            foreach (var summary in summarys)
            {
                SearchItemDatas.Add(new RsUILayoutMarketProductSlot.ProductSlotData(summary.itemId, summary.saleCount));
            }
        }
    }

    public void SetMarketSearchList(Dictionary<int, int> SearchItemIdDict)
    {
        // Overload keyed by item id, with the count as the value; entries follow the dictionary's
        // enumeration order, and nothing is redrawn here.
        SearchItemDatas.Clear();
        if (SearchItemIdDict != null)
        {            
            foreach (var keyValue in SearchItemIdDict)
            {
                SearchItemDatas.Add(new RsUILayoutMarketProductSlot.ProductSlotData(keyValue.Key, keyValue.Value));
            }
        }
    }

    /// <summary>선택된 UI에 따라 스크롤뷰를 업데이트 한다.</summary>
    public void UpdateLayoutScrollView()
    {
        // Only the two known tab types are handled; any other value draws nothing.
        switch (m_CurrentTabType)
        {
            case eMarketTabType.ProductSell:
                SettingSellScrollView();
                break;
            case eMarketTabType.ProductPurchase:
                {
                    // The purchase tab always opens empty: the input is cleared, the label is
                    // reset, the search state is set to ready and the results are cleared before
                    // an empty view is drawn.
                    if (m_SearchInput != null)
                        m_SearchInput.value = string.Empty;

                    if (m_SearchLabel != null)
                    {
                        string msg = RsString.Get(Ref_GameString.Market_BuyList_Keyword);
                        m_SearchLabel.text = msg;
                    }

                    ZenteDex.GameContext.CDMarket.Get.SetSearchInfo(ZenteDex.GameContext.CDMarket.eSearchInfoState.SearchReady);
                    ClearMarketSearchList();
                    SettingPurchaseScrollView();

                }
                break;
        }
    }

    /// <summary>판매자에 관한 스크롤뷰를 업데이트 한다.</summary>
    public void SettingSellScrollView()
    {
        // The item count passed is always the full list size, so every entry gets a layout item.
        if (MarketSellLayoutScrollView != null)
            MarketSellLayoutScrollView.AutoSettingLayout(false, ProductItemDatas.Count, ProductItemDatas);
    }

    /// <summary>구매자에 관한 스크롤뷰를 업데이트 한다.</summary>
    public void SettingPurchaseScrollView()
    {
        if (MarketPurchaseLayoutScrollView != null)
            MarketPurchaseLayoutScrollView.AutoSettingLayout(false, SearchItemDatas.Count, SearchItemDatas);
    }

    /// <summary>서치 아이템에 개수를  설정합니다</summary>
    public void SetCountSearchSlotByItemId(int ItemId, int Count = 0)
    {
        // Updates both the stored slot data, so later redraws show the count, and any layout items
        // already created, so visible slots change at once; every entry with this ItemId is
        // updated, not only the first.
        if (MarketPurchaseLayoutScrollView != null &&
            SearchItemDatas != null && SearchItemDatas.Count > 0)
        {          
            foreach(var drawSlotData in SearchItemDatas)
            {
                var searchSlotData = drawSlotData as RsUILayoutMarketProductSlot.ProductSlotData;
                if (searchSlotData != null && searchSlotData.ItemId == ItemId)
                {
                    searchSlotData.SearchCount = Count;                   
                }
            }

            var layoutItems = MarketPurchaseLayoutScrollView.GetLayoutItems();
            foreach (var layoutItem in layoutItems )
            {
                var slotData = layoutItem.mDrawData as RsUILayoutMarketProductSlot.ProductSlotData;

                if (slotData != null && slotData.ItemId == ItemId)
                {
                    var layoutSlot = layoutItem.GetDrawItem<RsUILayoutMarketProductSlot>();
                    if (layoutSlot != null)
                    {
                        layoutSlot.UpdateSearchCount(Count);
                    }
                }
            }
        }
    }
    
    /// <summary>구매자 검색 버튼 실행 </summary>
    public void OnButton_SearchProduct()
    {
        // Without an input box the button does nothing.
        if (m_SearchInput != null)
        {
            // At most 20 items are collected per search.
            const int searchListCount = 20;
            string searchword = m_SearchInput.value;

            // Empty input sends no request; instead the keyword prompt text is written into the
            // input box.
            if ( string.IsNullOrEmpty(searchword))
            {
                m_SearchInput.value = RsString.Get(Ref_GameString.Market_BuyList_Keyword);
                return;
            }

            List<DBC_ItemData> searchItemList = new List<DBC_ItemData>();
            List<DBC_ItemData> networkProductItemDatas = RsNetGameData.Get.GetProductItemDataList();

            // 사용자 입력 내용을 검색한다.
            foreach (DBC_ItemData ni in networkProductItemDatas)
            {
                // An item matches if its raw name, or its name with spaces removed, contains the
                // input; for example "Red Chair" matches "dChair" through the stripped form.
                // string.Contains is ordinal and case-sensitive.
                string name = ni.Name.Replace(" ", string.Empty);
                if (ni.Name.Contains(searchword) || name.Contains(searchword))
                {
                    // The first 20 matches in source order are kept and the loop stops there, so
                    // the sort below only reorders those 20.
                    if (searchItemList.Count < searchListCount)
                    {
                        searchItemList.Add(ni);
                        if (searchItemList.Count >= searchListCount)
                            break;
                    }
                }
            }

            //검색 내용에 따라 서버에서 응답이 계속 늦게 왔을 때 어긋날 수 있는 부분 대처
            if(searchItemList.Count > 0)
            {
                // Ascending by SortIndex; List.Sort is not stable, so items with equal SortIndex
                // may come out in any order.
                searchItemList.Sort((left, right) => {
                    return left.SortIndex.CompareTo(right.SortIndex);
                });

                List<int> SearcItemIdList = new List<int>();
                foreach (var searchItem in searchItemList)
                    SearcItemIdList.Add(searchItem.ItemId);

                // Only the request is sent here; the result list is not filled or drawn by this
                // method.
                RsTask.Get.Request(RsRequest._Market_Product_List(SearcItemIdList));
            }            
            else
            {
                // With no matching name, no request is sent; the search is marked failed and an
                // empty list is drawn.
                ZenteDex.GameContext.CDMarket.Get.SetSearchInfo(ZenteDex.GameContext.CDMarket.eSearchInfoState.SearchFail);
                ClearMarketSearchList();

                SettingPurchaseScrollView();
            }
        }
    }

    public void CheckChangeAnimObject(RsPlacementObject PlacementObject = null)
    {
        if (null == PlacementObject)    //!< 입력값이 없다면 최초로 상태도 오브젝트(Key값 eActionType.UI_BeginMode & eRsUIMode.Market)를 찾는다
        {
            // Reset first, so a building from an earlier search is not kept when none is found
            // now.
            MarketObject = null;
            var objects = ObjectManager.instance.furnitures;
            foreach (var placementObject in objects)    //!< 월드상에 찾은 모든 가구 <- 건물 가구
            {
                var fieldAction = placementObject.GetComponentInChildren<RsFieldActionCtrl>();  //!< 필드 가구의 액션 유무 체크
                if (fieldAction != null)    //!< 액션중에 상태도 오브젝트가 있다면 상태도 오브젝트 초기화
                {
                    // A building counts as the market when its field action opens UI mode and that
                    // mode's name equals eRsUIMode.Market.
                    if (fieldAction.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode && fieldAction.UIMode == eRsUIMode.Market.ToString())
                    {
                        MarketObject = placementObject;
                        break;
                    }
                }
            }

            if (null == MarketObject)   //!< 상태도 오브젝트가 현재 월드에 없을 경우 에러를 띄운다.(현재 기획은 상태도 건물은 꼭 필수 존재 해야 한다.)
            {
                RsDebug.Log(eRsDebug.ByIxvatec, "RsPlacementObject MarketObject is Not Found");
                return;
            }
        }
        else
        {
            // An object passed in is used as given; the checks below still return early if it is
            // not a market building.
            MarketObject = PlacementObject;
        }

        // If the object has no field action or its action is not the market one, the method
        // returns before any balloon is changed.
        var objectAction = MarketObject.GetComponentInChildren<RsFieldActionCtrl>();
        if (objectAction != null)
        {
            if (objectAction.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode && objectAction.UIMode == eRsUIMode.Market.ToString()) //!< 상태도 오브젝트가 맞다면 자신의 상태도에 해당 분류값을 체크한다.
            {               
                if (!ObjectManager.instance.isFriendHome && ZenteDex.GameContext.CDMarket.Get.IsAlreadySellMarketItem())    //!< 여기서 나의 상태도중 판매된 아이템이 있을 경우 판매된 애니매이션으로 변경한다.(단, 친구의 집일 경우는 제외)
                {
                    MarketObject.SetAniState(Ref_AnimationLists.so_state02_stand01);    //!< 판매된 아이템이 있을 경우의 애니매이션
                }
                else
                {
                    MarketObject.SetAniState(Ref_AnimationLists.so_state01_stand01);    //!< 일반적인 기본 애니매이션
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }

        //위 조건에 모두 충족한 상태로 왔다면, 이제 서버의 정보와 현재 자신의 Client Ui를 체크해야 한다.

        //!< Zinny계정일경우 
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // For Valrinor, AddMarketBalloon receives the friend-home flag.
            if(RsUIPanelFieldBalloon.Get != null)
            {
                RsUIPanelFieldBalloon.Get.AddMarketBalloon(MarketObject, false, ObjectManager.instance.isFriendHome);
            }
        }
        //!< Client 계정일 경우
        else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
        {
            // Both balloon types are removed first, then at most one is added: at a friend's home
            // a sale balloon if any friend slot is Normal, otherwise a sold balloon if any of the
            // player's own slots is IsAlreadySell. Network kinds other than Valrinor and Client
            // get no balloon change.
            RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.MARKETSALE);
            RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.MARKETSOLD);

            if (ObjectManager.instance.isFriendHome)
            {
                foreach (var keyValue in RsGlobalUserMgr.Get.FriendData.Market.GetMyMarketProducts())
                {
                    if (keyValue.Value.MarketSlotState == eMarketSlotState.Normal)
                    {
                        RsUIPanelFieldBalloon.Get.AddDefaultBalloon(Ref_BalloonIconType.MARKETSALE, MarketObject, false);
                        break;
                    }
                }
            }
            else
            {
                foreach (var keyValue in ZenteDex.GameContext.CDMarket.Get.GetMyMarketProducts())
                {
                    if (keyValue.Value.MarketSlotState == eMarketSlotState.IsAlreadySell)
                    {
                        RsUIPanelFieldBalloon.Get.AddDefaultBalloon(Ref_BalloonIconType.MARKETSOLD, MarketObject, false);
                        break;
                    }
                }
            }
        }
    }
}
