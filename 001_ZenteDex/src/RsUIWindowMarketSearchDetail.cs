/*
 * Shows a detail popup for one market listing and sends the purchase request for it. A listing
 * arrives either as a UserMarketSale or as a CDMarketItem. The matching SetItemInfo overload fills
 * the item slot, the icon and the count, unit price and total labels, and stores the listing so
 * the purchase and profile buttons can read it later. The purchase button reads its values from
 * CurrentSale first and falls back to CurrentMarketItem. It checks the gold price through the
 * player's profile, then requests the purchase by sale id or by seller id and unique key,
 * depending on the network kind.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDMarketSearchDetail))]
public class RsUIWindowMarketSearchDetail : RsUIWindow
{
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public RsObjectHandler m_ItemObjectHandler;
    public UILabel m_NickNameLabel;
    public UILabel m_CountLabel;
    public UILabel m_UnitPriceLabel;
    public UILabel m_PriceLabel;
    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;

    /// <summary>
    /// Only one of CurrentMarketItem and CurrentSale is assigned per show; showing a market item clears
    /// CurrentSale, but CurrentMarketItem is not cleared, so it can remain from an earlier show.
    /// </summary>
    CDMarketItem CurrentMarketItem = null; // 검색창에서 옮 경우 
    UserMarketSale CurrentSale = null; // 마켓메인에서 옮 경우 

    /// <summary>
    /// Fills the labels and item before ShowWindow, then runs EventExecuteUpdateInfo. The nickname
    /// goes through a "{0}" format, so a null name is shown as an empty string.
    /// </summary>
    public void ShowMarketSearchDetailWindow(string NickName, string ProfileUrl, UserMarketSale sale)
    {
        RsUtil.SetLabelText(m_NickNameLabel, string.Format("{0}", NickName));
        RsUtil.SetProfileImage(ProfileUrl, m_UrlLoader, m_DefaultProfileSprite);

        SetItemInfo(sale);
        ShowWindow();
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Here the profile image is taken from MarketItem.PurchaseUserProfileUrl.
    /// </summary>
    public void ShowMarketSearchDetailWindow(string NickName, string ProfileUrl, CDMarketItem MarketItem)
    {
        RsUtil.SetLabelText(m_NickNameLabel, string.Format("{0}", NickName));
        RsUtil.SetProfileImage(MarketItem.PurchaseUserProfileUrl, m_UrlLoader, m_DefaultProfileSprite);

        SetItemInfo(MarketItem);
        ShowWindow();
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Does nothing when either the slot info or the sale is null, so the labels keep whatever they
    /// last showed. The total is computed here as count times unit price. For example, 12 items at
    /// 1500 each show "12", "1,500" and "18,000", with "#,0" adding group separators.
    /// </summary>
    void SetItemInfo(UserMarketSale sale)
    {
        if(m_BaseItemInfo != null && sale != null)
        {
            CurrentSale = sale;
            DBC_ItemData item = DBC_ItemData.GetData(sale.itemId);
            m_BaseItemInfo.SetItemSlot(item, sale.itemCount, sale.skinColorIdA, sale.skinColorIdB);

            bool bLoadFail = false;
            // The 2D icon sprite is set only when both the object handler and the slot's icon
            // sprite exist.
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
            {
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, item, m_BaseItemInfo.m_ItemIconSprite, out bLoadFail);
            }

            RsUtil.SetLabelText(m_CountLabel, string.Format("{0:#,0}", CurrentSale.itemCount));
            RsUtil.SetLabelText(m_UnitPriceLabel, string.Format("{0:#,0}", CurrentSale.itemPrice));
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", CurrentSale.itemCount * CurrentSale.itemPrice));
        }
    }

    /// <summary>
    /// Clearing CurrentSale makes the purchase button fall through to this market item. The total
    /// label shows the item's own RewardAllValue rather than a product of count and unit price.
    /// </summary>
    void SetItemInfo(CDMarketItem MarketItem)
    {
        if (m_BaseItemInfo != null && MarketItem != null)
        {
            CurrentMarketItem = MarketItem;
            CurrentSale = null;
            DBC_ItemData item = DBC_ItemData.GetData(MarketItem.ItemId);
            m_BaseItemInfo.SetItemSlot(item, MarketItem.ItemCount, MarketItem.SkinColorIdA, MarketItem.SkinColorIdB);

            bool bLoadFail = false;
            if (m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null)
            {
                RsUtil.SetTk2dSprite(m_ItemObjectHandler, item, m_BaseItemInfo.m_ItemIconSprite, out bLoadFail);
            }

            RsUtil.SetLabelText(m_CountLabel, string.Format("{0:#,0}", MarketItem.ItemCount));
            RsUtil.SetLabelText(m_UnitPriceLabel, string.Format("{0:#,0}", MarketItem.RewardUnitValue));
            RsUtil.SetLabelText(m_PriceLabel, string.Format("{0:#,0}", MarketItem.RewardAllValue));
        }
    }

    /// <summary>
    /// Takes the id, count and total price from whichever listing is current. With neither set,
    /// itemId stays 0 and is looked up as such, and a failed item lookup logs an error and returns
    /// before any request.
    /// </summary>
    public void OnButton_MarketProdectPurchase()
    {
        string saleId = string.Empty;
        int itemId = 0;
        int itemCount = 0;
        long UniqueID = 0;
        string itemName = string.Empty;

        int allGoldPrice = 0;
        if (CurrentSale != null)
        {
            itemId = CurrentSale.itemId;
            itemCount = CurrentSale.itemCount;
            saleId = CurrentSale.saleId;
            // The unit price is cast to int before multiplying, so 3 items at 250 give 750 gold.
            allGoldPrice = CurrentSale.itemCount * (int)CurrentSale.itemPrice;
        }
        else if (CurrentMarketItem != null)
        {
            itemId = CurrentMarketItem.ItemId;
            itemCount = CurrentMarketItem.ItemCount;
            UniqueID = CurrentMarketItem.UniqueKey;
            allGoldPrice = CurrentMarketItem.RewardAllValue;
        }

        DBC_ItemData item = DBC_ItemData.GetData(itemId);
        if (item == null)
        {
            RsDebug.LogError("RsUIWindowMarketSearchDetail.OnButton_MarketProdectPurchase() DBC_ItemData.GetData({0}) is Null!", itemId);
            return;
        }

        // A unique item needs only one free inventory slot. Other items ask the user data whether
        // itemCount of itemId fits.
        bool IsEnoughInventorySlotCount = false;
        if (item.IsUnique)
        {
            IsEnoughInventorySlotCount = RsGlobalUserMgr.Get.MyData.Inventory.RemainInventorySlotCount > 0 ? true : false;
        }
        else
        {
            IsEnoughInventorySlotCount = RsGlobalUserMgr.Get.MyData.IsEnoughInventorySlotCount(itemId, itemCount);
        }

        // 골드 가격으로만 사기 때문에 Ref_PriceType.GOLD
        Ref_PriceType priceType = Ref_PriceType.GOLD;
        // The boolean from PaymentPrice alone decides between sending the request and showing the
        // not-enough message for gold.
        bool IsEnough = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, allGoldPrice);

        if (IsEnough)
        {
            // The Valrinor network kind buys by saleId; the other kind buys by seller UserID and
            // UniqueKey from CurrentMarketItem.
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                RsTask.Get.Request(RsRequest._Valrinor_Market_Purchase(saleId), 100, 0);
            else
                RsTask.Get.Request(RsRequest._Market_Purchase(CurrentMarketItem.UserID, UniqueID), 100, 0);
		}
        else
        {
            RsUtil.ShowNotEnoughValueMsgBox(priceType);
        }
    }

    /// <summary>
    /// The profile request is sent only for a listing that came in as a UserMarketSale. After a
    /// CDMarketItem show, CurrentSale is null and the button does nothing.
    /// </summary>
    public void OnButton_ShowProfilePopup()
    {
        if (CurrentSale != null)
            RsTask.Get.Request(RsRequest._GetUserProfile(CurrentSale.sellerId, null), 100, 0);
    }
}
