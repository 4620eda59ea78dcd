/*
 * Models the player's own market listings and the search feedback shown in the market.
 * CDMarketItem turns a database record into a slot entry. CDMarket keeps those entries in a
 * dictionary keyed by UniqueKey, or for the Valrinor network kind in a separate list of sales,
 * along with a map of buyer profiles. IsUpdateList, GetEmptyMyMarketSlot and
 * IsAlreadySellMarketItem read whichever store matches RsNetwork.Get.Kind at call time. Slot
 * capacity comes from DBC_MarketExpandData rows looked up by expand id, so SetByDB or
 * SetMyMarketSlotInfo must run before free slots are counted.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using EZData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Init produces only Normal or IsAlreadySell from a database state; the other members are
    /// never set by the code here.
    /// </summary>
    public enum eMarketSlotState
    {
        Normal,                             // 일반적인 상태
        IsAlreadySell,                      // 판매된 후 정산이 되지 않은 상태
        None,
        SignUp,                             // slot for listing a new item
        AddSlot,                            // slot for buying one more market slot
    }

    /// <summary>
    /// A single listing in the player's market slots, filled either from a database record or from
    /// separate values; both constructors pass everything into Init.
    /// </summary>
    public class CDMarketItem
    {
        public string UserID;
        public long UniqueKey;
        public eMarketSlotState MarketSlotState;
        public int ItemId;
        public int ItemCount;
        public int RewardUnitValue;
        /// <summary>
        /// Total reward for the whole stack, recomputed on each read, so 4 items at 150 each give
        /// 600.
        /// </summary>
        public int RewardAllValue
        {
            get { return RewardUnitValue * ItemCount; }
        }
        public string PurchaseUserProfileUrl;
        public string PurchaseUserNickName;
        public DateTime SignUpTime = default(DateTime);
        public int SkinColorIdA;
        public int SkinColorIdB;
        public CDMarketItem(RsDBMarketItem dbMarketItem)
        {
            Init(
                dbMarketItem.UserID,
                dbMarketItem.UniqueKey,
                dbMarketItem.MarketItemState,
                dbMarketItem.ItemId,
                dbMarketItem.ItemCount,
                dbMarketItem.RewardUnitValue,
                dbMarketItem.SignUpTime,
                dbMarketItem.SkinColorIdA, dbMarketItem.SkinColorIdB,
                dbMarketItem.PurchaseUserProfileUrl,
                dbMarketItem.PurchaseUserNickName
                );
        }

        public CDMarketItem(
            string UserID,
            long UniqueKey,
            eMarketItemState MarketItemState,
            int ItemId,
            int ItemCount,
            int RewardUnitValue,
            DateTime SignUpTime,
            int SkinColorIdA, int SkinColorIdB,
            string PurchaseUserProfileUrl,
            string PurchaseUserNickName
            )
        {
            Init(UserID, UniqueKey, MarketItemState, ItemId, ItemCount, RewardUnitValue, SignUpTime, SkinColorIdA, SkinColorIdB, PurchaseUserProfileUrl, PurchaseUserNickName);
        }

        /// <summary>
        /// Copies every argument into the fields and maps the item state onto a slot state. States
        /// other than Normal and IsAlreadySell leave MarketSlotState untouched. On a new object
        /// that means the enum default, Normal; on a reused object it keeps its previous value.
        /// </summary>
        public void Init(
            string UserID,
            long UniqueKey,
            eMarketItemState MarketItemState,
            int ItemId,
            int ItemCount,
            int RewardUnitValue,
            DateTime SignUpTime,
            int SkinColorIdA, int SkinColorIdB,
            string PurchaseUserProfileUrl,
            string PurchaseUserNickName
            )
        {
            switch (MarketItemState)
            {
                case eMarketItemState.Normal:           // 일반
                    MarketSlotState = eMarketSlotState.Normal;
                    break;

                case eMarketItemState.IsAlreadySell:    // 이미 판매
                    MarketSlotState = eMarketSlotState.IsAlreadySell;
                    break;
            }

            this.UserID = UserID;
            this.UniqueKey = UniqueKey;
            this.ItemId = ItemId;
            this.ItemCount = ItemCount;
            this.RewardUnitValue = RewardUnitValue;
            this.SignUpTime = SignUpTime;
            this.SkinColorIdA = SkinColorIdA;
            this.SkinColorIdB = SkinColorIdB;
            this.PurchaseUserProfileUrl = PurchaseUserProfileUrl;
            this.PurchaseUserNickName = PurchaseUserNickName;
        }
    }

    /// <summary>
    /// The player's own market listings and slot capacity; the Valrinor backend uses ValrinorMySales and
    /// the other uses m_MyMarketProducts.
    /// </summary>
    public class CDMarket : EZData.Context
    {
        /// <summary>
        /// Listings for backends other than Valrinor, keyed by UniqueKey; AddMarketItem and the
        /// lookups below rely on that key being unique.
        /// </summary>
        private Dictionary<long, CDMarketItem> m_MyMarketProducts = new Dictionary<long, CDMarketItem>();

        public int CurrentMarketExpandId;
        public DBC_MarketExpandData CurrentMarketExpandData;
        public DBC_MarketExpandData NextMarketExpandData;
        public int NextMarketExpandId;
        /// <summary>
        /// True while the next expand id does not exceed RsNetGameData.Get.MarketExpandMaxId;
        /// SetMyMarketSlotInfo sets it.
        /// </summary>
        public bool IsPossibleAddSlot;
        /// <summary>
        /// The largest number of listings allowed at the current expand level. It stays zero until
        /// slot info is loaded, and until then GetEmptyMyMarketSlot returns zero.
        /// </summary>
        public int SignUpMaxSlotCount;

        private static CDMarket m_instance = null;
        public static CDMarket Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDMarket();
                return m_instance;
            }
        }

        // Valrinor 용 ///////////////////////////
        private List<UserMarketSale> ValrinorMySales = new List<UserMarketSale>();

        // 매진내 상대정보
        private Dictionary<string, UserBriefProfile> salesProfileInfo = new Dictionary<string, UserBriefProfile>();

        /// <summary>
        /// True when the store for the active network kind holds at least one listing; the other
        /// store is ignored.
        /// </summary>
        public bool IsUpdateList
        {
            get
            {
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
                    return (ValrinorMySales != null) ? ValrinorMySales.Count > 0 : false;
                }
                else
                {
                    return (m_MyMarketProducts != null) ? m_MyMarketProducts.Count > 0 : false;
                }
            }
        }



        // Binding ////////////////////////////
        private readonly Property<bool> _privateIsShowSearchInfoProperty = new Property<bool>();
        private readonly Property<bool> _privateIsSearchResultProperty = new Property<bool>();
        private readonly Property<string> _privateSeachInfoMessageProperty = new Property<string>();
        /////////////////////////////////////////
        public Property<bool> IsShowSearchInfoProperty { get { return _privateIsShowSearchInfoProperty; } }
        public bool IsShowSearchInfo
        {
            get { return IsShowSearchInfoProperty.GetValue(); }
            set { IsShowSearchInfoProperty.SetValue(value); }
        }
        public Property<bool> IsSearchResultProperty { get { return _privateIsSearchResultProperty; } }
        public bool IsSearchResult
        {
            get { return IsSearchResultProperty.GetValue(); }
            set { IsSearchResultProperty.SetValue(value); }
        }
        public Property<string> SeachInfoMessageProperty { get { return _privateSeachInfoMessageProperty; } }
        public string SeachInfoMessage
        {
            get { return SeachInfoMessageProperty.GetValue(); }
            set { SeachInfoMessageProperty.SetValue(value); }
        }
        //////////////////////////////////////////


        // 검색 결과
        public enum eSearchInfoState
        {
            SearchReady,
            SearchSuccess,
            SearchFail
        }


        // 내 아이템 플레이어 데이터셋.
        public void SetByDB(RsDBMarket dbMarket)
        {
            // Rebuilds the listing dictionary from the record, then loads slot capacity from the
            // record's MarketExpandId.
            SetMyMarketInfo(dbMarket);
            SetMyMarketSlotInfo(dbMarket.MarketExpandId);
        }

        // 제니 등록 내 아이템 목록세팅
        public void SetValrinorMySales(List<UserMarketSale> sales )
        {
            // Clears the stored list, then keeps the caller's list object itself rather than a
            // copy, so later changes the caller makes show up here. A null argument leaves the
            // stored list empty.
            ValrinorMySales.Clear();
            if 
                (sales != null)
                ValrinorMySales = sales;
        }

        /// <summary>
        /// Scans the Valrinor sales for any sale with state 2, whatever the network kind, and stops
        /// at the first match.
        /// </summary>
        public bool IsExistAlreadySellSale
        {
            get
            {
                if (ValrinorMySales != null)
                {
                    foreach (UserMarketSale sale in ValrinorMySales)
                    {
                        if (sale.state == 2)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Appends without checking for an existing sale with the same saleId.
        /// </summary>
        public void AddValrinorMarketSale(UserMarketSale sale)
        {
            ValrinorMySales.Add(sale);

        }

        /// <summary>
        /// Searches the list in order by saleId, removes only the first match, and reports whether
        /// one was found.
        /// </summary>
        public bool RemoveValrinorMarketSale(string saleId)
        {
            UserMarketSale removeSale = null;
            foreach (UserMarketSale sale in ValrinorMySales )
            {
                if (sale.saleId == saleId)
                {
                    removeSale = sale;
                    break;
                }
            }

            if (removeSale != null)
            {
                ValrinorMySales.Remove(removeSale);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Empties the dictionary first so listings from an earlier load do not survive the reload.
        /// </summary>
        public void SetMyMarketInfo(RsDBMarket dbMarket)
        {
            m_MyMarketProducts.Clear();

            foreach (KeyValuePair<long, RsDBMarketItem> pair in dbMarket.GetMyMarketProducts())
            {
                AddMarketItem(pair.Value);
            }
        }

        /// <summary>
        /// Derives the next expand id as current plus one and allows adding a slot only while that
        /// id is within MarketExpandMaxId. With a maximum of 5, id 4 allows expansion to 5, while
        /// id 5 gives 6 and disables it. A missing data row for the current id, or for the next id
        /// when expansion is allowed, logs an error and returns before SignUpMaxSlotCount is
        /// updated, so the old capacity stays.
        /// </summary>
        public void SetMyMarketSlotInfo(int CurrentMarketExpandId)
        {
            this.CurrentMarketExpandId = CurrentMarketExpandId;
            NextMarketExpandId = CurrentMarketExpandId + 1;                                                          // 현재 확장치의 다음 번호 (확장이 가능한지)
            IsPossibleAddSlot = (NextMarketExpandId <= RsNetGameData.Get.MarketExpandMaxId) ? true : false;     // 기획상 더 이상 확장 할 수 없는 경우 

            CurrentMarketExpandData = DBC_MarketExpandData.GetData(CurrentMarketExpandId, true);
            if (CurrentMarketExpandData == null)
            {
                RsDebug.LogError("DBC_MarketExpandData.GetData({0}) is Null!", CurrentMarketExpandId);
                return;
            }

            // When expansion is not possible, NextMarketExpandData is not touched and keeps its
            // previous value.
            if (IsPossibleAddSlot)
            {
                NextMarketExpandData = DBC_MarketExpandData.GetData(NextMarketExpandId, true);
                if (NextMarketExpandData == null)
                {
                    RsDebug.LogError("DBC_MarketExpandData.GetData({0}) is Null!", NextMarketExpandId);
                    return;
                }
            }

            SignUpMaxSlotCount = CurrentMarketExpandData.MaxCnt;
        }

        // 마켓 아이템을 판매한 플레이어의 이름 및 아이콘 URL 을 설정
        public void SetMarketBuyerProfileInfo ( Dictionary<string, UserBriefProfile> salesProfileInfo )
        {
            // Keeps the given dictionary object itself; passing null makes the name and URL
            // lookups return empty strings and makes AddSellerInfo do nothing.
            this.salesProfileInfo = salesProfileInfo;
        }

        // 마켓 아이템을 판매한 플레이어 이름 및 ICON URL 추가
        public void AddSellerInfo( string buyerId, string NickName, string ProfileUrl)
        {
            // Updates the existing profile in place when the id is known and otherwise adds a new
            // entry, so repeated calls for one id never create a second entry.
            if ( salesProfileInfo != null)
            {
                if (salesProfileInfo.ContainsKey(buyerId) )
                {
                    salesProfileInfo[buyerId].nickname = NickName;
                    salesProfileInfo[buyerId].profileUrl = ProfileUrl;
                }
                else
                {
                    UserBriefProfile brief = new UserBriefProfile();
                    brief.nickname = NickName;
                    brief.profileUrl = ProfileUrl;
                    salesProfileInfo.Add(buyerId, brief);
                }
            }
        }

        // id 로부터 플레이어의 이름을 얻어옴 
        public string GetSellerNickName(string buyerId)
        {
            // A null map, a null or empty id, or an unknown id all return an empty string rather
            // than null.
            if (salesProfileInfo != null)
            {
                if (!string.IsNullOrEmpty(buyerId))
                {
                    if (salesProfileInfo.ContainsKey(buyerId))
                    {
                        return salesProfileInfo[buyerId].nickname;
                    }
                }
            }
            return string.Empty;
        }

        // id 로부터 플레이어의 icon url 을 얻어움
        public string GetSellerProfileUrl(string buyerId) 
        {
            // Returns an empty string when the map is missing or has no entry for the id.
            if (salesProfileInfo != null)
            {
                if (salesProfileInfo.ContainsKey(buyerId))
                {
                    return salesProfileInfo[buyerId].profileUrl;
                }
            }
            return string.Empty;
        }

        // Valrinor 마켓 세일 리스트 얻어옴
        public List<UserMarketSale> GetValrinorMySales()
        {
            // Returns the live list, so the caller's edits change this context's state directly.
            return ValrinorMySales;
        }

        // 마켓 아이템들 딕셔너리 얻음
        public Dictionary<long, CDMarketItem> GetMyMarketProducts()
        {
            return m_MyMarketProducts;
        }

        //판매 내 아이템 슬롯중 비어 있는 슬롯수 반환
        public int GetEmptyMyMarketSlot()
        {
            // Subtracts the active store's listing count from SignUpMaxSlotCount and clamps the
            // result at zero: 5 slots with 3 listings leave 2, while 7 listings leave 0, not -2.
            // Sold but unsettled entries still count as occupied.
            if ( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
            {
                return Math.Max(SignUpMaxSlotCount - ((ValrinorMySales != null) ? ValrinorMySales.Count : 0),0);
            }
            else
            {
                return Math.Max(SignUpMaxSlotCount - ((m_MyMarketProducts != null) ? m_MyMarketProducts.Count : 0),0);
            }
        }

        /// <summary>
        /// Wraps the record in a CDMarketItem and stores it under its UniqueKey; Dictionary.Add
        /// throws if that key is already present.
        /// </summary>
        public CDMarketItem AddMarketItem(RsDBMarketItem dbMarketItem)
        {
            CDMarketItem item = new CDMarketItem(dbMarketItem);
            m_MyMarketProducts.Add(dbMarketItem.UniqueKey, item);
            return item;
        }
        public bool RemoveMarketItem(long Uniquekey)
        {
            if (m_MyMarketProducts.ContainsKey(Uniquekey))
            {
                m_MyMarketProducts.Remove(Uniquekey);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Marks the listing as sold instead of removing it. It keeps its slot until
        /// RemoveMarketItem runs, and IsAlreadySellMarketItem reports it.
        /// </summary>
        public bool PurchaseMarketItem(long Uniquekey)
        {
            if (m_MyMarketProducts.ContainsKey(Uniquekey))
            {
                m_MyMarketProducts[Uniquekey].MarketSlotState = eMarketSlotState.IsAlreadySell;
                return true;
            }
            return false;
        }

        // 슬롯확장했을때 MaxCount 갱신에만 사용함.
        public void SetMarketInfo(int MarketExpandId)
        {
            // Updates only the current id and, when a data row exists, the slot capacity.
            // NextMarketExpandId, IsPossibleAddSlot and the cached expand data stay as they were,
            // and a missing row keeps the old capacity.
            this.CurrentMarketExpandId = MarketExpandId;
            DBC_MarketExpandData data = DBC_MarketExpandData.GetData(this.CurrentMarketExpandId, true);
            if (data != null)
            {
                SignUpMaxSlotCount = data.MaxCnt;
            }
        }

        /// <summary>
        /// Ready and Fail both show the info line with a localized message, setting IsSearchResult
        /// to true and false respectively. Success only hides the line and leaves IsSearchResult
        /// and the message as they were.
        /// </summary>
        public void SetSearchInfo(eSearchInfoState SearchInfoState)
        {
            switch (SearchInfoState)
            {
                case eSearchInfoState.SearchReady:
                    IsShowSearchInfo = true;
                    IsSearchResult = true;
                    SeachInfoMessage = RsString.Get(Ref_GameString.Market_BuyList_Keyword);
                    break;

                case eSearchInfoState.SearchSuccess:
                    IsShowSearchInfo = false;
                    break;

                case eSearchInfoState.SearchFail:
                    IsShowSearchInfo = true;
                    IsSearchResult = false;
                    SeachInfoMessage = RsString.Get(Ref_GameString.Market_BuyList_Noname);
                    break;
            }
        }

        /// <summary>
        /// For the Valrinor kind, looks for a sale with state 2; otherwise looks for a dictionary
        /// entry whose slot state is IsAlreadySell. Both paths return on the first match.
        /// </summary>
        public bool IsAlreadySellMarketItem()
        {
            if ( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
            {
                foreach(UserMarketSale sale in ValrinorMySales)
                {
                    if (sale.state == 2 )
                        return true;
                }
                return false;
            }

            foreach (KeyValuePair<long, CDMarketItem> pair in GetMyMarketProducts())
            {
                if (pair.Value.MarketSlotState == eMarketSlotState.IsAlreadySell)
                {
                    return true;
                }
            }
            return false;

        }
    }
}
