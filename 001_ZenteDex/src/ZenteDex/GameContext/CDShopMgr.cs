/*
 * Keeps the client-side state of an NPC shop: which goods are offered, when the list refreshes,
 * and which NPC and line are shown. CDShopNpc is a lazily created singleton holding bindable
 * strings, a goods dictionary and a next-refresh time. Setting that time arms a timer that
 * requests a new goods list. Goods are built either from a local DB record or from server items,
 * where each item's restock countdown is its last buy time plus the goods' StockTime, measured
 * against server time. ShopNpcLocalInfo keeps per-user maps of buy times, newly restocked goods
 * and a refresh flag; IsNewShopNpc reads them and can rebuild the singleton's goods. CDShopSetBuy
 * is a separate singleton holding the name and description of a purchased set.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	/// <summary>
	/// Singleton state for the NPC shop window; the string properties are EZData bindable
	/// properties, so setting NpcName, NpcScript or the ForceUpdateGoods values updates whatever is
	/// bound to them.
	/// </summary>
	public class CDShopNpc : EZData.Context
	{
		/// <summary>
		/// Set by SetShopNpcObject, either from the daily-reset argument or from the local per-user
		/// record.
		/// </summary>
		public bool IsNewGoodsStocked;
		public DBC_NpcData NpcData;
		public DBC_ShopScriptData ShopScriptData;
		readonly EZData.Property<string> _privateNpcNameProperty = new EZData.Property<string>();
		readonly EZData.Property<string> _privateNpcScriptProperty = new EZData.Property<string>();

		readonly EZData.Property<string> _privateForceUpdateGoodsIconProperty = new EZData.Property<string>();
		readonly EZData.Property<string> _privateForceUpdateGoodsValueProperty = new EZData.Property<string>();
		/// <summary>
		/// SetForceUpdateGoodsInfo resets this to HEART on every call, so any other value assigned
		/// here does not survive that call.
		/// </summary>
		public Ref_PriceType ForceUpdateGoodsPriceType = Ref_PriceType.HEART;

		/// <summary>
		/// Null until SetShopNpcGoods runs; CheckIsUpdateNow treats null as due for refresh, and
		/// most lookups below iterate it without a null check. From the server path the key is the
		/// entry's ShopGoodsID; from the DB path it is the DB list's key.
		/// </summary>
		private Dictionary<int, CDShopNpcItem> ShopNpcGoods;

		/// <summary>
		/// Armed only through the UpdateTime setter, with _GetShopNpc_GoodsList as the callback.
		/// </summary>
		public CDUpdateTimer UpdateTimer = new CDUpdateTimer();
		private DateTime m_UpdateTime = new DateTime();

		private List<ZenteDex.GameData.DBC_ShopInfo> m_ShopInfoDataList = null;
		private List<ZenteDex.GameData.DBC_ShopScriptData> m_ShopScriptDataList = null;
		
		public CDShopNpc() { }

		private static CDShopNpc m_instance = null;

		public static CDShopNpc Get
		{
			get
			{
				// Created on first access and reused afterwards; the public constructor can still
				// create instances that are separate from this one.
				if (m_instance is null)
				{
					m_instance = new CDShopNpc();
				}
				return m_instance;
			}
		}

		public EZData.Property<string> NpcNameProperty { get { return _privateNpcNameProperty; } }

		public string NpcName
		{
			get { return NpcNameProperty.GetValue(); }
			set { NpcNameProperty.SetValue(value); }
		}

		public EZData.Property<string> NpcScriptProperty { get { return _privateNpcScriptProperty; } }

		public string NpcScript
		{
			get { return NpcScriptProperty.GetValue(); }
			set { NpcScriptProperty.SetValue(value); }
		}

		public EZData.Property<string> ForceUpdateGoodsIconProperty { get { return _privateForceUpdateGoodsIconProperty; } }

		public string ForceUpdateGoodsIcon
		{
			get { return ForceUpdateGoodsIconProperty.GetValue(); }
			set { ForceUpdateGoodsIconProperty.SetValue(value); }
		}

		public EZData.Property<string> ForceUpdateGoodsValueProperty { get { return _privateForceUpdateGoodsValueProperty; } }

		public string ForceUpdateGoodsValue
		{
			get { return ForceUpdateGoodsValueProperty.GetValue(); }
			set { ForceUpdateGoodsValueProperty.SetValue(value); }
		}

		public void SetForceUpdateGoodsInfo()
		{
			// The price type is reset to HEART before the lookup. If that price type has no table
			// row, the error is logged, the icon keeps its previous value, and the price text is
			// still set from the server constant.
			ForceUpdateGoodsPriceType = Ref_PriceType.HEART;
			DBC_PriceType priceType = DBC_PriceType.GetData((int)ForceUpdateGoodsPriceType);
			
			if (priceType is null)
			{
				RsDebug.LogError("SetForceUpdateGoodsInfo DBC_PriceType.GetData({0}) is Null!", ForceUpdateGoodsPriceType);
			}
			else
			{
				ForceUpdateGoodsIcon = priceType.SmallIcon;
			}
			ForceUpdateGoodsValue = RsServerConstants.Get.SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE.ToString();
		}

		private List<ZenteDex.GameData.DBC_ShopInfo> ShopInfoDataList
		{
			get
			{
				// Loaded from the table on first use and cached for the object's lifetime.
				if (m_ShopInfoDataList is null)
				{
					m_ShopInfoDataList = ZenteDex.GameData.DBC_ShopInfo.GetAll();
				}
				return m_ShopInfoDataList;
			}
		}

		private List<ZenteDex.GameData.DBC_ShopScriptData> ShopScriptDataList
		{
			get
			{
				if (m_ShopScriptDataList is null)
				{
					// Filled once with only the rows whose IsShow is true, so hidden scripts never
					// reach SetShopNpc's candidate list.
					m_ShopScriptDataList = new List<DBC_ShopScriptData>();
					var allShopScriptList = ZenteDex.GameData.DBC_ShopScriptData.GetAll();
					foreach (var item in allShopScriptList)
					{
						if (item.IsShow == true)
						{
							m_ShopScriptDataList.Add(item);
						}
					}
				}
				return m_ShopScriptDataList;
			}
		}

		public DateTime UpdateTime
		{
			get { return m_UpdateTime; }
			set
			{
				// The timer is re-armed only when the value actually changes; assigning the same
				// time again does not restart it.
				if (m_UpdateTime != value)
				{
					m_UpdateTime = value;
					if (UpdateTimer != null)
					{
						UpdateTimer.SetUpdateTimer(m_UpdateTime, _GetShopNpc_GoodsList);
					}
				}
			}
		}

		private void _GetShopNpc_GoodsList()
		{
			// When the refresh timer fires while the shop window is hidden, a refresh is recorded
			// for the current user and the new-goods badge is raised. The goods-list request is
			// sent whether or not the window is shown.
			if (RsUIMode.WindowShopNpc.IsShowState == false)
			{
				RsGlobalLocalDBMgr.Get.ShopNpcLocal.AddNewRefresh();
				RsUIMode.WindowShopNpc.SetNewGoodsStocked(true);
			}
			RsTask.Get.Request(RsRequest._GetShopNpc_GoodsList(false, false), 100, 0);
		}
		
		#region 데이터 세팅
		public void SetByDB(RsDBShopNpc dbShopNpc)
		{
			// A DB record without a goods list updates only the refresh time and keeps the goods
			// already loaded.
			if (dbShopNpc.GetShopNpcGoodsList() is null)
			{
				UpdateTime = dbShopNpc.UpdateTime;
			}
			else
			{
				SetShopNpcGoods(dbShopNpc);
			}
		}

		public void SetShopNpcGoods(RsDBShopNpc dbShopNpc)
		{
			// The goods dictionary is replaced, not merged. The record's goods list must be
			// non-null here, which SetByDB checks before calling.
			UpdateTime = dbShopNpc.UpdateTime;

			ShopNpcGoods = new Dictionary<int, CDShopNpcItem>();

			foreach (KeyValuePair<int, RsDBShopNpcItem> value in dbShopNpc.GetShopNpcGoodsList())
			{
				CDShopNpcItem item = new CDShopNpcItem(value.Value.ShopGoodsID, value.Value.ShopNpcItemState, value.Value.StockEndTime);
				ShopNpcGoods.Add(value.Key, item);
			}
		}

		public void SetShopNpcGoods(List<UserNpcShopItem> userNpcShopItemList, DateTime serverTime)
		{
			// Does not touch UpdateTime, unlike the DB overload, so the caller handles the refresh
			// schedule.
			ShopNpcGoods = new Dictionary<int, CDShopNpcItem>();

			List<CDShopNpcItem> AppointedGoodsList = new List<CDShopNpcItem>();
			List<CDShopNpcItem> RandomGoodsList = new List<CDShopNpcItem>();

			foreach (var userNpcShopItem in userNpcShopItemList)
			{
				CDShopNpcItem shopNpcItem = new CDShopNpcItem(userNpcShopItem, serverTime);
				// The appointed flag depends on the current UTC weekday, so the same goods can
				// fall in a different group on another day.
				if (shopNpcItem.IsAppointedGoods)
				{
					AppointedGoodsList.Add(shopNpcItem);
				}
				else
				{
					RandomGoodsList.Add(shopNpcItem);
				}
			}

			// 아이템 정렬 순서를 기준으로 정렬해서 넣는다
			AppointedGoodsList.Sort((CDShopNpcItem left, CDShopNpcItem right) =>
			{
				// Items without item data report SortIndex 0. List.Sort is not stable, so items
				// with equal SortIndex may come out in any order.
				return left.SortIndex.CompareTo(right.SortIndex);
			});

			RandomGoodsList.Sort((CDShopNpcItem left, CDShopNpcItem right) =>
			{
				return left.SortIndex.CompareTo(right.SortIndex);
			});

			foreach (var appointedGoodsItem in AppointedGoodsList)
			{
				// Appointed goods are added first, so if a random entry has the same ShopGoodsID,
				// the appointed one is kept and later duplicates are dropped.
				if (!ShopNpcGoods.ContainsKey(appointedGoodsItem.ShopGoodsID))
				{
					ShopNpcGoods.Add(appointedGoodsItem.ShopGoodsID, appointedGoodsItem);
				}
			}

			foreach (var randomGoodsItem in RandomGoodsList)
			{
				if (!ShopNpcGoods.ContainsKey(randomGoodsItem.ShopGoodsID))
				{
					ShopNpcGoods.Add(randomGoodsItem.ShopGoodsID, randomGoodsItem);
				}
			}
		}

		// 상점 NPC 객체 필드 값 세팅
		public void SetShopNpcObject(bool dailyReset)
		{
			//일일 갱신 시늉은 과한건 알지만. 계획서에 있는걸 어떡합니까?
			//어쨌든 기획자님들이 최초의 진리이십니다.
			if (RsTimeSystem.UtcNow.Hour < RsServerConstants.Get.DAILY_RESET_TIME)
			{
				// Next refresh is today at the reset hour if that hour has not yet come in UTC,
				// otherwise tomorrow. With a reset hour of 5, 03:10 gives today 05:00 and 07:00
				// gives tomorrow 05:00.
				UpdateTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
			}
			else
			{
				DateTime TomorrowTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
				TomorrowTime = TomorrowTime.AddDays(1d);
				UpdateTime = TomorrowTime;
			}
			RsDebug.Log(eRsDebug.ByKyle, string.Format("ShopNpc Next UpdateTime : {0}", UpdateTime));

			//일일 갱신 시늉은 과한건 알지만. 계획서에 있는걸 어떡합니까?
			//어쨌든 기획자님들이 최초의 진리이십니다.
			IsNewGoodsStocked = dailyReset;
			RsDebug.Log(eRsDebug.ByKyle, string.Format("ShopNpc IsNewGoodsStocked : {0}", IsNewGoodsStocked));

			// Without a daily reset, the new-goods flag comes from the local record. IsNewShopNpc
			// may also rebuild ShopNpcGoods from stored buy times.
			if (IsNewGoodsStocked == false)
			{
				IsNewGoodsStocked = RsGlobalLocalDBMgr.Get.ShopNpcLocal.IsNewShopNpc();
			}
			else
			{
				// On a daily reset, all of the user's local data is dropped, buy times included,
				// and a refresh is recorded so IsNewShopNpc reports true until it is cleared.
				RsGlobalLocalDBMgr.Get.ShopNpcLocal.ClearShopNpcLocal(true);
				RsGlobalLocalDBMgr.Get.ShopNpcLocal.AddNewRefresh();
			}
		}

		// 상품의 재고 보충 시간을 넘어선 상태로 설정
		public bool SetGoodsPassStockTime(int ShopGoodsId)
		{
			// Only an entry still in WaitStock is changed, and only the first match. False means
			// no such entry, including one already available. ShopNpcGoods must be loaded.
			foreach (KeyValuePair<int, CDShopNpcItem> item in ShopNpcGoods)
			{
				if (ShopGoodsId == item.Value.ShopGoodsID &&
					item.Value.ShopNpcItemState == eShopNpcItemState.WaitStock)
				{
					item.Value.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
					return true;
				}
			}
			return false;
		}

		// 상품의 재고 보충 시간을 넘어선 상태로 설정 ( 종료 시간 변경에 사용 )
		public bool SetGoodsPassStockTime(int ShopGoodsId, DateTime endTime)
		{
			foreach (KeyValuePair<int, CDShopNpcItem> item in ShopNpcGoods)
			{
				if (ShopGoodsId == item.Value.ShopGoodsID &&
					item.Value.ShopNpcItemState == eShopNpcItemState.WaitStock)
				{
					item.Value.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
					// The end time is overwritten, but the item's running timer is not
					// re-initialised here.
					item.Value.StockEndTime = endTime;
					return true;
				}
			}

			return false;
		}

		public DBC_ShopGoods IsContainItem(int ItemId)
		{
			// Returns the goods row of the first entry whose item id matches, or null when nothing
			// matches or no goods are loaded. Entries with no goods data report item id 0 and so
			// match an ItemId of 0.
			if (ShopNpcGoods != null)
			{
				foreach (var item in ShopNpcGoods)
				{
					if (ItemId == item.Value.Item_ID)
					{
						return item.Value.GetShopGoodsData();
					}
				}
			}
			return null;
		}
		
		public bool CheckIsUpdateNow()
		{
			// True when goods were never loaded or the scheduled refresh time has already passed
			// in UTC.
			if (ShopNpcGoods == null || UpdateTime <= RsTimeSystem.UtcNow)
			{
				return true;
			}
			return false;
		}

		public Dictionary<int, CDShopNpcItem> GetShopNpcGoods()
		{
			// Hands out the live dictionary, so callers that modify it change this object's state.
			return ShopNpcGoods;
		}

		//Npc 상점 정보를 설정
		public void SetShopNpc()
		{
			// Takes the tab of the first NPCSHOP row; 0 is treated as not found.
			int tabID = 0;
			foreach (ZenteDex.GameData.DBC_ShopInfo item in ShopInfoDataList)
			{
				if (item.ShopType == Type_ShopType.NPCSHOP)
				{
					tabID = item.TabID;
					break;
				}
			}
			if (tabID == 0)
			{
				RsDebug.LogError("CDShopNpc.SetShopNpc() Type_ShopType.NPCSHOP TabID is Empty");
				return;
			}
			List<ZenteDex.GameData.DBC_ShopScriptData> AvailableShopScriptDataList = new List<DBC_ShopScriptData>();
			foreach (var item in ShopScriptDataList)
			{
				bool IsAvailable = false;
				// A script is a candidate only on that tab and when RsNetFunction.IsRangeNpcGF
				// accepts its NPC and level bounds. An ItemId of 0 means no goods requirement;
				// otherwise the item must be among the loaded goods, so ShopNpcGoods must be set.
				if (item.TabID == tabID &&
					RsNetFunction.IsRangeNpcGF(item.NpcId, item.NpcGFMinLv, item.NpcGFMaxLv) == true)
				{
					//ItemID가 존재하면 상점 상품에 포함된 아이템인지 확인
					if (item.ItemId == 0)
					{
						IsAvailable = true;
					}
					else
					{
						IsAvailable = IsContainItemId(item.ItemId);
					}
				}
				if (IsAvailable == true)
				{
					AvailableShopScriptDataList.Add(item);
				}
			}
			if (AvailableShopScriptDataList.Count == 0)
			{
				RsDebug.LogError("CDShopNpc.SetShopNpc() Available DBC_ShopScriptData is Empty");
				return;
			}
			// One candidate is picked at random and is used only if the index is below Count.
			int RandomIndex = RsNetRandom.CreateRandomNumber(0, AvailableShopScriptDataList.Count);
			if (AvailableShopScriptDataList.Count > RandomIndex)
			{
				ShopScriptData = AvailableShopScriptDataList[RandomIndex];
				NpcScript = ShopScriptData.NpcScript;
				ZenteDex.GameData.DBC_NpcData npcData = DBC_NpcData.GetData(ShopScriptData.NpcId);
				// If the NPC row is missing, NpcScript and ShopScriptData are already updated, but
				// NpcData and NpcName keep their previous values.
				if (npcData is null)
				{
					RsDebug.LogError("CDShopNpc.SetShopNpc()DBC_NpcData.GetData({0}) is Null!", ShopScriptData.NpcId);
					return;
				}
				NpcData = npcData;
				NpcName = npcData.NpcName;
			}
		}

		private bool IsContainItemId(int ItemId)
		{
			// Unlike IsContainItem, this has no null guard on ShopNpcGoods.
			foreach (var item in ShopNpcGoods)
			{
				if (ItemId == item.Value.Item_ID)
				{
					return true;
				}
			}
			return false;
		}

		public bool ChangeShopGoodsbyBuying(int OrignShopGoodsId, RsDBShopNpcItem ChangeShopGoodsItem)
		{
			int containKey = -1;
			// The loop does not stop at the first match, so if several entries share the id, the
			// last one found is replaced.
			foreach (var item in ShopNpcGoods)
			{
				if (OrignShopGoodsId == item.Value.ShopGoodsID)
				{
					containKey = item.Key;
				}
			}
			if (containKey == -1)
			{
				RsDebug.LogError("CDShopNpc.ChangeShopGoodsbyBuying() CDShopNpcItem Not Found! ShopGoodsId = {0}", OrignShopGoodsId);
				return false;
			}
			// The new goods are stored under the old key, so afterwards the key can differ from
			// the entry's ShopGoodsID.
			ShopNpcGoods[containKey] = new CDShopNpcItem(ChangeShopGoodsItem.ShopGoodsID, ChangeShopGoodsItem.ShopNpcItemState, ChangeShopGoodsItem.StockEndTime);
			return false;
		}

		public bool ChangeShopGoodsbyBuying(int OrignShopGoodsId, UserNpcShopItem npcShopItem, DateTime serverTime)
		{
			int containKey = -1;
			foreach (var item in ShopNpcGoods)
			{
				if (OrignShopGoodsId == item.Value.ShopGoodsID)
				{
					containKey = item.Key;
				}
			}
			if (containKey == -1)
			{
				RsDebug.LogError("CDShopNpc.ChangeShopGoodsbyBuying() CDShopNpcItem Not Found! ShopGoodsId = {0}", OrignShopGoodsId);
				return false;
			}
			// Builds the replacement from server data, so its restock countdown is derived from
			// its buy time against serverTime.
			ShopNpcGoods[containKey] = new CDShopNpcItem(npcShopItem, serverTime);
			return false;
		}

		#endregion
	}

	/// <summary>
	/// One shop goods slot with a restock countdown kept by the CDTimer base. ShopNpcItemState is
	/// WaitStock while counting down and AvailablePurchase once the countdown is over.
	/// </summary>
	public class CDShopNpcItem : CDTimer
	{
		public eShopNpcItemState ShopNpcItemState;
		public DateTime StockEndTime = new DateTime();

		private SafeInt m_ShopGoodsID = new SafeInt();
		private _IsStockEndTime IsStockEndTimeFunc;
		protected bool m_dbcInit = false;
		protected DBC_ShopGoods m_dbcShopGoodsData = null;

		public delegate void _IsStockEndTime();

		/// <summary>
		/// Full restock duration in seconds, used as the divisor for progress. It stays -1 unless a
		/// WaitStock init sets it.
		/// </summary>
		private float StockGapValue = -1f;
		
		public CDShopNpcItem() 
		{
			Init(0, eShopNpcItemState.None, new DateTime());
		}

		public CDShopNpcItem(int shopGoodsId, eShopNpcItemState shopNpcItemState, DateTime StockEndTime = new DateTime()) 
		{
			Init(shopGoodsId, shopNpcItemState, StockEndTime);
		}

		public CDShopNpcItem(UserNpcShopItem userNpcShopItem, DateTime serverTime) 
		{
			DBC_ShopGoods shopGoods = DBC_ShopGoods.GetData(userNpcShopItem.shopId);
			if (shopGoods is not null)
			{
				DateTime buyTime = RsUtil.UnixTimeStampToDateTime(userNpcShopItem.prevBuyTime);
				// Restock end is the last buy time plus StockTime seconds, and the remainder is
				// measured from serverTime. A buy at 12:00:00 with StockTime 3600 and server time
				// 12:30:00 leaves 1800 s, so the item is WaitStock. A result of zero or less makes
				// it available.
				buyTime += new System.TimeSpan(0, 0, shopGoods.StockTime);
				TimeSpan dueDateRemaining = buyTime - serverTime;
				Init(userNpcShopItem.shopId, dueDateRemaining.TotalSeconds);
			}
			else
			{
				// Without a goods row Init is skipped, so the item keeps its field defaults and no
				// timer is started.
				RsDebug.LogError(eRsDebug.GameData, "CDShopNpcItem is null. shopId = {0}", userNpcShopItem.shopId);
			}
		}

		public int Item_ID
		{
			get
			{
				DBC_ShopGoods shopGoodsData = GetShopGoodsData();
				if (shopGoodsData is not null)
				{
					// Returns 0 when the goods row is missing.
					return shopGoodsData.ItemId;
				}
				return 0;
			}
		}

		/// <summary>
		/// 상점 아이템ID
		/// </summary>
		public int ShopGoodsID
		{
			get { return m_ShopGoodsID.Get(); }
			set { m_ShopGoodsID.Set(value); }
		}
		
		public float StockEndTimeProgressValue
		{
			get
			{
				// Fraction of the restock already elapsed. With a gap of 3600 and 900 s left, this
				// is 1 - 900/3600 = 0.75. It is only meaningful after a WaitStock init has set
				// StockGapValue.
				return 1f - (RemainSeconds / StockGapValue);
			}
		}

		public DBC_ShopGoods GetShopGoodsData()
		{
			// The lookup runs once, and a null result is cached too. Changing ShopGoodsID
			// afterwards does not refresh the cached row.
			if (m_dbcInit == false)
			{
				m_dbcShopGoodsData = DBC_ShopGoods.GetData(ShopGoodsID);
				m_dbcInit = true;
			}
			return m_dbcShopGoodsData;
		}

		public bool IsAppointedGoods
		{
			get
			{
				DBC_ShopGoods shopGoods = GetShopGoodsData();
				if (shopGoods is not null)
				{
					// DayOfWeek counts from Sunday as 0 to Saturday as 6, so IsAppointedArray
					// needs seven entries. The answer changes when the UTC day changes.
					return shopGoods.IsAppointedArray[(int)RsTimeSystem.UtcNow.DayOfWeek];
				}
				return false;
			}
		}

		public int SortIndex
		{
			get
			{
				DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID);
				if (itemData is not null)
				{
					return itemData.SortIndex;
				}
				return 0;
			}
		}

		public override void UpdateTimer()
		{
			base.UpdateTimer();
			// Fires when RemainSeconds equals 0 and a callback is set. FuncStockEndTime then
			// clears the callback, so it runs only once per registration.
			if (RemainSeconds == 0.0f && IsStockEndTimeFunc is not null)
			{
				IsStockEndTimeFunc();
				FuncStockEndTime();
			}
		}
		#region Init
		protected void Init(int shopGoodsId, eShopNpcItemState shopNpcItemState, DateTime StockEndTime)
		{
			this.ShopGoodsID = shopGoodsId;
			ShopNpcItemState = shopNpcItemState;
			this.StockEndTime = StockEndTime;
			// Only WaitStock starts a countdown, rounded up to whole seconds from StockEndTime.
			// The goods row must exist here, because StockTime is read from it without a null
			// check.
			if (ShopNpcItemState == eShopNpcItemState.WaitStock)
			{
				InitTimer((float)Math.Ceiling((StockEndTime - RsTimeSystem.UtcNow).TotalSeconds));
				DateTime beforeStockTime = StockEndTime + new TimeSpan(0, 0, -1 * GetShopGoodsData().StockTime);
				// Subtracting StockTime from the end and taking the difference gives StockTime
				// seconds again, so the progress divisor equals the configured restock time.
				StockGapValue = (float)Math.Ceiling((StockEndTime - beforeStockTime).TotalSeconds);
			}
			IsLineAlignment = true;
		}

		protected void Init(int shopGoodsId, double remainSeconds)
		{
			this.ShopGoodsID = shopGoodsId;
			// A positive remainder such as 1799.4 sets the end to now + 1800 s and starts the
			// timer at 1799.4. Zero or less makes the item available with no time left.
			if (remainSeconds > 0)
			{
				StockEndTime = (RsTimeSystem.UtcNow + new TimeSpan(0, 0, (int)Math.Ceiling(remainSeconds)));
				ShopNpcItemState = eShopNpcItemState.WaitStock;
				InitTimer(remainSeconds);
				DateTime beforeStockTime = StockEndTime + new TimeSpan(0, 0, -1 * GetShopGoodsData().StockTime);
				StockGapValue = (float)Math.Ceiling((StockEndTime - beforeStockTime).TotalSeconds);
			}
			else
			{
				RemainSeconds = 0;
				ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
			}
			IsLineAlignment = true;
		}
		#endregion

		public void SetFuncStockEndTime(_IsStockEndTime Func)
		{
			IsStockEndTimeFunc = Func;
		}
		private void FuncStockEndTime()
		{
			IsStockEndTimeFunc = null;
			// Marks the item available; if the shop window is hidden, the goods id is also
			// recorded as new for the current user and the badge is raised.
			ShopNpcItemState = eShopNpcItemState.AvailablePurchase;

			if (RsUIMode.WindowShopNpc.IsShowState == false)
			{
				RsGlobalLocalDBMgr.Get.ShopNpcLocal.AddNewShopNpc(ShopGoodsID);
				RsUIMode.WindowShopNpc.SetNewGoodsStocked(true);
			}
		}
	}

	/// <summary>
	/// Keeps local shop records per user, keyed by RsNetwork.Get.UserID at call time, so every
	/// method here acts on whichever user is current.
	/// </summary>
	public class ShopNpcLocalInfo
	{
		//UserID를 key로 노출된 npc상점에서 물건을 마지막으로 구입한 시간을 관리한다.
		//기본값은 0이 저장되며 물건을 구매할시 구매시간이 저장된다.
		public Dictionary<string, Dictionary<int, long>> PrevShopNpcGoods = new Dictionary<string, Dictionary<int, long>>();

		//UserID를 key로 npc상점에서 구입이 가능하게 되었으나 아직 확인하지 않은 npc상점을 관리한다.
		public Dictionary<string, Dictionary<int, bool>> NewShopNpcGoods = new Dictionary<string, Dictionary<int, bool>>();

		//유저별로 재고 갱신이 일어났다는 표시를 담는다.
		public Dictionary<string, bool> IsRefreshInfo = new Dictionary<string, bool>();

		public ShopNpcLocalInfo()
		{ }

		//NPC 상점을 갱신했을때 이전에 구입했던 상품들의 구입시간을 지역 DB에 덮어씌운다.
		public void SetShopNpc(List<UserNpcShopItem> userNpcShopItemList)
		{
			// Replaces the current user's buy-time map with the given list. If an id appears
			// twice, the first entry's time is kept.
			string UserID = RsNetwork.Get.UserID;
			if (PrevShopNpcGoods.ContainsKey(UserID) == false)
			{
				PrevShopNpcGoods.Add(UserID, new Dictionary<int, long>());
			}
			else
			{
				PrevShopNpcGoods[UserID].Clear();
			}

			// 현재 상품 리스트 정보를 기록
			foreach (var userNpcShopItem in userNpcShopItemList)
			{
				if (PrevShopNpcGoods[UserID].ContainsKey(userNpcShopItem.shopId) == false)
				{
					PrevShopNpcGoods[UserID].Add(userNpcShopItem.shopId, userNpcShopItem.prevBuyTime);
				}
			}
		}
		//NPC 상점에 갱신이 필요한지 검사한다.
		//상품별 갱신시간이 지났을 경우 NewShopNpcGoods에 추가한다.
		public bool IsNewShopNpc()
		{
			string UserID = RsNetwork.Get.UserID;

			// Only the flag's presence is checked, so any recorded refresh returns true before buy
			// times are examined.
			if (IsRefreshInfo.ContainsKey(UserID) == true) return true;

			if (PrevShopNpcGoods.ContainsKey(UserID))
			{
				DateTime buyTime = new DateTime();
				TimeSpan dueDateRemaining = new TimeSpan();
				List<UserNpcShopItem> userNpcShopItemList = new List<UserNpcShopItem>();

				// 상품 구입 시간을 체크하여 갱신이 필요한지 검사
				foreach (KeyValuePair<int, long> value in PrevShopNpcGoods[UserID])
				{
					UserNpcShopItem userNpcShopItem = new UserNpcShopItem();
					userNpcShopItem.shopId = value.Key;
					userNpcShopItem.prevBuyTime = value.Value;
					userNpcShopItemList.Add(userNpcShopItem);

					// A buy time of 0 means the goods were not bought, so they are never marked as
					// new.
					if (value.Value != 0)
					{
						DBC_ShopGoods shopGoodsData = DBC_ShopGoods.GetData(value.Key);
						if (shopGoodsData is not null)
						{
							buyTime = RsUtil.UnixTimeStampToDateTime(value.Value);
							buyTime += new System.TimeSpan(0, 0, shopGoodsData.StockTime);
							// Goods whose restock end is at or before the last received server
							// time are added to the new-goods map.
							dueDateRemaining = buyTime - RsNetwork.PacketRecvServerTime;
							if (dueDateRemaining.TotalSeconds <= 0)
							{
								AddNewShopNpc(value.Key);
							}
						}
					}
				}

				// Count here is the number of users with new-goods entries, so entries for any
				// user make this return true.
				if (0 < NewShopNpcGoods.Count)
				{
					return true;
				}
				else
				{
					// When nothing is new, the singleton's goods are rebuilt from the stored buy
					// times against the last server time.
					CDShopNpc.Get.SetShopNpcGoods(userNpcShopItemList, RsNetwork.PacketRecvServerTime);
				}
			}
			return false;
		}
		//상점을 갱신할때 갱신시간이 지난 상품에 대한 아이템 id를 추가해두는 역할.
		public void AddNewShopNpc(int shopId)
		{
			string UserID = RsNetwork.Get.UserID;

			// The value stored is false; only the presence of the id is used.
			if (NewShopNpcGoods.ContainsKey(UserID) == false)
			{
				NewShopNpcGoods.Add(UserID, new Dictionary<int, bool>());
			}

			if (NewShopNpcGoods[UserID].ContainsKey(shopId) == false)
			{
				NewShopNpcGoods[UserID].Add(shopId, false);
			}
		}

		//npc 상점에서 물품을 구입했을때 PrevShopNpcGoods[UserID] 에서 구입한 아이템의 구입시간을 갱신한다.
		public void SetShopNpcBuyTime(int prevShopId, int ShopId, long buyTime)
		{
			string UserID = RsNetwork.Get.UserID;
			// Does nothing if this user has no map yet. Otherwise the bought slot's old id is
			// removed and the replacement id is stored with its buy time, added or overwritten.
			if (PrevShopNpcGoods.ContainsKey(UserID))
			{
				if (PrevShopNpcGoods[UserID].ContainsKey(prevShopId))
				{
					PrevShopNpcGoods[UserID].Remove(prevShopId);
				}

				if (PrevShopNpcGoods[UserID].ContainsKey(ShopId))
				{
					PrevShopNpcGoods[UserID][ShopId] = buyTime;
				}
				else
				{
					PrevShopNpcGoods[UserID].Add(ShopId, buyTime);
				}
			}
		}

		//npc 상점에서 단일 갱신을 실행해서 PrevShopNpcGoods[UserID] 에서 대상 아이템의 구입시간을 갱신한다.
		public void SetShopNpcForce(int ShopId)
		{
			string UserID = RsNetwork.Get.UserID;
			if (PrevShopNpcGoods.ContainsKey(UserID) && PrevShopNpcGoods[UserID].ContainsKey(ShopId))
			{
				// Resetting to 0 makes IsNewShopNpc skip this goods on later checks.
				PrevShopNpcGoods[UserID][ShopId] = 0L;
			}
		}

		//상점 갱신이 일어났음을 유저별로 기록한다. IsNewShopNpc() 에서 확인된다.
		public void AddNewRefresh()
		{
			string UserID = RsNetwork.Get.UserID;
			// The stored value is always true; IsNewShopNpc checks only whether the key exists.
			if (IsRefreshInfo.ContainsKey(UserID))
			{
				IsRefreshInfo[UserID] = true;
			}
			else
			{
				IsRefreshInfo.Add(UserID, true);
			}
		}

		public void ClearShopNpcLocal(bool IsRemovePrevShopNpcGoods = false)
		{
			string UserID = RsNetwork.Get.UserID;
			// Buy times are removed only when asked; the refresh flag and new-goods entries are
			// always cleared for the current user.
			if (IsRemovePrevShopNpcGoods == true)
			{
				if (PrevShopNpcGoods.ContainsKey(UserID))
				{
					PrevShopNpcGoods.Remove(UserID);
				}
			}
			if (IsRefreshInfo.ContainsKey(UserID))
			{
				IsRefreshInfo.Remove(UserID);
			}
			if (NewShopNpcGoods.ContainsKey(UserID))
			{
				NewShopNpcGoods.Remove(UserID);
			}
		}
	}

	/// <summary>
	/// Lazily created singleton whose bindable name and description are filled from a set purchase
	/// through RsRequest's name and description lookups.
	/// </summary>
	public class CDShopSetBuy : EZData.Context
	{
		readonly EZData.Property<string> _privateShopSetNameProperty = new EZData.Property<string>();
		readonly EZData.Property<string> _privateShopSetDescProperty = new EZData.Property<string>();

		public CDShopSetBuy() { }

		private static CDShopSetBuy m_instance = null;

		public static CDShopSetBuy Get
		{
			get
			{
				if (m_instance is null)
				{
					m_instance = new CDShopSetBuy();
				}
				return m_instance;
			}
		}

		public EZData.Property<string> ShopSetNameProperty { get { return _privateShopSetNameProperty; } }

		public string ShopSetName
		{
			get { return ShopSetNameProperty.GetValue(); }
			set { ShopSetNameProperty.SetValue(value); }
		}

		public EZData.Property<string> ShopSetDescProperty { get { return _privateShopSetDescProperty; } }

		public string ShopSetDesc
		{
			get { return ShopSetDescProperty.GetValue(); }
			set { ShopSetDescProperty.SetValue(value); }
		}

		public void SetBuyInfo(UserShopSetInfo ShopSetInfo)
		{
			ShopSetName = RsRequest.GetName(ShopSetInfo);
			ShopSetDesc = RsRequest.GetDesc(ShopSetInfo);
		}
	}
}
