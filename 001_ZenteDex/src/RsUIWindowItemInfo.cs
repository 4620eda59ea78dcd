/*
 * Drives a window that shows one item at a time: a stacked inventory item, a unique inventory
 * item, a placed field object, or a bare item ID for post. Each public ShowItemInfo overload
 * records which source is current, clears the other cached references and stores optional sell and
 * use callbacks. It then calls the full ShowItemInfo(int, ...), which binds the shared CDItemInfo
 * context, fills the buff, crafting, food-bonus and color slots, shows the window and realigns the
 * layout. The sell and use buttons either pass the cached item's key to the stored callback or
 * fall back to built-in flows, and the request coroutines and response handlers update the local
 * profile and inventory. The cached item fields and ItemState are the shared state that every
 * later button and response reads, so a Show call must come first.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;


using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ties the window to the CDItemInfo context type; the full ShowItemInfo binds CDItemInfo.Get as
/// this window's context on every show.
/// </summary>
[ContextLink(typeof(CDItemInfo))]
public class RsUIWindowItemInfo : RsUIWindow
{
    /// <summary>
    /// Sell callback that receives a key for the shown item: the stack item's client key, the
    /// unique item's unique key, the field object's client key, or 0 for a post item.
    /// OnButton_ItemSell ignores the returned bool.
    /// </summary>
    public delegate bool _OnButtonSell(long itemClientKey);
    /// <summary>
    /// Use callback that receives the same keys as the sell callback, except that it is never
    /// called for post items. OnButton_ItemUse ignores the returned bool.
    /// </summary>
    public delegate bool _OnButtonUse(long itemClientKey);

    /// <summary>
    /// 다른 곳에서 착각하여 값을 설정하는 경우 방지 -> Get 으로 복사하여 사용해야 함
    /// </summary>
    public ZenteDex.GameContext.CDInventoryUniqItem CurrentUniqItem
    {
        // Returns the unique item passed to the most recent Show overload, or null when the shown
        // item came from another source.
        get { return m_CurrentUniqItem; }
    }

    /// <summary>
    /// Realigned last, after the skin color and top info aligns, so the root layout measures
    /// children that are already placed.
    /// </summary>
    public RsUIChildWidgetAlign m_RootAlign;
    public RsUIChildWidgetAlign m_SkinColorAlign;
    public RsUIChildWidgetAlign m_TopInfoAlign;
    #region Field

    //Inspector연결 컴포넌트
    public RsUIListView m_ColorUIListView;
    /// <summary>
    /// Gets a fresh CDOutGameItemSlot context on every show, before CDItemInfo fills it.
    /// </summary>
    public RsUIInventoryItemSlot m_ItemInfoSlot;
    /// <summary>
    /// Parallel to m_CDBuffSlots, which OnAwakeUI creates with the same length; widget i is bound
    /// to data slot i on each show.
    /// </summary>
    public RsUIItemBuffSlot[] m_BuffSlots;
    /// <summary>
    /// Its world position anchors the color popup opened by OnButton_ItemColorPopup.
    /// </summary>
    public UIWidget m_ShowColorPopupWidget;

    //버프정보 슬롯. Inspector에서 연결 않함.
    ZenteDex.GameContext.CDItemInfoBuffSlot[] m_CDBuffSlots;

    /// <summary>
    /// Indexed by a list view item's listIndex; OnAwakeUI orders it by the list view's direct
    /// children.
    /// </summary>
    RsUIDyeingColorSlot[] m_ColorSlots;
    //푸드 빈그릇 슬롯 정보.
    RsUIFoodEmptyBonusSlot[] m_FoodEmtpyBonusSlots;

    /// <summary>
    /// True for the field object overloads and ShowFoodInfo; the shop-edit overload sets it to
    /// false even though it shows a field object.
    /// </summary>
    bool IsFieldObject = false;
    //캐시해둔 현재 보여지는 아이템 정보 스택형 & 유니크만 분리
    private ZenteDex.GameContext.CDInventoryStackItem m_CurrentStackItem;
    /// <summary>
    /// After any Show overload, at most one of the three cached references is non-null; the
    /// post-by-ID overload clears all three.
    /// </summary>
    private ZenteDex.GameContext.CDInventoryUniqItem m_CurrentUniqItem;
    /// <summary>
    /// Read by the food buttons and RefreshFoodEaterInfo, and passed to ObjectManager when entering
    /// edit mode.
    /// </summary>
    private ZenteDex.GameContext.CDFieldObject m_CurrentFieldObject;
    /// <summary>
    /// Only SetItemIcon uses it; when it is null the icon is left untouched.
    /// </summary>
    public RsObjectHandler m_ObjectHandler;

    public RsUILayoutScrollView CraftingSelectLayout;
    public RsUILayoutScrollView FoodEatFriendsLayout;

    /// <summary>
    /// Overwritten by every Show overload; null selects the built-in sell flow in
    /// OnButton_ItemSell.
    /// </summary>
    private _OnButtonSell onButtonSell;
    private _OnButtonUse onButtonUse;

    #endregion

    #region Layout Event & Function
    /// <summary>
    /// Wraps each crafting detail slot in a draw-data object and hands the list to the layout. A
    /// null list or missing layout does nothing, so the layout keeps what it last showed; an empty
    /// list still calls AutoSettingLayout with a count of 0.
    /// </summary>
    public void UpdateLayoutScroll(List<CDCraftingDetailSlot> DisplayItems)
    {
        if (CraftingSelectLayout != null && DisplayItems != null)
        {
            List<RsUILayoutItem.DrawData> LayoutItem = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; ++i)
            {
                LayoutItem.Add(new RsUILayoutCraftingDetailSlot.ItemSlotData(DisplayItems[i]));
            }

            CraftingSelectLayout.AutoSettingLayout(false, LayoutItem.Count, LayoutItem);
        }
    }

    /// <summary>
    /// Unlike the crafting layout, a null or empty eater list explicitly clears this layout, so a
    /// plate with no eaters shows no stale profiles.
    /// </summary>
    public void UpdateLayoutScroll_FoodEater(List<CDProfileImageSlot> DisplayItems)
    {
        if (FoodEatFriendsLayout != null)
        {
            if (DisplayItems != null && DisplayItems.Count > 0)
            {
                List<RsUILayoutItem.DrawData> LayoutItem = new List<RsUILayoutItem.DrawData>();
                for (int i = 0; i < DisplayItems.Count; ++i)
                {
                    LayoutItem.Add(new RsUILayoutFoodEatFriendSlot.SlotData(DisplayItems[i]));
                }

                FoodEatFriendsLayout.AutoSettingLayout(false, LayoutItem.Count, LayoutItem);
            }
            else
            {
                FoodEatFriendsLayout.ClearLayout();
            }
        }
    }
    #endregion

    #region RsUIWindow implementation
    /// <summary>
    /// Runs once when the window wakes and builds the per-window data that every later show reuses.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        //버프슬롯정보 생성.
        m_CDBuffSlots = new ZenteDex.GameContext.CDItemInfoBuffSlot[m_BuffSlots.Length];

        for (int i = 0; i < m_BuffSlots.Length; ++ i)
        {
            m_CDBuffSlots[i] = new ZenteDex.GameContext.CDItemInfoBuffSlot();
        }

        if(m_ColorUIListView != null)
        {
            m_ColorSlots = m_ColorUIListView.GetComponentsInChildren<RsUIDyeingColorSlot>();
            if (m_ColorSlots != null)
            {
                for (int i = 0; i < m_ColorSlots.Length; ++i)
                {
                    // Reorders the array so that entry i is the component on the list view's i-th
                    // direct child, which matches the listIndex used in
                    // OnItemColorSlotIndexChanged.
                    m_ColorSlots[i] = m_ColorUIListView.transform.GetChild(i).GetComponent<RsUIDyeingColorSlot>();
                }
            }
        }

        // Searches the whole window hierarchy, so the count of food bonus widgets decides how many
        // bonus entries can be shown.
        m_FoodEmtpyBonusSlots = gameObject.GetComponentsInChildren<RsUIFoodEmptyBonusSlot>();

        // From here on, list view clicks and index changes route to this window's color slot
        // handlers.
        m_ColorUIListView.onListViewItemClick = OnItemColorSlotClick;
        m_ColorUIListView.onListViewItemChanged = OnItemColorSlotIndexChanged;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Clearing the state here stops a later non-post show from keeping the IsPost flag that
        // OnButton_ItemSell checks.
        ItemState = eItemState.None;

        // Turns off the shop edit mode that only the shop-edit ShowItemInfo overload turns on.
        CDItemInfo.Get.IsShopEditMode = false;
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // While CDItemInfo reports an active buff, the remaining-time label is refreshed on each
        // UI update.
        if (CDItemInfo.Get.IsUseBuff)
        {
            CDItemInfo.Get.UpdateBuffTimeLabel();
        }
    }
    #endregion

    #region Non-VirtualFunction

    /// <summary>
    /// Set only by the post-by-ID overload and reset to None in OnHideBefore; the other overloads
    /// pass their own state to CDItemInfo and leave this field unchanged.
    /// </summary>
    private eItemState ItemState;

    /// <summary>
    /// 아이템 정보 윈도우를 연다.
    /// </summary>
    public void ShowItemInfo(ZenteDex.GameContext.CDInventoryStackItem slotInfo, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        // A null slot does nothing, so the window and its cached state stay as they were.
        if (slotInfo != null)
        {
            IsFieldObject = false;
            m_CurrentStackItem = slotInfo;
            m_CurrentUniqItem = null;
            m_CurrentFieldObject = null;
            onButtonSell = sellFunc;
            onButtonUse = useFunc;

            // Stack items have no buff, so RsTimeSystem.MinValue is passed as the end time, with
            // IsMine true, GoodsId 0, no food remainder and no eaters.
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, IsFieldObject, true, slotInfo.Item_Count, RsTimeSystem.MinValue, 0, 0, false);
        }
    }

    public void ShowItemInfo(ZenteDex.GameContext.CDInventoryStackItem slotInfo, Ref_UIString str, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {        
            IsFieldObject = false;
            m_CurrentStackItem = slotInfo;
            m_CurrentUniqItem = null;
            m_CurrentFieldObject = null;
            onButtonSell = sellFunc;
            onButtonUse = useFunc;

            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, IsFieldObject, true, slotInfo.Item_Count, RsTimeSystem.MinValue, 0, 0, false);
            // Written after the shared call, so this caller's label is the last value assigned to
            // ButtonUsingText.
            CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
        }
    }

    public void ShowItemInfo(ZenteDex.GameContext.CDInventoryUniqItem slotInfo, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {
            IsFieldObject = false;
            m_CurrentStackItem = null;
            m_CurrentUniqItem = slotInfo;
            m_CurrentFieldObject = null;
            onButtonSell = sellFunc;
            onButtonUse = useFunc;

            // Unique items carry their own buff end time, which CDItemInfo uses for the buff
            // display.
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, IsFieldObject, true, slotInfo.Item_Count, slotInfo.BuffEndTime, 0, 0, false);
        }
    }

    public void ShowItemInfo(ZenteDex.GameContext.CDInventoryUniqItem slotInfo, Ref_UIString str, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {
            IsFieldObject = false;
            m_CurrentStackItem = null;
            m_CurrentUniqItem = slotInfo;
            m_CurrentFieldObject = null;
            onButtonSell = sellFunc;
            onButtonUse = useFunc;
            
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, IsFieldObject, true, slotInfo.Item_Count, slotInfo.BuffEndTime, 0, 0, false);
            // Written after the shared call, so this caller's label is the last value assigned to
            // ButtonUsingText.
            CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
        }
    }

    public void ShowItemInfo(int Item_ID, Ref_UIString str, _OnButtonSell sellFunc = null)
    {
        // A post item has no inventory or field source, so all three cached references are cleared
        // and the use callback is dropped.
        IsFieldObject = false;
        m_CurrentStackItem = null;
        m_CurrentUniqItem = null;
        m_CurrentFieldObject = null;
        onButtonUse = null;
        onButtonSell = sellFunc;

        // IsPost is the only flag set; OnButton_ItemSell uses it to call the sell callback with
        // key 0.
        ItemState = eItemState.None;
        ItemState |= eItemState.IsPost;

        // IsMine is false, the count is fixed at 1 and the buff end is default(DateTime) rather
        // than RsTimeSystem.MinValue.
        this.ShowItemInfo(Item_ID, ItemState, IsFieldObject, false, 1, default(DateTime), 0);
        CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
    }

    public void ShowItemInfo(ZenteDex.GameContext.CDFieldObject slotInfo, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null, bool showSellButton = true, bool showUseButton = true, bool showFoodButton = false)
    {
        if (slotInfo != null)
        {
            IsFieldObject = true;
            m_CurrentStackItem = null;
            m_CurrentUniqItem = null;
            m_CurrentFieldObject = slotInfo;
            onButtonSell = sellFunc;
            onButtonUse = useFunc;

            // The eater layout is refreshed before the shared call, and haveEatUser tells
            // CDItemInfo whether any eaters exist.
            bool haveEatUser = slotInfo.EatingUserSlotList.Count > 0 ? true : false;
            UpdateLayoutScroll_FoodEater(slotInfo.EatingUserSlotList);
            // The three trailing flags let the caller hide the sell or use button or show the food
            // button.
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, IsFieldObject, true, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, haveEatUser, showSellButton, showUseButton, showFoodButton);            
        }
    }

    public void ShowItemInfo(ZenteDex.GameContext.CDFieldObject slotInfo, bool IsShopEdit)
    {
        if (slotInfo != null)
        {
            // Shop edit keeps IsFieldObject false and clears both callbacks, so selling from here
            // goes to the built-in sell window with the field object's item ID.
            IsFieldObject = false;
            CDItemInfo.Get.IsShopEditMode = IsShopEdit;
            m_CurrentStackItem = null;
            m_CurrentUniqItem = null;
            m_CurrentFieldObject = slotInfo;
            onButtonSell = null;
            onButtonUse = null;

            bool haveEatUser = slotInfo.EatingUserSlotList.Count > 0 ? true : false;
            UpdateLayoutScroll_FoodEater(slotInfo.EatingUserSlotList);
            // IsMine is false, and the trailing true fills showSellButton positionally.
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, IsFieldObject, false, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, haveEatUser, true);
        }
    }

    public void ShowItemInfo(ZenteDex.GameContext.CDFieldObject slotInfo, Ref_UIString str, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {
            IsFieldObject = true;
            m_CurrentStackItem = null;
            m_CurrentUniqItem = null;
            m_CurrentFieldObject = slotInfo;
            onButtonSell = sellFunc;
            onButtonUse = useFunc;

            bool haveEatUser = slotInfo.EatingUserSlotList.Count > 0 ? true : false;
            UpdateLayoutScroll_FoodEater(slotInfo.EatingUserSlotList);
            // Uses the default button flags: sell and use shown, food hidden.
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, IsFieldObject, true, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, haveEatUser);
            CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
        }
    }

    /// <summary>
    /// Lets the caller decide ownership explicitly; both callbacks are cleared, so the buttons use
    /// the built-in flows.
    /// </summary>
    public void ShowItemInfo(ZenteDex.GameContext.CDInventoryUniqItem slotInfo, bool IsMine)
    {
        if (slotInfo != null)
        {
            IsFieldObject = false;
            m_CurrentStackItem = null;           
            m_CurrentUniqItem = slotInfo;
            m_CurrentFieldObject = null;
            onButtonSell = null;
            onButtonUse = null;

            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, IsFieldObject, IsMine, slotInfo.Item_Count, slotInfo.BuffEndTime, 0, 0, false);
        }
    }

    /// <summary>
    /// The food view hides the sell and use buttons and shows only the food button; both callbacks
    /// are cleared.
    /// </summary>
    public void ShowFoodInfo(ZenteDex.GameContext.CDFieldObject slotInfo, bool IsMine)
    {
        if (slotInfo != null)
        {
            IsFieldObject = true;
            m_CurrentStackItem = null;
            m_CurrentUniqItem = null;
            m_CurrentFieldObject = slotInfo;
            onButtonSell = null;
            onButtonUse = null;

            bool haveEatUser = slotInfo.EatingUserSlotList.Count > 0 ? true : false;
            UpdateLayoutScroll_FoodEater(slotInfo.EatingUserSlotList);
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, IsFieldObject, IsMine, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, haveEatUser, false, false, true);
        }
    }

    /// <summary>
    /// Redraws the food view only while the window is shown and the given player is among the
    /// eaters. The redraw always passes IsMine true and stops at the first match.
    /// </summary>
    public void RefreshFoodEaterInfo(string blockPlayerID)
    {
        if (m_CurrentFieldObject != null && IsShowWindow && m_CurrentFieldObject.EatingUserSlotList != null)
        {
            for (int ii = 0; ii < m_CurrentFieldObject.EatingUserSlotList.Count; ++ii)
            {
                if(m_CurrentFieldObject.EatingUserSlotList[ii].PlayerID == blockPlayerID)
                {
                    ShowFoodInfo(m_CurrentFieldObject, true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 아이템 정보 윈도우를 연다.
    /// </summary>
    /// <param name="Item_ID">아이템 ID</param>
    /// <param name="Item_State">아이템의 현재 사용 상태</param>
    /// <param name="IsFieldObject">필드 배치 아이템인지 유무</param>
    /// <param name="IsMine">내 아이템인지 유저인지 유무</param>
    /// <param name="Item_Count">아이템의 현재 수량</param>
    /// <param name="Item_BuffEndTime">아이템으로 얻은 효과의 종료 시각</param>
    public void ShowItemInfo(int Item_ID, eItemState Item_State = eItemState.None, bool IsFieldObject = false, bool IsMine = false, int Item_Count = 1, DateTime Item_BuffEndTime = default(DateTime), int GoodsId = 0, int remainFoodCount = 0, bool haveEatingUser = false, bool showSellButton = true, bool showUseButton = true, bool showFoodButton = false)
    {
        // Binds the contexts before CDItemInfo.ShowItemInfo runs, so the buff and item slot
        // widgets already point at the data objects it fills.
        this.SetContext(CDItemInfo.Get);

        for (int i = 0; i < m_BuffSlots.Length; i++)
        {
            m_BuffSlots[i].SetContext(m_CDBuffSlots[i]);
        }


        if(m_ItemInfoSlot != null)
        {
            m_ItemInfoSlot.SetContext(new CDOutGameItemSlot());
        }

        // Only a unique item supplies skin color IDs; every other source passes 0 for both.
        if (m_CurrentUniqItem != null)
        {
            CDItemInfo.Get.ShowItemInfo(m_ItemInfoSlot, m_BuffSlots, Item_ID, Item_State, IsMine, Item_Count, Item_BuffEndTime, GoodsId, IsFieldObject, remainFoodCount, haveEatingUser, m_CurrentUniqItem.SkinColorIdA, m_CurrentUniqItem.SkinColorIdB, showSellButton, showUseButton, showFoodButton);
        }
        else
        {
            CDItemInfo.Get.ShowItemInfo(m_ItemInfoSlot, m_BuffSlots, Item_ID, Item_State, IsMine, Item_Count, Item_BuffEndTime, GoodsId, IsFieldObject, remainFoodCount, haveEatingUser, 0, 0, showSellButton, showUseButton, showFoodButton);
        }
        

        SetItemIcon(Item_ID);
        // Reads the crafting list after CDItemInfo.ShowItemInfo has filled it for this item.
        UpdateLayoutScroll(CDItemInfo.Get.ItemCraftingSlotList);

        if (m_FoodEmtpyBonusSlots != null)
        {
            // The first entries fill widgets in order and the rest are cleared; for example, 3
            // widgets and 1 bonus entry set slot 0 and clear slots 1 and 2.
            for (int i = 0; i < m_FoodEmtpyBonusSlots.Length; ++i)
            {
                if (i < CDItemInfo.Get.FoodEmptyBonusSlotList.Count)
                {
                    m_FoodEmtpyBonusSlots[i].SettingSlot(CDItemInfo.Get.FoodEmptyBonusSlotList[i]);
                }
                else
                {
                    m_FoodEmtpyBonusSlots[i].ClearSlot();
                }
            }
        }

        if (m_ColorUIListView != null)
        {
            // Sets how many color entries the list view pages through; the visible slots are then
            // filled through OnItemColorSlotIndexChanged.
            m_ColorUIListView.RealItemCount = CDItemInfo.Get.ItemColorSlotList.Count;
        }

        
        // 윈도우를 보여준다.
        this.ShowWindow();

        // Realigned after ShowWindow, inner groups before the root, so the root alignment sees the
        // final child sizes.
        if(m_SkinColorAlign != null)
        {
            m_SkinColorAlign.ReAlign();
        }

        if(m_TopInfoAlign != null)
        {
            m_TopInfoAlign.ReAlign();
        }

        if (m_RootAlign != null)
        {
            m_RootAlign.ReAlign();
        }
    }

    /// <summary>
    /// 아이템아이콘 설정.
    /// </summary>
    /// <param name="Item_ID">아이템 아이디</param>
    public void SetItemIcon(int Item_ID)
    {
        // Without an object handler or item data for the ID, the icon stays as it was;
        // updateUIWidget decides whether ClippingRectSecond is active.
        if (m_ObjectHandler != null)
        {
            DBC_ItemData ItemData = DBC_ItemData.GetData(Item_ID);
            if (ItemData != null)
            {
                bool updateUIWidget;
                RsUtil.SetTk2dSprite(m_ObjectHandler, ItemData, m_ObjectHandler.ClippingRectSecond as UISprite, out updateUIWidget);
                RsUtil.SetActive(m_ObjectHandler.ClippingRectSecond, updateUIWidget);
            }
        }
    }

    /// <summary>
    /// 아이템 정보창을 닫는다.
    /// </summary>
    public void CloseItemInfoWindow()
    {
        // Closing only when shown avoids calling CloseWindow on a window that is already hidden.
        if (IsShowWindow == true)
        {
            this.CloseWindow();
        }
    }

    /// <summary>
    /// 아이템을 구매한다.
    /// </summary>
    public void OnButton_ItemBuying()
    {
        // Without price data there is nothing to charge, so the method logs an error and stops.
        if (CDItemInfo.Get.PriceTypeData == null)
        {
            RsDebug.LogError("RsUIWindowItemInfo.OnButton_ItemBuying() CDItemInfo.Get.PriceTypeData is Null!");
            return;
        }

        Ref_PriceType PriceType = (Ref_PriceType)CDItemInfo.Get.PriceTypeData.Value;
        // Only cash purchases ask for confirmation first; any other price type sends the buy
        // request directly.
        bool IsAskBuying = PriceType == Ref_PriceType.CASH;
        if (IsAskBuying == true)
        {
            // 결제하시겠습니까?
            if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(PriceType, CDItemInfo.Get.PriceValue, true) == true)
            {
                RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_ItemBuying, CDItemInfo.Get.PriceValue, CDItemInfo.Get.PriceTypeData.Name);
            }
            else
            {
                RsUtil.ShowNotEnoughValueMsgBox(PriceType);
            }
        }
        else
        {
            if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(PriceType, CDItemInfo.Get.PriceValue, true) == true)
            {
                // Buys using the place type and goods ID that CDItemInfo holds for the shown item.
                RsTask.Get.Request(RsRequest._Item_Buying(CDItemInfo.Get.CurrentBuyPlaceType, CDItemInfo.Get.CurrentGoodsId) );
            }
            else
            {
                RsUtil.ShowNotEnoughValueMsgBox(PriceType);
            }
        }
    }

    /// <summary>
    /// 아이템 미리보기 윈도우를 연다.
    /// </summary>
    public void OnButton_ShowPreviewWindow()
    {
        // No item data means nothing to preview, so the button does nothing.
        if (CDItemInfo.Get.CurrentItemData != null)
        {
            RsUIMode.WindowItemPreview.ShowPreviewWindow(CDItemInfo.Get.CurrentItemData);
        }
    }

    /// <summary>
    /// 아이템 구매 처리 결과
    /// </summary>
    void Res_ItemBuying(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        // Only OK sends the buy request; any other result closes the box without buying.
        switch (result)
        {
            case Type_MessageBoxResult.OK:
                RsTask.Get.Request(RsRequest._Item_Buying(CDItemInfo.Get.CurrentBuyPlaceType, CDItemInfo.Get.CurrentGoodsId));
                break;
        }
    }

    /// <summary>
    /// 아이템을 판매한다.
    /// </summary>
    public void OnButton_ItemSell()
    {
        // Snapshots the three cached references so each branch sees one consistent source. The
        // priority is stack, then unique, then field object, then post.
        var stackItem = m_CurrentStackItem;
        var uniqItem = m_CurrentUniqItem;
        var field = m_CurrentFieldObject;
        if (onButtonSell != null)
        {
            _OnButtonSell handler = onButtonSell;

            if (stackItem != null)
            {
                handler(stackItem.Item_ClientKey);
            }
            else if (uniqItem != null)
            {
                handler(uniqItem.Item_UniqueKey);
            }
            else if (field != null)
            {
                handler(field.FieldObject_ClientKey);
            }
            else if ((ItemState & eItemState.IsPost) == eItemState.IsPost)
            {
                // A post item has no key, so the callback receives 0; if no source matches, the
                // callback is not called.
                handler(0);
            }
        }
        else
        {
            int item_ID = 0;
            int item_Count = 1;

            if (stackItem != null)
            {
                item_ID = stackItem.Item_ID;
                item_Count = stackItem.Item_Count;
            }
            else if (uniqItem != null)
            {
                item_ID = uniqItem.Item_ID;
                item_Count = uniqItem.Item_Count;
            }
            else if (field != null)
            {
                // A field object has no count, so the default of 1 is kept.
                item_ID = field.Item_ID;
            }
            else
            {
                // A post item without a sell callback falls through here and the sell window is
                // not opened.
                return;
            }

            RsUIMode.WindowItemSell.ShowItemSellWindow(item_ID, item_Count);
        }
    }

    public IEnumerator _Item_Sell(int ItemSellCount = 1)
    {
        // Only inventory items can be sold here, so a field-only or post show exits before the
        // wait window appears.
        if (m_CurrentStackItem == null && m_CurrentUniqItem == null)
        {
            yield break;
        }

        // The wait window stays up across the request, and the line after the response hides it.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        // Two request formats are used, chosen by network kind; both carry the unique item and the
        // stack item sold.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            SellItemReq req = new SellItemReq();

            #region 유니크 아이템 판매
            if (m_CurrentUniqItem != null)           // ItemID 
            {
                // On the Valrinor path the lists are created only for the item kinds being sold. The
                // other path adds to collections the request already holds.
                req.sellUniqItems = new List<Int64>();

                req.sellUniqItems.Add(m_CurrentUniqItem.Item_UniqueKey);
            }
            #endregion
            #region 스택 아이템 판매
            if (m_CurrentStackItem != null)
            {
                req.sellStackItems = new Dictionary<int, int>();

                // Stack items are keyed by item ID rather than client key, with the requested sell
                // count as the value.
                req.sellStackItems.Add(m_CurrentStackItem.Item_ID, ItemSellCount);       // ItemCount              
            }
            #endregion

            yield return RsNetwork.Get.RequestValrinor<SellItemRes>(req, Res_ItemSell_Valrinor);


        }
        else
        {

            Req_ItemSell req = new Req_ItemSell();

            #region 유니크 아이템 판매
            if (m_CurrentUniqItem != null)           // ItemID 
            {
                // Unique items are keyed by unique key, with the item ID as the value.
                req.sellUniqItems.Add(m_CurrentUniqItem.Item_UniqueKey,
                    m_CurrentUniqItem.Item_ID);
            }
            #endregion
            #region 스택 아이템 판매
            if (m_CurrentStackItem != null)
            {
                req.sellStackItems.Add(m_CurrentStackItem.Item_ID, ItemSellCount);       // ItemCount              
            }
            #endregion            

            yield return RsNetwork.Get.Request<Res_ItemSell>(req, Res_ItemSell_Client);
        }
        

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
    /// <summary>
    /// 아이템 판매 처리 결과 (Response).
    /// </summary>
    /// <param name="cmdResult">커맨드 결과</param>
    /// <param name="res">아이템 판매 Response</param>
    public eCommonResponse Res_ItemSell_Valrinor(Ref_CmdResult cmdResult, SellItemRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Connection failures and other failures return different codes to the network layer, and
        // neither one changes local state.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT
            || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The adjustment is computed from res.money before SetByDB replaces the profile money, so
        // it still compares against the old balance.
        UserMoney adjustMoney = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(res.money);
        CDHudDisplay.SettingBegin(adjustMoney);

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        // Removes the sold stack and unique items from the local inventory using the lists the
        // server returned.
        RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveStackItems(res.sellStackItems);
        RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems(res.sellUniqItems);


        RsUIMode.WindowInventory.UpdateSlotInfo();


        // A unique item or field object is treated as gone after any sale; a stack item is looked
        // up again by client key to see whether any remain.
        bool existGoodsItem = true;
        if (m_CurrentUniqItem != null || m_CurrentFieldObject != null)
        {
            existGoodsItem = false;
        }
        else if (m_CurrentStackItem != null)
        {
            // 스택형 아이템
            // 갯수 업데이트
            // 스택형 아이템의 갯수가 모두 줄었는지 조회
            var item = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItem(m_CurrentStackItem.Item_ClientKey);
            if (item == null)
            {
                existGoodsItem = false;
            }
            else
            {
                // The item is still present, so only the displayed count is refreshed from the
                // cached stack item.
                CDItemInfo.Get.UpdateItemSlotCount(m_CurrentStackItem.Item_Count);
            }
        }


        if (!existGoodsItem)
        {
            // Passes false to ShowWindow for the info popup once the shown item no longer exists.
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
        }


        // Shows the result in the sell window and then closes it.
        RsUIMode.WindowItemSell.DisplayResultObj(adjustMoney, res.money);
        RsUIWindow.CloseWindow(RsUIMode.WindowItemSell);
        if (RsUIMode.WindowDressRoom.isActiveAndEnabled)
        {
            RsUIMode.WindowDressRoom.UpdateDressItemList();
        }

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        // Ends the HUD update that SettingBegin started.
        CDHudDisplay.SettingEnd();

        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_ItemSell_Client(Ref_CmdResult cmdResult, Res_ItemSell res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT
            || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Flags which currencies rose; for example, addGold 50 with no cash or heart sets only the
        // gold flag.
        CDHudDisplay.SettingBegin(false, res.addGold > 0
            , (res.addFreeCash + res.addPayCash) > 0, res.addHeart > 0
            , true);

        // This path adds the server deltas to local money, unlike the Valrinor path, which overwrites
        // it.
        RsGlobalUserMgr.Get.MyData.Profile.AddPrice(res.addGold, res.addFreeCash, res.addPayCash, res.addHeart);
        // Removes both item kinds in one call from the returned lists.
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateRemoveItems(res.sellStackItems, res.sellUniqItems);


        RsUIMode.WindowInventory.UpdateSlotInfo();


        bool existGoodsItem = true;
        if (m_CurrentUniqItem != null || m_CurrentFieldObject != null)
        {
            existGoodsItem = false;
        }
        else if (m_CurrentStackItem != null)
        {
            // 스택형 아이템
            // 갯수 업데이트
            // 스택형 아이템의 갯수가 모두 줄었는지 조회
            var item = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItem(m_CurrentStackItem.Item_ClientKey);
            if (item == null)
            {
                existGoodsItem = false;
            }
            else
            {
                CDItemInfo.Get.UpdateItemSlotCount(m_CurrentStackItem.Item_Count);
            }
        }


        if (!existGoodsItem)
        {
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false, null);
        }

        // Shows the deltas together with the current money, which AddPrice has already updated.
        RsUIMode.WindowItemSell.DisplayResultObj(res.addGold, res.addFreeCash, res.addPayCash, res.addHeart
             , RsGlobalUserMgr.Get.MyData.Profile.GetCurrentMoney());

        CDHudDisplay.SettingEnd();

        // This path closes the sell popup through the window manager instead of CloseWindow on
        // WindowItemSell.
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_sell, false, null);
        if (RsUIMode.WindowDressRoom.isActiveAndEnabled)
        {
            RsUIMode.WindowDressRoom.UpdateDressItemList();
        }
        return eCommonResponse.PassThrough;
    }



    /// <summary>
    /// 아이템을 사용한다.
    /// </summary>
    public void OnButton_ItemUse()
    {
        // Locals captured before the window closes hold the keys that the callback receives.
        var stackItem = m_CurrentStackItem;
        var uniqItem = m_CurrentUniqItem;
        var field = m_CurrentFieldObject;
        if (onButtonUse != null)
        {
            _OnButtonUse handler = onButtonUse;

            // With a use callback, the window closes before the callback runs.
            RsUIWindow.CloseWindow(this);

            if (stackItem != null)
            {
                handler(stackItem.Item_ClientKey);
            }
            else if (uniqItem != null)
            {
                handler(uniqItem.Item_UniqueKey);
            }
            else if (field != null)
            {
                handler(field.FieldObject_ClientKey);
            }
        }
        else
        {
            // The built-in flow handles stack items by type first, then placeable field objects,
            // then clothing.
            var item = m_CurrentStackItem;

            RsUIMode.WindowInventory.SetCurrentInventoryTapType(true);

            #region 지출성 아이템
            if (item != null)
            {                
                // PLACEITEM enters edit mode, USEITEM asks for confirmation or opens dyeing, and
                // any other type asks for confirmation.
                switch (item.ItemData.ItemType)
                {
                    #region 배치 아이템
                    case Ref_ItemType.PLACEITEM:
                        {
                            RsUIWindow.CloseWindow(this);
                            ObjectManager.instance.SetEditMode(item, m_CurrentFieldObject);
                            break;
                        }
                    #endregion 배치 아이템
                    #region 지출(스택형) 아이템
                    case Ref_ItemType.USEITEM:
                        {
                            // Only USEITEM with no alone-use type goes through the confirm box and
                            // _Item_Use; COLORPOTION opens dyeing, and any other alone-use type
                            // does nothing.
                            if( item.ItemData.UseAloneType == Type_ItemUseAloneType.None)
                            {
                                RsString.MsgBox(Ref_MessageBox.Item_Use_Ask, Res_ItemUse);
                            }
                            else if(item.ItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION)
                            {
                                //염색 윈도우 오픈
                                RsUIWindow.CloseWindow(this);
                                RsUIMode.WindowDyeMain.OpenDyeItemUI(item);
                            }
                            break;
                        }
                    #endregion 지출(스택형) 아이템
                    #region 필드 배치 아이템 -> 의상아이템
                    default:
                        {                       
                            RsString.MsgBox(Ref_MessageBox.Item_Use_Ask, Res_ItemUse);
                            break;
                        }
                        #endregion 필드 배치 아이템 -> 의상아이템
                }
            }
            #endregion 지출성 아이템
            #region 배치 아이템
            else if (field != null && field.ItemData.ItemType == Ref_ItemType.PLACEITEM)
            {
                // A placed field object that is placeable enters edit mode with the cached field
                // object.
                RsUIWindow.CloseWindow(this);
                ObjectManager.instance.SetEditMode(item, m_CurrentFieldObject);
            }
            #endregion 배치 아이템
            #region 의상 아이템
            else if(uniqItem != null && uniqItem.ItemData.ItemType == Ref_ItemType.CLOTHITEM)
            {
                RsUIWindow.CloseWindow(this);
                
                // Clothing toggles: an equipped item is unequipped and an unequipped one is
                // equipped.
                bool isEquip = (uniqItem.ItemState & eItemState.IsEquip) == eItemState.IsEquip;
                if(isEquip)
                {
                    RsUIMode.WindowDressRoom.EquipItemClear(uniqItem, true);
                }
                else
                {
                    RsUIMode.WindowDressRoom.ItemEquip(uniqItem);
                }
            }
            #endregion 의상 아이템
        }
    }

    /// <summary>
    /// Shares its name with the response handler below; this overload handles the confirm box, and
    /// only OK starts _Item_Use.
    /// </summary>
    void Res_ItemUse(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        switch (result)
        {
            case Type_MessageBoxResult.OK:
                RsTask.Get.Request(_Item_Use());
                break;
        }
    }

    /// <summary>
    /// 지출성 아이템을 사용한다.
    /// </summary>
    IEnumerator _Item_Use()
    {
        // Always sends the generic request, whatever the network kind.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);


        REQ_ITEM_USE req = new REQ_ITEM_USE();       

        // ItemID 
        if (m_CurrentUniqItem != null)
        {
            // Unique items are keyed by unique key with the item ID as the value; a stack item is
            // used one at a time.
            req.UseUniqItemDict.Add(m_CurrentUniqItem.Item_UniqueKey, m_CurrentUniqItem.Item_ID);
        }
        if(m_CurrentStackItem != null)
        {
            req.UseItemDict.Add(m_CurrentStackItem.Item_ID, 1);         // ItemCount
        }
        

        // The response goes to the Res_ItemUse overload that matches the response delegate.
        yield return RsNetwork.Get.Request<RES_ITEM_USE>(req, Res_ItemUse);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// 지출성 아이템 사용 처리 결과 (Response).
    /// </summary>
    /// <param name="cmdResult">커맨드 결과</param>
    /// <param name="res">지출성 아이템 사용 Response</param>
    public eCommonResponse Res_ItemUse(Ref_CmdResult cmdResult, RES_ITEM_USE res, EventArgs args)
    {
        // As with selling, connection failures and other failures return different codes, and
        // local state is left alone.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
            || cmdResult == Ref_CmdResult.SERVER_TIMEOUT
            || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
                
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(res.UseItemDict, res.UseUniqItemDict);
        RsUIMode.WindowInventory.UpdateSlotInfo(false);


        // Unlike the sell handlers, this check sums the stack count by item ID; a count of 0 or
        // less closes the info popup.
        bool existGoodsItem = true;

        if (m_CurrentUniqItem != null || m_CurrentFieldObject != null)
        {
            existGoodsItem = false;
        }
        else if (m_CurrentStackItem != null)
        {
            // 스택형 아이템
            // 갯수 업데이트
            int itemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(m_CurrentStackItem.Item_ID);
            if (itemCount <= 0)
            {
                existGoodsItem = false;
            }
            else
            {
                CDItemInfo.Get.UpdateItemSlotCount(m_CurrentStackItem.Item_Count);
            }
        }

        if (!existGoodsItem)
        {
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
        }

        return eCommonResponse.PassThrough;
    }

    public void OnButton_ItemColorPopup()
    {
        // A unique item uses its own chosen colors, but only when its item data has a first skin
        // color.
        if(m_CurrentUniqItem != null)
        {
            if(m_ShowColorPopupWidget != null && m_CurrentUniqItem.ItemData.SkinColorAId != 0)
            {
                RsUIMode.WindowColorInfo.SetPopupColorInfo(m_ShowColorPopupWidget.transform.position, m_CurrentUniqItem.SkinColorIdA, m_CurrentUniqItem.SkinColorIdB);
            }            
        }
        else
        {
            // Other sources show the item data's default A and B colors.
            RsUIMode.WindowColorInfo.SetPopupColorInfo(m_ShowColorPopupWidget.transform.position, CDItemInfo.Get.CurrentItemData.SkinColorAId, CDItemInfo.Get.CurrentItemData.SkinColorBId);     
        }
    }

    public void OnItemColorSlotClick(RsUIListViewItem item)
    {
        RsUIDyeingColorSlot colorSlot = item.GetComponent<RsUIDyeingColorSlot>();

        // Items without a color slot component are ignored.
        if (null == colorSlot) return;

        // Shows a popup for a single color, with 0 as the second color.
        RsUIMode.WindowColorInfo.SetPopupColorInfo(item.transform.position, colorSlot.ColorId, 0);
    }

    public void OnItemColorSlotIndexChanged(RsUIListViewItem item)
    {
        if (m_ColorSlots == null)
            return;

        // Only list positions that map to a cached slot are handled.
        if (0 <= item.listIndex && item.listIndex < m_ColorSlots.Length)
        {
            // A real index outside the color list empties the slot; for example, with 5 colors a
            // realIndex of 7 shows an empty slot.
            if (item.realIndex < 0 || CDItemInfo.Get.ItemColorSlotList.Count <= item.realIndex)
            {
                m_ColorSlots[item.listIndex].EmptySlot();
                return;
            }

            // Items the list view marks as outside the real range are also emptied, and a log
            // entry is written.
            if (item.CurrentState == RsUIListViewItem.eState.OutRealIndex)
            {
                m_ColorSlots[item.listIndex].EmptySlot();
                RsDebug.Log("RsUIWindowItemInfo.OnItemColorSlotIndexChanged item.CurrentState == RsUIListViewItem.eState.OutRealIndex");
                return;
            }

            if (m_ColorSlots[item.listIndex] != null)
            {
                if (item.realIndex < CDItemInfo.Get.ItemColorSlotList.Count)
                {
                    m_ColorSlots[item.listIndex].SetColorSlot(CDItemInfo.Get.ItemColorSlotList[item.realIndex]);
                }
                else
                {
                    m_ColorSlots[item.listIndex].EmptySlot();
                }
            }
        }
    }
    #endregion
        
    /// <summary>
    /// Puts the plate away and closes the window without asking for confirmation.
    /// </summary>
    public void OnButton_FoodEmpty()
    {        
        if (m_CurrentFieldObject != null)
        {
            CDFieldObject temp = m_CurrentFieldObject;
            RsRequest.Do_PutAwayPlate(temp);
            this.CloseWindow();
        }
    }

    public void OnButton_FoodRemove()
    {
        if (m_CurrentFieldObject != null)
        {
            // The heart price type supplies the currency name shown in the confirm message.
            DBC_PriceType priceType = DBC_PriceType.GetData((int)Ref_PriceType.HEART);

            if (priceType != null)
            {
                // The reward shown is the eater count times the heart reward constant; for
                // example, 3 eaters and a constant of 2 show 6.
                int point = m_CurrentFieldObject.EatingUserSlotList != null ? (m_CurrentFieldObject.EatingUserSlotList.Count * RsServerConstants.Get.FOOD_BALLOON_HEART_REWARD_COUNT) : 0;
                RsString.MsgBox(Ref_MessageBox.Food_Clear_Ask, (msgBox, result) =>
                    {
                        if (result == Type_MessageBoxResult.OK)
                        {
                            // The cached field object is read when OK is pressed, not when the
                            // button was clicked.
                            CDFieldObject temp = m_CurrentFieldObject;
                            RsRequest.Do_PutAwayPlate(temp);
                            this.CloseWindow();
                        }
                    }, priceType.Name, point);
            }
        }
    }

    public void OnButton_FoodFeed()
    {
        // Opens the feed writer with the food's item ID and its remaining count.
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Food(Ref_GameFeed.FOOD, m_CurrentFieldObject.Item_ID, m_CurrentFieldObject.RemainCount);
    }
}
