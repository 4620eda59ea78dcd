/*
 * Crafting recipe picker window that fills a scroll view with slots from CDCraftingDetail, keeps
 * one slot toggled, focuses or highlights a slot by craft id, and pans the camera onto the
 * crafting object. SetCraftingDetail begins Craft_Select when the window is closed; when it is
 * already open, it sets IsMoveAterEnd and ends the mode, so OnHideAfter calls it again with the
 * stored values. FocusSlotByItemId and FocusIndicatorSlotByCraftId only store ids, which are
 * applied after the window is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLinkAttribute(typeof(CDCraftingDetail))]
[ContextLinkAttribute(typeof(CDUIOpenConditionRoot))]
public class RsUIWindowCraftingDetail : RsUIWindow
{
    /// <summary>
    /// Layout items built by the last UpdateLayoutScroll, one per slot data; SetSelectSlot and
    /// OffCurrentSlot search these rather than the drawn items.
    /// </summary>
    private List<RsUILayoutItem> ItemDatas = new List<RsUILayoutItem>();

    public RsUILayoutScrollView CraftingSelectLayout;
    public UIToggle m_CraftingListToggle;

    public Transform m_UpgradeConditionTransform;

    /// <summary>
    /// Layout item and data of the toggled slot; SetSelectSlot replaces them and OffCurrentSlot
    /// clears them.
    /// </summary>
    private RsUILayoutItem CheckedLayoutItem;
    private RsUILayoutCraftingDetailSlot.ItemSlotData CheckedSlotData;

    /// <summary>
    /// Craft id to select once the show animation finishes; 0 means none, and OnShowActionFinish
    /// resets it to 0.
    /// </summary>
    int FocusCraftId = 0;

    /// <summary>
    /// Modes that count as crafting: if the window hides while one of these is current, the camera
    /// is not rolled back.
    /// </summary>
    List<eRsUIMode> CraftModeList = new List<eRsUIMode>();

    /// <summary>
    /// Rebuilds the slots from DisplayItems and gives each slot OnCraftingSlotDragging as its drag
    /// callback; the layout items that are returned replace ItemDatas. A null list or a missing
    /// layout leaves everything unchanged.
    /// </summary>
    public void UpdateLayoutScroll(List<CDCraftingDetailSlot> DisplayItems)
    {
        if (CraftingSelectLayout != null && DisplayItems != null)
        {
            ItemDatas.Clear();
            List<RsUILayoutItem.DrawData> DisplayDatas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++) {
                DisplayDatas.Add(
                    new RsUILayoutCraftingDetailSlot.ItemSlotData(DisplayItems[i],OnCraftingSlotDragging)
                );
            }

            ItemDatas = CraftingSelectLayout.AutoSettingLayout(true, DisplayDatas.Count, DisplayDatas);
        }
    }

    /// <summary>
    /// Arguments of the last SetCraftingDetail call, kept so OnHideAfter can reopen with them and
    /// so dragging, upgrading and camera moves use the current object.
    /// </summary>
    ZenteDex.GameData.Ref_CraftType currentCraftingType;
    int currentCraftingObjectItemId;
    CDFieldObject currentCraftingObject = null;

    public CDFieldObject CurrentCraftingObject {
        get{ return currentCraftingObject; }
    }

    /// <summary>
    /// Toggles on the slot with CraftId, and toggles off the first other slot whose first
    /// GetItemIdArray entry equals the previously checked slot's. Example: A (craft 1, item 500) is
    /// checked and B is (craft 2, item 600); SetSelectSlot(2) untoggles A, because 500 matches its
    /// own id, then toggles B on. If CraftId is not found, CheckedSlotData ends as null.
    /// </summary>
    public void SetSelectSlot(int CraftId)
    {
        RsUILayoutCraftingDetailSlot.ItemSlotData NewCheckedSlotData = null;

        foreach (RsUILayoutItem LayoutItem in ItemDatas) {
            
            // Stops once the new slot is found and the old one has been untoggled, or when there
            // was no old one.
            if (NewCheckedSlotData != null && CheckedSlotData == null)
                break;

            RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = LayoutItem.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;

            if (ItemData != null) 
            {
                if (ItemData.CraftingData.CraftId == CraftId) {

                    ItemData.Item.IsToggle = true;
                    CheckedLayoutItem = LayoutItem;
                    NewCheckedSlotData = ItemData;
                }

				if ( CheckedSlotData != null && ItemData != NewCheckedSlotData
					&& ItemData.CraftingData.GetItemIdArray[0] == CheckedSlotData.CraftingData.GetItemIdArray[0] ) 
                {
                    ItemData.Item.IsToggle = false;
                    CheckedSlotData = null;
                }
            }
        }

        CheckedSlotData = NewCheckedSlotData;

        // Only the slot data was changed above; each drawn slot then refreshes itself through
        // SetToggleSelf.
        var DrawItems = CraftingSelectLayout.FindDrawItems<RsUILayoutCraftingDetailSlot>();
        foreach (RsUILayoutCraftingDetailSlot Drawitem in DrawItems)
        {
            Drawitem.SetToggleSelf();
        }
    }

    /// <summary>
    /// Untoggles the first slot that shares the checked slot's first item id, clears the selection
    /// and refreshes the drawn slots; does nothing when no slot is checked.
    /// </summary>
    public void OffCurrentSlot()
    {
        if (CheckedSlotData != null)
        {
            foreach (RsUILayoutItem LayoutItem in ItemDatas)
            {
                RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = LayoutItem.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;

                if (ItemData != null && ItemData.CraftingData.GetItemIdArray[0] == CheckedSlotData.CraftingData.GetItemIdArray[0])
                {
                    ItemData.Item.IsToggle = false;
                    CheckedSlotData = null;
                    CheckedLayoutItem = null;
                    break;
                }
            }

            var DrawItems = CraftingSelectLayout.FindDrawItems<RsUILayoutCraftingDetailSlot>();
            foreach (RsUILayoutCraftingDetailSlot Drawitem in DrawItems)
            {
                Drawitem.SetToggleSelf();
            }
        }
    }

    /// <summary>
    /// Only stores the id; the selection happens in OnShowActionFinish.
    /// </summary>
    public void FocusSlotByItemId(int CraftId)
    {
        FocusCraftId = CraftId;
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // The guard keeps the list from being filled twice if awake runs again.
        if (CraftModeList.Count == 0) {
            CraftModeList.Add(eRsUIMode.Craft_Select);
            CraftModeList.Add(eRsUIMode.Craft_Ready);
            CraftModeList.Add(eRsUIMode.Craft_Result);
            CraftModeList.Add(eRsUIMode.Craft_Loading);
            CraftModeList.Add(eRsUIMode.Upgrade_Ready);
            CraftModeList.Add(eRsUIMode.Upgrade_Result);
        }
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();                
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Set when SetCraftingDetail begins the mode: pan the camera onto the crafting object and
        // hide the room characters and friend avatars, which OnHideAfter shows again.
        if ( IsMoveAterEnd ) {
            MoveToObject();
            RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;

            if (RsFriendAvatarManager.GET != null) {
                RsFriendAvatarManager.GET.SetActiveAll(false);
            }

            // Cleared here so a plain hide does not reopen the window in OnHideAfter.
            IsMoveAterEnd = false;
        }
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        // Applies a pending FocusSlotByItemId after the show animation: select the slot, center
        // the view on it, and click it when IsNotOpenByGetItem is set; both values are then reset.
        if (FocusCraftId != 0) {
            SetSelectSlot(FocusCraftId);
            
            if (CraftingSelectLayout != null) {
                CraftingSelectLayout.FocusLayoutRect(CheckedLayoutItem, eRsLayoutAlign.Center);
            }
            
            if (IsNotOpenByGetItem)
            {
                DrawItemClickByGetItem(FocusCraftId);
            }

            FocusCraftId = 0;
            IsNotOpenByGetItem = false;
        }
        // Runs on every show, but acts only when FocusIndicatorSlotByCraftId has stored an id.
        CheckFocusIndicator();
    }
    int FocusIndicatorCraftID = 0;
    eRsIndicatorOption FocusIndicatorOption;

    /// <summary>
    /// Puts the stored indicator option on the slot data with the stored craft id, sets 0 on every
    /// other slot and redraws the indicators. It then scrolls to the first match, centered when one
    /// slot matches and left-aligned when several do. The stored id and option are reset, so each
    /// request is used once.
    /// </summary>
    public void CheckFocusIndicator(TIndicatorOption tutoOption = null)
    {
        if (FocusIndicatorCraftID > 0) {
            List<RsUILayoutItem> madeSlotList = new List<RsUILayoutItem>();

            foreach (RsUILayoutItem LayoutItem in CraftingSelectLayout.GetLayoutItems()) {

                RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = LayoutItem.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;

                if (ItemData != null) {
                    if (ItemData.CraftingData.CraftId == FocusIndicatorCraftID) {
                        ItemData.IndicatorOption = FocusIndicatorOption;
                        madeSlotList.Add(LayoutItem);
                    } else {
                        ItemData.IndicatorOption = 0;
                    }
                }
            }

            foreach (RsUILayoutItem LayoutItem in CraftingSelectLayout.GetLayoutItems()) {
                RsUILayoutCraftingDetailSlot DrawItem = LayoutItem.GetDrawItem<RsUILayoutCraftingDetailSlot>();
                if (DrawItem != null) {
                    DrawItem.UpdateIndicator(tutoOption);
                }
            }

            if (madeSlotList.Count > 0) {
                CraftingSelectLayout.FocusLayoutRect(madeSlotList[0], (madeSlotList.Count == 1) ? eRsLayoutAlign.Center : eRsLayoutAlign.Left);
            }
            FocusIndicatorCraftID = 0;
            FocusIndicatorOption = 0;
        }
    }

    /// <summary>
    /// Returns the icon sprite of the first slot with focusId and marks its indicator as shown;
    /// returns null when no slot matches or the matching slot has no draw item.
    /// </summary>
    public UIWidget GetFocusWiget(int focusId)
    {
        foreach (RsUILayoutItem LayoutItem in CraftingSelectLayout.GetLayoutItems())
        {
            RsUILayoutCraftingDetailSlot.ItemSlotData ItemData = LayoutItem.mDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;
            if (ItemData != null && ItemData.CraftingData.CraftId == focusId)
            {
                var DrawItem = LayoutItem.GetDrawItem<RsUILayoutCraftingDetailSlot>();
                if (DrawItem == null)
                    return null;
                DrawItem.isShowIndicator = true;
                return DrawItem.m_ItemIconSprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Clicks every drawn slot whose data has CraftId, as if it were touched; slots without a draw
    /// item are not reached.
    /// </summary>
    public void DrawItemClickByGetItem(int CraftId)
    {
        var DrawItem = CraftingSelectLayout.FindDrawItems<RsUILayoutCraftingDetailSlot>();
        foreach (RsUILayoutCraftingDetailSlot item in DrawItem) {
            
            RsUILayoutCraftingDetailSlot.ItemSlotData slotData = item.OwnerDrawData as RsUILayoutCraftingDetailSlot.ItemSlotData;
            if (slotData != null && slotData.CraftingData.CraftId == CraftId) {
                item.OnDrawItemClick();
            }
        }

    }

    /// <summary>
    /// Stores the arguments, then either restarts an open window or opens a closed one. When the
    /// window is shown, the mode is ended with IsMoveAterEnd set, and OnHideAfter calls this method
    /// again with the stored values and default flags.
    /// </summary>
    public void SetCraftingDetail(Ref_CraftType CraftingType, int CraftingObjectItemId, CDFieldObject CraftingObject = null, bool OnlyUpdate = false, bool OnlyFocus = false)
    {
        IsMoveAterEnd = false;
        currentCraftingType = CraftingType;
        currentCraftingObjectItemId = CraftingObjectItemId;
        currentCraftingObject = CraftingObject;

        if (IsShowWindow) {
            
            IsMoveAterEnd = true;
            RsUIMode.End(eRsUIMode.Craft_Select, RsUIMode.eOption.useWindowTask);
        } else {
            // Closed path: bind the context, refill the list, show it unfiltered and untoggle
            // every toggle in it before the mode begins.
            SetContext(CDCraftingDetail.Get);
            CDCraftingDetail.Get.UpdateCraftingDetailList(CraftingType, CraftingObjectItemId);
            ShowAllCraftingList();

            UIToggle[] toggleAry = CraftingSelectLayout.GetComponentsInChildren<UIToggle>();
            foreach (var toggle in toggleAry) {
                toggle.value = false;
            }

            // OnlyUpdate refreshes the data without beginning Craft_Select; OnlyFocus still sets
            // IsMoveAterEnd, so the next OnShowAfter moves the camera.
            if (!OnlyUpdate) {
                RsUIMode.Begin(eRsUIMode.Craft_Select, RsUIMode.eOption.useWindowTask);
                IsMoveAterEnd = true;
            }

            if (OnlyFocus) {
                IsMoveAterEnd = true;
            }
        }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Stops corner focus; the camera rolls back and crafting mode ends only when the current
        // mode is not one of the crafting modes.
        if (CameraCtrl.instance != null) {
            CameraCtrl.instance.isStartFocusConer = false;

            if (! CraftModeList.Contains(RsUIMode.Current)) {
                CameraCtrl.instance.RollBackCamera_Carft();
                isCraftingMode = false;
            }
        }
        
        if (IsMoveAterEnd)
		{
            SetCraftingDetail(currentCraftingType, currentCraftingObjectItemId, currentCraftingObject);
        } 
        else 
        {
            // Leaving crafting: when neither Craft_Select nor Craft_Ready is reported, clear the
            // making window's targets and show the room characters and friend avatars again.
            if (!RsUtil.IsExistModeNow(eRsUIMode.Craft_Select, eRsUIMode.Craft_Ready)) {
	            RsUIMode.WindowCraftingMake.OrignTargetCrafting = null;
				RsUIMode.WindowCraftingMake.CurrentTargetCrafting = null;
                RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
                if (RsFriendAvatarManager.GET != null) {
                    RsFriendAvatarManager.GET.SetActiveAll(true);
                }
            }
        }
    }

    public RsObjectHandler m_ObjectHandler;

    public bool isCraftingMode = false;
    [HideInInspector]
    public bool IsMoveAterEnd = false;
    public bool IsNotOpenByGetItem = false;

    /// <summary>
    /// Builds a camera target: basePanel's corners, taken relative to the handler widget's center,
    /// are scaled by object size over widget size and moved onto the object's center, so the
    /// widget's area lines up with the object.
    /// </summary>
    public void MoveToObject() {
        var windowWidget = m_ObjectHandler.GetComponent<UIWidget>();
        var windowCoorners = windowWidget.worldCorners;
        // Corners 0 and 2 are opposite corners, so they give the widget's width and height.
        Vector2 windowMinPos = new Vector2(windowCoorners[0].x, windowCoorners[2].y);
        Vector2 windowMaxPos = new Vector2(windowCoorners[2].x, windowCoorners[0].y);
        float windowWidth = Math.Abs(windowMinPos.x - windowMaxPos.x);
        float windowHeight = Math.Abs(windowMinPos.y - windowMaxPos.y);

        if (m_ObjectHandler != null) {
            var placementObject = ObjectManager.instance.GetFurnitureByClientKey(currentCraftingObject.FieldObject_ClientKey);

            if (placementObject != null) {

                RsNGUIDrawRectInfo info = placementObject.GetNGUIDrawRectInfo(m_ObjectHandler.TargetNGUIRectKind);

                float objectWidth = Math.Abs(info.minPos.x - info.maxPos.x);
                float objectHeight = Math.Abs(info.minPos.y - info.maxPos.y);

                // Example: an object 2 by 1 in a 4 by 4 widget gives 0.5 and 0.25; a panel corner
                // at 8, 4 from the widget center becomes 4, 1, and then 104, 51 for an object
                // centered at 100, 50.
                float widthPower = objectWidth / windowWidth;
                float heightPower = objectHeight / windowHeight;

                Vector3 CornerCenterPos = (info.minPos + info.maxPos) / 2;
                Vector3 objectPos = new Vector3(placementObject.gameObject.transform.position.x, placementObject.gameObject.transform.position.y, placementObject.gameObject.transform.position.z);
                // The rect center is in the object's local space, so it is moved into world space
                // before use.
                CornerCenterPos = placementObject.gameObject.transform.localToWorldMatrix.MultiplyPoint(CornerCenterPos);

                Vector3[] originCorners = basePanel.worldCorners;
                Vector3[] newCorners = new Vector3[originCorners.Length];
                Vector3 CornerCenterPos2 = (windowCoorners[0] + windowCoorners[1] + windowCoorners[2] + windowCoorners[3]) / 4;
                for (int i = 0; i < originCorners.Length; i++) {
                    newCorners[i] = originCorners[i] - CornerCenterPos2;
                    newCorners[i].x *= widthPower;
                    newCorners[i].y *= heightPower;
                    newCorners[i].z = placementObject.gameObject.transform.position.z;
                    newCorners[i].x += CornerCenterPos.x;
                    newCorners[i].y += CornerCenterPos.y;
                }

                CameraCtrl.instance.FocusMoveByCorners(placementObject.gameObject, newCorners);
            }
        }
    }

    /// <summary>
    /// Only stores the request; CheckFocusIndicator applies it.
    /// </summary>
    public void FocusIndicatorSlotByCraftId(int CraftID, eRsIndicatorOption option)
    {
        FocusIndicatorCraftID = CraftID;
        FocusIndicatorOption = option;
    }

    /// <summary>
    /// The window subscribes only while enabled, and OnDisable removes the handler, so a disabled
    /// window does not react to ESC.
    /// </summary>
    protected void OnEnable()
    {
        RsInputManager.OnInputEvent += OnInputEvent;
    }

    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
    }
    
    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        switch (inputEvent) {
            case eRsInputEvent.ESC:
                OnButton_Close();
                break;
        }
    }

    /// <summary>
    /// Shared by ESC and the close button; does nothing while the making window is shown.
    /// </summary>
    public void OnButton_Close()
    {
        if ( ! RsUIMode.WindowCraftingMake.IsShowWindow)
            RsUIMode.End(eRsUIMode.Craft_Select, RsUIMode.eOption.useWindowTask);
    }

    /// <summary>
    /// Closes the making window first, then opens the upgrade UI for the current object.
    /// </summary>
    public void OnButton_Upgrade()
    {
        if (RsUIMode.WindowCraftingMake.IsShowWindow) {
            CloseWindow(RsUIMode.WindowCraftingMake);
        }
        RsUIMode.WindowItemUpgrade.OpenItemUpgradeUI(currentCraftingObject);
    }

    public void OnButton_UpgradeMax()
    {
        RsString.MsgBox(Ref_MessageBox.ItemUpgrade_Max);
    }

    /// <summary>
    /// Shows the open conditions for the next grade (current grade plus 1) of the current object's
    /// item group; a result of -1 from GetNextGradeItemID means there is no such grade and logs an
    /// error.
    /// </summary>
    public void OnButton_UpgradeCondition()
    {
        if (currentCraftingObject != null && m_UpgradeConditionTransform != null) {
            var nextItemID = RsNetGameData.Get.GetNextGradeItemID(currentCraftingObject.ItemData.ItemGroupId, currentCraftingObject.ItemData.Grade + 1);
            if (nextItemID == -1) {
                RsDebug.LogError(eRsDebug.UI, "RsUIWindowCraftingDetail.OnButton_UpgradeCondition() ItemGroupID:{0} Is not Contain.", currentCraftingObject.ItemData.ItemGroupId);
                return; 
            }

            DBC_ItemData ItemData = DBC_ItemData.GetData(nextItemID, false);

            if (ItemData != null) {
                CDUIOpenConditionRoot OpenCondition = new CDUIOpenConditionRoot();
                // Fills a new condition root from the item's open ids and values, then shows it at
                // the condition anchor's position.
                ContextUtills.IsCheckOpenCondition(ItemData.OpenDataIdArray, ItemData.OpenValueArray, OpenCondition);
                RsUIMode.WindowOpenCondition.SetOpenCondition(m_UpgradeConditionTransform.position, OpenCondition, Ref_OpenTooltipType.UPGRADECONDITION);
            }
        }
    }

    public void UpdateCraftingDetailList()
    {
        CDCraftingDetail.Get.UpdateCraftingDetailList();
        ShowAllCraftingList();
    }

    /// <summary>
    /// Rebuilds the collection with the toggle value as the filter and redraws; ShowAllCraftingList
    /// resets the toggle to false and does the same without the filter.
    /// </summary>
    public void OnChanged_FilterCraftingList()
    {
        if (m_CraftingListToggle != null )
        {
            CDCraftingDetail.Get.UpdateCraftingDetailCollection(m_CraftingListToggle.value);
            this.UpdateLayoutScroll(CDCraftingDetail.Get.CraftingDetailSlotList);
        }
    }

    public void ShowAllCraftingList()
    {
        if (m_CraftingListToggle != null)
        {
            m_CraftingListToggle.value = false;
        }
        CDCraftingDetail.Get.UpdateCraftingDetailCollection(false);
        this.UpdateLayoutScroll(CDCraftingDetail.Get.CraftingDetailSlotList);
    }

    /// <summary>
    /// Updates the crafted slot's data, then rebuilds the whole scroll view from the list.
    /// </summary>
    public void UpdateByCrafting(CDCraftingDetailSlot currCraftingDetailInfo)
    {
        CDCraftingDetail.Get.UpdateSlotAfterCrafting(currCraftingDetailInfo);
        this.UpdateLayoutScroll(CDCraftingDetail.Get.CraftingDetailSlotList);
    }

    /// <summary>
    /// Drag callback for each slot: ray-casts at the mouse against floor furniture and flags the
    /// drag only when the hit object's action is Play_Crafting with the same craft type as this
    /// window.
    /// </summary>
    public void OnCraftingSlotDragging(RsUILayoutDrawItem drawItem, RsUILayoutCraftingDetailSlot.ItemSlotData slotData)
    {
        RsFieldDepthChecker depthCheckerFloat = RsFieldDepthChecker.ShotRayCastToDepthCheker(Input.mousePosition, eRsRayCastKind.Normal, new RsFieldDepthChecker.eLayerKind[]{
            RsFieldDepthChecker.eLayerKind.Furniture_Floor
        });

        if (depthCheckerFloat != null) {
            var objectChecker = depthCheckerFloat as RsPlacementObject;
            if (objectChecker != null) {
                var hitActionCtrl = objectChecker.GetComponentInChildren<RsFieldActionCtrl>();
                if (hitActionCtrl != null) {
                    if (hitActionCtrl.ActionType == RsFieldActionCtrl.eActionType.Play_Crafting) {
                        if (hitActionCtrl.CraftingType == currentCraftingType)
                            RsUILayoutCraftingDetailSlot.SetCurrentDragCrafting();
                    }
                }
            }
        }

    }

}
