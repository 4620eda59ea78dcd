/*
 * Lazily created singleton that caches the shop's tabs and goods for the current user, holds the
 * discount map, and keeps one "new" flag per shop tab. SetShopItemInfo builds the cache once the
 * user level is known: it takes the NORMALSHOP tabs, pulls their goods grouped by level, keeps
 * every unlocked level plus the next two locked ones, and sorts them by item SortIndex. It then
 * hands each tab's list to ShopTagCheck and sets the main-menu shop flag. IsContainItem searches
 * that cache for the shop entry related to a given item. The tab flags are EZData properties that
 * mirror the values ShopTagCheck stores for each tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
	public class CDShop : Context
	{
		/// <summary>
		/// Created on first access to Get and never reset in this class.
		/// </summary>
		static CDShop m_instance = null;

        /// <summary>
        /// GetDisCountInfos returns this same instance, and SetDisCountInfos refills it in place,
        /// so holders of the reference see later updates.
        /// </summary>
        Dictionary<int, int> m_DisCountInfos = new Dictionary<int, int>(); // 할인 정보 Dictionary<ItemID, DisCountTime>

		/// <summary>
		/// Holds only NORMALSHOP entries, in DBC_ShopInfo.GetAll order; GetFirstTabID reads index
		/// 0.
		/// </summary>
		List<DBC_ShopInfo> m_ShopTabList = new List<DBC_ShopInfo>();
		/// <summary>
		/// Keyed by TabID and sorted, so iteration visits tabs in ascending TabID. A tab gets a key
		/// only once at least one goods entry is added to it.
		/// </summary>
		SortedDictionary<int, List<DBC_ShopGoods>> m_ShopItemDict = new SortedDictionary<int, List<DBC_ShopGoods>>();



		public static CDShop Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDShop();
				}
				return m_instance;
			}
		}

        /// <summary>
        /// 할인 정보 셋팅
        /// </summary>
        /// <param name="infos"></param>
        public void SetDisCountInfos(Dictionary<int, int> infos)
        {
            // Clearing first makes this a full replacement: items absent from infos lose their
            // discount. Afterwards ShopTagCheck compares the new map with its stored snapshot.
            // With tab 0 it takes the all-tabs path and marks every tab that holds an item whose
            // discount changed.
            this.m_DisCountInfos.Clear();

            foreach(KeyValuePair<int, int> info in infos)
            {
                if(!this.m_DisCountInfos.ContainsKey(info.Key))
                {
                    this.m_DisCountInfos.Add(info.Key, info.Value);
                }
            }

            // 갱신됬는지 구독상품정보 갱신여부
            RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewCheckDisCountInfo(0);
        }

        /// <summary>
        /// 할인정보가 존재한지 여부
        /// </summary>
        /// <returns></returns>
        public bool IsExistDisCountInfo()
        {
            // True as soon as any item has an entry, even if that entry's value is 0.
            return this.m_DisCountInfos != null && this.m_DisCountInfos.Count > 0;
        }

        /// <summary>
        /// 할인 정보 가져오기
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> GetDisCountInfos()
        {
            return m_DisCountInfos;
        }

        /// <summary>
        /// 할인량 가져오기
        /// </summary>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public int GetDisCountByItemId(int ItemId)
        {
            // Items with no entry return 0, the same as an explicit 0.
            if (this.m_DisCountInfos.ContainsKey(ItemId))
            {
                return this.m_DisCountInfos[ItemId];
            }
            return 0;
        }

		/// <summary>
		/// 상점 Tab 리스트 목록얻기
		/// </summary>
		public List<DBC_ShopInfo> ShopTabList
		{
			get { return m_ShopTabList; }
		}

		/// <summary>
		/// 상점 Tab 별 목록얻기
		/// </summary>
		/// <param name="TabID"></param>
		/// <returns></returns>
		public List<DBC_ShopGoods> GetShopItemDictByTab(int TabID)
		{
			// Returns null, not an empty list, for a tab with no goods or before the cache is
			// built.
			if (m_ShopItemDict.ContainsKey(TabID))
			{
				return m_ShopItemDict[TabID];
			}

			return null;
		}

		/// <summary>
		/// 상점데이터 체크
		/// </summary>
		public void CheckShopItemInfo()
		{
			// Rebuilds only when a cache is empty, so a filled cache is never refreshed here. If
			// every tab ends up with no goods, the dictionary stays empty and each call rebuilds
			// again.
			if (m_ShopTabList == null || m_ShopTabList.Count == 0 ||
				m_ShopItemDict == null || m_ShopItemDict.Count == 0)
			{
				SetShopItemInfo();
			}
		}

		/// <summary>
		/// 상점데이터 설정
		/// <para>상점 리스트는 상점 탭, 상점 타입, 상점 Open 레밸, 상점 아이템 아이디, 함수에서 Add 목록 Count를 조정하여 추가 혹은 제외 목록화된다.</para>
		/// </summary>
		public void SetShopItemInfo()
		{
			// Returning before the Clear calls leaves any previously built cache untouched.
			if(RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel == 0)
			{
				// 서버에서 유저정보를 받지전 호출되면 UserLevel은 0입니다.
				return;
			}

			m_ShopTabList.Clear();
			m_ShopItemDict.Clear();

			List<DBC_ShopInfo> ShopInfoList = DBC_ShopInfo.GetAll();
			foreach (DBC_ShopInfo shopInfo in ShopInfoList)
			{
				if (shopInfo.ShopType == Type_ShopType.NORMALSHOP)
				{
					if (!m_ShopTabList.Contains(shopInfo))
					{
						m_ShopTabList.Add(shopInfo);
					}
                    // Counts the level groups above the user's level that have been listed for
                    // this tab so far.
                    int nLoccedCount = 0;
                    int nCurLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
                    
                    // Keys are compared with the user level below, and the dictionary is sorted,
                    // so groups arrive lowest level first.
                    SortedDictionary<int, List<DBC_ShopGoods>> Info =
                        RsNetGameData.Get.GetShopGoodsDataByTabID(shopInfo.TabID);
                    if (Info == null)
                    {
                        RsDebug.LogWarning(eRsDebug.UI, "RsNetGameData.Get.GetShopItemDataByTabID() shopInfo.TabID : {0}", shopInfo.TabID);
                    }
                    else
                    {
                        foreach (KeyValuePair<int, List<DBC_ShopGoods>> dicInfo in Info)
                        {
                            // With level 10 and keys 5, 10, 12, 15, 20: groups 5 and 10 are added,
                            // 12 raises the count to 1, 15 raises it to 2, and 20 hits the break.
                            // The check runs before the increment, so the second locked group is
                            // still listed.
                            if (nLoccedCount >= 2)
                            {
                                break;
                            }
                            if(dicInfo.Key > nCurLevel)
                            {
                                nLoccedCount++;
                            }

                            // 잠김 2개 까지 포함
                            foreach (DBC_ShopGoods dbData in dicInfo.Value)
                            {
                                // The key is created only when there are goods to add, so tabs
                                // without goods stay absent.
                                if (!m_ShopItemDict.ContainsKey(shopInfo.TabID))
                                {
                                    m_ShopItemDict.Add(shopInfo.TabID, new List<DBC_ShopGoods>());
                                }
                                m_ShopItemDict[shopInfo.TabID].Add(dbData);
                            }
                        }
                    }
				}
			}

			// UI 목록에 맞게 정렬
			foreach (KeyValuePair<int, List<DBC_ShopGoods>> item in m_ShopItemDict)
			{
				// Sorts ascending by SortIndex. If either item's data is missing, the pair
				// compares as equal, and List.Sort is unstable, so those items' relative order is
				// not fixed.
				item.Value.Sort((left, right) =>
				{
					DBC_ItemData LeftItemData = DBC_ItemData.GetData(left.ItemId);
					DBC_ItemData RitheItemData = DBC_ItemData.GetData(right.ItemId);
					if (LeftItemData == null || RitheItemData == null)
					{
						return 0;
					}

					return LeftItemData.SortIndex.CompareTo(RitheItemData.SortIndex);
				});

				// SetItemListByTab records the ShopIDs per user and tab, and flags the tab new
				// when unseen ShopIDs appear. A tab seen for the first time is always flagged.
				RsGlobalLocalDBMgr.Get.ShopTagCheck.SetItemListByTab(item.Key, item.Value);
			}

			// True if any of tabs 101 to 104 carries a true tag for the current user.
			CDMainMenu.Get.IsNewShopTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByShopTab();
        }

        /// <summary>
        /// 유저 레밸업 잇을때 갱신호출
        /// </summary>
        public void SetShopItemInfoByLevelUp()
        {
            // The rebuild can already set IsNewShopTab; the unlock scan below runs only when it is
            // still false.
            this.SetShopItemInfo();

            // 최초 갱신이 아닌경우만 갱신체크
            if(!CDMainMenu.Get.IsNewShopTab)
            {
                bool IsNewItem = false;
                int nCurLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;

                foreach (KeyValuePair<int, List<DBC_ShopGoods>> item in m_ShopItemDict)
                {
                    bool IsCheckItemList = false;
                    foreach(DBC_ShopGoods Goods in item.Value)
                    {
                        // 이미 해당되는 아이템이 업으면 리턴
                        if(IsCheckItemList)
                        {
                            // Only the first unlocking item per tab is needed to flag the tab, so
                            // the scan moves on to the next tab.
                            break;
                        }

                        // 잠금 해제 확인
                        DBC_ItemData ItemData = DBC_ItemData.GetData(Goods.ItemId);
                        if(ItemData != null && ItemData.IsLimit)
                        {
                            foreach(int LimitCntLevel in ItemData.LimitCntLevelArray)
                            {
                                // A limit level of 1 is ignored. With LimitCntLevelArray {1, 5,
                                // 10}, reaching level 5 or 10 flags the tab, while level 1 never
                                // does.
                                if(LimitCntLevel != 1 && nCurLevel == LimitCntLevel )
                                {
                                    IsCheckItemList = true;
                                    IsNewItem = true;
                                    break;
                                }
                            }
                        }
                    }

                    // 해당 탭에 잠금아이템 개방된 아이템 있음 -> 갱신
                     if(IsCheckItemList)
                     {
                         RsGlobalLocalDBMgr.Get.ShopTagCheck.SetTagValue(item.Key, true);
                     }
                }

                // NEW갱신
                if(IsNewItem)
                {
                    // Recomputed only when at least one tab was newly flagged.
                    CDMainMenu.Get.IsNewShopTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByShopTab();
                }
            }
        }

        /// <summary>
        /// 초기 상점 탭 ID 얻기
        /// </summary>
        /// <returns></returns>

        public int GetFirstTabID()
        {
            // Returns 0 before the first build, which includes while the user level is still 0.
            if (this.m_ShopTabList.Count > 0)
            {
                return m_ShopTabList[0].TabID;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 태그표시 체크
        /// </summary>
        public void GetTagMark()
        {
        }

		/// <summary>
		/// 해당 아이템이 상점에 포함될건지
		/// 포함될 경우 해당 상점데이터 반환
		/// </summary>
		/// <returns></returns>
		public DBC_ShopGoods IsContainItem(int ItemId)
		{
			// Builds the cache lazily; if the user level is still 0 it stays empty and the search
			// returns null.
			if (m_ShopItemDict.Count <= 0)
			{
				SetShopItemInfo();
			}

			DBC_ItemData SellItemData = DBC_ItemData.GetData(ItemId);
			if (SellItemData == null)
			{
                RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ItemId);
				return null;
			}

            // Collects (Grade, goods) pairs for shop items in the same nonzero ItemGroupId as the
            // queried item; these are used only if no earlier return fires.
            List<KeyValuePair<int, DBC_ShopGoods>> GradeLowCheck = new List<KeyValuePair<int, DBC_ShopGoods>>();

			foreach (KeyValuePair<int, List<DBC_ShopGoods>> item in m_ShopItemDict)
			{
				foreach (DBC_ShopGoods Goods in item.Value)
				{
					// Goods that fail IsEnoughLimitCount are skipped for every kind of match:
					// direct, group, farm and crafting.
					if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(Goods.ItemId) == false)
					{
						continue;
					}
					if (SellItemData.ItemGroupId != 0)
					{
						DBC_ItemData ShopItemData = DBC_ItemData.GetData(Goods.ItemId);
						if (ShopItemData == null)
						{
                            RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ItemId);
							// A missing item row aborts the whole search with null, discarding any
							// group candidates gathered so far.
							return null;
						}
						if (SellItemData.ItemGroupId == ShopItemData.ItemGroupId)
						{
                            GradeLowCheck.Add( new KeyValuePair<int,DBC_ShopGoods>(ShopItemData.Grade, Goods ) );
						}
					}
					// A direct ItemId match counts only for ungrouped items; a grouped item sold
					// directly is found through the group pass instead.
					if (ItemId == Goods.ItemId && SellItemData.ItemGroupId == 0)
					{
						return Goods;
					}
					//씨앗상점일 경우..
					if (Goods.TabID == 101 || Goods.TabID == 102)
					{
						DBC_ItemData ShopItemData = DBC_ItemData.GetData(Goods.ItemId);
						if (ShopItemData == null)
						{
							RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", Goods.ItemId);
							return null;
						}
						if (ShopItemData.ItemType == Ref_ItemType.PLACEITEM && ShopItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
						{
							if (ShopItemData.FarmId == 0)
							{
								// FarmId 0 means no direct link, so every farm row whose ItemId is
								// this goods' item is searched, checking only its GetItemIdArray.
								List<DBC_FarmData> FarmDatas = DBC_FarmData.GetAll();
								foreach (DBC_FarmData farmData in FarmDatas)
								{
									if (Goods.ItemId == farmData.ItemId)
									{
										foreach (var ItemIdData in farmData.GetItemIdArray)
										{
											if (ItemId == ItemIdData)
											{
												return Goods;
											}
										}
									}
								}
							}
							else
							{
								// With a FarmId, the queried item matches via GetItemIdArray, the
								// farm's own ItemId, or RareItemIdArray, checked in that order.
								DBC_FarmData farmData1 = DBC_FarmData.GetData(ShopItemData.FarmId);
								if (farmData1 != null)
								{
									foreach (var ItemIdData in farmData1.GetItemIdArray)
									{
										if (ItemId == ItemIdData)
										{
											return Goods;
										}
									}
									if (ItemId == farmData1.ItemId)
									{
										return Goods;
									}
									foreach (var ItemIdData in farmData1.RareItemIdArray)
									{
										if (ItemId == ItemIdData)
										{
											return Goods;
										}
									}
								}
							}
						}
					}
					else if (Goods.TabID == 103)
					{
						DBC_ItemData ShopItemData = DBC_ItemData.GetData(Goods.ItemId);
						if (ShopItemData == null)
						{
							RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", Goods.ItemId);
							return null;
						}

						// A non-null result from the crafting-reward lookup, given the queried
						// item and this goods' item group, counts as a match.
						if (RsNetGameData.Get.InContainItemInCraftingReward(ItemId, ShopItemData.ItemGroupId) != null)
						{
							return Goods;
						}
					}
				}
			}

            // Reached only when no direct, farm or crafting match returned. Traversal order is
            // ascending TabID, then SortIndex.
            if (GradeLowCheck.Count > 0)
            {

                 GradeLowCheck.Sort((left, right) =>
                {
                    return left.Key.CompareTo(right.Key);
                });

                 // Sorting ascending and taking the last element returns the highest grade. For
                 // grades 1, 3 and 2 this returns the grade-3 goods; on ties the pick depends on
                 // the unstable sort.
                 return GradeLowCheck[GradeLowCheck.Count - 1].Value;
            }

            


			return null;
		}

        /// <summary>
        /// 상점용 조건 체크
        /// </summary>
        /// <param name="openDataIDs"></param>
        /// <param name="openValues"></param>
        /// <returns></returns>
        private bool IsCheckOpenConditionByShop(int[] openDataIDs, int[] openValues)
        {
            // Every condition must pass. Pairs beyond the shorter array are ignored, and empty
            // arrays yield true.
            bool flag = true;
            int num = 0;
            for (int i = 0; i < openDataIDs.Length; i++)
            {
                if (i >= openValues.Length)
                {
                    break;
                }
                bool flag2 = true;
                num = openValues[i];
                // Unknown open-data IDs and open types other than USERLEVEL count as passed.
                DBC_OpenData openData = DBC_OpenData.GetData(openDataIDs[i]);
                if (openData != null)
                {
                    switch (openData.OpenType)
                    {
                        case Ref_OpenType.USERLEVEL:
                            {
                                // 레밸의 경우 다음 레밸에서 해제로 
                                int nCurLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel + 1;
                                // The user level is compared plus one: at level 4, a requirement
                                // of 5 passes (4+1 is not below 5), while 6 fails.
                                if (nCurLevel < num)
                                {
                                    flag2 = false;
                                }
                                break;
                            }
                    }
                }
                // A failure does not stop the loop, but flag can never return to true.
                if (!flag2)
                {
                    flag = false;
                }
            }

            return flag;
        }


#region 상점 탭 표시

		//골드상점 표시여부
		public Property<bool> IsNewGoldTabProperty
		{
			get { return _privateIsNewGoldTabProperty; }
		}
		public bool IsNewGoldTab
		{
			get { return IsNewGoldTabProperty.GetValue(); }
			set { IsNewGoldTabProperty.SetValue(value); }
		}
		/// <summary>
		/// Each backing Property is readonly, so anything holding the Property object sees values
		/// set through the bool wrapper.
		/// </summary>
		private readonly Property<bool> _privateIsNewGoldTabProperty = new Property<bool>();

		
		//하트상점 표시여부
		public Property<bool> IsNewHeartTabProperty
		{
			get { return _privateIsNewHeartTabProperty; }
		}
		public bool IsNewHeartTab
		{
			get { return IsNewHeartTabProperty.GetValue(); }
			set { IsNewHeartTabProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsNewHeartTabProperty = new Property<bool>();

		//현금상점 표시여부
		public Property<bool> IsNewCashTabProperty
		{
			get { return _privateIsNewCashTabProperty; }
		}
        
		public bool IsNewCashTab
		{
			get { return IsNewCashTabProperty.GetValue(); }
			set { IsNewCashTabProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsNewCashTabProperty = new Property<bool>();

		//씨앗상점 표시여부
		public Property<bool> IsNewTreeTabProperty
		{
			get { return _privateIsNewTreeTabProperty; }
		}
		public bool IsNewTreeTab
		{
			get { return IsNewTreeTabProperty.GetValue(); }
			set { IsNewTreeTabProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsNewTreeTabProperty = new Property<bool>();

		//종자상점 표시여부
		public Property<bool> IsNewLiveStockTabProperty
		{
			get { return _privateIsNewLiveStockTabProperty; }
		}
		public bool IsNewLiveStockTab
		{
			get { return IsNewLiveStockTabProperty.GetValue(); }
			set { IsNewLiveStockTabProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsNewLiveStockTabProperty = new Property<bool>();

		//장인상점 표시여부
		public Property<bool> IsNewCraftTabProperty
		{
			get { return _privateIsNewCraftTabProperty; }
		}
		public bool IsNewCraftTab
		{
			get { return IsNewCraftTabProperty.GetValue(); }
			set { IsNewCraftTabProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsNewCraftTabProperty = new Property<bool>();

		//세트상점 표시여부
		public Property<bool> IsNewSetTabProperty
		{
			get { return _privateIsNewSetTabProperty; }
		}
		public bool IsNewSetTab
		{
			get { return IsNewSetTabProperty.GetValue(); }
			set { IsNewSetTabProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsNewSetTabProperty = new Property<bool>();
		#endregion

		/// <summary>
		/// 외부상점열때 탭표시여부 설정
		/// </summary>
		public void SetShopTagTab()
		{
			// Reads each flag for the current user from ShopTagCheck; tabs never recorded there
			// read as false.
			IsNewGoldTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(201);
			IsNewHeartTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(202);
			IsNewCashTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(203);
			IsNewTreeTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(101);
			IsNewLiveStockTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(102);
			IsNewCraftTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(103);
			IsNewSetTab = RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab(104);
		}

		/// <summary>
		/// 구매로 인한 상점 탭변경
		/// </summary>
		/// <param name="ShopTagType"></param>
		public void ChangeShopCashTagTab(Type_ShopTapType ShopTagType, bool IsNew = false)
		{
			// The enum's numeric value is used as the tab key, the same key SetShopTagTab reads
			// back. An enum value not handled in the switch still updates ShopTagCheck but changes
			// no Property.
			RsGlobalLocalDBMgr.Get.ShopTagCheck.SetTagValue((int)ShopTagType, IsNew);
			switch(ShopTagType)
			{
				case Type_ShopTapType.GOLD:
					IsNewGoldTab = IsNew;
					break;
				case Type_ShopTapType.HEART:
					IsNewHeartTab = IsNew;
					break;
				case Type_ShopTapType.CASH:
					IsNewCashTab = IsNew;
					break;
				case Type_ShopTapType.TREE :
					IsNewTreeTab = IsNew;
					break;
                case Type_ShopTapType.LIVESTOCK:
					IsNewLiveStockTab = IsNew;
					break;
                case Type_ShopTapType.CRAFT:
					IsNewCraftTab = IsNew;
					break;
                case Type_ShopTapType.SET:
					IsNewSetTab = IsNew;
					break;
			}
		}
	}
}
