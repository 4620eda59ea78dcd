/*
 * Runs the dress-room window, where the player previews outfit changes and character-appearance
 * changes on a copy of their character and then sends them to the server. Every preview edit goes
 * to `CDEditMode.Get.EditCharactrEquip` and `EditProfile`, while `RsGlobalUserMgr.Get.MyData`
 * keeps the committed state. The window compares the two to decide whether confirm and rollback
 * are offered. Equipment changes and queued sells go out through `_CharPreviewItemEquip`, and body
 * type, body colour and face-skin changes go through `_CharacterEditChangeBuy`. Each request has a
 * Valrinor variant and a client variant, and each response handler copies the result into the live
 * data before refreshing the buff comparison. `IsDressRoom` selects which of the two editing modes
 * the shared buttons and rollback act on.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections.Generic;
using ZenteDex.GameContext;
using eEquip = ZenteDex.Network.RsDBChar.eEquip;

[ContextLinkAttribute(typeof(CDEditMode))]
public class RsUIWindowDressRoom : RsUIWindow
{
	public RsObjectHandler		ObjectHandler;
	public RsUILayoutScrollView	SlotLayout;
	public RsUIButton 			btn_edit;
	public RsUIButton 			btn_dress;

	[HideInInspector]public RsUISubStateHandler SubStateHandlerEdit;
	[HideInInspector]public RsUISubStateHandler SubStateHandlerDress;
	[HideInInspector]public RsUITweenAnimPlayer BuffTweenAnimPlayer;

	/// <summary>
	/// Indexed by `(int)eEquip` in `PreviewCharAddEquip`, so the inspector order of these slots
	/// must follow the `eEquip` order.
	/// </summary>
	public RsUIBaseItemSlotInfo[]	EquipSlotInfo;
	/// <summary>
	/// Indices 0, 1 and 2 are set for clothes, hair and eye in `ShowEquipItemInfo`, and
	/// `OnHideBefore` turns on only index 3.
	/// </summary>
	public UIToggle[]				ToggleDressSkinType;
	public UIToggle					ToggleEditBodyType;
	public RsUILayoutScrollView		CharacterEditSlotLayout;

	/// <summary>
	/// True while the outfit list is being edited and false while the body type, colour and
	/// face-skin editor is active. `RollBack`, `OnCharPreviewItemEquip` and `OpenComfirmPopup`
	/// branch on it.
	/// </summary>
	private bool				IsDressRoom = true;

	private RsObjectChar		m_Character;
	/// <summary>
	/// Lazily finds the `RsObjectChar` under `ObjectHandler` and caches it. Assigning null forces a
	/// new lookup, which is done after the preview body is rebuilt for another body type.
	/// </summary>
	private RsObjectChar		Character				
	{
		get 
		{
			if(m_Character == null && ObjectHandler != null)
			{
				m_Character = ObjectHandler.GetComponentInChildren<RsObjectChar>();
			}
			return m_Character;
		}
		set{m_Character = value;}
	}

	/// <summary>
	/// Holds the layout items built by whichever `UpdateLayoutScroll` overload ran last. The outfit
	/// overload fills it with dress-room slots and the part overload fills it with character-change
	/// slots. `ShowEquipItemInfo` and `SettingIndicator` read it.
	/// </summary>
	private List<RsUILayoutItem>	m_DressItemDatas = new List<RsUILayoutItem>();

	/// <summary>
	/// Fills the outfit grid with one slot per item, then pads it with empty slots up to the
	/// inventory's unique-slot capacity. A null list or a missing `SlotLayout` leaves the grid
	/// untouched.
	/// </summary>
	public void UpdateLayoutScroll(List<CDInventoryUniqItem> DisplayItems, bool bShowPosSave = true)
	{
		if(SlotLayout != null && DisplayItems != null)
		{
			List<RsUILayoutItem.DrawData> ListPlayLayoutDatas = new List<RsUILayoutItem.DrawData>();
			for(int i=0 ; i<DisplayItems.Count ; i++)
			{
				ListPlayLayoutDatas.Add(new RsUILayoutDressRoomSlot.ItemSlotData(DisplayItems[i]));
			}
			// For example, a capacity of 30 with 12 items gives 18 padding slots. When there are
			// more items than the capacity the result is negative and no padding is added.
			int nEmptySlot = RsGlobalUserMgr.Get.MyData.Inventory.MaxUniqueSlotCount - DisplayItems.Count;
			if(nEmptySlot>0)
			{
				for(int i=0 ; i<nEmptySlot ; i++)
				{
					ListPlayLayoutDatas.Add(new RsUILayoutDressRoomSlot.ItemSlotData(true));
				}
			}
			// The returned layout items replace `m_DressItemDatas`, so `SettingIndicator` runs
			// afterwards to mark the new slots.
			m_DressItemDatas = SlotLayout.AutoSettingLayout(bShowPosSave, ListPlayLayoutDatas.Count, ListPlayLayoutDatas);
			SettingIndicator();
		} //if(SlotLayout != null && DisplayItems != null)
	}
	
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		if(m_BuffListView != null)
		{
			// Passing `true` also collects inactive children, so the pool of buff rows exists even
			// while the list view is hidden. `SetBuffInfo` fills these rows by index.
			m_ItemBuffs = m_BuffListView.GetComponentsInChildren<RsUIListViewItemBuff>(true);
		}
		SetContext(CDEditMode.Get);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		IsDressRoom = true;
		// Hides the room character and friend avatars while the window is open. `OnHideBefore`
		// turns them back on.
		RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
		if(RsFriendAvatarManager.GET != null)
			RsFriendAvatarManager.GET.SetActiveAll(false);

		if(ObjectHandler != null) ObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false);
		UpdateButtonState(true);

		// Clears every equipment slot icon before `RollBack` refills them from the committed
		// equipment.
		foreach(RsUIBaseItemSlotInfo TempSlot in EquipSlotInfo)
		{
			TempSlot.EmptySlot();
		}
		
		// The edit session must be initialised before `RollBack`, because every later step reads
		// or writes `CDEditMode.Get` data.
		CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.DressRoom, new Ref_ItemType[]{Ref_ItemType.CLOTHITEM});
		
		CurListItemCharSkinType = Type_ItemCharSkinType.ALL;
		// `IsDressRoom` was set to true just above, so this rollback takes the outfit branch and
		// rebuilds the dress item list.
		RollBack();
		UpdateCharEditItemList();
		// `DefaultBuffValue` must come first, because `EditEquipBuffValue` ends in
		// `CompareBuffValue`, which reads the `DefaultBuffDic` built here.
		DefaultBuffValue();
		EditEquipBuffValue();
		

		// Loads the character-change price and discount that `OnCharPreviewItemEquip` charges when
		// the appearance editor is confirmed.
		CharacterEditSetPrice();
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		// Drops any indicator request, so the next opening only highlights slots asked for again.
		FocusItemIDList.Clear();
		FocusItemType = Ref_ItemType.Max;
		
		// Ends the edit session started in `OnShowAfter` and restores the room character and
		// avatars hidden there.
		CDEditMode.Get.End(CDEditMode.eKind.DressRoom);
		RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
		if(RsFriendAvatarManager.GET != null)
			RsFriendAvatarManager.GET.SetActiveAll(true);
		// Resets the remembered scroll position of every outfit tab and every part tab, so the
		// next opening starts at the top.
		ScrollPositionAll = Vector2.zero;
		ScrollPositionEye = Vector2.zero;
		ScrollPositionHair = Vector2.zero;
		ScrollPositionCloth = Vector2.zero;
		ScrollPositionBodyType = Vector2.zero;
		ScrollPositionBodyColor = Vector2.zero;
		ScrollPositionSkin = Vector2.zero;
		SlotLayout.SetShowPosition(Vector2.zero);
		CharacterEditSlotLayout.SetShowPosition(Vector2.zero);

		// Leaves only the fourth skin-type toggle on, to match the `ALL` list that `OnShowAfter`
		// selects.
		ToggleDressSkinType[0].Set(false);
		ToggleDressSkinType[1].Set(false);
		ToggleDressSkinType[2].Set(false);
		ToggleDressSkinType[3].Set(true);
	}

	/// <summary>
	/// While changes are pending (`true`), the mode-switch buttons are disabled and confirm and
	/// rollback are enabled; `false` does the reverse. The method does nothing during the starting
	/// tutorial.
	/// </summary>
	private void UpdateButtonState(bool bCharItemChange)
	{
		if(Constants.IsStartTutorial)
			return;

		btn_edit.enabled = !bCharItemChange;
		btn_dress.enabled = !bCharItemChange;

		CDEditMode.Get.EditCharactrEquip.IsEnabledConfirm = bCharItemChange;
		CDEditMode.Get.EditCharactrEquip.IsEnabledRollback = bCharItemChange;
	}

	/// <summary>
	/// Maps each skin type to the items that appear in that tab. `SetByUniqueItem` rebuilds it with
	/// exactly the keys `EYE`, `HAIR`, `CLOTHES` and `ALL`.
	/// </summary>
	protected Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>>	SkinItemDic = new Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>>();

	/// <summary>
	/// The skin-type tab currently shown. `SelectSkinType` uses it to decide which scroll position
	/// to save before switching.
	/// </summary>
	Type_ItemCharSkinType		CurListItemCharSkinType;
	Vector2						ScrollPositionAll = Vector2.zero;
	Vector2						ScrollPositionEye = Vector2.zero;
	Vector2						ScrollPositionHair = Vector2.zero;
	Vector2						ScrollPositionCloth = Vector2.zero;

	/// <summary>
	/// `CurEquipItem` collects the inventory items worn in the preview. `SellItemList` holds items
	/// queued for sale, which stay out of the list until the server confirms the sale.
	/// </summary>
	List<CDInventoryUniqItem>	CurEquipItem = new List<CDInventoryUniqItem>();
	List<CDInventoryUniqItem>	SellItemList = new List<CDInventoryUniqItem>();
	/// <summary>
	/// Sorts the inventory into per-tab lists. Items worn in the preview and items queued for sale
	/// are left out of every list, and the rest go into `ALL` and into the list for their skin
	/// type.
	/// </summary>
	void SetByUniqueItem(List<CDInventoryUniqItem> UniqueItems)
	{
		SkinItemDic.Clear();
		List<CDInventoryUniqItem> ListItem = new List<CDInventoryUniqItem>();
		List<CDInventoryUniqItem> ListDress = new List<CDInventoryUniqItem>();
		List<CDInventoryUniqItem> ListEye = new List<CDInventoryUniqItem>();
		List<CDInventoryUniqItem> ListHair = new List<CDInventoryUniqItem>();

		CurEquipItem.Clear();

		// A single enumerator over the preview equipment is reused for every item: `Reset` rewinds
		// it before each scan.
		IDictionaryEnumerator Enum = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();

		for(int i = 0 ; i < UniqueItems.Count ; i++)
		{
			DBC_ItemData ItemData = DBC_ItemData.GetData(UniqueItems[i].Item_ID);

			bool bEquip = false;
			Enum.Reset();
			while(Enum.MoveNext())
			{
				CDEquipItem EquipItem = Enum.Value as CDEquipItem;
				if(UniqueItems[i].Item_UniqueKey == EquipItem.Item_UniqueKey)
				{
					CurEquipItem.Add(UniqueItems[i]);
					bEquip = true;
				}
			}
			
			if(bEquip)
				continue;

			// Items already queued for sale stay out of the list, so the player cannot equip or
			// sell them twice before applying.
			bool bSell = false;
			
			for(int j = 0 ; j < SellItemList.Count ; j++)
			{
				if(UniqueItems[i].Item_UniqueKey == SellItemList[j].Item_UniqueKey)
				{
					bSell = true;
				}
			}
			
			if(bSell)
				continue;

			// Skin types other than eye, hair and clothes still appear under `ALL` but in no
			// specific tab.
			ListItem.Add(UniqueItems[i]);
			switch( ItemData.SkinType )
			{
			case Type_ItemCharSkinType.EYE: ListEye.Add(UniqueItems[i]); break;
			case Type_ItemCharSkinType.HAIR: ListHair.Add(UniqueItems[i]); break;
			case Type_ItemCharSkinType.CLOTHES: ListDress.Add(UniqueItems[i]); break;
			}
		} 
		SkinItemDic.Add(Type_ItemCharSkinType.EYE, ListEye);
		SkinItemDic.Add(Type_ItemCharSkinType.HAIR, ListHair);
		SkinItemDic.Add(Type_ItemCharSkinType.CLOTHES, ListDress);
		SkinItemDic.Add(Type_ItemCharSkinType.ALL, ListItem);

		// The used-slot count is the number of listed items, so worn and queued-for-sale items do
		// not count against the dress-room capacity.
		CDEditMode.Get.EditInventory.SetUniqueSlotCountInfo(ListItem.Count, RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID);
	}

	/// <summary>
	/// Rebuilds the preview model from the edit equipment and sets the `IsEquip*` flags from which
	/// slots are present.
	/// </summary>
	public void UpdateCharacterEquip()
	{
		ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
		CDEditMode.Get.EditCharactrEquip.IsEquipEye = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(eEquip.Eye) ? true : false;
		CDEditMode.Get.EditCharactrEquip.IsEquipHair = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(eEquip.Hair) ? true : false;
		CDEditMode.Get.EditCharactrEquip.IsEquipDress = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(eEquip.Clothes) ? true : false;
	}

	/// <summary>
	/// Reloads the inventory sorted for the current character, rebuilds the tab lists, and redraws
	/// the current tab.
	/// </summary>
	public void UpdateDressItemList()
	{
		SetByUniqueItem( RsGlobalUserMgr.Get.MyData.Inventory.SortByIndexUniqItems((int)RsGlobalUserMgr.Get.MyData.Char.Char_ID) );
		SelectSkinType(CurListItemCharSkinType);
	}

	/// <summary>
	/// Saves the scroll position of the tab being left into its field and restores the saved
	/// position of the tab being entered. The tab list is then redrawn. Calling it with the current
	/// tab keeps its position and only refreshes the list.
	/// </summary>
	public void SelectSkinType(Type_ItemCharSkinType SkinType)
	{
		switch(CurListItemCharSkinType)
		{
			case Type_ItemCharSkinType.CLOTHES:
				ScrollPositionCloth = SlotLayout.GetShowPosition();
				break;
			case Type_ItemCharSkinType.EYE:
				ScrollPositionEye = SlotLayout.GetShowPosition();
				break;
			case Type_ItemCharSkinType.HAIR:
				ScrollPositionHair = SlotLayout.GetShowPosition();
				break;
			case Type_ItemCharSkinType.ALL:
				ScrollPositionAll = SlotLayout.GetShowPosition();
				break;
		}
		CurListItemCharSkinType = SkinType;
		switch(SkinType)
		{
			case Type_ItemCharSkinType.CLOTHES:
				SlotLayout.SetShowPosition(ScrollPositionCloth);
				break;
			case Type_ItemCharSkinType.EYE:
				SlotLayout.SetShowPosition(ScrollPositionEye);
				break;
			case Type_ItemCharSkinType.HAIR:
				SlotLayout.SetShowPosition(ScrollPositionHair);
				break;
			case Type_ItemCharSkinType.ALL:
				SlotLayout.SetShowPosition(ScrollPositionAll);
				break;
		}

		// `TryGetValue` leaves the list null for a key that is not present, and
		// `UpdateLayoutScroll` then draws nothing.
		List<CDInventoryUniqItem> ListItem = null;
		SkinItemDic.TryGetValue(SkinType, out ListItem);
		UpdateLayoutScroll(ListItem);
	}

	/// <summary>
	/// Switches to the appearance editor and forces the body-type tab to redraw even if it was the
	/// last tab shown.
	/// </summary>
	public void OnClickSceneCharacter()
	{
		IsDressRoom = false;
		SelectPartType(Type_CharPartType.BODYTYPE, true);
		RefreshGuideText();
	}

	/// <summary>
	/// Switches back to outfit editing and rebuilds the item list from the current preview
	/// equipment.
	/// </summary>
	public void OnClickSceneDressRoom()
	{
		IsDressRoom = true;
		UpdateDressItemList();
		UpdateCharEditTagState();
	}

	/// <summary>
	/// Both buttons go through `OpenComfirmPopup`. Only the close button also ends the dress-room
	/// mode.
	/// </summary>
	public void OnClickChangePopUp()
	{
		OpenComfirmPopup(false);
	}

	public void OnClickClose()
	{
		OpenComfirmPopup(true);
	}

	/// <summary>
	/// With unapplied changes, Yes applies them before opening the dye window, No opens it without
	/// applying, and Cancel stays in the dress room.
	/// </summary>
	public void OnClickOpenDye()
	{
		if (CDEditMode.Get.EditCharactrEquip.IsEnabledConfirm)
		{
			RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Confirm,
							(msgBox, result) =>
			{
				if (result == Type_MessageBoxResult.Yes)
				{
					OnCharPreviewItemEquip();
					OpenDyeUI();
				}
				else if (result == Type_MessageBoxResult.No)
				{
					OpenDyeUI();
				}
				else if (result == Type_MessageBoxResult.Cancel)
				{
				}
			});
		}
		else
		{
			OpenDyeUI();
		}
	}
	
	/// <summary>
	/// Closes this window and opens the dye window on the first colour potion found. With no
	/// potion, a failure message is shown and the dress room stays open.
	/// </summary>
	void OpenDyeUI()
	{
		List<CDInventoryStackItem> colorDyes = RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByItemUseAloneType(Type_ItemUseAloneType.COLORPOTION);
		if (colorDyes.Count > 0)
		{
			RsUIWindow.CloseWindow(this);
			RsUIMode.WindowDyeMain.OpenDyeItemUI(colorDyes[0]);
		}
		else
		{
			RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Move_To_Dye_Failed);
		}
	}
	
	/// <summary>
	/// With no pending changes, the method only ends the mode when `bClose` is true. With pending
	/// changes, the prompt depends on the current mode.
	/// </summary>
	void OpenComfirmPopup(bool bClose = false)
	{
		if (CDEditMode.Get.EditCharactrEquip.IsEnabledConfirm)
		{
			// In outfit mode, Yes applies the changes and hands `SubStateHandlerEdit` to the apply
			// coroutine so it can switch state after the reply. No skips applying. Both clear
			// `IsDressRoom`.
			if(IsDressRoom) 
			{
				RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Confirm,
								(msgBox, result) =>
								{
									if (result == Type_MessageBoxResult.Yes)
									{
										BuffTweenAnimPlayer.SelfDisable();
										OnCharPreviewItemEquip(SubStateHandlerEdit);
										IsDressRoom = false;

										if(bClose)
											RsUIMode.End(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
									}
									else if (result == Type_MessageBoxResult.No)
									{
										IsDressRoom = false;
										BuffTweenAnimPlayer.SelfDisable();

										if(bClose)
											RsUIMode.End(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
									}
									else if (result == Type_MessageBoxResult.Cancel)
									{
									}
								});
			}
			else
			{
				// In the appearance editor, Yes discards the edits through `RollBack` and returns
				// to the outfit state. This prompt has no No branch.
				RsString.MsgBox(Ref_MessageBox.Dressroom_Change_Exit_Confirm,
								(msgBox, result) =>
								{
									if (result == Type_MessageBoxResult.Yes)
									{
										IsDressRoom = true;
										RollBack();
										SubStateHandlerDress.OnSettingSubState();
										if(bClose)
											RsUIMode.End(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
									}
									else if (result == Type_MessageBoxResult.Cancel)
									{
									}
								});
			}
		}
		else
		{
			if(bClose)
				RsUIMode.End(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
		}
	}
	/// <summary>
	/// Rotates the preview through four facings. Writing (left, front) as (L, F), one clockwise
	/// click goes (L,F) → (L,back) → (R,back) → (R,F) and back to (L,F). The `else if` test is
	/// always true in its branch.
	/// </summary>
	public void OnClickCharRotCW()
	{
		if(Character != null)
		{
			if(Character.SkelAnimControl.IsDirLeft)
			{
				if(Character.SkelAnimControl.IsDirFront)
				{
					Character.SkelAnimControl.IsDirFront = false;
				}
				else
				{
					Character.SkelAnimControl.IsDirLeft = false;
				}
			} //if(ObjectHandler.SkelAnimControl.IsDirLeft)
			else if(!Character.SkelAnimControl.IsDirLeft)
			{
				if(Character.SkelAnimControl.IsDirFront)
				{
					Character.SkelAnimControl.IsDirLeft = true;
				}
				else
				{
					Character.SkelAnimControl.IsDirFront = true;
				}
			} //else if(!RsObjectCharHandler.Character.SkelAnimControl.IsDirLeft
		}
	}

	/// <summary>
	/// Steps through the same four facings in the reverse order: (L,F) → (R,F) → (R,back) →
	/// (L,back) → (L,F).
	/// </summary>
	public void OnClickCharRotCCW()
	{
		if(Character != null)
		{
			if(Character.SkelAnimControl.IsDirLeft)
			{
				if(Character.SkelAnimControl.IsDirFront)
				{
					Character.SkelAnimControl.IsDirLeft = false;
				}
				else
				{
					Character.SkelAnimControl.IsDirFront = true;
				}
			} //if(ObjectHandler.SkelAnimControl.IsDirLeft)
			else if(!Character.SkelAnimControl.IsDirLeft)
			{
				if(Character.SkelAnimControl.IsDirFront)
				{
					Character.SkelAnimControl.IsDirFront = false;
				}
				else
				{
					Character.SkelAnimControl.IsDirLeft = true;
				}
			} //else if(!RsObjectCharHandler.Character.SkelAnimControl.IsDirLeft
		}
	}

	/// <summary>
	/// Asks before discarding. The button does nothing while `IsEnabledRollback` is false, which
	/// `UpdateButtonState` sets when nothing is pending.
	/// </summary>
	public void OnClickRollBack()
	{
		if (CDEditMode.Get.EditCharactrEquip.IsEnabledRollback)
		{
			RsString.MsgBox(Ref_MessageBox.Dressroom_Revert,
							(msgBox, result) =>
							{
								if (result == Type_MessageBoxResult.Yes)
								{
									RollBack();
								}
							});
		}
	}
	
	/// <summary>
	/// Rebuilds the preview from the committed character. In outfit mode it then drops queued sells
	/// and rebuilds the list and buff comparison; in the appearance editor it resets the chosen
	/// body type and parts instead.
	/// </summary>
	void RollBack()
	{
		RollBackCharacter();
		UpdateCharacterEquip();
		
		if (IsDressRoom)
		{
			// Queued sells have already credited their price to `EditProfile`, so that profile is
			// re-initialised from the committed profile to remove the credit.
			if(SellItemList.Count > 0)
			{
				SellItemList.Clear();
				CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);
			}
			
			UpdateDressItemList();
			EditEquipBuffValue();
		}
		else
		{
			CharacterEditRollBack();
		}
		
		UpdateCharEditTagState();
		UpdateButtonState(false);
	} 

	/// <summary>
	/// Copies the committed character into the edit copy and refills its equipment item by item, so
	/// the slot icons are set too. Passing `false` defers the model refresh to the single
	/// `InitCustomObject` call at the end.
	/// </summary>
	public void RollBackCharacter()
	{
		CDEditMode.Get.EditCharactrEquip.Init(RsGlobalUserMgr.Get.MyData.Char);
		CDEditMode.Get.EditCharactrEquip.EquipItems.Clear();
		IDictionaryEnumerator Enum = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
		while(Enum.MoveNext())
		{
			CDEquipItem EquipItem = Enum.Value as CDEquipItem;
			PreviewCharAddEquip((eEquip)(int)Enum.Key, EquipItem, false);
		}
		ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
	}

	/// <summary>
	/// Shows the item in its equipment slot and adds it to the preview equipment. With `bUpdate`,
	/// it refreshes the model and the dirty state and rebuilds the list so the item leaves it.
	/// </summary>
	public void PreviewCharAddEquip(eEquip equip, CDEquipItem EquipItem, bool bUpdate = true)
	{
		EquipSlotInfo[(int)equip].SetItemSlot(EquipItem, 1);	
		CDEditMode.Get.EditCharactrEquip.AddEquip(equip, EquipItem);  
		
		if(bUpdate)
		{
			UpdateCharacterEquip();
			UpdateButtonState();
			// 장비가 변경되면 그에 따라 아이템 리스트도 업데이트 되도록 해야됨. 
			UpdateDressItemList();
		}
	} 

	/// <summary>
	/// Looks up whatever is worn in the given slot and unequips it. Returns false when the slot is
	/// empty.
	/// </summary>
	public bool EquipItemClear(eEquip ClearEquip)
	{
		CDEquipItem EquipItem = null;
		if(CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(ClearEquip, out EquipItem))	
		{
			return EquipItemClear(EquipItem);
		}
		return false;
	}

	/// <summary>
	/// Finds the worn item by unique key, removes its slot, and refreshes the model, buttons, list
	/// and buff comparison. Returns false when the inventory is full (unless `bInvelCheck` is
	/// false) or when the item is not worn.
	/// </summary>
	public bool EquipItemClear(CDInventoryUniqItem ClearItem, bool bInvelCheck = true)
	{
		if(bInvelCheck && CDEditMode.Get.EditInventory.IsDressRoomInvenFull)
		{
			RsString.MsgBox(Ref_MessageBox.SkinItem_Change_Failed_Inventory_IsFull);
			return false;
		}
		// The dictionary is modified inside the loop only just before `return`, so the enumerator
		// is not advanced after the change.
		IDictionaryEnumerator Enum = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();
		while(Enum.MoveNext())
		{
			CDEquipItem EquipItem = Enum.Value as CDEquipItem;
			if(EquipItem.Item_UniqueKey == ClearItem.Item_UniqueKey)
			{
				CDEditMode.Get.EditCharactrEquip.EquipItems.Remove((eEquip)(int)Enum.Key);
				UpdateCharacterEquip();
				UpdateButtonState();
				UpdateDressItemList();
				EditEquipBuffValue();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// In outfit mode this only starts the apply coroutine. In the appearance editor it checks that
	/// the player can afford the change and then asks for payment confirmation.
	/// </summary>
	public void OnCharPreviewItemEquip(RsUISubStateHandler SubStateHandler = null)
	{
		if(IsDressRoom)
		{
			RsTask.Get.Request(_CharPreviewItemEquip(SubStateHandler));
		}
		else
		{
			Ref_PriceType PriceType = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType;
			// The charge is the buy price minus the discount computed in CharacterEditSetPrice, so
			// this matches the priceValue sent to the non-Valrinor server in _CharacterEditChangeBuy.
			int Value = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue - CDEditMode.Get.EditCharactrEquip.ChangeSalePriceValue;
			// The call with `true` is used here as an affordability test. The response handlers
			// call `PaymentPrice` with `false` after the server accepts the change.
			if(!RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(PriceType, Value, true))
			{
				RsUtil.ShowNotEnoughValueMsgBox (PriceType);
				return;
			}

			DBC_PriceType PriceData = DBC_PriceType.GetData((int)CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType);
			// `Value` and the currency name fill the confirm message. Yes leads to
			// `CharacterEditItemApply`.
			RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, CharacterEditItemApply, Value, PriceData.Name);
		}
	}

	/// <summary>
	/// Sends the preview equipment and the queued sells, waiting for the reply behind the
	/// packet-wait window. The optional sub-state handler is switched only after the request
	/// finishes.
	/// </summary>
	private IEnumerator _CharPreviewItemEquip(RsUISubStateHandler SubStateHandler = null)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			CharChangeEquipReq req = new CharChangeEquipReq();
			req.chagedEquipments = new List<ChangingEquipmentInfo>();
			req.chagedEquipments.Clear();

			// The Valrinor request carries only the slots that changed, as (old key, new key)
			// pairs, with 0 for an empty slot. For example, removing hair with key 101 sends {old
			// 101, new 0}, and an unchanged slot sends nothing.
			eEquip[] equipValues = System.Enum.GetValues( typeof(eEquip) ) as eEquip[];
			for(int i = 0; i < equipValues.Length; ++i)
			{
				if( equipValues[i] == eEquip.Max ) continue;

				CDEquipItem oldEquipItem;
				RsGlobalUserMgr.Get.MyData.Char.EquipItems.TryGetValue(equipValues[i], out oldEquipItem);
				CDEquipItem newEquipItem;
				CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(equipValues[i], out newEquipItem);

				long oldItemUniqueKey = 0;
				long newItemUniqueKey = 0;
				if(oldEquipItem != null)
				{
					oldItemUniqueKey = oldEquipItem.Item_UniqueKey;
				}
				if(newEquipItem != null)
				{
					newItemUniqueKey = newEquipItem.Item_UniqueKey;
				}

				if(oldItemUniqueKey != newItemUniqueKey)
				{
					ChangingEquipmentInfo info = new ChangingEquipmentInfo();
					info.oldItemId = oldItemUniqueKey;
					info.newItemId = newItemUniqueKey;
					req.chagedEquipments.Add(info);
				}
			}
			
			// The sell list is created only when something is queued, so with no sells
			// `sellDressroomItemIds` is left unset.
			if(SellItemList.Count > 0)
			{
				req.sellDressroomItemIds = new List<long>();
			}
			for(int i=0; i<SellItemList.Count; ++i)
			{
				req.sellDressroomItemIds.Add(SellItemList[i].Item_UniqueKey);
			}

			yield return RsNetwork.Get.RequestValrinor<CharChangeEquipRes>(req, Res_CharPreviewItemEquip_Valrinor);	
		}
		else
		{
			Req_CharEquipChange req = new Req_CharEquipChange();
			// The non-Valrinor request carries the complete set of equipped unique keys, not a diff;
			// the response handler rebuilds the equipment from that full list.
			req.charEquipChangeList.Clear();
		
			IDictionaryEnumerator Enum = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();
			while(Enum.MoveNext())
			{
				CDEquipItem EquipItem = Enum.Value as CDEquipItem;
				req.charEquipChangeList.Add( EquipItem.Item_UniqueKey );
			}

			for(int i=0; i<SellItemList.Count; ++i)
			{
				req.sellUniqItems.Add(SellItemList[i].Item_UniqueKey, SellItemList[i].Item_ID);
			}
			
			yield return RsNetwork.Get.Request<Res_CharEquipChange>(req, Res_CharPreviewItemEquip_Client);
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);

		// Runs after the response handler has copied the new state, so the next sub-state sees the
		// updated character.
		if(SubStateHandler != null)
		{
			SubStateHandler.OnSettingSubState();
		}
	}
	
	/// <summary>
	/// On success, copies money and deco points from the reply, swaps each changed slot in the live
	/// equipment, and drops sold items from both inventories. It then refreshes the room objects,
	/// buttons and buffs. On failure it returns `NextExecute` and changes nothing.
	/// </summary>
	public eCommonResponse Res_CharPreviewItemEquip_Valrinor(Ref_CmdResult cmdResult, CharChangeEquipRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if(cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.Profile.SetDecoPoint (res.decoInfo);
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB (res.money);

		// 장비 변경
		if(res.chagedEquipments != null)
		{
			foreach(ChangingEquipmentInfo info in res.chagedEquipments)
			{
				long oldItemUniqueKey = info.oldItemId;
				long newItemUniqueKey = info.newItemId;

				// The old item is removed by unique key first. The new item is then rebuilt from
				// the inventory entry and placed in the slot its skin type maps to.
				RsGlobalUserMgr.Get.MyData.Char.RemoveEquipByUniqueKey(oldItemUniqueKey);

				CDInventoryUniqItem invenItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(newItemUniqueKey);
				if(invenItem != null)
				{
					CDEquipItem targetItem = new CDEquipItem();
					RsNetFunction.CopyTo(targetItem, invenItem);
					
					RsGlobalUserMgr.Get.MyData.Char.AddEquip(GetItemEquipType(invenItem), targetItem);
				}
				else
				{
					// A new key of 0 means the slot was emptied, so only a nonzero key without an
					// inventory entry is logged.
					if(newItemUniqueKey != 0)
					{
						RsDebug.LogError(eRsDebug.Network, "RsUIWindowDressRoom.Res_CharPreviewItemEquip_Valrinor [ invenItem is null. UniqueKey = {0} ]", newItemUniqueKey);
					}
				}
			}
		}

		// 아이템 판매
		SellItemList.Clear();
		RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems( res.sellDressroomItemIds );
		CDEditMode.Get.EditInventory.UpateRemoveUniqueItems( res.sellDressroomItemIds );
		// Worn items stay in the unique list, so they are subtracted here to keep the slot count
		// in line with `SetByUniqueItem`. For example, 20 unique items with 3 worn count as 17.
		CDEditMode.Get.EditInventory.SetUniqueSlotCountInfo( CDEditMode.Get.EditInventory.UniqueItemList.Count - CDEditMode.Get.EditCharactrEquip.EquipItems.Count, RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID);
		
		RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
		
		// 버프 업데이트
		UpdateButtonState();
		// The committed equipment has changed, so the owned-buff baseline is rebuilt before the
		// preview is compared against it.
		DefaultBuffValue();		// 보유버프 초기화
		EditEquipBuffValue();	// 현재 장착 버프 갱신
		
		// 캐릭터 정보 뿌려주기
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
		// If the dye window is open, its model is refreshed from the new committed equipment.
		if(RsUIMode.WindowDyeMain.IsShowWindow)
		{
			RsUIMode.WindowDyeMain.ObjectHandler.InitCustomObject(RsGlobalUserMgr.Get.MyData.Char);
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Rebuilds the committed equipment from the full key list in the reply, adds the currency
	/// amounts returned for sold items, and removes the sold unique items from both inventories.
	/// </summary>
	public eCommonResponse Res_CharPreviewItemEquip_Client(Ref_CmdResult cmdResult, Res_CharEquipChange res, System.EventArgs args)
	{
		if(cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		
		RsGlobalUserMgr.Get.MyData.Char.EquipItems.Clear();
		for(int i= 0 ; i < res.charEquipChangeList.Count ; i ++ )
		{
			CDInventoryUniqItem InvenItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(res.charEquipChangeList[i]);
			CDEquipItem TagertItem = new CDEquipItem();
			RsNetFunction.CopyTo(TagertItem, InvenItem);
			RsGlobalUserMgr.Get.MyData.Char.AddEquip(GetItemEquipType(InvenItem), TagertItem);				// 아이템에 맞는 부위로 찾기
		}
		
		SellItemList.Clear();
		RsGlobalUserMgr.Get.MyData.Profile.AddPrice(res.addGold, res.addCashFree, res.addCashPay, res.addHeart);
		// An empty dictionary is passed as the first argument, so `UpdateRemoveItems` is given
		// only the sold unique items.
		Dictionary<int, int> n = new Dictionary<int, int>();
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateRemoveItems(n, res.sellUniqItems);
		CDEditMode.Get.EditInventory.UpdateRemoveItems(n, res.sellUniqItems);
		
		RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
		
		// 버프 업데이트
		UpdateButtonState();
		DefaultBuffValue();		// 보유버프 초기화
		EditEquipBuffValue();	// 현재 장착 버프 갱신
		
		// 캐릭터 정보 뿌려주기
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Maps an item's skin type to its equipment slot. Any other skin type falls back to `Clothes`.
	/// </summary>
	public eEquip GetItemEquipType(CDInventoryUniqItem item)
	{
		switch(item.ItemData.SkinType)
		{
			case Type_ItemCharSkinType.HAIR: return eEquip.Hair;
			case Type_ItemCharSkinType.EYE: return eEquip.Eye;
			case Type_ItemCharSkinType.CLOTHES: return eEquip.Clothes;
		}
		return eEquip.Clothes;
	}

	public void OnClickEquipItemClothes()
	{
		ShowEquipItemInfo(eEquip.Clothes);
	}

	public void OnClickEquipItemHair()
	{
		ShowEquipItemInfo(eEquip.Hair);
	}

	public void OnClickEquipItemEye()
	{
		ShowEquipItemInfo(eEquip.Eye);
	}

	/// <summary>
	/// Opens the info window for the item worn in the slot, if any, and brings the matching entry
	/// into view. In the `ALL` tab it scrolls to the first listed item of that skin type; in
	/// another tab it switches to the slot's tab and turns on its toggle.
	/// </summary>
	private void ShowEquipItemInfo(eEquip equip)
	{
		CDEquipItem Item = null;
		if(CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(equip, out Item))
		{
			Item.ItemState = eItemState.None;
			Item.ItemState = eItemState.IsEquip;
			ShowItemInfo(Item);
		}

		// An equipment slot other than clothes, eye or hair leaves this at `ALL`. Such a slot then
		// never triggers a tab switch below.
		Type_ItemCharSkinType Peet = Type_ItemCharSkinType.ALL;
		if(equip == eEquip.Clothes) Peet = Type_ItemCharSkinType.CLOTHES;
		else if(equip == eEquip.Eye) Peet = Type_ItemCharSkinType.EYE;
		else if(equip ==  eEquip.Hair) Peet  = Type_ItemCharSkinType.HAIR;

		
		if(CurListItemCharSkinType == Type_ItemCharSkinType.ALL)
		{
			foreach(RsUILayoutItem TempLayoutItem in m_DressItemDatas)
			{
				RsUILayoutDressRoomSlot.ItemSlotData SlotData = TempLayoutItem.mDrawData as RsUILayoutDressRoomSlot.ItemSlotData;
				
				// Padding slots have no item data, so they are skipped before the skin type is
				// read.
				if(SlotData.IsEmpty)
					continue;
				
				if(Peet == SlotData.ItemData.SkinType)
				{
					SlotLayout.FocusLayoutRect(TempLayoutItem, eRsLayoutAlign.Center);
					break;
				}
			}
		}
		
		if(CurListItemCharSkinType != Type_ItemCharSkinType.ALL && Peet != CurListItemCharSkinType)
		{
			SelectSkinType(Peet);
			switch(Peet)
			{
				case Type_ItemCharSkinType.CLOTHES:
					ToggleDressSkinType[0].Set(true);
					break;
				case Type_ItemCharSkinType.HAIR:
					ToggleDressSkinType[1].Set(true);
					break;
				case Type_ItemCharSkinType.EYE:
					ToggleDressSkinType[2].Set(true);
					break;
			}
		}
	}

	CDInventoryUniqItem m_CurrentUniqItem = null;
	/// <summary>
	/// Sets the `IsWear` flag when the item's allowed body types include the current character. It
	/// then remembers the item as the target for a sell started from the info window.
	/// </summary>
	public void ShowItemInfo(CDInventoryUniqItem ItemInfo)
	{
		DBC_ItemData ItemData = ItemInfo.ItemData;
		foreach(Ref_CharData ReqType in ItemData.ReqBodyTypeArray)
		{
			if( ((int)ReqType) == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
			{
                ItemInfo.ItemState |= eItemState.IsWear;
				break;
			}
		}
		m_CurrentUniqItem = ItemInfo;
		RsUIMode.WindowItemInfo.ShowItemInfo(ItemInfo, new RsUIWindowItemInfo._OnButtonSell(Click_InfoItem_Sell), null);
	}

	public bool Click_InfoItem_Sell(long item_UniqueKey)
	{
		int nItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(item_UniqueKey).Item_ID;
		DBC_ItemData item = DBC_ItemData.GetData(nItem);
		if (item == null)
		{
			RsDebug.LogError("OnButton_ItemSell() DBC_ItemData.GetData({0}) is null", nItem);
			return false;
		}

		DBC_PriceType priceType = DBC_PriceType.GetData((int)item.SellPriceType);
		if (priceType == null)
		{
			RsDebug.LogError("OnButton_ItemSell() DBC_PriceType.GetData({0}) is null", item.SellPriceType);
			return false;
		}

		// The sell popup uses `m_CurrentUniqItem`, so the lookups above only validate the item and
		// price data for the key that was passed in.
		RsUIMode.WindowItemSell.ShowItemSellWindow(new RsUIWindowPopupItemSell._OnButtonSell(AddItemSell), m_CurrentUniqItem.Item_ID, 1);
		return true;
	}

	private void ClickPopSell(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch (result)
		{
		case Type_MessageBoxResult.Yes:
			AddItemSell();
			break;
		}
	}

	/// <summary>
	/// Queues the current item for sale instead of selling it at once. A worn item is unequipped
	/// first, without the full-inventory check. The sell price is credited only to the preview
	/// profile, and the actual sale is sent with the next apply.
	/// </summary>
	private bool AddItemSell()
	{
		if( CDEditMode.Get.EditCharactrEquip.IsEquipItem(m_CurrentUniqItem) )
		{
			EquipItemClear(m_CurrentUniqItem, false);
		}

		SellItemList.Add(m_CurrentUniqItem);
		UpdateDressItemList();

		// Currencies other than gold, cash and heart add nothing to the preview profile.
		switch(m_CurrentUniqItem.ItemData.SellPriceType)
		{
			case Ref_PriceType.GOLD:	CDEditMode.Get.EditProfile.AddGold( m_CurrentUniqItem.ItemData.SellPriceValue ); break;
			case Ref_PriceType.CASH: 	CDEditMode.Get.EditProfile.AddCashFree( m_CurrentUniqItem.ItemData.SellPriceValue ); break;
			case Ref_PriceType.HEART:	CDEditMode.Get.EditProfile.AddHeart( m_CurrentUniqItem.ItemData.SellPriceValue ); break;
		}

		// A queued sell always counts as a pending change, so confirm and rollback become
		// available.
		UpdateButtonState(true);
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_sell, false);
		return true;
	}

	/// <summary>
	/// Replaces whatever is worn in the item's slot with a copy of the inventory item. It plays the
	/// item's animation and refreshes the buff comparison. Clicking the item that is already worn
	/// does nothing.
	/// </summary>
	public void ItemEquip(CDInventoryUniqItem inventoryItem)
	{
		if(inventoryItem != null)
		{
			eEquip itemEquip = GetItemEquipType(inventoryItem);
			
			CDEquipItem EquipItem = null;
			if(CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(itemEquip, out EquipItem))	// 같은 부위의 장비가 이미 장착되어 있으면
			{
				if(EquipItem.Item_UniqueKey == inventoryItem.Item_UniqueKey)
				{
					return;
				}
				CDEditMode.Get.EditCharactrEquip.EquipItems.Remove(itemEquip);
			}
			
			EquipItem = new CDEquipItem();
			RsNetFunction.CopyTo(EquipItem, inventoryItem);
			PreviewCharAddEquip(itemEquip, EquipItem);
			if(ObjectHandler != null) ObjectHandler.SettingStartAnimInfo(EquipItem.ItemData.AnimName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false);
			EditEquipBuffValue();
		}
	}

	public void OnItemSlotClick(CDInventoryUniqItem inventoryItem)
	{
		ItemEquip(inventoryItem);
	}

	/// <summary>
	/// Decides whether outfit changes are pending by comparing the committed equipment with the
	/// preview equipment. Queued sells, a different slot count, a missing slot or a different
	/// unique key in any slot each count as a change. For example, committed {Hair: 7} against
	/// preview {Hair: 9} is pending.
	/// </summary>
	private void UpdateButtonState()
	{
	
		if(SellItemList.Count > 0)
		{
			UpdateButtonState(true);
			return;
		}
		
		if(RsGlobalUserMgr.Get.MyData.Char.EquipItems.Count != CDEditMode.Get.EditCharactrEquip.EquipItems.Count ) 
		{
			UpdateButtonState(true);
			return;
		}

		IDictionaryEnumerator Enum = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
		while(Enum.MoveNext())
		{
			CDEquipItem EquipItem = Enum.Value as CDEquipItem;
			if(CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey((eEquip)(int)Enum.Key) )
			{
				CDEquipItem TargetEquipItem = null;
				CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue((eEquip)(int)Enum.Key, out TargetEquipItem);
				if(EquipItem.Item_UniqueKey != TargetEquipItem.Item_UniqueKey)
				{
					UpdateButtonState(true);
					return;
				}
			}
			else
			{
				UpdateButtonState(true);
				return;
			}
		}
		UpdateButtonState(false);
	}

	/// <summary>
	/// Opens the appearance editor from a clean state. The rollback discards preview changes before
	/// the body-type tab is shown and its toggle turned on.
	/// </summary>
	public void ShowCharEditUI()
	{
		RollBack();
		SelectPartType(Type_CharPartType.BODYTYPE, true);
		ToggleEditBodyType.Set(true);
	}

	/// <summary>
	/// Reads the price from character-change row 1. The discount is the buy price times the sale
	/// percent, truncated to an integer. For example, 500 at 20 gives 100, so 400 is charged, and
	/// 333 at 15 gives 49.95, truncated to 49.
	/// </summary>
	private void CharacterEditSetPrice()
	{
		DBC_CharChangeData Data = DBC_CharChangeData.GetData(1);
		CDEditMode.Get.EditCharactrEquip.IsSale = Data.IsSale;
		CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType = Data.BuyPriceType;
		CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue = Data.BuyPriceValue;
		CDEditMode.Get.EditCharactrEquip.ChangeSalePriceValue = (int)((float)Data.BuyPriceValue * (Data.SaleValue/100.0f));
		CDEditMode.Get.EditCharactrEquip.ChangeSaleValue = Data.SaleValue;

		DBC_PriceType PriceData = DBC_PriceType.GetData((int)Data.BuyPriceType);
		if(PriceData != null)
		{
			CDEditMode.Get.EditCharactrEquip.ChangePriceIcon = PriceData.SmallIcon;
		}
	}

	/// <summary>
	/// Part IDs offered in each appearance tab, filled by `UpdateCharEditItemList` and drawn by
	/// `SelectPartType`.
	/// </summary>
	List<int>	CharPartBodyTypeList = new List<int>();
	List<int>	CharPartBodyColorList = new List<int>();
	List<int>	CharPartFaceSkinList = new List<int>();
	Vector2		ScrollPositionBodyType = Vector2.zero;
	Vector2		ScrollPositionBodyColor = Vector2.zero;
	Vector2		ScrollPositionSkin = Vector2.zero;

	/// <summary>
	/// Rebuilds the three part lists from the part table, keeping only rows marked for the dress
	/// room. Body-type rows are offered to every character, while colour and face-skin rows must
	/// match the character being edited. A row with an icon tag raises its tab's tag until that tab
	/// has been opened once.
	/// </summary>
	public void UpdateCharEditItemList()
	{
		CharPartBodyTypeList.Clear();
		CharPartBodyColorList.Clear();
		CharPartFaceSkinList.Clear();

		CDEditMode.Get.EditCharactrEquip.IsTagEditBody = false;
		CDEditMode.Get.EditCharactrEquip.IsTagEditSkin = false;
		CDEditMode.Get.EditCharactrEquip.IsTagEditFace = false;

		List<DBC_CharPartData> ListData = DBC_CharPartData.GetAll();
		for(int i = 0 ; i < ListData.Count ; i++ )
		{
			//드레스룸에 보일 조건들을 걸어서 리스트를 생산하는 부분
			if(!ListData[i].IsDressroom)
				continue;
			
			if((int)ListData[i].ReqBodyType == CDEditMode.Get.EditCharactrEquip.Char_ID || ListData[i].CharPartType == Type_CharPartType.BODYTYPE)
			{
				switch(ListData[i].CharPartType)
				{
					case Type_CharPartType.BODYTYPE:
						CharPartBodyTypeList.Add(ListData[i].CharPartId); 
						if(ListData[i].IconTagType != Ref_IconTagType.NONE 
							&& !bTagTouchBody)
						{
							CDEditMode.Get.EditCharactrEquip.IsTagEditBody = true;
						}
						break;
					case Type_CharPartType.BODYCOLOR:
						CharPartBodyColorList.Add(ListData[i].CharPartId); 
						if(ListData[i].IconTagType != Ref_IconTagType.NONE 
							&& !bTagTouchSkin)
						{
							CDEditMode.Get.EditCharactrEquip.IsTagEditSkin = true;
						}
						break;
					case Type_CharPartType.FACESKIN:
						CharPartFaceSkinList.Add(ListData[i].CharPartId); 
						if(ListData[i].IconTagType != Ref_IconTagType.NONE 
							&& !bTagTouchFace)
						{
							CDEditMode.Get.EditCharactrEquip.IsTagEditFace = true;
						}
						break;		
				}
			}
		}
		UpdateCharEditTagState();
	}

	/// <summary>
	/// The character-edit button shows a tag when any of the three part tabs still carries one.
	/// </summary>
	public void UpdateCharEditTagState()
	{
		if(CDEditMode.Get.EditCharactrEquip.IsTagEditBody
		   || CDEditMode.Get.EditCharactrEquip.IsTagEditSkin
		   || CDEditMode.Get.EditCharactrEquip.IsTagEditFace )
		{
			CDEditMode.Get.EditCharactrEquip.IsTagCharEditBt = true;
		}
		else
		{
			CDEditMode.Get.EditCharactrEquip.IsTagCharEditBt = false;
		}
	}

	/// <summary>
	/// The appearance tab shown last. `SelectPartType` uses it to save the right scroll position,
	/// and `PartItemEquipSelect` uses it to pick the highlighted part.
	/// </summary>
	Type_CharPartType	CurListCharPartType = Type_CharPartType.BODYTYPE;
	/// <summary>
	/// Switches part tabs by saving the old tab's scroll position and restoring the new one, then
	/// redraws the list. Choosing the current tab is ignored unless `bReSet` forces a redraw.
	/// Opening a tab clears its tag and sets the matching `bTagTouch*` flag, which keeps
	/// `UpdateCharEditItemList` from raising it again; nothing in this class clears those flags.
	/// </summary>
	public void SelectPartType(Type_CharPartType PartType, bool bReSet = false)
	{
		if(PartType == CurListCharPartType && !bReSet)
			return;

		switch(CurListCharPartType)
		{
		case Type_CharPartType.BODYTYPE:
			ScrollPositionBodyType = CharacterEditSlotLayout.GetShowPosition();
			break;
		case Type_CharPartType.BODYCOLOR:
			ScrollPositionBodyColor = CharacterEditSlotLayout.GetShowPosition();
			break;
		case Type_CharPartType.FACESKIN:
			ScrollPositionSkin = CharacterEditSlotLayout.GetShowPosition();
			break;
		}
		CurListCharPartType = PartType;
		switch(CurListCharPartType)
		{
		case Type_CharPartType.BODYTYPE:
			CharacterEditSlotLayout.SetShowPosition(ScrollPositionBodyType);
			UpdateLayoutScroll(CharPartBodyTypeList);
			bTagTouchBody = true;
			CDEditMode.Get.EditCharactrEquip.IsTagEditBody = false;
			break;
		case Type_CharPartType.BODYCOLOR:
			CharacterEditSlotLayout.SetShowPosition(ScrollPositionBodyColor);
			UpdateLayoutScroll(CharPartBodyColorList);
			bTagTouchSkin = true;
			CDEditMode.Get.EditCharactrEquip.IsTagEditSkin = false;
			break;
		case Type_CharPartType.FACESKIN:
			CharacterEditSlotLayout.SetShowPosition(ScrollPositionSkin);		
			UpdateLayoutScroll(CharPartFaceSkinList);
			bTagTouchFace = true;
			CDEditMode.Get.EditCharactrEquip.IsTagEditFace = false;
			break;
		}
	}

	/// <summary>
	/// Draws the part slots for the open tab. `PartItemEquipSelect` runs first so that
	/// `nSelectCharPartId` names the part currently applied to the preview. The resulting layout
	/// items replace `m_DressItemDatas`.
	/// </summary>
	public void UpdateLayoutScroll(List<int> DisplayItems)
	{
		if(CharacterEditSlotLayout != null && DisplayItems != null)
		{
			PartItemEquipSelect();
			List<RsUILayoutItem.DrawData> ListPlayLayoutDatas = new List<RsUILayoutItem.DrawData>();
			for(int i=0 ; i<DisplayItems.Count ; i++)
			{
				ListPlayLayoutDatas.Add(new RsUILayoutCharacterChangeSlot.ItemSlotData(DisplayItems[i]));
			}
			m_DressItemDatas = CharacterEditSlotLayout.AutoSettingLayout(true, ListPlayLayoutDatas.Count, ListPlayLayoutDatas);
		}
	}

	/// <summary>
	/// The part ID shown as selected. It is set from the preview character for the open tab, or
	/// directly when a part is clicked.
	/// </summary>
	public int nSelectCharPartId = 0;
	private void PartItemEquipSelect()
	{
		nSelectCharPartId = 0;
		switch(CurListCharPartType)
		{
			case Type_CharPartType.BODYTYPE:
				nSelectCharPartId = CDEditMode.Get.EditCharactrEquip.Char_ID;
				break;
			case Type_CharPartType.BODYCOLOR:
				nSelectCharPartId = CDEditMode.Get.EditCharactrEquip.BodyColorDataID;
				break;
			case Type_CharPartType.FACESKIN:
				nSelectCharPartId = CDEditMode.Get.EditCharactrEquip.FaceSkinDataID;
				break;
		}
	}

	public void OnClickItemPartBodytype()
	{
		SelectPartType(Type_CharPartType.BODYTYPE);
	}
	public void OnClickItemPartBodyColor()
	{
		SelectPartType(Type_CharPartType.BODYCOLOR);
	}
	public void OnClickItemPartFaceSkin()
	{
		SelectPartType(Type_CharPartType.FACESKIN);
	}

	bool bTagTouchBody = false;
	bool bTagTouchSkin = false;
	bool bTagTouchFace = false;
	/// <summary>
	/// Applies a clicked part to the preview only, then updates the guide text and the dirty state.
	/// </summary>
	public void SelectPartItem(DBC_CharPartData CharPartData) 
	{
		nSelectCharPartId = CharPartData.CharPartId;
		if(CharPartData.CharPartType == Type_CharPartType.BODYTYPE)
		{
			CDEditMode.Get.EditCharactrEquip.Char_ID = CharPartData.CharPartId;
			// Choosing the body that belongs to the committed character restores its saved
			// equipment. Any other body loads that body's default parts and clears the equipment.
			if(RsGlobalUserMgr.Get.MyData.Char.Char_ID == CharPartData.DefaultCharId)
			{
				RollBackCharacter();
			}
			else
			{
				// The preview object is rebuilt for the new body, so the cached character is
				// dropped and found again on next use.
				Character = null;
				DBC_CharData TargetCharData = DBC_CharData.GetData(CDEditMode.Get.EditCharactrEquip.Char_ID);
				CDEditMode.Get.EditCharactrEquip.EyeColorDataID = TargetCharData.DefaultEyeColorPartId;
				CDEditMode.Get.EditCharactrEquip.HairSkinDataID = TargetCharData.DefaultHairSkinPartId;
				CDEditMode.Get.EditCharactrEquip.HairColorDataID = TargetCharData.DefaultHairColorPartId;
				CDEditMode.Get.EditCharactrEquip.ClothSkinDataID = TargetCharData.DefaultClothSkinPartId;
				CDEditMode.Get.EditCharactrEquip.BodyColorDataID = TargetCharData.DefaultBodyColorPartId;
				CDEditMode.Get.EditCharactrEquip.FaceSkinDataID = TargetCharData.DefaultFaceSkinPartId;
				CDEditMode.Get.EditCharactrEquip.EquipItems.Clear();
				UpdateCharacterEquip();
			}
			// Colour and face-skin rows depend on the edited body type, so the part lists are
			// rebuilt after it changes.
			UpdateCharEditItemList();
		}
		else if(CharPartData.CharPartType == Type_CharPartType.BODYCOLOR)
		{
			CDEditMode.Get.EditCharactrEquip.BodyColorDataID = CharPartData.CharPartId;
			ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
		}
		else if(CharPartData.CharPartType == Type_CharPartType.FACESKIN)
		{
			CDEditMode.Get.EditCharactrEquip.FaceSkinDataID = CharPartData.CharPartId;
			ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
		}
		CharacterEditChangeInfoCheck();
	}

	/// <summary>
	/// Shows one guide string while the committed body type is selected and another once a
	/// different body is chosen.
	/// </summary>
	private void RefreshGuideText()
	{
		if(CDEditMode.Get.EditCharactrEquip.Char_ID == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
		{
			CDEditMode.Get.EditCharactrEquip.ChangeGuide = RsString.Get(Ref_GameString.Dressroom_ChangeChar_Desc);
		}
		else
		{
			CDEditMode.Get.EditCharactrEquip.ChangeGuide = RsString.Get(Ref_GameString.Dressroom_ChangeBody_Desc);
		}
	}

	/// <summary>
	/// Puts the edited body type back to the committed one. The cached character is dropped only
	/// when it differed, then the lists and the open tab are redrawn.
	/// </summary>
	public void CharacterEditRollBack()
	{
		if(CDEditMode.Get.EditCharactrEquip.Char_ID != RsGlobalUserMgr.Get.MyData.Char.Char_ID)
		{
			Character = null;
			UpdateCharEditItemList();
			CDEditMode.Get.EditCharactrEquip.Char_ID = RsGlobalUserMgr.Get.MyData.Char.Char_ID;
		}
		RefreshGuideText();
		UpdateCharEditItemList();
		SelectPartType(CurListCharPartType, true);
	}

	//Item
	public void CharacterEditItemApply(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		// Only Yes starts the purchase; any other answer leaves the preview unchanged.
		switch (result)
		{
		case Type_MessageBoxResult.Yes:
			RsTask.Get.Request(_CharacterEditChangeBuy());
			break;
		}
	}

	/// <summary>
	/// Sends every part type whose preview ID differs from the committed one. For example, if only
	/// the face skin changed, the request holds one entry. Only the client request also carries the
	/// price, as buy value minus discount.
	/// </summary>
	IEnumerator _CharacterEditChangeBuy()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			CharChangePartReq req = new CharChangePartReq();
			
			req.charPartChangeInfos = new Dictionary<int, int>();

			Type_CharPartType[] charPartTypeValues = System.Enum.GetValues( typeof(Type_CharPartType) ) as Type_CharPartType[];
			for(int i = 0; i < charPartTypeValues.Length; ++i)
			{
				Type_CharPartType partType = charPartTypeValues[i];
				if(partType == Type_CharPartType.Max) continue;

				int newPartID = CDEditMode.Get.EditCharactrEquip.GetCharPartID(partType);
				int oldPartID = RsGlobalUserMgr.Get.MyData.Char.GetCharPartID(partType);
				if(newPartID != oldPartID)
				{
					req.charPartChangeInfos.Add( (int)partType, newPartID);
				}
			}
	
			yield return RsNetwork.Get.RequestValrinor<CharChangePartRes>(req, Res_CharacterEditChangeBuy_Valrinor);	
		}
		else
		{
			Req_CharPartChange req = new Req_CharPartChange();
			req.charPartChangeInfos.Clear();
			req.priceType = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType;
			req.priceValue = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue - CDEditMode.Get.EditCharactrEquip.ChangeSalePriceValue;
			
			Type_CharPartType[] charPartTypeValues = System.Enum.GetValues( typeof(Type_CharPartType) ) as Type_CharPartType[];
			for(int i = 0; i < charPartTypeValues.Length; ++i)
			{
				Type_CharPartType partType = charPartTypeValues[i];
				if(partType == Type_CharPartType.Max) continue;

				int newPartID = CDEditMode.Get.EditCharactrEquip.GetCharPartID(partType);
				int oldPartID = RsGlobalUserMgr.Get.MyData.Char.GetCharPartID(partType);
				if(newPartID != oldPartID)
				{
					req.charPartChangeInfos.Add( partType, newPartID);
				}
			}
			
			yield return RsNetwork.Get.Request<Res_CharPartChange>(req, Res_CharacterEditChangeBuy_Client);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	/// <summary>
	/// On success, writes each changed part into the committed character and overwrites both
	/// profiles' money from the reply. It then refreshes the room objects and redraws the open tab.
	/// </summary>
	public eCommonResponse Res_CharacterEditChangeBuy_Valrinor(Ref_CmdResult cmdResult, CharChangePartRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if(cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		IDictionaryEnumerator Enum = res.charPartChangeInfos.GetEnumerator();
		while(Enum.MoveNext())
		{
			// The reply's dictionary keys are cast back to `Type_CharPartType` through `int`.
			Type_CharPartType charPartType = (Type_CharPartType)(int)Enum.Key;
			if(charPartType == Type_CharPartType.BODYTYPE)
			{
				// 캐릭터가 바뀌면 장비가 의미가 없기 때문에 장비를 지워준다
				CDEditMode.Get.EditCharactrEquip.EquipItems.Clear();
				RsGlobalUserMgr.Get.MyData.Char.EquipItems.Clear();
			}

			RsGlobalUserMgr.Get.MyData.Char.SetCharPartID(charPartType, (int)Enum.Value);
		}

		// The Valrinor backend sends the full money state, so it overwrites both profiles instead of
		// subtracting a price locally.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB (res.money);

		CDEditMode.Get.EditProfile.SetByDB (res.money);

		// 캐릭터 정보 뿌려주기
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
		// Depth settings are recomputed, presumably because a body-type change rebuilds the
		// character object in the field.
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsUIWindowDressRoom.CharChange");
		UpdateButtonState(false);

		RsString.MsgBox(Ref_MessageBox.Esthetic_Change_Success);
		SelectPartType(CurListCharPartType, false);
		return eCommonResponse.PassThrough;
	}


	/// <summary>
	/// Same flow as the Valrinor handler, except that the price is deducted locally from both the
	/// committed and the preview profile, using the type and amount echoed in the reply.
	/// </summary>
	public eCommonResponse Res_CharacterEditChangeBuy_Client(Ref_CmdResult cmdResult, Res_CharPartChange res, System.EventArgs args)
	{
		if(cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		IDictionaryEnumerator Enum = res.charPartChangeInfos.GetEnumerator();
		while(Enum.MoveNext())
		{
			Type_CharPartType charPartType = (Type_CharPartType)(int)Enum.Key;
			// Same rule as the Valrinor handler: a body type change empties both equipment sets.
			if(charPartType == Type_CharPartType.BODYTYPE)
			{
				//캐릭이 변하면 장비가 의미가 없기 때문에
				CDEditMode.Get.EditCharactrEquip.EquipItems.Clear();
				RsGlobalUserMgr.Get.MyData.Char.EquipItems.Clear();
			}
			
			RsGlobalUserMgr.Get.MyData.Char.SetCharPartID(charPartType, (int)Enum.Value);
		}
		
		RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.priceType, res.priceValue, false);
		CDEditMode.Get.EditProfile.PaymentPrice(res.priceType, res.priceValue, false);
		
		RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsUIWindowDressRoom.CharChange");
		UpdateButtonState(false);
		
		RsString.MsgBox(Ref_MessageBox.Esthetic_Change_Success);
		SelectPartType(CurListCharPartType, false);
		return eCommonResponse.PassThrough;

	}

	/// <summary>
	/// The appearance editor counts as changed when the body type, body colour or face skin differs
	/// from the committed character. The other part IDs are not compared here.
	/// </summary>
	private void CharacterEditChangeInfoCheck()
	{
		RefreshGuideText();

		if(CDEditMode.Get.EditCharactrEquip.Char_ID != RsGlobalUserMgr.Get.MyData.Char.Char_ID ||
		   CDEditMode.Get.EditCharactrEquip.BodyColorDataID != RsGlobalUserMgr.Get.MyData.Char.BodyColorDataID ||
		   CDEditMode.Get.EditCharactrEquip.FaceSkinDataID != RsGlobalUserMgr.Get.MyData.Char.FaceSkinDataID)
		{
			UpdateButtonState(true);
			return;
		}
		else
		{
			UpdateButtonState(false);
		}	
	}

	#region 버프
	public RsUIListView									m_BuffListView;
	private RsUIListViewItemBuff[]						m_ItemBuffs;
	/// <summary>
	/// `DefaultBuffDic` sums buffs from the committed equipment, and `EditItemBuffDic` sums buffs
	/// from the preview equipment. `CompareBuffDic` holds what the buff list shows, with each
	/// preview total and its change from the committed total.
	/// </summary>
	protected Dictionary<Ref_BuffDesc, BuffValueInfo>	DefaultBuffDic		= new Dictionary<Ref_BuffDesc, BuffValueInfo>();
	protected Dictionary<Ref_BuffDesc, BuffValueInfo>	EditItemBuffDic		= new Dictionary<Ref_BuffDesc, BuffValueInfo>();
	protected Dictionary<Ref_BuffDesc, BuffValueInfo>	CompareBuffDic		= new Dictionary<Ref_BuffDesc, BuffValueInfo>();

	/// <summary>
	/// Sums each buff type over all committed equipment, adding values for a buff type that appears
	/// on several items. It shows these totals with zero change.
	/// </summary>
	private void DefaultBuffValue()
	{
		DefaultBuffDic.Clear();
		IDictionaryEnumerator Enum = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
		
		while(Enum.MoveNext())
		{
			CDEquipItem EquipItem = Enum.Value as CDEquipItem;
			DBC_ItemData ItemData = DBC_ItemData.GetData(EquipItem.Item_ID);
			
			for(int i=0; i<ItemData.BuffDescArray.Length; i++)
			{
				Ref_BuffDesc BuffDesc = ItemData.BuffDescArray[i];
				int Value = ItemData.BuffDescValueArray[i];
				if(DefaultBuffDic.ContainsKey(BuffDesc))
				{
					// `BuffValueInfo` is read, changed and written back by key, which would also
					// be required if it is a struct.
					BuffValueInfo buffValue;
					DefaultBuffDic.TryGetValue(BuffDesc, out buffValue);
					buffValue.DefaultValue += Value;
					DefaultBuffDic[BuffDesc] = buffValue;
				} //if(DefaultBuffDic.ContainsKey(BuffDesc)) 이미 버프 데스크가 있는 놈이면
				else
				{
					BuffValueInfo buffValue;
					buffValue = new BuffValueInfo();
					buffValue.BuffDesc = BuffDesc;
					buffValue.DefaultValue = Value;
					buffValue.ChangeValue = 0;
					DefaultBuffDic.Add(BuffDesc, buffValue);
				}
			} //for(int i=0; i<ItemData.BuffDescArray.Length; i++) 버프 데스크 어레이 개수만큼 돌리기
		} //while(Enum.MoveNext()) 유저의 장착리스트를 돌려서
		SetBuffInfo(DefaultBuffDic);
	} 

	/// <summary>
	/// Builds the same per-buff totals for the preview equipment and then shows them against the
	/// committed totals.
	/// </summary>
	public void EditEquipBuffValue()
	{
		EditItemBuffDic.Clear();
		IDictionaryEnumerator Enum = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();
		
		while(Enum.MoveNext())
		{
			CDEquipItem EquipItem = Enum.Value as CDEquipItem;
			DBC_ItemData ItemData = DBC_ItemData.GetData(EquipItem.Item_ID);
			
			for(int i=0; i<ItemData.BuffTypeArray.Length; i++)
			{
				Ref_BuffDesc BuffDesc = ItemData.BuffDescArray[i];
				int Value = ItemData.BuffDescValueArray[i];
				
				if(EditItemBuffDic.ContainsKey(BuffDesc))
				{
					BuffValueInfo buffValue;
					EditItemBuffDic.TryGetValue(BuffDesc, out buffValue);
					buffValue.DefaultValue += Value;
					EditItemBuffDic[BuffDesc] = buffValue;
				}
				else
				{
					BuffValueInfo buffValue;
					buffValue = new BuffValueInfo();
					buffValue.BuffDesc = BuffDesc;
					buffValue.DefaultValue = Value;
					buffValue.ChangeValue = 0;
					EditItemBuffDic.Add(BuffDesc, buffValue);
				}
			}
		}
		CompareBuffValue();
	}

	/// <summary>
	/// Merges both totals into display rows. A buff on both sides shows the preview total and the
	/// difference, a buff only on committed items shows total 0 and a negative change, and a buff
	/// only in the preview shows its total as a gain. For example, committed {ATK 10, HP 8} against
	/// preview {ATK 15, DEF 5} gives ATK 15 (+5), HP 0 (−8) and DEF 5 (+5).
	/// </summary>
	private void CompareBuffValue()
	{
		CompareBuffDic.Clear();
		
		IDictionaryEnumerator Enum = DefaultBuffDic.GetEnumerator();
		
		while(Enum.MoveNext())
		{
			Ref_BuffDesc BuffDesc = (Ref_BuffDesc)(int)Enum.Key;
			BuffValueInfo BuffValue = (BuffValueInfo)Enum.Value;

			if(EditItemBuffDic.ContainsKey(BuffDesc))
			{
				BuffValueInfo bufValue;
				EditItemBuffDic.TryGetValue(BuffDesc, out bufValue);
				
				BuffValueInfo buffValue;
				buffValue = new BuffValueInfo();
				buffValue.BuffDesc = BuffDesc;
				buffValue.DefaultValue = bufValue.DefaultValue;

				//버프가 존재하고 같은 버프값을 가지면 0으로 표시
				if(BuffValue.DefaultValue == bufValue.DefaultValue)
				{
					buffValue.ChangeValue = 0;
				}
				
				//버프가 존재하고 다른 버프값을 가지면 차이값을 표시
				else
				{
					buffValue.ChangeValue = (int)bufValue.DefaultValue - (int)BuffValue.DefaultValue;
				}
				
				CompareBuffDic.Add(BuffDesc, buffValue);
			}
			
			//버프는 존재하지만 물품이 존재하지 않으면
			else
			{
				BuffValueInfo buffValue;
				buffValue = new BuffValueInfo();
				buffValue.BuffDesc = BuffValue.BuffDesc;
				buffValue.DefaultValue = 0;
				buffValue.ChangeValue = 0 - (int)(BuffValue.DefaultValue);
				CompareBuffDic.Add(BuffDesc, buffValue);
			}
		}
		
		// The second pass adds only buffs missing from the committed totals, because shared buffs
		// were handled in the first pass.
		Enum = EditItemBuffDic.GetEnumerator();
		
		while(Enum.MoveNext())
		{
			Ref_BuffDesc BuffDesc = (Ref_BuffDesc)(int)Enum.Key;
			BuffValueInfo BuffValue = (BuffValueInfo)Enum.Value;

			if(!DefaultBuffDic.ContainsKey(BuffDesc))
			{
				BuffValueInfo buffValue;
				buffValue = new BuffValueInfo();
				buffValue.BuffDesc = BuffValue.BuffDesc;
				buffValue.DefaultValue = BuffValue.DefaultValue;
				buffValue.ChangeValue = BuffValue.DefaultValue;
				CompareBuffDic.Add(BuffDesc, buffValue);
			}
		}
		SetBuffInfo(CompareBuffDic);
	}

	public Color BuffPlusColor;
	public Color BuffMinusColor;
	public Color BuffZeroColor;
	public Color BuffBgPlusColor;
	public Color BuffBgMinusColor;
	public Color BuffBgZeroColor;
	/// <summary>
	/// Empties every pooled buff row, then fills rows in order of descending change, so gains come
	/// first and losses last. There must be no more buffs than pooled rows, because rows are
	/// indexed directly.
	/// </summary>
	private void SetBuffInfo(Dictionary<Ref_BuffDesc, BuffValueInfo> Buffs)
	{
		// Flags an empty result so the window can show its no-buff state.
		CDEditMode.Get.EditCharactrEquip.IsBuffEmpty = Buffs.Count > 0 ? false : true;

		foreach(RsUIListViewItemBuff TempItem in m_ItemBuffs)
		{
			TempItem.Empty();
		}
		
		List<BuffValueInfo> buffList = new List<BuffValueInfo>();
		IDictionaryEnumerator Enum = Buffs.GetEnumerator();
		while(Enum.MoveNext())
		{
			BuffValueInfo buffValue = (BuffValueInfo)Enum.Value;
			buffList.Add(buffValue);
		}

		//버프 정렬 부분, Sorting an Array of Structs:: 
		buffList.Sort((BuffValueInfo left, BuffValueInfo right) => {
			if(left.ChangeValue > right.ChangeValue)
				return -1;
			else if(left.ChangeValue < right.ChangeValue)
				return 1;
			return 0;
		});
		
		for(int i = 0; i < buffList.Count; ++i)
		{
			m_ItemBuffs[i].SetBuffInfo(buffList[i]);//버프정렬대로 UI 리스트에 뿌려줌
		}

		// The visible row count is set only while the list view is active.
		if(m_BuffListView != null)
		{
			if(m_BuffListView.isActiveAndEnabled)
			{
				m_BuffListView.RealItemCount = buffList.Count; 
			}
		} //if(m_BuffListView != null)
		

	}

	/// <summary>
	/// Opens the dress-room expansion popup with no callback.
	/// </summary>
	public void OnClickDressRoomSlotExtend()
	{
		RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow(null);
	}
	#endregion

	public void OnClickShare()
	{
		RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Avatar( Ref_GameFeed.AVATAR );
	}

	#region RsUIWindowDressRoom Indicator
	/// <summary>
	/// Highlight request for the outfit grid, applied by `SettingIndicator` whenever the grid is
	/// rebuilt. `Ref_ItemType.Max` means no type filter.
	/// </summary>
	List<int>		FocusItemIDList = new List<int>();
	Ref_ItemType	FocusItemType = Ref_ItemType.Max;
	eRsIndicatorOption FocusIndicatorOption;

	/// <summary>
	/// Highlights one item ID and clears any type filter.
	/// </summary>
	public void FocusIndicatorByItemID(int itemID, eRsIndicatorOption option)
	{
		FocusItemIDList.Clear();
		FocusItemIDList.Add(itemID);
		
		FocusIndicatorOption = option;
		FocusItemType = Ref_ItemType.Max;
	}
	/// <summary>
	/// Keeps the caller's list object rather than a copy, so `Clear` calls elsewhere in this class
	/// act on that same list.
	/// </summary>
	public void FocusIndicatorByItemID(List<int> itemIDList, eRsIndicatorOption option)
	{
		FocusItemIDList = itemIDList;
		FocusIndicatorOption = option;
		FocusItemType = Ref_ItemType.Max;
	}

	public void FocusIndicatorByItemType(Ref_ItemType itemType, eRsIndicatorOption option)
	{
		FocusItemIDList.Clear();
		FocusIndicatorOption = option;
		FocusItemType = itemType;
	}
	
	/// <summary>
	/// Resets every slot's indicator, then marks the slots matching the request. A type filter
	/// takes priority over the ID list.
	/// </summary>
	private void SettingIndicator()
	{
		if((FocusItemIDList != null && FocusItemIDList.Count>0) || FocusItemType != Ref_ItemType.Max)
		{
			List<RsUILayoutItem> focusItems = new List<RsUILayoutItem>();
			foreach(RsUILayoutItem layoutItem in m_DressItemDatas)
			{
				RsUILayoutDressRoomSlot.ItemSlotData slotData = layoutItem.GetDrawData<RsUILayoutDressRoomSlot.ItemSlotData>();
				if(slotData != null)
				{
					slotData.IndicatorOption = eRsIndicatorOption.None;
					if(slotData.ItemData != null)
					{
						if(FocusItemType != Ref_ItemType.Max)
						{
							if(slotData.ItemData.ItemType == FocusItemType)
							{
								slotData.IndicatorOption = FocusIndicatorOption;
								focusItems.Add(layoutItem);
							}
						}
						else if(FocusItemIDList != null && FocusItemIDList.Count>0)
						{
							foreach(int nItemID in FocusItemIDList)
							{
								if(slotData.ItemData.ItemId == nItemID)
								{
									slotData.IndicatorOption = FocusIndicatorOption;
									focusItems.Add(layoutItem);
								}
							}
						}
					}
				}
			}
			
			// Redraws the indicator on each drawn slot, including slots just reset to `None`.
			foreach(RsUILayoutItem drawItem in SlotLayout.GetLayoutItems())
			{
				RsUILayoutDressRoomSlot sizeItem = drawItem.GetDrawItem<RsUILayoutDressRoomSlot>();
				if(sizeItem != null) sizeItem.UpdateIndicator();
			}
			
			if(focusItems.Count > 0)
			{
				// One match is centred in view; with several matches the first is brought into
				// view using automatic alignment.
				SlotLayout.FocusLayoutRect(focusItems[0], focusItems.Count>1 ? eRsLayoutAlign.AutoCalc : eRsLayoutAlign.Center, 0);
			}
		} //if((FocusItemIDList != null && FocusItemIDList.Count>0) || FocusItemType != Ref_ItemType.Max) 
	}
	#endregion
} //public class RsUIWindowDressRoom : RsUIWindow
