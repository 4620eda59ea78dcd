/*
 * Lists the market sales of one item so the player can pick one to buy. Two paths fill the list.
 * ShowSearchProductWindow with a sale list and a profile map builds layout rows by hand and loads
 * further results through a paging slot. ShowSearchProductWindow with a RES_MARKET_PRODUCT_DETAIL
 * rebuilds the list from its dictionaries and passes it to AutoSettingLayout. SearchItemDatas
 * holds the slot data being shown and LayoutItems the attached rows, while Offset, IsRequest and
 * ItemId carry the paging state from one page to the click that requests the next. Purchase
 * updates remove the bought entry, and hiding the window resets the paging state and clears the
 * layout.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(CDMarketSearch))]
public class RsUIWindowMarketSearch : RsUIWindow
{
    [SerializeField]
    public RsUILayoutScrollView MarketSearchLayoutScrollView;
    /// <summary>
    /// Rows attached to the scroll view by the paged path, kept so later code can find the paging
    /// slot or a bought sale and detach it.
    /// </summary>
    List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    /// <summary>
    /// The vertical group created for the first page; later pages append their rows to it.
    /// </summary>
    RsUILayoutGroup VerticalGroup;

    [SerializeField]
    public RsObjectHandler m_ObjectHandler;

    [SerializeField]
    public RsUIBaseItemSlotInfo m_BaseItemInfo;

    /// <summary>
    /// Slot data for the entries being shown; it is cleared and refilled for each page or response.
    /// </summary>
    List<RsUILayoutItem.DrawData> SearchItemDatas = new List<RsUILayoutItem.DrawData>();

    /// <summary>
    /// Number of sales already received, sent as the start position of the next page request.
    /// </summary>
    int Offset = 0;
    int ItemId = 0;
    /// <summary>
    /// Set only when the last page was full, meaning more sales may exist.
    /// </summary>
    bool IsRequest = false;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI(); // call base class function

        if (null != MarketSearchLayoutScrollView)
        {
            MarketSearchLayoutScrollView.onLayoutEvent = OnLayoutEvent;
        }
    }

    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.POINTER_CLICK:
                // Only the paging slot carries SlotData, so clicks on sale slots end here without
                // a request.
                RsUILayoutPagingSlot.SlotData tempSlot = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();

                if (tempSlot == null)
                    break;

                if (IsRequest)
                {
                    // Requests the next page for the same item, starting at the current offset.
                    RsTask.Get.Request(RsRequest._Market_Product_Detail(ItemId, Offset));
                }
                break;
        }
    }

    /// <summary>
    /// Picks the slot prefab from the type of the draw data. Any other type gives null, which the
    /// callers log before stopping.
    /// </summary>
    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            RsUILayoutMarketSearchSlot.MarketSlotData slotData = drawData as RsUILayoutMarketSearchSlot.MarketSlotData;
            if (slotData != null)
                return typeof(RsUILayoutMarketSearchSlot);

            RsUILayoutPagingSlot.SlotData pagingSlot = drawData as RsUILayoutPagingSlot.SlotData;
            if (pagingSlot != null)
                return typeof(RsUILayoutPagingSlot);
        }

        // unknown
        return null;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Resets paging so the next search builds a new layout from offset 0.
        Offset = 0;
        IsRequest = false;
        LayoutItems.Clear();
        MarketSearchLayoutScrollView.ClearLayout();
    }

    /// <summary>
    /// 상품 검색 윈도우
    /// </summary>
    /// <param name="ItemId">상품아이디</param>
    /// <param name="sales">검색 목록 리스트</param>
    /// <param name="salesProfileInfo">검색 목록 사용자 정보</param>
    public void ShowSearchProductWindow(int ItemId, List<UserMarketSale> sales, Dictionary<string, UserBriefProfile> salesProfileInfo)
    {
        // Without item data, nothing is shown and the method returns early.
        DBC_ItemData itemData = DBC_ItemData.GetData(ItemId);
        if (itemData == null)
        {
            RsDebug.LogError("RsUIWindowMarketSearch.ShowSearchProductWindow() DBC_ItemData.GetData({0}) is Null!", ItemId);
            return;
        }

        // Stored for the paging request and for updating the count in the main market window.
        this.ItemId = ItemId;

        if (null != m_BaseItemInfo)
        {
            m_BaseItemInfo.SetItemSlot(itemData, 1, 0, 0);
        }

        if (null != m_ObjectHandler)
        {
            bool bNetTexture = false;

            if (null != m_BaseItemInfo.m_ItemIconSprite)
            {
                RsUtil.SetTk2dSprite(
                    m_ObjectHandler,
                    itemData,
                    m_BaseItemInfo.m_ItemIconSprite,
                    out bNetTexture);
            }
        }

        // The list is built before the context is bound and the info refreshed. The window is
        // shown only when at least one sale is left after filtering.
        bool hasSales = SetMarketSearchList(sales, salesProfileInfo);

        SetContext(CDMarketSearch.Get);

        EventExecuteUpdateInfo();

        if (hasSales) // 판매 정보가 없는 경우 해당 창을 보여주지 않음
            ShowWindow();
    }

    /// <summary> 마켓 상품 검색 윈도우 셋팅 </summary>
    public bool SetMarketSearchList(List<UserMarketSale> sales, Dictionary<string, UserBriefProfile> salesProfileInfo)
    {
        // Only the first page creates the layout and its vertical group; at a non-zero offset, new
        // rows are appended below those already shown.
        if (Offset == 0 && null != MarketSearchLayoutScrollView)
        {
            MarketSearchLayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
            VerticalGroup = MarketSearchLayoutScrollView.BeginVertical("MarketSearch_BeginVertical");
            MarketSearchLayoutScrollView.EndVertical();
            MarketSearchLayoutScrollView.EndLayoutScroll();
        }

        SearchItemDatas.Clear();

        // 구매 UI 그리는 데이터
        if (null != sales && null != salesProfileInfo)
        {
            // Taken before filtering, so the paging decision below uses the number of sales the
            // server sent, not the number left to show.
            int Count = sales.Count;

            // Matches are gathered first and removed afterwards, because removing from a List
            // during a foreach over it throws. The caller's list is changed in place.
            List<UserMarketSale> balckSaleList = new List<UserMarketSale>();

            //자신 판매 상품 및 차단한 회원 판매 상품 제외
            foreach (UserMarketSale valrinorData in sales)
            {
                if (valrinorData.sellerId == RsNetwork.Get.UserID)   // 자신 판매 상품
                {
                    balckSaleList.Add(valrinorData);
                }
                else if (CDFriend.Get.IsBlockValrinorFriend(valrinorData.sellerId)) // 차단한 회원의 판매상품
                {
                    balckSaleList.Add(valrinorData);
                }
                else if (CDFriend.Get.IsBlockerValrinorFriend(valrinorData.sellerId)) // 차단당한 회원의 판매상품
                {
                    balckSaleList.Add(valrinorData);
                }
            }

            foreach (var temp in balckSaleList)
            {
                sales.Remove(temp);
            }

            foreach (var valrinorData in sales)
            {
                // A sale whose seller has no profile, or a null one, is logged and skipped rather
                // than shown without a name.
                if (!salesProfileInfo.ContainsKey(valrinorData.sellerId))
                {
                    RsDebug.LogError("RsUIWindowMarketSearch.SetMarketSearchList() sellerId = {0} UserBriefProfile Not ContainsKey!", valrinorData.sellerId);
                    continue;
                }

                var userInfo = salesProfileInfo[valrinorData.sellerId];
                if (null == userInfo)
                {
                    RsDebug.LogError("RsUIWindowMarketSearch.SetMarketSearchList() sellerId = {0} UserBriefProfile is Null!", valrinorData.sellerId);
                    continue;
                }

                RsUILayoutMarketSearchSlot.MarketSlotData marketSlotData = new RsUILayoutMarketSearchSlot.MarketSlotData(valrinorData, userInfo.nickname, userInfo.profileUrl);
                SearchItemDatas.Add(marketSlotData);
            }

            // When nothing is left to show, the main market window's count for this item is set to
            // 0, a message box opens, and false is returned.
            if (SearchItemDatas.Count <= 0)
            {
                RsUIMode.WindowMarketMain.SetCountSearchSlotByItemId(ItemId, 0);
                RsString.MsgBox(
                    Ref_GameString.Market_BuyList_NotInMarket,
                    null
                );

                return false;
            }

            // Updates the context's empty-list message flag from the entries just built.
            CheckSalesCount();

            // The old paging slot is detached before new rows are added, so the paging slot added
            // below ends up as the last row.
            RsUILayoutItem removeItem = null;
            foreach (RsUILayoutItem item in LayoutItems)
            {
                RsUILayoutPagingSlot.SlotData userData = item.mDrawData as RsUILayoutPagingSlot.SlotData;
                if (userData != null)
                {
                    removeItem = item;
                    break;
                }
            }

            if (removeItem != null)
            {
                removeItem.Detach();
                LayoutItems.Remove(removeItem);
            }

            // 구매 UI 그리기
            for (int i = 0; i < SearchItemDatas.Count; i++)
            {
                // Each sale gets its own horizontal row inside the vertical group.
                RsUILayoutGroup Horizontal = MarketSearchLayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
                RsUILayoutItem.DrawData drawData = SearchItemDatas[i];

                System.Type prefab = GetPrefabType(drawData);

                if (prefab == null)
                {
                    RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowMarketSearch.AddLayoutItem GetPrefabType() is Null");
                    return false;
                }

                RsUILayoutItem layoutItem = MarketSearchLayoutScrollView.AttachItem(Horizontal, prefab, drawData);
                if (null != layoutItem)
                {
                    LayoutItems.Add(layoutItem);
                }
            }

            // A full page means more sales may exist, so Offset advances by the raw count and a
            // paging slot is appended. With a limit of 20, a page of 20 at offset 0 makes the next
            // request start at 20, even if some of those 20 were filtered out.
            if (Count >= RsServerConstants.Get.SHOPNPC_MAX_GOODS_COUNT)
            {
                IsRequest = true;
                Offset += Count;
                MarketSearchLayoutScrollView.ShowPositionToStartPosition();
                RsUILayoutGroup Horizontal = MarketSearchLayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
                RsUILayoutItem.DrawData pagingSlot = new RsUILayoutPagingSlot.SlotData();

                System.Type prefab = GetPrefabType(pagingSlot);
                if (prefab == null)
                {
                    RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUIWindowMarketSearch.AddLayoutItem GetPrefabType() is Null");
                    return false;
                }

                RsUILayoutItem layoutItem = MarketSearchLayoutScrollView.AttachItem(Horizontal, prefab, pagingSlot);
                if (null != layoutItem)
                {
                    LayoutItems.Add(layoutItem);
                }
            }
            else
            {
                // A short page is the last one, so clicks on the paging slot stop requesting more.
                IsRequest = false;
            }

            MarketSearchLayoutScrollView.RefreshScrollView();
            MarketSearchLayoutScrollView.ApplyStartPosition();
        }

        return true;
    }

    /// <summary>  Valrinor 결제 구매 했을 경우 </summary>
    public void UpdateByValrinorPurchase(string saleId)
    {
        // Stays 0 if no shown row has this sale id; in that case the main window's count is left
        // unchanged.
        var itemId = 0;
        foreach (RsUILayoutItem item in LayoutItems)
        {
            var cdSlotData = item.mDrawData as RsUILayoutMarketSearchSlot.MarketSlotData;
            if (cdSlotData != null)
            {
                if (cdSlotData.userMarketSale != null && cdSlotData.userMarketSale.saleId == saleId)
                {
                    itemId = cdSlotData.userMarketSale.itemId;
                    // Only the first row with this sale id is detached from the scroll view.
                    item.Detach();
                    break;
                }
            }
        }

        RsUILayoutItem.DrawData removeItem = null;
        foreach (var searchItemData in SearchItemDatas)
        {
            RsUILayoutMarketSearchSlot.MarketSlotData marketSlot = searchItemData as RsUILayoutMarketSearchSlot.MarketSlotData;
            if (marketSlot != null && marketSlot.userMarketSale.saleId == saleId)
            {
                removeItem = searchItemData;
                break;
            }
        }

        if (removeItem != null)
        {
            SearchItemDatas.Remove(removeItem);
        }

        // Passes the number of sales still listed for this item to the main market window.
        if (itemId != 0)
            RsUIMode.WindowMarketMain.SetCountSearchSlotByItemId(itemId, SearchItemDatas.Count);


        CheckSalesCount();

        MarketSearchLayoutScrollView.RefreshScrollView();
    }

    void CheckSalesCount()
    {
        // The flag is true when no entries are left, so the context can show its empty message.
        CDMarketSearch.Get.SetSearchMessage(SearchItemDatas.Count <= 0);
    }

    /// <summary>
    /// 상품 검색 윈도우
    /// </summary>
    /// <param name="res">판매 상품 정보</param>
    public void ShowSearchProductWindow(RES_MARKET_PRODUCT_DETAIL res)
    {
        // Unlike the paged path, this path rebuilds the whole list from the response and shows the
        // window even when the list is empty.
        DBC_ItemData itemData = DBC_ItemData.GetData(res.ItemId);
        if (itemData == null)
        {
            RsDebug.LogError("RsUIWindowMarketSearch.ShowSearchProductWindow() DBC_ItemData.GetData({0}) is Null!", res.ItemId);
            return;
        }

        if (null != m_BaseItemInfo)
        {
            m_BaseItemInfo.SetItemSlot(itemData, 1, 0, 0);
        }

        if (null != m_ObjectHandler)
        {
            bool bNetTexture = false;

            if (null != m_BaseItemInfo.m_ItemIconSprite)
            {
                RsUtil.SetTk2dSprite(
                    m_ObjectHandler,
                    itemData,
                    m_BaseItemInfo.m_ItemIconSprite,
                    out bNetTexture);
            }
        }

        SetMarketSearchList(res);
        SettingSearchScrollView();

        EventExecuteUpdateInfo();

        ShowWindow();
    }

    public void SetMarketSearchList(RES_MARKET_PRODUCT_DETAIL res)
    {
        SearchItemDatas.Clear();

        // A product becomes an entry only if its key also appears in the profile dictionary; other
        // products are skipped without a log.
        foreach (KeyValuePair<long, RsDBMarketItem> product in res.UserProductDict)
        {
            if (res.UserProfileDict.ContainsKey(product.Key) == true)
            {
                CDProfile profile = new CDProfile();
                profile.SetByDB(res.UserProfileDict[product.Key]);
                CDMarketItem item = new CDMarketItem(product.Value);
                SearchItemDatas.Add(new RsUILayoutMarketSearchSlot.MarketSlotData(profile, item));
            }
        }
    }

    public void SettingSearchScrollView()
    {
        if (null != MarketSearchLayoutScrollView)
        {
            // The whole list is passed along with its count, and the scroll view builds the slots
            // from it.
            MarketSearchLayoutScrollView.AutoSettingLayout(false, SearchItemDatas.Count, SearchItemDatas);
        }
    }

    public void UpdateByPurchase(long RemoveUniqueKey)
    {
        RsUILayoutItem.DrawData removeItem = null;
        // The loop does not stop at a match, so if several entries share the key, the last one
        // found is removed. The list is then laid out again.
        foreach (var searchItemData in SearchItemDatas)
        {
            RsUILayoutMarketSearchSlot.MarketSlotData marketSlot = searchItemData as RsUILayoutMarketSearchSlot.MarketSlotData;
            if (marketSlot != null && marketSlot.cdMarketItem != null && marketSlot.cdMarketItem.UniqueKey == RemoveUniqueKey)
            {
                removeItem = searchItemData;
            }
        }

        if (removeItem != null)
        {
            SearchItemDatas.Remove(removeItem);
        }

        SettingSearchScrollView();
    }
}
