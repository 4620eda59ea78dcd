using System;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;
namespace ZenteDex.GameContext
{
    /// <summary>
    /// Singleton request board context. Valrinor network data is kept in three dictionaries keyed by
    /// server ids; other data is kept in RequestItems, grouped by request type.
    /// </summary>
    public class CDRequest : Context
    {
        /// <summary>
        /// Null until the first read of Get.
        /// </summary>
        static CDRequest m_instance = null;
        /// <summary>
        /// The instance is created on first access, and every later caller shares it along with all
        /// its dictionaries and the timer.
        /// </summary>
        public static CDRequest Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDRequest();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// These stay null until SetValrinorMyRequests receives the matching list, so Add and Remove
        /// calls before then throw.
        /// </summary>
        public Dictionary<string, CDRequestItem> ValrinorMyRequests;
        /// <summary>
        /// Friend requests are keyed by the string request id, like the caller's own requests.
        /// </summary>
        public Dictionary<string, CDRequestItem> ValrinorFriendRequests;
        /// <summary>
        /// NPC requests use a long id instead of a string.
        /// </summary>
        public Dictionary<long, CDRequestItem> ValrinorNpcRequests;

        // Key == RequestType
        private Dictionary<eRequestType, Dictionary<long, CDRequestItem>> RequestItems;
        /// <summary>
        /// Drives the refresh of the request list when UpdateTime is reached, in non-Valrinor modes
        /// only.
        /// </summary>
        public CDUpdateTimer UpdateTimer = new CDUpdateTimer();
        /// <summary>
        /// The default DateTime here is the minimum value, so any real time assigned later counts
        /// as a change and passes the inequality check in the setter.
        /// </summary>
        private DateTime m_UpdateTime = new DateTime();
        public DateTime UpdateTime
        {
            get
            {
                return m_UpdateTime;
            }
            set
            {
                // Assigning the same time again does nothing, so the timer is not re-armed for an
                // unchanged time.
                if (m_UpdateTime != value)
                {
                    m_UpdateTime = value;
                    // In Valrinor mode the time is stored but no refresh timer is scheduled.
                    if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                        return;

                    // The timer is only scheduled after the new value is stored. SetUpdateTimer
                    // therefore receives the updated m_UpdateTime together with the list-request
                    // action.
                    if (UpdateTimer != null)
                    {
                        UpdateTimer.SetUpdateTimer(m_UpdateTime, RsUIMode.WindowRequestMain._Get_Request_List);
                    }
                }
            }
        }

        /// <summary>
        /// Each list is handled on its own. A null list leaves that dictionary as it was, including
        /// its old contents or null. A non-null list replaces the dictionary with a new one, so
        /// earlier entries of that kind are dropped.
        /// </summary>
        public void SetValrinorMyRequests(List<UserPlayerRequest> myRequests, List<UserPlayerRequest> friendRequests, List<UserNpcRequest> npcRequests)
        {
            if (myRequests != null)
            {
                ValrinorMyRequests = new Dictionary<string, CDRequestItem>();
                foreach (var request in myRequests)
                {
                    AddValrinorMyRequest(request);
                }
            }
            if (friendRequests != null)
            {
                ValrinorFriendRequests = new Dictionary<string, CDRequestItem>();
                foreach (var request in friendRequests)
                {
                    // A friend request is skipped when its requester is blocked by the player or
                    // is blocking the player. Such entries never reach AddValrinorFriendRequest.
                    if (CDFriend.Get.IsBlockValrinorFriend(request.requester) || CDFriend.Get.IsBlockerValrinorFriend(request.requester))
                        continue;
                    AddValrinorFriendRequest(request);
                }
            }
            if (npcRequests != null)
            {
                ValrinorNpcRequests = new Dictionary<long, CDRequestItem>();
                foreach (var request in npcRequests)
                {
                    AddValrinorNpcRequest(request);
                }
            }
        }

        /// <summary>
        /// A new CDRequestItem is always built and returned. If the id is already present, the
        /// stored entry is kept and the returned item is not in the dictionary. For example, a
        /// second request with id "a" returns a fresh object while the first "a" stays stored.
        /// </summary>
        public CDRequestItem AddValrinorMyRequest(UserPlayerRequest request)
        {
            CDRequestItem requestItem = new CDRequestItem(request);

            if (ValrinorMyRequests.ContainsKey(request.id) == false)
            {
                ValrinorMyRequests.Add(request.id, requestItem);
            }
            return requestItem;
        }

        /// <summary>
        /// Returns null without adding anything when CDFriend has no info for the requester.
        /// Callers must check for null before using the result.
        /// </summary>
        public CDRequestItem AddValrinorFriendRequest(UserPlayerRequest request)
        {
            ValrinorFriendInfo friendInfo = CDFriend.Get.GetValrinorFriendInfo(request.requester);
            if(friendInfo == null)
            {
                RsDebug.LogError("CDRequest.Get.AddValrinorMyRequest ValrinorFriendInfo is Not Found! playerId :{0}", request.playerId);
                return null;
            }
            // The item is built as a Friend type and carries the Valrinor friend info, which
            // NickName reads later.
            CDRequestItem requestItem = new CDRequestItem(request, eRequestType.Friend, friendInfo);

            if (ValrinorFriendRequests.ContainsKey(request.id) == false)
            {
                ValrinorFriendRequests.Add(request.id, requestItem);
            }
            return requestItem;
        }

        public CDRequestItem AddValrinorNpcRequest(UserNpcRequest request)
        {
            CDRequestItem requestItem = new CDRequestItem(request);

            if (ValrinorNpcRequests.ContainsKey(request.id) == false)
            {
                ValrinorNpcRequests.Add(request.id, requestItem);
            }
            return requestItem;
        }

        /// <summary>
        /// A null or empty id returns false before the dictionary is touched. A missing id also
        /// returns false.
        /// </summary>
        public bool RemoveValrinorMyRequest(string UserRequestId)
        {
            if ((string.IsNullOrEmpty(UserRequestId) == false) &&
                (ValrinorMyRequests.ContainsKey(UserRequestId) == true))
            {
                ValrinorMyRequests.Remove(UserRequestId);
                return true;
            }
            return false;
        }

        public bool RemoveValrinorFriendRequest(string UserRequestId)
        {
            if ((string.IsNullOrEmpty(UserRequestId) == false) &&
                (ValrinorFriendRequests.ContainsKey(UserRequestId) == true))
            {
                ValrinorFriendRequests.Remove(UserRequestId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the matching keys first and removes them in a second loop, because removing
        /// from a Dictionary while enumerating it throws. The returned list holds PlayerId once per
        /// removed request. For example, two requests from "p1" give ["p1", "p1"], and no match
        /// gives an empty list.
        /// </summary>
        public List<string> RemoveValrinorFriendRequestByPlayerId(string PlayerId)
        {
            List<string> removedFriendPlayers = new List<string>();
            List<string> removeKeys = new List<string>();
            foreach (var requestItem in ValrinorFriendRequests)
            {
                // Null items and items without a UserRequest are passed over rather than compared.
                if (requestItem.Value != null &&
                    requestItem.Value.UserRequest != null &&
                    requestItem.Value.UserRequest.requester == PlayerId)
                {
                    removedFriendPlayers.Add(requestItem.Value.UserRequest.requester);
                    removeKeys.Add(requestItem.Key);
                }
            }

            foreach(string key in removeKeys)
            {
                if(ValrinorFriendRequests.ContainsKey(key))
                {
                    ValrinorFriendRequests.Remove(key);
                }
            }
            return removedFriendPlayers;
        }

        /// <summary>
        /// Returns true only when the id was present and was removed.
        /// </summary>
        public bool RemoveValrinorNpcRequest(long NpcRequestId)
        {
            if (ValrinorNpcRequests.ContainsKey(NpcRequestId) == true)
            {
                ValrinorNpcRequests.Remove(NpcRequestId);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// When the DB data has no items, only UpdateTime is refreshed and the existing
        /// RequestItems are kept. Calling SetRequestItems in that case would replace them with an
        /// empty dictionary.
        /// </summary>
        public void SetByDB(RsDBRequest dbRequest)
        {
            if ((dbRequest.RequestItems != null))
            {
                SetRequestItems(dbRequest);
            }
            else
            {
                UpdateTime = dbRequest.UpdateTime;
            }
        }

        /// <summary>
        /// UpdateTime is assigned first, which may schedule the refresh timer, and RequestItems is
        /// then replaced outright. Friend items are added only when FriendInfoDict is supplied and
        /// holds the item's key. Without the dictionary, friend items are left out with no log.
        /// </summary>
        public void SetRequestItems(RsDBRequest dbRequest, Dictionary<long, RsFriendInfo> FriendInfoDict = null)
        {
            UpdateTime = dbRequest.UpdateTime;
            RequestItems = new Dictionary<eRequestType, Dictionary<long, CDRequestItem>>();

            if (dbRequest.RequestItems == null)
                return;

            // The outer key of dbRequest.RequestItems is not used. Each item goes into the bucket
            // named by its own RequestType.
            foreach (var requestValue in dbRequest.RequestItems)
            {
                foreach (var itemValue in requestValue.Value)
                {
                    if (itemValue.Value.RequestType == eRequestType.Npc)
                    {
                        AddNpcRequestItem(itemValue.Value);
                    }
                    else if(itemValue.Value.RequestType == eRequestType.Friend)
                    {
                        if(FriendInfoDict != null)
                        {
                            // The friend info is looked up by the inner dictionary key, not by
                            // UserId. UserId only appears in the error message.
                            if (FriendInfoDict.ContainsKey(itemValue.Key) == true)
                            {
                                AddRequestItem(itemValue.Value, FriendInfoDict[itemValue.Key]);
                            }
                            else
                            {
                                RsDebug.LogError("RequestType.FriendRequestItem RsFriendInfo Is Not Found! FriendUserId :{0}", itemValue.Value.UserId);
                            }
                        }                        
                    }
                    else
                    {
                        // Any type other than Npc and Friend, including Me, is added through
                        // AddRequestItem without friend info.
                        AddRequestItem(itemValue.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when no data is loaded, when the type has no bucket, or when the key is
        /// absent. A bucket left empty after removal stays in RequestItems.
        /// </summary>
        public bool RemoveRequestItem(eRequestType RequestType, long UniqueKey)
        {
            if ((RequestItems != null) && (RequestItems.ContainsKey(RequestType)))
            {
                if (RequestItems[RequestType].ContainsKey(UniqueKey))
                {
                    RequestItems[RequestType].Remove(UniqueKey);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null item is ignored. Types other than Me, Friend and Npc fall through the switch and
        /// are not added, unlike in SetRequestItems.
        /// </summary>
        public void AddNewRequestItem(RsDBRequestItem dbRequestItem, RsFriendInfo friendInfo = null)
        {
            if (dbRequestItem == null)
                return;

            switch (dbRequestItem.RequestType)
            {
                case eRequestType.Me:
                case eRequestType.Friend:
                    AddRequestItem(dbRequestItem, friendInfo);
                    break;
                case eRequestType.Npc:
                    AddNpcRequestItem(dbRequestItem);
                    break;
            }
        }

        // 대기 시간 지난 요청을 완료했을 때
        public void PassWaitTimeRequest(eRequestType RequestType, long UniqueKey)
        {
            // Sets the state to Normal without checking WaitEndTime. Missing data or keys are
            // ignored without a result.
            if ((RequestItems != null) && (RequestItems.ContainsKey(RequestType)))
            {
                if (RequestItems[RequestType].ContainsKey(UniqueKey))
                {
                    RequestItems[RequestType][UniqueKey].RequestState = eOtherRequestState.Normal;

                }
            }
        }

        /// <summary>
        /// Requires RequestItems to be loaded first. Dictionary.Add throws on a duplicate
        /// UniqueKey, unlike the Valrinor add methods.
        /// </summary>
        public CDRequestItem AddRequestItem(RsDBRequestItem dbRequestItem, RsFriendInfo friendInfo = null)
        {            
            // The full DB constructor starts the countdown itself when the state is Wait.
            CDRequestItem cdRequestItem = new CDRequestItem(dbRequestItem.UserId,
                                                            dbRequestItem.UniqueKey,
                                                            dbRequestItem.RequestType,
                                                            dbRequestItem.RequestState,
                                                            dbRequestItem.ItemId,
                                                            dbRequestItem.ItemCount, 
                                                            dbRequestItem.RewardValue, 
                                                            dbRequestItem.CommissionValue,
                                                            dbRequestItem.WaitEndTime);

            if (friendInfo != null)
            {
                cdRequestItem.SetFriendInfo(friendInfo);
            }
            
            // Creates the bucket for a type the first time an item of that type arrives.
            if (RequestItems.ContainsKey(dbRequestItem.RequestType) == false)
                RequestItems.Add(dbRequestItem.RequestType, new Dictionary<long, CDRequestItem>());
            RequestItems[dbRequestItem.RequestType].Add(dbRequestItem.UniqueKey, cdRequestItem);
            return cdRequestItem;
        }

        /// <summary>
        /// NPC items store only the key, state, data id and wait end time. ItemId and ItemCount
        /// then come from the backing fields, which are never set here.
        /// </summary>
        public CDRequestItem AddNpcRequestItem(RsDBRequestItem dbRequestItem)
        {
            CDRequestItem cdRequestItem = new CDRequestItem(dbRequestItem.UniqueKey, dbRequestItem.RequestState, dbRequestItem.RequestDataId, dbRequestItem.WaitEndTime);                                                         

            if (RequestItems.ContainsKey(dbRequestItem.RequestType) == false)
                RequestItems.Add(dbRequestItem.RequestType, new Dictionary<long, CDRequestItem>());
            RequestItems[dbRequestItem.RequestType].Add(dbRequestItem.UniqueKey, cdRequestItem);
            return cdRequestItem;
        }
        
        /// <summary>
        /// Returns true when nothing has been loaded yet or when the refresh time has been reached.
        /// For example, an UpdateTime of 12:00 and a current time of 12:00 gives true, because the
        /// comparison is &lt;=.
        /// </summary>
        public bool CheckIsUpdateNow()
        {
            if ((RequestItems == null) || (UpdateTime <= RsTimeSystem.UtcNow))
                return true;

            return false;
        }

        /// <summary>
        /// If the data is not loaded, or the network kind is neither Valrinor nor Client, signing up
        /// is refused.
        /// </summary>
        public bool IsPossibleRequestSignUp()
        {
            if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                if (ValrinorMyRequests != null)
                {
                    // The limit counts all of the player's own Valrinor requests, whatever their
                    // state.
                    return ValrinorMyRequests.Count < RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT;
                }
            }
            else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
            {
                if (RequestItems != null)
                {
                    // If no Me bucket exists yet, the count is treated as zero.
                    if (RequestItems.ContainsKey(eRequestType.Me) == false)
                        return 0 < RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT;
                    return RequestItems[eRequestType.Me].Count < RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT;
                }
            }
            return false;
        }

        /// <summary>
        /// Before returning, any Wait entry whose WaitEndTime has passed is set to Normal. The live
        /// dictionary is returned rather than a copy, and the result is null if no data is loaded.
        /// </summary>
        public Dictionary<eRequestType, Dictionary<long, CDRequestItem>> GetRequestItems()
        {
            if (RequestItems != null)
            {
                foreach (var requestValue in RequestItems)
                {
                    foreach (var itemValue in requestValue.Value)
                    {
                        // For example, an entry with WaitEndTime 12:00 read at 12:01 comes back as
                        // Normal even if its timer has not fired yet.
                        if (itemValue.Value.RequestState == eOtherRequestState.Wait && itemValue.Value.WaitEndTime <= RsTimeSystem.UtcNow)
                            itemValue.Value.RequestState = eOtherRequestState.Normal;
                    }
                }
            }
            return RequestItems;
        }
    }
}
