/*
 * Fills one crafting recipe slot in a scrolling layout from the CDCraftingDetailSlot held by the
 * nested ItemSlotData, and routes taps, button presses and drags on it to the crafting detail and
 * make windows. OnSpawnedDrawItem runs when the layout binds data. It draws the icon, item info,
 * lock overlay and toggle, then sets up the 3D object handler and dims locked recipes.
 * OnDespawnedDrawItem removes the handler's object, resets the toggle visuals and drops the drag
 * callback. An open recipe opens the make window and a locked one shows its open conditions. The
 * static msDragSlot records the slot being dragged, so SetCurrentDragCrafting can act on it from
 * outside and then end the drag.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLinkAttribute(typeof(CDCraftingDetailSlot))]
public class RsUILayoutCraftingDetailSlot : RsUILayoutDrawItem
{
    public UIWidget m_MakeIconWidget;
    public UISprite m_ItemIconSprite;
    public UIWidget m_OpenLockedWidget;

    public UIToggle m_Toggle;
    public RsUIToggledObjects m_ToggledObject;
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public GameObject m_ToolTipStringTrans;

    public RsObjectHandler m_ObjectHandler;
    /// <summary>
    /// Set by SpawnIndicator and cleared by DespawnIndicator. While the tutorial runs,
    /// OnDrawItemClick ignores taps unless this is true.
    /// </summary>
    public bool isShowIndicator = false;
    /// <summary>
    /// When true, OnSpawnedDrawItem shows recipes that are not yet open at half alpha.
    /// </summary>
    public bool IsChangeAlpha = true;

    /// <summary>
    /// Shared by all instances. OnDragDropStart sets it; it is cleared on release by the slot that
    /// owns it, or by SetCurrentDragCrafting.
    /// </summary>
    static public RsUILayoutCraftingDetailSlot msDragSlot = null;


    /// <summary>
    /// 캐릭터 프리뷰에서 DragDrop 되었을때 Scale 값
    /// </summary>
    public Vector3 m_DragDropCloneLocalScale = new Vector3(1, 1, 1);

    /// <summary>
    /// DragDrop 할때 안보여주는 부분
    /// </summary>
    public System.Collections.Generic.List<GameObject> DragDropInvisibleList = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Logs and returns early when the slot or its crafting data is null, so the previous visuals
    /// stay in place. The info block shows the first entry of GetItemIdArray; an empty array makes
    /// the lookup use id 0.
    /// </summary>
    public void SetCraftingDetailSlot(CDCraftingDetailSlot item)
    {
        if (item == null)
        {
            RsDebug.LogError("RsUICraftingDetailSlot.SetCraftingDetailSlot() CraftingDetailInfo item is Null!");
            return;
        }

        if (item.dbcCraftingData == null)
        {
            RsDebug.LogError("RsUICraftingDetailSlot.SetCraftingDetailSlot() CraftingDetailInfo item.dbcCraftingData is Null!");
            return;
        }

        RsUtil.SetActive(m_MakeIconWidget, true);
        RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, item.dbcCraftingData.AtlasType, item.dbcCraftingData.IconId);

        int getitemID = 0;
        if (item.dbcCraftingData.GetItemIdArray.Length > 0)
        {
            getitemID = item.dbcCraftingData.GetItemIdArray[0];
        }
        // A failed lookup is only logged, and execution continues with the null item data.
        DBC_ItemData dbcItemData = DBC_ItemData.GetData(getitemID);
        if (dbcItemData == null)
        {
            RsDebug.LogError(eRsDebug.UI, "CDCommonItemInfo.SetCraftingDataInfo() CraftingData.GetItemIdArray is Empty");
        }

        if (this.m_BaseItemInfo != null)
        {
            this.m_BaseItemInfo.SetItemSlot(dbcItemData, 1);
        }

        // The lock overlay is visible exactly when the recipe is not open.
        RsUtil.SetActive(m_OpenLockedWidget, !item.IsOpenCrafting);
        // With the default IsSet, SetToggle also writes the flag into the Item of the ItemSlotData
        // returned by OwnerDrawData, when there is one.
        SetToggle(item.IsToggle);


    }
    /// <summary>
    /// Open recipes get alpha 1 and closed ones 0.5. The value goes to the icon sprite, to both
    /// skin color background layers and, only while its object is active, to the handler's visible
    /// color, keeping its RGB.
    /// </summary>
    public void SetAlpha(bool IsOpen)
    {

        float alpha = IsOpen ? 1f : 0.5f;
        if (m_ItemIconSprite != null)
        { m_ItemIconSprite.alpha = alpha; }

        if (m_BaseItemInfo != null && m_BaseItemInfo.m_SkinColorBGLayerA != null)
        { m_BaseItemInfo.m_SkinColorBGLayerA.alpha = alpha; }

        if (m_BaseItemInfo != null && m_BaseItemInfo.m_SkinColorBGLayerB != null)
        { m_BaseItemInfo.m_SkinColorBGLayerB.alpha = alpha; }

        if (m_ObjectHandler != null && m_ObjectHandler.IsObjectActive)
        { m_ObjectHandler.SettingVisibleColor(new Color(m_ObjectHandler.VisibleColor.r, m_ObjectHandler.VisibleColor.g, m_ObjectHandler.VisibleColor.b, alpha)); }
    }

    /// <summary>
    /// ToggleButton의 Toggle 값을 슬롯 데이터에 맞게 리셋해 줍니다
    /// </summary>
    public void SetToggleSelf()
    {
        // Unlike SetToggle, this reads the stored IsToggle instead of writing it. It can therefore
        // restore the visuals after SetToggle with IsSet false has changed only the display.
        ItemSlotData slotData = this.OwnerDrawData as ItemSlotData;
        if (slotData != null && slotData.Item != null)
        {
            bool IsToggle = slotData.Item.IsToggle;
            if (m_Toggle != null)
            {
                m_Toggle.value = IsToggle;
            }
            if (m_ToggledObject != null)
            {
                foreach (GameObject item in m_ToggledObject.activate)
                {
                    RsUtil.SetActive(item, IsToggle);
                }
            }
        }
    }

    /// <summary>
    /// With IsSet false, only the checkbox and the toggled objects change and the stored IsToggle
    /// stays untouched; OnDespawnedDrawItem depends on this.
    /// </summary>
    public void SetToggle(bool IsToggle, bool IsSet = true)
    {
        if (IsSet)
        {
            ItemSlotData slotData = this.OwnerDrawData as ItemSlotData;
            if (slotData != null && slotData.Item != null)
            {
                slotData.Item.IsToggle = IsToggle;
            }
        }

        if (m_Toggle != null)
        {
            m_Toggle.value = IsToggle;
        }

        if (m_ToggledObject != null)
        {
            foreach (GameObject item in m_ToggledObject.activate)
            {
                RsUtil.SetActive(item, IsToggle);
            }
        }
    }

    public void EmptySlot()
    {
    }

    /// <summary>
    /// Refreshes the indicator first. Data is bound only when the draw data's type is exactly
    /// ItemSlotData, because the GetType comparison does not match subclasses. The result is always
    /// None.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        UpdateIndicator();

        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData item = owner.mDrawData as ItemSlotData;
            SetCraftingDetailSlot(item.Item);
            if (m_ObjectHandler != null)
            {
                // The handler clips to both the layout's parent rect and the icon sprite, and
                // takes the icon sprite as its transform rect.
                DBC_ItemData dbcItemData = RsUtil.GetCraftingGetItemData(item.CraftingData);
                RsUISortingOrderSetting wnd = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();

                m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                m_ObjectHandler.ClippingRectSecond = m_ItemIconSprite;
                m_ObjectHandler.TransformRect = m_ItemIconSprite;


                bool isCreated;
                // The icon sprite's active state follows isCreated from SetTk2dSprite: it stays
                // shown when an object was created and is hidden otherwise.
                RsUtil.SetTk2dSprite(m_ObjectHandler, dbcItemData, m_ItemIconSprite, out isCreated);
                RsUtil.SetActive(m_ItemIconSprite, isCreated);

                if (IsChangeAlpha)
                    SetAlpha(item.Item.IsOpenCrafting);

                // Stores the recipe's CraftId on the handler for its indicator check.
                m_ObjectHandler.ItemId_IndicatorCheck = item.CraftingData.CraftId;


            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        // m_ObjectHandler is optional, as in OnSpawnedDrawItem.
        if (m_ObjectHandler != null)
            m_ObjectHandler.DespawnObject(false);

        // Only the visuals are reset; the stored toggle in the slot data is kept.
        SetToggle(false, false);

        // Clear
        ItemSlotData slotData = this.MySlotData;
        // Clear only drops the drag callback. The item and crafting data remain on the slot data.
        if (slotData != null) slotData.Clear();
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    /// <summary>
    /// While the tutorial runs, a tap counts only on a slot that currently shows an indicator.
    /// Outside the tutorial, every tap counts.
    /// </summary>
    public void OnDrawItemClick()
    {
        //2015.10.15 튜토리얼 OPEN 및 Indicator 체크를 한다.
        if (Constants.IsStartTutorial)
        {
            if (isShowIndicator)
            {
                DrawItemClick();
            }
            else
            {
                return;
            }
        }
        else
        {
            DrawItemClick();
        }

    }

    /// <summary>
    /// Acts only on exact ItemSlotData. For an open recipe, it closes the item upgrade window if it
    /// is shown, selects the recipe by CraftId in the detail window, and opens the make window for
    /// the detail window's current crafting object. Otherwise it shows the recipe's open
    /// conditions.
    /// </summary>
    void DrawItemClick()
    {
        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = this.OwnerDrawData as ItemSlotData;
            CDCraftingDetailSlot craftingItem = slotData.Item;

            if (craftingItem != null && craftingItem.IsOpenCrafting)
            {
                //2015.06.02 아이템 레벨업 윈도우가 오픈되어 있으면 닫는다.
                if (RsUIMode.WindowItemUpgrade.IsShowWindow)
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowItemUpgrade);
                }

                RsUIMode.WindowCraftingDetail.SetSelectSlot(craftingItem.dbcCraftingData.CraftId);
                RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(craftingItem, RsUIMode.WindowCraftingDetail.CurrentCraftingObject);
            }
            else
            {
                OpenCondition(craftingItem);
            }
        }
    }

    /// <summary>
    /// For an open recipe this needs at least one output item id and a field object of the recipe's
    /// CraftObjGroupId in the current home field, taking the first match. If either is missing, it
    /// logs and stops. Otherwise it closes the item info window, sets the detail window up for that
    /// object, focuses it on this CraftId, and opens the make window with the same field object.
    /// </summary>
    public void OnButton_ItemInfoToCrafting()
    {
        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = this.OwnerDrawData as ItemSlotData;
            CDCraftingDetailSlot craftingItem = slotData.Item;

            if (craftingItem != null && craftingItem.IsOpenCrafting)
            {
                if (craftingItem.dbcCraftingData.GetItemIdArray.Length <= 0)
                {
                    RsDebug.LogError(eRsDebug.UI, "RsUILayoutCraftingDetailSlot.OnButton_ItemInfoToCrafting() dbcCraftingData.GetItemIdArray.Length <= 0!");
                    return;
                }

                CDFieldObject userFieldItem = null;
                var userFieldItemList = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(craftingItem.dbcCraftingData.CraftObjGroupId);
                if (userFieldItemList != null && userFieldItemList.Count > 0)
                {
                    userFieldItem = userFieldItemList[0];
                }

                if (userFieldItem == null)
                {
                    RsDebug.LogError("RsUIWindowItemInfo.OnButton_ItemInfoToCrafting() Home.CurrentField.GetFieldObjectsByItemId({0}) CDFieldObject is Null!", craftingItem.dbcCraftingData.CraftObjItemId);
                    return;
                }

                RsUIMode.WindowItemInfo.CloseItemInfoWindow();
                RsUIMode.WindowCraftingDetail.SetCraftingDetail(craftingItem.dbcCraftingData.CraftType, craftingItem.dbcCraftingData.CraftObjItemId, userFieldItem, true, true);
                RsUIMode.WindowCraftingDetail.FocusSlotByItemId(craftingItem.dbcCraftingData.CraftId);
                RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(craftingItem, userFieldItem, false);
            }
            else
            {
                OpenCondition(craftingItem);
            }
        }
    }

    /// <summary>
    /// Evaluates the recipe's open conditions from the paired OpenDataIdArray and OpenValueArray
    /// into a new root, and shows them as an open condition tooltip at this slot's world position.
    /// </summary>
    void OpenCondition(CDCraftingDetailSlot craftingItem)
    {
        CDUIOpenConditionRoot conditionRoot = new CDUIOpenConditionRoot();
        ContextUtills.IsCheckOpenCondition(craftingItem.dbcCraftingData.OpenDataIdArray, craftingItem.dbcCraftingData.OpenValueArray, conditionRoot);
        RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, conditionRoot, Ref_OpenTooltipType.OPENCONDITION);
    }

    /// <summary>
    /// Does nothing without an icon sprite. A non-zero IndicatorOption spawns the indicator,
    /// passing the tutorial option when one is given; otherwise the indicator is despawned. With
    /// the DespawnByTouch bit set, the option is reset to None after spawning: the first call shows
    /// the indicator and the next call removes it.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption tutoOption = null)
    {
        if (m_ItemIconSprite != null)
        {
            if (OwnerItem != null)
            {
                ItemSlotData slotData = (ItemSlotData)OwnerItem.GetDrawData<ItemSlotData>();
                if (slotData != null && slotData.IndicatorOption != 0)
                {
                    if (tutoOption != null)
                    {
                        SpawnIndicator(slotData.IndicatorOption, tutoOption);
                    }
                    else
                    {
                        SpawnIndicator(slotData.IndicatorOption);
                    }

                    // Despawn By Touch
                    if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                    {
                        slotData.IndicatorOption = eRsIndicatorOption.None;
                    }
                }
                else
                {
                    DespawnIndicator();
                }
            }
            else
            {
                DespawnIndicator();
            }
        }
    }
    /// <summary>
    /// When the indicator manager is unavailable, nothing happens and isShowIndicator keeps its
    /// value.
    /// </summary>
    public void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption tutoOption = null)
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            isShowIndicator = true;

            if (tutoOption != null)
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemIconSprite, option, tutoOption);
            }
            else
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemIconSprite, option);
            }
        }
    }

    /// <summary>
    /// Like SpawnIndicator, this leaves isShowIndicator as it is when the manager is unavailable.
    /// </summary>
    public void DespawnIndicator()
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            isShowIndicator = false;
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ItemIconSprite);
        }
    }
    /// <summary>
    /// Per-slot data that the layout hands to this draw item. It caches the item's crafting data at
    /// construction and holds an optional drag callback and an indicator option.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        _OnCraftingSlotDragging OnCraftingSlotDragging;
        CDCraftingDetailSlot m_Item;
        DBC_CraftingData m_CraftingData;
        eRsIndicatorOption m_IndicatorOption;

        public delegate void _OnCraftingSlotDragging(RsUILayoutDrawItem drawItem, ItemSlotData slotData);
        public ItemSlotData(CDCraftingDetailSlot item, _OnCraftingSlotDragging onDragMove = null)
        {
            OnCraftingSlotDragging = onDragMove;
            m_Item = item;
            m_CraftingData = item.dbcCraftingData;
        }
        public eRsIndicatorOption IndicatorOption { get { return m_IndicatorOption; } set { m_IndicatorOption = value; } }
        public CDCraftingDetailSlot Item { get { return m_Item; } }
        public DBC_CraftingData CraftingData { get { return m_CraftingData; } }
        /// <summary>
        /// Forwards a drag move to the callback given at construction, unless Clear has removed it.
        /// </summary>
        public void OnDragDropMove(RsUILayoutDrawItem drawItem)
        {
            if (OnCraftingSlotDragging != null)
            { OnCraftingSlotDragging(drawItem, this); }
        }

        public void Clear()
        {
            OnCraftingSlotDragging = null;
        }
    }

    /// <summary>
    /// Requires m_ToolTipStringTrans as the anchor. Shows the output item's name centred on it, or
    /// an empty string when no item data is found.
    /// </summary>
    public void OnButton_ShowItemNamePopup()
    {
        if (null == m_ToolTipStringTrans)
        {
            RsDebug.LogError(eRsDebug.UI, "RsUILayoutCraftingDetailSlot.OnButton_ShowItemNamePopup() ToolTipStringTrans is null!");
            return;
        }

        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = this.OwnerDrawData as ItemSlotData;
            if (slotData != null && slotData.CraftingData != null)
            {
                DBC_ItemData dbcItemData = RsUtil.GetCraftingGetItemData(slotData.CraftingData);

                RsUIMode.WindowTooltipString.ShowTooltip((dbcItemData != null) ? dbcItemData.Name : string.Empty,
                                                         Vector3.zero,
                                                         m_ToolTipStringTrans.transform,
                                                         UIWidget.Pivot.Center, true);
            }
        }
    }

    /// <summary>
    /// DragDrop 관련 로직 구현
    /// </summary>
    ItemSlotData MySlotData { get { return this.GetDrawData<ItemSlotData>(); } }
    /// <summary>
    /// Only open recipes can be dragged.
    /// </summary>
    public override bool IsCanDragDrop()
    {
        ItemSlotData slotData = MySlotData;
        if (slotData != null)
        {
            if (slotData.Item != null && slotData.Item.IsOpenCrafting)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// msDragSlot is set before the base call. Each NGUI renderer clipper under the slot then takes
    /// the drag-drop root's panel as its first clipping rect instead of its previous one.
    /// </summary>
    public override void OnDragDropStart()
    {

        msDragSlot = this;

        base.OnDragDropStart();

        RsDebug.LogWarning(eRsDebug.ByKyle, "RsUILayoutCraftingDetailSlot.OnDragDropStart [ instID = {0} ]", this.gameObject.GetInstanceID());

        if (UIDragDropRoot.root != null)
        {
            UIPanel panel = UIDragDropRoot.root.gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                RsRendererClippingByNGUI[] rendererClippings = msDragSlot.GetComponentsInChildren<RsRendererClippingByNGUI>();
                if (rendererClippings != null)
                {
                    foreach (var item in rendererClippings)
                    {
                        item.FirstRect = panel;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 캐릭터 프리뷰에 드래그 앤 드롭 되었을때 Scale 설정을 하주는 함수
    /// </summary>
    public override void OnDragDropClone(GameObject original)
    {
        // The clone takes m_DragDropCloneLocalScale and hides every object in
        // DragDropInvisibleList.
        base.OnDragDropClone(original);
        RsDebug.LogWarning(eRsDebug.ByKyle, "RsUILayoutCraftingDetailSlot.OnDragDropClone [ instID = {0} ]", this.gameObject.GetInstanceID());

        base.transform.localScale = m_DragDropCloneLocalScale;

        foreach (var item in DragDropInvisibleList)
        {
            RsUtil.SetActive(item, false);
        }
    }

    /// <summary>
    /// Each move is passed to the slot data's callback along with this draw item.
    /// </summary>
    public override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        ItemSlotData slotData = MySlotData;
        if (slotData != null)
        {
            slotData.OnDragDropMove(this);
        }
    }

    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        base.OnDragDropRelease(surface, cloneOnDrag);

        RsDebug.LogWarning(eRsDebug.ByKyle, "RsUILayoutCraftingDetailSlot.OnDragDropRelease [ instID = {0} ]", this.gameObject.GetInstanceID());

        // Cleared only when this slot still owns it, so a release does not clear a drag started by
        // another slot.
        if (msDragSlot == this)
            msDragSlot = null;
    }

    public override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
        RsDebug.LogWarning(eRsDebug.ByKyle, "RsUILayoutCraftingDetailSlot.OnDragDropEnd [ instID = {0} ]", this.gameObject.GetInstanceID());
    }

    /// <summary>
    /// For an open recipe, this performs the same selection as a tap. Whenever slot data and an
    /// item exist, it then stops the drag on the RsUIDragDropItem and clears msDragSlot. Without
    /// them, msDragSlot stays set.
    /// </summary>
    static public void SetCurrentDragCrafting()
    {
        if (msDragSlot != null)
        {
            ItemSlotData slotData = msDragSlot.OwnerDrawData as ItemSlotData;
            if (slotData != null && slotData.Item != null)
            {
                if (slotData.Item.IsOpenCrafting)
                {
                    //2015.06.02 아이템 레벨업 윈도우가 오픈되어 있으면 닫는다.
                    if (RsUIMode.WindowItemUpgrade.IsShowWindow)
                    {
                        RsUIWindow.CloseWindow(RsUIMode.WindowItemUpgrade);
                    }

                    RsUIMode.WindowCraftingDetail.SetSelectSlot(slotData.Item.dbcCraftingData.CraftId);
                    RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(slotData.Item, RsUIMode.WindowCraftingDetail.CurrentCraftingObject);
                }

                RsUIDragDropItem dragItem = msDragSlot.GetComponent<RsUIDragDropItem>();
                if (dragItem != null)
                {
                    dragItem.StopDragging();
                }
                msDragSlot = null;
            }
        }
    }

    /// <summary>
    /// Only ClipRectOut is handled: it re-activates all children of this slot. Other events are
    /// ignored.
    /// </summary>
    public override void OnDragDropEvent(eDragDropEvent evt)
    {
        if (evt == eDragDropEvent.ClipRectOut)
        {
            RsDebug.LogWarning(eRsDebug.ByKyle, "RsUILayoutCraftingDetailSlot.OnDragDropEvent [ instID = {0}, event = {1} ]", this.gameObject.GetInstanceID(), evt);
            RsUtil.SetActiveChilds(transform, true);
        }
    }
}
