/*
 * Drives the window where a player chooses how many of an inventory item to list on the market and
 * at what price. ShowMarketReadyWindow fills the item display and both sliders, then binds the
 * shared CDMarketReady context and shows the window. Count and price are kept twice: as slider
 * positions from 0 to 1, and as whole numbers in CDMarketReady. Each button or slider handler
 * converts one form into the other, stores the result through SetCountInfo or SetPriceInfo, and
 * then calls UpdatePriceInfo. A count change also rebuilds the price range while keeping the
 * chosen price, and OnButton_Market_Signup sends the stored item, count and price to the server.
 */
using System;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(CDMarketReady))]
public class RsUIWindowMarketReady : RsUIWindow
{
    [SerializeField]
    public RsUIBaseItemSlotInfo m_BaseItemInfo;

    [SerializeField]
    public RsObjectHandler m_ItemObjectHandler;

    [SerializeField]
    public UILabel m_ItemCountLabel; // 아이템 수량

    [SerializeField]
    public UISlider m_CountSlider; // 판매 개수 슬라이더

    [SerializeField]
    public UISlider m_PriceSlider; // 판매 가격 슬라이더

    [SerializeField]
    public UILabel m_CommisionRateMessageLabel;

    [SerializeField]
    public RsUIToggledObjects m_1UnitToggledObject;

    [SerializeField]
    public RsUIToggledObjects m_10UnitToggledObject;

    [SerializeField]
    public RsUIToggledObjects m_100UnitToggledObject;

    /// <summary>
    /// Id of the item last shown. It stays 0 until SetItemInfo finds item data, and
    /// OnButton_ShowItemInfo does nothing while it is 0.
    /// </summary>
    int CurrentItemId;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI(); // call base class function

        // 마켓 판매 조정창 수수료 문구 추가 (아이템 권한)
        string text = RsString.Get(Ref_GameString.Market_Sell_Item_Adjust, RsServerConstants.Get.MARKET_COMMISION_RATE * 100f);
        RsUtil.SetLabelText(m_CommisionRateMessageLabel, text);
    }

    protected override void OnHideBefore()     // This function is called before the window is hidden.
    {
        base.OnHideBefore(); // call base class function
    }

    /// <summary>
    /// SetItemInfo
    /// </summary>
    /// <param name="Data">아이템정보</param>
    /// 마켓 엘리먼트 슬랏(RsUILayoutMarketSelectSlot)에서 선택한 아이템 정보창(RsUIBaseItemSlotInfo) 셋팅
    public void ShowMarketReadyWindow(RsUILayoutMarketSelectSlot.MarketSelectSlotData Data)
    {
        // Item info is set before the context is bound and the window shown, so the shared context
        // already holds the item, the ranges and the price when the window appears.
        SetItemInfo(Data);

        SetContext(CDMarketReady.Get);

        ShowWindow();
    }

    void SetItemInfo(RsUILayoutMarketSelectSlot.MarketSelectSlotData Data)
    {
        var InventoryItem = Data.cdInventoryItem;
        var InventoryUniq = Data.cdInventoryUniqItem;

        if (null != m_BaseItemInfo)
        {
            if (null != InventoryItem
                && null != InventoryItem.ItemData)
            {
                CurrentItemId = InventoryItem.ItemData.ItemId;
                // Only unique items carry skin colours; stacked items use 0 for both.
                int colorA = InventoryUniq != null ? InventoryUniq.SkinColorIdA : 0;
                int colorB = InventoryUniq != null ? InventoryUniq.SkinColorIdB : 0;

                m_BaseItemInfo.SetItemSlot(InventoryItem.ItemData, InventoryItem.Item_Count, colorA, colorB);

                bool bNetTexture = false;
                if (null != m_ItemObjectHandler && null != m_BaseItemInfo.m_ItemIconSprite)
                {
                    RsUtil.SetTk2dSprite(m_ItemObjectHandler, InventoryItem.ItemData, m_BaseItemInfo.m_ItemIconSprite, out bNetTexture);
                }

                RsUtil.SetLabelText(m_ItemCountLabel, InventoryItem.Item_Count.ToString());

                // The context is shared, so it is reset here in case it still holds the unit and
                // item of an earlier listing.
                CDMarketReady.Get.PriceChangeUnit = 1;
                CDMarketReady.Get.CurrentInventoryItem = InventoryItem;

                if (null != m_CountSlider)
                {
                    // Resetting the slider to 0 before the range is built makes
                    // GetCurrentMarketCount return 1, so each new listing starts at a count of 1.
                    m_CountSlider.value = 0;
                    SetCountSlider(InventoryItem);
                }

                if (null != m_PriceSlider)
                {
                    // With the slider at 0 and IsUpdate false, the price starts at the minimum of
                    // the range.
                    m_PriceSlider.value = 0;
                    SetPriceSlider(InventoryItem);
                }

                // This also switches on the 1-unit toggle, so the shown step matches the
                // PriceChangeUnit of 1 set above.
                OnButton_PriceChangeUnit_One();

                // Runs once, after count, price and unit are all stored, so the derived price info
                // sees a complete state.
                CDMarketReady.Get.UpdatePriceInfo();
            }
        }
    }

    void SetCountSlider(CDInventoryItem InventoryItem)
    {
        if (null != m_CountSlider)
        {
            int nMaxCount = InventoryItem.Item_Count;

            // The slider gets one step per unit in the stack; a stack of 10 gives 10 steps.
            m_CountSlider.numberOfSteps = nMaxCount;
            CDMarketReady.Get.SetCountInfo(1, nMaxCount);

            // With a single item there is nothing to choose, so the slider is pinned at its top
            // end.
            if (1 == CDMarketReady.Get.CountMaxValue)
            {
                if (null == m_CountSlider) return;

                m_CountSlider.value = 1; // 슬라이더 가장 높은 값 셋팅
            }
        }
    }

    void SetPriceSlider(CDInventoryItem InventoryItem, bool IsUpdate = false)
    {
        if (null != m_PriceSlider)
        {
            var currentCount = GetCurrentMarketCount();
            // The range comes from the item's base sell value. With a value of 100, a minimum rate
            // of 0.5 and a maximum rate of 3, min is ceil(50) = 50 and max is ceil(150) = 150, so
            // the slider gets 101 steps, one per whole price.
            var minPrice = (int)Mathf.Ceil(InventoryItem.ItemData.SellPriceValue * RsServerConstants.Get.MARKET_MIN_SELL_PRICE_RATE);
            var maxPrice = (int)Mathf.Ceil(minPrice * RsServerConstants.Get.MARKET_MAX_SELL_PRICE_RATE);

            m_PriceSlider.numberOfSteps = maxPrice - minPrice + 1;

            // When IsUpdate is true, the price the player already chose is kept while the range is
            // rebuilt; otherwise the price restarts at the minimum.
            var priceValue = IsUpdate ? CDMarketReady.Get.PriceValue : minPrice;
            CDMarketReady.Get.SetPriceInfo(priceValue, minPrice, maxPrice);
        }
    }

    public void OnButton_Market_Signup()
    {
        // Only unique items have a unique key and skin colours. For other items the cast gives
        // null, and 0 is sent for all three.
        var iData = CDMarketReady.Get.CurrentInventoryItem as CDInventoryUniqItem;

        var uniqueKey = iData != null ? iData.Item_UniqueKey : 0;
        var colorA = iData != null ? iData.SkinColorIdA : 0;
        var colorB = iData != null ? iData.SkinColorIdB : 0;
        // 마켓 판매 등록 상품
        RsTask.Get.Request(RsRequest._Market_SignUp(CDMarketReady.Get.CurrentInventoryItem.Item_ID, CDMarketReady.Get.CountValue, CDMarketReady.Get.PriceValue, uniqueKey, colorA, colorB), RsLoadingUI.LoadingType.Logic, RsLoadingUI.DisableFadeoutAction.None);
    }

    public int GetCurrentMarketCount()
    {
        if (null == m_CountSlider) return 1;

        // 슬라이더 값을 0 ~ numberOfSteps(상품 판매 개수)로 계산 하기위함
        if (0.0f == m_CountSlider.value) // 가장 낮은 값을 PriceMinValue를 반환
        {
            return 1;
        }
        else if (1.0f == m_CountSlider.value) // 가장 높은 값을 numberOfSteps를 반환
        {
            return m_CountSlider.numberOfSteps;
        }

        // Maps the slider fraction to a count that starts at 1. With 10 steps, 0.58 gives (int)5.8
        // = 5, which is returned as 6. The two ends are handled above, so 0 maps to 1 and 1 maps
        // to the full step count.
        int nCalcValue = (int)(m_CountSlider.value * m_CountSlider.numberOfSteps); // 0.58 * 10

        return nCalcValue + 1;
    }

    public int GetCurrentMarketPrice()
    {
        if (null == m_PriceSlider) return 1;

        // 슬라이더 값을 0 ~ numberOfSteps(상품 판매 가격대)로 계산 하기위함
        if (0.0f == m_PriceSlider.value) // 가장 낮은 값을 PriceMinValue를 반환
        {
            return CDMarketReady.Get.PriceMinValue;
        }
        else if (1.0f == m_PriceSlider.value) // 가장 높은 값을 numberOfSteps로 MaxPriceMax(100%)를 반환
        {
            return CDMarketReady.Get.PriceMaxValue;
        }

        // Same mapping, offset by the minimum price. With min 50, 101 steps and a value of 0.5,
        // (int)50.5 = 50, which gives a price of 100.
        int nCalcValue = (int)(m_PriceSlider.value * m_PriceSlider.numberOfSteps); // 0.58 * 10

        return nCalcValue + CDMarketReady.Get.PriceMinValue;
    }

    public void OnButton_ShowItemInfo()
    {
        if (CurrentItemId != 0)
            RsUIMode.WindowItemInfo.ShowItemInfo(
                CurrentItemId,
                eItemState.None,
                false,
                false,
                RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(CurrentItemId),
                new DateTime(),
                0,
                0,
                false);
    }

    public void OnButton_PriceChangeUnit_One()
    {
        // Only the toggle for the chosen unit is switched on here; this method does not touch the
        // other toggles.
        CDMarketReady.Get.PriceChangeUnit = 1;
        if (null != m_1UnitToggledObject)
        {
            m_1UnitToggledObject.SetActive(true, false);
        }
    }

    public void OnButton_PriceChangeUnit_Ten()
    {
        CDMarketReady.Get.PriceChangeUnit = 10;
        if (null != m_10UnitToggledObject)
        {
            m_10UnitToggledObject.SetActive(true, false);
        }
    }

    public void OnButton_PriceChangeUnit_Hundred()
    {
        CDMarketReady.Get.PriceChangeUnit = 100;
        if (null != m_100UnitToggledObject)
        {
            m_100UnitToggledObject.SetActive(true, false);
        }
    }

    public void UpdateByChangeCount()
    {
        // The price is read before SetPriceSlider rebuilds the range, because the slider position
        // has to be recalculated for that same price.
        var price = CDMarketReady.Get.PriceValue;

        SetPriceSlider(CDMarketReady.Get.CurrentInventoryItem, true);

        // A price at or above the new maximum is clamped to the maximum, with the slider at its
        // top end.
        if (price >= CDMarketReady.Get.PriceMaxValue)
        {
            if (null != m_PriceSlider)
            {
                m_PriceSlider.value = 1; // 슬라이더 가장 높은 값 셋팅

                CDMarketReady.Get.PriceValue = CDMarketReady.Get.PriceMaxValue;
            }
        }
        else
        {
            if (null != m_PriceSlider)
            {
                // Puts the slider at the price's fraction of the range; a price of 100 in 50..150
                // gives (100 - 50) / 100 = 0.5.
                m_PriceSlider.value = (float)(price - CDMarketReady.Get.PriceMinValue) / (CDMarketReady.Get.PriceMaxValue - CDMarketReady.Get.PriceMinValue); // 슬라이더 높은 값 셋팅
                CDMarketReady.Get.PriceValue = price;
            }
        }

        CDMarketReady.Get.UpdatePriceInfo();
    }

    public void OnChange_CountValue()
    {
        // For a single-item stack the slider is kept at the top and the count and price update is
        // skipped.
        if (1 == CDMarketReady.Get.CountMaxValue)
        {
            if (null == m_CountSlider) return;

            m_CountSlider.value = 1; // 슬라이더 가장 높은 값 셋팅

            return;
        }

        // The maximum stays as SetCountSlider set it; only the current count is read back from the
        // slider.
        CDMarketReady.Get.SetCountInfo(GetCurrentMarketCount(), CDMarketReady.Get.CountMaxValue);

        UpdateByChangeCount();
    }

    public void OnChange_PriceValue()
    {
        CDMarketReady.Get.SetPriceInfo(GetCurrentMarketPrice(), CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        CDMarketReady.Get.UpdatePriceInfo();
    }

    public void OnButton_AddCountValue() // 개수 증가
    {
        if (null == m_CountSlider) return;

        // The count is clamped to the stack size, and the slider moves by one step of 1 /
        // (numberOfSteps - 1), capped at 1, so the stored count and the slider position change
        // together.
        int nCalcValue = Mathf.Min(CDMarketReady.Get.CountValue + 1, CDMarketReady.Get.CountMaxValue);

        var stepValue = (float)(1.0f / (m_CountSlider.numberOfSteps - 1));

        m_CountSlider.value = Mathf.Min(1, m_CountSlider.value + stepValue);

        CDMarketReady.Get.SetCountInfo(nCalcValue, CDMarketReady.Get.CountMaxValue);

        UpdateByChangeCount();
    }

    public void OnButton_MinusCountValue() // 개수 감소
    {
        if (null == m_CountSlider) return;

        // The count is kept at 1 or more, and the slider at 0 or more.
        int nCalcValue = Mathf.Max(CDMarketReady.Get.CountValue - 1, 1);

        var stepValue = (float)(1.0f / (m_CountSlider.numberOfSteps - 1));

        m_CountSlider.value = Mathf.Max(0, m_CountSlider.value - stepValue);

        CDMarketReady.Get.SetCountInfo(nCalcValue, CDMarketReady.Get.CountMaxValue);

        UpdateByChangeCount();
    }

    public void OnButton_AddPriceValue() // 금액 증가
    {
        if (null == m_PriceSlider) return;

        var maxValue = CDMarketReady.Get.PriceMaxValue;

        // The price moves by PriceChangeUnit and is clamped to the maximum. The slider moves by
        // that many steps; with 101 steps, a unit of 10 moves it by 10 × 0.01 = 0.1, capped at 1.
        var priceValue = Mathf.Min(CDMarketReady.Get.PriceValue + CDMarketReady.Get.PriceChangeUnit, maxValue);

        var stepValue = (float)(1.0f / (m_PriceSlider.numberOfSteps - 1));

        m_PriceSlider.value = Mathf.Min(1, m_PriceSlider.value + (stepValue * CDMarketReady.Get.PriceChangeUnit));

        CDMarketReady.Get.SetPriceInfo(priceValue, CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        CDMarketReady.Get.UpdatePriceInfo();
    }

    public void OnButton_MinusPriceValue() // 금액 감소
    {
        if (null == m_PriceSlider) return;

        // Mirrors the increase: the price is clamped to the minimum and the slider to 0.
        var priceValue = Mathf.Max(CDMarketReady.Get.PriceValue - CDMarketReady.Get.PriceChangeUnit, CDMarketReady.Get.PriceMinValue);

        var stepValue = (float)(1.0f / (m_PriceSlider.numberOfSteps - 1));

        m_PriceSlider.value = Mathf.Max(0, m_PriceSlider.value - (stepValue * CDMarketReady.Get.PriceChangeUnit));

        CDMarketReady.Get.SetPriceInfo(priceValue, CDMarketReady.Get.PriceMinValue, CDMarketReady.Get.PriceMaxValue);
        CDMarketReady.Get.UpdatePriceInfo();
    }
}
