/*
 * Keeps the client-side copy of a player's inventory: stackable items as one entry per occupied
 * slot in StackItemList, and unique dress-room items as one entry each in UniqueItemList. Full
 * loads through SetByDB clear and rebuild both lists from server records. The SetByModifiedInfo,
 * Update, Add and Remove methods apply deltas by merging into or draining existing stacks. After
 * most changes the code calls SetSlotCountInfo and SetUniqueSlotCountInfo, which recompute used,
 * maximum and remaining slot counts from the expansion tables and push them into the observable
 * properties and the HUD gauge. SortByIndex builds a filtered, ordered view for one tab in a
 * single reused list.
 */
namespace ZenteDex.GameContext
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using EZData;
	using Network;
	using GameData;
	using UnityEngine;

	/// <summary>
	/// Each property pair below exposes an EZData property object together with a plain accessor
	/// that reads and writes through that same object, so code holding the object reads whatever
	/// the accessor last set.
	/// </summary>
	public class CDInventory : Context
	{
		private readonly PropertySafeInt _privateInventorySlotExpandIDProperty = new PropertySafeInt();
		public PropertySafeInt InventorySlotExpandIDProperty
		{
			get { return _privateInventorySlotExpandIDProperty; }
		}
		/// <summary>
		/// Setting the expansion ID also refreshes IsInventorySlotExpand. It is true when the
		/// expansion table has a row for the next ID; for example, ID 3 counts as expandable only
		/// if row 4 exists.
		/// </summary>
		public int InventorySlotExpandID
		{
			set
			{
				InventorySlotExpandIDProperty.SetValue(value);
				IsInventorySlotExpand = null != DBC_InventoryExpandData.GetData(value + 1, false) ? true : false;
			}
			get { return InventorySlotExpandIDProperty.GetValue(); }
		}

		private readonly EZData.Property<bool> _privateIsInventorySlotExpandProperty = new EZData.Property<bool>();
		public EZData.Property<bool> IsInventorySlotExpandProperty
		{
			get { return _privateIsInventorySlotExpandProperty; }
		}
		public bool IsInventorySlotExpand
		{
			set { IsInventorySlotExpandProperty.SetValue(value); }
			get { return IsInventorySlotExpandProperty.GetValue(); }
		}


		private readonly PropertySafeInt _privateCurrentInventorySlotCountProperty = new PropertySafeInt();
		public PropertySafeInt CurrentInventorySlotCountProperty
		{
			get { return _privateCurrentInventorySlotCountProperty; }
		}
		/// <summary>
		/// Setting the used slot count also pushes it into the HUD's inventory gauge, as long as a
		/// HUD is still alive.
		/// </summary>
		public int CurrentInventorySlotCount
		{
			set
			{
				CurrentInventorySlotCountProperty.SetValue(value);
				if( null != HudDisplay )
				{
					HudDisplay.InventoryGageInfo.SetValue(value);
				}
			}
			get { return CurrentInventorySlotCountProperty.GetValue(); }
		}

		private readonly PropertySafeInt _privateInventorySlotCountProperty = new PropertySafeInt();
		public PropertySafeInt InventorySlotCountProperty
		{
			get { return _privateInventorySlotCountProperty; }
		}
		/// <summary>
		/// The maximum slot count setter refreshes the HUD gauge as well, but with the current used
		/// count. The gauge is therefore updated whenever either side of used/maximum changes.
		/// </summary>
		public int InventorySlotCount
		{
			set
			{
				InventorySlotCountProperty.SetValue(value);
				if( null != HudDisplay )
				{
					HudDisplay.InventoryGageInfo.SetValue(CurrentInventorySlotCount);
				}
			}
			get { return InventorySlotCountProperty.GetValue(); }
		}


		private readonly EZData.Collection<CDOutGameItemSlot> _privateItemSlotCollection = new EZData.Collection<CDOutGameItemSlot>(false);
		public EZData.Collection<CDOutGameItemSlot> ItemSlotCollection
		{
			get { return _privateItemSlotCollection; }
		}



		private readonly PropertySafeInt _privateCurrentUniqueSlotCountProperty = new PropertySafeInt();
		public PropertySafeInt CurrentUniqueSlotCountProperty
		{
			get { return _privateCurrentUniqueSlotCountProperty; }
		}
		/// <summary>
		/// Number of unique entries held. SetUniqueSlotCountInfo sets it before the expansion ID,
		/// so the full check in DressRoomExpandDataID compares against the new count.
		/// </summary>
		public int CurrentUniqueSlotCount
		{
			set { CurrentUniqueSlotCountProperty.SetValue(value); }
			get { return CurrentUniqueSlotCountProperty.GetValue(); }
		}

		private readonly PropertySafeInt _privateMaxUniqueSlotCountProperty = new PropertySafeInt();
		public PropertySafeInt MaxUniqueSlotCountProperty
		{
			get { return _privateMaxUniqueSlotCountProperty; }
		}
		/// <summary>
		/// Capacity for unique items, taken from the dress-room expansion row's MaxCnt whenever
		/// DressRoomExpandDataID is set.
		/// </summary>
		public int MaxUniqueSlotCount
		{
			set { MaxUniqueSlotCountProperty.SetValue(value); }
			get { return MaxUniqueSlotCountProperty.GetValue(); }
		}

		private readonly EZData.Property<bool> _privateIsDressRoomInvenFullProperty = new EZData.Property<bool>();
		public EZData.Property<bool> IsDressRoomInvenFullProperty
		{
			get { return _privateIsDressRoomInvenFullProperty; }
		}
		public bool IsDressRoomInvenFull
		{
			set { IsDressRoomInvenFullProperty.SetValue(value); }
			get { return IsDressRoomInvenFullProperty.GetValue(); }
		}

		private readonly EZData.Property<bool> _privateIsDressRoomInvenExpandProperty = new EZData.Property<bool>();
		public EZData.Property<bool> IsDressRoomInvenExpandProperty
		{
			get { return _privateIsDressRoomInvenExpandProperty; }
		}
		public bool IsDressRoomInvenExpand
		{
			set { IsDressRoomInvenExpandProperty.SetValue(value); }
			get { return IsDressRoomInvenExpandProperty.GetValue(); }
		}
		
		private readonly EZData.Property<Type_EnoughInventory> _privateEnoughtInventoryTypeProperty = new EZData.Property<Type_EnoughInventory>();
		public EZData.Property<Type_EnoughInventory> EnoughtInventoryTypeProperty
		{
			get { return _privateEnoughtInventoryTypeProperty; }
		}
		/// <summary>
		/// ENOUGHT while the used share of slots is under 0.8, NOT_ENOUGH from 0.8 upward; computed
		/// in SetSlotCountInfo.
		/// </summary>
		public Type_EnoughInventory EnoughtInventoryType
		{
			set { EnoughtInventoryTypeProperty.SetValue(value); }
			get { return EnoughtInventoryTypeProperty.GetValue(); }
		}

		private readonly EZData.Property<float> _privateInventoryProgressValueProperty = new EZData.Property<float>();
		public EZData.Property<float> InventoryProgressValueProperty
		{
			get { return _privateInventoryProgressValueProperty; }
		}
		/// <summary>
		/// Used slots divided by maximum slots; for example, 30 used of 50 gives 0.6.
		/// </summary>
		public float InventoryProgressValue
		{
			set { InventoryProgressValueProperty.SetValue(value); }
			get { return InventoryProgressValueProperty.GetValue(); }
		}
		
		/// <summary>
		/// Plain fields refreshed by SetSlotCountInfo and SetUniqueSlotCountInfo. The stack
		/// remainder is clamped at zero. The unique remainder is not, so it goes negative when more
		/// unique items are held than the maximum allows.
		/// </summary>
		public int RemainInventorySlotCount;
		public int RemainUniqueSlotCount;
		public int CurrentInventoryExpandDataID;
		
		private SafeInt m_DressRoomExpandDataID = new SafeInt();
		/// <summary>
		/// Setting the dress-room expansion ID recomputes three values in order: whether a next
		/// expansion row exists, the maximum unique slots from this row, and the full flag. The
		/// maximum has to be updated before the full check, because that check compares
		/// CurrentUniqueSlotCount against it.
		/// </summary>
		public int DressRoomExpandDataID
		{
			set 
			{
				m_DressRoomExpandDataID.Set(value);
				IsDressRoomInvenExpand = null != DBC_DressroomExpandData.GetData((value + 1), false) ? true : false;
				MaxUniqueSlotCount = DBC_DressroomExpandData.GetData(value, true).MaxCnt;
				IsDressRoomInvenFull = CurrentUniqueSlotCount >= MaxUniqueSlotCount ? true : false;
			}
			get { return m_DressRoomExpandDataID.Get(); }
		}

		/// <summary>
		/// One entry per occupied slot. An item whose count exceeds its MaxStack appears as several
		/// entries with the same Item_ID, each holding at most MaxStack.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryStackItem> StackItemList = new System.Collections.Generic.List<CDInventoryStackItem> ();
		/// <summary>
		/// One entry per unique item, each with Item_Count 1 and told apart by its Item_UniqueKey.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryUniqItem> UniqueItemList = new System.Collections.Generic.List<CDInventoryUniqItem>();
		/// <summary>
		/// Filtered and sorted view rebuilt by SortByIndex on each call. The same list instance is
		/// returned every time, so an earlier result is overwritten by the next call.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryStackItem> DisPlayInventoryCollection = new System.Collections.Generic.List<CDInventoryStackItem> ();
		public CDEnumItemType SortByItemType = new CDEnumItemType ();


		/// <summary>
		/// Holds the HUD weakly so this context does not keep it alive. Once the HUD is collected,
		/// the getter returns null and the count setters skip the gauge update.
		/// </summary>
		protected System.WeakReference mWeakHudDisplay = null;

		protected CDHudDisplay HudDisplay
		{
			// The weak reference is replaced only when it points at a different object; null drops
			// it entirely.
			set
			{
				if ( value != null )
				{
					if ( mWeakHudDisplay == null || mWeakHudDisplay.Target != value )
					{
						mWeakHudDisplay = new System.WeakReference( value );
					}
					else
					{
						CDHudDisplay _target = mWeakHudDisplay.Target as CDHudDisplay;
						if ( _target != value )
						{
							mWeakHudDisplay = new System.WeakReference( value );
						}
					}
				}
				else
				{
					mWeakHudDisplay = null;
				}
			}
			get
			{
				// Target returns null once the HUD has been collected, and the cast then also
				// yields null, so callers only ever get a live HUD or null.
				if ( mWeakHudDisplay != null && mWeakHudDisplay.Target != null )
				{
					return mWeakHudDisplay.Target as CDHudDisplay;
				}
				return null;
			}
		}

		/// <summary>
		/// Callers attach the HUD here; passing null detaches it.
		/// </summary>
		public void SetHudDisplay( CDHudDisplay display )
		{
			HudDisplay = display;
		}


		/// <summary>
		/// Empties the item lists and the display view, but the slot count properties keep their
		/// old values until the next SetSlotCountInfo or SetUniqueSlotCountInfo call.
		/// </summary>
		public virtual void Clear()
		{
			this.StackItemList.Clear();
			this.UniqueItemList.Clear();

			if( null != DisPlayInventoryCollection )
			{
				DisPlayInventoryCollection.Clear();
			}
		}


		/// <summary>
		/// Full load from a server inventory record. The stack expansion ID is applied first, then
		/// both lists are rebuilt, then both slot summaries are recomputed from the rebuilt list
		/// sizes. A null record leaves the current state untouched.
		/// </summary>
		public void SetByDB( RsDBInventory dbInventory )
		{
			if (null == dbInventory)
				return;
			
			InventorySlotExpandID = dbInventory.InventorySlotExpandID;

			SetItemToInventoryList( dbInventory );
			
			SetSlotCountInfo( this.StackItemList.Count, InventorySlotExpandID );
			
			SetUniqueSlotCountInfo( this.UniqueItemList.Count, dbInventory.DressRoomExpandDataID );

			this.DressRoomExpandDataID = dbInventory.DressRoomExpandDataID;
		}

		/// <summary>
		/// Flattens the keyed dictionaries to value lists and forwards to the list overload. Null
		/// dictionaries become null lists, which that overload skips.
		/// </summary>
		public void SetByDB( Dictionary<int, UserStackItem> stackItemInventory, Dictionary<long, UserDressroomItem> dressroomItems, UserGameData userGameData )
		{
			SetByDB((null != stackItemInventory ? stackItemInventory.Values.ToList<UserStackItem>() : null),
			        (null != dressroomItems ? dressroomItems.Values.ToList<UserDressroomItem>() : null),
			        userGameData);
		}
		/// <summary>
		/// Clears both lists and rebuilds them from the given records. Slot counts and expansion
		/// IDs are updated only when userGameData is present; without it the lists change but the
		/// counts keep their previous values.
		/// </summary>
		public void SetByDB( List<UserStackItem> stackItemList, List<UserDressroomItem> uniqItemList, UserGameData userGameData )
		{
			this.StackItemList.Clear();
			this.UniqueItemList.Clear();

			if (null != stackItemList)
			{
				foreach (UserStackItem stackItemVO in stackItemList)
				{
					AddCDInventoryItem(stackItemVO);
				}
			}

			if (null != uniqItemList)
			{
				foreach (UserDressroomItem dressRoomVO in uniqItemList)
				{
					AddCDInventoryUniqItem(dressRoomVO);
				}
			}

			if (null != userGameData)
			{
				SetSlotCountInfo(this.StackItemList.Count, userGameData.inventoryId);
				
				SetUniqueSlotCountInfo(this.UniqueItemList.Count, userGameData.dressroomId);

				this.DressRoomExpandDataID = userGameData.dressroomId;
			}
		}

		public void UpdateUniqueSlotCountInfo()
		{
			// Recomputes the unique slot summary from the current list size, keeping the current
			// expansion ID.
			SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);
		}

		/// <summary>
		/// Applies a server change packet in a fixed order. New items are appended as fresh
		/// entries, removed item IDs drop all their stacks, and removed unique keys drop one entry
		/// each. Stack count changes are then split into increases and decreases and applied. Slot
		/// summaries are recomputed at the end, and the post box is flagged only when the packet
		/// reports added mail.
		/// </summary>
		public void SetByModifiedInfo(RsPacketInventoryModifiedInfo modifiedInfo, CDPostBox PostBox)
		{
			if(null == modifiedInfo)
				return;

			foreach(RsDBItem addItem in modifiedInfo.AddItemList)
			{
				this.AddCDInventoryItem(addItem);
			}

			foreach(RsDBUniqItem addUniqItem in modifiedInfo.AddUniqItemList)
			{
				this.AddCDInventoryUniqItem(addUniqItem);
			}

			// Every stack of the ID is removed, whatever its count.
			foreach(int keyItemID in modifiedInfo.RemoveItemList)
			{
				List<CDInventoryStackItem> removeStackItems = this.GetStackItems(keyItemID);
				
				foreach(CDInventoryStackItem slotInfo in removeStackItems)
				{
					this.StackItemList.Remove(slotInfo);
				}
			}

			foreach( long keyItemUniqueKey in modifiedInfo.RemoveUniqItemList)
			{
				// Unique keys that are not held are skipped.
				CDInventoryUniqItem slotInfo = this.GetUniqItemByUniqueKey(keyItemUniqueKey);
				
				if( null != slotInfo )
				{
					this.UniqueItemList.Remove(slotInfo);
				}
			}

			Dictionary<int,int> addStackDic = new Dictionary<int, int>();
			Dictionary<int,int> removeStackDic = new Dictionary<int, int>();

			int addCnt = 0;
			// Each change becomes a delta. For example, PrevStack 12 and NewStack 7 gives -5,
			// stored as 5 in the remove map. A zero delta also lands in the remove map and removes
			// nothing.
			foreach(KeyValuePair<int, RsPacketModifiedStack> keyValue in modifiedInfo.UpdateStackList)
			{
				addCnt = keyValue.Value.NewStack - keyValue.Value.PrevStack;
				if (0 < addCnt)
				{
					addStackDic.Add(keyValue.Key, addCnt);
				}
				else
				{ 
					removeStackDic.Add(keyValue.Key, addCnt*-1);
				}
			}
			this.AddStackItems(addStackDic);
			this.RemoveStackItems(removeStackDic);

			SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
			SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);

			if( true == modifiedInfo.IsAddPost )
				PostBox.SetNewPostState(true);
		}

		/// <summary>
		/// Brings one stackable item to the server's total by adding or removing the difference.
		/// For example, holding 8 and receiving count 10 adds 2. Equal counts call RemoveStackItem
		/// with 0, which leaves the first stack unchanged.
		/// </summary>
		public void SetByModifiedInfo(UserStackItem userStackItem)
		{
			if (null == userStackItem)
				return;

			int itemCount = this.GetItemCount(userStackItem.itemId);
			int diffCnt = userStackItem.count - itemCount;
			if (0 < diffCnt)
			{
				this.AddStackItem(userStackItem.itemId,diffCnt);
			}
			else
			{ 
				this.RemoveStackItem(userStackItem.itemId,Math.Abs(diffCnt));
			}
			SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
			SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);
		}

		public void SetByModifiedInfo(ModifiedInfo<int, UserStackItem> modifiedInfo)
		{
			if (null != modifiedInfo)
			{
				SetByModifiedInfo (modifiedInfo.added, modifiedInfo.updated, modifiedInfo.removed);
			}
		}

		/// <summary>
		/// Added items go through AddStackItem, so they merge into an existing stack of the same ID
		/// before new slots are opened. Updated items are set to their new totals, and removed IDs
		/// lose all their stacks. Slot summaries are recomputed once at the end.
		/// </summary>
		public void SetByModifiedInfo (Dictionary<int,UserStackItem> added,
		                               Dictionary<int,UserStackItem> updated,
		                               List<int> removed)
		{
			if (null != added)
			{
				var enumrator = added.GetEnumerator();
				while(enumrator.MoveNext())
				{
					UserStackItem userStackItem = enumrator.Current.Value as UserStackItem;
					AddStackItem(userStackItem.itemId, userStackItem.count);
				}
			}

			if (null != updated)
			{
				var enumrator = updated.GetEnumerator();
				while(enumrator.MoveNext())
				{
					SetByModifiedInfo(enumrator.Current.Value as UserStackItem);
				}
			}

			if (null != removed)
			{
				foreach (int itemId in removed)
				{
					RemoveStackItemByItemID(itemId);
				}
			}

			SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
			SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);
		}

		/// <summary>
		/// Upserts one dress-room item by its id. An existing entry with that unique key is
		/// refreshed in place; otherwise a new entry is appended. Slot counts are not recomputed
		/// here; the list overload does that after a batch.
		/// </summary>
		public void SetByModifiedInfo(UserDressroomItem userDressroomItem)
		{
			if (null != userDressroomItem)
			{
				CDInventoryUniqItem uniqItem = GetUniqItemByUniqueKey(userDressroomItem.id);
				if (null != uniqItem)
				{
					uniqItem.SetByDB(userDressroomItem);
				}
				else
				{
					AddCDInventoryUniqItem(userDressroomItem);
				}
			}
		}

		public void SetByModifiedInfo(ModifiedInfo<long, UserDressroomItem> modifiedInfo)
		{
			if (null != modifiedInfo)
			{
				SetByModifiedInfo (modifiedInfo.added, modifiedInfo.updated, modifiedInfo.removed);
			}
		}

		/// <summary>
		/// Converts the dictionaries to value lists and forwards them; the dictionary keys are not
		/// used.
		/// </summary>
		public void SetByModifiedInfo (Dictionary<long,UserDressroomItem> addedDic,
		                               Dictionary<long,UserDressroomItem> updatedDic,
		                               List<long> removed)
		{
			List<UserDressroomItem> added = (null != addedDic ? addedDic.Values.ToList<UserDressroomItem>() : null);
			List<UserDressroomItem> updated = (null != updatedDic ? updatedDic.Values.ToList<UserDressroomItem>() : null);
			SetByModifiedInfo(added, updated, removed);
		}

		/// <summary>
		/// Added and updated records are both handled through the upsert. An added record whose key
		/// already exists therefore updates that entry instead of duplicating it.
		/// </summary>
		public void SetByModifiedInfo (List<UserDressroomItem> added,
		                               List<UserDressroomItem> updated,
		                               List<long> removed)
		{
			if (null != added)
			{
				foreach (UserDressroomItem userDressroomItem in added)
				{
					if (null != userDressroomItem)
					{
						SetByModifiedInfo(userDressroomItem);
					}
				}
			}

			if (null != updated)
			{
				foreach (UserDressroomItem userDressroomItem in updated)
				{
					if (null != userDressroomItem)
					{
						SetByModifiedInfo(userDressroomItem);
					}
				}
			}

			if (null != removed)
			{
				foreach (long uniqueId in removed)
				{
					RemoveUniqItemByUniqueKey(uniqueId);
				}
			}

			SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
			SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);
		}

		/// <summary>
		/// Clears and refills both lists from the record's dictionaries, both of which must be
		/// non-null. Slot counts are not touched, so callers follow it with SetSlotCountInfo and
		/// SetUniqueSlotCountInfo, as SetByDB does.
		/// </summary>
		public void SetItemToInventoryList(RsDBInventory dbInventory)
		{
			Dictionary<int, RsDBItem> itemDictionary = dbInventory.InventoryItemDict;
			Dictionary<long, RsDBUniqItem> uniqItemDict = dbInventory.InventoryUniqItemDict;
			
			this.StackItemList.Clear();
			this.UniqueItemList.Clear();
			
			foreach(KeyValuePair<int, RsDBItem> keyValue in itemDictionary)
			{
				this.AddCDInventoryItem(keyValue.Value);
			}
			
			foreach(KeyValuePair<long, RsDBUniqItem> keyValue in uniqItemDict)
			{
				this.AddCDInventoryUniqItem(keyValue.Value);
			}
		}

		/// <summary>
		/// Returns the shared display view for one tab; Type_InvenTapType.Max lists all non-cloth
		/// stack items.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryStackItem> UpdateInventoryByITemType (Type_InvenTapType tabType)
		{		
			return SortByIndex (this.StackItemList, tabType);
		}

		/// <summary>
		/// Builds a new list of the stack entries whose item data has the COLORPOTION use-alone
		/// type, in StackItemList order.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryStackItem> UpdateInventoryByItemUseAloneType (Type_ItemUseAloneType ItemUseAloneType)
		{		
			List<CDInventoryStackItem> ColorPotionList = new List<CDInventoryStackItem >();
			foreach( CDInventoryStackItem item in this.StackItemList )
			{
				if( item.ItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION )
				{
					ColorPotionList.Add(item);
				}
			
			}	
			return  ColorPotionList;
		}
		
		/// <summary>
		/// Splits a server stack record into slot-sized entries. The loop runs count/MaxStack+1
		/// times. A full MaxStack is taken while the remainder is at least MaxStack; a smaller
		/// remainder becomes the last entry without being subtracted. For MaxStack 5, a count of 12
		/// gives 5, 5, 2, and 10 gives 5, 5, with the third pass seeing 0 and adding nothing.
		/// Returns false only when the item ID has no data row.
		/// </summary>
		private bool AddCDInventoryItem(RsDBItem dbItem)
		{
			int totalItemCount = dbItem.ItemStackCount;
			if (0 < totalItemCount)
			{
				DBC_ItemData itemDataVO = DBC_ItemData.GetData(dbItem.Item_ID);
				if (null == itemDataVO)
				{
					RsDebug.LogError ("RsUIWindowInventory.SetInventoryItemList() DBC_ItemData({0}) is Null!", dbItem.Item_ID);
					return false;
				}
				
				for(int i=0; i<=dbItem.ItemStackCount/itemDataVO.MaxStack;i++)
				{
					if (0 < totalItemCount)
					{
						CDInventoryStackItem stackItem = GetCDInventoryItem(dbItem);
						if (null != stackItem)
						{
							stackItem.Item_Count = (totalItemCount >= itemDataVO.MaxStack ? itemDataVO.MaxStack : totalItemCount);
							this.StackItemList.Add (stackItem);
							totalItemCount -= (totalItemCount >= itemDataVO.MaxStack ? itemDataVO.MaxStack : 0);
						}
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Same splitting for a raw ID and count, with the entry count computed as a ceiling: 12
		/// with MaxStack 5 gives 12/5 = 2 plus 1 for the remainder, so entries 5, 5, 2. The
		/// comparison here is strict, so for 10 the second pass sees 5, which is not above 5, and
		/// takes all 5 as the final entry.
		/// </summary>
		private bool AddCDInventoryItem(int Item_ID, int Item_Count, eItemState ItemState)
		{
			int totalItemCount = Item_Count;
			if (0 < totalItemCount)
			{
				DBC_ItemData itemDataVO = DBC_ItemData.GetData(Item_ID);
				if (null == itemDataVO)
				{
					RsDebug.LogError ("RsUIWindowInventory.SetInventoryItemList() DBC_ItemData({0}) is Null!", Item_ID);
					return false;
				}
				
				int itemListCount = Item_Count / itemDataVO.MaxStack;
				if (0 < (Item_Count % itemDataVO.MaxStack)) itemListCount++;
				for(int i=0; i<itemListCount;i++)
				{
					if (0 < totalItemCount)
					{
						CDInventoryStackItem stackItem = GetCDInventoryItem(Item_ID, ItemState);
						if (null != stackItem)
						{
							stackItem.Item_Count = (totalItemCount > itemDataVO.MaxStack ? itemDataVO.MaxStack : totalItemCount );
							this.StackItemList.Add (stackItem);
							totalItemCount -= (totalItemCount > itemDataVO.MaxStack ? itemDataVO.MaxStack : 0);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Same splitting as the RsDBItem overload, for a UserStackItem. Each entry is built from
		/// the full record, then its Item_Count is overwritten with that slot's share.
		/// </summary>
		private bool AddCDInventoryItem(UserStackItem stackItemVO)
		{
			int totalItemCount = stackItemVO.count;
			if (0 < totalItemCount)
			{
				DBC_ItemData itemDataVO = DBC_ItemData.GetData(stackItemVO.itemId);
				if (null == itemDataVO)
				{
					RsDebug.LogError ("RsUIWindowInventory.SetInventoryItemList() DBC_ItemData({0}) is Null!", stackItemVO.itemId);
					return false;
				}
				
				for(int i=0; i<=stackItemVO.count/itemDataVO.MaxStack;i++)
				{
					if (0 < totalItemCount)
					{
						CDInventoryStackItem stackItem = GetCDInventoryItem(stackItemVO);
						if (null != stackItem)
						{
							stackItem.Item_Count = (totalItemCount >= itemDataVO.MaxStack ? itemDataVO.MaxStack : totalItemCount);
							this.StackItemList.Add (stackItem);
							totalItemCount -= (totalItemCount >= itemDataVO.MaxStack ? itemDataVO.MaxStack : 0);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Unique items never stack, so each record becomes one entry with count 1. A null from the
		/// builder, caused by a missing data or type row, adds nothing and is passed back to the
		/// caller.
		/// </summary>
		private CDInventoryUniqItem AddCDInventoryUniqItem(RsDBUniqItem dbItem)
		{
			CDInventoryUniqItem uniqItem = GetCDInventoryUniqItem(dbItem);
			if (null != uniqItem)
			{
				uniqItem.Item_Count = 1;
				this.UniqueItemList.Add (uniqItem);
			}
			return uniqItem;
		}
		
		private CDInventoryUniqItem AddCDInventoryUniqItem(long Item_UniqueKey, int ItemID)
		{
			CDInventoryUniqItem uniqItem = GetCDInventoryUniqItem(Item_UniqueKey, ItemID);
			if (null != uniqItem)
			{
				uniqItem.Item_Count = 1;
				this.UniqueItemList.Add (uniqItem);
			}
			return uniqItem;
		}

		private CDInventoryUniqItem AddCDInventoryUniqItem(UserDressroomItem dressRoomVO)
		{
			CDInventoryUniqItem uniqItem = GetCDInventoryUniqItem(dressRoomVO);
			if (null != uniqItem)
			{
				uniqItem.Item_Count = 1;
				this.UniqueItemList.Add (uniqItem);
			}
			return uniqItem;
		}



		
		/// <summary>
		/// Builds a single stack entry from a server record. Fields are copied over, and a new
		/// client key is generated per entry so separate slots of the same item can be told apart.
		/// The type and item sort indexes used by SortByIndex are cached on it. Returns null after
		/// logging if either the item row or its type row is missing.
		/// </summary>
		private CDInventoryStackItem GetCDInventoryItem(RsDBItem dbItem)
		{
			DBC_ItemData itemDataVO = DBC_ItemData.GetData(dbItem.Item_ID);
			if (null == itemDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryItem() DBC_ItemData({0}) is Null!", dbItem.Item_ID);
				return null;
			}
			
			DBC_ItemType itemTypeDataVO = DBC_ItemType.GetData((int)itemDataVO.ItemType);
			if (null == itemTypeDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryItem() DBC_ItemType({0}) is Null!", itemDataVO.ItemType);
				return null;
			}
			
			CDInventoryStackItem cdInventoryStackItem = new CDInventoryStackItem();
			RsNetFunction.CopyTo(cdInventoryStackItem, dbItem);
			cdInventoryStackItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
			cdInventoryStackItem.Item_TypeSortIndex = itemTypeDataVO.SortIndex;
			cdInventoryStackItem.Item_SortIndex = itemDataVO.SortIndex;
			cdInventoryStackItem.IsEmpty = false;
			return cdInventoryStackItem;
		}
		
		/// <summary>
		/// Used when adding by ID and count. There is no record to copy, so only the ID and the
		/// given state are set; the caller fills in Item_Count.
		/// </summary>
		private CDInventoryStackItem GetCDInventoryItem(int Item_ID, eItemState ItemState)
		{
			DBC_ItemData itemDataVO = DBC_ItemData.GetData(Item_ID);
			if (null == itemDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryItem() DBC_ItemData({0}) is Null!", Item_ID);
				return null;
			}
			
			DBC_ItemType itemTypeDataVO = DBC_ItemType.GetData((int)itemDataVO.ItemType);
			if (null == itemTypeDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryItem() DBC_ItemType({0}) is Null!", itemDataVO.ItemType);
				return null;
			}
			
			CDInventoryStackItem cdInventoryStackItem = new CDInventoryStackItem();
			cdInventoryStackItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
			cdInventoryStackItem.Item_ID = Item_ID;
			cdInventoryStackItem.ItemState = ItemState;
			cdInventoryStackItem.Item_TypeSortIndex = itemTypeDataVO.SortIndex;
			cdInventoryStackItem.Item_SortIndex = itemDataVO.SortIndex;
			cdInventoryStackItem.IsEmpty = false;
			return cdInventoryStackItem;
		}

		private CDInventoryStackItem GetCDInventoryItem(UserStackItem stackItemVO)
		{
			DBC_ItemData itemDataVO = DBC_ItemData.GetData(stackItemVO.itemId);
			if (null == itemDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryItem() DBC_ItemData({0}) is Null!", stackItemVO.itemId);
				return null;
			}
			
			DBC_ItemType itemTypeDataVO = DBC_ItemType.GetData((int)itemDataVO.ItemType);
			if (null == itemTypeDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryItem() DBC_ItemType({0}) is Null!", itemDataVO.ItemType);
				return null;
			}
			
			CDInventoryStackItem cdInventoryStackItem = new CDInventoryStackItem();
			cdInventoryStackItem.SetByDB(stackItemVO);
			cdInventoryStackItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
			cdInventoryStackItem.Item_TypeSortIndex = itemTypeDataVO.SortIndex;
			cdInventoryStackItem.Item_SortIndex = itemDataVO.SortIndex;
			cdInventoryStackItem.IsEmpty = false;
			return cdInventoryStackItem;
		}
		
		/// <summary>
		/// Unique entries get a fresh client key like stack entries, but no sort indexes. The type
		/// row is still required, and its absence returns null.
		/// </summary>
		private CDInventoryUniqItem GetCDInventoryUniqItem(RsDBUniqItem dbUniqItem)
		{
			DBC_ItemData itemDataVO = DBC_ItemData.GetData(dbUniqItem.Item_ID);
			if (null == itemDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryUniqItem() DBC_ItemData({0}) is Null!", dbUniqItem.Item_ID);
				return null;
			}
			
			DBC_ItemType itemTypeDataVO = DBC_ItemType.GetData((int)itemDataVO.ItemType);
			if (null == itemTypeDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryUniqItem() DBC_ItemType({0}) is Null!", itemDataVO.ItemType);
				return null;
			}
			
			CDInventoryUniqItem cdInventoryUniqItem = new CDInventoryUniqItem();
			RsNetFunction.CopyTo(cdInventoryUniqItem, dbUniqItem);
			cdInventoryUniqItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
			cdInventoryUniqItem.IsEmpty = false;
			return cdInventoryUniqItem;
		}
		
		private CDInventoryUniqItem GetCDInventoryUniqItem(long Item_UniqueKey, int ItemID)
		{
			DBC_ItemData itemDataVO = DBC_ItemData.GetData(ItemID);
			if (null == itemDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryUniqItem() DBC_ItemData({0}) is Null!", ItemID);
				return null;
			}
			
			DBC_ItemType itemTypeDataVO = DBC_ItemType.GetData((int)itemDataVO.ItemType);
			if (null == itemTypeDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryUniqItem() DBC_ItemType({0}) is Null!", itemDataVO.ItemType);
				return null;
			}
			
			CDInventoryUniqItem cdInventoryUniqItem = new CDInventoryUniqItem();
			cdInventoryUniqItem.Item_UniqueKey = Item_UniqueKey;
			cdInventoryUniqItem.Item_ID = ItemID;
			cdInventoryUniqItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
			cdInventoryUniqItem.IsEmpty = false;
			return cdInventoryUniqItem;
		}

		private CDInventoryUniqItem GetCDInventoryUniqItem(UserDressroomItem dressRoomVO)
		{
			DBC_ItemData itemDataVO = DBC_ItemData.GetData(dressRoomVO.itemId);
			if (null == itemDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryUniqItem() DBC_ItemData({0}) is Null!", dressRoomVO.itemId);
				return null;
			}
			
			DBC_ItemType itemTypeDataVO = DBC_ItemType.GetData((int)itemDataVO.ItemType);
			if (null == itemTypeDataVO)
			{
				RsDebug.LogError ("RsUIWindowInventory.GetCDInventoryUniqItem() DBC_ItemType({0}) is Null!", itemDataVO.ItemType);
				return null;
			}
			
			CDInventoryUniqItem cdInventoryUniqItem = new CDInventoryUniqItem();
			cdInventoryUniqItem.SetByDB(dressRoomVO);
			cdInventoryUniqItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "Item_ClientKey");
			cdInventoryUniqItem.IsEmpty = false;
			return cdInventoryUniqItem;
		}

		/// <summary>
		/// Rebuilds DisPlayInventoryCollection from the given list. With the default Max tab, every
		/// item except cloth items is kept; with any other tab, only items whose InvenTapType
		/// matches. Order is non-empty entries before empty ones (false sorts before true), then
		/// type sort index, then item sort index. IsReverseSort flips only the two index
		/// comparisons, not the empty-first rule. List.Sort is not stable, so equal entries, such
		/// as two stacks of one item, can come out in either order.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryStackItem> SortByIndex (System.Collections.Generic.List<CDInventoryStackItem> InventorySlotInfoList, Type_InvenTapType tabType = Type_InvenTapType.Max, bool IsReverseSort = false )
		{
			int reverseSortValue = (IsReverseSort ? -1 : 1);

			DisPlayInventoryCollection.Clear ();
			foreach (CDInventoryStackItem item in InventorySlotInfoList)
			{
				if (Type_InvenTapType.Max == tabType)
				{
					if (item.ItemData.ItemType != Ref_ItemType.CLOTHITEM)
					{
						DisPlayInventoryCollection.Add(item);
					}
				}
				else if (tabType == item.ItemData.InvenTapType)
				{
					DisPlayInventoryCollection.Add(item);
				}
			}

			DisPlayInventoryCollection.Sort(  
				delegate(CDInventoryStackItem left, CDInventoryStackItem right)
				{
					int rlst = left.IsEmpty.CompareTo(right.IsEmpty);
					if (0 == rlst && Type_InvenTapType.Max != tabType)
					{
						// 넘어온 탭 우선순위
						if (left.ItemData.InvenTapType == tabType && right.ItemData.InvenTapType == tabType )
						{
							rlst = 0;
						}
						else if ( left.ItemData.InvenTapType == tabType)
						{
							rlst = -1;
						}
						else if ( right.ItemData.InvenTapType == tabType)
						{
							rlst = 1;
						}
						else 
						{
							rlst = 0;
						}
					}
					if (0 == rlst) rlst = left.Item_TypeSortIndex.CompareTo(right.Item_TypeSortIndex) * reverseSortValue;
					if (0 == rlst) rlst = left.Item_SortIndex.CompareTo(right.Item_SortIndex) * reverseSortValue;
					return rlst;
				}
			);

			return DisPlayInventoryCollection;
		}

		/* .01. Unique Item Related */

		public System.Collections.Generic.List<CDInventoryUniqItem> UniqItems ()
		{
			return UniqueItemList;
		}
		
		/// <summary>
		/// Returns a new list of the unique items whose item data belongs to the given group.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryUniqItem> GetUniqItemsbyItemGroupId (int ItemGroupId)
		{
			System.Collections.Generic.List<CDInventoryUniqItem> tmpList = new System.Collections.Generic.List<CDInventoryUniqItem> ();

			foreach (CDInventoryUniqItem item in this.UniqueItemList)
			{
				if( item.ItemData.ItemGroupId == ItemGroupId )
				{
					tmpList.Add( item );
				}
			}
		
			return tmpList;
		}

		/// <summary>
		/// Sorts UniqueItemList in place and returns it, so the stored order changes too. Items
		/// without a data row sink to the end. Items whose ReqBodyTypeArray contains Char_ID come
		/// before those that do not, and ties in that test fall back to the item SortIndex.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryUniqItem> SortByIndexUniqItems (int Char_ID)
		{
			this.UniqueItemList.Sort(  
				delegate(CDInventoryUniqItem left, CDInventoryUniqItem right)
				{
					DBC_ItemData leftItemData = DBC_ItemData.GetData(left.Item_ID);
					DBC_ItemData rightItemData = DBC_ItemData.GetData(right.Item_ID);
					
					if ( leftItemData == null ) 
					{
						return 1;
					}
					else if ( rightItemData == null )
					{
						return -1;
					}
					
					bool leftIsExist = false;
					foreach (Ref_CharData reqItemCharID in leftItemData.ReqBodyTypeArray)
					{
						if (((int)reqItemCharID) == Char_ID)
						{
							leftIsExist = true;
							break;
						}
					}
					
					bool rightIsExist = false;
					foreach (Ref_CharData reqItemCharID in rightItemData.ReqBodyTypeArray)
					{
						if (((int)reqItemCharID) == Char_ID)
						{
							rightIsExist = true;
							break;
						}
					}
					
					if ((leftIsExist && rightIsExist) || (!leftIsExist && !rightIsExist))
					{
						return leftItemData.SortIndex.CompareTo(rightItemData.SortIndex);
					}
					else if (leftIsExist && !rightIsExist)
					{
						return -1;
					}
					else if (!leftIsExist && rightIsExist)
					{
						return 1;
					}
					return -1;
				}   
			);
			
			return this.UniqueItemList;
		}

		/// <summary>
		/// Linear search returning the first entry with the key, or null.
		/// </summary>
		public CDInventoryUniqItem GetUniqItemByUniqueKey(long Item_UniqueKey)
		{
			foreach( CDInventoryUniqItem cdInventoryUniqItem in this.UniqueItemList )
			{
				if( cdInventoryUniqItem.Item_UniqueKey == Item_UniqueKey )
				{
					return cdInventoryUniqItem;
				}
			}
			return null;
		}
		
		public CDInventoryUniqItem GetUniqItemByClientKey(long Item_ClientKey)
		{
			foreach( CDInventoryUniqItem cdInventoryUniqItem in this.UniqueItemList )
			{
				if( cdInventoryUniqItem.Item_ClientKey == Item_ClientKey )
				{
					return cdInventoryUniqItem;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Collects every unique entry of one item ID; there can be several, each with its own
		/// unique key.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryUniqItem> GetUniqItemByItemID(int itemID)
		{
			System.Collections.Generic.List<CDInventoryUniqItem> uniqItemList = new System.Collections.Generic.List<CDInventoryUniqItem>();
			foreach (CDInventoryUniqItem item in this.UniqueItemList)
			{
				if (item.Item_ID == itemID)
				{
					uniqItemList.Add(item);
				}
			}
			return uniqItemList;
		}

		/* .02. Stack Item Related */

		public CDInventoryItem GetItem(long Item_ClientKey)
		{
			// The client key is looked up among stack entries first, then among unique entries;
			// null if neither holds it.
			CDInventoryStackItem stackItem = GetStackItem(Item_ClientKey);
			if (null != stackItem)
			{
				return stackItem;
			}

			CDInventoryUniqItem uniqItem = GetUniqItemByClientKey(Item_ClientKey);
			if (null != uniqItem)
			{
				return uniqItem;
			}

			return null;
		}

		public CDInventoryStackItem GetStackItem (long Item_ClientKey)
		{
			foreach (CDInventoryStackItem item in this.StackItemList)
			{
				if (Item_ClientKey == item.Item_ClientKey)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first entry for the ID in list order, which is not necessarily the fullest
		/// or emptiest stack; GetStackItems returns them sorted.
		/// </summary>
		public CDInventoryStackItem GetStackItem (int Item_ID)
		{
			foreach (CDInventoryStackItem item in this.StackItemList)
			{
				if (Item_ID == item.Item_ID)
				{
					return item;
				}
			}
			return null;
		}
		
		public CDInventoryStackItem GetStackItemByIndex(int index)
		{
			// Out-of-range indexes, including negatives, return null instead of throwing.
			if (0 <= index && index < this.StackItemList.Count)
			{
				return this.StackItemList[index];
			}
			return null;
		}
		
		/// <summary>
		/// Returns all entries of an item ID sorted by Item_Count ascending, so index 0 is the
		/// least-filled stack; for example, stacks 10, 3, 7 come back as 3, 7, 10. AddStackItem
		/// tops up that first entry, and RemoveStackItem drains from it onward.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryStackItem> GetStackItems (int Item_ID)
		{
			System.Collections.Generic.List<CDInventoryStackItem> items = new System.Collections.Generic.List<CDInventoryStackItem> ();
			foreach (CDInventoryStackItem item in this.StackItemList)
			{
				if (Item_ID == item.Item_ID)
				{
					items.Add (item);
				}
			}
			
			items.Sort(  
			   delegate(CDInventoryStackItem left, CDInventoryStackItem right)
				{        
					return left.Item_Count.CompareTo(right.Item_Count);
				}
			);

			return items;
		}
		
		/// <summary>
		/// Same as the ID overload, but matched on client key and sorted the same way.
		/// </summary>
		public System.Collections.Generic.List<CDInventoryStackItem> GetStackItems(long Item_ClientKey)
		{
			System.Collections.Generic.List<CDInventoryStackItem> items = new System.Collections.Generic.List<CDInventoryStackItem> ();
			foreach (CDInventoryStackItem item in this.StackItemList)
			{
				if (Item_ClientKey == item.Item_ClientKey)
				{
					items.Add (item);
				}
			}

			items.Sort(  
				delegate(CDInventoryStackItem left, CDInventoryStackItem right)
			    {        
					return left.Item_Count.CompareTo(right.Item_Count);
				}
			);

			return items;
		}

		/* .03. Item Utility Methods */

		public int GetItemCount (int Item_ID)
		{
			// Unique items are counted as entries, and stackable items as the sum of Item_Count
			// over all their stacks. An ID without a data row counts as 0.
			DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID, false);
			if (null != itemData)
			{
				if (itemData.IsUnique)
				{
					return GetHaveUniqItemCount(Item_ID);
				}
				else
				{
					return GetStackItemCount(Item_ID);
				}
			}
			return 0;
		}

		public int GetStackItemCount (int Item_ID)
		{
			// For example, stacks of 10, 10 and 4 give 24.
			int itemCount = 0;
			List<CDInventoryStackItem> slotinfos = GetStackItems(Item_ID);
			foreach(CDInventoryStackItem slotinfo in slotinfos)
			{
				itemCount += slotinfo.Item_Count;
			}
			return itemCount;
		}

		public bool IsHaveUniqItem(int Item_ID)
		{
			// Unlike GetHaveUniqItemCount, this needs no data row, and it stops at the first
			// match.
			foreach (CDInventoryUniqItem item in this.UniqueItemList)
			{
				if (Item_ID == item.Item_ID)
				{
					return true;
				}
			}
			
			return false;
		}

		public int GetHaveUniqItemCount (int Item_ID)
		{
			int itemCount = 0;
			
			// Logs and returns 0 when the item ID has no data row, even if entries with that ID
			// are held; otherwise counts the matching entries.
			DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
			if (null == itemData)
			{
				RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", Item_ID);
				return 0;
			}

			foreach (CDInventoryUniqItem item in this.UniqueItemList)
			{
				if (Item_ID == item.Item_ID)
				{
					itemCount++;
				}
			}
			
			return  itemCount;
		}

		public System.Collections.Generic.List<CDInventoryStackItem> GetStackItemList()
		{
			// Returns the live list, not a copy, so changes made by the caller affect this
			// inventory directly.
			return StackItemList;
		}

		public System.Collections.Generic.List<CDInventoryUniqItem> GetUniqItemList()
		{
			return UniqueItemList;
		}
		
		public System.Collections.Generic.Dictionary<long,CDInventoryUniqItem> GetUniqItemClientKeyDic()
		{
			// Builds a new map from client key to unique entry. The indexer assignment means a
			// repeated key keeps the later entry instead of throwing.
			System.Collections.Generic.Dictionary<long,CDInventoryUniqItem> uidItemMap = new System.Collections.Generic.Dictionary<long, CDInventoryUniqItem>();
			foreach (CDInventoryUniqItem data in UniqueItemList)
			{
				uidItemMap[data.Item_ClientKey] = data;
			}
			return uidItemMap;
		}

		public CDInventoryUniqItem GetUniqItemByIndex (int index)
		{
			if (0 <= index && index < UniqueItemList.Count)
			{
				return UniqueItemList [index];
			}
			return null;
		}

		/* .04 Item Remove/Add/Update Methods */

		public void UpdateRemoveItems(System.Collections.Generic.Dictionary<int, int> RemoveItemDict, System.Collections.Generic.Dictionary<long, int> RemoveUniqItemDict)
		{
			// Stack removal maps item ID to count; unique removal maps unique key to the item ID
			// it must match. Both slot summaries are recomputed afterwards.
			RemoveStackItems(RemoveItemDict);
			RemoveUniqItems(RemoveUniqItemDict);
			
			this.SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
			this.SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);
		}
		
		public void UpateRemoveStackItems(System.Collections.Generic.Dictionary<int, int> RemoveItemDict)
		{
			// Removes stack counts and refreshes only the stack slot summary; a null map is
			// ignored.
			if (null == RemoveItemDict)
				return;
			
			RemoveStackItems(RemoveItemDict);
			
			this.SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
		}

		public void UpateRemoveUniqueItems(List<long> uniqueKeys)
		{
			if (null == uniqueKeys)
				return;
			
			foreach (long uniqueKey in uniqueKeys)
			{
				RemoveUniqItemByUniqueKey(uniqueKey);
			}
			
			this.SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);
		}

		public void AddStackItems(System.Collections.Generic.Dictionary<int, int> addItemCountDict)
		{
			foreach(KeyValuePair<int,int> keyValue in addItemCountDict)
			{
				this.AddStackItem(keyValue.Key, keyValue.Value);
			}
		}

		public void AddStackItem(int itemID, int addStack)
		{
			// Adds a count of one item, filling the least-filled existing stack first. If there is
			// no stack, or that smallest stack is already at MaxStack, all of addStack goes into
			// new entries. Otherwise the stack takes up to its free room and the rest opens new
			// entries. For example, with MaxStack 10, smallest stack 7 and 15 added, 3 go in to
			// make 10, and the other 12 become new entries of 10 and 2. The stack slot summary is
			// refreshed at the end.
			List<CDInventoryStackItem> stackItemList = GetStackItems(itemID);
			DBC_ItemData itemData = DBC_ItemData.GetData(itemID);
			if (null == itemData)
				return;

			if (0 == stackItemList.Count ||
				null != itemData && itemData.MaxStack == stackItemList[0].Item_Count)
			{
				this.AddCDInventoryItem(itemID, addStack, eItemState.None);
			}
			else
			{
				int insertCount = ((addStack+stackItemList[0].Item_Count) > itemData.MaxStack ? (itemData.MaxStack-stackItemList[0].Item_Count) : addStack);
				stackItemList[0].Item_Count += insertCount;
				if (insertCount != addStack)
				{
					this.AddCDInventoryItem(itemID, (addStack-insertCount), eItemState.None);
				}
			}
			SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
		}

		public int GetCurrentCountAfterAddItem(int itemID, int addStack)
		{
			// Predicts how many new slots AddStackItem would open, using the same rules without
			// changing anything. With MaxStack 10: no stack and 25 added gives 2 plus 1 for the
			// remainder, so 3. Smallest stack 7 and 15 added leaves 12 after topping up, giving 2.
			// Smallest stack 7 and 2 added fits, giving 0.
			int currentCount = 0;
			List<CDInventoryStackItem> stackItemList = GetStackItems(itemID);
			DBC_ItemData itemData = DBC_ItemData.GetData(itemID, true);
			if (null != itemData)
			{
				// 스택할 아이템이 없을 때
				if (0 == stackItemList.Count || null != itemData && itemData.MaxStack == stackItemList[0].Item_Count)
				{
					currentCount = addStack / itemData.MaxStack;
					if (0 < (addStack % itemData.MaxStack))
					{
						currentCount++;
					}
				}
				else
				{
					// 스택할 아이템이 있을 때 스택하고 남은 아이템만큼 슬롯을 차지한다.
					int insertCount = ((addStack+stackItemList[0].Item_Count) > itemData.MaxStack ? (itemData.MaxStack-stackItemList[0].Item_Count) : addStack);
					if (insertCount != addStack)
					{
						currentCount = (addStack-insertCount) / itemData.MaxStack;
						if (0 < ((addStack-insertCount) % itemData.MaxStack))
						{
							currentCount++;
						}
					}
				}
			}

			return Math.Max(currentCount, 0);
		}

		protected bool AddUniqItem(long Item_UniqueKey, int ItemID)
		{
			// Adds a unique entry only when no entry with that unique key exists. Returns false
			// for a duplicate key and true otherwise, even when the builder produced nothing
			// because of a missing data row.
			CDInventoryUniqItem itemData = GetUniqItemByUniqueKey(Item_UniqueKey);
			if (null != itemData)
			{
				return false;
			}
			
			AddCDInventoryUniqItem(Item_UniqueKey, ItemID);
			return true;
		}

		private void RemoveStackItems(System.Collections.Generic.Dictionary<int, int> RemoveItemDict)
		{
			if (null == RemoveItemDict)
				return;

			// 인벤토리 정보 업데이트
			foreach(KeyValuePair<int, int> keyValue in RemoveItemDict)
			{
				this.RemoveStackItem(keyValue.Key, keyValue.Value);
			}
		}

		protected void RemoveStackItem(int itemID, int removeStack)
		{
			// Drains removeStack from the item's stacks, starting with the smallest. Whole stacks
			// that fit are collected and removed, and the first stack larger than what is left is
			// reduced in place. For example, with stacks 3 and 5 and removing 4, the 3-stack is
			// removed, leaving 1, and the 5-stack becomes 4. A request larger than the total
			// removes every stack and drops the excess.
			List<CDInventoryStackItem> stackItemList = GetStackItems(itemID);
			List<CDInventoryStackItem> removeList = new List<CDInventoryStackItem>();
			int leftRemoveCount = removeStack;
			foreach (CDInventoryStackItem item in stackItemList)
			{
				if (item.Item_Count <= leftRemoveCount)
				{
					leftRemoveCount -= item.Item_Count;
					removeList.Add (item);
				}
				else
				{
					item.Item_Count -= leftRemoveCount;
					break;
				}
			}

			foreach(CDInventoryStackItem item in removeList)
			{
				this.StackItemList.Remove(item);
			}
		}

		protected void RemoveStackItemByItemID(int itemID)
		{
			// Removes every entry of the ID whatever its count. The loop walks the separate list
			// returned by GetStackItems, so removing from StackItemList inside it does not disturb
			// the iteration.
			List<CDInventoryStackItem> stackItemList = GetStackItems(itemID);
			foreach (CDInventoryStackItem item in stackItemList)
			{
				this.StackItemList.Remove(item);
			}
		}

		private void RemoveUniqItems(System.Collections.Generic.Dictionary<long, int> RemoveUniqItemDict)
		{
			if (null == RemoveUniqItemDict)
				return;

			// 인벤토리 정보 업데이트
			foreach(KeyValuePair<long, int> keyValue in RemoveUniqItemDict)
			{
				// A unique key is removed only if its entry's Item_ID equals the mapped value; a
				// mismatch or a missing key is skipped silently.
				CDInventoryUniqItem uidItemData = (CDInventoryUniqItem)GetUniqItemByUniqueKey(keyValue.Key);
				if (null != uidItemData && uidItemData.Item_ID == keyValue.Value)
				{
					this.UniqueItemList.Remove(uidItemData);
				}
			}
		}
		
		protected bool RemoveUniqItemByUniqueKey(long itemUniquekey)
		{
			// Returns true only when an entry with the key was found and removed.
			CDInventoryUniqItem removeTarget = GetUniqItemByUniqueKey(itemUniquekey);
			if (null != removeTarget)
			{
				return this.UniqueItemList.Remove(removeTarget);
			}
			return false;
		}

		protected bool RemoveUniqItemByUniqueKey(long itemUniquekey, int itemID)
		{
			CDInventoryUniqItem removeTarget = GetUniqItemByUniqueKey(itemUniquekey);
			if (null != removeTarget && removeTarget.Item_ID == itemID)
			{
				return this.UniqueItemList.Remove(removeTarget);
			}
			return false;
		}

		public void UpdateUseItems(System.Collections.Generic.Dictionary<int, int> UseItemDict, System.Collections.Generic.Dictionary<long, int> UseUniqItemDict)
		{
			// Applies consumption. Stack counts are subtracted like removals. Unique entries are
			// kept and only get the IsUseItem bit OR-ed into their state, so they still occupy a
			// slot. The int values of the unique map are not read.
			if (null != UseItemDict)
			{
				RemoveStackItems(UseItemDict);
			}
			
			if (null != UseUniqItemDict)
			{
				foreach(KeyValuePair<long, int> keyValue in UseUniqItemDict)
				{
					CDInventoryUniqItem uidItemData = (CDInventoryUniqItem)GetUniqItemByUniqueKey(keyValue.Key);
					if (null != uidItemData)
					{
						uidItemData.ItemState = (uidItemData.ItemState | eItemState.IsUseItem);
					}
				}
			}
			
			this.SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
			this.SetUniqueSlotCountInfo(this.UniqueItemList.Count, this.DressRoomExpandDataID);
		}
		
		public void SetSlotCountInfo(int CurrentSlotCount, int slotExpandID)
		{
			// Recomputes the stack slot summary. The expansion ID is stored, which refreshes
			// IsInventorySlotExpand, the used count is set, and the maximum comes from the
			// expansion row's MaxCnt. When that row is missing, an error is logged and the maximum
			// falls back to the used count, so the inventory reads as exactly full. Properties are
			// assigned only when the value differs, so unchanged values skip the setters' HUD
			// updates.
			this.InventorySlotExpandID = slotExpandID;

			if (CurrentInventorySlotCount != CurrentSlotCount)
				CurrentInventorySlotCount = CurrentSlotCount;

			DBC_InventoryExpandData inventoryExpandData = DBC_InventoryExpandData.GetData(slotExpandID);
			if (null != inventoryExpandData)
			{
				if (InventorySlotCount != inventoryExpandData.MaxCnt)
					InventorySlotCount = inventoryExpandData.MaxCnt;
			}
			else
			{
				if (InventorySlotCount != CurrentSlotCount)
					InventorySlotCount = CurrentSlotCount;

				RsDebug.LogError("CDInventory.SetSlotCountInfo error < DBC_InventoryExpandData is null > slotExpandID = {0}", slotExpandID);
			}
			
			// Remaining slots are clamped at zero; for example, 52 used of 50 gives 0, not -2.
			RemainInventorySlotCount = InventorySlotCount - CurrentInventorySlotCount;
			if (RemainInventorySlotCount < 0)
			{
				RemainInventorySlotCount = 0;
			}
			
			// Share of slots in use. For example, 40 of 50 is 0.8, which already counts as
			// NOT_ENOUGH because the test is strictly below 0.8. With a maximum of 0, the float
			// division gives NaN for 0 used or infinity otherwise, and both fail the test, giving
			// NOT_ENOUGH.
			InventoryProgressValue = (float)CurrentInventorySlotCount / (float)InventorySlotCount;
			EnoughtInventoryType = (InventoryProgressValue < 0.8f ? Type_EnoughInventory.ENOUGHT : Type_EnoughInventory.NOT_ENOUGH);

			RsDebug.Log ("SlotCountContext " + CurrentInventorySlotCount + "/" + InventorySlotCount);
		}

		public void UpdateSlotCountInfo()
		{
			// Recomputes the stack slot summary from the current list size, keeping the current
			// expansion ID.
			SetSlotCountInfo(this.StackItemList.Count, this.InventorySlotExpandID);
		}

		public void SetUniqueSlotCountInfo(int CurrentSlotCount, int ExpandDataID)
		{
			// The used count is set before the expansion ID, because the ID setter derives
			// MaxUniqueSlotCount and then IsDressRoomInvenFull from it. The remainder is then
			// computed from the new maximum and is not clamped.
			CurrentUniqueSlotCount = CurrentSlotCount;
			DressRoomExpandDataID = ExpandDataID;
			
			RemainUniqueSlotCount = MaxUniqueSlotCount - CurrentUniqueSlotCount;
			
			RsDebug.Log ("UniqueSlotCountContext " + CurrentUniqueSlotCount + "/" + MaxUniqueSlotCount);
		}

		public CDInventoryStackItem GetAddEnableStackItem(int Item_ID)
		{
			// Returns the first stack of the item, in list order, that still has room below
			// MaxStack. Returns null when all stacks are full, none exist, or the data row is
			// missing.
			DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
			if (null == itemData)
			{
				RsDebug.LogError("CDInventory.GetAddEnableStackItem() DBC_ItemData.GetData({0}) is Null!", Item_ID);
				return null;
			}
			
			foreach(CDInventoryStackItem item in this.StackItemList)
			{
				if ( Item_ID == item.Item_ID && itemData.MaxStack > item.Item_Count)
				{
					return item;
				}
				
			}
			return null;
		}
	}
}
