/*
 * Runs the dye screen: one panel lists the player's colour-potion stacks, merged by item ID, and
 * another lists cloth items that have a dyeable part A or B, filtered by skin type. Picking a
 * target equips a copy on the edit-mode character preview, and Update then cycles the chosen
 * potion's colours onto part A or B every ChangeTime seconds. Colour state flows through the
 * shared CDDye context (ColorA, ColorB, DyeablePartColor), which the DyeSkinColorID setter and
 * UpdateEquipItemDye keep in step with the previewed equipment. InitTargetItemSkinColor restores
 * the inventory colours whenever the part or the target changes. OpenDyeItemUI must run first,
 * because it fills the potion list and sets m_DyeStackItem.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLinkAttribute( typeof( CDDye ) )]
public class RsUIWindowDyeMain : RsUIWindow
{
	public RsObjectHandler		ObjectHandler;
	private RsObjectChar 		Character;
	
	public RsUILayoutScrollView	ItemSlotLayout;
	public UIProgressBar 		m_ItemSlotProgressBar;
	public RsUILayoutScrollView	DyeItemSlotLayout;
	
	private List<RsUILayoutItem> DyeItemDatas = new List<RsUILayoutItem>();
	
	private Type_ItemCharSkinType CurListItemCharSkinType;
	/// <summary>
	/// Cloth items with a dyeable part, grouped by skin type; ALL holds every such item and the
	/// others hold subsets.
	/// </summary>
	private Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>>
							DyeableItemDict = new  Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>>();
	
	/// <summary>
	/// Remembers each list's scroll position so switching skin type returns to where the user left
	/// that list.
	/// </summary>
	private Dictionary<Type_ItemCharSkinType, Vector2> 
							ScrollPosDict = new  Dictionary<Type_ItemCharSkinType, Vector2>();
	
	public RsUIChildWidgetAlign ChildWidgetAlign;
	
	private List<CDInventoryStackItem> DyeItemList = new List<CDInventoryStackItem>();
	
	/// <summary>
	/// Potion chosen for dyeing and the item being previewed; m_TargetItem is a copy, not the
	/// inventory object.
	/// </summary>
	private CDInventoryStackItem m_DyeStackItem = null;
	private CDInventoryUniqItem m_TargetItem = null;
	
	public long	SelectDyeItem_ClientKey
	{
		get { 
			if( m_DyeStackItem != null )
				return m_DyeStackItem.Item_ClientKey; 
			return 0;
		}
	}

	public long	SelectItem_UniqueKey
	{
		get { 
			if( m_TargetItem != null )
				return m_TargetItem.Item_UniqueKey; 
			return 0;
		}
	}
	
	//염색할 파츠 토글
	public UIToggle 	ToggleColorPart00;
	public UIToggle 	ToggleColorPart01;
	[HideInInspector]
	public bool 		IsDyeSkinColorA;
	
	private int 		m_DyeSkinColorID = 0;
	/// <summary>
	/// Setting the ID immediately re-tints the previewed equipment through UpdateEquipItemDye.
	/// </summary>
	public int	DyeSkinColorID
	{
		get { return m_DyeSkinColorID; }
		set { 
			m_DyeSkinColorID = value;
			UpdateEquipItemDye();
		}
	}
	
	/// <summary>
	/// One entry per DyeColorIdListArray element, in the same order, so one index serves both.
	/// </summary>
	private List<Color>	DyeColorList = new List<Color>();
	
    public float ChangeTime = 1f;
    private float ChangelastTime;
	int nColorIndex;
	
	protected override void OnAwakeUI() 
	{
		base.OnAwakeUI();
		
		SetContext( CDDye.Get );
		
		ScrollPosDict.Add( Type_ItemCharSkinType.EYE, Vector2.zero );
		ScrollPosDict.Add( Type_ItemCharSkinType.HAIR, Vector2.zero );
		ScrollPosDict.Add( Type_ItemCharSkinType.CLOTHES, Vector2.zero );
		ScrollPosDict.Add( Type_ItemCharSkinType.ALL, Vector2.zero );
	}
	
	//보이고 나서 처리할 함수
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		
		//UI 위치 초기화를 위해
		CDDye.Get.IsColorPartIVisible = true;
		
		// Setting true then false makes the value really change and notify listeners, even if it
		// was already false.
		CDDye.Get.IsColorPartIVisible = false;
	}
	
	public void OnClickExit()
	{
		m_TargetItem = null;
		
		CloseWindow( RsUIMode.WindowTooltipDyeColor );
	}
	
	public void OpenDyeItemUI( CDInventoryStackItem StackItem )
	{
		RsUIMode.Begin ( eRsUIMode.Dye , RsUIMode.eOption.useWindowTask );
		
		if( Character == null )
			Character = GetComponentInChildren<RsObjectChar>();
		
		ObjectHandler.InitCustomObject( RsGlobalUserMgr.Get.MyData.Char );
		
		// Order matters: the potion list must exist before the layout is built, and the layout
		// must exist before FocusDyeItem can find the slot.
		MakeDyeItemlist();
		SetDyeItem( StackItem );
		UpdateLayoutScrollDyeItem();
		FocusDyeItem( StackItem );
		
		//초기화
		m_TargetItem = null;
		CDDye.Get.TargetItemName = string.Empty;
		CDDye.Get.IsTargetItemNull = true;
		
		CDDye.Get.IsColorPartIVisible = false;
		
		SetByUniqueItem( SortDyeAbleItem() );
		
		EventExecuteUpdateInfo();
	}
	
	public void UpdateUniqueItem()
	{
		SetByUniqueItem( SortDyeAbleItem() );
	}
	
	public void SetDyeItem( CDInventoryStackItem StackItem )
	{
		m_DyeStackItem = StackItem;
		
		CDDye.Get.DyeItemName = m_DyeStackItem.ItemData.Name;
		CDDye.Get.DyeItemIcon = RsUIAtlasManager.Get.GetSpriteName( m_DyeStackItem.ItemData.AtlasType, m_DyeStackItem.ItemData.IconId.ToString(), "dummy_item_icon" );
		CDDye.Get.DyeItemIconColor = RsUtil.GetColorById( m_DyeStackItem.ItemData.SkinColorAId );
		
		DyeColorList.Clear();
		for( int i = 0;  i < m_DyeStackItem.ItemData.DyeColorIdListArray.Length ; i++ )
		{
			DBC_ColorListData dbcColorListData = DBC_ColorListData.GetData( m_DyeStackItem.ItemData.DyeColorIdListArray[i] );
			// Channels are 0–255 values scaled to 0–1, e.g. 255,128,0,255 becomes (1, 0.502, 0,
			// 1). A missing colour row becomes white, so the list keeps its alignment with the ID
			// array.
			Color tempColor = dbcColorListData != null ? new Color( dbcColorListData.ColorR/255f ,
					dbcColorListData.ColorG/255f , dbcColorListData.ColorB/255f , dbcColorListData.ColorA/255f ) : Color.white;
      		DyeColorList.Add( tempColor );
		}
   
        nColorIndex = 0;
        ChangelastTime = Time.time;
	}

    void Update()
    {
    	// Colour cycling pauses while the dye confirmation window is open.
    	if( RsUIMode.WindowDyeReady.IsShowWindow )
			return;
   
        if (m_DyeStackItem != null && DyeColorList.Count > 0)
        {	
            // Waits until the next change time; a zero timestamp skips the wait.
            if (ChangelastTime != 0 && ChangelastTime > Time.time)
                return;

            // Wraps the index, e.g. with 3 colours it runs 0,1,2,0,… changing once per ChangeTime.
            nColorIndex = nColorIndex % DyeColorList.Count;
			
			// The setter already writes GetColorById into CDDye; the assignment below then
			// overwrites the same part with the list colour.
			DyeSkinColorID = m_DyeStackItem.ItemData.DyeColorIdListArray[nColorIndex];
			
			if ( IsDyeSkinColorA )
			{
				CDDye.Get.ColorA = DyeColorList[nColorIndex];
			}
			else
			{
				CDDye.Get.ColorB = DyeColorList[nColorIndex];
			}
			
            ChangelastTime = Time.time + ChangeTime;
			
			nColorIndex++;
        }
    }

	private void MakeDyeItemlist()
	{
		DyeItemList.Clear();
		
		List<CDInventoryStackItem> StackItemList = RsGlobalUserMgr.Get.MyData.Inventory.StackItemList;
		
		foreach( CDInventoryStackItem stackItem in StackItemList )
		{
			if( stackItem.ItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION )
			{
				// Stacks of the same potion are merged into one entry. The count is added onto the
				// entry in DyeItemList, which is a new object filled by CopyTo, not the inventory
				// stack itself.
				bool isAdd = true;
				foreach( CDInventoryStackItem item in DyeItemList )
				{
					if( stackItem.Item_ID == item.Item_ID )
					{
						isAdd = false;
						item.Item_Count += stackItem.Item_Count;
						break;
					}
				}
				
				if( isAdd == true )
				{
					CDInventoryStackItem tempStackItem = new CDInventoryStackItem();
					RsNetFunction.CopyTo( tempStackItem, stackItem );
					DyeItemList.Add( tempStackItem );	
				}
			}
		}
	}
	
	private void SetByUniqueItem( List<CDInventoryUniqItem> UniqueItems )
	{
		DyeableItemDict.Clear();
	
		List<CDInventoryUniqItem> SkinColorItemList = new List<CDInventoryUniqItem>();
		List<CDInventoryUniqItem> ClothesDyeItemList = new List<CDInventoryUniqItem>();
		List<CDInventoryUniqItem> EyeDyeItemList = new List<CDInventoryUniqItem>();
		List<CDInventoryUniqItem> HairDyeItemList = new List<CDInventoryUniqItem>();
		
		for( int i = 0 ; i < UniqueItems.Count ; i++ )
		{
			DBC_ItemData tempData = DBC_ItemData.GetData( UniqueItems[i].Item_ID );
			
			// Only cloth items with part A or part B are dyeable. Each such item goes into ALL
			// and, for EYE, HAIR or CLOTHES, into that list as well.
			if( tempData.ItemType != Ref_ItemType.CLOTHITEM )
				continue;
			
			if ( tempData.IsSkinColorA || tempData.IsSkinColorB )
			{
				SkinColorItemList.Add( UniqueItems[i] );
				
				switch( tempData.SkinType )
				{
					case Type_ItemCharSkinType.EYE :
						EyeDyeItemList.Add( UniqueItems[i] );
						break;
					case Type_ItemCharSkinType.HAIR :
						HairDyeItemList.Add( UniqueItems[i] );
						break;
					case Type_ItemCharSkinType.CLOTHES :
						ClothesDyeItemList.Add( UniqueItems[i] );
						break;
						
				}
			}
		}
		
		DyeableItemDict.Add( Type_ItemCharSkinType.ALL, 	 	SkinColorItemList );
		DyeableItemDict.Add( Type_ItemCharSkinType.EYE, 	 	EyeDyeItemList 	);
		DyeableItemDict.Add( Type_ItemCharSkinType.HAIR, 	 	HairDyeItemList );
		DyeableItemDict.Add( Type_ItemCharSkinType.CLOTHES,  	ClothesDyeItemList );
		
		// Every rebuild shows the ALL list first.
		SelectSkinType( Type_ItemCharSkinType.ALL );
	}
	
	public void SelectSkinType( Type_ItemCharSkinType SkinType )
	{
		// Saves the outgoing list's scroll position before switching; the indexer adds the key if
		// it is missing.
		ScrollPosDict[CurListItemCharSkinType] = ItemSlotLayout.GetShowPosition();
		
		CurListItemCharSkinType = SkinType;
		
		Vector2 ListScrollPos = Vector2.zero;
		ScrollPosDict.TryGetValue( CurListItemCharSkinType, out ListScrollPos );
		
		ItemSlotLayout.SetShowPosition( ListScrollPos );
		
		List<CDInventoryUniqItem> tempList = null;
		DyeableItemDict.TryGetValue( SkinType, out tempList );
		
		if( tempList != null )
		{
			UpdateLayoutScrollUniqItem( tempList );
		}
	}

	public List<CDInventoryUniqItem> SortDyeAbleItem()
	{
		List<CDInventoryUniqItem> SortItemList =  RsGlobalUserMgr.Get.MyData.Inventory.UniqItems();

		// Equipped items come first, then items in ascending SortIndex order, e.g. an equipped
		// item with SortIndex 9 sorts ahead of an unequipped item with SortIndex 1.
		SortItemList.Sort( delegate( CDInventoryUniqItem left, CDInventoryUniqItem right ) 
		{ 
			bool isLeftEquip = RsGlobalUserMgr.Get.MyData.Char.IsEquipItem( left );
			bool isRightEquip = RsGlobalUserMgr.Get.MyData.Char.IsEquipItem( right );
			
			if( isLeftEquip == isRightEquip )
				return left.ItemData.SortIndex.CompareTo( right.ItemData.SortIndex );
				
			if( isLeftEquip == true )
				return -1;
			
			if( isRightEquip == true )
				return 1;
			
			return left.ItemData.SortIndex.CompareTo( right.ItemData.SortIndex );
		} );
		
		return SortItemList;
	}
	
	public void UpdateLayoutScrollUniqItem( List<CDInventoryUniqItem> DisplayItems )
	{
		if( m_ItemSlotProgressBar != null )
			m_ItemSlotProgressBar.value = (float)DisplayItems.Count / (float)RsGlobalUserMgr.Get.MyData.Inventory.MaxUniqueSlotCount;
		
		//컨테이너 열 수 설정
		if( ItemSlotLayout != null && DisplayItems != null )
		{
			List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
			
			for( int i = 0; i < DisplayItems.Count; i++ )
			{
				ItemDatas.Add( new RsUILayoutInventorySlot.ItemSlotData ( DisplayItems[i], InvenType.Main_Inven, true ) );
			}
			
			ItemSlotLayout.AutoSettingLayout( true, ItemDatas.Count, ItemDatas );
		}
	}
	
	public void UpdateLayoutScrollDyeItem()
	{
		//컨테이너 열 수 설정
		if( DyeItemSlotLayout != null && DyeItemList != null )
		{
			List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
			
			for( int i = 0; i < DyeItemList.Count; i++ )
			{
				ItemDatas.Add( new RsUILayoutInventorySlot.ItemSlotData ( DyeItemList[i], InvenType.Main_Inven, false ) );
			}
			
			// The returned layout items are kept so FocusDyeItem can find a slot by client key.
			DyeItemDatas = DyeItemSlotLayout.AutoSettingLayout( false, ItemDatas.Count, ItemDatas );
		}
	}
	
	private void FocusDyeItem( CDInventoryStackItem StackItem )
	{
		foreach( RsUILayoutItem item in DyeItemDatas )
		{
			RsUILayoutInventorySlot.ItemSlotData itemSlotData = item.mDrawData as RsUILayoutInventorySlot.ItemSlotData;
			if( itemSlotData != null )
			{
				if( itemSlotData.Item.Item_ClientKey == StackItem.Item_ClientKey )
				{
					DyeItemSlotLayout.FocusLayoutRect( item , eRsLayoutAlign.Left );
					break;
				}
			}
		}
	}

	public void SelectItem( CDInventoryUniqItem UniqueItem )
	{
		// Restores the old target's preview colours before the new one replaces it.
		if( m_TargetItem != null )
		{
			InitTargetItemSkinColor();
			m_TargetItem = null;
		}
		
		m_TargetItem = new CDInventoryUniqItem();
		RsNetFunction.CopyTo( m_TargetItem, UniqueItem );
		
		CDDye.Get.IsColorPartIVisible = true;
		CDDye.Get.IsTargetItemNull = false;
		
		CDDye.Get.TargetItemName = m_TargetItem.ItemData.Name;
		
		CDDye.Get.IsColorA = m_TargetItem.ItemData.IsSkinColorA;
		CDDye.Get.IsColorB = m_TargetItem.ItemData.IsSkinColorB;
		
		// The part A toggle is selected only when the item has no part B; otherwise the part B
		// toggle is selected.
		if( m_TargetItem.ItemData.IsSkinColorB == false )
		{
			ToggleColorPart00.Set( true );
		}
		else
		{
			ToggleColorPart01.Set( true );
		}
		
		CDDye.Get.ColorA = RsUtil.Int32ToColor( m_TargetItem.SkinColorIdA );
		CDDye.Get.ColorB = RsUtil.Int32ToColor( m_TargetItem.SkinColorIdB );
		
		IsDyeSkinColorA = true;
		
		CDDye.Get.DyeablePartColor = CDDye.Get.ColorA;
		
		//원본 캐릭터 장착 아이템 가져오려고 초기화
		if( RsGlobalUserMgr.Get.MyData.Char.IsReqBodyType( m_TargetItem ) )
			CDEditMode.Get.EditCharactrEquip.Init( RsGlobalUserMgr.Get.MyData.Char );
		//타겟 아이템 체형으로 초기화
		else
			CDEditMode.Get.EditCharactrEquip.SetBodyType( (int)m_TargetItem.ItemData.ReqBodyTypeArray[ 0 ] );
		
		// The equipped preview item immediately takes the current dye colour on the active part.
		CDEquipItem tempItem = CDEditMode.Get.EditCharactrEquip.ItemEquip( m_TargetItem );
		
		if( tempItem != null )
		{
			if( IsDyeSkinColorA == true )
			{
				tempItem.SkinColorIdA = DyeSkinColorID;
			}
			else
			{
				tempItem.SkinColorIdB = DyeSkinColorID;
			}
		}
			
		OnTogglePartA();
		UpdateCharacterEquip();
		
		EventExecuteUpdateInfo();
	}
	
	public void UpdateCharacterEquip()
	{
		ObjectHandler.InitCustomObject( CDEditMode.Get.EditCharactrEquip );
	}
	
	public void UpdateEquipItemDye()
	{
		if( m_TargetItem == null )
			return;
		
		RsDBChar.eEquip equipType = GetItemEquipType( m_TargetItem );
		CDEquipItem tempItem = null;
		// Does nothing if no item is equipped in the slot for this skin type.
		if( CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue( equipType ,out tempItem ) )
		{
			if( IsDyeSkinColorA == true )
			{
				tempItem.SkinColorIdA = DyeSkinColorID;
				CDDye.Get.ColorA = RsUtil.GetColorById( DyeSkinColorID );
			}	
			else
			{
				tempItem.SkinColorIdB = DyeSkinColorID;
				CDDye.Get.ColorB = RsUtil.GetColorById( DyeSkinColorID );
			}
			
			ObjectHandler.UpdateCharColor();
		}
	}
	
	public void InitTargetItemSkinColor()
	{
		if( m_TargetItem == null )
			return;
		
		RsDBChar.eEquip equipType = GetItemEquipType( m_TargetItem );
		CDInventoryUniqItem tempItem = null;
		CDEquipItem tempEquipItem = null;
		tempItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey( m_TargetItem.Item_UniqueKey );
		// Copies the inventory item's saved colours back onto the equipped preview item, then
		// makes that equip item the target. If the item is no longer in the inventory or not
		// equipped, nothing changes.
		if( tempItem != null && CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue( equipType ,out tempEquipItem ) )
		{
			tempEquipItem.SkinColorIdA = tempItem.SkinColorIdA;
			tempEquipItem.SkinColorIdB = tempItem.SkinColorIdB;
			m_TargetItem = tempEquipItem;
			
			CDDye.Get.ColorA = RsUtil.GetColorById( m_TargetItem.SkinColorIdA );
			CDDye.Get.ColorB = RsUtil.GetColorById( m_TargetItem.SkinColorIdB );
		}
	}
	
	public RsDBChar.eEquip GetItemEquipType( CDInventoryUniqItem item )
	{
		switch( item.ItemData.SkinType )
		{
			case Type_ItemCharSkinType.HAIR :
				return RsDBChar.eEquip.Hair;
				
			case Type_ItemCharSkinType.EYE :
				return RsDBChar.eEquip.Eye;
				
			case Type_ItemCharSkinType.CLOTHES :
				return RsDBChar.eEquip.Clothes;
		}
		
		// Any other skin type falls back to the clothes slot.
		return RsDBChar.eEquip.Clothes;		
	}
	
	public void OnTogglePartA()
	{
		IsDyeSkinColorA = true;
		
		// Switching parts first undoes the preview tint, then applies the current dye colour to
		// the newly chosen part only.
		InitTargetItemSkinColor();
		
		CDDye.Get.DyeablePartColor = CDDye.Get.ColorA;
		
		UpdateEquipItemDye();
	}
	
	public void OnTogglePartB()
	{
		IsDyeSkinColorA = false;
		
		InitTargetItemSkinColor();
		
		CDDye.Get.DyeablePartColor = CDDye.Get.ColorB;
		
		UpdateEquipItemDye();
	}

	public void OnClickDye()
	{
		RsUIMode.WindowDyeReady.OpenDyeReadyUI( m_DyeStackItem, m_TargetItem );
	}
	
	public void Close()
	{
		CloseWindow();
	}
	
	public void OnClickCharRotCW()
	{
		if( ObjectHandler != null )
			Character = ObjectHandler.GetComponentInChildren<RsObjectChar>();
		
		if( Character != null )
		{
			// Facing cycles clockwise through left-front, left-back, right-back, right-front, then
			// back to left-front. Each click flips one flag.
			if( Character.SkelAnimControl.IsDirLeft == true )
			{
				if( Character.SkelAnimControl.IsDirFront == true )
					Character.SkelAnimControl.IsDirFront = false;
				else
					Character.SkelAnimControl.IsDirLeft = false;
			}
			else
			{
				if( Character.SkelAnimControl.IsDirLeft == false )
				{
					if( Character.SkelAnimControl.IsDirFront == true )
						Character.SkelAnimControl.IsDirLeft = true;
					else
						Character.SkelAnimControl.IsDirFront = true;
				}
			}
		}
	}
	
	public void OnClickCharRotCCW()
	{
		if( ObjectHandler != null )
			Character = ObjectHandler.GetComponentInChildren<RsObjectChar>();
		
		if( Character != null )
		{
			// Reverse of the clockwise cycle: left-front, right-front, right-back, left-back, then
			// back to left-front.
			if( Character.SkelAnimControl.IsDirLeft == true )
			{
				if( Character.SkelAnimControl.IsDirFront == true )
					Character.SkelAnimControl.IsDirLeft = false;
				else
					Character.SkelAnimControl.IsDirFront = true;
			}
			else
			{
				if( Character.SkelAnimControl.IsDirLeft == false )
				{
					if( Character.SkelAnimControl.IsDirFront == true )
						Character.SkelAnimControl.IsDirFront = false;
					else
						Character.SkelAnimControl.IsDirLeft = true;
				}
			}
		}
	}
}
