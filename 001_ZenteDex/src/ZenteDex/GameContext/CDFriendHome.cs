/*
 * Holds the data shown when visiting another player's home: profile, character, home, level and
 * market sub-contexts, plus that player's market sales and pending requests. SetByDB fills the
 * sub-contexts either from separate DB records or from a single visit response. The visit-response
 * path also loads the Valrinor sales and requests. SetFriendRequest stores the visit friend info
 * and the request items for the other network. Several members branch on RsNetwork.Get.Kind, so
 * Valrinor data and FriendRequests are never consulted together. Profile, Char, Home, LevelInfo
 * and Market are created once in the constructor, and later loads write into those same objects.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;
using System.Collections.Generic;
using ZenteDex.GameData;



namespace ZenteDex.GameContext
{
    //친구에 대한 정보 클래스
    public class CDFriendHome : EZData.Context
    {
        /// <summary>
        /// On the Valrinor network the friend list is always used; otherwise the visit data wins over
        /// the profile lookup.
        /// </summary>
        public bool IsFriend
        {
            get
            {
                if( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
                    return CDFriend.Get.IsValrinorFriend(Profile.UserID);
                else
                {
                    if (VisitFriendInfo != null)
                        return VisitFriendInfo.IsFriend;
                    else if (Profile != null)
                        return CDFriend.Get.IsFriend(Profile.UserID);
                    else
                        return false;
                }
            }
        }

        /// <summary>
        /// The visit friend info takes priority over the profile. Profile is created in the
        /// constructor, so the null result only appears if that field is later set to null.
        /// </summary>
        public string Friend_UserId
        {
            get
            {
                if (VisitFriendInfo != null)
                    return VisitFriendInfo.UserId;
                else if(Profile != null)
                    return Profile.UserID;
                else
                    return null;
            }
        }


        public bool IsInit;//최초로 데이타를 로드 한 경우 이고, false 인 경우 내 Context로 접근하는 경우 만 있다.

        public CDProfile Profile;
        public CDChar Char;
        public CDHome Home;
        public CDLevelInfo LevelInfo;
        public CDMarket Market;

        public RsFriendInfo VisitFriendInfo;// 기본 플레이어는 이 값은 null 로 체크 꼭 해야 한다.


        //Dictionary<eRequestType, Dictionary<long, CDRequestItem>> 중에 Key가 eRequestType.Friend만 처리하게 된다.
        public Dictionary<eRequestType, Dictionary<long, CDRequestItem>> FriendRequests = new Dictionary<eRequestType, Dictionary<long, CDRequestItem>>();
        /// <summary>
        /// The maximum number of market sale slots, taken from MaxCnt of the market expand data. It
        /// stays 0 when no expand data matches the id.
        /// </summary>
        public int SignUpMaxSlotCount;

        /// <summary>
        /// Replaced by the list handed to SetValrinorFriendSales, so this context and the caller
        /// then share one list.
        /// </summary>
        public List<UserMarketSale> ValrinorFriendSales = new List<UserMarketSale>();
        /// <summary>
        /// Valrinor requests keyed by request id; filled by SetValrinorFriendRequest.
        /// </summary>
        public Dictionary<string, CDRequestItem> ValrinorFriendRequests = new Dictionary<string, CDRequestItem>();

        public CDFriendHome() :base()
        {
            this.Profile = new CDProfile();
            this.Char = new CDChar();
            this.Home = new CDHome();
            this.LevelInfo = new CDLevelInfo();
            this.Market = new CDMarket();
        }

        public void SetByDB(RsDBProfile dbProfie, RsDBChar dbChar, RsDBHome dbHome, RsDBLevelInfo dbLevelInfo, RsDBMarket dbMarket  )
        {
            this.IsInit = true;

            this.Profile.SetByDB(dbProfie);
            this.Char.SetByDB(dbChar);
            this.Home.SetByDB(dbHome);
            this.LevelInfo.SetByDB(dbLevelInfo);
            this.Market.SetByDB(dbMarket);
        }

        /// <summary>
        /// Uses the full profile when present and the brief profile otherwise. The character is
        /// then built from the resulting UserID, so the profile step must run first.
        /// </summary>
        public void SetByDB(VisitToOtherHomeRes res)
        {
            this.IsInit = true;

            if (res.info.profile != null)
                this.Profile.SetByDB(res.info.profile);
            else
            {
                if (res.info.briefProfile != null)
                    this.Profile.SetByDB(res.info.briefProfile);
            }

            // An id with the "npc." prefix builds the character from NPC data instead of the
            // profile and equipment in the response.
            if (this.Profile.UserID.StartsWith("npc."))
                this.Char.SetByNpcPlayerID(this.Profile.UserID);
            else
                this.Char.SetByDB(res.info.profile,res.equipments);

            this.Home.SetByDB(res.userFieldData ,(List<UserFoodTableEx>)null);
            this.LevelInfo.UserLevel = res.info.briefProfile.level;

            // 진니 게임 서버에서 옮겨오기 
            this.SetValrinorFriendSales(res.sales, res.visiteeMarketId);
            SetValrinorFriendRequest(Profile.UserID, res.playerRequests);
        }
        
        /// <summary>
        /// True as soon as one sale is still in the Standby state. Sales that UpdateBuySaleById
        /// marks as End no longer count.
        /// </summary>
        public bool IsExistSale
        {
            get
            {
                if (ValrinorFriendSales != null)
                {
                    foreach (UserMarketSale data in ValrinorFriendSales)
                    {
                        if (data.state == (int)eMarketContractState.Standby) //판매 중이면 true
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The result is the free slot count, clamped at zero. For example, a maximum of 5 with 3
        /// sales gives 2, and 7 sales give 0. Every other network returns 0. Sales in the End state
        /// still use up a slot, because only Count is checked.
        /// </summary>
        public int GetEmptyMyMarketSlot()
        {
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                return Mathf.Max(this.SignUpMaxSlotCount - (ValrinorFriendSales != null ? ValrinorFriendSales.Count : 0), 0);
            else
                return 0;
        }

        /// <summary>
        /// When sales is null, the old list is cleared and kept, which leaves the list empty. When
        /// CurrentMarketExpandId has no expand data, the slot maximum stays at the 0 set above.
        /// </summary>
        public void SetValrinorFriendSales(List<UserMarketSale> sales, int CurrentMarketExpandId = 0)
        {
            SignUpMaxSlotCount = 0;
            ValrinorFriendSales.Clear();

            if (sales != null)
            {
                ValrinorFriendSales = sales;
            }

            DBC_MarketExpandData dbcMarktetExpandData = DBC_MarketExpandData.GetData(CurrentMarketExpandId);
            if (dbcMarktetExpandData != null)
            {
                SignUpMaxSlotCount = dbcMarktetExpandData.MaxCnt;
            }
        }

        /// <summary>
        /// Replaces a sale that has the same saleId, or appends a new one. The replaced entry moves
        /// to the end of the list. A null update changes nothing.
        /// </summary>
        public void UpdateBuySale(UserMarketSale updateSale)
        {
            if (updateSale == null)
                return;
            UserMarketSale removeData = null;
            foreach (UserMarketSale market in ValrinorFriendSales)
            {
                if (updateSale.saleId == market.saleId)
                {
                    removeData = market;
                    break;
                }
            }
            if (removeData != null)
                ValrinorFriendSales.Remove(removeData);
            ValrinorFriendSales.Add(updateSale);
        }

        /// <summary>
        /// Marks the first sale with a matching id as ended instead of removing it. An unknown id
        /// changes nothing.
        /// </summary>
        public void UpdateBuySaleById(string saleId)
        {
            foreach (UserMarketSale market in ValrinorFriendSales)
            {
                if (saleId == market.saleId)
                {
                    market.state = (int)eMarketContractState.End;
                    break;
                }
            }
        }

        /// <summary>
        /// A null request list keeps the entries already stored. If the player has no Valrinor
        /// friend info, the stored entries are cleared and none are added. For duplicate request
        /// ids, the first one is kept.
        /// </summary>
        public void SetValrinorFriendRequest(string playerId, List<UserPlayerRequest> playerRequests)
        {
            if (playerRequests == null)
                return;
            ValrinorFriendRequests.Clear();

            ValrinorFriendInfo friendInfo = CDFriend.Get.GetValrinorFriendInfo(playerId);
            if (friendInfo == null)
                return;

            foreach (UserPlayerRequest request in playerRequests)
            {
                CDRequestItem requestInfo = new CDRequestItem(request, eRequestType.Friend, friendInfo);
                if (!ValrinorFriendRequests.ContainsKey(request.id))
                    ValrinorFriendRequests.Add(request.id, requestInfo);
            }
        }

        public bool RemoveValrinorFriendRequest(UserPlayerRequest request)
        {
            if (request == null)
                return false;

            return ValrinorFriendRequests.Remove(request.id);
        }

        /// <summary>
        /// Resets the Friend bucket on every call, so an empty or null dictionary still leaves an
        /// empty bucket for IsRemainRequestItem to find. Every item is tagged with the current
        /// profile's UserID and with the visit friend info stored here.
        /// </summary>
        public void SetFriendRequest(RsFriendInfo visitFriendInfo, Dictionary<long, RsDBRequestItem> friendRequests)
        {
            if (this.Profile == null)
                return;

            string userId = this.Profile.UserID;
            this.VisitFriendInfo = visitFriendInfo;

            FriendRequests.Clear();
            FriendRequests.Add(eRequestType.Friend, new Dictionary<long, CDRequestItem>());

            if (friendRequests != null)
            {
                foreach (KeyValuePair<long, RsDBRequestItem> dbFriendReq in friendRequests)
                {
                    CDRequestItem itemInfo = new CDRequestItem(userId, dbFriendReq.Key, eRequestType.Friend, dbFriendReq.Value.RequestState, dbFriendReq.Value.ItemId, dbFriendReq.Value.ItemCount, dbFriendReq.Value.RewardValue, dbFriendReq.Value.CommissionValue, dbFriendReq.Value.WaitEndTime);
                    itemInfo.SetFriendInfo(this.VisitFriendInfo);

                    FriendRequests[eRequestType.Friend].Add(dbFriendReq.Key, itemInfo);
                }
            }
        }

        /// <summary>
        /// Returns true only when the key was present in the Friend bucket and has been removed.
        /// </summary>
        public bool RemoveRequestItem(long UniqueKey)
        {
            if (FriendRequests != null && FriendRequests.ContainsKey(eRequestType.Friend) && FriendRequests[eRequestType.Friend].ContainsKey(UniqueKey))
            {
                FriendRequests[eRequestType.Friend].Remove(UniqueKey);
                return true;
            }
            return false;
        }

        public bool IsRemainRequestItem()
        {
            // On the Valrinor network only ValrinorFriendRequests is checked; otherwise
            // FriendRequests is used.
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor && ValrinorFriendRequests != null)
                return ValrinorFriendRequests.Count > 0;

            if (FriendRequests != null && FriendRequests.ContainsKey(eRequestType.Friend))
                return FriendRequests[eRequestType.Friend].Count > 0;

            return false;
        }
    }
   
}
