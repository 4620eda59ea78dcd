/*
 * Runs the bottom panel of room edit mode. It lists placeable items from the edit-mode inventory
 * in a scroll view and turns a click on one into an item-info popup. It then moves items between
 * that edit inventory and the edit field by placing, storing and selling them, and mirrors each
 * move on the scene objects held by ObjectManager. Every change goes to the CDEditMode copies and
 * sets IsCanRevert, so a rollback can simply re-run InitRoomEditMode. Confirming packs the changed
 * sets, plus the skin lists of RsFieldSkinManager, into one request for the active network kind
 * and sends it from a queued coroutine. That coroutine's response handler updates the user data
 * and rebuilds the room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(ZenteDex.GameContext.CDEditMode))]
public class RsUIWindowRoomBottomEdit : RsUIWindow
{
    /// <summary>
    /// Its layout event is routed to OnLayoutEvent in OnAwakeUI. It is refilled by
    /// UpdateInventoryUI and UpdateInventoryUIOnlySkinItem, and SetScrollBySkinKind scrolls it.
    /// </summary>
    public RsUILayoutScrollView ItemLayoutScrollView;
    public RsUIButton Button_Confirm;

    /// <summary>
    /// Filled once in OnAwakeUI with every slot component under this object. Inactive children are
    /// included because true is passed.
    /// </summary>
    protected RsUILayoutInventorySlot[] mItemSlots;

    /// <summary>
    /// hideEditUI and showEditUI switch these groups off and on together, and null entries are
    /// skipped.
    /// </summary>
    public UnityEngine.GameObject[] UIGroups;
    public RsUITweenAnimPlayer BottomInven;

    /// <summary>
    /// Shown only when the last refresh produced no slot data. In that case the scroll layout is
    /// cleared instead of filled.
    /// </summary>
    public UnityEngine.GameObject Sprite_Empty;

	/// <summary>
	/// Slot data from the most recent refresh, one entry per displayed stack item. OnHideAfter
	/// resets it to null.
	/// </summary>
	protected RsUILayoutInventorySlot.ItemSlotData[] InventorySlotDatas;
    /// <summary>
    /// Layout items returned by the last non-empty refresh, and the list that SetScrollBySkinKind
    /// searches. An empty refresh does not reassign it, so it keeps the entries of the refresh
    /// before.
    /// </summary>
    private List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();

    /// <summary>
    /// Built by OnEdit_Complete_Client and read later by the _Room_Edit_Client coroutine. It must
    /// therefore be assigned before that task runs.
    /// </summary>
    private REQ_FIELD_EDIT RequestFieldEdit;
    /// <summary>
    /// Built by OnEdit_Complete_Valrinor and sent by the _Room_Edit_Valrinor coroutine.
    /// </summary>
    private ZenteDex.Network.FieldEditReq RequestFieldEdit_Valrinor;

	/// <summary>
	/// Taken from this same GameObject in OnAwakeUI. SetSubState forwards every state to it without
	/// a null check.
	/// </summary>
	private RsUISubState SubState;

    /// <summary>
    /// Client key of the inventory item being worked on, with 0 meaning none. InitRoomEditMode
    /// places this item, and the sell flow sells from it. Setting it through SetEditModeValue or a
    /// click zeroes the field-object key.
    /// </summary>
    public long FocusedItemClientKey { get; protected set; }
    /// <summary>
    /// Client key of the placed field object being worked on, with 0 meaning none.
    /// ShowContentsOfPopupSell tries this key before the item key, and clears it after every sale.
    /// </summary>
    public long FocusedFieldObjectClientKey { get; protected set; }

    /// <summary>
    /// Set by SetEditModeValue, read once by OnShowActionFinish, and reset to false there on the
    /// focus path. A later show then starts a plain edit session.
    /// </summary>
    private bool startWithFocusEdit = false;
    /// <summary>
    /// Place type of the last target that SetEditModeValue accepted. It is not updated when that
    /// method returns early.
    /// </summary>
    private Type_ItemPlaceType currentObjectType;

    /// <summary>
    /// Mirror of the state last given to SubState. SetSubState compares against it to decide
    /// whether skin edit mode must be ended first.
    /// </summary>
    public eRsUISubState currentSubstate;

    /// <summary>
    /// Holds the key that Call_Room_Popup_Sell was given. That key is the client key it looks up in
    /// the edit field.
    /// </summary>
    protected long Room_Popup_Sell_FieldObject_UniqueKey;
    protected int Room_Popup_Sell_ItemID;
    /// <summary>
    /// Starts as SELL_ROOM and is recomputed by each Call_Room_Popup_Sell. The farm confirmation
    /// callback reads it together with the stored item ID.
    /// </summary>
    protected SELL_TYPE Room_Popup_Sell_Type = SELL_TYPE.SELL_ROOM;

    /// <summary>
    /// Records which inventory item or placed object should get focus, and its place type. If both
    /// arguments are given, the inventory item wins. Outside RoomEdit mode it only starts that
    /// mode, and OnShowActionFinish applies the focus later. Inside the mode, the focus is applied
    /// at once.
    /// </summary>
    public void SetEditModeValue(CDInventoryStackItem cdInvenItem, CDFieldObject cdFieldObject, bool withFocusEditState)
    {
        // Stored before any check, so the flag changes even when the method returns early below.
        startWithFocusEdit = withFocusEditState;

        Type_ItemPlaceType itemPlaceType = Type_ItemPlaceType.Max;
		
		if (cdInvenItem != null)
		{
			// An empty or zero-count stack cannot be placed. The method leaves both focus keys
			// untouched.
			if (cdInvenItem.IsEmpty || cdInvenItem.Item_Count <= 0)
			{
				return;
			}

			// Only items with a negative DecoPoint are checked against the user's computed deco
			// point. A negative result refuses the item with a message.
			if (cdInvenItem.Item_ID > 0 && cdInvenItem.ItemData.DecoPoint < 0)
			{
                if (RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(
                        cdInvenItem.Item_ID,
                        null,
                        null) < 0)
                {
					RsString.MsgBox(Ref_MessageBox.Item_Put_Deco_Failed);
					return;
				}
			}

			// The two focus keys are kept mutually exclusive: setting one zeroes the other.
			this.FocusedItemClientKey = cdInvenItem.Item_ClientKey;
			this.FocusedFieldObjectClientKey = 0;
            itemPlaceType = cdInvenItem.ItemData.PlaceType;
		}
        else if (cdFieldObject != null)
        {
            this.FocusedItemClientKey = 0;
			this.FocusedFieldObjectClientKey = cdFieldObject.FieldObject_ClientKey;
            itemPlaceType = cdFieldObject.ItemData.PlaceType;
        }
        else
        {
            // With neither an item nor an object there is nothing to focus on. Apart from the
            // flag, no state changes.
            return;
        }
        currentObjectType = itemPlaceType;
        // Starting the mode shows this window. OnShowActionFinish then reads startWithFocusEdit
        // and currentObjectType and performs the focus.
        if (RsUIMode.Current != eRsUIMode.RoomEdit)
        {
            // Wait Tweening Hide
            RsUIMode.Begin(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);
        }
        else
        {
            // Already in RoomEdit: a skin goes straight into a skin slot, and furniture switches
            // to FocusEdit. Any other place type does nothing here.
            if (itemPlaceType == Type_ItemPlaceType.SKINTYPE)
            {
                // set current zone skins slot
                SetCurrentSkinsInvenSlot();
            }
            else
            {
                if (itemPlaceType == Type_ItemPlaceType.GENERALTYPE || itemPlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    SetSubState(eRsUISubState.FocusEdit);
                }
            }
        }
    }

	/// <summary>
	/// Runs once when the window wakes. It wires the scroll view's layout callback, caches the slot
	/// and substate components, and binds the window to the CDEditMode context.
	/// </summary>
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		if (this.ItemLayoutScrollView != null)
		{
			this.ItemLayoutScrollView.onLayoutEvent = OnLayoutEvent ;
		}
		else
		{
			RsDebug.LogError(eRsDebug.Editor, "RsUIWindowRoomBottomEdit.ItemLayoutScrollView is null");
		}

        // Inactive slots are collected too, so slots hidden at wake time are still in the array.
        mItemSlots = this.gameObject.GetComponentsInChildren<RsUILayoutInventorySlot>(true);

		this.SubState = this.gameObject.GetComponent<RsUISubState>();

		this.SetContext(CDEditMode.Get);
	}

	/// <summary>
	/// Before the window shows, sets the user's post box to a not-new state and turns its object
	/// state on.
	/// </summary>
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		RsGlobalUserMgr.Get.MyData.PostBox.NewPostState(false);
		RsGlobalUserMgr.Get.MyData.PostBox.PostBoxObjectState(true);
	}

	/// <summary>
	/// Finishes showing the window. Without a pending focus it starts a plain edit session. A skin
	/// focus initialises the session but lists only skin items and places nothing. Furniture goes
	/// through InitRoomEditMode and then into FocusEdit if not already there. The skin manager is
	/// initialised with this GameObject in every case, after the room and inventory are set up.
	/// </summary>
	protected override void OnShowActionFinish()
	{
		base.OnShowAfter();		
        if (!startWithFocusEdit)
        {
            InitRoomEditMode();
        }
        else
        {
            if (currentObjectType == Type_ItemPlaceType.SKINTYPE)
            {
                ObjectManager.instance.EditModeStart();
                // The order matters. CDEditMode.Init runs before the inventory refresh because
                // that refresh reads EditInventory, and SettingRoom reads EditField.
                CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.FieldEdit, new Ref_ItemType[] { Ref_ItemType.PLACEITEM });
                
                UpdateInventoryUIOnlySkinItem(false, Type_ItemPlaceSkinType.Max);
                ObjectManager.instance.SettingRoom(CDEditMode.Get.EditField);
            }
            else if (currentObjectType == Type_ItemPlaceType.GENERALTYPE || currentObjectType == Type_ItemPlaceType.PRODUCETYPE)
            {
                // InitRoomEditMode returns true on every path, so FocusEdit is entered whenever
                // the state is not already FocusEdit.
                if (InitRoomEditMode() && currentSubstate != eRsUISubState.FocusEdit)
                {
                    SetSubState(eRsUISubState.FocusEdit);
                }
            }
            // Cleared here so that the next show, if SetEditModeValue is not called first, starts
            // without focus.
            startWithFocusEdit = false;
        }       
        // Runs after either branch, so the skin manager is set up against a room that SettingRoom
        // has already built.
        RsFieldSkinManager.instance.init(this.gameObject);
    }

	/// <summary>
	/// After hiding, clears both focus keys and the cached slot data, then ends the FieldEdit
	/// context. A new show therefore rebuilds everything through Init.
	/// </summary>
	protected override void OnHideAfter()
	{		
		base.OnHideAfter();
		// Without this, a later plain show would find an old FocusedItemClientKey and
		// InitRoomEditMode would place that item again.
		this.FocusedItemClientKey = 0;
		this.FocusedFieldObjectClientKey = 0;
		this.InventorySlotDatas = null;
		CDEditMode.Get.End(CDEditMode.eKind.FieldEdit);
	}

	/// <summary>
	/// Rebuilds the edit session from the user's live data. It starts ObjectManager's edit mode,
	/// initialises the FieldEdit context for place items, builds the room from EditField and
	/// refreshes the list without keeping the scroll position. It then places the focused item, if
	/// any. CallPopup_RollBack reuses it to discard edits. It returns true on every path.
	/// </summary>
	public bool InitRoomEditMode()
	{
		ObjectManager.instance.EditModeStart();

        CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.FieldEdit, new Ref_ItemType[] { Ref_ItemType.PLACEITEM });
		//1. 모드에 따라 Object 생성 또는 변경...
		ObjectManager.instance.SettingRoom(CDEditMode.Get.EditField);

		//3. Total Layout
		UpdateInventoryUI(false);
		
		//나중에 옮겨붙일 아이템이 있으면
		if (this.FocusedItemClientKey != 0)
		{
			// The item goes to the tile under the camera. If placement fails, ObjectManager's edit
			// mode is completed, so no half-started placement stays attached.
			if (!this.OnEdit_InvenToFieldObjectStart( this.FocusedItemClientKey ))
			{
				ObjectManager.instance.EditModeComplete();
			}
		}
		
		return true;
	}

	/// <summary>
	/// Rebuilds the bottom list from the edit inventory's FieldEdit display items. Each item
	/// becomes a slot of type Edit_Inven with no indicator. With saveScrollPos true, the scroll
	/// view is asked to keep its position. Placement, storing and selling pass true; session setup
	/// passes false.
	/// </summary>
	public void UpdateInventoryUI( bool saveScrollPos )
	{
		if (this.ItemLayoutScrollView != null)
		{
			CDInventoryStackItem[] itemInfos = CDEditMode.Get.EditInventory.GetDisplayStackItems(
                CDEditMode.eKind.FieldEdit);
			// The array always matches the item count. For example, 5 display items give 5 slot
			// entries, and 0 items take the empty branch.
			this.InventorySlotDatas = new RsUILayoutInventorySlot.ItemSlotData[itemInfos.Length];

            if (this.InventorySlotDatas.Length < 1)
            {
                Sprite_Empty.SetActive(true);
                ItemLayoutScrollView.ClearLayout();
            }
            else
            {
                Sprite_Empty.SetActive(false);
                for (int i = 0; i < this.InventorySlotDatas.Length; i++)
                {
                    this.InventorySlotDatas[i] = new RsUILayoutInventorySlot.ItemSlotData(
                            itemInfos[i],
                            InvenType.Edit_Inven,
                            false,
                            eRsIndicatorOption.None);
                }

                // The returned layout items are kept so that SetScrollBySkinKind can later find
                // the entry for a skin type.
                m_ItemDatas =
                    ItemLayoutScrollView.AutoSettingLayoutArray(
                        saveScrollPos,
                        this.InventorySlotDatas.Length,
                        this.InventorySlotDatas);
            }
		}
	}

	/// <summary>
	/// Skin-only counterpart of UpdateInventoryUI. Type and loadAllSkins are passed unchanged to
	/// GetDisplaySkinStackItems, and the empty-list handling is the same.
	/// </summary>
	public void UpdateInventoryUIOnlySkinItem(bool saveScrollPos = true, Type_ItemPlaceSkinType type = Type_ItemPlaceSkinType.Max, bool loadAllSkins = true)
	{
		if (this.ItemLayoutScrollView != null)
		{
			CDInventoryStackItem[] skinItemInfos = CDEditMode.Get.EditInventory.GetDisplaySkinStackItems(type, loadAllSkins);
			this.InventorySlotDatas = new RsUILayoutInventorySlot.ItemSlotData[skinItemInfos.Length];

			if (this.InventorySlotDatas.Length < 1)
			{
				Sprite_Empty.SetActive(true);
				ItemLayoutScrollView.ClearLayout();
			}
			else
			{
				Sprite_Empty.SetActive(false);
				for (int i = 0; i < this.InventorySlotDatas.Length; i++)
				{
					this.InventorySlotDatas[i] = new RsUILayoutInventorySlot.ItemSlotData(
							skinItemInfos[i],
							InvenType.Edit_Inven,
							false,
							eRsIndicatorOption.None);
				}

                m_ItemDatas = ItemLayoutScrollView.AutoSettingLayoutArray(
                    saveScrollPos,
                    this.InventorySlotDatas.Length,
                    this.InventorySlotDatas);
            }
		}
	}

    /// <summary>
    /// Centres the scroll view on the first non-empty slot whose item has the given PlaceSkinType.
    /// The scan is linear over the last layout items and stops at the first match. With no match or
    /// no items, the scroll position stays as it is.
    /// </summary>
    public void SetScrollBySkinKind(Type_ItemPlaceSkinType skinType)
    {
        if (m_ItemDatas.Count < 1)
            return;
        
        RsUILayoutItem imditem;
        int cnt = m_ItemDatas.Count;
        int i;
        for (i = 0; i < cnt; i++)
        {
            imditem = m_ItemDatas[i];
            // The cast expects each layout item's draw data to be the ItemSlotData that the
            // refresh methods passed to AutoSettingLayoutArray.
            RsUILayoutInventorySlot.ItemSlotData imd = ((RsUILayoutInventorySlot.ItemSlotData)imditem.mDrawData);
            // Empty slots are skipped before ItemData is read from them.
            if (imd.IsEmpty)
            {
                continue;
            }
            if (skinType == imd.ItemData.PlaceSkinType)
            {
                ItemLayoutScrollView.FocusLayoutRect(imditem, eRsLayoutAlign.Center);
                break;
            }
        }
    }

    /// <summary>
    /// Handles only ClickDrawItem; every other layout event is ignored. A click does nothing while
    /// the tutorial locks the UI, when there is no edit inventory, or when the clicked item has no
    /// slot data. A non-empty stack becomes the focused item and opens the item-info popup. Selling
    /// goes through Call_Inven_Popup_Sell, and placing goes through the skin manager for skins or
    /// OnEdit_InvenToFieldObjectStart for furniture.
    /// </summary>
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        if (layoutEvent == eRsLayoutEvent.ClickDrawItem)
        {
			if (Constants.IsStartTutorial && RsTutorialManager.GET.Lock_UI_Open)
			{
				return;
			}

			if (CDEditMode.Get.EditInventory == null)
			{
				return;
			}

			if (item == null)
			{
				return;
			}

			RsUILayoutInventorySlot.ItemSlotData itemData = item.GetDrawData<RsUILayoutInventorySlot.ItemSlotData>();
			if (itemData == null)
			{
				return;
			}

			CDInventoryStackItem cdInvenStackItem = itemData.Item;
			if (cdInvenStackItem != null && !cdInvenStackItem.IsEmpty)
			{
				// The field-object focus is cleared so that a sale from the popup sells this
				// inventory item and not a placed object.
				this.FocusedItemClientKey = cdInvenStackItem.Item_ClientKey;
				this.FocusedFieldObjectClientKey = 0;
                if(cdInvenStackItem.ItemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
                {
                    RsUIMode.WindowItemInfo.ShowItemInfo(
                        cdInvenStackItem,
                        this.Call_Inven_Popup_Sell,
                        RsFieldSkinManager.instance.OnEdit_InvenToSkinSlot);
                }
                else
                {
					RsUIMode.WindowItemInfo.ShowItemInfo(
						cdInvenStackItem,
						this.Call_Inven_Popup_Sell,
						this.OnEdit_InvenToFieldObjectStart);
				}
			}
		}
    }

	/// <summary>
	/// Switches the edit substate and keeps ObjectManager's skin edit mode in step with it. Leaving
	/// SkinEdit for a different state ends skin mode first, and entering SkinEdit turns it on after
	/// the state is set. For example, SkinEdit to Window_Show calls EndEditSkinMode once. SkinEdit
	/// to SkinEdit skips the end call but calls SetEditSkinMode again.
	/// </summary>
	public void SetSubState( eRsUISubState state )
	{
		// When the previous state is INVALID, the end call is skipped whatever the new state is.
		if (currentSubstate != eRsUISubState.INVALID && this.currentSubstate != state)
		{
            if (currentSubstate == eRsUISubState.SkinEdit)
            {
                ObjectManager.instance.EndEditSkinMode();
            }
        }
		
		currentSubstate = state;
        SubState.SetState(state);

        if (state == eRsUISubState.SkinEdit)
        {
            ObjectManager.instance.SetEditSkinMode();
        }

    }

    public eRsUISubState GetCurrentSubState()
    {
        return currentSubstate;
    }

	/// <summary>
	/// Opens the info popup for a placed object found by client key. It gives the popup the room
	/// sell callback, no placement callback and the object's IsSell flag. An unknown key opens
	/// nothing.
	/// </summary>
	public void ShowItemInfo( long fieldObject_clientkey)
	{
		CDFieldObject fieldobject =
			CDEditMode.Get.EditField.GetFieldObjectByClientKey(fieldObject_clientkey);

        if (fieldobject != null)
        {
            RsUIMode.WindowItemInfo.ShowItemInfo(
                fieldobject, this.Call_Room_Popup_Sell, null, fieldobject.IsSell, false, false);
        }
    }

	public void OnLayoutDrawItemUpdate(RsUILayoutItem item)
	{
	}


    /////////////////////
    // Inven To FieldObject

    // 인벤의 General Slot을 사용하여 방에 배치했을때
    public bool OnEdit_InvenToFieldObjectStart(long itemClientKey)
    {
        if (ObjectManager.instance.attachObject != null)
        {
            ObjectManager.instance.EditCancel();
        }

        // The camera's world position is converted to a tile coordinate, which becomes only the
        // starting coordinate given to AddFieldObject.
        TileCoord tileCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(CameraCtrl.instance.m_tk2dCamera.transform.position);
        
        CDFieldObject newFieldObj = this.OnEdit_InvenToFieldObject(
            itemClientKey,
            0,
            false,
            tileCoord.x, tileCoord.y,
            false);

        if (newFieldObj != null)
        { 
            //방 Object 생성
            ObjectManager.instance.tempObjectClientKey = newFieldObj.FieldObject_ClientKey;
            return true;
        }
        else
        {
            return false;
        }

    }
    
    // 인벤의 Stack Item 을 배치할때
    public bool OnEdit_InvenToFieldObjectStart(long itemClientKey, TileCoord startCoord)
    {
        if (ObjectManager.instance.attachObject != null)
        {
            ObjectManager.instance.EditCancel();
        }

        CDFieldObject newFieldObj = this.OnEdit_InvenToFieldObject(
            itemClientKey,
            0,
            false,
            startCoord.x, startCoord.y,
            true);

        if (newFieldObj != null)
        {
            //방 Object 생성
            ObjectManager.instance.tempObjectClientKey = newFieldObj.FieldObject_ClientKey;
            return true;
        }
        else
        {
            return false;
        }
    }

    //방 스테이지의 인벤 아이템을 가지고 방의 가구로 배치시킴.
    protected CDFieldObject OnEdit_InvenToFieldObject(
        long itemClientKey,
        long parentClientKey = 0,
        bool isFlip = false,
        int tileCoordX = 0,
        int tileCoordY = 0,
        bool byDrag = false)
    {
        CDInventoryItem editInvenItem =
            CDEditMode.Get.EditInventory.GetItem(itemClientKey);

        // All three conditions must hold. A stack that reaches zero count is refused even if it is
        // still listed.
        if (editInvenItem != null && !editInvenItem.IsEmpty && editInvenItem.Item_Count > 0)
        {
            if (editInvenItem.Item_ID > 0 && editInvenItem.ItemData.DecoPoint < 0)
            {
                int max = 0, use = 0, remain = 0;
                // Only max is examined. A negative max refuses the placement with the same message
                // that SetEditModeValue uses.
                CDEditMode.Get.GetCalculateDecoPoint(
                    editInvenItem.Item_ID,
                    ref max,
                    ref use,
                    ref remain);
                
                if (max < 0)
                {
                    RsString.MsgBox(Ref_MessageBox.Item_Put_Deco_Failed);
                    return null;
                }
            }

            if (editInvenItem.ItemData.PlaceType == Type_ItemPlaceType.GENERALTYPE ||
                editInvenItem.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                //방 scene에 Object 추가
                CDFieldObject addFieldObject =
                    CDEditMode.Get.EditField.AddFieldObject(
                        editInvenItem.Item_ID,
                        parentClientKey,
                        isFlip,
                        tileCoordX,
                        tileCoordY);

                if (addFieldObject != null)
                {
                    // Set only after AddFieldObject succeeds, so a refused placement does not
                    // enable revert.
                    CDEditMode.Get.IsCanRevert = true;
                    // Recalculated right after the field gains the object and before the item
                    // leaves the inventory.
                    CDEditMode.Get.EditMode_CalculateDecoPoint();

                    // Inven Item -> FieldObject 로 Context Data 적용
                    if (editInvenItem is CDInventoryStackItem)
                    {
                        RsNetFunction.CopyTo(addFieldObject, editInvenItem as CDInventoryStackItem);
                    }
                    else if (editInvenItem is CDInventoryUniqItem)
                    {
                        RsNetFunction.CopyTo(addFieldObject, editInvenItem as CDInventoryUniqItem);
                    }
                    else
                    {
                        RsDebug.LogError(
                            eRsDebug.Field,
                            "OnEdit_InvenToFieldObject Error!!! [ unknown item class ]");
                    }

                    // Edit Inventory 에서 삭제컨텍스트.  ( CDInventoryItem.CanUseCount 가 0 이 되면 Delete )
                    CDEditMode.Get.EditInventory.EditMode_RemoveItem(
                        editInvenItem.Item_ClientKey);

                    // 가구 설치시 레이어 디폴트 최상위 처리
                    ObjectManager.instance.AddFurniture(
                        addFieldObject,
                        true,
                        immediateUpdateStatus:true);
                    if (ObjectManager.instance.attachObject)
                    {
                        ObjectManager.instance.attachObject.EditModeOn();

                        if (!byDrag)
                        {
                            // Without a drag, the object moves to a tile that RsUtil finds in the
                            // user's current home field. It is snapped to that tile's world
                            // position at Object depth, and the edit arrows follow if an
                            // EditAreaCtrl exists.
                            TileCoord objCoord = RsUtil.FindObjectPlacementTileCoord(
                                                    RsGlobalUserMgr.Get.MyData.Home.CurrentField,
                                                    ObjectManager.instance.attachObject);
                            
                            ObjectManager.instance.attachObject.MyCoord = objCoord;
                            ObjectManager.instance.attachObject.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(
                                                                                        objCoord,
                                                                                        eRsFieldZValue.Object);
                            if (EditAreaCtrl.instance != null)
                            {
                                EditAreaCtrl.instance.SetArrrowsPosition(ObjectManager.instance.attachObject.GetTransformForArrow());
                            }
                        }
                        else
                        {
                            // When dragged, the object is lowered by the gap between its collider
                            // centre and its transform. For example, pos.y 2 with a collider
                            // centre at y 3 gives 2 - (3 - 2) = 1.
                            Vector3 pos = ObjectManager.instance.attachObject.transform.position;
                            pos.y -= (ObjectManager.instance.attachObject.GetColliderCenter().y - pos.y);
                            ObjectManager.instance.attachObject.SetPosition(pos);
                        }
                        
                    }

                    // Keeps the scroll position so the list does not jump after the placed unit
                    // leaves it.
                    this.UpdateInventoryUI(true);

					return addFieldObject;
                }
            }
            //스킨인벤->방슬롯
            else
            {
                // Place types other than furniture are not placed here. They are logged and the
                // method falls through to return null.
                RsDebug.LogError(
                    eRsDebug.Field,
                    "OnEdit_InventToFieldObject Error!!! [ ItemData.PlaceType = {0} ]",
                    editInvenItem.ItemData.PlaceType);
            }
        }
        else
        {
            RsDebug.LogError(
                eRsDebug.Field,
                "OnEdit_InventToFieldObject Error!!!");
        }

        return null;
    }

    // 이동..
    public void OnEdit_FieldObjectMove(long fieldObjectClientKey, CDFieldObject fieldObjectPos)
    {
        RsDebug.Log(eRsDebug.Field, "Fur Move : " + fieldObjectPos.Item_ID + " / " + fieldObjectPos.Parent_ClientKey);
        ObjectManager.instance.tempObjectClientKey = 0;

        CDFieldObject editFieldObject =
            CDEditMode.Get.EditField.GetFieldObjectByClientKey(fieldObjectClientKey);

        if (editFieldObject != null)
        {
            CDEditMode.Get.IsCanRevert = true;

            RsNetFunction.CopyTo(editFieldObject, fieldObjectPos);
        }
        else
        {
            RsDebug.LogError(
                eRsDebug.Field,
                "OnEdit_FieldObjectMove < CDFieldObject is null !!! >");
        }
    }

    /////////////////////////////////
    // FieldObject To Inven
    public bool OnEdit_FieldObjectToInven(long fieldObjectClientKey)
    {
        // Set first, so any active skin edit mode is ended through SetSubState even when storing
        // then fails.
        SetSubState(eRsUISubState.Window_Show);

        CDFieldObject editFieldObject =
            CDEditMode.Get.EditField.GetFieldObjectByClientKey(fieldObjectClientKey);

        if (editFieldObject != null)
        {
            bool canAddInven =
                CDEditMode.Get.EditInventory.IsCheck_InventorySlot(editFieldObject.ItemData, 1);

            //구매하자마자 바로 설치를했을때 돌려놓기 실패시 설치안됐던 가구로 돌려놔서 생기는 문제
            //fieldobject_uniquekey가 0이 아니면 curhome에 이미 배치가 완료되어있는 상태
            //설치가 아예 불가능해서 되돌릴 곳이 없음.
            if (canAddInven || editFieldObject.FieldObject_UniqueKey == 0)
            {
                CDEditMode.Get.IsCanRevert = true;

                CDEditMode.Get.EditInventory.EditMode_AddItem(
                    editFieldObject.ItemData, editFieldObject.Item_UniqueKey);

                //자식들 루트갖게 갱신
                List<CDFieldObject> childFurnitureList = CDEditMode.Get.EditField.GetChildFieldObject(editFieldObject);
                // Each child loses both parent keys and takes the parent's base tile.
                // ObjectManager is then updated from the child's unique key so the scene matches.
                foreach (CDFieldObject childFur in childFurnitureList)
                {
                    childFur.Parent_ClientKey = 0;
                    childFur.Parent_UniqueKey = 0;
                    // child 가구들의 타일 좌표를 모두 부모 좌표로 변경해줌. move service를 타지 않아 fieldObject.baseTileCoord가 갱신되지 않음.
                    childFur.baseTileCoord_X = editFieldObject.baseTileCoord_X;
                    childFur.baseTileCoord_Y = editFieldObject.baseTileCoord_Y;
					//UI초기화
					ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey( childFur.FieldObject_UniqueKey, childFur );
                }
                
                // Edit Field 에서 FiledObject 삭제
                CDEditMode.Get.EditField.RemoveFieldObject(editFieldObject);                

                CDEditMode.Get.EditMode_CalculateDecoPoint();

                if ( editFieldObject.ItemData.PlaceType == Type_ItemPlaceType.GENERALTYPE ||
                     editFieldObject.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    // Only furniture has a scene object to remove here.
                    ObjectManager.instance.RemoveFurniture(fieldObjectClientKey);
                }

                this.UpdateInventoryUI(true);

                //농작물 판매시 수확
                if (editFieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming &&
                    editFieldObject.CurrentFarm != null &&
                    editFieldObject.CurrentFarm.FarmData != null)
                {
                    CDFarm.eStatus sts = editFieldObject.CurrentFarm.CurrentStatus;

                    // The notice appears only for the Produce1 and Produce2 statuses. It names the
                    // item and its farm and has no callback, so it does not stop the store.
                    if (sts == CDFarm.eStatus.Produce1 || sts == CDFarm.eStatus.Produce2)
                    {
                        RsString.MsgBox(
                            Ref_MessageBox.Farming_Edit_Store_Ask,
                            null,
                            editFieldObject.ItemData.Name,
                            editFieldObject.CurrentFarm.FarmData.Name);
                    }
                }

                return true;
            }

			RsString.MsgBox(Ref_MessageBox.Item_Storage_Failed_Inventory_Is_Full);
        }
        else
        {
            RsDebug.LogError(
                eRsDebug.Field,
                "OnEdit_FieldObjectToInven Failed!!! fieldObjectClientKey={0}",
                fieldObjectClientKey);
        }

        return false;
    }

	/// <summary>
	/// Asks the user to confirm a revert. On OK it clears both focus keys, so InitRoomEditMode
	/// places nothing. It then rolls back the skin manager and rebuilds the session from the user's
	/// data. Any other result leaves the session unchanged.
	/// </summary>
	public void CallPopup_RollBack()
	{
		//되돌리기
		RsString.MsgBox(
			Ref_MessageBox.Room_EditMode_Revert,
			( RsUIMessageBox msgBox , Type_MessageBoxResult result ) =>
			{
				if( result == Type_MessageBoxResult.OK )
				{
					FocusedItemClientKey = 0;
					FocusedFieldObjectClientKey = 0;
					RsFieldSkinManager.instance.RollBack();
					InitRoomEditMode();
				}
			} );		
	}

#region [Function  - Inven To FieldObject ]
	/// <summary>
	/// Sell callback for inventory items in the info popup. The key is looked up as a stack item,
	/// and the sell window opens with the whole stack count as its count. It returns true even when
	/// the lookup fails.
	/// </summary>
	public bool Call_Inven_Popup_Sell( long uniqueKey )
	{
		CDInventoryStackItem stackItemInfo =
			CDEditMode.Get.EditInventory.GetStackItem(
				uniqueKey);

		if (stackItemInfo != null)
		{
			this.CallPopup_Sell(
				stackItemInfo.Item_ID,
				SELL_TYPE.SELL_INVEN,
				stackItemInfo.Item_Count);
		}
		
		return true;
	}

	
	/// <summary>
	/// Sell callback for placed objects. It stores the key, the sell type and the item ID for the
	/// farm confirmation below. The type is SELL_TEMP when the key equals
	/// ObjectManager.tempObjectClientKey, the object just placed from the inventory, and SELL_ROOM
	/// otherwise. A farm that is harvesting refuses with false. A producing farm asks for
	/// confirmation first. Everything else opens the sell window for one unit.
	/// </summary>
	public bool Call_Room_Popup_Sell( long fieldObjectClientKey )
	{
		CDFieldObject fieldObject =
			CDEditMode.Get.EditField.GetFieldObjectByClientKey(
				fieldObjectClientKey);

		this.Room_Popup_Sell_FieldObject_UniqueKey = fieldObjectClientKey;
		this.Room_Popup_Sell_Type = (this.Room_Popup_Sell_FieldObject_UniqueKey == ObjectManager.instance.tempObjectClientKey) ? SELL_TYPE.SELL_TEMP : SELL_TYPE.SELL_ROOM;
		this.Room_Popup_Sell_ItemID = fieldObject.Item_ID;

		//농작물 판매시 수확
		if( fieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming )
		{
			if( fieldObject.CurrentFarm != null && fieldObject.CurrentFarm.FarmData != null )
			{
				CDFarm.eStatus sts = fieldObject.CurrentFarm.CurrentStatus;
				
				//수확중에는 팔기 불가능...
				if( sts == CDFarm.eStatus.Complete ||
				   sts == CDFarm.eStatus.HarvestByClientStart ||
				   sts == CDFarm.eStatus.HarvestByClientEnd )
				{
					return false ;
				}
				else
				if( sts == CDFarm.eStatus.Produce1 || sts == CDFarm.eStatus.Produce2 )
				{
					// The price type is looked up only for the confirmation text, together with
					// the item's sell value and the farm's name.
					DBC_PriceType p_type = DBC_PriceType.GetData( (int)fieldObject.ItemData.SellPriceType );
					
					RsString.MsgBox(
						Ref_MessageBox.Farming_Edit_Sell_Ask ,
						( RsUIMessageBox msgBox , Type_MessageBoxResult result ) =>
			    		{
				    		if( result == Type_MessageBoxResult.OK )
				    		{
					    		// The lambda reads the stored fields rather than locals, so it
					    		// sells the object chosen by the latest Call_Room_Popup_Sell.
					    		this.CallPopup_Sell( 
						      		this.Room_Popup_Sell_ItemID ,
						      		this.Room_Popup_Sell_Type ,
						      		1 ) ;
				    		}
			    		} ,
						fieldObject.ItemData.SellPriceValue , p_type.Name , fieldObject.CurrentFarm.FarmData.Name ) ;
					
					return true ;
				}
			}
		}


		// Computed by the same comparison as Room_Popup_Sell_Type above, for the plain, non-farm
		// path.
		SELL_TYPE sell_type =
			(fieldObjectClientKey == ObjectManager.instance.tempObjectClientKey) ? SELL_TYPE.SELL_TEMP : SELL_TYPE.SELL_ROOM;
		if (fieldObject != null)
		{
			this.CallPopup_Sell(fieldObject.Item_ID, sell_type, 1);
		}
		
		return true;
	}

	/// <summary>
	/// Opens the sell window for an item ID with the given sell type and count. Both the item row
	/// and its sell price type row must exist in the data tables. Otherwise the call is logged and
	/// no window opens. The window calls back into ShowContentsOfPopupSell when the user confirms.
	/// </summary>
	public void CallPopup_Sell(int Item_ID , SELL_TYPE sellType , int itemCount = 1 )
	{
		DBC_ItemData dbcItemData = DBC_ItemData.GetData(Item_ID);
		if (dbcItemData == null)
		{
			RsDebug.LogError(
					eRsDebug.Field,
					"CallPopup_Sell dbcItemData is null. ItemID = {0}",
					Item_ID);
			return;
		}

		DBC_PriceType dbcPriceType = DBC_PriceType.GetData((int)dbcItemData.SellPriceType);
		if (dbcPriceType == null)
		{
			RsDebug.LogError(
					eRsDebug.Field,
					"CallPopup_Sell dbcPriceType is null. ItemID = {0}",
					Item_ID);
			return;
		}

        RsUIMode.WindowItemSell.ShowItemSellWindow(
            this.ShowContentsOfPopupSell,
            sellType,
            Item_ID,
            itemCount);
	}
	
	/// <summary>
	/// Performs the confirmed sale and then tidies the scene. It returns false when nothing was
	/// sold. The sell popup is hidden and the field-object focus is cleared after every sale.
	/// </summary>
	private bool ShowContentsOfPopupSell( SELL_TYPE sellType)
	{
		// The field-object focus is tried first. If it is set and its sale succeeds, the inventory
		// sale is not attempted. For example, with the field key at 0 and the item key at 42,
		// stack 42 is sold with the count taken from the sell popup.
		if( (0 < this.FocusedFieldObjectClientKey && this.OnEdit_FieldObjectSell( this.FocusedFieldObjectClientKey)) ||
			(0 < this.FocusedItemClientKey && this.OnEdit_InvenSell(this.FocusedItemClientKey, CDPopupItemSell.Get.ItemCount)))
		{
			// After a room sale, attached furniture leaves the scene and the state returns to
			// Window_Show. An attached skin only cancels the edit and stays in SkinEdit. The info
			// popup closes in both cases.
			if (sellType == SELL_TYPE.SELL_ROOM)
			{

				if (ObjectManager.instance.attachObject != null)
				{
					CDFieldObject fieldObject = ObjectManager.instance.attachObject.contextData;
					if (fieldObject == null)
					{
						RsDebug.LogError(eRsDebug.ByTed, "contextData is null !!!!!!!!!!!!!");
					}
					if (fieldObject.ItemData.PlaceType == Type_ItemPlaceType.GENERALTYPE ||
						fieldObject.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
					{
						ObjectManager.instance.RemoveFurniture(fieldObject);
						ObjectManager.instance.EditCancel();
						SetSubState(eRsUISubState.Window_Show);
					}
					else
					if (fieldObject.ItemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
					{
						ObjectManager.instance.EditCancel();
						SetSubState(eRsUISubState.SkinEdit);
					}

					RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
				}
			}
			else
			if (sellType == SELL_TYPE.SELL_TEMP)
			{
				// A temp sale also clears tempObjectClientKey, hides the circle UI and the edit
				// area, and returns to Window_Show. SELL_INVEN needs no scene change, so neither
				// branch runs for it.
				if (ObjectManager.instance.attachObject != null)
				{
					CDFieldObject fieldObject = ObjectManager.instance.attachObject.contextData;
					if (fieldObject.ItemData.PlaceType == Type_ItemPlaceType.GENERALTYPE||
						fieldObject.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
					{
						ObjectManager.instance.RemoveFurniture(fieldObject);
						ObjectManager.instance.tempObjectClientKey = 0;
						RsUIMode.WindowCircleUI.HideCircleUI();
						if (ObjectManager.instance.EditArea != null)
							ObjectManager.instance.EditArea.SetActive(false);
						SetSubState(eRsUISubState.Window_Show);
					}
				}

			}


			RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_sell, false);
			this.FocusedFieldObjectClientKey = 0;

			// The item focus survives only while the stack still has units. For example, selling 2
			// of 5 keeps it at 3, while selling all 5 or losing the stack clears it.
			CDInventoryStackItem stackInfo =
				CDEditMode.Get.EditInventory.GetStackItem(
					this.FocusedItemClientKey);
			if (stackInfo != null)
			{
				if (stackInfo.Item_Count <= 0)
				{
					this.FocusedItemClientKey = 0;
				}

			}
			else
			{
				this.FocusedItemClientKey = 0;
			}

            return true;
		}
		return false;
	}


	// 방배치 인벤 아이템 팔기
	protected bool OnEdit_InvenSell(long itemClientKey, int count)
	{
		CDInventoryStackItem stackItemInfo =
			CDEditMode.Get.EditInventory.GetStackItem(
				itemClientKey);

		if (stackItemInfo != null)
		{
			if (stackItemInfo.Item_Count - count <= 0)
			{
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
			}
			else
			{
				CDItemInfo.Get.TopItemInfo.UpdateItemSlotCount(stackItemInfo.Item_Count - count);
			}

			if (CDEditMode.Get.EditInventory.EditMode_SellItem(
				stackItemInfo.Item_ID,
				count,
				CDEditMode.Get.EditProfile,
				itemClientKey))
			{
				CDEditMode.Get.IsCanRevert = true;
				if (stackItemInfo != null)
				{
					// Skin items refresh the skin-only list and other items the general list, so
					// the list that is showing stays the same kind.
					if (stackItemInfo.ItemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
					{
						this.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max);
					}
					else
						this.UpdateInventoryUI(true);
				}
				return true;
			}
			else
			{
				RsDebug.LogError(
						eRsDebug.Field,
						"OnEdit_InvenSell Failed!!! itemClientKey={0}, Name={1}",
						itemClientKey,
						stackItemInfo.ItemName);
			}
		}
		else
		{
			RsDebug.LogError(
					eRsDebug.Field,
					"OnEdit_InvenSell Failed!!! itemClientKey={0}",
					itemClientKey);
		}

		return false;
	}

	// 방배치 인벤 아이템 되돌리기
	public bool OnEdit_FieldObjectSell(long fieldObjectClientKey)
	{
		CDFieldObject fieldObject =
			CDEditMode.Get.EditField.GetFieldObjectByClientKey(
				fieldObjectClientKey);

		if (fieldObject != null)
		{
			CDEditMode.Get.IsCanRevert = true;

			CDEditMode.Get.EditField.EditMode_SellFieldObject(
				fieldObject,
				CDEditMode.Get.EditProfile);

			CDEditMode.Get.EditMode_CalculateDecoPoint();
			return true;
		}
		else
		{
			RsDebug.LogError(
					eRsDebug.Field,
					"OnEdit_FieldObjectSell Failed!!! fieldObjectClientKey={0}",
					fieldObjectClientKey);
		}

		return false;
	}
#endregion


    public void OnEdit_Complete()
    {
        // Only the Client and Valrinor network kinds send anything; any other kind makes confirm do
        // nothing.
        switch (RsNetwork.Get.Kind)
        {
        case eRsNetworkKind.Client:
            OnEdit_Complete_Client();
            break;
        case eRsNetworkKind.Valrinor:
            OnEdit_Complete_Valrinor();
            break;
        }
    }

    /// <summary>
    /// Sends the whole edit session for the Client network kind. It collects the changed inventory,
    /// field and skin data from the edit copies. If nothing changed, it leaves RoomEdit and
    /// rebuilds the room from the current field without a request. Otherwise it builds one
    /// REQ_FIELD_EDIT, clears the skin manager's lists and queues _Room_Edit_Client.
    /// </summary>
    public void OnEdit_Complete_Client()
    {
        Dictionary<int, int> sell_inven_stack_items = new Dictionary<int, int>();
        Dictionary<long, CDInventoryUniqItem> revert_inven_uniq_items = new Dictionary<long, CDInventoryUniqItem>();
        Dictionary<long, CDInventoryUniqItem> sell_inven_uniq_items = new Dictionary<long, CDInventoryUniqItem>();
        Dictionary<int, int> add_inven_stack_items = new Dictionary<int, int>();
        Dictionary<long, CDInventoryUniqItem> add_inven_uniq_items = new Dictionary<long, CDInventoryUniqItem>();
        //-------
        Dictionary<long, CDFieldObject> invenToFieldObject = new Dictionary<long, CDFieldObject>();
        Dictionary<long, CDFieldObject> fieldObjectToInven = new Dictionary<long, CDFieldObject>();
        Dictionary<long, CDFieldObject> fieldObjectSell = new Dictionary<long, CDFieldObject>();
        Dictionary<long, CDFieldObject> fieldObjectMove = new Dictionary<long, CDFieldObject>();

        // The dictionaries are filled through ref, and the returned flags say whether each source
        // has changes.
        bool hasInvenModified =
            CDEditMode.Get.EditInventory.GetEditMode_ModifiedInfo(
                ref add_inven_stack_items,
                ref add_inven_uniq_items,
                ref revert_inven_uniq_items,
                ref sell_inven_stack_items,
                ref sell_inven_uniq_items);
        
        bool hasFieldModified =
            CDEditMode.Get.EditField.GetEditMode_ModifiedInfo(
                ref invenToFieldObject, 
                ref fieldObjectToInven, 
                ref fieldObjectSell, 
                ref fieldObjectMove);

        bool hasFieldSkinModified = CDEditMode.Get.EditField.GetEditMode_SkinItem_ModifiedInfo();

        RsDebug.Log(eRsDebug.Field, "OnEdit_Complete : {0} / {1} / {2}", hasInvenModified, hasFieldModified, hasFieldSkinModified);
        if (hasInvenModified == false && hasFieldModified == false && hasFieldSkinModified == false)
        {
            RsUIMode.End(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);
            ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, false);
        }
        else
        {
            RequestFieldEdit = new REQ_FIELD_EDIT();
            RequestFieldEdit.FieldUniqueKey = CDEditMode.Get.EditField.Field_ID;

            { 
                // Every object in the edit field is sent as a key pair, not only the changed ones.
                CDFieldObject[] CDFieldObject_KeyPairs = CDEditMode.Get.EditField.FieldObjectList.ToArray();

                RequestFieldEdit.FieldObjectKeyPairs = new RsPacketFieldObjectKeyPair[CDFieldObject_KeyPairs.Length];
                for (int index = 0; index < RequestFieldEdit.FieldObjectKeyPairs.Length; index++)
                {
                    RequestFieldEdit.FieldObjectKeyPairs[index] = new RsPacketFieldObjectKeyPair();
                    RsNetFunction.CopyTo(RequestFieldEdit.FieldObjectKeyPairs[index], CDFieldObject_KeyPairs[index]);
                }
            }

            { 
                CDFieldObject[] CDFieldObject_InvenToFieldObjects = invenToFieldObject.Values.ToArray();

                List<RsPacketInvenToFieldObject> list_RsPacketInvenToFieldObject = new List<RsPacketInvenToFieldObject>();
                foreach (CDFieldObject invenToFieldObject_value in CDFieldObject_InvenToFieldObjects)
                {
                    RsPacketInvenToFieldObject RsPacketInvenToFieldObject_Data = new RsPacketInvenToFieldObject();
                    RsNetFunction.CopyTo(RsPacketInvenToFieldObject_Data, invenToFieldObject_value);
                    list_RsPacketInvenToFieldObject.Add(RsPacketInvenToFieldObject_Data);
                }

                RequestFieldEdit.InvenToFieldObjects = list_RsPacketInvenToFieldObject.ToArray();
            }


            { 
                CDFieldObject[] CDFieldObject_FieldObjectToInvens = fieldObjectToInven.Values.ToArray();

                List<RsPacketFieldObjectToInven> list_RsPacketFieldObjectToInven = new List<RsPacketFieldObjectToInven>();
                foreach (CDFieldObject fieldObjectToInven_value in CDFieldObject_FieldObjectToInvens)
                {
                    RsPacketFieldObjectToInven RsPacketFieldObjectToInven_Data = new RsPacketFieldObjectToInven();
                    RsNetFunction.CopyTo(RsPacketFieldObjectToInven_Data, fieldObjectToInven_value);
                    list_RsPacketFieldObjectToInven.Add(RsPacketFieldObjectToInven_Data);
                }

                RequestFieldEdit.FieldObjectToInvens = list_RsPacketFieldObjectToInven.ToArray();
            }


            { 
                CDFieldObject[] CDFieldObjects = fieldObjectMove.Values.ToArray();
                List<RsPacketFieldObjectMove> list_RsPacketFieldObjectMove = new List<RsPacketFieldObjectMove>();
                foreach (CDFieldObject CDFieldObject_value in CDFieldObjects)
                {
                    RsPacketFieldObjectMove RsPacketFieldObjectMove_Data = new RsPacketFieldObjectMove();
                    RsNetFunction.CopyTo(RsPacketFieldObjectMove_Data, CDFieldObject_value);
                    list_RsPacketFieldObjectMove.Add(RsPacketFieldObjectMove_Data);
                }

                RequestFieldEdit.FieldObjectMoves = list_RsPacketFieldObjectMove.ToArray();
            }



            {
                List<ZenteDex.Network.RsPacketFieldObjectSell> list_RsPacketFieldObjectSell = new List<ZenteDex.Network.RsPacketFieldObjectSell>();
                List<ZenteDex.Network.RsPacketInvenUniqItemSell> list_RsPacketInvenUniqItemSell = new List<ZenteDex.Network.RsPacketInvenUniqItemSell>();
                // Stack sales from all three sources are merged by Item_ID, so each ID appears
                // once in the request. For example, an inventory sale of 3 of ID 7 plus one skin
                // sale of ID 7 gives a single entry with count 4.
                Dictionary<int, ZenteDex.Network.RsPacketInvenStackItemSell> map_RsPacketInvenStackItemSell = new Dictionary<int, ZenteDex.Network.RsPacketInvenStackItemSell>();

                // FieldObject -> Sell + 
                // +-- CDFiledObjects
                // +-- CDInventoryUniqItems
                IDictionaryEnumerator fieldObjectSellEnumerator = fieldObjectSell.GetEnumerator();
                while (fieldObjectSellEnumerator.MoveNext())
                {
                    CDFieldObject fieldObject = fieldObjectSellEnumerator.Value as CDFieldObject;
                    // A field sale is classed by its keys. A field-object unique key makes it a
                    // field-object sale. Failing that, an item unique key makes it a unique-item
                    // sale. Otherwise it adds one to the stack count for its Item_ID.
                    if (fieldObject.FieldObject_UniqueKey != 0)
                    {
                        ZenteDex.Network.RsPacketFieldObjectSell RsPacketFieldObjectSell_Data = new ZenteDex.Network.RsPacketFieldObjectSell();
                        RsNetFunction.CopyTo(RsPacketFieldObjectSell_Data, fieldObject);

                        list_RsPacketFieldObjectSell.Add(RsPacketFieldObjectSell_Data);
                    }
                    else if (fieldObject.Item_UniqueKey != 0)
                    {
                        ZenteDex.Network.RsPacketInvenUniqItemSell RsPacketInvenUniqItemSell_Data = new ZenteDex.Network.RsPacketInvenUniqItemSell();
                        RsNetFunction.CopyTo(RsPacketInvenUniqItemSell_Data, fieldObject);

                        list_RsPacketInvenUniqItemSell.Add(RsPacketInvenUniqItemSell_Data);
                    }
                    else
                    {
                        RsPacketInvenStackItemSell item = null;
                        if (false == map_RsPacketInvenStackItemSell.TryGetValue(fieldObject.Item_ID, out item))
                        {
                            item = new RsPacketInvenStackItemSell();
                            item.Item_ID = fieldObject.Item_ID;
                            map_RsPacketInvenStackItemSell.Add(fieldObject.Item_ID, item);
                        }
                        item.Item_Count++;
                    }
                }

                // InvenStackItem -> Sell ?? (개수만 관리하면 된다)
                IDictionaryEnumerator invenStackItemSellEnumerator = sell_inven_stack_items.GetEnumerator();
                while (invenStackItemSellEnumerator.MoveNext())
                {
                    RsPacketInvenStackItemSell item = null;
                    if (false == map_RsPacketInvenStackItemSell.TryGetValue((int)invenStackItemSellEnumerator.Key, out item))
                    {
                        item = new RsPacketInvenStackItemSell();
                        item.Item_ID = (int)invenStackItemSellEnumerator.Key;
                        item.Item_Count = (int)invenStackItemSellEnumerator.Value;
                        map_RsPacketInvenStackItemSell.Add((int)invenStackItemSellEnumerator.Key, item);
                    }
                    else
                    {
                        // Adds this stack's sold count to an entry already created by a field
                        // sale.
                        item.Item_Count += (int)invenStackItemSellEnumerator.Value;
                    }
                    
                }

                // InvenUniqItem -> Sell +
                // +-- CDFiledObjects
                // +-- CDInventoryUniqItems
                IDictionaryEnumerator invenUniqItemSellEnumerator = sell_inven_uniq_items.GetEnumerator();
                while (invenUniqItemSellEnumerator.MoveNext())
                {
                    CDInventoryUniqItem fieldObject = invenUniqItemSellEnumerator.Value as CDInventoryUniqItem;
                    // Unique inventory sales are checked in the opposite order: the item key
                    // first, then the field-object key. An entry with neither key is only logged.
                    if (fieldObject.Item_UniqueKey != 0)
                    { 
                        ZenteDex.Network.RsPacketInvenUniqItemSell RsPacketInvenUniqItemSell_Data = new ZenteDex.Network.RsPacketInvenUniqItemSell();
                        RsNetFunction.CopyTo(RsPacketInvenUniqItemSell_Data, fieldObject);
                        list_RsPacketInvenUniqItemSell.Add(RsPacketInvenUniqItemSell_Data);
                    }
                    else if (fieldObject.FieldObject_UniqueKey != 0)
                    {
                        ZenteDex.Network.RsPacketFieldObjectSell RsPacketFieldObjectSell_Data = new ZenteDex.Network.RsPacketFieldObjectSell();
                        RsNetFunction.CopyTo(RsPacketFieldObjectSell_Data, fieldObject);
                        list_RsPacketFieldObjectSell.Add(RsPacketFieldObjectSell_Data);
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.Field, "RsUIWindowRoomBottomEdit.OnEdit_Complete [ sellUniqItem error!!! ]");
                    }
                }
                
                List<ZenteDex.Network.RsPacketInvenToSellSkinItem> skinItemSells = RsFieldSkinManager.instance.GetInvenToSellList();
                
                // Each skin sale entry adds exactly one to its item's count here, whatever the
                // entry itself holds.
                for (int i=0;i<skinItemSells.Count;++i)
                {
                    ZenteDex.Network.RsPacketInvenToSellSkinItem sellitem = skinItemSells[i];
                    RsPacketInvenStackItemSell item = null;
                    if (false == map_RsPacketInvenStackItemSell.TryGetValue(sellitem.Item_ID, out item))
                    {
                        item = new RsPacketInvenStackItemSell();
                        item.Item_ID = sellitem.Item_ID;
                        item.Item_Count = 1;
                        map_RsPacketInvenStackItemSell.Add(sellitem.Item_ID, item);
                    }
                    else
                    {
                        item.Item_Count++;
                    }
                }

                RequestFieldEdit.FieldObjectSells = list_RsPacketFieldObjectSell.ToArray();
                RequestFieldEdit.InvenUniqItemSells = list_RsPacketInvenUniqItemSell.ToArray();
                RequestFieldEdit.InvenStackItemSells = map_RsPacketInvenStackItemSell.Values.ToArray();

                // [N] Skin
                RequestFieldEdit.InvenToZoneSkinItems = RsFieldSkinManager.instance.GetInvenToZoneList().ToArray();
                RequestFieldEdit.ZoneToInvenSkinItems = RsFieldSkinManager.instance.GetZoneToInvenList().ToArray();
                RequestFieldEdit.ZoneToSellSkinItems = RsFieldSkinManager.instance.GetZoneToSellList().ToArray();
                RsDebug.Log(eRsDebug.Field, "[OnEdit_Complete] {0} / {1} / {2}", 
                    RequestFieldEdit.InvenToZoneSkinItems.Length, RequestFieldEdit.ZoneToInvenSkinItems.Length, RequestFieldEdit.ZoneToSellSkinItems.Length);

                // The lists are cleared once they are copied, so a later confirm does not send the
                // same skin changes again.
                RsFieldSkinManager.instance.GetInvenToZoneList().Clear();
                RsFieldSkinManager.instance.GetZoneToInvenList().Clear();
                RsFieldSkinManager.instance.GetZoneToSellList().Clear();
                RsFieldSkinManager.instance.GetInvenToSellList().Clear();
            }

            this.SetFocusedItemClientKey( 0 ) ;
            // The request is sent from a queued task rather than inline.
            RsTask.Get.Request(this._Room_Edit_Client(), 100);
        }
	}

    /// <summary>
    /// Shows the packet wait window, waits for the field edit request and its handler, then hides
    /// the window and ends RoomEdit mode. These last steps follow the request whatever the handler
    /// returned.
    /// </summary>
    private IEnumerator _Room_Edit_Client()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        yield return RsNetwork.Get.Request<RES_FIELD_EDIT>(
            this.RequestFieldEdit,
            this.OnRes_FieldEdit_Client);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);

		RsUIMode.End(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);
        yield return null;
    }

    /// <summary>
    /// Handles the Client field edit response. On failure it rebuilds the room from the current
    /// field with false as the third argument, logs the result and returns NextExecute. On success
    /// it takes the money difference from the response profile and updates the user data. Positive
    /// gold, cash or heart gains get a price effect at the matching world position on the top
    /// window. It then rebuilds the room with true and returns PassThrough.
    /// </summary>
    public eCommonResponse OnRes_FieldEdit_Client(Ref_CmdResult cmdResult, RES_FIELD_EDIT data, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, false);
            Debug.LogError(cmdResult);
            return eCommonResponse.NextExecute;
        }

        // Taken before UpdateByFieldEdit, so it is computed against the profile the client held
        // before this response.
        UserMoney adjustMoney = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(data.Profile);
        CDHudDisplay.SettingBegin(adjustMoney, true);

        RsGlobalUserMgr.Get.MyData.UpdateByFieldEdit(data);

        int priceCount = 0;
        RsUIWindowRoomTop windowRoomTop = RsUIMode.WindowRoomTop;
        if (windowRoomTop != null && RsUIPanelResultObjMgr.Get != null)
        {
            if (adjustMoney.gold > 0)
            {
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, adjustMoney.gold, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref priceCount, false, windowRoomTop.EditGoldWorldPos);
            }
            // Free and paid cash are shown as one effect. For example, 3 free plus 2 paid shows
            // one cash gain of 5.
            if (adjustMoney.cashFree + adjustMoney.cashPay > 0)
            {
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, adjustMoney.cashFree + adjustMoney.cashPay, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref priceCount, false, windowRoomTop.EditCashWorldPos);
            }
            if (adjustMoney.heart > 0)
            {
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, adjustMoney.heart, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref priceCount, false, windowRoomTop.EditHeartWorldPos);
            }
        }
        CDHudDisplay.SettingEnd();

        ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, true);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Valrinor counterpart of OnEdit_Complete_Client. It opens a wait window under the key
    /// "_Room_Edit_Valrinor" at once. The window closes here when nothing changed, and otherwise in
    /// _Room_Edit_Valrinor_Finish. The FieldEditReq it builds lists new deployments, stored IDs,
    /// moves, sales and skin changes as separate lists.
    /// </summary>
    public void OnEdit_Complete_Valrinor()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_Room_Edit_Valrinor", true);
        Dictionary<int, int> sell_inven_stack_items = new Dictionary<int, int>();
        Dictionary<long, CDInventoryUniqItem> revert_inven_uniq_items = new Dictionary<long, CDInventoryUniqItem>();
        Dictionary<long, CDInventoryUniqItem> sell_inven_uniq_items = new Dictionary<long, CDInventoryUniqItem>();
        Dictionary<int, int> add_inven_stack_items = new Dictionary<int, int>();
        Dictionary<long, CDInventoryUniqItem> add_inven_uniq_items = new Dictionary<long, CDInventoryUniqItem>();
        //-------
        Dictionary<long, CDFieldObject> invenToFieldObject = new Dictionary<long, CDFieldObject>();
        Dictionary<long, CDFieldObject> fieldObjectToInven = new Dictionary<long, CDFieldObject>();
        Dictionary<long, CDFieldObject> fieldObjectSell = new Dictionary<long, CDFieldObject>();
        Dictionary<long, CDFieldObject> fieldObjectMove = new Dictionary<long, CDFieldObject>();

        bool hasInvenModified = CDEditMode.Get.EditInventory.GetEditMode_ModifiedInfo(ref add_inven_stack_items, ref add_inven_uniq_items, ref revert_inven_uniq_items, ref sell_inven_stack_items, ref sell_inven_uniq_items);
        bool hasFieldModified = CDEditMode.Get.EditField.GetEditMode_ModifiedInfo(ref invenToFieldObject, ref fieldObjectToInven, ref fieldObjectSell, ref fieldObjectMove);

        bool hasFieldSkinModified = CDEditMode.Get.EditField.GetEditMode_SkinItem_ModifiedInfo();

        RsDebug.Log(eRsDebug.Field, "OnEdit_Complete : {0} / {1} / {2}", hasInvenModified, hasFieldModified, hasFieldSkinModified);
        if (hasInvenModified == false && hasFieldModified == false && hasFieldSkinModified == false)
        {
            RsUIMode.End(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);
            ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, false);

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_Room_Edit_Valrinor", false);
        }
        else
        {
            RequestFieldEdit_Valrinor = new FieldEditReq();
            RequestFieldEdit_Valrinor.fieldId = CDEditMode.Get.EditField.Field_ID;

            // Client keys of the objects deployed in this request. The parent fix-ups below test
            // against it.
            Dictionary<long, bool> chkChildEdit = new Dictionary<long, bool>();

            // CDFieldObjects 처리....(새로 추가건을 처리...)
            {
                RequestFieldEdit_Valrinor.deployNewFieldObjects = new List<ZenteDex.Network.UserFieldObjectEx>();
                foreach (CDFieldObject fieldObject in invenToFieldObject.Values)
                {
                    ZenteDex.Network.UserFieldObjectEx tmpFieldObject = new ZenteDex.Network.UserFieldObjectEx();
                    fieldObject.ApplyToVO(tmpFieldObject);
                    chkChildEdit[fieldObject.FieldObject_ClientKey] = true;
                    RequestFieldEdit_Valrinor.deployNewFieldObjects.Add(tmpFieldObject);
                }

                // 새로 추가된 케이스이므로 처리 해주어야 한다.
                // + [새로 추가건]의 경우 clientKey 로 처리하도록 되어 있기때문에, 만일 부모갑(clientParentKey)가 서버로 RequestFieldEdit_Valrinor 명령을 보낼때
                //   db에서 결정되어 지는 key 라면 상관 없지만, 만일 방편집 중에 새로 추가된 가구라면.. 그건 클라이언트에서만 가지고 있는 값인데에서
                //   부모(clientParentKey)의 값을 내려주는 역할을 해주어야 한다.
                {
                    foreach (ZenteDex.Network.UserFieldObjectEx newPacket in RequestFieldEdit_Valrinor.deployNewFieldObjects)
                    {
                        // An object that already has a server id drops its client key.
                        if (newPacket.fieldObject.id > 0)
                        {
                            newPacket.clientKey = 0;
                        }

                        if (newPacket.clientParentKey <= 0)
                        {
                            continue;
                        }

                        // When a parent is not deployed in this request, its key is looked up in
                        // EditField. Its unique key is sent as parentId and clientParentKey is
                        // cleared. For example, a new object on an existing parent with unique key
                        // 900 gets parentId 900. An object on a parent deployed in the same
                        // request keeps clientParentKey.
                        if (chkChildEdit.ContainsKey(newPacket.clientParentKey) == false)
                        {
                            CDFieldObject cdFieldObject =
                                CDEditMode.Get.EditField.GetFieldObjectByClientKey(
                                        newPacket.clientParentKey);
                            // A parent client key that EditField cannot resolve is left as it is.
                            if (cdFieldObject != null)
                            {
                                newPacket.fieldObject.parentId = cdFieldObject.FieldObject_UniqueKey;
                                newPacket.clientParentKey = 0;
                            }
                        }
                    }
                }
            }

            {
                RequestFieldEdit_Valrinor.storeFieldObjectIds = new List<long>();
                foreach (CDFieldObject fieldObject in fieldObjectToInven.Values)
                {
                    // Stored objects are sent only by their unique keys.
                    RequestFieldEdit_Valrinor.storeFieldObjectIds.Add(fieldObject.FieldObject_UniqueKey);
                }
            }

            {
                RequestFieldEdit_Valrinor.moveFieldObjects = new List<ZenteDex.Network.UserFieldObjectEx>();
                foreach (CDFieldObject fieldObject in fieldObjectMove.Values)
                {
                    ZenteDex.Network.UserFieldObjectEx tmpFieldObject = new ZenteDex.Network.UserFieldObjectEx();
                    fieldObject.ApplyToVO(tmpFieldObject);
                    RequestFieldEdit_Valrinor.moveFieldObjects.Add(tmpFieldObject);
                }

                // 새로 추가된 가구가 부모인 경우 클라이언트에서만 가지고 있는 키이므로,
                // 부모(clientParentKey)의 값을 내려주는 역할을 해주어야 한다.
                {
                    // Moves use the same chkChildEdit set, so a moved object whose parent was
                    // deployed in this request keeps clientParentKey.
                    foreach (ZenteDex.Network.UserFieldObjectEx newPacket in RequestFieldEdit_Valrinor.moveFieldObjects)
                    {
                        if (newPacket.fieldObject.id > 0)
                        {
                            newPacket.clientKey = 0;
                        }

                        if (newPacket.clientParentKey <= 0)
                        {
                            continue;
                        }

                        if (chkChildEdit.ContainsKey(newPacket.clientParentKey) == false)
                        {
                            CDFieldObject cdFieldObject =
                                CDEditMode.Get.EditField.GetFieldObjectByClientKey(
                                        newPacket.clientParentKey);
                            if (cdFieldObject != null)
                            {
                                newPacket.fieldObject.parentId = cdFieldObject.FieldObject_UniqueKey;
                                newPacket.clientParentKey = 0;
                            }
                        }
                    }
                }
            }

            {
                
                RequestFieldEdit_Valrinor.sellFieldObjectIds = new List<long>();
                RequestFieldEdit_Valrinor.sellInventoryStackItems = new Dictionary<int, int>();
                

                // FieldObject -> Sell + 
                // +-- CDFiledObjects
                // +-- CDInventoryUniqItems
                IDictionaryEnumerator fieldObjectSellEnumerator = fieldObjectSell.GetEnumerator();
                while (fieldObjectSellEnumerator.MoveNext())
                {
                    CDFieldObject fieldObject = fieldObjectSellEnumerator.Value as CDFieldObject;
                    // A field sale with a unique key goes to sellFieldObjectIds. One with only an
                    // item unique key is logged and not sent. The rest add one to
                    // sellInventoryStackItems for their Item_ID.
                    if (fieldObject.FieldObject_UniqueKey != 0)
                    {
                        RequestFieldEdit_Valrinor.sellFieldObjectIds.Add(fieldObject.FieldObject_UniqueKey);
                    }
                    else if (fieldObject.Item_UniqueKey != 0)
                    {
                        //FieldObject인지 제대로 보관이 안됨
                        RsDebug.LogError(eRsDebug.Field, "RsUIWindowRoomBottomEdit.UniqueItem is wrong FieldObject");
                    }
                    else
                    {
                        int count = 0;
                        // On a missing key TryGetValue sets count to 0, so the first sale of an ID
                        // stores 1 and the second stores 2.
                        RequestFieldEdit_Valrinor.sellInventoryStackItems.TryGetValue(fieldObject.Item_ID, out count);
                        RequestFieldEdit_Valrinor.sellInventoryStackItems[fieldObject.Item_ID] = count + 1;
                    }
                }

                // InvenStackItem -> Sell ?? (개수만 관리하면 된다)
                IDictionaryEnumerator invenStackItemSellEnumerator = sell_inven_stack_items.GetEnumerator();
                while (invenStackItemSellEnumerator.MoveNext())
                {
                    {
                        int count = 0;
                        RequestFieldEdit_Valrinor.sellInventoryStackItems.TryGetValue((int)invenStackItemSellEnumerator.Key, out count);
                        // Inventory stack sales add their counts into the same per-ID map.
                        RequestFieldEdit_Valrinor.sellInventoryStackItems[(int)invenStackItemSellEnumerator.Key] = count + ((int)invenStackItemSellEnumerator.Value);
                    }
                }

                // InvenUniqItem -> Sell
                if (sell_inven_uniq_items.Count > 0)
                {
                    //파는거에서 유니크옵션타입공구는 못팜
                    RsDebug.LogError(eRsDebug.Field, "RsUIWindowRoomBottomEdit.UniqueItem is wrong FieldObject");
                }

                List<RsPacketInvenToZoneSkinItem> InvenToZoneSkinItems = RsFieldSkinManager.instance.GetInvenToZoneList();
                List<RsPacketZoneToInvenSkinItem> ZoneToInvenSkinItems = RsFieldSkinManager.instance.GetZoneToInvenList();
                List<RsPacketZoneToSellSkinItem> ZoneToSellSkinItems = RsFieldSkinManager.instance.GetZoneToSellList();
                List<RsPacketInvenToSellSkinItem> InvenToSellSkinItems = RsFieldSkinManager.instance.GetInvenToSellList();

                // Unlike the Client path, each skin sale adds its own Count here.
                for(int j=0 ; j < InvenToSellSkinItems.Count; ++j){
                    RsPacketInvenToSellSkinItem sellitem = InvenToSellSkinItems[j];
                    int count = 0;
                    if (false == RequestFieldEdit_Valrinor.sellInventoryStackItems.TryGetValue(sellitem.Item_ID, out count))
                    {
                        RequestFieldEdit_Valrinor.sellInventoryStackItems.Add(sellitem.Item_ID, sellitem.Count);
                    }
                    else
                    {
                        RequestFieldEdit_Valrinor.sellInventoryStackItems[sellitem.Item_ID] = count + sellitem.Count;
                    }
                }

                // Each skin list is assigned only when it has entries. Otherwise the request field
                // keeps whatever FieldEditReq starts with.
                if (InvenToZoneSkinItems.Count > 0)
                {
                    RequestFieldEdit_Valrinor.changeSkin = new List<ZoneSkinInfo>();
                    
                    foreach (RsPacketInvenToZoneSkinItem skinitem in InvenToZoneSkinItems)
                    {
                        ZoneSkinInfo data = new ZoneSkinInfo();
                        data.zoneId = skinitem.SkinItem_ZoneID;
                        data.type = skinitem.SkinType;
                        data.skinItemId = skinitem.Item_ID;
                        RequestFieldEdit_Valrinor.changeSkin.Add(data);
                    }
                }
                if (ZoneToInvenSkinItems.Count > 0)
                {
                    RequestFieldEdit_Valrinor.storeSkin = new List<ZoneSkinInfo>();
                    
                    foreach (RsPacketZoneToInvenSkinItem skinitem in ZoneToInvenSkinItems)
                    {
                        ZoneSkinInfo data = new ZoneSkinInfo();
                        data.zoneId = skinitem.SkinItem_ZoneID;
                        data.type = skinitem.SkinType;
                        data.skinItemId = skinitem.Item_ID;
                        RequestFieldEdit_Valrinor.storeSkin.Add(data);
                    }
                }
                if (ZoneToSellSkinItems.Count > 0)
                {
                    RequestFieldEdit_Valrinor.sellSkin = new List<ZoneSkinInfo>();
                    foreach (RsPacketZoneToSellSkinItem skinitem in ZoneToSellSkinItems)
                    {
                        ZoneSkinInfo data = new ZoneSkinInfo();
                        data.zoneId = skinitem.SkinItem_ZoneID;
                        data.type = skinitem.SkinType;
                        data.skinItemId = skinitem.Item_ID;
                        RequestFieldEdit_Valrinor.sellSkin.Add(data);
                    }
                }

                // The request holds newly built ZoneSkinInfo objects, so clearing the manager's
                // lists leaves it intact.
                RsFieldSkinManager.instance.GetInvenToZoneList().Clear();
                RsFieldSkinManager.instance.GetZoneToInvenList().Clear();
                RsFieldSkinManager.instance.GetZoneToSellList().Clear();
                RsFieldSkinManager.instance.GetInvenToSellList().Clear();
            }

			this.SetFocusedItemClientKey( 0 ) ;

            RsTask.Get.Request(this._Room_Edit_Valrinor(), 100);
        }
	}

    /// <summary>
    /// Reopens the keyed wait window, waits for the request and its handler, then ends RoomEdit
    /// mode. Closing the wait window is left to a separate task queued at next.
    /// </summary>
    private IEnumerator _Room_Edit_Valrinor()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_Room_Edit_Valrinor", true);
        yield return RsNetwork.Get.RequestValrinor<FieldEditRes>(
            this.RequestFieldEdit_Valrinor,
            this.OnRes_FieldEdit_Valrinor);
        RsUIMode.End(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);

        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(this._Room_Edit_Valrinor_Finish(), 100, 0));
        yield return null;
    }

    private IEnumerator _Room_Edit_Valrinor_Finish()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_Room_Edit_Valrinor", false);

        yield break;
    }

    /// <summary>
    /// Same flow as OnRes_FieldEdit_Client, except that the money difference comes from data.money.
    /// </summary>
    public eCommonResponse OnRes_FieldEdit_Valrinor(Ref_CmdResult cmdResult, FieldEditRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, false);
            Debug.LogError(cmdResult);
            return eCommonResponse.NextExecute;
        }

        UserMoney adjustMoney = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(data.money);
        CDHudDisplay.SettingBegin(adjustMoney, true);

        RsGlobalUserMgr.Get.MyData.UpdateByFieldEdit(data);

        int priceCount = 0;
        RsUIWindowRoomTop windowRoomTop = RsUIMode.WindowRoomTop;
        if (windowRoomTop != null && RsUIPanelResultObjMgr.Get != null)
        {
            if (adjustMoney.gold > 0)
            {
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, adjustMoney.gold, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref priceCount, false, windowRoomTop.EditGoldWorldPos);
            }
            if (adjustMoney.cashFree + adjustMoney.cashPay > 0)
            {
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, adjustMoney.cashFree + adjustMoney.cashPay, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref priceCount, false, windowRoomTop.EditCashWorldPos);
            }
            if (adjustMoney.heart > 0)
            {
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, adjustMoney.heart, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref priceCount, false, windowRoomTop.EditHeartWorldPos);
            }
        }
        CDHudDisplay.SettingEnd();

        ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, true);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Tracks the visibility that was last applied. Repeated hides or shows then skip toggling the
    /// groups.
    /// </summary>
    private bool isShowUI = true;
    public void hideEditUI()
    {
        if (isShowUI)
        {
            isShowUI = false;
            foreach (GameObject go in UIGroups)
                if (go)
                    go.SetActive(false);
        }
    }

    public void showEditUI()
    {
        if (!isShowUI)
        {
            isShowUI = true;
            foreach (GameObject go in UIGroups)
                if (go)
                    go.SetActive(true);
        }
    }
    
    /// <summary>
    /// Looks up the focused item in the user's live inventory, not the edit copy. If it exists, the
    /// skin manager puts it into a slot and ObjectManager enters skin edit mode directly.
    /// currentSubstate and SubState are not changed.
    /// </summary>
    public void SetCurrentSkinsInvenSlot()
    {
        CDInventoryItem item = RsGlobalUserMgr.Get.MyData.Inventory.GetItem( FocusedItemClientKey);
        if (item != null)
        {
			RsFieldSkinManager.instance.OnEdit_InvenToSkinSlot(FocusedItemClientKey);
            ObjectManager.instance.SetEditSkinMode();
        }
    }

    public void ClearCurrentSkinsInvenSlot( Type_ItemPlaceSkinType type )
    {
    }

	public void SetFocusedItemClientKey(long key)
	{
		this.FocusedItemClientKey = key;
	}

	/// <summary>
	/// Enables the tween player only when it is not already active and enabled.
	/// </summary>
	public void ShowBottomInven()
	{
		if (!BottomInven.isActiveAndEnabled)
		{
			BottomInven.SelfEnable();
		}
	}
}
