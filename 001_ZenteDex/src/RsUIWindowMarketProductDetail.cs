/*
 * Detail popup for one of the player's own market listings, with cancel and share buttons. There
 * are two entry points, one for a Valrinor sale and one for a market item. Each fills the item
 * slot, icon, count and price labels, stores the entry, calls EventExecuteUpdateInfo and shows the
 * window. The stored entry is what OnButton_MarketProdectCancel and OnClickShare later act on. A
 * cancel sends a request by sale id for Valrinor, or by unique key otherwise after inventory and
 * gold checks.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

/// <summary>
/// 상점 상품 상세 창
/// </summary>
[ContextLink(typeof(ZenteDex.GameContext.CDMarketProductDetail))]
public class RsUIWindowMarketProductDetail : RsUIWindow
{
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public RsObjectHandler m_ItemObjectHandler;
    public UILabel m_CountLabel;
    public UILabel m_PriceLabel;

    /// <summary>
    /// Each SetItemInfo overload assigns only its own field, so the other field keeps whatever
    /// value it had before.
    /// </summary>
    UserMarketSale CurrentValrinorSale = null;
    CDMarketItem CurrentMarketItem = null;
    public UILabel m_CommisionRateMessageLabel;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // The cancel rate is a fraction shown as a percent, so 0.1 is displayed as 10.
        var txt = RsString.Get(Ref_GameString.Market_Sell_Item_Cancel, RsServerConstants.Get.MARKET_CANCEL_RATE * 100f);
        RsUtil.SetLabelText(m_CommisionRateMessageLabel, txt);
    }

    /// <summary>
    /// 상태창 정보 설정
    /// </summary>
    public void ShowMarketProductDetailWindow(UserMarketSale sale)
    {
        SetItemInfo(sale);
        EventExecuteUpdateInfo();

        this.ShowWindow();
    }

    public void ShowMarketProductDetailWindow(ZenteDex.GameContext.CDMarketItem MarketItem)
    {
        SetItemInfo(MarketItem);
        EventExecuteUpdateInfo();

        this.ShowWindow();
    }

    /// <summary>
    /// 정보 설정 
    /// </summary>
    private void SetItemInfo(UserMarketSale sale)
    {
        // If the slot info or the sale is null, nothing is stored or shown.
        if (m_BaseItemInfo != null && sale != null)
        {
            CurrentValrinorSale = sale;
            DBC_ItemData itemData = DBC_ItemData.GetData(sale.itemId);
            m_BaseItemInfo.SetItemSlot(itemData, sale.itemCount, sale.skinColorIdA, sale.skinColorIdB);

            bool useBundle;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, itemData, m_BaseItemInfo.m_ItemIconSprite, out useBundle);

            RsUtil.SetLabelText(m_CountLabel, string.Format("{0:#,0}", sale.itemCount));
            // The price label shows unit price times count; for example 1500 × 8 = 12000 is shown
            // as "12,000", with the separator taken from the current culture.
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", sale.itemPrice * sale.itemCount));
        }
    }

    private void SetItemInfo(ZenteDex.GameContext.CDMarketItem MarketItem)
    {
        if (m_BaseItemInfo != null && MarketItem != null)
        {
            CurrentMarketItem = MarketItem;
            DBC_ItemData itemData = DBC_ItemData.GetData(MarketItem.ItemId);
            m_BaseItemInfo.SetItemSlot(itemData, MarketItem.ItemCount, MarketItem.SkinColorIdA, MarketItem.SkinColorIdB);

            bool useBundle;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, itemData, m_BaseItemInfo.m_ItemIconSprite, out useBundle);

            RsUtil.SetLabelText(m_CountLabel, string.Format("{0:#,0}", MarketItem.ItemCount));
            // A market item shows RewardAllValue directly instead of multiplying price by count.
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", MarketItem.RewardAllValue));
        }
    }

    /// <summary>
    /// 상품을 취소한다.
    /// </summary>
    public void OnButton_MarketProdectCancel()
    {
        // If neither entry is set, these defaults stay, and the item lookup for id 0 decides
        // whether the method stops at the null check.
        int itemId = 0;
        int itemCount = 0;
        string saleID = string.Empty;
        long uniqueKey = 0;
        bool isGoldState = false;

        // A Valrinor sale, when set, takes priority over a market item.
        if (CurrentValrinorSale != null)
        {
            itemId = CurrentValrinorSale.itemId;
            itemCount = CurrentValrinorSale.itemCount;
            saleID = CurrentValrinorSale.saleId;
            // The gold check requires gold ≥ itemPrice × cancel rate; with price 1000 and rate
            // 0.1, 100 gold is needed.
            isGoldState = (RsGlobalUserMgr.Get.MyData.Profile.Gold >= CurrentValrinorSale.itemPrice * RsServerConstants.Get.MARKET_CANCEL_RATE);
        }
        else if (CurrentMarketItem != null)
        {
            itemId = CurrentMarketItem.ItemId;
            itemCount = CurrentMarketItem.ItemCount;
            uniqueKey = CurrentMarketItem.UniqueKey;
            // For market items, the required gold is RewardAllValue times the cancel rate.
            isGoldState = (RsGlobalUserMgr.Get.MyData.Profile.Gold >= CurrentMarketItem.RewardAllValue * RsServerConstants.Get.MARKET_CANCEL_RATE);
        }

        var item = DBC_ItemData.GetData(itemId);
        if (item == null)
        {
            RsDebug.LogError("RsUIWindowMarketProductDetail.OnButton_MarketProdectCancel() DBC_ItemData.GetData({0}) is Null!", itemId);
            return;
        }

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // Valrinor cancels by saleID with no inventory or gold check here.
            RsTask.Get.Request(RsRequest._Valrinor_Market_Cancel(saleID));
        }
        else
        {
            bool isInventoryEnabled;
            // A unique item needs at least one free inventory slot; other items are checked by
            // item id and count.
            if (item.IsUnique)
                isInventoryEnabled = (RsGlobalUserMgr.Get.MyData.Inventory.RemainInventorySlotCount > 0) ? true : false;
            else
                isInventoryEnabled = RsGlobalUserMgr.Get.MyData.IsEnoughInventorySlotCount(itemId, itemCount);

            // Inventory is checked before gold, so when both checks fail only the inventory
            // message is shown.
            if (isInventoryEnabled == true && isGoldState == true)
            {
                RsTask.Get.Request(RsRequest._Market_Cancel(uniqueKey));
            }
            else if (isInventoryEnabled == false)
            {
                RsString.MsgBox(Ref_MessageBox.Item_Storage_Failed_Inventory_Is_Full);
            }
            else if (isGoldState == false)
            {
                RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.GOLD);
            }
        }
    }

    public void OnClickShare()
    {
        // Shares whichever stored entry matches the current network kind.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Market_Valrinor(Ref_GameFeed.MARKET, CurrentValrinorSale);
        }
        else
        {
            RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Market(Ref_GameFeed.MARKET, CurrentMarketItem);
        }
    }
}
