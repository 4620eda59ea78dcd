/*
 * Draws one farming item slot and lets the player drag unlocked items out of the list. On spawn it
 * reads the owner's SlotData. An empty slot is hidden. Otherwise it shows the icon (dimmed when
 * locked), the lock mark, the price and an indicator driven by the IndicatorOption flags. Drag
 * moves are forwarded to a callback stored in SlotData. The static msDragSlot remembers which slot
 * is being dragged from drag start until that slot's release. Clicks open either the
 * open-condition window or the info and drag-guide windows, and only for the indicated slot while
 * a tutorial runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 농경 슬롯.
/// </summary>
public class RsUILayoutFarmingSlot : RsUILayoutDrawItem
{
    //============================================================================
    // slot data
    //============================================================================
    //==========================================================================
    public class SlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// Callback signature for drag moves; it receives the dragged draw item and this slot data
        /// so the receiver knows which farm entry is moving.
        /// </summary>
        public delegate void _OnFarmingSlotDragging(RsUILayoutDrawItem drawItem, SlotData slotData);

        //======================================================================
        public SlotData(ZenteDex.GameData.DBC_FarmData farmData, RsUILayoutFarmingSlot.SlotData._OnFarmingSlotDragging onDragMove)
        {
            OnFarmingSlotDragging = onDragMove;

            FarmData = farmData;
            // A slot is locked only when it has farm data and the open conditions fail. A null
            // farmData yields IsLock false and IsEmpty true, so an empty slot is never treated as
            // locked.
            IsLock = farmData != null && !ZenteDex.GameContext.ContextUtills.IsCheckOpenCondition(farmData.OpenDataIdArray, farmData.OpenValueArray, null);

            if( farmData == null )
                IsEmpty = true;
            else
                IsEmpty = false;
        }

        /// <summary>
        /// Bit flags tested with &amp;; DespawnByTargetInActive and DespawnByTouch make the option
        /// drop back to None after use.
        /// </summary>
        public eRsIndicatorOption    IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }

        // 농경.
        public ZenteDex.GameData.DBC_FarmData      FarmData
        {
            get;
            protected set;
        }

        // 빈 슬롯인가?
        public bool     IsEmpty
        {
            get;
            protected set;
        }

        // 잠긴 슬롯인가?
        public bool     IsLock
        {
            get;
            protected set;
        }

        public void OnDragDropMove(RsUILayoutDrawItem drawItem)
        {
            if (OnFarmingSlotDragging != null)
            {
                OnFarmingSlotDragging(drawItem, this);
            }
        }

        public void Clear()
        {
            OnFarmingSlotDragging = null;
        }
        


        //======================================================================
        // private members
        //======================================================================
        private _OnFarmingSlotDragging  OnFarmingSlotDragging;


        /// <summary>
        /// None by default, so a fresh slot shows no indicator until the option is set.
        /// </summary>
        private eRsIndicatorOption m_IndicatorOption = eRsIndicatorOption.None;
    }

    //============================================================================
    // inspector members
    //============================================================================
    //==========================================================================
    public UISprite m_ImageIcon;
    public UISprite m_ImageLock;
    public UISprite m_ImageCost;
    public UILabel  m_TextCost;
    /// <summary>
    /// True after this slot last spawned its indicator; OnClick checks it during the tutorial to
    /// let only the indicated slot respond.
    /// </summary>
    bool isShowIndicator = false;

    /// <summary>
    /// Scale applied to the dragged clone in OnDragDropClone.
    /// </summary>
    public Vector3  m_DragDropCloneLocalScale   = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Icon tint for locked slots: same colour at half alpha, versus fully opaque for unlocked
    /// ones.
    /// </summary>
    public Color    IconColor_LockOn            = new Color(1f, 1f, 1f, 0.5f);
    public Color    IconColor_LockOff           = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Objects switched off on the drag clone.
    /// </summary>
    public List<GameObject> DragDropInvisibleList = new List<GameObject>();

    //============================================================================
    // static members
    //============================================================================
    //==========================================================================
    public static RsUILayoutFarmingSlot msDragSlot = null;


    //============================================================================
    // member methods
    //============================================================================
    //==========================================================================
    private SlotData MySlotData
    {
        // Reads this item's own draw data, while OnSpawnedDrawItem reads the owner's.
        get{ return GetDrawData<SlotData>(); }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        SlotData slotData = owner.GetDrawData<SlotData>();

        if (slotData != null)
        {
            // Empty slots hide every widget and return early; FarmData is null here, so the code
            // below must not run for them.
            if (slotData.IsEmpty)
            {
                DespawnIndicator();

                RsUtil.SetActive(m_ImageIcon, false);
                RsUtil.SetActive(m_ImageLock, false);
                RsUtil.SetActive(m_ImageCost, false);
                RsUtil.SetActive(m_TextCost, false);
                return eRsLayoutSpawnResult.None;
            }

            // The indicator is spawned with whatever option the slot data holds, including None.
            SpawnIndicator(slotData.IndicatorOption);

            RsUtil.SetActive(m_ImageIcon, true);
            // The lock mark appears only for locked slots; the icon colour below switches between
            // the two inspector tints on the same flag.
            RsUtil.SetActive(m_ImageLock, slotData.IsLock);
            RsUtil.SetActive(m_ImageCost, true);
            RsUtil.SetActive(m_TextCost, true);

            RsUIAtlasManager.Get.SetSpriteInfo(m_ImageIcon, slotData.FarmData.AtlasType, slotData.FarmData.IconId);
            RsUtil.SetWidgetColor(m_ImageIcon, slotData.IsLock ? IconColor_LockOn : IconColor_LockOff);

            RsUIAtlasManager.Get.SetBuyPriceSpriteInfo(m_ImageCost, slotData.FarmData.BuyPriceType);
            RsUtil.SetLabelText(m_TextCost, slotData.FarmData.BuyPriceValue.ToString());
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (OwnerItem != null)
        {
            SlotData slotData = OwnerItem.GetDrawData<SlotData>();

            if (slotData != null)
            {
                // With the DespawnByTargetInActive bit set, the option is reset to None when the
                // slot despawns, so later spawns and UpdateIndicator calls see no indicator.
                // Without the bit the option survives recycling.
                if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTargetInActive) == eRsIndicatorOption.DespawnByTargetInActive)
                {
                    slotData.IndicatorOption = eRsIndicatorOption.None;
                }
            }
        }

        // The indicator is always removed on despawn, whatever the option was.
        DespawnIndicator();
    }

    private void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption tutoOption = null)
    {
        // With no indicator manager, nothing happens and isShowIndicator keeps its previous value.
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            isShowIndicator = true;
            if (tutoOption == null)
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ImageIcon, option);
            else
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ImageIcon, option, tutoOption);
        }
    }

    private void DespawnIndicator()
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            isShowIndicator = false;
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ImageIcon);
        }
    }

    /// <summary>
    /// Re-shows the indicator if the slot's option is not None, otherwise removes it. A
    /// DespawnByTouch option is one-shot. For example, with option DespawnByTouch, the first call
    /// spawns the indicator and sets the option to None. The next call then falls through to
    /// DespawnIndicator.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption tutoOption = null)
    {
        // Without an icon there is nothing to attach the indicator to, so the call does nothing.
        if( m_ImageIcon != null )
        {
            if (OwnerItem != null)
            {
                SlotData slotData = OwnerItem.GetDrawData<SlotData>();
                if (slotData != null && slotData.IndicatorOption != eRsIndicatorOption.None)
                {
                    SpawnIndicator(slotData.IndicatorOption, tutoOption);

                    if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                    {
                        slotData.IndicatorOption = eRsIndicatorOption.None;
                    }
                    return;
                }
            }

            DespawnIndicator();
        }
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
        
    }

    //============================================================================
    // RsUILayoutDrawItem
    //============================================================================
    //==========================================================================
    public override bool IsCanDragDrop()
    {
        // Only slots with data that are unlocked can be dragged; empty slots have IsLock false but
        // still return true if their data exists.
        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            if (slotData.IsLock == false)
                return true;
        }

        return false;
    }

    public override void OnDragDropStart()
    {
        // The static is set before the base drag start runs, so code reached from there already
        // sees this slot as the dragged one.
        msDragSlot = this;
        base.OnDragDropStart();

        RsDebug.LogWarning(eRsDebug.ByTorin, "RsUILayoutFarmingSlot.OnDragDropStart [ instID = {0} ]", gameObject.GetInstanceID());
    }

    public override void OnDragDropClone(GameObject original)
    {
        base.OnDragDropClone(original);

        RsDebug.LogWarning(eRsDebug.ByTorin, "RsUILayoutFarmingSlot.OnDragDropClone [ instID = {0} ]", gameObject.GetInstanceID());
        
        // Runs on the clone: resize it, then hide each listed object.
        transform.localScale = m_DragDropCloneLocalScale;

        foreach(var f in DragDropInvisibleList)
        {
            RsUtil.SetActive(f, false);
        }
    }

    public override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        SlotData slotData = MySlotData;

        if (slotData != null)
        {
            // Each drag move is passed to the slot data's callback, if one was supplied.
            slotData.OnDragDropMove(this);
        }
    }

    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        base.OnDragDropRelease(surface, cloneOnDrag);

        RsDebug.LogWarning(eRsDebug.ByTorin, "RsUILayoutFarmingSlot.OnDragDropRelease [ instID = {0} ]", gameObject.GetInstanceID());

        // Any open farming info window is closed when the drag is released.
        if (RsUIMode.WindowFarmingInfo.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowFarmingInfo);
        }

        // Clears the static only if it still points at this slot, so another slot's drag state is
        // not cleared.
        if (msDragSlot == this)
        {
            msDragSlot = null;
        }
    }

    public override void OnDragDropEnd()
    {
        base.OnDragDropEnd();

        RsDebug.LogWarning(eRsDebug.ByTorin, "RsUILayoutFarmingSlot.OnDragDropEnd [ instID = {0} ]", gameObject.GetInstanceID());
    }

    public override void OnDragDropEvent(eDragDropEvent evt)
    {
        // When the drag leaves the clip rect, this slot's children are reactivated and the info
        // window follows the slot with its top pivot.
        if (evt == eDragDropEvent.ClipRectOut)
        {
            RsDebug.LogWarning(eRsDebug.ByTorin, "RsUILayoutFarmingSlot.OnDragDropEvent [ instID = {0}, event = {1} ]", gameObject.GetInstanceID(), evt);
            RsUtil.SetActiveChilds(this.transform, true);

            SlotData myData = MySlotData;

            if (myData != null)
            {
                RsUIMode.WindowFarmingInfo.ShowFarmingInfo(myData.FarmData, this.transform, eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
            }
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        
        // During a tutorial, a click on a slot without an indicator is ignored; outside it every
        // click proceeds.
        if (Constants.IsStartTutorial)
        {
            if (isShowIndicator)
            {
                ItemClick();
            }
            else
            {
                return;
            }
        }
        else
        {
            ItemClick();
        }
    }

    private void ItemClick()
    {
        SlotData slotData = MySlotData;
        if (slotData != null)
        {
            // Locked slots show their open conditions at the slot position. Unlocked slots show
            // the info window, which is hidden by touch, and the drag guide from the slot towards
            // the UI camera position.
            if (slotData.IsLock)
            {
                RsUIMode.WindowFarmingOpenCondition.ShowFarmingOpenCondition(slotData.FarmData, transform.position);
            }
            else
            {
                RsUIMode.WindowFarmingInfo.ShowFarmingInfo(slotData.FarmData, this.transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Top);
                RsUIMode.WindowFarmingDragGuide.ShowFarmingDragGuide(slotData.FarmData, this.transform.position, RsCamera.UICamera.transform.position);
            }
        }
    }
}
