/*
 * Sends packets for the NPC shop, the shop stock time and the request board, then applies the
 * replies to the player's money, inventory, cached shop and request data and the open windows.
 * Each coroutine turns on the packet wait window and branches on RsNetwork.Get.Kind to build a
 * Valrinor packet or a client packet. It yields on the request with a matching reply handler, then
 * turns the wait window off. Most handlers return PassThrough on connection failures and
 * NextExecute on other non-success codes, and on success update data before UI. Some state passes
 * through statics: some are set before a request and read by its handler, others are set by
 * handlers and read by the coroutine after the yield.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static partial class RsRequest
{
  #region [Request - 비공개 상점아이템 구매]

  //----------------------------------------------------------------------------[Res_Get_SetGoods_Client_Event]
  public static eCommonResponse Res_Get_SetGoods_Client(Ref_CmdResult cmdResult, Res_GetSetGoods res, EventArgs args)
  {
    // Connection-level failures return PassThrough without touching the shop, and every other
    // non-success code returns NextExecute; most handlers below open with the same split.
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // The set goods are stored on the shop window before it is opened, so the open process can use
    // them.
    RsUIMode.WindowShop.SettingSetGoods(res);

    RsUIMode.WindowShop.WindowOpenProcess();

    return eCommonResponse.PassThrough;
  }

  #endregion

  #region [Request - 상점 NPC 아이템 리스트]

  //----------------------------------------------------------------------------[_GetShopNpc_GoodsList]
  public static IEnumerator _GetShopNpc_GoodsList(bool IsForceUpdate = false, bool IsLevelup = false)
  {
    // The wait window is turned off only after the yield below, so it stays up for the whole
    // request on either back end.
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
    if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
    {
      // This is kept in a static so the Valrinor response handler, which gets no request context,
      // knows whether to flag new stock.
      ShopNpcUpdateByLevelUp = IsLevelup;

      GetNpcShopGoodsReq req = new GetNpcShopGoodsReq();
      req.isForceUpdate = IsForceUpdate;

      yield return RsNetwork.Get.RequestValrinor<GetNpcShopGoodsRes>(req, Res_GetShopNpcGoodsList_Valrinor);
    }
    else
    {
      // The client packet carries only the force flag; IsLevelup has no effect on this path.
      REQ_GOODS_NPCSHOP req = new REQ_GOODS_NPCSHOP();
      req.IsForceUpdate = IsForceUpdate;

      yield return RsNetwork.Get.Request<RES_GOODS_NPCSHOP>(req, Res_GetShopNpcGoodsList_Client);
    }
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
  }

  //----------------------------------------------------------------------------[Res_GetShopNpcGoodsList_Valrinor]
  public static eCommonResponse Res_GetShopNpcGoodsList_Valrinor(Ref_CmdResult cmdResult, GetNpcShopGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // Money is overwritten with the server value. The goods then go to the local shop store and to
    // CDShopNpc, together with the time the packet was received.
    RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
    RsGlobalLocalDBMgr.Get.ShopNpcLocal.SetShopNpc(res.npcShopItems);
    CDShopNpc.Get.SetShopNpcGoods(res.npcShopItems, RsNetwork.PacketRecvServerTime);

    // When the shop window is hidden, only its IsUpdateList flag is cleared and nothing is
    // redrawn. When it is shown, the local store is cleared with false and the window is rebuilt
    // at once.
    if (!RsUIMode.WindowShopNpc.IsShowState)
      RsUIMode.WindowShopNpc.IsUpdateList = false;
    else
    {
      RsGlobalLocalDBMgr.Get.ShopNpcLocal.ClearShopNpcLocal(false);
      RsUIMode.WindowShopNpc.UpdateShopNpcWindow();
    }

    // ShopNpcUpdateByLevelUp is read here but not reset, so it keeps whatever the latest
    // _GetShopNpc_GoodsList call stored.
    if (ShopNpcUpdateByLevelUp)
    {
      RsGlobalLocalDBMgr.Get.ShopNpcLocal.AddNewRefresh();
      RsUIMode.WindowShopNpc.SetNewGoodsStocked(true);
    }

    return eCommonResponse.PassThrough;
  }

  //----------------------------------------------------------------------------[Res_GetShopNpcGoodsList_Quest_Valrinor]
  public static eCommonResponse Res_GetShopNpcGoodsList_Quest_Valrinor(Ref_CmdResult cmdResult, GetNpcShopGoodsRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // Unlike the list handler above, this one updates only money and the CDShopNpc goods. It
    // leaves the local shop store and the shop window alone and ignores the level-up flag.
    RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
    CDShopNpc.Get.SetShopNpcGoods(res.npcShopItems, RsNetwork.PacketRecvServerTime);

    return eCommonResponse.PassThrough;
  }

  //----------------------------------------------------------------------------[Res_GetShopNpcGoodsList_Client]
  public static eCommonResponse Res_GetShopNpcGoodsList_Client(Ref_CmdResult cmdResult, RES_GOODS_NPCSHOP res, EventArgs args)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // A PriceValue of zero or less skips the payment, so the profile is left as is; no receive
    // time is passed to CDShopNpc on this path.
    if (res.PriceValue > 0)
      RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.PriceType, res.PriceValue, false);

    CDShopNpc.Get.SetShopNpcGoods(res.dbShopNpc);

    // Same hidden or shown split as the Valrinor handler, except the local shop store is not
    // cleared before the redraw.
    if (!RsUIMode.WindowShopNpc.IsShowState)
      RsUIMode.WindowShopNpc.IsUpdateList = false;
    else
      RsUIMode.WindowShopNpc.UpdateShopNpcWindow();

    return eCommonResponse.PassThrough;
  }

  #endregion

  #region [Request - 상점 유통기한 초기화]

  //----------------------------------------------------------------------------[_ShopNpc_GoodsPassStockTime]
  public static IEnumerator _ShopNpc_GoodsPassStockTime(int ShopGoodsId)
  {
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
    // The Valrinor reply handler reads this static to mark local state for the same goods id, because
    // the reply is not relied on for it.
    ReqGoodsBuyShopId = ShopGoodsId;

    if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
    {
      SetStockTimeOfNpcShopReq req = new SetStockTimeOfNpcShopReq();
      req.shopId = ShopGoodsId;
      // The request is sent only when DBC_ShopGoods has data for the id. Otherwise an error is
      // logged, nothing is sent, and the wait window still closes below; ReqGoodsBuyShopId is set
      // either way.
      DBC_ShopGoods dbcShopGoods = DBC_ShopGoods.GetData(ShopGoodsId, true);
      if (dbcShopGoods != null)
        yield return RsNetwork.Get.RequestValrinor<SetStockTimeOfNpcShopRes>(req, Res_ShopNpc_GoodsPassStockTime_Valrinor);
      else
        RsDebug.LogError(eRsDebug.Network, "RsRequest._ShopNpc_GoodsPassStockTime [ DBC_ShopGoods is null. shopGoodsId = {0} ]", ShopGoodsId);
    }
    else
    {
      REQ_GOODS_PASS_STOCKTIME req = new REQ_GOODS_PASS_STOCKTIME();
      req.ShopGoodsId = ShopGoodsId;

      yield return RsNetwork.Get.Request<RES_GOODS_PASS_STOCKTIME>(req, Res_ShopNpc_GoodsPassStockTime_Client);
    }
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
  }

  // ----------------------------------------------------------------------------[Res_ShopNpc_GoodsPassStockTime_Valrinor]
  public static eCommonResponse Res_ShopNpc_GoodsPassStockTime_Valrinor(Ref_CmdResult cmdResult, SetStockTimeOfNpcShopRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // The local store is marked with the id saved before the request. CDShopNpc gets the id and
    // buy time from the reply, with buyTime converted from a Unix timestamp to DateTime.
    RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
    RsGlobalLocalDBMgr.Get.ShopNpcLocal.SetShopNpcForce(ReqGoodsBuyShopId);
    CDShopNpc.Get.SetGoodsPassStockTime(res.npcShopId, RsUtil.UnixTimeStampToDateTime(res.buyTime));

    // The shop window is redrawn here without checking whether it is shown, unlike the list
    // handlers.
    RsUIMode.WindowShopNpc.UpdateShopNpcWindow();

    return eCommonResponse.PassThrough;
  }

  //----------------------------------------------------------------------------[Res_ShopNpc_GoodsPassStockTime_Client]
  public static eCommonResponse Res_ShopNpc_GoodsPassStockTime_Client(Ref_CmdResult cmdResult, RES_GOODS_PASS_STOCKTIME res, EventArgs args)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // As in the list reply, the payment is applied only when PriceValue is above zero.
    if (res.PriceValue > 0)
      RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.PriceType, res.PriceValue, false);

    // The client reply carries no buy time, so only the goods id is passed.
    CDShopNpc.Get.SetGoodsPassStockTime(res.ShopGoodsId);

    RsUIMode.WindowShopNpc.UpdateShopNpcWindow();

    return eCommonResponse.PassThrough;
  }

  #endregion

  #region [Request - Request Get List]

  //----------------------------------------------------------------------------[_Get_Request_List]
  public static IEnumerator _Get_Request_List()
  {
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

    if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
    {
      GetMyRequestsReq req = new GetMyRequestsReq();

      yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(req, OnRes_GetMyRequests_Valrinor);
    }
    else
    {
      REQ_REQUEST_LIST req = new REQ_REQUEST_LIST();

      yield return RsNetwork.Get.Request<RES_REQUEST_LIST>(req, Res_RequestList);
    }
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
  }


  //----------------------------------------------------------------------------[OnRes_GetMyRequests_Valrinor]
  static eCommonResponse OnRes_GetMyRequests_Valrinor(Ref_CmdResult cmdResult, GetMyRequestsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
  {
    // Only SUCCESS is checked here, so every other code, connection failures included, returns
    // NextExecute.
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // 정보 업데이트
    CDRequest.Get.SetValrinorMyRequests(data.myRequests, data.friendRequests, data.npcRequests);

    // The main window is refreshed only after CDRequest holds the new own, friend and NPC request
    // lists.
    RsUIMode.WindowRequestMain.SetByUpdateList();

    // IsOpenGetItem asks for the select window to follow this refresh. When IsCheckLimitOption
    // blocks it, the flag is cleared, so a later refresh does not try again.
    if (RsUIMode.WindowRequestMain.IsOpenGetItem)
    {
      // 친구 요청 아이템 받기
      if (!RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select))
        RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
      else
        RsUIMode.WindowRequestMain.IsOpenGetItem = false;
    }

    return eCommonResponse.PassThrough;
  }

  //----------------------------------------------------------------------------[Res_RequestList]
  public static eCommonResponse Res_RequestList(Ref_CmdResult cmdResult, RES_REQUEST_LIST res, EventArgs args)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // 정보 업데이트
    CDRequest.Get.SetRequestItems(res.dbRequest, res.FriendInfoDict);

    RsUIMode.WindowRequestMain.SetByUpdateList();

    // Unlike the Valrinor handler, IsOpenGetItem stays set when the select window is blocked.
    if (RsUIMode.WindowRequestMain.IsOpenGetItem)
    {
      // 친구 요청 아이템 받기
      if (!RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Select))
        RsUIMode.WindowRequestSelect.ShowRequestSelectWindow();
    }

    return eCommonResponse.PassThrough;
  }


  #endregion

  #region [Request - Request Signup]

  //----------------------------------------------------------------------------[_Signup_Request]
  public static IEnumerator _Signup_Request(int ItemId, int ItemCount, int PriceValue, int CommissionValue)
  {
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
    if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
    {
      RegisterUserPlayerRequestReq req = new RegisterUserPlayerRequestReq();

      req.itemId    = ItemId;
      req.itemCount = ItemCount;
      req.itemPrice = PriceValue;

      yield return RsNetwork.Get.RequestValrinor<RegisterUserPlayerRequestRes>(req, OnRes_RegisterUserPlayerRequest_Valrinor);
    }
    else
    {
      REQ_REQUEST_SIGNUP req = new REQ_REQUEST_SIGNUP();

      req.ItemId = ItemId;
      req.ItemCount = ItemCount;
      // The client back end takes the total reward, not the unit price. For example, 3 items at 50
      // each gives 150. The Valrinor path sends the unit price and ignores CommissionValue.
      req.RewardValue = ItemCount * PriceValue;
      req.CommissionValue = CommissionValue;
      // The price type is fixed to gold on the client path.
      req.PriceType = Ref_PriceType.GOLD;

      yield return RsNetwork.Get.Request<RES_REQUEST_SIGNUP>(req, Res_RequestSignup);
    }
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
  }

  //----------------------------------------------------------------------------[OnRes_RegisterUserPlayerRequest_Valrinor]
  static eCommonResponse OnRes_RegisterUserPlayerRequest_Valrinor(Ref_CmdResult cmdResult, RegisterUserPlayerRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
  {
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // Money is taken from the reply before the new request is added to CDRequest.
    RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

    // 친구 요청 정보 추가
    CDRequestItem AddRequestItem = CDRequest.Get.AddValrinorMyRequest(data.playerRequest);
    // The added request is wrapped as slot data for the info window. The select mode is ended
    // first, using the window task option, and the main window is flagged to open the info window.
    RsUILayoutRequestUserSlot.RequestUserSlotData AddRequestUserSlotData = new RsUILayoutRequestUserSlot.RequestUserSlotData(AddRequestItem);

    RsUIMode.End(eRsUIMode.Request_Select, RsUIMode.eOption.useWindowTask);
    RsUIMode.WindowRequestInfo.SetRequestInfoByUser(AddRequestUserSlotData);
    RsUIMode.WindowRequestMain.IsOpenRequestInfoWindow = true;
    // LateUpdateInfo runs only in this Valrinor handler; the client signup handler below does not
    // call it.
    RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

    return eCommonResponse.PassThrough;
  }

  //----------------------------------------------------------------------------[Res_RequestSignup]
  public static eCommonResponse Res_RequestSignup(Ref_CmdResult cmdResult, RES_REQUEST_SIGNUP res, EventArgs args)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // Unlike the shop handlers, the payment is applied here without checking PriceValue > 0.
    RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.PriceType, res.PriceValue, false);

    // 친구 요청 정보 추가
    CDRequestItem AddRequestItem = CDRequest.Get.AddRequestItem(res.AddRequestItem, null);
    RsUILayoutRequestUserSlot.RequestUserSlotData AddRequestUserSlotData = new RsUILayoutRequestUserSlot.RequestUserSlotData(AddRequestItem);

    RsUIMode.End(eRsUIMode.Request_Select, RsUIMode.eOption.useWindowTask);
    RsUIMode.WindowRequestInfo.SetRequestInfoByUser(AddRequestUserSlotData);
    RsUIMode.WindowRequestMain.IsOpenRequestInfoWindow = true;

    return eCommonResponse.PassThrough;
  }

  #endregion

  #region [Request - Request Accept]
  //----------------------------------------------------------------------------[_Accept_ValrinorRequest]
  public static IEnumerator _Accept_ValrinorRequest(eRequestType RequestType, string UserPlayerRequestId, long UserNpcRequestId, string playerId)
  {
    
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
    // Requests are only sent on the Valrinor back end. On other kinds this only toggles the wait
    // window.
    if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
    {
      // NPC requests are identified by the long id and player requests by the string id; whichever
      // id does not match the type is not used.
      if (RequestType == eRequestType.Npc)
      {
        AccomplishUserNpcRequestReq req = new AccomplishUserNpcRequestReq();
        req.npcRequestId = UserNpcRequestId;
        yield return RsNetwork.Get.RequestValrinor<AccomplishUserNpcRequestRes>(req, OnRes_AccomplishUserNpcRequest_Valrinor);
      }
      else
      {
        // A request from a blocked player is not sent. It counts as an already completed request,
        // so the list is refreshed and the already-done message is shown below.
        bool isBlocked = CDFriend.Get.IsBlockerValrinorFriend(playerId);
        if (isBlocked == true)
        {
          IsAlreadyCompleteRequest = true;
        }
        else
        {
          AccomplishUserPlayerRequestReq req = new AccomplishUserPlayerRequestReq();
          req.requestId = UserPlayerRequestId;
          yield return RsNetwork.Get.RequestValrinor<AccomplishUserPlayerRequestRes>(req, OnRes_AccomplishUserPlayerRequestReq_Valrinor);
        }
      }

      // Both flags may be set during the yield above, by the accomplish handlers or by the blocked
      // check. Either one triggers a second GetMyRequests round trip before the messages are
      // shown.
      if(IsRefreshedGameData || IsAlreadyCompleteRequest)
      {
        GetMyRequestsReq refreshreq = new GetMyRequestsReq();

        yield return RsNetwork.Get.RequestValrinor<GetMyRequestsRes>(refreshreq, OnRes_GetMyRequests_Valrinor);

        if (IsRefreshedGameData)
        {
          RsString.MsgBox(Ref_MessageBox.Request_Daily_Reset);
        }

        if (IsAlreadyCompleteRequest)
        {
          RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
          RsUIMode.WindowRequestMain.UpdateByRequestAccept();
        }

        // Both flags are static and are reset only here, after they have been acted on; when
        // neither is set they are already false.
        IsRefreshedGameData = false;
        IsAlreadyCompleteRequest = false;
      }
    }
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
  }

  //----------------------------------------------------------------------------[OnRes_AccomplishUserNpcRequest_Valrinor]
  static eCommonResponse OnRes_AccomplishUserNpcRequest_Valrinor(Ref_CmdResult cmdResult, AccomplishUserNpcRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
  {
    // REFRESHED_GAME_DATA is tested before SUCCESS, so it sets the refresh flag for
    // _Accept_ValrinorRequest instead of falling through to NextExecute.
    if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA)
    {
      IsRefreshedGameData = true;
      return eCommonResponse.PassThrough;
    }

    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // This runs before Profile.SetByDB, so GetAdjustValue sees the money the profile held before
    // this reply.
    CDHudDisplay.SettingBegin(RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(data.money), true);

    RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(data.userLevel, data.userExp);
    RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

    RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedStackItems);
    RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedDressroomItems);

    RsGlobalUserMgr.Get.MyData.GFInfo.SetByValrinor(data.modifiedNpcGfInfos);

    RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
    RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo();

    // The completed NPC request is removed before the new ones are added; when either part of the
    // reply is null, that step is skipped.
    if (data.completedNpcRequest != null)
      CDRequest.Get.RemoveValrinorNpcRequest(data.completedNpcRequest.id);
    if (data.newNpcRequests != null)
    {
      foreach (UserNpcRequest NewRequest in data.newNpcRequests)
      {
        CDRequest.Get.AddValrinorNpcRequest(NewRequest);
      }
    }

    // The window post-processing also runs when the reply carries no completed request (no reward shown).
    RsUIMode.WindowRequestInfo.AfterValrinorNpcAcceptProcess(data.completedNpcRequest != null ? data.completedNpcRequest.requestDataId : 0, data.sendPostReward);

    // The level-up infos are handed to the window and removed from subInfo, so the window holds
    // this reply's data; with none, the window's Valrinor slot is cleared. The client slot is
    // cleared either way, so only Valrinor info can be pending.
    if (subInfo != null && subInfo.levelUpInfos != null)
    {
      RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = subInfo.levelUpInfos;
      subInfo.levelUpInfos = null;
    }
    else
      RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = null;

    RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = null;

    return eCommonResponse.PassThrough;
  }
  //----------------------------------------------------------------------------[OnRes_AccomplishUserPlayerRequestReq_Valrinor]
  static eCommonResponse OnRes_AccomplishUserPlayerRequestReq_Valrinor(Ref_CmdResult cmdResult, AccomplishUserPlayerRequestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
  {
    if (cmdResult == Ref_CmdResult.REFRESHED_GAME_DATA)
    {
      IsRefreshedGameData = true;
      return eCommonResponse.PassThrough;
    }

    // LEAVED_PLAYER and SOCIAL_ALREADY_COMPLETE_REQUEST both set the already-complete flag, so the
    // coroutine refreshes the list and shows the already-done message.
    if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
    {
      IsAlreadyCompleteRequest = true;
      return eCommonResponse.PassThrough;
    }

    // 함께해요 보상 관련 Result Code
    if (cmdResult == Ref_CmdResult.SOCIAL_ALREADY_COMPLETE_REQUEST)
    {
      IsAlreadyCompleteRequest = true;
      return eCommonResponse.PassThrough;
    }
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;


    // 요청 완료..
    if (cmdResult == Ref_CmdResult.SUCCESS)
    {
      // As in the NPC handler, the HUD value is computed before SetByDB overwrites the money.
      CDHudDisplay.SettingBegin(RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(data.money), true);

      RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

      RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedStackItems);
      RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedDressroomItems);

      RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
      RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo();

      // When the reply has no completed request, string.Empty is passed as the id.
      CDRequest.Get.RemoveValrinorFriendRequest(data.completedPlayerRequest != null ? data.completedPlayerRequest.id : string.Empty);
      if (data.newPlayerRequests != null)
      {
        foreach (UserPlayerRequest NewRequest in data.newPlayerRequests)
        {
          CDRequest.Get.AddValrinorFriendRequest(NewRequest);
        }
      }

      // When a friend's data is loaded, the completed request is also removed from that cached
      // data.
      if (RsGlobalUserMgr.Get.FriendData != null)
      {
        RsGlobalUserMgr.Get.FriendData.RemoveValrinorFriendRequest(data.completedPlayerRequest);
      }
    }

    // Only the SUCCESS path reaches this call, since every other code has returned above;
    // completedPlayerRequest is passed even when null.
    RsUIMode.WindowRequestInfo.AfterValrinorFriendAcceptProcess(data.completedPlayerRequest);

    if (subInfo != null && subInfo.levelUpInfos != null)
    {
      RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = subInfo.levelUpInfos;
      subInfo.levelUpInfos = null;
    }
    else
      RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = null;

    RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = null;

    return eCommonResponse.PassThrough;
  }
  //----------------------------------------------------------------------------[_Accept_Request]
  public static IEnumerator _Accept_Request(eRequestType RequestType, long RequestUniqueKey)
  {
    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

    // The client accept path has no back-end branch and sends exactly one packet.
    REQ_REQUEST_ACCEPT req = new REQ_REQUEST_ACCEPT();

    req.RequestType = RequestType;
    req.RequestUniqueKey = RequestUniqueKey;

    // When visiting a friend's home with friend data loaded, the friend's user id is attached;
    // otherwise Friend_UserId is left unset.
    if (ObjectManager.instance.isFriendHome && RsGlobalUserMgr.Get.FriendData != null)
      req.Friend_UserId = RsGlobalUserMgr.Get.FriendData.Friend_UserId;

    yield return RsNetwork.Get.Request<RES_REQUEST_ACCEPT>(req, Res_RequestAccept);

    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
  }

  //----------------------------------------------------------------------------[Res_RequestAccept]
  public static eCommonResponse Res_RequestAccept(Ref_CmdResult cmdResult, RES_REQUEST_ACCEPT res, EventArgs args)
  {
    if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                cmdResult == Ref_CmdResult.CONNECT_ERROR)
      return eCommonResponse.PassThrough;
    if (cmdResult != Ref_CmdResult.SUCCESS)
      return eCommonResponse.NextExecute;

    // 인벤토리 정보 업데이트
    RsGlobalUserMgr.Get.MyData.UpdateByRequestAccept(res);

    // 친구 요청 정보 업데이트
    CDRequest.Get.RemoveRequestItem(res.Remove_RequestType, res.Remove_RequestUniqueKey);
    // The replacement request is added along with its friend info, after the removed one is
    // dropped from CDRequest.
    CDRequest.Get.AddNewRequestItem(res.AddRequestItem, res.AddFriendInfo);
    if (RsGlobalUserMgr.Get.FriendData != null)
    {
      RsGlobalUserMgr.Get.FriendData.RemoveRequestItem(res.Remove_RequestUniqueKey);
    }

    // An already done request shows the message and refreshes the main window, skipping the
    // post-accept process and the level-up handling.
    if (res.IsAlreadyDone)
    {
      RsString.MsgBox(Ref_MessageBox.Request_Failed_Already_Done);
      RsUIMode.WindowRequestMain.UpdateByRequestAccept();
    }
    else
    {
      // IsAddPost from the inventory modified info is passed along with the data id of the removed
      // request.
      RsUIMode.WindowRequestInfo.AfterAcceptProcess(res.Remove_RequestDataId, res.InventoryModifiedInfo.IsAddPost);

      // Level-up data is moved to the window and cleared on the reply so it is applied once. The
      // Valrinor slot is nulled so only one back end's info is pending.
      if (res.LevelUpInfo != null && res.LevelUpInfo.IsLevelUp)
      {
        RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = new ResLevelUpInfo(res.LevelUpInfo);
        res.LevelUpInfo = null;
      }
      else
        RsUIMode.WindowRequestInfo._resLevelUpInfo_Client = null;

      RsUIMode.WindowRequestInfo._resLevelUpInfo_Valrinor = null;
    }

    return eCommonResponse.PassThrough;
  }
  #endregion
}
