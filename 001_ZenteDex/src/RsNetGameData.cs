/*
 * Builds and serves the game's lookup data. A lazily created shared instance reads the static data
 * tables once and regroups their rows into dictionaries and sorted lists. The rest of the client
 * queries these by tab, item, field, farm type, craft type or level. The Get property creates the
 * instance and immediately runs every loader, so all caches are filled before any query method is
 * reached. Getters return the cached collections themselves, and Clear drops the instance so the
 * next Get rebuilds everything from the tables.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// 게임 데이터 공통 클래스
/// </summary>
public class RsNetGameData
{
	//======================================================================
	// Field
	//======================================================================
	#region Field
	private static RsNetGameData _instance = null;
	#endregion

	//======================================================================
	// Property
	//======================================================================
	#region Property
	public static RsNetGameData Get
	{
		get
		{
			if (_instance == null)
			{
				// The field is assigned before InitGameData runs, so any read of Get made during
				// loading returns this same partly built instance instead of constructing another.
				_instance = new RsNetGameData();
				// 초기화
				_instance.InitGameData();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Only drops the reference. The next Get builds a fresh instance and reloads every table,
	/// while collections that callers already hold keep pointing at the old data.
	/// </summary>
	public static void Clear()
	{
		_instance = null;
	}
	#endregion

	public void Init()
	{
	}

	//----------------
	// 초기화
	//----------------
	protected void InitGameData()
	{
		// 미니게임 데이타
		SetMiniGameData();

		// 제작 정보 데이타
		SetCraftingData();

		// 인벤토리 확장 데이타
		SetInventoryExtendData();
		// 마켓 확장 데이터
		SetMarketExpandData();

		// 제작,판매 가능한 아이템 데이타 세트
		SetProductItemDataList();
		//상점 아이템 데이타 셋
		SetShopItemData();
		// 아이템 선물 세트 아이템 데이타 셋
		SetRequestSelectItemList();
		// 아이템 그룹 데이타 셋
		SetGroupItemData();
		// 초대장 데이타 셋
		SetInviteRewardData();

		// 필드 Default데이타
		InitFieldData();

		// 농장값 세팅
		InitFarmData();

		// 장식값 세팅
		InitDecoData();

		// GF테이블
		InitGFTable();
		
		//유저레벨테이블
		InitLevelTable();
		
		// 주인공 말풍선
		InitFriendScriptData();
	}

	/// <summary>
	/// Loaded on first read and cached. If the lookup gives null, it is tried again on the next
	/// read.
	/// </summary>
	public DBC_UserPreset UserPreset
	{
		get
		{
			if (mUserPreset == null)
			{
				mUserPreset = DBC_UserPreset.GetData(1, true);
			}
			return mUserPreset;
		}
	}

	protected DBC_UserPreset mUserPreset;

	//======================================================================
	// 기능성 함수
	//======================================================================
	#region 기능성 함수
	#region 그룹 아이템 데이터 처리 관련
	private Dictionary<int, Dictionary<int, int>> m_GroupItemDataDict = new Dictionary<int, Dictionary<int, int>>();
	/// <summary>
	/// Maps item group id to grade to item id. Only the first row seen for a group and grade pair
	/// is kept, and later duplicates are ignored silently. The map is not cleared, so it relies on
	/// running once per instance.
	/// </summary>
	private void SetGroupItemData()
	{
		List<DBC_GroupItemData> ItemList = DBC_GroupItemData.GetAll();

		foreach (DBC_GroupItemData ItemData in ItemList)
		{
			if (!m_GroupItemDataDict.ContainsKey(ItemData.ItemGroupId))
			{
				m_GroupItemDataDict.Add(ItemData.ItemGroupId, new Dictionary<int, int>());
			}

			if (!m_GroupItemDataDict[ItemData.ItemGroupId].ContainsKey(ItemData.Grade))
			{
				m_GroupItemDataDict[ItemData.ItemGroupId].Add(ItemData.Grade, ItemData.ItemId);
			}
		}

	}
	/// <summary>
	/// Returns -1 when the group is unknown, 0 when the group has no item at that grade, and
	/// otherwise the item id stored for exactly the given grade, with no grade offset applied here.
	/// Example: a row (group 7, grade 2, item 500) gives 500 for (7, 2), 0 for (7, 3) and -1 for
	/// (8, 2).
	/// </summary>
	public int GetNextGradeItemID(int ItemGroupID, int ItemGrade)
	{
		if (!m_GroupItemDataDict.ContainsKey(ItemGroupID))
		{
			return -1;
		}

		if (!m_GroupItemDataDict[ItemGroupID].ContainsKey(ItemGrade))
		{
			return 0;
		}

		return m_GroupItemDataDict[ItemGroupID][ItemGrade];
	}


	#endregion


	#region 초대장 데이터 처리 관련
	/// <summary>
	/// Holds the invite reward rows in table order, and GetNextInviteData depends on that order.
	/// </summary>
	List<DBC_InviteReward> dbcAllInviteReward = new List<DBC_InviteReward>();
	public void SetInviteRewardData()
	{
		dbcAllInviteReward = DBC_InviteReward.GetAll();
	}

	public List<DBC_InviteReward> GetInviteRewardData()
	{
		return dbcAllInviteReward;
	}

	/// <summary>
	/// Walks the rows in table order and returns the first whose InviteCnt is above the current
	/// count. Example with thresholds 1, 3 and 5: a count of 3 returns the 5 row, and a count of 9
	/// matches none and falls through to the last row. With an empty table the final index is -1.
	/// </summary>
	public DBC_InviteReward GetNextInviteData(int CurrentCount)
	{
		foreach (DBC_InviteReward invit in dbcAllInviteReward)
		{
			if (CurrentCount < invit.InviteCnt)
			{
				return invit;
			}
		}

		return dbcAllInviteReward[dbcAllInviteReward.Count - 1];
	}

	#endregion


	#region 상점 데이터 처리 관련
	//==============================================================
	//상점데이터 함수
	//==============================================================
	Dictionary<int, SortedDictionary<int, List<DBC_ShopGoods>>> m_ShopItemDataDict = new Dictionary<int, SortedDictionary<int, List<DBC_ShopGoods>>>(); // 탭 아디, 레벨 제한 값, 아이템 정보 리스트
	/// <summary>
	/// Money shop goods per tab, in table order. Each tab's list is also handed to ShopTagCheck
	/// after loading.
	/// </summary>
	Dictionary<int, List<DBC_ShopGoods>> m_CashShopGoodsDataDict = new Dictionary<int, List<DBC_ShopGoods>>();
	/// <summary>
	/// NPC shop goods as one flat list, in table order.
	/// </summary>
	List<DBC_ShopGoods> m_DayShopGoodsDataList = new List<DBC_ShopGoods>();

	/// <summary>
	/// Unlike the other shop caches, this list is not cleared by SetShopItemData, and a set is
	/// added only when Contains reports it absent.
	/// </summary>
	List<DBC_ShopSetInfo> m_ShopSetInfoList = new List<DBC_ShopSetInfo>();
	Dictionary<int, SortedDictionary<int, DBC_ShopSetItem>> m_ShopSetItemDict = new Dictionary<int, SortedDictionary<int, DBC_ShopSetItem>>(); // 세트 아이디, 세트 아이템 인덱스, 세트 아이템 정보

	/// <summary>
	/// Sorts each shop goods row into one of three caches by ShopType, dropping rows whose item is
	/// missing or hidden; rows of other shop types are ignored. Normal shop goods are further
	/// grouped inside their tab by a level limit value, so each tab enumerates from the lowest
	/// limit upward.
	/// </summary>
	private void SetShopItemData()
	{
		m_ShopItemDataDict.Clear();
		m_DayShopGoodsDataList.Clear();
		m_CashShopGoodsDataDict.Clear();
		m_ShopSetItemDict.Clear();

		List<DBC_ShopGoods> ShopGoodsList = DBC_ShopGoods.GetAll();

		foreach (DBC_ShopGoods ShopItemData in ShopGoodsList)
		{
			if (ShopItemData.ShopType == Type_ShopType.NORMALSHOP)
			{
				// The tab entry is created before the item check, so a tab whose goods all have
				// hidden or missing items still exists with an empty dictionary.
				if (!m_ShopItemDataDict.ContainsKey(ShopItemData.TabID))
				{
					m_ShopItemDataDict.Add(ShopItemData.TabID, new SortedDictionary<int, List<DBC_ShopGoods>>());
				}

				DBC_ItemData TempData = DBC_ItemData.GetData(ShopItemData.ItemId, true);

				if ((TempData != null) && TempData.IsShow)
				{
					// The limit comes from the first open condition whose id is 1, taking the
					// value at the same index in OpenValueArray. OpenValueArray is expected to be
					// at least as long as OpenDataIdArray.
					int LimitValue = 0;

					for (int i = 0; i < TempData.OpenDataIdArray.Length; ++i)
					{
						if (TempData.OpenDataIdArray[i] == 1)
						{
							LimitValue = TempData.OpenValueArray[i];
							break;
						}
					}

					// With no limit on the item itself, the same search runs over the item's farm
					// row. A value still 0 is logged, and the goods are then filed under limit 0,
					// which sorts first in the tab.
					if(LimitValue == 0)
					{
						DBC_FarmData FarmData = DBC_FarmData.GetData(TempData.FarmId, true);

						if(FarmData != null)
						{
							for (int i = 0; i < FarmData.OpenDataIdArray.Length; ++i)
							{
								if (FarmData.OpenDataIdArray[i] == 1)
								{
									LimitValue = FarmData.OpenValueArray[i];
									break;
								}
							}
						}

						if (LimitValue == 0)
						{
							RsDebug.LogError(eRsDebug.UI, "ItemData UserLevel OpenValue Not Exits ItemId: " + ShopItemData.ItemId);
						}						
					}
					
					if (!m_ShopItemDataDict[ShopItemData.TabID].ContainsKey(LimitValue))
					{
						m_ShopItemDataDict[ShopItemData.TabID].Add(LimitValue, new List<DBC_ShopGoods>());
					}

					m_ShopItemDataDict[ShopItemData.TabID][LimitValue].Add(ShopItemData);
				}


			}
			else if (ShopItemData.ShopType == Type_ShopType.NPCSHOP)
			{
				DBC_ItemData TempData = DBC_ItemData.GetData(ShopItemData.ItemId, true);

				if ((TempData != null) && TempData.IsShow)
				{
					m_DayShopGoodsDataList.Add(ShopItemData);
				}
			}
			else if(ShopItemData.ShopType == Type_ShopType.MONEYSHOP)
			{
				DBC_ItemData TempData = DBC_ItemData.GetData(ShopItemData.ItemId, true);

				if ((TempData != null) && TempData.IsShow)
				{
					if (!m_CashShopGoodsDataDict.ContainsKey(ShopItemData.TabID))
					{
						m_CashShopGoodsDataDict.Add(ShopItemData.TabID, new List<DBC_ShopGoods>());
					}

					m_CashShopGoodsDataDict[ShopItemData.TabID].Add(ShopItemData);
				}
			}
		}

		// Runs after the loop so that each tab's list is complete when it is handed to
		// ShopTagCheck.
		foreach (var item in m_CashShopGoodsDataDict)
		{
			RsGlobalLocalDBMgr.Get.ShopTagCheck.SetItemListByTab(item.Key, item.Value);
		}

		List<DBC_ShopSetInfo> RawShopSetInfoList = DBC_ShopSetInfo.GetAll();
		List<DBC_ShopSetItem> RawShopSetItemList = DBC_ShopSetItem.GetAll();

		foreach (DBC_ShopSetInfo ShopSetData in RawShopSetInfoList)
		{
			if (ShopSetData.IsShow)
			{
				if (!m_ShopSetInfoList.Contains(ShopSetData))
				{
					m_ShopSetInfoList.Add(ShopSetData);
				}

				// Only shown sets get an entry. Set items belonging to hidden or absent sets are
				// never placed.
				if (!m_ShopSetItemDict.ContainsKey(ShopSetData.ShopSetId))
				{
					m_ShopSetItemDict.Add(ShopSetData.ShopSetId, new SortedDictionary<int, DBC_ShopSetItem>());
				}

				// Scans the whole set item table once per shown set, keyed by ShopSetItemIndex. A
				// repeated index within one set makes SortedDictionary.Add throw.
				foreach (DBC_ShopSetItem ShopSetItemData in RawShopSetItemList)
				{
					if (ShopSetData.ShopSetId == ShopSetItemData.ShopSetId)
					{
						m_ShopSetItemDict[ShopSetData.ShopSetId].Add(ShopSetItemData.ShopSetItemIndex, ShopSetItemData);
					}
				}

			}
		}


	}

	public List<DBC_ShopSetInfo> GetShopSetInfoList()
	{
		return m_ShopSetInfoList;
	}

	/// <summary>
	/// Returns null for a hidden or unknown set. A shown set with no items returns an empty
	/// dictionary.
	/// </summary>
	public SortedDictionary<int, DBC_ShopSetItem> GetShopSetItemBySetId(int ShopSetId)
	{
		if (m_ShopSetItemDict.ContainsKey(ShopSetId))
		{
			return m_ShopSetItemDict[ShopSetId];
		}

		return null;
	}

	/// <summary>
	/// Keys of the result are level limit values in ascending order. Returns null when no normal
	/// shop goods row uses the tab.
	/// </summary>
	public SortedDictionary<int, List<DBC_ShopGoods>> GetShopGoodsDataByTabID(int TabId)
	{
		if (!m_ShopItemDataDict.ContainsKey(TabId))
		{
			return null;
		}
		return m_ShopItemDataDict[TabId];
	}

	/// <summary>
	/// Returns null when no visible money shop goods use the tab.
	/// </summary>
	public List<DBC_ShopGoods> GetCashShopGoodsDataByTabID(int TabId)
	{
		if (!m_CashShopGoodsDataDict.ContainsKey(TabId))
		{
			return null;
		}
		return m_CashShopGoodsDataDict[TabId];
	}

	public List<DBC_ShopGoods> GetDayShopGoodsData()
	{
		return m_DayShopGoodsDataList;
	}
	#endregion

	#region 미니게임 데이터
	private SortedDictionary<int, DBC_MinigameData> m_MinigameDataDict = new SortedDictionary<int, DBC_MinigameData>();

	/// <summary>
	/// Keeps only shown rows, keyed and ordered by SortIndex. Two shown rows with the same
	/// SortIndex make Add throw.
	/// </summary>
	private void SetMiniGameData()
	{
		m_MinigameDataDict.Clear();

		List<DBC_MinigameData> MinigameDataList = DBC_MinigameData.GetAll();

		foreach (DBC_MinigameData MinigameData in MinigameDataList)
		{
			if (MinigameData.IsShow)
			{
				m_MinigameDataDict.Add(MinigameData.SortIndex, MinigameData);
			}
		}
	}

	public SortedDictionary<int, DBC_MinigameData> GetMiniGameDataList()
	{
		return m_MinigameDataDict;
	}

	#endregion

	#region 제작 정보 데이터
	private SortedDictionary<int, Dictionary<int, int>> m_CraftMakeDict = new SortedDictionary<int, Dictionary<int, int>>();
	/// <summary>
	/// Builds two views of the crafting table. One maps each item id to the crafts that take it as
	/// a required input, and the other groups crafts by craft type. Both views skip crafts that are
	/// not shown and order crafts by SortIndex, then CraftId.
	/// </summary>
	private void SetCraftingData()
	{
		List<DBC_CraftingData> Craftlist = DBC_CraftingData.GetAll();

		List<DBC_ItemData> ItemList = DBC_ItemData.GetAll();

		// 마스터 리스트
		m_CraftMakeDict.Clear();

		int ItemID;

		// Every item scans all crafts and their required ids, so this pass costs items times
		// crafts times required ids.
		foreach (DBC_ItemData itemData in ItemList)
		{
			ItemID = itemData.ItemId;

			List<DBC_CraftingData> SortCraftList = new List<DBC_CraftingData>();

			foreach (DBC_CraftingData craftData in Craftlist)
			{
				if (craftData.IsShow)
				{
					foreach (int reqItemID in craftData.ReqItemIdArray)
					{
						if (ItemID == reqItemID)
						{
							SortCraftList.Add(craftData);
							// Stopping at the first match adds a craft once, even if it lists the
							// same required item twice.
							break;
						}
					}
				}
			}


			SortCraftList.Sort(
				(DBC_CraftingData left, DBC_CraftingData right) =>
				{
					int Result = left.SortIndex.CompareTo(right.SortIndex);
					if (Result == 0)
					{
						Result = left.CraftId.CompareTo(right.CraftId);
					}

					return Result;
				});

			// Keys and values are both the craft id. The dictionary serves as a set of craft ids
			// filled in sorted order, and the ContainsKey check drops repeated ids.
			Dictionary<int, int> FinalMakeDict = new Dictionary<int, int>();
			foreach (DBC_CraftingData craftData in SortCraftList)
			{
				if (!FinalMakeDict.ContainsKey(craftData.CraftId))
				{
					FinalMakeDict.Add(craftData.CraftId, craftData.CraftId);
				}
			}

			// Items used by no craft get no entry, so GetCraftItemIDList returns null for them. A
			// repeated item id in the item table is logged, and its first set is kept.
			if (FinalMakeDict.Count > 0)
			{
				if (!m_CraftMakeDict.ContainsKey(ItemID))
				{
					m_CraftMakeDict.Add(ItemID, FinalMakeDict);
				}
				else
				{
					RsDebug.LogError(string.Format("DBC_ItemData Duplication ItemID Key!, {0}", ItemID));
				}
			}

		}  // for



		//제작소 리스트
		m_CraftListDict.Clear();

		// Every enum value gets an entry even when it has no crafts, so GetCraftList returns an
		// empty dictionary for such a type.
		Array values = Enum.GetValues(typeof(Ref_CraftType));
		foreach (Ref_CraftType Type in values)
		{
			List<DBC_CraftingData> SortCraftTypeList = new List<DBC_CraftingData>();

			foreach (DBC_CraftingData craftData in Craftlist)
			{
				if (craftData.IsShow && (Type == craftData.CraftType))
				{
					SortCraftTypeList.Add(craftData);
				}
			}

			// 분류
			SortCraftTypeList.Sort(
				(DBC_CraftingData left, DBC_CraftingData right) =>
				{
					int Result = left.SortIndex.CompareTo(right.SortIndex);
					if (Result == 0)
					{
						Result = left.CraftId.CompareTo(right.CraftId);
					}
					return Result;
				});

			Dictionary<int, DBC_CraftingData> FinalListDict = new Dictionary<int, DBC_CraftingData>();
			foreach (DBC_CraftingData craftData in SortCraftTypeList)
			{
				if (!FinalListDict.ContainsKey(craftData.CraftId))
				{
					FinalListDict.Add(craftData.CraftId, craftData);
				}
			}

			m_CraftListDict.Add(Type, FinalListDict);

		}  // for
	}

	private SortedDictionary<Ref_CraftType, Dictionary<int, DBC_CraftingData>> m_CraftListDict = new SortedDictionary<Ref_CraftType, Dictionary<int, DBC_CraftingData>>(); // (int CraftId, data)
	public SortedDictionary<Ref_CraftType, Dictionary<int, DBC_CraftingData>> GetCraftingList()
	{
		return m_CraftListDict;
	}

	/// <summary>
	/// Searches types in ascending enum order and returns the first craft whose normal reward list,
	/// then rare reward list, contains the item. A nonzero ItemGroupId limits the search to crafts
	/// with that CraftObjGroupId, and 0 disables the filter. Returns null when nothing matches.
	/// </summary>
	public DBC_CraftingData InContainItemInCraftingReward(int ItemId, int ItemGroupId = 0)
	{
		foreach (KeyValuePair<Ref_CraftType, Dictionary<int, DBC_CraftingData>> type in m_CraftListDict)
		{
			foreach (KeyValuePair<int, DBC_CraftingData> list in type.Value)
			{
				if (ItemGroupId != 0 && list.Value.CraftObjGroupId != ItemGroupId)
					continue;

				// first rewards		
				foreach (int item in list.Value.GetItemIdArray)
				{
					if (ItemId == item)
					{
						return list.Value;
					}
				}

				// rare rewards		
				foreach (int item in list.Value.RareItemIdArray)
				{
					if (ItemId == item)
					{
						return list.Value;
					}
				}
			}
		}

		return null;
	}


	/// <summary>
	/// Returns null only for a value that was not among the enum's values at load time.
	/// </summary>
	public Dictionary<int, DBC_CraftingData> GetCraftList(Ref_CraftType Craft_ID)
	{
		Dictionary<int, DBC_CraftingData> CraftList;

		m_CraftListDict.TryGetValue(Craft_ID, out CraftList);
		return CraftList;
	}


	public Dictionary<int, int> GetCraftItemIDList(int Item_ID)
	{
		Dictionary<int, int> CraftList;

		m_CraftMakeDict.TryGetValue(Item_ID, out CraftList);
		return CraftList;
	}
	#endregion

	#region  인벤토리 확장 데이터


	private Dictionary<Ref_ItemType, List<DBC_ItemData>> RequestSelectItemDict = null;
	/// <summary>
	/// Buckets items by item type for tab display and sorts each bucket by SortIndex. Only items
	/// whose type value is 0, USEITEM, PLACEITEM or CLOTHITEM are considered. The result is cached
	/// in RequestSelectItemDict and also returned.
	/// </summary>
	private Dictionary<Ref_ItemType, List<DBC_ItemData>> SetRequestSelectItemList()
	{
		RequestSelectItemDict = new Dictionary<Ref_ItemType, List<DBC_ItemData>>();

		List<DBC_ItemData> list = DBC_ItemData.GetAll();

		foreach (DBC_ItemData item in list)
		{
			if ((int)(item.ItemType) == 0
				|| item.ItemType == Ref_ItemType.USEITEM
				|| item.ItemType == Ref_ItemType.PLACEITEM
				|| item.ItemType == Ref_ItemType.CLOTHITEM)			
			{
				// Each item is tested with its own type as the tab, so a USEITEM lands in its
				// bucket only when its InvenTapType is USETAP.
				if (IsAddItemByTap(item.ItemType, item))
				{
					if (!RequestSelectItemDict.ContainsKey(item.ItemType))
					{
						RequestSelectItemDict.Add(item.ItemType, new List<DBC_ItemData>());
					}
					RequestSelectItemDict[item.ItemType].Add(item);
				}
				else if (item.ItemType == Ref_ItemType.PLACEITEM && item.InvenTapType == Type_InvenTapType.USETAP)
				{
					//배치형 아이템 중에 선물형이 존재하여 추가적으로 처리.
					if (!RequestSelectItemDict.ContainsKey(Ref_ItemType.USEITEM))
					{
						// A placed item whose tab is USETAP fails the PLACEITEM test above and is
						// filed under USEITEM instead. This branch checks only type and tab.
						RequestSelectItemDict.Add(Ref_ItemType.USEITEM, new List<DBC_ItemData>());
					}
					RequestSelectItemDict[Ref_ItemType.USEITEM].Add(item);
				}
			}
		}

		foreach (KeyValuePair<Ref_ItemType, List<DBC_ItemData>> item in RequestSelectItemDict)
		{
			// List.Sort is not stable, so items with equal SortIndex may come out in any order.
			item.Value.Sort((DBC_ItemData leftData, DBC_ItemData rigthData) =>
			{
				return leftData.SortIndex.CompareTo(rigthData.SortIndex);
			});
		}

		return RequestSelectItemDict;
	}

	/// <summary>
	/// Rejects null, untradeable and hidden items. PLACEITEM and MATERIALITEM need both the
	/// matching tab and the matching item type. USEITEM checks only the tab, so other item types on
	/// USETAP qualify. CLOTHITEM checks only the item type, and any other tab returns false.
	/// </summary>
	public bool IsAddItemByTap(Ref_ItemType Tap_ItemType, DBC_ItemData ItemData)
	{
		if (ItemData == null)
		{
			return false;
		}


		if (ItemData.IsTrade == false || ItemData.IsShow == false)
		{
			return false;
		}


		switch (Tap_ItemType)
		{
			case Ref_ItemType.PLACEITEM:
				return ((ItemData.InvenTapType == Type_InvenTapType.PLACETAP) && (Ref_ItemType.PLACEITEM == ItemData.ItemType));
			case Ref_ItemType.MATERIALITEM:
				return ((ItemData.InvenTapType == Type_InvenTapType.MATERIALTAP) && (Ref_ItemType.MATERIALITEM == ItemData.ItemType));
			case Ref_ItemType.USEITEM:
				return (Type_InvenTapType.USETAP == ItemData.InvenTapType);
			case Ref_ItemType.CLOTHITEM:
				return ((Ref_ItemType.CLOTHITEM == ItemData.ItemType));
			default:
				return false;
		}

	}

	/// <summary>
	/// The list is normally built during initialisation, so the fallback build runs only while the
	/// field is still null.
	/// </summary>
	public Dictionary<Ref_ItemType, List<DBC_ItemData>> GetRequestSelectItemList()
	{
		return (RequestSelectItemDict != null) ? RequestSelectItemDict : SetRequestSelectItemList();
	}
	#endregion


	private List<DBC_ItemData> ProductItemDataList = new List<DBC_ItemData>();
	/// <summary>
	/// Assigns a new filtered list instead of clearing the old one, so a list obtained earlier
	/// keeps its contents.
	/// </summary>
	private void SetProductItemDataList()
	{
		// 노출 여부와 거래 가능 여부 체크
		ProductItemDataList = DBC_ItemData.GetAll().FindAll(d => (d.IsShow && d.IsTrade));
	}

	/// <summary>
	/// ItemTable에서 IsShow와 IsTrade 값이 둘다 참인 데이터를 가져옴.
	/// </summary>
	public List<DBC_ItemData> GetProductItemDataList()
	{
		return ProductItemDataList;
	}



	#region 확장성 관련 함수들 묶음
	/// <summary>
	/// Set from the last row in table order, not from the largest MarketId.
	/// </summary>
	public int MarketExpandMaxId; // 최대 확장 ID

	/// <summary>
	/// Slot caps come from the MaxCnt of the last expand row. The private counts hold the number of
	/// expand rows.
	/// </summary>
	public int InventorySlotMaxCount;
	public int DressRoomSlotMaxCount;
	private int InventoryExpandData_MaxCount;
	private int DressRoomExpandData_MaxCount;

	/// <summary>
	/// An empty market expand table makes the index -1 and throws during initialisation.
	/// </summary>
	private void SetMarketExpandData()
	{
		// 최대 확장 ID
		List<DBC_MarketExpandData> MarketExpand_DataList = DBC_MarketExpandData.GetAll();
		MarketExpandMaxId = MarketExpand_DataList[MarketExpand_DataList.Count - 1].MarketId;
	}

	/// <summary>
	/// Treats expand ids as zero-based row positions: a next step exists while CurrentExpandID + 1
	/// is still a valid row index. With 5 rows, ids 0 to 3 return true, and 4 or more return false.
	/// </summary>
	public bool IsNextInventoryExpandData(int CurrentExpandID)
	{
		if (CurrentExpandID + 1 > (InventoryExpandData_MaxCount - 1))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Applies the same rule as the inventory check, against the dress room row count.
	/// </summary>
	public bool IsNextDressRoomExpandData(int CurrentExpandID)
	{
		if (CurrentExpandID + 1 > (DressRoomExpandData_MaxCount - 1))
		{
			return false;
		}

		return true;
	}



	/// <summary>
	/// Both expand tables must be non-empty, because the last row is read without a check.
	/// </summary>
	private void SetInventoryExtendData()
	{
		// 최대 확장 수
		List<DBC_InventoryExpandData> InventoryExpandDataList = DBC_InventoryExpandData.GetAll();
		InventoryExpandData_MaxCount = InventoryExpandDataList.Count;
		InventorySlotMaxCount = InventoryExpandDataList[InventoryExpandDataList.Count - 1].MaxCnt;

		List<DBC_DressroomExpandData> DressRoomExpandDataList = DBC_DressroomExpandData.GetAll();
		DressRoomExpandData_MaxCount = DressRoomExpandDataList.Count;
		DressRoomSlotMaxCount = DressRoomExpandDataList[DressRoomExpandDataList.Count - 1].MaxCnt;
	}

	#endregion


	#region 필드 데이터 처리 관련

	private List<DBC_FieldList> m_DefaultFieldList = new List<DBC_FieldList>();
	public List<DBC_FieldList> DefaultFields
	{
		get { return m_DefaultFieldList; }
	}
		
	private Dictionary<int /* fieldID */, Dictionary<int /* zoneID */, DBC_ZoneList>> mFieldIDToZones = new Dictionary<int, Dictionary<int, DBC_ZoneList>>();
	/// <summary>
	/// Collects fields whose BuyPriceType is DEFAULT, then groups every zone by its FieldId. A
	/// repeated zone id within one field is logged and the first zone kept; the same zone id under
	/// different fields is allowed.
	/// </summary>
	private void InitFieldData()
	{
		DefaultFields.Clear();
		mFieldIDToZones.Clear();

		List<DBC_FieldList> FieldList = DBC_FieldList.GetAll();

		foreach (DBC_FieldList FieldData in FieldList)
		{
			if (FieldData.BuyPriceType == Ref_PriceType.DEFAULT)
			{
				DefaultFields.Add(FieldData);
			}
		}

		List<DBC_ZoneList> AllZones = DBC_ZoneList.GetAll();
		foreach (DBC_ZoneList zone in AllZones)
		{
			Dictionary<int /* zoneID */, DBC_ZoneList> zones = null;
			if (!mFieldIDToZones.TryGetValue(zone.FieldId, out zones))
			{
				zones = new Dictionary<int, DBC_ZoneList>();
				mFieldIDToZones.Add(zone.FieldId, zones);
			}

			if (!zones.ContainsKey(zone.ZoneId))
			{
				zones[zone.ZoneId] = zone;
			}
			else
			{
				RsNetFunction.LogError(string.Format("RsNetGameData.InitFieldData error! duplication zoneID! zoneID = {0}, fieldID = {1}", zone.ZoneId, zone.FieldId));
			}
		}
	}
	
	/// <summary>
	/// Returns null for a field with no zones.
	/// </summary>
	public Dictionary<int /* zoneID */, DBC_ZoneList> GetZoneList(int fieldID)
	{
		Dictionary<int /* zoneID */, DBC_ZoneList> zones = null;
		mFieldIDToZones.TryGetValue(fieldID, out zones);
		return zones;
	}

	#endregion
	#endregion

	#region 농장 데이터 처리 관련
	private Dictionary<int /* itemID */ , List<DBC_FarmData>> ItemID_To_FarmData = new Dictionary<int, List<DBC_FarmData>>();
	private Dictionary<Type_GatherFarmType, List<DBC_FarmData>> GatherFarmType_To_FarmData = new Dictionary<Type_GatherFarmType, List<DBC_FarmData>>();
	
	/// <summary>
	/// Indexes shown farm rows by item id, and collect-type rows also by gather farm type. It then
	/// checks each shown producing placed item against its farm rows. The checks only log, and
	/// nothing is removed.
	/// </summary>
	private void InitFarmData()
	{
		ItemID_To_FarmData.Clear();
		GatherFarmType_To_FarmData.Clear();

		List<DBC_FarmData> dbcAllFarmData = DBC_FarmData.GetAll();
		foreach (DBC_FarmData dbcFarmData in dbcAllFarmData)
		{
			if (dbcFarmData.IsShow == false)
				continue;

			List<DBC_FarmData> farmList = null;
			if( ItemID_To_FarmData.TryGetValue(dbcFarmData.ItemId, out farmList)== false)
			{
				farmList = new List<DBC_FarmData>();
				ItemID_To_FarmData.Add(dbcFarmData.ItemId, farmList);
			}
			farmList.Add(dbcFarmData);

			if( dbcFarmData.FarmType == Type_FarmType.COLLECTTYPE)
			{
				farmList = null;
				if (GatherFarmType_To_FarmData.TryGetValue(dbcFarmData.GatherFarmType, out farmList) == false)
				{
					farmList = new List<DBC_FarmData>();
					GatherFarmType_To_FarmData.Add(dbcFarmData.GatherFarmType, farmList);
				}
				farmList.Add(dbcFarmData);		
			}
		}

		// 정렬
		foreach (KeyValuePair<int, List<DBC_FarmData>> itemIdToFarms in ItemID_To_FarmData)
		{
			// Only the per-item lists are sorted, by SortIndex then FarmId. The gather-type lists
			// keep table order.
			List<DBC_FarmData> farmList = itemIdToFarms.Value;
			farmList.Sort(
				(DBC_FarmData left, DBC_FarmData right) =>
				{
					if (left.SortIndex != right.SortIndex)
					{
						return left.SortIndex.CompareTo(right.SortIndex);
					}
					return left.FarmId.CompareTo(right.FarmId);
				});
		}


		List<DBC_ItemData> dbcAllItemData = DBC_ItemData.GetAll();
		foreach (DBC_ItemData dbcItemData in dbcAllItemData)
		{
			if (dbcItemData.IsShow == false)
				continue;

			if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM &&
				dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
			{
				// Reads the item index built above, so this pass must run after it.
				List<DBC_FarmData> farmList = GetFarmDatasByItemID(dbcItemData.ItemId);
				if( farmList == null || farmList.Count <= 0)
				{
					RsNetFunction.LogError("RsNetGameData.InitFarmData Error !! [ ItemID = {0}, FarmData is zero ]",
						dbcItemData.ItemId);
					continue;
				}

				// Only one-to-multi and collect items may own several farm rows. Any other farm
				// type must have exactly one.
				if ( dbcItemData.FarmType != Type_FarmType.ONETOMULTITYPE &&
					dbcItemData.FarmType != Type_FarmType.COLLECTTYPE &&
					farmList.Count != 1 )
				{
					RsNetFunction.LogError("RsNetGameData.InitFarmData Error !! [ ItemID = {0}, FarmType = {1}, FarmData  count is {2}. ]",
						dbcItemData.ItemId, dbcItemData.FarmType, farmList.Count);
				}

				foreach ( DBC_FarmData farmData in farmList)
				{
					if(dbcItemData.FarmType != farmData.FarmType)
					{
						RsNetFunction.LogError("RsNetGameData.InitFarmData Error !! [ FarmType miss Match !! [ ItemID = {0}, ItemData.FarmType = {1}, FarmData.FarmType = {2}. ]",
							dbcItemData.ItemId, dbcItemData.FarmType, farmData.FarmType);
					}
				}

			}
		}
	}

	public List<DBC_FarmData> GetFarmDatasByItemID(int itemID)
	{
		List<DBC_FarmData> farmDatas = null;
		ItemID_To_FarmData.TryGetValue(itemID, out farmDatas);
		return farmDatas;
	}

	public List<DBC_FarmData> GetFarmDatasByGatherFarmType(Type_GatherFarmType gatherFarmType)
	{
		List<DBC_FarmData> farmDatas = null;
		GatherFarmType_To_FarmData.TryGetValue(gatherFarmType, out farmDatas);
		return farmDatas;
	}

	#endregion

	#region 장식 데이터 처리 관련
	/// <summary>
	/// Lowest and highest bounds across all bonus rows, taken over both MinDeco and MaxDeco. With
	/// an empty bonus table they stay at int.MaxValue and int.MinValue.
	/// </summary>
	public int MinDecoPoint { get; protected set; }
	public int MaxDecoPoint { get; protected set; }

	/// <summary>
	/// Rates of the rows covering the two extremes, cached so GetDecoBonusRate can clamp without
	/// searching.
	/// </summary>
	public int MinDecoPoint_BonusRate { get; protected set; }
	public int MaxDecoPoint_BonusRate { get; protected set; }

	private List<DBC_DecoPenalty> SortedDecoPenalty = new List<DBC_DecoPenalty>();
	private List<DBC_DecoBonus> SortedDecoBonus = new List<DBC_DecoBonus>();

	

	/// <summary>
	/// Copies the tables before sorting, so the lists returned by GetAll keep their own order.
	/// </summary>
	private void InitDecoData()
	{
		SortedDecoPenalty = new List<DBC_DecoPenalty>(DBC_DecoPenalty.GetAll());
		SortedDecoBonus = new List<DBC_DecoBonus>(DBC_DecoBonus.GetAll());
		
		// 빈 타일 비율 순
		SortedDecoPenalty.Sort((DBC_DecoPenalty left, DBC_DecoPenalty right) =>
		{
			return left.EmptyTileRate.CompareTo(right.EmptyTileRate);
		});

		// 최소값 순
		SortedDecoBonus.Sort((DBC_DecoBonus left, DBC_DecoBonus right) =>
		{
			return left.MinDeco.CompareTo(right.MinDeco);
		});

		MinDecoPoint = int.MaxValue;
		MaxDecoPoint = int.MinValue;
		foreach (DBC_DecoBonus deco in SortedDecoBonus)
		{
			MinDecoPoint = UnityEngine.Mathf.Min(MinDecoPoint, deco.MinDeco, deco.MaxDeco);
			MaxDecoPoint = UnityEngine.Mathf.Max(MaxDecoPoint, deco.MinDeco, deco.MaxDeco);
		}

		MinDecoPoint_BonusRate = FindDecoBonusRate(MinDecoPoint);
		MaxDecoPoint_BonusRate = FindDecoBonusRate(MaxDecoPoint);
	}

	/// <summary>
	/// Returns the rate of the first row in MinDeco order whose closed range contains the value, or
	/// 0 when no row covers it.
	/// </summary>
	private int FindDecoBonusRate(int currentDeco)
	{
		foreach (DBC_DecoBonus deco in SortedDecoBonus)
		{
			if (deco.MinDeco <= currentDeco && currentDeco <= deco.MaxDeco)
			{
				return deco.DecoRate;
			}
		}
		return 0;
	}

	/// <summary>
	/// Converts filled tiles into a whole-number empty percentage and looks up the penalty row
	/// using that percentage as its key. Example: 40 tiles with 30 filled leave 10 empty, and 1000
	/// / 40 gives 25. Integer division rounds down, so 1 empty tile out of 3 gives 33.
	/// totalTileCount must be positive because it is the divisor.
	/// </summary>
	public int GetDecoPenaltyByTileCount(int currentTileCount, int totalTileCount, DecoInfo decoInfo)
	{
		// Clamping to the total keeps the empty count from going negative when more tiles are
		// reported than exist.
		currentTileCount = Math.Min(currentTileCount, totalTileCount);
		int emptyTileCount = totalTileCount - currentTileCount;
		int emptyTileRatio = 100 * emptyTileCount / totalTileCount;


		// A negative filled count gives a ratio above 100, for example -5 of 40 gives 112, which
		// this clamp caps at 100.
		if (emptyTileRatio < 0) { emptyTileRatio = 0; }
		if (emptyTileRatio > 100) { emptyTileRatio = 100; }

		DBC_DecoPenalty penalty = DBC_DecoPenalty.GetData(emptyTileRatio, true);

		if (penalty != null)
		{
			return penalty.DecoPenaltyVaule;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Values at or beyond the extremes use the cached edge rates. Inside the range, the first
	/// covering row wins, and a value in a gap between rows returns 0. Example: rows 0-99 and
	/// 200-299 give 0 for 150.
	/// </summary>
	public int GetDecoBonusRate(int currentDeco)
	{
		if (currentDeco <= MinDecoPoint)
		{
			return MinDecoPoint_BonusRate;
		}
		else if (currentDeco >= MaxDecoPoint)
		{
			return MaxDecoPoint_BonusRate;
		}
		else
		{
			foreach (DBC_DecoBonus deco in SortedDecoBonus)
			{
				if (deco.MinDeco <= currentDeco && currentDeco <= deco.MaxDeco)
				{
					return deco.DecoRate;
				}
			}
		}

		return 0;
	}

	#endregion

	#region GF 테이블 데이터 처리 관련

	private SortedDictionary<int, int> GFTable = new SortedDictionary<int, int>();
	/// <summary>
	/// Maps GF level to its exp. A repeated GFLv makes Add throw.
	/// </summary>
	private void InitGFTable()
	{
		GFTable.Clear();
		List<DBC_GFTable> GFList = DBC_GFTable.GetAll();
		for (int i = 0; i < GFList.Count; i++)
		{
			GFTable.Add(GFList[i].GFLv, GFList[i].GFExp);
		}
    }

	public SortedDictionary<int, int> GetGFTableDic()
	{
		return GFTable;
	}

	/// <summary>
	/// Returns a new list of levels in ascending order, so changing it does not touch the table.
	/// </summary>
	public List<int> GetGFTableLevelList()
	{
		return new List<int>(GFTable.Keys);
	}
    #endregion

    #region 유저레벨 테이블 데이터 처리 관련

	private List<DBC_LevelTable> mSortedLevelTable;

	public int MaxUserLevel { get; set; }
	public int MaxUserExp { get; set; }
	
    /// <summary>
    /// Runs once per instance, because the null check makes later calls, including every
    /// SortedLevelTable read, return at once. The list from GetAll is sorted in place by UserLevel,
    /// and its last row supplies MaxUserLevel and MaxUserExp, so an empty table throws here.
    /// </summary>
    private void InitLevelTable()
    {
		if (mSortedLevelTable == null)
		{
			mSortedLevelTable = DBC_LevelTable.GetAll();
			mSortedLevelTable.Sort((DBC_LevelTable left, DBC_LevelTable right) =>
			{
				return left.UserLevel.CompareTo(right.UserLevel);
			});

			MaxUserLevel = mSortedLevelTable[mSortedLevelTable.Count - 1].UserLevel;
			MaxUserExp = mSortedLevelTable[mSortedLevelTable.Count - 1].UserExp;
		}
    }

	public List<DBC_LevelTable> SortedLevelTable
	{
		get
		{
			InitLevelTable();

			return mSortedLevelTable;
		}
	}

	/// <summary>
	/// resultExp is the new total clamped to 0..MaxUserExp, while the level search uses the
	/// unclamped total. prevLevel ends as the highest level the old exp reached and resultLevel as
	/// the highest the total reaches. Each level passed beyond prevLevel adds its RewCashValue to
	/// levelUpInfo. The table is read through the shared Get instance.
	/// </summary>
	public void GetUserLevelInfoByExp(
		int prevExp, int addExp, ref int resultLevel, ref int resultExp, ResLevelUpInfo levelUpInfo = null)
	{
		int prevLevel = 0;
		int maxExp = prevExp + addExp;
		resultExp = Math.Min(MaxUserExp, Math.Max(0, maxExp));
		
		resultLevel = 0;

		// Example with levels 1, 2 and 3 at 0, 100 and 250 exp: prevExp 50 plus addExp 250 gives
		// 300. Row 1 sets both levels to 1, and rows 2 and 3 raise resultLevel past 1, adding both
		// rewards for a result of level 3. Rewards add to whatever the caller's object already
		// holds.
		foreach (DBC_LevelTable level in Get.SortedLevelTable)
		{
			if (prevExp >= level.UserExp)
			{
				prevLevel = level.UserLevel;
			}

			if (maxExp >= level.UserExp)
			{
				resultLevel = level.UserLevel;

				// 최대 레벨이 나올때까지 계속 리워드를 늘린다
				if (prevLevel != 0 && prevLevel < resultLevel && levelUpInfo != null)
				{
					levelUpInfo.LevelUpRewardValue += level.RewCashValue;
				}
			}
		}

		// Level and IsLevelUp are set only on a real rise. A prevExp below every row leaves
		// prevLevel 0, which skips both this step and the rewards.
		if (prevLevel != 0 && prevLevel < resultLevel && levelUpInfo != null)
		{
			levelUpInfo.Level = resultLevel;
			levelUpInfo.IsLevelUp = true;
		}
	}

	/// <summary>
	/// Clamps the level to 0..MaxUserLevel and returns that row's UserExp. The clamped level must
	/// exist as a row, because the result is used without a null check.
	/// </summary>
	public void GetUserLevelInfoByLevel(int level, ref int resultLevel, ref int resultExp)
	{
		resultLevel = Math.Min(MaxUserLevel, Math.Max(0, level));
		DBC_LevelTable dbc_level = DBC_LevelTable.GetData(resultLevel, true);
		resultExp = dbc_level.UserExp;
	}
	#endregion

	#region 주인공 말풍선 데이터 처리 관련

	private Dictionary<Type_FriendScriptType, List<DBC_FriendScript>> FriendScriptDic = new Dictionary<Type_FriendScriptType, List<DBC_FriendScript>>();
	/// <summary>
	/// Groups scripts by FsType. Nothing is cleared first, so each extra call appends every script
	/// again.
	/// </summary>
	public void InitFriendScriptData ()
	{
		List<DBC_FriendScript> scriptList = DBC_FriendScript.GetAll();
		foreach(DBC_FriendScript script in scriptList)
		{
			List<DBC_FriendScript> scriptItemList = null;
			if( !FriendScriptDic.TryGetValue( script.FsType , out scriptItemList ) )
			{
				scriptItemList = new List<DBC_FriendScript>();
				FriendScriptDic[script.FsType] = scriptItemList;
			}
			scriptItemList.Add(script);
		}
	}

	/// <summary>
	/// A list exists only once a script has been added, so the chosen list is never empty. Returns
	/// null for a type with no scripts.
	/// </summary>
	public DBC_FriendScript GetRandomFriendScript( Type_FriendScriptType scriptType )
	{
		List<DBC_FriendScript> scriptItemList = null;
		if ( FriendScriptDic.TryGetValue(scriptType, out scriptItemList) )
		{
			return scriptItemList[ RsNetRandom.CreateRandomNumber( 0, scriptItemList.Count) ];
		}
		return null;
	}

	#endregion
}
