/*
 * Gives edit mode a working copy of a CDInventory, taken by Init together with a reference to the
 * inventory it came from. The display methods filter the copy's stack items for the field-edit and
 * skin lists, and IsCheck_InventorySlot tests whether items would fit. The add, remove and sell
 * methods change only the copy, and sales credit a CDEditModeProfile. Stack sales are recorded in
 * SellStackItemDic, while skin sales go to RsFieldSkinManager. GetEditMode_ModifiedInfo then
 * compares the copy with the kept original to build the stack differences, unique additions and
 * sell lists. Init has to run first, because the comparison reads the kept original.
 */
namespace ZenteDex.GameContext
{
    using System;
    using System.Collections.Generic;
    using ZenteDex;
    using ZenteDex.GameData;
    using ZenteDex.Network;

    public class CDEditModeInventory : CDInventory
    {
        // 이벤트
        public enum eResult
        {
            Success,                    // 성공
            AddFail_SlotIsMax,          // 인벤 슬롯이 풀일때
            AddFail_DuplicationUniqueKey, // Unique Object일때 UniqueKey가 중복 되었을때
        }

        /// <summary>
        /// The inventory this copy came from, read by GetEditMode_ModifiedInfo as the baseline.
        /// </summary>
        CDInventory originalInventory;

        /// <summary>
        /// Item id mapped to the total units sold in this session. Repeated sales of the same id
        /// are added together.
        /// </summary>
        Dictionary<int, int> SellStackItemDic = new Dictionary<int, int>();
        /// <summary>
        /// Unique items sold, keyed by client key. GetEditMode_ModifiedInfo copies it into the
        /// caller's sell output.
        /// </summary>
        Dictionary<long, CDInventoryUniqItem> SellUniqItemDic = new Dictionary<long, CDInventoryUniqItem>();

        public CDEditModeInventory()
		{
        }

		/// <summary>
		/// Copies the inventory's values, replaces both item lists with DeepCopyList results, drops
		/// the display collection, clears the sell records, keeps the source as the baseline, and
		/// recomputes slot counts from the copied stack list.
		/// </summary>
		public void Init(CDInventory inventory)
		{
			RsNetFunction.CopyTo(this, inventory);

			this.StackItemList		= RsNetFunction.DeepCopyList(inventory.StackItemList);
			this.UniqueItemList		= RsNetFunction.DeepCopyList(inventory.UniqueItemList);

            this.DisPlayInventoryCollection = null;

            this.SellStackItemDic.Clear();
            this.SellUniqItemDic.Clear();

            originalInventory = inventory;

            SetSlotCountInfo(StackItemList.Count, InventorySlotExpandID);
        }

        public override void Clear()
        {
            base.Clear();

            this.SellStackItemDic.Clear();
            this.SellUniqItemDic.Clear();
        }

        /// <summary>
        /// // 편집모드일때 인벤에 보여줘야하는 StackItem만 가져온다.
        /// </summary>
        /// <param name="kind"> 편집 모드 종류 </param>
        /// <returns> 현재 편집모드에서 인벤에 보여줄 StackItem들 </returns>
        public CDInventoryStackItem[] GetDisplayStackItems(CDEditMode.eKind kind)
        {
            // Returns the stack items to show for the given edit kind. Only FieldEdit selects
            // anything: placeable items that are not skins. Any other kind gets an empty array.
            List<CDInventoryStackItem> extractStackItems = new List<CDInventoryStackItem>();

            // 보여줘야하는 StackItme들만 Extract 시켜준다.
            foreach (var item in StackItemList)
            {
                bool extractFromInven = false;

				switch(kind)
				{
				case CDEditMode.eKind.FieldEdit:
		            if (item.ItemData.ItemType == Ref_ItemType.PLACEITEM && item.ItemData.PlaceType != Type_ItemPlaceType.SKINTYPE)
		            {
		                extractFromInven = true;
		            }
					break;
				}

                if(extractFromInven)
                    extractStackItems.Add(item);
            }

            return extractStackItems.ToArray();
        }

        /// <summary>
        /// // 편집모드일때 SkinItem 카테고리에 보여줘야하는 StackItem만 가져온다.
        /// </summary>
        /// <param name="type"> 스킨 타입 </param>
        /// <param name="loadAllSkins">모든 스킨 아이템 조회</param>
        /// <returns>현재 편집모드에서 인벤에 보여줄 스킨StackItem들</returns>
        public CDInventoryStackItem[] GetDisplaySkinStackItems(Type_ItemPlaceSkinType type, bool loadAllSkins)
        {
            // Returns only skin-type stack items. With loadAllSkins set, every skin is included,
            // and otherwise only those whose PlaceSkinType equals type.
            List<CDInventoryStackItem> extractStackItems = new List<CDInventoryStackItem>();

            // 보여줘야하는 StackItme들만 Extract 시켜준다.
            foreach (var item in StackItemList)
            {
                bool extractFromInven = false;

                if (item.ItemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
                {
                    if(loadAllSkins)
                        extractFromInven = true;
                    //지정된 스킨 타입만 담는다.
                    if (item.ItemData.PlaceSkinType == type)
                        extractFromInven = true;                    
                }

                if(extractFromInven)
                    extractStackItems.Add(item);
            }

            return extractStackItems.ToArray();
        }
        /// <summary>
        /// Checks whether itemStack units fit. A stack item first fills the free room of its
        /// partial stacks, then needs one slot per MaxStack of the rest, rounded up. Example:
        /// MaxStack 10, stacks of 7 and 10, request 15. Only the 7 has room (3), leaving 12, and
        /// 12/10 gives 1 with remainder 2, so 2 slots are needed. A request of zero or less returns
        /// false.
        /// </summary>
        public bool IsCheck_InventorySlot(DBC_ItemData dbcItemData, int itemStack = 1)
        {
            if (itemStack <= 0)
                return false;

            if (dbcItemData.IsUnique == false)
            {
                // 스택 인벤 슬롯 체크
                List<CDInventoryStackItem> stackItemList = GetStackItems(dbcItemData.ItemId);
                // totalCount can go negative when partial stacks absorb everything. The slot count
                // then works out to zero and the check passes.
                int totalCount = itemStack;
                foreach (CDInventoryStackItem item in stackItemList)
                {
                    if (item.Item_Count < dbcItemData.MaxStack)
                    {
                        totalCount -= (dbcItemData.MaxStack - item.Item_Count);
                    }
                }
                double remainSlotCount = (double)totalCount / (double)dbcItemData.MaxStack;           // 남은 스택
                double remainSlotCount2 = (double)totalCount % (double)dbcItemData.MaxStack;          // 마지막 스택을 만들지 못하는 양
                int nRemainSlot = (int)remainSlotCount;
                if (remainSlotCount2 > 0)
                {
                    nRemainSlot += 1;
                }

                if (RemainInventorySlotCount < nRemainSlot)
                {
                    return false;
                }

                return true;
            }
            else
            {
                // A unique item needs one free slot whatever itemStack is.
                if (RemainInventorySlotCount <= 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// // 편집모드일때 인벤토리에 아이템 추가
        /// </summary>
        /// <param name="dbcItemData"> 추가할 아이템 </param>
        /// <returns> 성공여부 </returns>
        public bool EditMode_AddItem(DBC_ItemData dbcItemData, long Item_UniqueKey)
        {
            // A stack item adds exactly one unit and always reports success. A unique item reports
            // whatever AddUniqItem returns for the given unique key.
            if (dbcItemData.IsUnique == false)
            {
                AddStackItem(dbcItemData.ItemId, 1);
            }
            else
            {
                return AddUniqItem(Item_UniqueKey, dbcItemData.ItemId);
            }

            return true;
        }

        /// <summary>
        /// 편집모드일때 인벤토리에 아이템 삭제
        /// 일반 아이템은 1개씩 삭제된다.
        /// </summary>
        /// <param name="itemClientKey"> 삭제할 아이템 가르키키 </param>
        /// <returns> 성공여부 </returns>
        public bool EditMode_RemoveItem(long itemClientKey)
        {
            // The client key is tried first as a stack item. If found, one unit of that item id is
            // removed and the slot counts are refreshed. Otherwise the key is tried as a unique
            // item, and false means neither matched.
            CDInventoryStackItem stackItem = GetStackItem(itemClientKey);

            if (stackItem != null)
            {
                int stackCount = GetStackItemCount(stackItem.Item_ID);
                if (stackCount >= 1)
                {
                    RemoveStackItem(stackItem.Item_ID, 1);
                    SetSlotCountInfo(StackItemList.Count, InventorySlotExpandID);
                    return true;
                }

                return false;
            }

            CDInventoryUniqItem uniqItem = GetUniqItemByClientKey(itemClientKey);
            if (uniqItem != null)
            {
                return RemoveUniqItemByUniqueKey(uniqItem.Item_UniqueKey, uniqItem.Item_ID);
            }

            return false;
        }

        public bool EditMode_RemoveItem(int itemId)
        {
            // Same as the client-key overload, but it looks up by item id and falls back to a
            // unique item carrying that id.
            CDInventoryStackItem stackItem = GetStackItem(itemId);

            if (stackItem != null)
            {
                int stackCount = GetStackItemCount(stackItem.Item_ID);
                if (stackCount >= 1)
                {
                    RemoveStackItem(stackItem.Item_ID, 1);
                    SetSlotCountInfo(StackItemList.Count, InventorySlotExpandID);
                    return true;
                }

                return false;
            }

            // The first unique item with this item id is looked up.
            CDInventoryUniqItem uniqItem = null;
            foreach (CDInventoryUniqItem item in GetUniqItemList())
            {
                if (item.Item_ID == itemId)
                {
                    uniqItem = item;
                    break;
                }
            }
            if (uniqItem != null)
            {
                return RemoveUniqItemByUniqueKey(uniqItem.Item_UniqueKey, uniqItem.Item_ID);
            }
            
            return false;
        }

        /// <summary>
        /// // 편집모드일때 인벤토리에 아이템 판매
        /// </summary>
        /// <param name="itemClientKey"> 판매할 아이템 가르키키 </param>
        /// <returns> 성공여부 </returns>
        public bool EditMode_SellItem(int itemID, int sellCount, CDEditModeProfile profile, long itemClientKey)
        {
            // Fails without change if fewer than sellCount units exist in total, or if the item
            // has no table row. Otherwise it removes the units and credits SellPriceValue times
            // sellCount, so 4 units at 30 credit 120.
            int stackCount = GetStackItemCount(itemID);
            if(stackCount < sellCount)
                return false;

            // 스택 아이템 조회
            var stackItems = GetStackItems(itemID);
            if(stackItems.Count<=0)
            {
                return false;
            }

            // 아이템 정보 조회
            DBC_ItemData dbcItemData = DBC_ItemData.GetData(stackItems[0].Item_ID
                , true);
            if (dbcItemData == null)
            {
                RsDebug.LogError(eRsDebug.Field, "CDInventory.SellUniqItem Error!!! dbcItemData == null!!!  Item_ID = {1}"
                    , stackItems[0].Item_ID);
                return false;
            }

            RemoveStackItem(itemID, sellCount);

            #region Tutorial
            if(RsTutorialManager.GET != null)
            {
                RsTutorialManager.GET.CheckTutorialItemSell(itemID);
            }
            #endregion

            // 판매가격 캐쉬를 늘린다.
            profile.SellPrice(dbcItemData.SellPriceType, dbcItemData.SellPriceValue * sellCount);

            // Skin sales go to the skin manager's inventory-to-sell list under itemClientKey,
            // which only this branch uses. Other items are added to SellStackItemDic.
            if (dbcItemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
            {
                RsFieldSkinManager.instance.AddInvenToSellList(itemClientKey, itemID, sellCount);
            }
            else
            {
                // Selling 2 and then 3 of the same id leaves 5 recorded.
                if (this.SellStackItemDic.ContainsKey(itemID))
                {
                    int originSellCount = 0;
                    this.SellStackItemDic.TryGetValue(itemID, out originSellCount);
                    originSellCount += sellCount;
                    this.SellStackItemDic[itemID] = originSellCount;
                }
                else
                {
                    this.SellStackItemDic.Add(itemID, sellCount);
                }
            }
            return true;
        }

        /// <summary>
        /// 편집 모드를 나갈때 편집된 정보를 서버에 보내기위해서 사용하는 Dictionary
        /// </summary>
        public bool GetEditMode_ModifiedInfo(ref Dictionary<int, int> stackItems, 
                                             ref Dictionary<long, CDInventoryUniqItem> newUniqItemDic, 
                                             ref Dictionary<long, CDInventoryUniqItem> removeUniqItemDic,
                                             ref Dictionary<int, int> sellStackItemDic,
                                             ref Dictionary<long, CDInventoryUniqItem> sellUniqItemDic)
        {
            // Fills the caller's ref dictionaries with the edit results and returns whether any
            // unique item was added or removed or any stack count changed.
            List<CDInventoryStackItem> originalStackItemList = originalInventory.GetStackItemList();
            List<CDInventoryStackItem> newStackItemList = GetStackItemList();

            stackItems.Clear();
            // stackItems ends up as the net change per item id: the copy's units summed across
            // stacks, minus the original's. Example: copy stacks 10 and 3 of item 7, original
            // stacks 10 and 5, giving -2.
            foreach(CDInventoryStackItem stackItem in newStackItemList)
            {
                int originCount = 0;
                stackItems.TryGetValue(stackItem.Item_ID, out originCount);
                stackItems[stackItem.Item_ID] = originCount + stackItem.Item_Count;
            }
            foreach(CDInventoryStackItem stackItem in originalStackItemList)
            {
                int originCount = 0;
                stackItems.TryGetValue(stackItem.Item_ID, out originCount);
                stackItems[stackItem.Item_ID] = originCount - stackItem.Item_Count;
            }

            newUniqItemDic.Clear();
            removeUniqItemDic.Clear();

            Dictionary<long, CDInventoryUniqItem> originalUniqItemDic = originalInventory.GetUniqItemClientKeyDic();
            Dictionary<long, CDInventoryUniqItem> newUniqItemDic_ = GetUniqItemClientKeyDic();

            // 변경하거나 삭제한 목록 추가
            foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)originalUniqItemDic)
            {
                if(false == newUniqItemDic_.ContainsKey((long)item.Key)
                    && SellUniqItemDic.ContainsKey((long)item.Key))
                {
                    removeUniqItemDic.Add((long)item.Key, item.Value as CDInventoryUniqItem);
                }
            }

            // 추가된 목록 추가
            foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)newUniqItemDic_)
            {
                // A client key in the copy but not in the original is reported as a new unique
                // item.
                if (false == originalUniqItemDic.ContainsKey((long)item.Key))
                {
                    newUniqItemDic.Add((long)item.Key, item.Value as CDInventoryUniqItem);
                }
            }

            // 판매된 목록 추가
            sellStackItemDic.Clear();
            // Sold stack counts are copied out after the caller's dictionary is emptied.
            foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)SellStackItemDic)
            {
                sellStackItemDic.Add((int)item.Key, (int)item.Value);
            }
            foreach(System.Collections.DictionaryEntry item in (System.Collections.IDictionary)SellUniqItemDic)
            {
                sellUniqItemDic.Add((long)item.Key, item.Value as CDInventoryUniqItem);
            }


            // Sell lists don't decide the result directly, but a stack sale lowers the copy's
            // count, so it already shows up as a nonzero difference.
            if (newUniqItemDic.Count > 0)
                return true;
            if (removeUniqItemDic.Count > 0)
                return true;

            foreach(System.Collections.DictionaryEntry StackItem in (System.Collections.IDictionary)stackItems)
            {
                int diff = (int)StackItem.Value;
                if(diff != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// // 편집모드에서 UniqItem을 인벤에 추가한다.
        /// </summary>
        /// <param name="UniqItem"> 추가할 아이템 </param>
        public void AddItem(CDInventoryUniqItem UniqItem)
        {
            // Appends straight to the unique list, with no slot check and no slot count refresh.
            GetUniqItemList().Add(UniqItem);
        }

        /// <summary>
        /// // 편집모드에서 StackItem을 인벤에 추가한다.
        /// </summary>
        /// <param name="Item"> 추가할 아이템 </param>
        public void AddItem(CDInventoryItem Item)
        {
            // Adds to a stack that can take more units. Any amount above MaxStack is split off
            // into one new stack copied from that stack. Example: MaxStack 10, a stack at 8,
            // adding 5 gives 13, so the stack is set to 10 and a new stack of 3 is added.
            CDInventoryStackItem addStackItem = GetAddEnableStackItem(Item.Item_ID);
            if (addStackItem != null)
            {
                addStackItem.Item_Count += Item.Item_Count;

                DBC_ItemData dbcItemData = DBC_ItemData.GetData(addStackItem.Item_ID, true);
                if (addStackItem.Item_Count > dbcItemData.MaxStack)
                {
                    int remainCount = addStackItem.Item_Count - dbcItemData.MaxStack;
                    addStackItem.Item_Count = dbcItemData.MaxStack;

                    CDInventoryStackItem newAdditemData = new CDInventoryStackItem();
                    RsNetFunction.CopyTo(newAdditemData, addStackItem);
                    newAdditemData.Item_Count = remainCount;

                    GetStackItemList().Add(newAdditemData);
                    SetSlotCountInfo(StackItemList.Count, InventorySlotExpandID);
                }
            }
            else
            {
                // With no stack able to take more, a new stack is built from the given item's
                // values and the slot counts are refreshed.
                CDInventoryStackItem newAdditemData = new CDInventoryStackItem();
                RsNetFunction.CopyTo(newAdditemData, Item);

                GetStackItemList().Add(newAdditemData);
                SetSlotCountInfo(StackItemList.Count, InventorySlotExpandID);
            }

            addStackItem = GetAddEnableStackItem(Item.Item_ID);
            addStackItem = GetAddEnableStackItem(Item.Item_ID);
        }
    }
}
