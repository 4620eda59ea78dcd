/*
 * Keeps a user's inventory in two maps: stackable items keyed by item ID with a count, and unique
 * items keyed by a unique key, one entry per copy. Every add path first sends currency-type items
 * through AddMoneyByItemID to the profile, level or GF info. What remains is then stacked or
 * created as unique copies; the capacity-checked overload mails whatever does not fit to the post
 * box. Slot limits come from the inventory and dressroom expand tables, and the ID setters keep
 * the slot counts in step. When ModifiedInfo is set, each change is also recorded there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;


namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBInventory : RsDBVersion, ICloneable
	{
		/// <summary>
		/// Not serialized. While null, changes are applied without being recorded. MemberwiseClone
		/// in Clone shares this reference with the copy.
		/// </summary>
		[NonSerialized]
		public RsPacketInventoryModifiedInfo ModifiedInfo = null;


		private SafeInt m_InventorySlotExpandID = new SafeInt();
		private SafeInt m_InventorySlotCount = new SafeInt();
		private SafeInt m_DressRoomSlotCount = new SafeInt();
		private SafeInt m_DressRoomExpandDataID = new SafeInt();

		/// <summary>
		/// Stackable items, one entry per item ID, whose ItemStackCount holds the total quantity.
		/// </summary>
		public Dictionary<int, RsDBItem> m_InventoryItemDict = new Dictionary<int, RsDBItem>();
		/// <summary>
		/// Unique item copies keyed by Item_UniqueKey, exposed as InventoryUniqItemDict.
		/// </summary>
		public Dictionary<long, RsDBUniqItem> m_InventoryBuffItemDict = new Dictionary<long, RsDBUniqItem>();

		public RsDBInventory()
		{ }

		public int InventorySlotExpandID
		{
			set
			{
				// The slot count follows the expand row's MaxCnt. An unknown ID leaves the count
				// as it was, whereas DressRoomExpandDataID resets its count to 0.
				m_InventorySlotExpandID.Set(value);

				DBC_InventoryExpandData data = DBC_InventoryExpandData.GetData(value, false);
				if (data != null) {
					InventorySlotCount = data.MaxCnt;
				}
			}
			get
			{
				return m_InventorySlotExpandID.Get();
			}
		}

		public int InventorySlotCount
		{
			protected set
			{
				m_InventorySlotCount.Set(value);
			}
			get
			{
				return m_InventorySlotCount.Get();
			}
		}

		public int DressRoomSlotCount
		{
			protected set
			{
				m_DressRoomSlotCount.Set(value);
			}
			get
			{
				return m_DressRoomSlotCount.Get();
			}
		}

		public int DressRoomExpandDataID
		{
			set
			{
				m_DressRoomExpandDataID.Set(value);

				DBC_DressroomExpandData data = DBC_DressroomExpandData.GetData(value, false);
				if (data != null) {
					DressRoomSlotCount = data.MaxCnt;
				} else {
					// With no matching dressroom row, no dressroom slots are available.
					DressRoomSlotCount = 0;
				}
			}
			get
			{
				return m_DressRoomExpandDataID.Get();
			}
		}

		public object Clone()
		{
			// Only the two item maps are rebuilt through DeepCopyDictionary; every other member is
			// as MemberwiseClone left it.
			RsDBInventory inventory = (RsDBInventory)this.MemberwiseClone();

			inventory.m_InventoryItemDict = RsNetFunction.DeepCopyDictionary<int, RsDBItem>(this.m_InventoryItemDict);
			inventory.m_InventoryBuffItemDict = RsNetFunction.DeepCopyDictionary<long, RsDBUniqItem>(this.m_InventoryBuffItemDict);

			return inventory;
		}

		public Dictionary<int, RsDBItem> InventoryItemDict
		{
			get
			{
				return m_InventoryItemDict;
			}
		}

		public Dictionary<long, RsDBUniqItem> InventoryUniqItemDict
		{
			get
			{
				return m_InventoryBuffItemDict;
			}
		}

		public void InitByServer(string userid, RsDBUser dbUser)
		{
			// Rebuilds the starting inventory. Both maps are emptied, the first DEFAULT-priced row
			// of each expand table sets the slot limits, and then the preset items are granted.
			m_InventoryItemDict.Clear();
			m_InventoryBuffItemDict.Clear();

			// // 인벤 확장
			List<DBC_InventoryExpandData> data = DBC_InventoryExpandData.GetAll();
			if (data != null) {
				foreach (DBC_InventoryExpandData d in data) {
					if (d.BuyPriceType == Ref_PriceType.DEFAULT) {
						InventorySlotExpandID = d.InvenId;
						// Set directly as well, so the count comes from this row even when GetData
						// cannot find it by InvenId.
						InventorySlotCount = d.MaxCnt;
						break;
					}
				}
			}

			// // 드레스룸 확장
			List<DBC_DressroomExpandData> dataDressRoom = DBC_DressroomExpandData.GetAll();
			if (dataDressRoom != null) {
				foreach (DBC_DressroomExpandData d in dataDressRoom) {
					if (d.BuyPriceType == Ref_PriceType.DEFAULT) {
						DressRoomExpandDataID = d.DressroomId;
						DressRoomSlotCount = d.MaxCnt;
						break;
					}
				}
			}
			// //! 기본 인벤을 만든다.
			List<DBC_InvenPreset> ini = DBC_InvenPreset.GetAll();

			// Cloth presets are granted only for the user's own character, as ItemValue separate
			// unique copies each with a new key, and equipped when IsEquip is set. Other presets
			// go through the overload without a capacity check, so nothing is mailed.
			foreach (DBC_InvenPreset p in ini)
			{
				DBC_ItemData it = DBC_ItemData.GetData(p.ItemId, true);
				if (it == null)	continue;

				if(it.ItemType == Ref_ItemType.CLOTHITEM)
				{
					// ! 복식 아이템은 별도 관리하지 않음
					if (dbUser.Char.Char_ID == p.CharId)
					{
						for (int i = 0; i < p.ItemValue; i++)
						{
							RsDBUniqItem item = new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(userid, "DBC_InvenPreset"), p.ItemId);
							AddUniqItem(item);

							if (p.IsEquip)
								dbUser.Char.AddEquipItem(item);
						}
					}
				}
				else
				{
					AddItemToInventory(userid, "DBC_InvenPreset", p.ItemId, p.ItemValue, ref dbUser, null);
				}
			}

		}

		//!< 인벤에서 아이템을 찾는다.
		public RsDBItem FindItem(int ItemID)
		{
			// Returns null when the item ID has no stack entry.
			if (InventoryItemDict.ContainsKey(ItemID)) {
				return InventoryItemDict[ItemID];
			}

			return null;
		}

		//!< 인벤에서 유니크 아이템을 찾는다.	
		public RsDBUniqItem FindUniqItem(long ItemUniqueKey)
		{
			if (InventoryUniqItemDict.ContainsKey(ItemUniqueKey)) {
				return InventoryUniqItemDict[ItemUniqueKey];
			}

			return null;
		}

		//!< 아이템을 차감한다.
		public bool SubtractItem(int ItemID, int Count = 1)
		{
			// Unique items are removed as whole copies by item ID. For stacks, an exact count
			// deletes the entry and a smaller one reduces it. Example: a stack of 5 minus 3
			// records 5→3 and leaves 2. Too few units, or no entry, returns false with nothing
			// changed.
			if (IsUniqueItem(ItemID)) {
				return RemoveUniqItem(ItemID, Count);
			}

			RsDBItem item = FindItem(ItemID);

			if (item != null) {
				if (item.ItemStackCount >= Count) {
					if (item.ItemStackCount == Count) {
						InventoryItemDict.Remove(ItemID);

						if (ModifiedInfo != null) {
							ModifiedInfo.RemoveItemList.Add(ItemID);
						}
					} else {
						if (ModifiedInfo != null) {
							// Recorded before the decrement, so the old count is still available.
							ModifiedInfo.AddUpdateStackList(item.Item_ID, item.ItemStackCount, (item.ItemStackCount - Count));
						}

						item.ItemStackCount -= Count;
					}

					return true;
				} else {
					return false;
				}
			} else {
				return false;
			};
		}

		//! 유니크 아이템을 제거한다.(ItemUniqueKey로 찾아서 제거)
		public bool RemoveUniqItem(long ItemUniqueKey)
		{
			// False when the key is absent; otherwise the entry is removed and its key is
			// recorded.
			RsDBUniqItem item = FindUniqItem(ItemUniqueKey);
			if (item != null) {
				if (InventoryUniqItemDict.Remove(ItemUniqueKey)) {
					if (ModifiedInfo != null) {
						ModifiedInfo.RemoveUniqItemList.Add(ItemUniqueKey);
					}	

					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}

		//! 유니크 아이템을 제거한다.(ItemID와 제거수량으로 찾아서 제거)
		public bool RemoveUniqItem(int ItemID, int Count)
		{
			// Keys are collected first so no entry is removed while the dictionary is being
			// enumerated. Removal is all-or-nothing: with fewer matching copies than Count nothing
			// is removed. Otherwise the first Count keys in enumeration order go.
			List<long> removeUniques = new List<long>();

			IDictionaryEnumerator It = InventoryUniqItemDict.GetEnumerator();
			while (It.MoveNext()) {
				RsDBUniqItem item = It.Value as RsDBUniqItem;
				if (item.Item_ID == ItemID) {
					removeUniques.Add((long)It.Key);
				};
			}

			if (removeUniques.Count < Count) {
				return false;
			}
		
			for (int i = 0; i < Count; i++) {
				RemoveUniqItem(removeUniques[i]);
			}
			return true;
		}

		//! 아이템(스택이 쌓이는 아이템만)을 판매하여 돈을 얻는다. 판매완료 후 인벤에서 아이템을 제거한다. 
		public bool SellStackItem(int ItemID, int Count, ref RsDBProfile profile)
		{
			// Zero or negative quantities are rejected before anything is subtracted.
			if (Count <= 0) {
				return false;
			}

			if (SubtractItem(ItemID, Count)) {
				DBC_ItemData itemData = DBC_ItemData.GetData(ItemID, true);
				if (itemData != null)
				{
					// Payment is the unit price times the quantity, so 3 units at 50 pay 150. A
					// failed AddMoney is only logged, and the sale still returns true.
					if (RsNetFunction.AddMoney(profile, itemData.SellPriceType, (itemData.SellPriceValue * Count)) == false)
				{
						RsDebug.LogError("RsDBInventory.SellUniqItem.AddMoney Failed!!! Item_ID={0}", ItemID);		
					}
					return true;
				}
				return false;
			} else {
				return false;
			}
		}

		//! 유니크 아이템을 판매하여 돈을 얻는다. 판매완료 후 인벤에서 아이템을 제거한다. 
		public bool SellUniqItem(long ItemUniqueKey, ref RsDBProfile profile)
		{
			// Sells one copy for a single SellPriceValue. If the item has no table row, the copy
			// is still removed and true is returned, with no money added.
			RsDBUniqItem item = FindUniqItem(ItemUniqueKey);
			if (item != null)
			{
				if (InventoryUniqItemDict.Remove(ItemUniqueKey)) {
					DBC_ItemData itemData = DBC_ItemData.GetData(item.Item_ID, true);
					if (itemData != null)
					{
						if (RsNetFunction.AddMoney(profile, itemData.SellPriceType, itemData.SellPriceValue) == false)
						{
							RsDebug.LogError("RsDBInventory.SellUniqItem.AddMoney Failed!!! Item_ID={0}", item.Item_ID);
						}
					}

					if (ModifiedInfo != null) {
						ModifiedInfo.RemoveUniqItemList.Add(ItemUniqueKey);
					}	

					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}

		//!< 고유속성 아이템을 끼우다. 이때 반드시 Field에 배치시키는 아이템이 아니어야한다.
		public RsDBUniqItem AddUniqItem(RsDBUniqItem Item)
		{
			// A duplicate unique key returns null and leaves the inventory unchanged. Otherwise
			// the same instance is stored and recorded.
			if (InventoryUniqItemDict.ContainsKey(Item.Item_UniqueKey)) {
				return null;
			}

			//!< 추가
			InventoryUniqItemDict.Add(Item.Item_UniqueKey, Item);

			if (ModifiedInfo != null) {
				ModifiedInfo.AddUniqItemList.Add(Item);
			}

			return Item;
		}

		//!< 스택이 쌓이는 아이템이다.
		public RsDBItem AddItem(RsDBItem Item, ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo)
		{
			// Currency items are applied to the user and return null. AddMoneyByItemID also
			// returns true for an unknown ID, so nothing is stored in that case.
			if (AddMoneyByItemID(Item.Item_ID, Item.ItemStackCount, ref dbUser, levelUpInfo))
			{
				return null;
			}

			RsDBItem findItem = FindItem(Item.Item_ID);

			if (findItem != null) {
				int prev = findItem.ItemStackCount;
				// When a stack already exists, its count absorbs the new quantity and the existing
				// entry is returned; the passed Item is not stored.
				findItem.ItemStackCount += Item.ItemStackCount;

				if (ModifiedInfo != null) {					
					ModifiedInfo.AddUpdateStackList(findItem.Item_ID, prev, findItem.ItemStackCount);
				}

				return findItem;

			} else {
				InventoryItemDict.Add(Item.Item_ID, Item);

				if (ModifiedInfo != null) {
					// A separate RsDBItem is recorded, so later count changes on the stored
					// instance do not alter the recorded entry.
					RsDBItem temp = new RsDBItem(Item.Item_ID, Item.ItemStackCount);
					ModifiedInfo.AddItemList.Add(temp);
				}

				return Item;
			}
		}

		//! ItemID로 아이템을 인벤에 넣는다. 만약 해당 아이템이 스택이 가능하고 기존에 있다면 Count만큼 추가하고, 컨테이너에 없는 아이템이거나 유니크한 아이템이라면 새로 만든다.
		public void AddItemByFieldObject(string userid, RsDBFieldObject dbfieldObject, bool ignoreMaxCheck,
			ref RsDBUser dbUser)
		{
			// Returns a single unit of the field object's item, with the method name used as the
			// key-generation comment.
			AddItemToInventory(userid, "AddItemByFieldObject", dbfieldObject.Item_ID, 1, ignoreMaxCheck, ref dbUser, null);
		}

		public void AddItemBySkinItem(string userid, RsDBSkinItem skinItem, bool ignoreMaxCheck,
			ref RsDBUser dbUser)
		{
			AddItemToInventory(userid, "AddItemBySkinItem", skinItem.Item_ID, 1, ignoreMaxCheck, ref dbUser, null);
		}

		//! Money Item을 체크하고 보유 금액에 합산하여 돈을 올려준다.(true : 슬롯에 올려야 하는 경우, false : Profile에 돈만 합산하는 경우)
		public bool AddMoneyByItemID(int itemID, int Count, ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo)
		{
			// Returns true when the item was handled here and must not be stored. MONEYITEM
			// multiplies each per-unit value by Count, so a gold value of 100 times 3 adds 300
			// gold. The GET item types add Count directly.
			DBC_ItemData _itemData = DBC_ItemData.GetData(itemID, true);
			if (_itemData != null)
			{
				switch (_itemData.ItemType)
				{
					case Ref_ItemType.MONEYITEM:
						dbUser.Profile.AddGold(_itemData.GetGoldValue * Count);
						dbUser.Profile.AddCash(_itemData.GetPayCashValue * Count);
						dbUser.Profile.AddCashfree(_itemData.GetFreeCashValue * Count);
						dbUser.Profile.AddHeart(_itemData.GetHeartValue * Count);
						break;
					case Ref_ItemType.GETGOLDITEM:
						dbUser.Profile.AddGold(Count);
						break;
					case Ref_ItemType.GETCASHITEM:
						dbUser.Profile.AddCashfree(Count);
						break;
					case Ref_ItemType.GETHEARTITEM:
						dbUser.Profile.AddHeart(Count);
						break;
					case Ref_ItemType.GETEXPITEM:
						dbUser.LevelInfo.AddUserExp(Count, ref dbUser.Home, levelUpInfo);
						break;
					case Ref_ItemType.GETGFITEM:
						dbUser.GFInfo.AddGFExp(_itemData.GFTargetNpcId, Count);
						break;
					default:
						return false;
				}

				return true;
			}

			// An unknown item ID also returns true, so callers stop without adding anything.
			return true;
		}

		//! ItemID로 아이템을 인벤에 넣는다. 만약 해당 아이템이 스택이 가능하고 기존에 있다면 Count만큼 추가하고, 컨테이너에 없는 아이템이거나 유니크한 아이템이라면 새로 만든다.
		public void AddItemToInventory(string userid, string comment, int ItemID, int Count, ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo)
		{
			// No capacity check is made. Unique items get Count new keyed copies; stackable items
			// join or create a stack.
			if (AddMoneyByItemID(ItemID, Count, ref dbUser, levelUpInfo))
			{
				return;
			}

			if (IsUniqueItem(ItemID))
			{
				for (int i = 0; i < Count; i++) {
					RsDBUniqItem item = new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(userid, comment), ItemID);
					AddUniqItem(item);
				}
			}
			else
			{
				RsDBItem findItem = FindItem(ItemID);
				if (findItem != null)
				{
					if (ModifiedInfo != null) {					
						// Recorded before the increment so the old and new counts are both
						// available.
						ModifiedInfo.AddUpdateStackList(findItem.Item_ID, findItem.ItemStackCount, (findItem.ItemStackCount + Count));
					}

					findItem.ItemStackCount += Count;
				}
				else
				{
					RsDBItem item = new RsDBItem(ItemID, Count);
					AddItem(item, ref dbUser, levelUpInfo);
				}
			}
		}

		public void AddItemToInventory(string userid, string comment, int ItemID, int Count, bool ignoreMaxCheck,
			ref RsDBUser dbUser, ResLevelUpInfo levelUpInfo = null,
			int SkinColorIdA=0, int SkinColorIdB=0)
		{
			if (AddMoneyByItemID(ItemID, Count, ref dbUser, levelUpInfo))
			{
				return;
			}

			// Each unique copy is checked for one free slot, so with partial room some copies are
			// stored and the rest are mailed. When PostBox is null, a copy that does not fit is
			// neither stored nor mailed.
			if (IsUniqueItem(ItemID))
			{
				for (int i = 0; i < Count; i++) {
					RsDBUniqItem item = new RsDBUniqItem(RsKeyGenerator.Instance.NewKey(userid, comment), ItemID, SkinColorIdA, SkinColorIdB);
					if (ignoreMaxCheck || IsAddItemToInventory(ItemID, 1, ref dbUser)) {
						AddUniqItem(item);
					} else if(dbUser.PostBox != null) {
						dbUser.PostBox.AddPost(Ref_MailBox.Mailbox_Dressroom_Fail, item);
						if (ModifiedInfo != null) {
							ModifiedInfo.IsAddPost = true;
						}
					}
				}
			}
			else
			{
				// Stackable items are checked as a whole quantity. Either all of Count is stored,
				// or all of it is mailed as one post.
				if (ignoreMaxCheck || IsAddItemToInventory(ItemID, Count, ref dbUser))
				{
					RsDBItem findItem = FindItem(ItemID);
					if (findItem != null)
					{
						if (ModifiedInfo != null) {					
							ModifiedInfo.AddUpdateStackList(findItem.Item_ID, findItem.ItemStackCount, (findItem.ItemStackCount + Count));
						}

						findItem.ItemStackCount += Count;
					}
					else
					{
						RsDBItem item = new RsDBItem(ItemID, Count);
						AddItem(item, ref dbUser, levelUpInfo);
					}
				}
				//!< 선물함에 넣어야한다.
				else if(dbUser.PostBox != null)
				{
					RsDBItem item = new RsDBItem(ItemID, Count);
					dbUser.PostBox.AddPost(Ref_MailBox.Mailbox_Inven_Fail, item, Count);
					if (ModifiedInfo != null) {
						ModifiedInfo.IsAddPost = true;
					}
				}
			}

		}

		//!< 인벤에 해당 수량의 아이템을 넣을 수 있는지 true, false
		public bool IsAddItemToInventory(int ItemID, int Count, ref RsDBUser dbUser)
		{
			// Currency items are never stored, so they never fit.
			if (IsMoneyItem(ItemID)) {
				return false;
			}

			//!< 유니크 아이템이라면 현재 인벤 수량만 체크하면된다. 유니크라 확장하지도 못한다.
			if (IsUniqueItem(ItemID))
			{
				// Unequipped unique copies are compared against dressroom slots. Example: 20
				// slots, 25 copies and 8 equipped leaves 17 in use, so it fits. Count is not used
				// in this branch.
				if(DressRoomSlotCount > InventoryUniqItemDict.Count-dbUser.Char.EquipItemDic.Count) {
					return true;
				}

				return false;
			}
			else
			{
				//!< 스택류의 아이템이다. 일단 인벤에 최대치가 되는지를 체크한다. (리밋아이템은 고려하지 않는다)
				RsDBItem findItem = FindItem(ItemID);
				DBC_ItemData data = DBC_ItemData.GetData(ItemID, true);
				
				if (data == null) {
					return false;
				}

				// Limited items are judged only by their limit, counted over the inventory alone;
				// the slot arithmetic below is skipped.
				if(data.IsLimit)
				{
					if(IsEnoughLimitCount(ItemID, Count, ref dbUser, true))
						return true;
					
					return false;
				}
				
				if (findItem != null)
				{
					// ChkCount is the number of units in the last stack, taken as a full MaxStack
					// when that stack is exactly full. Example: MaxStack 10 with 23 held gives 3.
					int ChkCount = findItem.ItemStackCount % data.MaxStack;
					if (ChkCount == 0) { ChkCount = data.MaxStack; }
			
					if( (ChkCount+Count) > data.MaxStack)
					{
						// Counts the extra slots the overflow needs. With 3 in the last stack plus
						// 9, 12/10 is 1, so one more slot. With 10 plus 10, 20/10 is 2 minus 1 for
						// the even split, also one slot.
						int UpdateSlotCount = (ChkCount+ Count)/ data.MaxStack;
						UpdateSlotCount -= (((ChkCount+ Count)%data.MaxStack == 0) ? 1:0); 
						
						
						if (InventorySlotCount >= (GetStackItemTotalSlotCount() + UpdateSlotCount)) {
						return true;
					}

					return false;
				}

					// The added units fit in the last stack, so no new slot is needed.
					return true;
				}
				else
				{

					// Slots for a new item are ceil(Count/MaxStack), found as floor, minus 1 on an
					// even split, plus 1. Example: 25 at MaxStack 10 gives 2+1=3; 20 gives 1+1=2.
					int CreateSlotCount = Count / data.MaxStack;
					CreateSlotCount -= ((Count % data.MaxStack == 0) ? 1 : 0); 

					// The slot count here includes partial stacks, as in the existing-item branch
					// above.
					if (InventorySlotCount >= (GetStackItemTotalSlotCount() + CreateSlotCount + 1))
					{
						return true;
					}

					return false;

			}
		}
		}

		//!< 해당 아이템이 필요한 수만큼 존재하는지 true, false
		public bool IsEnoughItemCount(int ItemID, int Count = 1)
		{
			// Currency items always report false. Unique copies are counted whether equipped or
			// not, unlike GetItemCount.
			if (IsMoneyItem(ItemID))
			{
				return false;
			}

			if (IsUniqueItem(ItemID))
			{
				int _Count = 0;
				IDictionaryEnumerator It = InventoryUniqItemDict.GetEnumerator();
				while (It.MoveNext())
				{
					RsDBUniqItem item = It.Value as RsDBUniqItem;
					if (item.Item_ID == ItemID)
					{
						_Count++;
					};
				}

				return _Count >= Count;
			}
			else
			{
				RsDBItem item = FindItem(ItemID);
				if (item == null) {
					return false;
				}

				return (item.ItemStackCount >= Count);
			}
		}

		//! 아이템 Limit 수를 체크해서 Limit 수보다 더 받을 수 있는지 체크.
		public bool IsEnoughLimitCount(int ItemId, int AddCount, ref RsDBUser dbUser, bool IsOnlyInventory = false)
		{
			// A missing table row gives false, and non-limited items always give true. Otherwise
			// the limit for the user's level must not be exceeded: limit 5 with 4 held allows
			// adding 1 but not 2.
			DBC_ItemData _itemData = DBC_ItemData.GetData(ItemId, true);
			if (_itemData == null)
			{
				RsDebug.LogError("CDInventory.GetItemLimitCount() DBC_ItemData.GetData({0}) is Null", ItemId);
				return false;
			}
			
			if (!_itemData.IsLimit) { return true; }
			
			//! Lv 에 따라 제한 Slot 수가 달라지는 아이템인지 체크하여 현재Lv에만 해당하는 제한 슬롯수를 가져온다.
			int limitCount = dbUser.GetItemLimitCount(_itemData.LimitCntLevelArray, _itemData.LimitCntArray);
			int currentCount = dbUser.GetItemCurrentCount(ItemId, IsOnlyInventory);
			
			if(currentCount + AddCount > limitCount) 
			{
				return false; //Slot Limit이 넘었을때 표시해야할 Limit Count Over String.
			}

			return true;
		}

		public int GetStackItemTotalSlotCount()
		{
			// Each stack entry takes ceil(count/MaxStack) slots, so 23 at MaxStack 10 takes 3.
			// Entries without a table row take none.
			int Count = 0;

			IDictionaryEnumerator It = InventoryItemDict.GetEnumerator();
			while (It.MoveNext())
			{
				RsDBItem item = (RsDBItem)It.Value;
				if (item != null)
				{
					DBC_ItemData data = item.GetDBCItemData();
					if (data != null)
					{
						Count += item.ItemStackCount / data.MaxStack;
						if ((item.ItemStackCount % data.MaxStack) > 0)
						{
							Count++;
						}

					}
				}
			}

			return Count;
		}

		//! true면 스택이 쌓이지 않는 아이템이다.
		public bool IsUniqueItem(int ItemID)
		{
			// An unknown ID is logged and treated as stackable.
			DBC_ItemData itemData = DBC_ItemData.GetData(ItemID, true);
			if (itemData == null) 
			{
				RsDebug.LogError("RsDBInventory.IsUniqueItem() DBC_ItemData.GetData({0} is Null!)", ItemID);
				return false;
			}

			return itemData.IsUnique;
		}

		//! true면 재화 아이템이다.
		public bool IsMoneyItem(int ItemID)
		{
			// These are the same six item types that AddMoneyByItemID applies to the user instead
			// of storing. An unknown ID gives false.
			DBC_ItemData itemData = DBC_ItemData.GetData(ItemID, true);
			if (itemData == null) 
			{
				RsDebug.LogError("RsDBInventory.IsMoneyItem() DBC_ItemData.GetData({0} is Null!)", ItemID);
				return false;
			}

			if (itemData.ItemType == Ref_ItemType.MONEYITEM || itemData.ItemType == Ref_ItemType.GETGOLDITEM || itemData.ItemType == Ref_ItemType.GETCASHITEM || itemData.ItemType == Ref_ItemType.GETHEARTITEM || itemData.ItemType == Ref_ItemType.GETEXPITEM ||
				itemData.ItemType == Ref_ItemType.GETGFITEM)
			{
				return true;
			}

			return false;
		}

		public int GetItemCount(int ItemID, RsDBUser dbUser)
		{
			int Count = 0;

			// Equipped unique copies are excluded from the count. For stacks the result is the
			// stack count, and it is 0 when the item is absent.
			if (IsUniqueItem(ItemID))
			{
				IDictionaryEnumerator It = InventoryUniqItemDict.GetEnumerator();
				while (It.MoveNext())
				{
					if (dbUser.Char.IsEquipItem((long)It.Key)) { continue; } //! 장착한놈은 제외

					RsDBUniqItem item = It.Value as RsDBUniqItem;
					if (item.Item_ID == ItemID)
					{
						Count++;
					};
				}

			}
			else
			{
				RsDBItem item = FindItem(ItemID);
				if (item != null)
				{
					Count = item.ItemStackCount;
				}
			}

			return Count;
		}

		public List<int> GetGroupItemID(int GroupID, int Grade = 1)
		{
			List<int> vecItemIDs =  new List<int>();

			List<DBC_GroupItemData> items = DBC_GroupItemData.GetAll();

			// Collects, in table order, the item IDs of the group whose grade is at least Grade.
			// By default that is every grade from 1 up.
			for(int i=0; i<items.Count; i++){
				if(items[i].ItemGroupId == GroupID && items[i].Grade >= Grade){
					vecItemIDs.Add(items[i].ItemId);
				}
			}

			return vecItemIDs;
		}
	}
}
