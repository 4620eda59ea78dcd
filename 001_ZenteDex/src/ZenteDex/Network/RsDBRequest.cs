/*
 * Keeps a player's request board: per-type lists of Friend, Npc and Me requests, a daily refresh
 * time, and records of finished friend keys and NPC data ids. SetRequestItems rebuilds the board
 * from friend searches and from NPC table rows filtered by level and GF range. InitByServer and
 * CheckRequestItems call it whenever the board is null or UpdateTime has passed. RequestAccept
 * runs a fixed sequence: friend check, item deduction, reward grant, then RemoveRequest, which
 * records the finished request so AddNewRequest skips that NPC row until RemoveRequestItems clears
 * the record. RsDBRequestItem holds one request, with its numbers in SafeInt wrappers and a wait
 * timer that returns it to Normal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using ZenteDex.GameData;


namespace ZenteDex.Network
{
    /// <summary>
    /// One instance per user; RequestItems is keyed first by request type and then by the generated
    /// unique key of each request.
    /// </summary>
    [Version(1)]
    public class RsDBRequest : RsDBVersion, System.ICloneable //요청 DB
    {
        /// <summary>
        /// Null until the first SetRequestItems, and set back to null when a rebuild finds neither
        /// friend nor NPC requests. InitByServer and CheckRequestItems both treat null as due for a
        /// rebuild, while the lookups and Add methods return null or false for it.
        /// </summary>
        public Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>> RequestItems = null;
        /// <summary>
        /// The next refresh moment, set by a full SetRequestItems to the coming DAILY_RESET_TIME
        /// hour in UTC. The default value is in the past, so a fresh instance rebuilds at its first
        /// check.
        /// </summary>
        public DateTime UpdateTime = new DateTime();

        /// <summary>
        /// Used as a set, with key equal to value, of Friend request unique keys finished through
        /// RemoveRequest; emptied only by RemoveRequestItems.
        /// </summary>
        public Dictionary<long, long> EndFriendRequestKeys = new Dictionary<long, long>();
        /// <summary>
        /// Set of NPC table RequestIds finished through RemoveRequest. AddNewRequest skips these
        /// ids, but SetRequestItems does not consult them.
        /// </summary>
        public Dictionary<int, int> EndNpcRequestIds = new Dictionary<int, int>();

        public RsDBRequest(){}

        // 서버 => 클라이언트 복사시 Clone 호출
        public System.Object Clone() 
        {
            // MemberwiseClone shares the dictionary references with the source, so each collection
            // is replaced below before the clone is returned.
            RsDBRequest DestItem = (RsDBRequest)this.MemberwiseClone();

            // 복제 대상인 후원자 리스트 클론
            Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>> copyRequestItems = new Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>>();
            // With a null source the clone gets an empty dictionary, not null, so the copy's
            // RequestItems is never null even when the source's is.
            if( RequestItems != null )
            {
                foreach(KeyValuePair<eRequestType, Dictionary<long, RsDBRequestItem>>pair in RequestItems)
                {
                    copyRequestItems.Add( pair.Key, RsNetFunction.DeepCopyDictionary( pair.Value ) );
                }
            }
            DestItem.RequestItems = copyRequestItems;

            DestItem.EndFriendRequestKeys = RsNetFunction.DeepCopyDictionary( EndFriendRequestKeys );
            DestItem.EndNpcRequestIds = RsNetFunction.DeepCopyDictionary( EndNpcRequestIds );

            return DestItem;
        }

        /// <summary>
        /// Rebuilds only when needed. Unlike CheckRequestItems, it does not merge new friend
        /// requests, expire wait timers or report whether anything changed.
        /// </summary>
        public void InitByServer (string userid, RsDBUser dbUser)
        {
            if( RequestItems == null || UpdateTime <= RsTimeSystem.UtcNow )
            {
                SetRequestItems(userid, dbUser);
            }
        }

        /// <summary>
        /// Returns true when the board was rebuilt, when a Wait item's timer ran out, or when an
        /// empty board was refilled. IsUpdateOnly skips the friend request merge and only advances
        /// timers.
        /// </summary>
        public bool CheckRequestItems (string userid, RsDBUser dbUser, bool IsUpdateOnly = false)
        {
            bool IsChange = false;
            if(RequestItems == null || UpdateTime <= RsTimeSystem.UtcNow)
            {
                SetRequestItems(userid, dbUser);
                IsChange = true;
            }
            else
            {
                if( !IsUpdateOnly )
                {
                    // Merges newly found friend requests into the existing board without clearing
                    // it.
                    RsNetFunction.GetSearchFriendRequest(dbUser, ref RequestItems );
                }

                foreach (KeyValuePair<eRequestType, Dictionary<long, RsDBRequestItem>> pair in RequestItems)
                {
                    foreach (KeyValuePair<long, RsDBRequestItem> pair2 in pair.Value)
                    {
                        // This is the same expiry rule as RsDBRequestItem.CheckWaitTime, applied
                        // inline so that each change can be counted.
                        if (pair2.Value.RequestState == eOtherRequestState.Wait && pair2.Value.WaitEndTime <= RsTimeSystem.UtcNow)
                        {
                            pair2.Value.RequestState = eOtherRequestState.Normal;
                            IsChange = true;
                        }
                    }
                }
            }
         
            // An empty but non-null board, for example after every request was accepted, is topped
            // up in OnlyUpdate mode. That mode keeps the finished-request records and UpdateTime
            // as they are.
            if ( RequestItems != null && RequestItems.Count == 0)
            {
                SetRequestItems(userid, dbUser, true );
                // The top-up can set RequestItems back to null when no friend or NPC request is
                // found, so the result is checked again before reporting a change.
                if (RequestItems != null && RequestItems.Count > 0)
                {
                    IsChange = true;
                }
            }

            return IsChange;
        }

        /// <summary>
        /// Full mode clears the finished-request records and schedules the next refresh; OnlyUpdate
        /// mode does neither. In both modes RequestItems is reassigned to a new dictionary, so
        /// every existing entry is dropped, Me requests included.
        /// </summary>
        public void SetRequestItems(string userid, RsDBUser dbUser, bool OnlyUpdate = false)
        {
            // t 의뢰 리스트들도 전부 지우고, 
            if( !OnlyUpdate )
            {
                RemoveRequestItems();
            }
            RequestItems = new Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>>();

            // 만약 친구가 있다면 생성 ( 친구가 신청한 의뢰들 리턴 )
            RsNetFunction.GetSearchFriendRequest(dbUser, ref RequestItems);

            //굿필링수치에도 체크하고, 레벨도 조건 체크해서 되는 NPC들 중, 최대 갯수만큼만 랜덤하게.
            List<DBC_RequestData> alldata = DBC_RequestData.GetAll();
            // Keys run 0, 1, 2... in table order, so getRandomKey can pick by position and drawn
            // entries can be removed.
            Dictionary<int, DBC_RequestData> possibleNpcRequestDatas = new Dictionary<int, DBC_RequestData>();

            int keychecker = 0;
            foreach (DBC_RequestData value in alldata) 
            {
                //Npc 타입만
                if (value.RequestType == (int)eRequestType.Npc) 
                {
                    // Finished NPC ids in EndNpcRequestIds are not filtered here, so a full
                    // rebuild can offer them again.
                    if(!IsPossibleNpcRequest(value))
                    {
                        continue;
                    }
                   
                    possibleNpcRequestDatas.Add(keychecker, value);
                    ++keychecker;
                }
            }

            if (possibleNpcRequestDatas.Count > 0) 
            {
                //필요하면 add
                if (!RequestItems.ContainsKey(eRequestType.Npc)) 
                {
                    RequestItems.Add(eRequestType.Npc, new Dictionary<long, RsDBRequestItem>());
                }

                // Example with a limit of 3: if 2 rows are eligible, both are added. If 5 are
                // eligible, there are three draws, from 5, then 4, then 3 remaining entries.
                if (possibleNpcRequestDatas.Count <= RsServerConstants.Get.REQUEST_NPC_LIMIT_COUNT)
                {
                    //전부 넣는다
                    foreach (KeyValuePair<int, DBC_RequestData> pair in possibleNpcRequestDatas)
                    {
                        // Each request gets a fresh key from RsKeyGenerator, and the table
                        // RequestId is stored in the item as RequestDataId.
                        long NewKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddNpcRequest");
                        RequestItems[eRequestType.Npc].Add(NewKey, new RsDBRequestItem(NewKey, pair.Value.RequestId));
                    }
                }
                else
                {
                    //굿필링수치에도 체크하고, 레벨도 조건 체크해서 되는 NPC들 중, 제한된 갯수 만큼 랜덤하게만 넣는다
                    for (int i = 0; i < RsServerConstants.Get.REQUEST_NPC_LIMIT_COUNT; ++i)
                    {
                        keychecker = getRandomKey(possibleNpcRequestDatas);

                        long NewKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddNpcRequest");
                        RequestItems[eRequestType.Npc].Add(NewKey, new RsDBRequestItem(NewKey, possibleNpcRequestDatas[keychecker].RequestId));

                        // Removing the drawn entry stops the same NPC row from being added twice
                        // in one rebuild.
                        possibleNpcRequestDatas.Remove(keychecker);
                    }
                }
            }
            else if (!RequestItems.Values.Any(items => items.Count > 0))
            {
                //만약 npc가 0이됐다면, 새로 갱신해준것인데, requset자체를 키치시키지 못하므로, matching되는 npc가 0인것을 구별해줬다가, 다음번에 채팅받을대 꺼내준다.
                // Only when no friend request was gathered either, so those are kept.
                RequestItems = null;
            }
            // UpdateTime becomes the next DAILY_RESET_TIME hour in UTC. With a reset hour of 4, a
            // rebuild at 02:30 sets today 04:00, and one at 04:15 or 10:00 sets tomorrow 04:00. It
            // is set even when RequestItems ended up null.
            if(!OnlyUpdate)
            {
                if (RsTimeSystem.UtcNow.Hour < RsServerConstants.Get.DAILY_RESET_TIME)
                {
                    UpdateTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
                }
                else
                {
                    DateTime resetTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
                    resetTime = resetTime.AddDays(1.0);
                    UpdateTime = resetTime;
                }
            }
        }

        /// <summary>
        /// Uses the random number as a position in enumeration order, not as a key, because keys
        /// stop being contiguous once drawn entries are removed.
        /// </summary>
        int getRandomKey(Dictionary<int, DBC_RequestData> keydict)
        {
            int randoomnumber = RsNetRandom.CreateRandomNumber(0, keydict.Count);
            return keydict.ElementAt(randoomnumber).Key;
        }

        /// <summary>
        /// The player level comes from the global RsGlobalUserMgr data, not from a dbUser argument,
        /// and is raised to at least 1. Example: MinLv 5, MaxLv 0 and level 7 pass both level
        /// checks, and the row is then accepted only if the NPC GF range check holds. A null row
        /// returns false.
        /// </summary>
        bool IsPossibleNpcRequest(DBC_RequestData dbcRequestData)
        {
            if (dbcRequestData != null)
            {
                // 현재 랜덤으로 받아올 요청 퀘스트의 최소/최대 레벨 컨디션과 현재 내 레벨을 비교한다.
                int myLevel = Math.Max(RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel, 1);

                // 0의 의미는 No Condition
                if (dbcRequestData.RequestMinLv != 0 && myLevel < dbcRequestData.RequestMinLv)
                {
                    return false;
                }

                // 0의 의미는 No Condition
                if (dbcRequestData.RequestMaxLv != 0 && myLevel > dbcRequestData.RequestMaxLv)
                {
                    return false;
                }

                //GF조건 검사
                if (!RsNetFunction.IsRangeNpcGF(dbcRequestData.NpcId, dbcRequestData.NpcGFMinLv, dbcRequestData.NpcGFMaxLv))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        // 아이템 요청만 지울때도 있고 npc 요청만 지울때도 있으므로 구분을 지어주자.
        public void RemoveRequestItems()
        {
            // t 의뢰 리스트들도 전부 지우고, 
            if(RequestItems != null)
            {    
                // Only the Friend and Npc lists are emptied, so Me requests stay here.
                // SetRequestItems, however, replaces the whole dictionary right after calling
                // this.
                if(RequestItems.ContainsKey(eRequestType.Friend))
                {
                    RequestItems[eRequestType.Friend].Clear();
                }

                if(RequestItems.ContainsKey(eRequestType.Npc))
                {
                    RequestItems[eRequestType.Npc].Clear();
                }
            }

            // Clearing both records lets AddNewRequest offer finished NPC requests again after a
            // full reset.
            if(EndFriendRequestKeys != null)
            {
                EndFriendRequestKeys.Clear();
            }

            if(EndNpcRequestIds != null)
            {
                EndNpcRequestIds.Clear();
            }
        }

        /// <summary>
        /// This home-visit variant does no lookup and no removal, and the friend check runs
        /// whatever the item's type. Steps stop at the first false, so effects already applied,
        /// such as the inventory deduction, stay in place.
        /// </summary>
        public bool RequestAcceptByVisitHome(RsDBUser dbUser, RsDBRequestItem dbRequestItem, ref RES_REQUEST_ACCEPT sendData)
        {
            //1. 요청이 친구 요청인지 검사해서 gf까를 매칭시켜본다.
            if( false == RsNetFunction.FriendRequestAccept( dbUser, dbRequestItem ) )
            {
                // IsAlreadyDone is set only when the friend check fails, which separates that case
                // in the response from a failed item check or reward.
                sendData.IsAlreadyDone = true;
                return false;
            }

            //2. 요청에 해당하는 제품이 있는지 검사.
            if(false == CheckRequestProduct(dbUser, dbRequestItem))
            {
                return false;
            }

            //3. 요청 보상.
            if(false == RewardRequest( dbUser, dbRequestItem, sendData.LevelUpInfo ) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks the request up by type and key, then checks, pays and removes it in that order.
        /// Because removal comes last, the request stays on the board if any earlier step returns
        /// false.
        /// </summary>
        public bool RequestAccept(RsDBUser dbUser, eRequestType RequestType, long RequestUniqueKey, ref RES_REQUEST_ACCEPT sendData ) // 서버 전용
        {
            RsDBRequestItem dbRequestItem = FindRequest(RequestType, RequestUniqueKey);
            if (dbRequestItem == null)
            {
                return false;
            }

            //1. 요청이 친구 요청인지 검사해서 gf까를 매칭시켜본다.
            if(RequestType == eRequestType.Friend)
            {
                // Only Friend requests get this check; Npc and Me requests go straight to the item
                // check.
                if( false == RsNetFunction.FriendRequestAccept( dbUser, dbRequestItem ) )
                {
                    sendData.IsAlreadyDone = true;
                    return false;
                }
            }

            // 2. 요청에 해당하는 선물이 담긴 제품이 있는지 검사.
            if(false == CheckRequestProduct(dbUser, dbRequestItem))
            {
                return false;
            }

            //3. 요청 보상.
            if(false == RewardRequest( dbUser, dbRequestItem, sendData.LevelUpInfo) )
            {
                return false;
            }

            // For NPC requests the response carries the NPC id and its GF exp read after the
            // reward, so it includes any GOODFEELING reward just granted.
            if (dbRequestItem.RequestType == eRequestType.Npc)
            {
                DBC_RequestData requestData = DBC_RequestData.GetData(dbRequestItem.RequestDataId);
                if (requestData == null)
                {
                    return false;
                }

                sendData.NpcId = requestData.NpcId;
                sendData.CurrentNpcGFExp = dbUser.GFInfo.GetGFExp(requestData.NpcId);
            }

            //5. 요청 종료, 즉 지워라, 해당요청을.
            if(false == RemoveRequest(dbRequestItem) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes a Me request off the board. Returns false when the Me list is absent, the key is
        /// unknown, or the item is already AlreadyDone.
        /// </summary>
        public bool MyRequestAccept(long dbRequestItem_UniqueKey)
        {
            //Me 타입 요청들중에서 키가 이것인것을 찾고.
            if(!RequestItems.ContainsKey(eRequestType.Me))
            {
                return false;
            }

            if(!RequestItems[eRequestType.Me].ContainsKey(dbRequestItem_UniqueKey))
            {
                return false;
            }

            //이미 확인완료한것이면, 아니므로
            if(RequestItems[eRequestType.Me][dbRequestItem_UniqueKey].RequestState == eOtherRequestState.AlreadyDone)
            {
                return false;
            }

            RequestItems[eRequestType.Me][dbRequestItem_UniqueKey].RequestState = eOtherRequestState.AlreadyDone;
            RequestItems[eRequestType.Me].Remove(dbRequestItem_UniqueKey);

            return true;
        }

        /// <summary>
        /// Reads the required item and count from the request itself for Me and Friend, or from its
        /// NPC table row for Npc. It subtracts them only after IsEnoughItemCount passes. Other
        /// types keep ItemId and ItemCount at 0 and still reach the inventory calls.
        /// </summary>
        public bool CheckRequestProduct(RsDBUser dbUser, RsDBRequestItem dbRequestItem)
        {
            int ItemId = 0;
            int ItemCount = 0;
            switch( dbRequestItem.RequestType )
            {
                case eRequestType.Me:
                case eRequestType.Friend:
                    {
                        ItemId = dbRequestItem.ItemId;
                        ItemCount = dbRequestItem.ItemCount;
                    }
                    break;
                case eRequestType.Npc:
                    {
                        DBC_RequestData dbcRequestData = DBC_RequestData.GetData(dbRequestItem.RequestDataId);
                        if(dbcRequestData == null)
                        {
                            return false;
                        }

                        ItemId = dbcRequestData.RequestItemId;
                        ItemCount = dbcRequestData.RequestItemValue;
                    }
                    break;
                default:
                    break;
            }

            if(!dbUser.Inventory.IsEnoughItemCount(ItemId, ItemCount))
            {
                return false;
            }

            // Whatever SubtractItem returns becomes the result of this check, so a failed
            // subtraction also blocks the reward in both accept methods.
            return dbUser.Inventory.SubtractItem(ItemId, ItemCount);
        }

        /// <summary>
        /// Me and Friend requests pay RewardValue as gold. NPC requests grant up to three reward
        /// slots from the table row. Each slot overwrites result, and GetRewardByRequest always
        /// returns true, so an NPC reward fails only when its table row is missing. Other types
        /// grant nothing and return true.
        /// </summary>
        public bool RewardRequest(RsDBUser dbUser, RsDBRequestItem dbRequestItem, ResLevelUpInfo levelUpInfo)
        {
            if (dbRequestItem == null)
            {
                return false;
            }

            bool result = true;
            switch (dbRequestItem.RequestType)
            {
                case eRequestType.Me:
                case eRequestType.Friend:
                    {
                        dbUser.Profile.AddGold(dbRequestItem.RewardValue);
                    }
                    break;
                case eRequestType.Npc:
                    {
                        DBC_RequestData dbcRequestData = DBC_RequestData.GetData(dbRequestItem.RequestDataId);
                        if (dbcRequestData == null)
                        {
                            return false;
                        }

                        result = GetRewardByRequest(levelUpInfo, dbUser, dbcRequestData, (Ref_RewardType) dbcRequestData.RewType1, dbcRequestData.RewStatusValue1, dbcRequestData.RewItemId1, dbcRequestData.RewItemCnt1, dbcRequestData.RewGfValue1);
                        result = GetRewardByRequest(levelUpInfo, dbUser, dbcRequestData, (Ref_RewardType)dbcRequestData.RewType2, dbcRequestData.RewStatusValue2, dbcRequestData.RewItemId2, dbcRequestData.RewItemCnt2, dbcRequestData.RewGfValue2);
                        result = GetRewardByRequest(levelUpInfo, dbUser, dbcRequestData, (Ref_RewardType)dbcRequestData.RewType3, dbcRequestData.RewStatusValue3, dbcRequestData.RewItemId3, dbcRequestData.RewItemCnt3, dbcRequestData.RewGfValue3);
                    }
                    break;
            }

            return result;
        }

        // RequestAccept 동일 로직에서 separate중이므로 동일처리 안했다.
        public bool GetRewardByRequest(ResLevelUpInfo levelUpInfo, RsDBUser dbUser, DBC_RequestData dbcRequestData,
            Ref_RewardType rewardType, int StatusValue, int ItemId, int ItemCount, int GfNpcValue)
        {
            // Which slot field is read depends on the reward type. EXP, GOLD, HEART and CASH use
            // StatusValue, GOODFEELING uses GfNpcValue for the row's NPC, and ITEM uses ItemId and
            // ItemCount. Any other type grants nothing.
            switch (rewardType)
            {
                case Ref_RewardType.EXP:
                case Ref_RewardType.GOLD:
                case Ref_RewardType.HEART:
                case Ref_RewardType.CASH:
                    {
                        dbUser.GetRewardValue(levelUpInfo, rewardType, StatusValue);
                    }
                    break;
                case Ref_RewardType.GOODFEELING:
                    {
                        dbUser.GetRewardValue(levelUpInfo, rewardType, GfNpcValue, dbcRequestData.NpcId);
                    }
                    break;
                case Ref_RewardType.ITEM:
                    {
                        // 로직이 다른 부분
                        dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "GetRewardByRequest", ItemId, ItemCount, false, ref dbUser, levelUpInfo);
                    }
                    break;
            }

            // Returns true whatever the calls above did.
            return true;
        }

        /// <summary>
        /// A finished Friend request adds its UniqueKey to EndFriendRequestKeys, and a finished Npc
        /// request adds its table RequestDataId to EndNpcRequestIds, each at most once. Me requests
        /// are only removed. Returns false, recording nothing, when the item is not on the board
        /// under its own type and key.
        /// </summary>
        public bool RemoveRequest(RsDBRequestItem dbRequestItem)
        {
            eRequestType requestType = dbRequestItem.RequestType;
            long UniqueKey = dbRequestItem.UniqueKey;
            int RequestDataId = dbRequestItem.RequestDataId;

            //완료한 요청이 npc루틴이면 리스트에 요청을 뺀다.
            if (RequestItems != null && RequestItems.ContainsKey(requestType) && RequestItems[requestType].ContainsKey(UniqueKey))
            {
                // 절대로 완료안시키는 요청이 있어서 만들어줬다, remove하면 완료시키는 효과가 되므로 조건걸었다.
                if (requestType == eRequestType.Friend) 
                {
                    // 친구관련 요청은 플레이서버에서 제거하지 말아보자. 관련 타입만들어서 계속 강제 체크하게끔. 아니도록 검증했으면 통과되도록.
                    // 강제체크까지 서버에서 의무화해서 계속 실행시키면 효율이 안좋다 하여 굳이 강제체크 안하기로 했으므로, 임시로 강제체크까지만 하고 서버로 넘어가면 로그인될때 계속 새로고침되게 바꿈.
                    if (!EndFriendRequestKeys.ContainsKey(UniqueKey))
                    {
                        EndFriendRequestKeys.Add(UniqueKey, UniqueKey);
                    }
                }
                else if (requestType == eRequestType.Npc)
                {
                    // 같은 npc의 요청이 중복으로 왔을때를 대비해서, 같은 npc의 요청은 리스트에 담지 못하게 넣어준다.
                    // 배열을 체크하는 수고때문에 어짜피 주기적으로 지워나갈거므로, 이걸 이용해서 뺴고 다음번에 담을것인지, 그대로 그냥 계속 담을것인지..
                    // 단점은 배열을 계속 체크해야하고^2 자료수가 늘어나면 문제다.
                    if (!EndNpcRequestIds.ContainsKey(RequestDataId)) //  목록엔 1개만 들어가게 한다. 중복으로 보았더니 npc에 한명씩만 요청이 있었던 이유가, 리스트가 넘쳐나서 못받아온다 하여 들어가는 리스트를 이 곳에서 체크해준다.
                    {
                        EndNpcRequestIds.Add(RequestDataId, RequestDataId);
                    }
                }

                RequestItems[requestType].Remove(UniqueKey);

                return true;
            }

            return false;
        }


        // 친구 요청/npc 요청 각각 갱신을 두개만들지않은 이유는
        // npc요청의 경우 전부 클리어하고 재생성하지만, 친구요청은 기존 값을 유지해봐야 하기 때문에 이러한 수고를함
        public RsDBRequestItem AddNewRequest(RsDBUser dbUser, eRequestType RequestType)
        {
            // Friend adds one newly searched friend request, but only when a Friend list already
            // exists. Npc picks one eligible row at random among those neither already on the
            // board nor in EndNpcRequestIds. Returns null when nothing is added or for other
            // types.
            switch (RequestType)
            {
                case eRequestType.Friend:
                    {
                        if (RequestItems.ContainsKey(eRequestType.Friend))
                        {
                            RsDBRequestItem dbRequestItem =  RsNetFunction.GetSearchFriendRequest(dbUser);
                            if (dbRequestItem != null)
                            {
                                RequestItems[eRequestType.Friend].Add(dbRequestItem.UniqueKey, dbRequestItem);
                                return dbRequestItem;
                            }
                        }
                    }
                    break;
                case eRequestType.Npc:
                    {
                        //굿필링수치에도 체크하고, 레벨도 조건 체크해서 되는 NPC들 중, 제한된 갯수 만큼 랜덤하게만 넣는다
                        List<DBC_RequestData> alldata = DBC_RequestData.GetAll();
                        // Computed once before the loop; the board is not changed inside it.
                        bool containNpcRequest = (RequestItems != null && RequestItems.ContainsKey(eRequestType.Npc));

                        int keychecker = 0;
                        Dictionary<int, int> possibleRequestIds = new Dictionary<int, int>();
                        foreach (DBC_RequestData value in alldata)
                        {
                            if (value.RequestType == (int)eRequestType.Npc)
                            {
                                //굿필링조건, 레벨조건 확인.
                                if (!IsPossibleNpcRequest(value))
                                {
                                    continue;
                                }

                                // 같은 npc의 요청은 추가하지 못하게 넣어준다.
                                bool already_contain = false;
                                // 같은 npcid를 가진 request가 있는지 index를 모르니, value로 검색하고, key를 반환. 배열이 전체검색이라서 그냥 for문이 빠를수도..) 쪼금 조잡한디..
                                if (containNpcRequest)
                                {
                                    foreach (KeyValuePair<long, RsDBRequestItem> pair in RequestItems[eRequestType.Npc])
                                    {
                                        if (pair.Value.RequestDataId == value.RequestId)
                                        {
                                            already_contain = true;
                                            break;
                                        }
                                    }
                                }

                                bool will_not_compaet = EndNpcRequestIds.ContainsKey(value.RequestId) == true ? true : false;

                                if (already_contain == false && will_not_compaet == false)
                                {
                                    // Nothing is removed here, so keys stay contiguous from 0 and
                                    // the random number can be used directly as the key.
                                    possibleRequestIds.Add(keychecker, value.RequestId);
                                    ++keychecker;
                                }
                            }
                        }

                        if (possibleRequestIds.Count > 0)
                        {
                            //하나만 무작위로 뽑아서
                            int randoomnumber = RsNetRandom.CreateRandomNumber(0, possibleRequestIds.Count);
                            // AddNpcRequest returns null when RequestItems is null, so this path
                            // also yields null for an unbuilt board.
                            return AddNpcRequest(dbUser.Profile.UserID, possibleRequestIds[randoomnumber]);
                            
                        }
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// If the friend's request with this key is no longer found, a fresh friend request is
        /// added through dbUser.Request and returned in AddRequestItem. IsPassRequest is true when
        /// the original is still found or a replacement was added, and false otherwise.
        /// AddRequestItem is untouched unless a replacement was made, and the stale item is not
        /// removed here.
        /// </summary>
        public void CheckFriendRequest(RsDBUser dbUser, RsDBRequestItem dbRequestItem, ref RsDBRequestItem AddRequestItem, ref bool IsPassRequest)
        {
            //로그인할때, 자신이 보낸 요청이 친구수락해서 지워졌는지, 기존요청이 아닌 친구가 요청한 요청에서, 자신이 보낸요청이면 보냈다고 체크.
            if(!RsNetFunction.FindFriendRequest(dbRequestItem.UserId, dbRequestItem.UniqueKey))
            {
                RsDBRequestItem NewItem = dbUser.Request.AddNewRequest(dbUser, eRequestType.Friend);
                if(NewItem != null)
                {
                    IsPassRequest = true;
                    AddRequestItem = NewItem;
                }
                else
                {
                    IsPassRequest = false;
                }
                
            }
            else
            {
                IsPassRequest = true;
            }
        }

        /// <summary>
        /// Returns null for an unbuilt board, a missing type or an unknown key, and never throws on
        /// those.
        /// </summary>
        public RsDBRequestItem FindRequest(eRequestType RequestType, long RequestUniqueKey)
        {
            if (RequestItems != null && RequestItems.ContainsKey(RequestType) && RequestItems[RequestType].ContainsKey(RequestUniqueKey))
            {
                return RequestItems[RequestType][RequestUniqueKey];
            }
            return null;
        }

        /// <summary>
        /// Returns whichever Me entry the dictionary enumerates first, or null when there is none.
        /// </summary>
        public RsDBRequestItem FindMyRequestItem()
        {
            if(RequestItems != null && RequestItems.ContainsKey( eRequestType.Me ) && RequestItems[eRequestType.Me].Count > 0 )
            {
                foreach( KeyValuePair<long, RsDBRequestItem> pair in RequestItems[eRequestType.Me] )
                {
                    return pair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the live inner dictionary, so the caller's changes change the board. Returns
        /// null when the Me list is missing or empty.
        /// </summary>
        public Dictionary<long, RsDBRequestItem> FindMyRequestList()
        {
            if(RequestItems != null && RequestItems.ContainsKey( eRequestType.Me ) && RequestItems[eRequestType.Me].Count > 0 )
            {
                return RequestItems[eRequestType.Me];
            }
            return null;
        }

        /// <summary>
        /// The result is keyed by request unique key. An empty dictionary means no Friend requests.
        /// Null means at least one requesting friend's info was not found, and the infos already
        /// gathered are discarded.
        /// </summary>
        public Dictionary<long, RsFriendInfo> GetRequestFriendInfo(RsDBUser dbUser)
        {
            Dictionary<long, RsFriendInfo> FriendInfos = new Dictionary<long, RsFriendInfo>();
            if(RequestItems != null && RequestItems.ContainsKey( eRequestType.Friend ) && RequestItems[eRequestType.Friend].Count > 0 )
            {
                foreach(KeyValuePair<long, RsDBRequestItem> pair in RequestItems[ eRequestType.Friend ])
                {
                    RsFriendInfo Info = RsNetFunction.GetFriendInfo(dbUser, pair.Value.UserId);
                    if(Info == null)
                    {
                        return null;
                    }
                    FriendInfos.Add(pair.Key, Info);
                }
            }

            return FriendInfos;
        }

        /// <summary>
        /// Builds the item with a key from RsKeyGenerator and files it under its type, creating
        /// that list on demand. On an unbuilt board it returns null and the item is not stored.
        /// </summary>
        public RsDBRequestItem AddRequest(string userid, eRequestType RequestType, int ItemId, int ItemCount, int RewardValue, int CommissionValue)
        {
            long NewKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddRequest");
            RsDBRequestItem dbRequestItem = new RsDBRequestItem(userid, NewKey, RequestType, ItemId, ItemCount, RewardValue, CommissionValue);
            if (RequestItems != null)
            {
                if (!RequestItems.ContainsKey(RequestType))
                {
                    RequestItems.Add(RequestType, new Dictionary<long, RsDBRequestItem>());
                }
                RequestItems[RequestType].Add(NewKey, dbRequestItem);
                return dbRequestItem;
            }
            return null;
        }

        /// <summary>
        /// Works like AddRequest but for an NPC table row. The item carries only RequestDataId; its
        /// required item and rewards are read from the table when it is checked and rewarded.
        /// </summary>
        public RsDBRequestItem AddNpcRequest(string userid, int RequestDataId)
        {
            long NewKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddNpcRequest");
            RsDBRequestItem dbRequestItem = new RsDBRequestItem(NewKey, RequestDataId);
            if (RequestItems != null)
            {
                if (!RequestItems.ContainsKey(eRequestType.Npc))
                {
                    RequestItems.Add(eRequestType.Npc, new Dictionary<long, RsDBRequestItem>());
                }
                RequestItems[eRequestType.Npc].Add(NewKey, dbRequestItem);
                return dbRequestItem;
            }
            return null;
        }
    }


    /// <summary>
    /// A single request. Numeric fields sit in SafeInt or SafeInt64 wrappers that are read and
    /// written only through the properties below.
    /// </summary>
    [Version(1)]
    public class RsDBRequestItem : RsDBVersion, System.ICloneable
    {
        public eRequestType RequestType = eRequestType.None;
        public eOtherRequestState RequestState = new eOtherRequestState();
        public string UserId = null;
        SafeInt64 m_UniqueKey = new SafeInt64();
        public DateTime WaitEndTime = new DateTime();//요청 인연해결 완료-보상받을 수 있게 쿨타임 시작시점

        SafeInt m_ItemId = new SafeInt();
        SafeInt m_ItemCount = new SafeInt();
        SafeInt m_RewardValue = new SafeInt();
        SafeInt m_CommissionValue = new SafeInt(); // 수수료
        SafeInt m_RequestDataId = new SafeInt();//Npc요청 ID

        public RsDBRequestItem(){}

        //Me요청
        public RsDBRequestItem(string UserId, long UniqueKey, eRequestType RequestType, int ItemId, int ItemCount, int RewardValue, int CommissionValue)
        {
            // AddRequest uses this constructor for any type it is given, not only Me.
            // RequestDataId stays 0 here.
            this.UserId = UserId;
            this.RequestState = eOtherRequestState.Normal;
            this.UniqueKey = UniqueKey;
            this.RequestType = RequestType;
            this.ItemId = ItemId;
            this.ItemCount = ItemCount;
            this.RewardValue = RewardValue;
            this.CommissionValue = CommissionValue;
        }

        // Npc요청
        public RsDBRequestItem(long UniqueKey, int RequestDataId)
        {
            // NPC items leave UserId null and the item, count, reward and commission at 0.
            // CheckRequestProduct and RewardRequest read those values from the table row through
            // RequestDataId instead.
            this.RequestState = eOtherRequestState.Normal;
            this.UniqueKey = UniqueKey;
            this.RequestType = eRequestType.Npc;
            this.RequestDataId = RequestDataId;
        }

        public long UniqueKey
        {
            get { return m_UniqueKey.Get(); }
            set
            {
                m_UniqueKey.Set(value);
            }
        }

        public int ItemId
        {
            get { return m_ItemId.Get(); }
            set
            {
                m_ItemId.Set(value);
            }
        }

        public int ItemCount
        {
            get { return m_ItemCount.Get(); }
            set
            {
                m_ItemCount.Set(value);
            }
        }

        public int RewardValue
        {
            get { return m_RewardValue.Get(); }
            set
            {
                m_RewardValue.Set(value);
            }
        }

        public int CommissionValue
        {
            get { return m_CommissionValue.Get(); }
            set
            {
                m_CommissionValue.Set(value);
            }
        }

        public int RequestDataId
        {
            get { return m_RequestDataId.Get(); }
            set
            {
                m_RequestDataId.Set(value);
            }
        }

        /// <summary>
        /// Starts the Wait cooldown: with a REQUEST_WAIT_TIME_SECOND of 3600, the item can return
        /// to Normal one hour from now. It does not set RequestState to Wait itself.
        /// </summary>
        public void SetWaitEndTime()
        {
            WaitEndTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, 0, RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
        }
        /// <summary>
        /// Applies the same expiry rule that CheckRequestItems applies to the whole board; items
        /// not in Wait are untouched.
        /// </summary>
        public void CheckWaitTime()
        {
            if(RequestState == eOtherRequestState.Wait && WaitEndTime <= RsTimeSystem.UtcNow)
            {
                RequestState = eOtherRequestState.Normal;
            }
        }

        // 서버 => 클라이언트 복사시 Clone 호출
        public System.Object Clone()
        {
            System.Object copyobj = this.MemberwiseClone();

            // SafeType 은 shallow copy가 된다

            return copyobj;
        }
    }
}
