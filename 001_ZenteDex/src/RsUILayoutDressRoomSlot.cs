/*
 * Draws one dress room inventory slot from an ItemSlotData that wraps either an inventory item or
 * an empty marker. A tap shows the item's info, and a drag onto another surface equips it. Spawn
 * and despawn show or clear the item and its indicator through m_ItemSlotInfo, tracking
 * isShowIndicator for the tutorial tap check. The slot data records at construction whether the
 * current character matches one of the item's required body types. Release and clip-out use that
 * flag to refuse the drop with a message listing the allowed parts. The static msDragSlot marks
 * the slot being dragged.
 */
using System;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;
using ZenteDex.Network;

public class RsUILayoutDressRoomSlot : RsUILayoutDrawItem
{
    public RsUIBaseItemSlotInfo m_ItemSlotInfo;
    public UISprite m_EmptySprite;

    /// <summary>
    /// Set when an indicator is spawned and cleared when it is despawned. During the tutorial, taps
    /// go through only while it is true.
    /// </summary>
    private bool isShowIndicator = false;
    /// <summary>
    /// 캐릭터 프리뷰에서 DragDrop 되었을때 Scale 값
    /// </summary>
    public Vector3 m_DragDropCloneLocalScale = new Vector3(1, 1, 1);

    static public RsUILayoutDressRoomSlot msDragSlot = null;

    /// <summary>
    /// An empty slot shows m_EmptySprite and clears the info block. A filled slot spawns its
    /// indicator and sets isShowIndicator to true whatever the option is, then draws the item with
    /// its count.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData item = owner.mDrawData as ItemSlotData;
            if (m_ItemSlotInfo != null)
            {
                if (item.IsEmpty)
                {
                    RsUtil.SetActive(m_EmptySprite, true);
                    m_ItemSlotInfo.EmptySlot();
                }
                else
                {
                    m_ItemSlotInfo.SpawnIndicator(item.IndicatorOption);
                    isShowIndicator = true;
                    RsUtil.SetActive(m_EmptySprite, false);
                    m_ItemSlotInfo.SetItemSlot(item.Item, item.ItemCount);
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    /// <summary>
    /// Only the indicator is cleared here; the drawn item stays until the next spawn.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ItemSlotInfo != null)
        {
            isShowIndicator = false;
            m_ItemSlotInfo.DespawnIndicator();
        }
    }

    /// <summary>
    /// A non-zero option spawns the indicator; the DespawnByTouch bit then resets the option to
    /// None, so the following call despawns it. A zero option or a missing owner despawns it.
    /// </summary>
    public void UpdateIndicator()
    {
        if (m_ItemSlotInfo != null)
        {
            if (OwnerItem != null)
            {
                ItemSlotData slotData = OwnerItem.GetDrawData<ItemSlotData>() as ItemSlotData;
                if (slotData != null && slotData.IndicatorOption != 0)
                {
                    m_ItemSlotInfo.SpawnIndicator(slotData.IndicatorOption);
                    isShowIndicator = true;

                    // Despawn By Touch
                    if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                    {
                        slotData.IndicatorOption = eRsIndicatorOption.None;
                    }
                }
                else
                {
                    isShowIndicator = false;
                    m_ItemSlotInfo.DespawnIndicator();
                }
            }
            else
            {
                isShowIndicator = false;
                m_ItemSlotInfo.DespawnIndicator();
            }
        }
    }
    
    /// <summary>
    /// During the tutorial, taps are ignored while the tutorial locks UI opening or while no
    /// indicator is shown.
    /// </summary>
    public void OnDrawItemClick()
    {
        //2015.10.14 튜토리얼 OPEN 및 Indicator 체크를 한다.
        if (Constants.IsStartTutorial)
        {
            if(RsTutorialManager.GET.Lock_UI_Open)
            {
                return;
            }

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
    /// Empty slots do nothing. Otherwise the item's state is reset to None before its info is
    /// shown, and any open string tooltip is closed.
    /// </summary>
    void DrawItemClick()
    {
        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = this.OwnerDrawData as ItemSlotData;
            if (slotData.IsEmpty) return;

            slotData.Item.ItemState = eItemState.None;

            RsUIMode.WindowDressRoom.ShowItemInfo(slotData.Item);

            if (RsUIMode.WindowTooltipString.IsShowWindow)
                RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
        }
    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        CDInventoryUniqItem m_Item;
        DBC_ItemData m_ItemData;
        int m_ItemCount;
        bool m_IsEmpty;
        bool m_IsDragDrop;
        bool m_IsClone;
        eRsIndicatorOption m_IndicatorOption;

        public ItemSlotData(bool IsEmpty)
        {
            m_IsEmpty = IsEmpty;
        }

        /// <summary>
        /// IsDragDrop becomes true when any entry of the item's ReqBodyTypeArray equals the current
        /// character's Char_ID as a Ref_CharData. With an empty array it stays false.
        /// </summary>
        public ItemSlotData(CDInventoryUniqItem item)
        {
            m_Item = item;
            m_ItemData = item.ItemData;
            m_ItemCount = item.Item_Count;
            m_IsEmpty = item.IsEmpty;
            m_IsClone = false;

            foreach (Ref_CharData charID in m_ItemData.ReqBodyTypeArray)
            {
                if (charID == (Ref_CharData)RsGlobalUserMgr.Get.MyData.Char.Char_ID)
                {
                    m_IsDragDrop = true;
                    break;
                }
            }
        }

        public CDInventoryUniqItem Item { get { return m_Item; } }
        public DBC_ItemData ItemData { get { return m_ItemData; } }
        public int ItemCount { get { return m_ItemCount; } }
        public bool IsEmpty { get { return m_IsEmpty; } }
        public bool IsDragDrop { get { return m_IsDragDrop; } }
        public bool IsClone { get { return m_IsClone; } set { m_IsClone = value; } }
        public eRsIndicatorOption IndicatorOption { get { return m_IndicatorOption; } set { m_IndicatorOption = value; } }
    }

    public delegate void _OnDrawItemClick(RsUILayoutItem item);

    /// <summary>
    /// DragDrop 관련 로직 구현
    /// </summary>
    public ItemSlotData MySlotData { get { return this.GetDrawData<ItemSlotData>(); } }
    /// <summary>
    /// Refuses missing or empty slot data. For a draggable slot it resets IsClone, so each new drag
    /// starts as not cloned.
    /// </summary>
    public override bool IsCanDragDrop()
    {
        ItemSlotData slotData = MySlotData;

        if (slotData == null) return false;
        if (slotData.IsEmpty) return false;

        slotData.IsClone = false;
        return true;
    }

    /// <summary>
    /// Marks the data as cloned, shows the item name tooltip at the clone, and applies
    /// m_DragDropCloneLocalScale.
    /// </summary>
    public override void OnDragDropClone(GameObject original)
    {
        base.OnDragDropClone(original);

        ItemSlotData slotData = MySlotData;

        if (slotData != null)
        {
            slotData.IsClone = true;
            RsUIMode.WindowTooltipString.ShowTooltip(slotData.ItemData.Name, base.transform.position, base.transform);
        }

        base.transform.localScale = m_DragDropCloneLocalScale;
    }

    public override void OnDragDropStart()
    {
        msDragSlot = this;
        base.OnDragDropStart();
    }

    /// <summary>
    /// The name tooltip is closed first. On a body type mismatch, the allowed part names are joined
    /// with commas (two parts give "A, B"), the failure message is shown, and the method returns
    /// with msDragSlot still set. Otherwise, a drop on a surface whose name lacks
    /// Dress_inven_LayoutItem equips the item and, during the tutorial, reports its id as the drop
    /// target. A null surface, or one whose name contains that text, equips nothing.
    /// </summary>
    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        base.OnDragDropRelease(surface, cloneOnDrag);

        if (RsUIMode.WindowTooltipString.IsShowWindow)
            RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);

        if (!MySlotData.IsDragDrop)
        {
            string componentString = string.Empty;

            for (int i = 0; i < MySlotData.ItemData.ReqBodyTypeArray.Length; i++)
            {
                DBC_CharPartData equippablePart = DBC_CharPartData.GetData((int)MySlotData.ItemData.ReqBodyTypeArray[i], true);
                if (i == 0)
                {
                    componentString = string.Format("{0}", equippablePart.Name);
                }
                else
                {
                    componentString += string.Format(", {0}", equippablePart.Name);
                }
            }
            RsString.MsgBox(Ref_MessageBox.SkinItem_Change_Failed_BodyType_NG, null, MySlotData.ItemData.Name, componentString);

            return;
        }

        if (null != surface && !surface.gameObject.name.Contains("Dress_inven_LayoutItem"))
        {
            RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item);
            RsDebug.Log(eRsDebug.ByTed, "Droped Item(DressRoom) : " + MySlotData.Item.Item_ID);
            if (Constants.IsStartTutorial)
            {
                RsTutorialManager.GET.Drop_TargetId = MySlotData.Item.Item_ID;
            }
        }

        if (msDragSlot == this)
            msDragSlot = null;
    }

    /// <summary>
    /// On ClipRectOut, the children are shown again in icon-only form. For an item the character
    /// cannot wear, the same body type message as on release is shown and the drag stops.
    /// </summary>
    public override void OnDragDropEvent(eDragDropEvent evt)
    {

        if (evt == eDragDropEvent.ClipRectOut)
        {
            RsUtil.SetActiveChilds(transform, true);
            m_ItemSlotInfo.OnlyIconShow();

            RsUIDragDropItem dragItem = GetComponent<RsUIDragDropItem>();
            RsUILayoutDressRoomSlot dragDrop = (RsUILayoutDressRoomSlot)dragItem.LayoutDrawItem;

            if (!dragDrop.MySlotData.IsDragDrop)
            {
                if (!dragDrop.MySlotData.IsDragDrop)
                {
                    string componentString = string.Empty;

                    for (int i = 0; i < dragDrop.MySlotData.ItemData.ReqBodyTypeArray.Length; i++)
                    {
                        DBC_CharPartData equippablePart = DBC_CharPartData.GetData((int)dragDrop.MySlotData.ItemData.ReqBodyTypeArray[i], true);
                        if (i == 0)
                        {
                            componentString = string.Format("{0}", equippablePart.Name);
                        }
                        else
                        {
                            componentString += string.Format(", {0}", equippablePart.Name);
                        }
                    }
                    RsString.MsgBox(Ref_MessageBox.SkinItem_Change_Failed_BodyType_NG, null, dragDrop.MySlotData.ItemData.Name, componentString);
                }
                if (dragItem != null)
                {
                    dragItem.StopDragging();
                }
            }
        }
    }

    /// <summary>
    /// Pressing shows the item name above the slot. Releasing closes the string tooltip unless the
    /// slot data is marked as a clone.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        ItemSlotData slotData = MySlotData;
        if (slotData != null && isPressed)
        {
            if (slotData.ItemData != null)
            {
                RsUIMode.WindowTooltipString.ShowTooltip(slotData.ItemData.Name, base.transform.position, base.transform, UIWidget.Pivot.Top);
            }
        }

        if (!isPressed
            && RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.ToolTip_String)
            && (slotData == null || !slotData.IsClone))
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
        }
    }

}
