/*
 * Runs request-board and market actions as coroutines: each one shows the packet-wait window,
 * sends one request and yields until the response handler has run, then hides the window again.
 * RsNetwork.Get.Kind picks between typed Valrinor requests and REQ_/RES_ packets. On success the
 * handlers write to the CDRequest and CDMarket caches and the player's profile and inventory, then
 * refresh the request or market windows. Other results return either NextExecute or PassThrough.
 * Static fields shared across the partial class (IsRefreshedGameData, IsAlreadyCompleteRequest,
 * CurrentUserRequestId, CurrentFriendData, CurrentRegisterItemId, CurrentRegisterItemUniqueKey)
 * pass state between a coroutine and its handler, so each coroutine must set them before it
 * yields.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

    public static partial class RsRequest
    {
        /// <summary>
        /// Gives up an NPC or friend request, or cancels the player's own request (Me), on the
        /// Valrinor backend only. The callbacks only set the flags IsRefreshedGameData and
        /// IsAlreadyCompleteRequest; this coroutine acts on them after the request returns.
        /// </summary>
        public static IEnumerator _GiveUp_ValrinorRequest(eRequestType RequestType, string UserPlayerRequestId, long UserNpcRequestId)
        {
            // The wait window opens before the backend check, so it also appears briefly when
            // nothing is sent.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
            
            if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor) {
                // A RequestType other than Npc, Friend or Me sends no request, but the flag check
                // below still runs on whatever the flags already hold.
                if (RequestType == eRequestType.Npc){
                GiveUpUserNpcRequestReq req = new GiveUpUserNpcRequestReq();
                req.npcRequestId = UserNpcRequestId;
                yield return RsNetwork.Get.RequestValrinor<GiveUpUserNpcRequestRes>(req, OnRes_GiveUpUserNpcRequest_Valrinor);
                }else if (RequestType == eRequestType.Friend){
                    GiveUpUserPlayerRequestReq req = new GiveUpUserPlayerRequestReq();
                    req.requestId = UserPlayerRequestId;
            yield return RsNetwork.Get.RequestValrinor<GiveUpUserPlayerRequestRes>(req, OnRes_GiveUpUserPlayerRequest_Valrinor);
                }else if (RequestType == eRequestType.Me){
                    // The handler runs during the yield below and removes the cached entry by this
                    // field, so it must be assigned before the request is sent.
                    CurrentUserRequestId = UserPlayerRequestId;
                    CancelUserPlayerRequestReq req = new CancelUserPlayerRequestReq();
                    req.requestId = UserPlayerRequestId;
            yield return RsNetwork.Get.RequestValrinor<CancelUserPlayerRequestRes>(req, OnRes_CancelUserPlayerRequest_Valrinor);
                }
            // The handlers raise these flags while the request is in flight. If either one is set,
            // the coroutine asks the server for GetMyRequests again so the cached lists match it,
            // and then shows the message.
            if(IsRefreshedGameData || IsAlreadyCompleteRequest )
            {
                var refreshreq = new GetMyRequestsReq();
                yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(refreshreq, OnRes_GetMyRequests_Valrinor);

                // These checks are independent, so both message boxes can appear in one call if
                // both flags were raised.
                if(IsRefreshedGameData)
                {
                    RsString.MsgBox(Ref_MessageBox.Request_Daily_Reset);
                }
                if(IsAlreadyCompleteRequest)
                {
                    RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
                    RsUIMode.WindowRequestMain.UpdateByRequestAccept();
                }
                
                // Both flags are static and are also read by _GetProfile_RequestInfo, so they are
                // cleared here. Otherwise the next call would show a stale message.
                IsRefreshedGameData = false;
                IsAlreadyCompleteRequest = false;
            }

        }
            // Runs on every path, including when the backend is not Valrinor and nothing was sent, so
            // the wait window is always closed.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }

        /// <summary>
        /// REFRESHED_GAME_DATA only raises the flag, and the coroutine does the refetch and shows
        /// the message. On SUCCESS the abandoned NPC request from the server replaces the cached
        /// one: it is removed by id and then added back, so the same id is not cached twice.
        /// </summary>
        private static eCommonResponse OnRes_GiveUpUserNpcRequest_Valrinor(Ref_CmdResult cmdResult, GiveUpUserNpcRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA) 
            {
                IsRefreshedGameData = true;
                return eCommonResponse.PassThrough;
            }
            else if (cmdResult != Ref_CmdResult.SUCCESS) 
                return eCommonResponse.NextExecute;

            // When no abandoned request comes back, the cache and window stay as they are, but
            // LateUpdateInfo still runs.
            if (data.abandonedNpcRequest != null){
                CDRequest.Get.RemoveValrinorNpcRequest(data.abandonedNpcRequest.id);
                CDRequest.Get.AddValrinorNpcRequest(data.abandonedNpcRequest);
                RsUIMode.WindowRequestMain.UpdateByRequestAccept();
            }
            

            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// Follows the NPC handler, plus one extra case: SOCIAL_ALREADY_COMPLETE_REQUEST raises
        /// IsAlreadyCompleteRequest. The coroutine then refetches the lists and shows
        /// Request_Failed_Already_Done.
        /// </summary>
        private static eCommonResponse OnRes_GiveUpUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, GiveUpUserPlayerRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA) 
            {
                IsRefreshedGameData = true;
                return eCommonResponse.PassThrough;
            }else if(cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST)
            {
                IsAlreadyCompleteRequest = true;
                return eCommonResponse.PassThrough;
            }
            else if (cmdResult != Ref_CmdResult.SUCCESS) 
                return eCommonResponse.NextExecute;

            // The abandoned friend request is swapped into the cache in the same remove-then-add
            // order as for NPC requests.
            if (data.abandonedPlayerRequest != null)
            {
                CDRequest.Get.RemoveValrinorFriendRequest(data.abandonedPlayerRequest.id);
                CDRequest.Get.AddValrinorFriendRequest(data.abandonedPlayerRequest);
                RsUIMode.WindowRequestMain.UpdateByRequestAccept();
            }
            

            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// Handles cancelling the player's own request. LEAVED_PLAYER and
        /// SOCIAL_ALREADY_COMPLETE_REQUEST both raise IsAlreadyCompleteRequest, so they lead to the
        /// same refetch and already-done message. Any result not listed here returns NextExecute.
        /// </summary>
        private static eCommonResponse OnRes_CancelUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, CancelUserPlayerRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA) 
            {
                IsRefreshedGameData = true;
                return eCommonResponse.PassThrough;
            }
            else if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
            {
                // This Result Action = Play "OK" Message Box
                IsAlreadyCompleteRequest = true;
                return eCommonResponse.PassThrough;
            }
            else if (cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST)
            {
                // This Result Action = Play "OK" Message Box
                IsAlreadyCompleteRequest = true;
                return eCommonResponse.PassThrough;
            }
            else if (cmdResult == Ref_CmdResult.SUCCESS)
            {
                // Removes by CurrentUserRequestId, which _GiveUp_ValrinorRequest sets just before
                // sending this request.
                CDRequest.Get.RemoveValrinorMyRequest(CurrentUserRequestId);
                RsUIMode.WindowRequestMain.UpdateByRequestAccept();              
                if(cmdResult == Ref_CmdResult.SUCCESS)
                {
                    // The response carries the player's money after the cancel, and it is written
                    // into the profile before LateUpdateInfo runs.
                    RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
                }
                RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
                return eCommonResponse.PassThrough;
            }
            else
            {
                // network operate
                return eCommonResponse.NextExecute;
            }
        }

        /// <summary>
        /// Opens the info view for a friend's request. If IsBlockValrinorFriend is true for that
        /// player id, only Block_User_Profile_Failed is shown and nothing is sent. If
        /// IsBlockerValrinorFriend is true, the case is handled as an already-completed request:
        /// the lists are refetched and the already-done message is shown, again without a profile
        /// request.
        /// </summary>
        public static IEnumerator _GetProfile_RequestInfo(RsUILayoutRequestFriendSlot.RequestFriendSlotData FriendData)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
            
            if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor) {
                if(CDFriend.Get.IsBlockValrinorFriend(FriendData.cdRequestItem.valrinorFriendInfo.briefProfile.playerId))
                {
                    RsString.MsgBox(Ref_MessageBox.Block_User_Profile_Failed);
                }
                else if(CDFriend.Get.IsBlockerValrinorFriend(FriendData.cdRequestItem.valrinorFriendInfo.briefProfile.playerId))
                {
                    IsAlreadyCompleteRequest = true;
                }
                else
                {
                    // Stored before the yield because the response handler fills the info window
                    // from this slot data rather than from its own arguments.
                    CurrentFriendData = FriendData;

                    GetProfileReq req = new GetProfileReq();
                    req.targetPlayerId = FriendData.cdRequestItem.valrinorFriendInfo.briefProfile.playerId;
                    yield return RsNetwork.Get.RequestValrinor<GetProfileRes>(req, OnRes_GetProfile_RequestInfo_Valrinor);
                }

            // IsAlreadyCompleteRequest can come from the blocker branch above or from the handler
            // on LEAVED_PLAYER.
            if(IsAlreadyCompleteRequest)
            {
                var refreshreq = new GetMyRequestsReq();
                yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(refreshreq, OnRes_GetMyRequests_Valrinor);

                if(IsAlreadyCompleteRequest)
                {
                    RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
                    RsUIMode.WindowRequestMain.UpdateByRequestAccept();
                }

                // Cleared for the same reason as in _GiveUp_ValrinorRequest: the static flag would
                // otherwise leak into the next request call.
                IsAlreadyCompleteRequest = false;
            }

            }
            
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }

        /// <summary>
        /// LEAVED_PLAYER only raises the flag for the coroutine. SUCCESS fills the request info
        /// window from CurrentFriendData, the fetched profile and the equipped dressroom items.
        /// </summary>
        static eCommonResponse OnRes_GetProfile_RequestInfo_Valrinor(Ref_CmdResult cmdResult, GetProfileRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if(cmdResult == Ref_CmdResult.LEAVED_PLAYER) {
                IsAlreadyCompleteRequest = true;
                return eCommonResponse.PassThrough;
            }
            
            if(cmdResult != Ref_CmdResult.SUCCESS) {
                return eCommonResponse.NextExecute;
            }

            RsUIMode.WindowRequestInfo.SetRequestInfoByFriend(CurrentFriendData, data.profile, data.equipedDressroomItems);

            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// Path for the non-Valrinor backend.
        /// </summary>
        public static IEnumerator _GiveUp_Request(eRequestType RequestType, long RequestUniqueKey)
        {
            // No backend check is made here: this coroutine always sends the REQ_REQUEST_GIVEUP
            // packet.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

            REQ_REQUEST_GIVEUP req = new REQ_REQUEST_GIVEUP();
            req.RequestType = RequestType;
            req.RequestUniqueKey = RequestUniqueKey;
            yield return RsNetwork.Get.Request<RES_REQUEST_GIVEUP>(req, Res_RequestGiveUp);

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }
    
        /// <summary>
        /// Connection failures, timeouts and connect errors return PassThrough with no state
        /// changed. On success the handler applies the returned profile and inventory changes,
        /// swaps the given-up item for its replacement in CDRequest and refreshes the request
        /// window.
        /// </summary>
        public static eCommonResponse Res_RequestGiveUp(Ref_CmdResult cmdResult, RES_REQUEST_GIVEUP res, EventArgs args)
        {
            if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
                return eCommonResponse.PassThrough;
            if (cmdResult != Ref_CmdResult.SUCCESS)
                return eCommonResponse.NextExecute;

            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox);
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

            // The item removed is the one named by the response's Remove_ fields, not the key
            // passed to _GiveUp_Request. It is removed before the replacement is added.
            CDRequest.Get.RemoveRequestItem(res.Remove_RequestType, res.Remove_RequestUniqueKey);
            CDRequest.Get.AddNewRequestItem(res.AddRequestItem, res.AddFriendInfo);

            RsUIMode.WindowRequestMain.UpdateByRequestAccept();

            // The already-done message is shown only when the removed item was the player's own
            // request and the server reports IsAlreadyDone.
            if (res.Remove_RequestType == eRequestType.Me && res.IsAlreadyDone)
            {
                RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
            }

            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// On Valrinor, an Npc item is reset by NpcRequest.id and a Friend item by UserRequest.id
        /// together with useCash. Other request types send nothing. When the needed request object
        /// is null, an error is logged and no request is sent, but the wait window is still closed
        /// at the end.
        /// </summary>
        public static IEnumerator _Reset_Request(CDRequestItem cdRequestItem, bool useCash = true)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor) {
                if (cdRequestItem.RequestType == eRequestType.Npc)
                {
                    var req = new ResetUserNpcRequestReq();
                    if(cdRequestItem.NpcRequest == null){
                        RsDebug.LogError("_Pass_WaitTime_Request() UserNpcRequest is Null!");
                    }else{
                        req.requestId = cdRequestItem.NpcRequest.id;
                    yield return RsNetwork.Get.RequestValrinor<ResetUserNpcRequestRes>(req, OnRes_ResetUserNpcRequest_Valrinor);
                    }
                    
                }
                else if (cdRequestItem.RequestType == eRequestType.Friend)
                {
                    var req = new ResetUserPlayerRequestReq();
                    if(cdRequestItem.UserRequest == null){
                        RsDebug.LogError("_Pass_WaitTime_Request() UserPlayerRequest is Null!");
                    }else{
                        req.requestId = cdRequestItem.UserRequest.id;
                        // useCash is sent only for friend requests; NPC resets carry no such
                        // field. It defaults to true.
                        req.useCash = useCash;
                    yield return RsNetwork.Get.RequestValrinor<ResetUserPlayerRequestRes>(req, OnRes_ResetUserPlayerRequest_Valrinor);
                    }
                    
                }
            }else{
            // For the non-Valrinor backend, a reset is sent as a pass-wait-time request.
            REQ_REQUEST_PASS_WAIT_TIME req = new REQ_REQUEST_PASS_WAIT_TIME();
            req.RequestType = cdRequestItem.RequestType;
            req.RequestUniqueKey = cdRequestItem.UniqueKey;
            yield return RsNetwork.Get.Request<RES_REQUEST_PASS_WAIT_TIME>(req, Res_RequestPassWaitTime);
            }
            

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }

        /// <summary>
        /// NOT_ENOUGH_PRICE shows the cash shortage box, and SOCIAL_NOT_FOUND_NEW_REQUEST shows
        /// Request_Pass_Failed; both return PassThrough. On SUCCESS all three request lists are
        /// replaced from the response, not just the one reset item, and the window list is rebuilt.
        /// </summary>
        private static eCommonResponse OnRes_ResetUserNpcRequest_Valrinor(Ref_CmdResult cmdResult, ResetUserNpcRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if (cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
            {
                RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
                return eCommonResponse.PassThrough;
            }
            if (cmdResult == Ref_CmdResult.SOCIAL_NOT_FOUND_NEW_REQUEST)
            {
                RsString.MsgBox(Ref_MessageBox.Request_Pass_Failed);
                return eCommonResponse.PassThrough;
            }
            if (cmdResult != Ref_CmdResult.SUCCESS)
                return eCommonResponse.NextExecute;

            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

            CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);
            RsUIMode.WindowRequestMain.SetByUpdateList();

            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
            return eCommonResponse.PassThrough;
        }
        /// <summary>
        /// Handles player-request resets the same way as OnRes_ResetUserNpcRequest_Valrinor: the
        /// same two error messages, the money update and the replacement of all three lists.
        /// </summary>
        private static eCommonResponse OnRes_ResetUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, ResetUserPlayerRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if (cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
            {
                RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
                return eCommonResponse.PassThrough;
            }
            if (cmdResult == Ref_CmdResult.SOCIAL_NOT_FOUND_NEW_REQUEST)
            {
                RsString.MsgBox(Ref_MessageBox.Request_Pass_Failed);
                return eCommonResponse.PassThrough;
            }
            if (cmdResult != Ref_CmdResult.SUCCESS)
                return eCommonResponse.NextExecute;

            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

            CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);
            RsUIMode.WindowRequestMain.SetByUpdateList();

            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// On success the item named by the Update_ fields is first marked as passed. If the server
        /// sent a replacement, the old item is removed and the new one is added.
        /// </summary>
        public static eCommonResponse Res_RequestPassWaitTime(Ref_CmdResult cmdResult, RES_REQUEST_PASS_WAIT_TIME res, EventArgs args)
        {
            if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
                return eCommonResponse.PassThrough;
            if (cmdResult != Ref_CmdResult.SUCCESS)
                return eCommonResponse.NextExecute;

            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);

            CDRequest.Get.PassWaitTimeRequest(res.Update_RequestType, res.Update_RequestUniqueKey);
            if (res.AddRequestItem != null)
            {
                CDRequest.Get.RemoveRequestItem(res.Update_RequestType, res.Update_RequestUniqueKey);
                CDRequest.Get.AddNewRequestItem(res.AddRequestItem, res.AddFriendInfo);
            }

            // When the server reports that the pass did not happen, the item is removed from the
            // cache and Request_Pass_Failed is shown.
            if (!res.IsPassRequest)
            {
                CDRequest.Get.RemoveRequestItem(res.Update_RequestType, res.Update_RequestUniqueKey);
                RsString.MsgBox(Ref_MessageBox.Request_Pass_Failed);
            }

            // All three window refreshes run on every successful response, whether or not the pass
            // went through.
            RsUIMode.WindowRequestMain.SetRequestList();
            RsUIMode.WindowRequestMain.UpdateLayoutScroll();
            RsUIMode.WindowRequestMain.ChangeAnimObject();
            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// Valrinor only. Other backends just toggle the wait window.
        /// </summary>
        public static IEnumerator _SetShareTimeUserPlayerRequest(string requestId)
        {
            // Also runs on other backends, so the window is opened and closed even when nothing is
            // sent.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

            if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor) {
                SetShareTimeUserPlayerRequestReq req = new SetShareTimeUserPlayerRequestReq();
                req.requestId = requestId;

                yield return RsNetwork.Get.RequestValrinor<SetShareTimeUserPlayerRequestRes>(req, OnRes_SetShareTimeUserPlayerRequest_Valrinor);
            }

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }

        /// <summary>
        /// Only the share timeline in the info window is refreshed; no cache or profile data
        /// changes here.
        /// </summary>
        private static eCommonResponse OnRes_SetShareTimeUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, SetShareTimeUserPlayerRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if(cmdResult != Ref_CmdResult.SUCCESS)
                return eCommonResponse.NextExecute;

            RsUIMode.WindowRequestInfo.UpdateByShareTimeLine();

            return eCommonResponse.PassThrough;
        }

        public static IEnumerator _Receive_Request(eRequestType RequestType, long RequestUniqueKey)
        {
            // Like _GiveUp_Request, this coroutine always uses the REQ_/RES_ packet path, whatever
            // RsNetwork.Get.Kind is.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
            
            REQ_REQUEST_RECEIVE req = new REQ_REQUEST_RECEIVE();
            req.RequestType = RequestType;
            req.RequestUniqueKey = RequestUniqueKey;
            yield return RsNetwork.Get.Request<RES_REQUEST_RECEIVE>(req, Res_RequestReceive);

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }

        /// <summary>
        /// Connection failures return PassThrough with nothing changed. On success the inventory
        /// changes are applied, with the PostBox passed along, and the received item is removed
        /// from CDRequest.
        /// </summary>
        public static eCommonResponse Res_RequestReceive(Ref_CmdResult cmdResult, RES_REQUEST_RECEIVE res, EventArgs args)
        {
            if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
                return eCommonResponse.PassThrough;
            if (cmdResult != Ref_CmdResult.SUCCESS)
                return eCommonResponse.NextExecute;

            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox);
            RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

            CDRequest.Get.RemoveRequestItem(res.Remove_RequestType, res.Remove_RequestUniqueKey);

            // When InventoryModifiedInfo.IsAddPost is set, Store_Failed_SendTo_Mailbox is shown
            // before the window refresh.
            if (res.InventoryModifiedInfo.IsAddPost)
            {
                RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox);
            }
            
            RsUIMode.WindowRequestMain.UpdateByRequestAccept();

            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// On either backend the market window is opened only from the success handler, so a failed
        /// fetch leaves it closed.
        /// </summary>
        public static IEnumerator _Get_Market_MyList()
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

            if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor) {
                GetMySalesReq req = new GetMySalesReq();

                yield return RsNetwork.Get.RequestValrinor<GetMySalesRes>(req, OnRes_GetMySales_Valrinor);
            }else{
            REQ_MARKET_MY_LIST req = new REQ_MARKET_MY_LIST();
            yield return RsNetwork.Get.Request<RES_MARKET_MY_LIST>(req, Res_MarketMyList);
            }
            
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }

        /// <summary>
        /// The handler stores the sales list, the market slot info derived from userMarketId and
        /// the sales profile info, all before ShowMarketWindow so the window opens on filled data.
        /// </summary>
        static eCommonResponse OnRes_GetMySales_Valrinor(Ref_CmdResult cmdResult, GetMySalesRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if(cmdResult != Ref_CmdResult.SUCCESS) {
                return eCommonResponse.NextExecute;
            }

            CDMarket.Get.SetValrinorMySales(data.sales);

            CDMarket.Get.SetMyMarketSlotInfo(data.userMarketId);
            CDMarket.Get.SetMarketBuyerProfileInfo(data.salesProfileInfo);

            RsUIMode.WindowMarketMain.ShowMarketWindow();

            return eCommonResponse.PassThrough;
        }
    
        /// <summary>
        /// Path for the non-Valrinor backend: the whole dbMarket record is stored in one call
        /// before the market window is shown.
        /// </summary>
        public static eCommonResponse Res_MarketMyList(Ref_CmdResult cmdResult, RES_MARKET_MY_LIST res, EventArgs args)
        {
            if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
                return eCommonResponse.PassThrough;
            if (cmdResult != Ref_CmdResult.SUCCESS)
                return eCommonResponse.NextExecute;

            CDMarket.Get.SetMyMarketInfo(res.dbMarket);
            RsUIMode.WindowMarketMain.ShowMarketWindow();
            
            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// 마켓 등록신청
        /// </summary>
        public static IEnumerator _Market_SignUp(int ItemId, int ItemCount, int RewardUnitValue, long ItemUniqueKey, int SkinColorIdA, int SkinColorIdB)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
            
            // The item id and unique key are kept in shared static fields before the yield, so
            // they still refer to this item while the response is handled.
            if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor) {
                CurrentRegisterItemId = ItemId;
                CurrentRegisterItemUniqueKey = ItemUniqueKey;
                
                RegisterSaleReq req = new RegisterSaleReq();
                req.itemId = ItemId;
                req.itemCount = ItemCount;
                // RewardUnitValue is sent as the sale price.
                req.itemPrice = RewardUnitValue;
                DBC_ItemData valrinorItemData = DBC_ItemData.GetData(ItemId, true);
                // dressroomItemId is filled only when item data is found and marked IsUnique. For
                // other items, and when GetData returns null, ItemUniqueKey is not sent on this
                // path.
                if (valrinorItemData != null && valrinorItemData.IsUnique)
                {
                    req.dressroomItemId = ItemUniqueKey;
                }

                yield return RsNetwork.Get.RequestValrinor<RegisterSaleRes>(req, OnRes_RegisterSale_Valrinor);
            }else{
            
            // The skin colour ids are sent only on this path; the Valrinor request has no field for
            // them.
            REQ_MARKET_SIGNUP req = new REQ_MARKET_SIGNUP();
            req.ItemId = ItemId;
            req.ItemCount = ItemCount;
            req.RewardUnitValue = RewardUnitValue;
            req.ItemUniqueKey = ItemUniqueKey;
            req.SkinColorIdA = SkinColorIdA;
            req.SkinColorIdB = SkinColorIdB;
            yield return RsNetwork.Get.Request<RES_MARKET_SIGNUP>(req, Res_MarketSignUp);
            }
            // This line is reached on both backend paths, so the wait window is closed after the
            // sign-up response.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        }
    }
