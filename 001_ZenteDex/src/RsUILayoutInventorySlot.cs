/*
 * Draws one inventory slot in a UI layout list and lets it be dragged out of the edit inventory
 * onto the room field or onto a room skin slot. Each slot gets an ItemSlotData built from a stack
 * item, a unique item or an empty marker. OnSpawnedDrawItem reads that data to fill the slot
 * visuals, the selection toggle, the equip badge, the indicator and, for some placeable items, a
 * 3D preview through the object handler. Clicks open item info or drive the dye window. A drag
 * runs OnDragDropStart, then OnDragDropMove and OnDragDropEvent while moving, and
 * OnDragDropRelease at the end; the static msDragSlot and the isDroped and dropedObject fields
 * carry drag state between these calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDInventoryStackItem))]
public class RsUILayoutInventorySlot : RsUILayoutDrawItem
{
	/// <summary>
	/// Slot being dragged right now, shared by every slot: set in OnDragDropStart and cleared in
	/// OnDragDropRelease only if it still points at the releasing slot.
	/// </summary>
	public static RsUILayoutInventorySlot msDragSlot = null;

	/// <summary>
	/// When null, spawning, despawning and indicator updates leave the slot visuals untouched.
	/// </summary>
	public RsUIBaseItemSlotInfo m_ItemSlotInfo = null;
	/// <summary>
	/// Shows the 3D preview of placeable items inside the slot; despawned for empty slots, for
	/// other item kinds and on despawn.
	/// </summary>
	public RsObjectHandler m_ObjectHandler = null;
    /// <summary>
    /// Selection highlight, set by ItemCheckSelect only while the dye main window is shown.
    /// </summary>
    public UIToggle m_Toggle = null;
    /// <summary>
    /// Objects hidden on the drag clone in OnDragDropClone.
    /// </summary>
    public List<GameObject> DragDropInvisibleList = new List<GameObject>();

	//------------------------------------------------------------------------
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		// 아이템
		private CDInventoryStackItem m_Item = null;
		/// <summary>
		/// The stack-item constructor sets only m_Item and the unique-item constructor sets only
		/// m_UniqItem; the empty-slot constructor leaves both null.
		/// </summary>
		private CDInventoryUniqItem m_UniqItem = null;
		// 아이템 데이터
		private DBC_ItemData m_ItemData = null;
		// 아이템 개수
		private int m_ItemCount = 0;
		// 비었는지 여부
		private bool m_IsEmpty = false;
		// 비교 후 선택
		private bool m_IsCheckSelect = false;
		// 인디케이터 옵션
		private eRsIndicatorOption m_IndicatorOption;

		/// <summary>
		/// Controls dragging: only Edit_Inven outside the tutorial enables IsDragDrop, and
		/// IsCanDragDrop refuses None.
		/// </summary>
		public InvenType invenType;

		// 기본 설정된 Event처리를 사용 할 지 여부
		private bool m_IsDefaultClickProcess = true;
		public delegate void _OnItemSlotDragging( RsUILayoutDrawItem drawItem, ItemSlotData slotData );
		/// <summary>
		/// Raised from OnDragDropMove with the moving slot and this data on each move step, when a
		/// handler is set.
		/// </summary>
		private _OnItemSlotDragging OnItemSlotDragging;

		/// <summary>
		/// The count and empty flag are value copies taken here, so later changes to the item only
		/// show once a new ItemSlotData is built; dragging is enabled only for Edit_Inven while the
		/// tutorial has not started.
		/// </summary>
		public ItemSlotData( CDInventoryStackItem item,InvenType type, bool defaultClick = true, eRsIndicatorOption option = 0)
		{
			m_Item = item;
			m_UniqItem = null;

			m_ItemData = item.ItemData;
			m_ItemCount = item.Item_Count;
			m_IsEmpty = item.IsEmpty;
			m_IsDefaultClickProcess = defaultClick;
			m_IndicatorOption = option;
			invenType = type;

			if (type == InvenType.Edit_Inven)
			{
				if (!Constants.IsStartTutorial) m_IsDragDrop = true;
				else  m_IsDragDrop = false;
			}
			else {
				m_IsDragDrop = false;
			}
		}

		/// <summary>
		/// Follows the same rules as the stack-item constructor, and also sets m_IsCheckSelect.
		/// </summary>
		public ItemSlotData( CDInventoryUniqItem item,InvenType type, bool defaultClick = true, eRsIndicatorOption option = 0)
		{
			m_Item = null;
			m_UniqItem = item;

			m_ItemData = item.ItemData;
			m_ItemCount = item.Item_Count;
			m_IsEmpty = item.IsEmpty;
			m_IsDefaultClickProcess = defaultClick;
			m_IsCheckSelect = true;
			m_IndicatorOption = option;
			invenType = type;

			if (invenType == InvenType.Edit_Inven)
			{
				if (!Constants.IsStartTutorial) m_IsDragDrop = true;
				else  m_IsDragDrop = false;
			}
			else {
				m_IsDragDrop = false;
			}
		}

		/// <summary>
		/// Placeholder slot: Item, UniqItem and ItemData all stay null.
		/// </summary>
		public ItemSlotData( bool IsEmpty,InvenType type, bool defaultClick = true, eRsIndicatorOption option = 0)
		{
			// 빈슬롯의 기본값
			m_IsEmpty = IsEmpty;
			m_IsDefaultClickProcess = defaultClick;
			m_IndicatorOption = option;
			invenType = type;

			if (invenType == InvenType.Edit_Inven)
			{
				if (!Constants.IsStartTutorial) m_IsDragDrop = true;
				else  m_IsDragDrop = false;
			}
			else {
				m_IsDragDrop = false;
			}
		}

		public CDInventoryStackItem Item { get { return m_Item; } }
		public CDInventoryUniqItem UniqItem { get { return m_UniqItem; } }
		public DBC_ItemData ItemData { get { return m_ItemData; } }
		public int ItemCount { get { return m_ItemCount; } }
		public bool IsEmpty { get { return m_IsEmpty; } }
		public bool IsDefaultClickProcess { get { return m_IsDefaultClickProcess; } }
		/// <summary>
		/// Has a setter so UpdateIndicator can clear a touch-dismissed indicator.
		/// </summary>
		public eRsIndicatorOption IndicatorOption { get { return m_IndicatorOption; } set { m_IndicatorOption = value; } }

		public void OnDragDropMove(RsUILayoutDrawItem drawItem)
		{
			if ( OnItemSlotDragging != null ) OnItemSlotDragging( drawItem, this );
		}

		//----------------------------------------------------------
		public bool IsDragDrop { get { return m_IsDragDrop; } }
		private bool m_IsDragDrop = false;

		/// <summary>
		/// Reset to false by IsCanDragDrop when a drag is allowed, and set to true on the clone in
		/// OnDragDropClone.
		/// </summary>
		public bool IsClone { get { return m_IsClone; } set { m_IsClone = value; } }
		private bool m_IsClone = false;
	}
	public delegate void _OnDrawItemClick(RsUILayoutItem item);

	/// <summary>
	/// Drop surfaces with these GameObject names are treated as room skin slots in
	/// OnDragDropRelease.
	/// </summary>
	List<string> skinSlotNames = new List<string>();
	public RsUILayoutInventorySlot() : base()
	{
		skinSlotNames.Add("Sprite_item_floor");
		skinSlotNames.Add("Sprite_item_wall");
		skinSlotNames.Add("btn_add_skin_floor");
		skinSlotNames.Add("btn_add_skin_wall");
	}

	/// <summary>
	/// Matches the exact ItemSlotData type, so derived data types are ignored. An empty slot clears
	/// its preview and visuals. A filled slot spawns the indicator, then fills itself from the
	/// stack item (selection by client key) or from the unique item (equip badge, selection by
	/// unique key). It always returns None.
	/// </summary>
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData slotData = owner.mDrawData as ItemSlotData;

			if (m_ItemSlotInfo != null)
			{
				if (slotData.IsEmpty)
				{
					if (m_ObjectHandler != null)
						m_ObjectHandler.DespawnObject();

					m_ItemSlotInfo.EmptySlot();
				}
				else
				{
					m_ItemSlotInfo.SpawnIndicator(slotData.IndicatorOption);
					// Marks the slot as highlighted; in the tutorial, OnDrawItemClick accepts
					// clicks only while this is true.
					isShowIndicator = true;

					if (slotData.Item != null)
					{
						m_ItemSlotInfo.SetItemSlot(slotData.ItemData, slotData.ItemCount);
						ItemCheckSelect(slotData.Item);
					}
					else
					{
                        ItemCheckEquip(slotData.UniqItem);
                        ItemCheckSelect(slotData.UniqItem);

                        // The badge is shown only when the dye main window is open and the
                        // player's character has the item equipped, because ItemCheckEquip returns
                        // false otherwise.
                        m_ItemSlotInfo.m_BadgeEquip.SetActive(ItemCheckEquip(slotData.UniqItem));
						m_ItemSlotInfo.SetItemSlot(slotData.UniqItem, RsUIDyeInven.UsedColorOption._1);
					}

					if (m_ObjectHandler != null)
					{
						// Only PLACEITEM items whose place type is wall tile or produce get a
						// preview; every other item despawns the preview object.
						if (slotData.ItemData.ItemType == Ref_ItemType.PLACEITEM)
						{
							if ((slotData.ItemData.PlaceType == Type_ItemPlaceType.WALLTILETYPE) || (slotData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
							{
								if (null == m_ItemSlotInfo.m_ItemOutlineBGSprite)
								{
									RsDebug.LogError(eRsDebug.UI, "RsUILayoutInventorySlot.OnSpawnedDrawItem() RsUISortingOrderSetting Sprite is Null");
								}

								// Uses the outline background widget as the sorting reference, so
								// the preview draws in order with the slot's sprites.
								RsUISortingOrderSetting SortingOrder = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();

								if( SortingOrder != null )
								{
									SortingOrder.m_Widget = m_ItemSlotInfo.m_ItemOutlineBGSprite;
								}

								// The preview is clipped first by the layout's parent rect and
								// then by the item background, and it is placed over that
								// background.
								m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
								m_ObjectHandler.ClippingRectSecond = m_ItemSlotInfo.m_ItemBGSprite;
								m_ObjectHandler.TransformRect = m_ItemSlotInfo.m_ItemBGSprite;
								m_ObjectHandler.SpawnFieldObjectInUI(slotData.ItemData.ItemId, 0, eNGUIRectKind.Small);
								m_ObjectHandler.ItemId_IndicatorCheck = slotData.ItemData.ItemId;

							}
							else
							{
								m_ObjectHandler.DespawnObject();
							}
						}
						else
						{
							m_ObjectHandler.DespawnObject();
						}
					}
				}
			}
		}

		return eRsLayoutSpawnResult.None;
	}

	/// <summary>
	/// Removes the preview and the indicator and clears isShowIndicator, which blocks tutorial
	/// clicks until the slot is highlighted again.
	/// </summary>
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		if (m_ObjectHandler != null)
			m_ObjectHandler.DespawnObject();

		if (m_ItemSlotInfo != null)
		{
			isShowIndicator = false;
			m_ItemSlotInfo.DespawnIndicator();
		}
	}

	public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
	{
		// Not Used!!

	}

	private bool isShowIndicator = false;
	/// <summary>
	/// Reads the current owner data again. Any option other than None spawns the indicator. If the
	/// option includes DespawnByTouch, it is reset to None, so the next call despawns it: with
	/// DespawnByTouch set, the first call shows the indicator and the second call hides it.
	/// </summary>
	public void UpdateIndicator()
	{
		if (m_ItemSlotInfo != null)
		{
			if (OwnerItem != null)
			{
				ItemSlotData slotData = OwnerItem.GetDrawData<ItemSlotData>();

				if (slotData != null && slotData.IndicatorOption != eRsIndicatorOption.None)
				{
                    m_ItemSlotInfo.SpawnIndicator(slotData.IndicatorOption);
                    isShowIndicator = true;

					// 인디케이터 옵션에 터치해서 내린다는 속성이 있을 경우 옵션 초기화처리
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
    /// During the tutorial, clicks are ignored while the tutorial locks the UI or while this slot
    /// has no indicator, so only the highlighted slot responds.
    /// </summary>
    public void OnDrawItemClick()
    {
		if (Constants.IsStartTutorial)
		{
			if (RsTutorialManager.GET.Lock_UI_Open)
				return;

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
	/// With the default click process, a non-empty stack item opens item info and a unique item is
	/// selected in the dye window if that window is open. Otherwise, only while the dye window is
	/// shown, a stack item becomes the dye item and its color tooltip opens at this slot's
	/// position.
	/// </summary>
	private void DrawItemClick()
    {
         
		if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData slotData = OwnerDrawData as ItemSlotData;

			if (slotData.IsDefaultClickProcess == true)
			{
				CDInventoryStackItem item = slotData.Item;

				if(item != null && !item.IsEmpty)
					RsUIMode.WindowItemInfo.ShowItemInfo(item);

                if(slotData.UniqItem != null)
                {
                    if (RsUIMode.WindowDyeMain.IsShowWindow == true)
                    {
                        RsUIMode.WindowDyeMain.SelectItem(slotData.UniqItem);
                    }
                }
            }
			else
			{
				// 일단...그냥 염색 관련은 여기다가 노출시켜버리자...
				if (RsUIMode.WindowDyeMain.IsShowWindow == true)
				{
                            
					CDInventoryStackItem item = slotData.Item;

					if(item != null)
					{
						RsUIMode.WindowDyeMain.SetDyeItem(item);
						RsUIMode.WindowTooltipDyeColor.ShowTooltipColor(item.ItemData, transform.position, transform, true);
					}
                }
            }
		}
	}

	/// <summary>
	/// Does nothing while the dye main window is closed, so the toggle keeps its last state; while
	/// it is open, the toggle is on only when the unique key matches the dye window's selected
	/// item.
	/// </summary>
	public void ItemCheckSelect(CDInventoryUniqItem UniqItem)
	{
		if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Dye_Main))
		{
			// 전체 염색 체크
			if (UniqItem.Item_UniqueKey == RsUIMode.WindowDyeMain.SelectItem_UniqueKey)
			{
				m_Toggle.Set(true);
			}
			else
			{
				m_Toggle.Set(false);
			}
		}
	}

	/// <summary>
	/// Same as the unique-item version, but compares the stack item's client key with the dye
	/// window's selected dye item.
	/// </summary>
	public void ItemCheckSelect(CDInventoryStackItem StackItem)
	{
		if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Dye_Main))
		{
			// 부분 염색 체크
			if (StackItem.Item_ClientKey == RsUIMode.WindowDyeMain.SelectDyeItem_ClientKey)
			{
				m_Toggle.Set(true);
			}
			else
			{
				m_Toggle.Set(false);
			}
		}
	}

    /// <summary>
    /// Returns false whenever the dye main window is closed, whatever the real equip state is.
    /// </summary>
    private bool ItemCheckEquip(CDInventoryUniqItem UniqItem)
	{
		if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Dye_Main))
		{
			if(RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(UniqItem))
				return true;
            else
                return false;

		}

        return false;
	}

	public ItemSlotData MySlotData {
		get { return GetDrawData<ItemSlotData>(); }
	}

	/// <summary>
	/// Refuses empty slots and slots whose inventory type is None; an allowed drag marks the data
	/// as not a clone.
	/// </summary>
	public override bool IsCanDragDrop ()
	{
		var slotData = MySlotData;

		if (slotData.IsEmpty)
			return false;

		if( slotData.invenType == InvenType.None )
			return false;

		slotData.IsClone = false;
		return true;
	}

	/// <summary>
	/// The clone gets m_DragDropCloneLocalScale, and the objects in DragDropInvisibleList are
	/// hidden on it.
	/// </summary>
	public override void OnDragDropClone (GameObject original)
	{
		base.OnDragDropClone (original);

		var slotData = MySlotData;
		if (slotData != null){
			slotData.IsClone = true;
		}

		// 상위 Scale을 같게 해준다.
		transform.localScale = m_DragDropCloneLocalScale;

		foreach (var invisibleItem in DragDropInvisibleList ) {
			RsUtil.SetActive (invisibleItem, false);
		}
	}

	/// <summary>
	/// Scale applied to the drag clone; the default (1,1,1) leaves its size unchanged.
	/// </summary>
	public Vector3 m_DragDropCloneLocalScale = new Vector3( 1f,1f,1f);

	public override void OnDragDropStart()
	{
		// Clearing isDroped first lets OnDragDropEvent handle one field drop for this drag.
		isDroped = false;
		msDragSlot = this;
		base.OnDragDropStart ();
	}

	/// <summary>
	/// Besides the data callback, this moves the attached field object by the same delta, but only
	/// for non-skin objects and only when the object is the one this drag created.
	/// </summary>
	public override void OnDragDropMove(Vector2 delta)
	{
		base.OnDragDropMove (delta);

		ItemSlotData slotData = MySlotData;
		if(slotData != null){
			slotData.OnDragDropMove (this);
		}

		// 움직여지는 드래그 오브젝트 전체 이동을 체크한다.
		// 첫 저작시 무기의 경우에는 스킨을 부착되어야 하므로 따로 예외처리.
		if( ObjectManager.instance.attachObject != null && ObjectManager.instance.attachObject.dbcItemData.PlaceType != Type_ItemPlaceType.SKINTYPE){
			if (ObjectManager.instance.attachObject != null) {
				if (dropedObject != null && dropedObject == ObjectManager.instance.attachObject.gameObject) {
					ObjectManager.instance.OnDrag (delta);
				}
			}
		}			
	}

	/// <summary>
	/// Closes any string tooltip. A drop on a surface named in skinSlotNames hands the slot data to
	/// the RsUIRoomSkinSlot above it; any other release clears the skin manager's temporary
	/// inventory item. It then clears the drag state.
	/// </summary>
	public override void OnDragDropRelease (GameObject surface, bool cloneOnDrag)
	{
		base.OnDragDropRelease (surface, cloneOnDrag);

		if (RsUIMode.WindowTooltipString.IsShowWindow)
			RsUIWindow.CloseWindow (RsUIMode.WindowTooltipString);

        if( surface != null && skinSlotNames.Contains(surface.gameObject.name) ) {
            RsUIRoomSkinSlot rsUIRoomSkinSlot = surface.gameObject.GetComponentInParent<RsUIRoomSkinSlot> ();
            rsUIRoomSkinSlot.SetSkinByDrag (MySlotData);
        }
        else {
            RsFieldSkinManager.instance.ClearTempInvenItem ();
        }
				
		if (msDragSlot == this)
			msDragSlot = null;

		if (dropedObject != null)
			dropedObject = null;
		isDroped = false;
	}

	/// <summary>
	/// Makes the field handling in OnDragDropEvent run at most once per drag, until release or the
	/// next start.
	/// </summary>
	bool isDroped = false;
	/// <summary>
	/// Client key of the stack item this slot last tried to drop onto the field.
	/// </summary>
	long dropedItemKey = 0;
	/// <summary>
	/// Field object spawned by this drag; OnDragDropMove moves the attached object only while it is
	/// this one.
	/// </summary>
	GameObject dropedObject = null;

    /// <summary>
    /// Acts only on the first ClipRectOut, when the drag leaves the list's clip rect. If an object
    /// is already attached, a valid spot commits it as a move through the room edit window, and an
    /// invalid spot shows a failure message. A stack item with nothing attached starts placement on
    /// the tile under the pointer, or for skin items goes to the skin manager.
    /// </summary>
    public override void OnDragDropEvent(eDragDropEvent evt)
	{
		if (isDroped == false && evt == eDragDropEvent.ClipRectOut) {
            // 드롭시 저작가능여부 확인

            // 저작 가능한 상황일경우
            if( ObjectManager.instance.attachObject != null ) {
				if (EditAreaCtrl.instance.isItemOnImpossible == false) {
                    // value 존재시 edit fieldObject or create으로 돌입
					if (ObjectManager.instance.attachObject.contextData != null) {
						long fieldObject_ClientKey = ObjectManager.instance.attachObject.contextData.FieldObject_ClientKey;

						ObjectManager.instance.SaveEditPosition (false);
						RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectMove (fieldObject_ClientKey, ObjectManager.instance.attachObject.contextData);
						ObjectManager.instance.ClearAttatchObject ();
					} else {
						RsDebug.LogError ("RsUILayoutInventorySlot.OnDragDropEvent [ attachObject.contextData is null ]");
					}
				}
				else
				{
					RsString.MsgBox (Ref_MessageBox.Room_Edit_Failed, null);
				}
			}

            // 드롭할 필드오브젝트가 없는 상황
            if ( ObjectManager.instance.attachObject == null && MySlotData != null && MySlotData.Item != null )
            {
                // 1. 인벤 <-> 필드오브젝트 여부 확인
                dropedItemKey = MySlotData.Item.Item_ClientKey;

                // 2. 원하는 타입인지 확인
                if( MySlotData.Item.ItemData.PlaceType != Type_ItemPlaceType.SKINTYPE )
				{
                    // 3. 가구화면관련이면서, 필드오브젝트
                    TileCoord targetTileCoord = RsFieldTileMgr.Get.GetTileCoordByScreenPos(Input.mousePosition);

                    // Placement counts as started only if the edit window accepts it and an object
                    // is now attached; the object is then grabbed at once with a mouse-down so it
                    // follows the drag.
                    if (RsUIMode.WindowRoomBottomEdit.OnEdit_InvenToFieldObjectStart(MySlotData.Item.Item_ClientKey, targetTileCoord) && ObjectManager.instance.attachObject != null) {
                        dropedObject = ObjectManager.instance.attachObject.gameObject;
                        ObjectManager.instance.OnMouseDown ();

                        // 튜토리얼 모드용
                        if (Constants.IsStartTutorial) {
                            RsTutorialManager.GET.Drop_TargetId = ObjectManager.instance.attachObject.dbcItemData.ItemId;
                        }

                        // Hides every child of this slot so the slot looks emptied while its item
                        // is dragged on the field.
                        for (int IndexSlot = 0; IndexSlot < transform.childCount; IndexSlot++) {
                            if (transform.GetChild (IndexSlot) != null)
                                transform.GetChild (IndexSlot).gameObject.SetActive (false);
                        }
                    }
                }
                else if( MySlotData.Item.ItemData.PlaceType == Type_ItemPlaceType.SKINTYPE )
				{
                    // 4. 스킨관련이면서, 필드스킨
                    RsFieldSkinManager.instance.OnEdit_InvenToSkinSlot(MySlotData.Item.Item_ClientKey);
                }

                // 5. 인벤 <-> 필드오브젝트 완료
                isDroped = true;
			}
		}
	}

}
