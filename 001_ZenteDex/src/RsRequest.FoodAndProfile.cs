/*
 * Runs the heart-collect and food-eating actions in a friend's home, putting away plates and
 * reading food info in the player's own home, and the opening of profile windows, each over one of
 * two backends chosen by RsNetwork.Get.Kind. A coroutine queued on RsTask shows the packet-wait
 * window, sends either a Valrinor request with a four-argument handler or a client request with a
 * three-argument handler, yields on it, and then hides the window. Handlers copy the server's
 * money, profile and inventory into RsGlobalUserMgr, stage rewards in DisplayResultInfo for the
 * coroutine to play, and return PassThrough or NextExecute. Handlers get no request context, so
 * the coroutines leave the target object's keys and the NPC player id in static fields, which the
 * handlers and the message-box callback read back.
 */
using System;
using System.Collections;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
public static partial class RsRequest
{
    /// <summary>
    /// Applies a Valrinor heart-collect response. The three connection failures return PassThrough
    /// with no message. LEAVED_PLAYER and MAX_COUNT_OVER show their own boxes and also return
    /// PassThrough, and any other non-success code returns NextExecute. On success the reward is
    /// staged, the day's heart count, money and changed stack items are copied into MyData, and the
    /// friend object's id is added to AcquireObjectUniqueKeyList.
    /// </summary>
    public static eCommonResponse Res_Friend_HeartAcquire_Valrinor(Ref_CmdResult cmdResult, HarvestHeartRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        
        // LEAVED_PLAYER shows its box only while the player is still in a friend's home. Pressing
        // Ok calls OnMyRoom on the friend-room top window, and any other button does nothing
        // further.
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            if (ObjectManager.instance.isFriendHome)
            {
                RsString.MsgBox(Ref_MessageBox.Blocked_User_Visit_Failed, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (result == Type_MessageBoxResult.Ok)
                    {
                        RsUIMode.WindowFriendRoomTop.OnMyRoom();
                    }
                });
            }
            
            return eCommonResponse.PassThrough;
        }
        
        // A MAX_COUNT_OVER result returns before any reward, profile or inventory change is made.
        if (cmdResult == Ref_CmdResult.MAX_COUNT_OVER)
        {
            RsString.MsgBox(Ref_MessageBox.No_More_Get_Heart);
            return eCommonResponse.PassThrough;
        }
        
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        
        //获得结算
        DisplayResultInfo.SetReward(res);

        //设置个人信息
        RsGlobalUserMgr.Get.MyData.Profile.TodayHeartCount = res.heartCountOnToday;
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory);

        //记录领取过的
        CDVisitInfo.Get.AcquireObjectUniqueKeyList.Add(res.harvestHeartInfo.friendFieldObjectId);

        //刷新当天获取信息
        if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
            RsUIMode.WindowFriendRoomTop.UpdateTodayHeartCount(res.harvestHeartInfo, res.heartCountOnToday);
        
        return eCommonResponse.PassThrough;
    }
    
    /// <summary>
    /// Client-backend counterpart of the Valrinor heart handler. It has no LEAVED_PLAYER or
    /// MAX_COUNT_OVER branches, so those codes return NextExecute. On SUCCESS the reward, profile
    /// and inventory are applied even when bAcquireSuccess is false, and the inventory update here
    /// also receives MyData.PostBox.
    /// </summary>
    public static eCommonResponse Res_Friend_HeartAcquire_Client(Ref_CmdResult cmdResult, RES_VISIT_HEART_ACQUIRE res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        //获得结算
        DisplayResultInfo.SetReward(res);

        //设置个人信息
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox);

        //记录领取过的
        if (res.bAcquireSuccess)
        {
            // The server's list replaces the local one only on a successful acquire, and it
            // replaces the whole list instead of adding one key as the Valrinor path does.
            CDVisitInfo.Get.AcquireObjectUniqueKeyList = res.AcquireObjectUniqueKeyList;
        }

        return eCommonResponse.PassThrough;
    }
    
    /// <summary>
    /// Starts eating food on a placed object and returns true only once the coroutine is queued. It
    /// returns false when the object has no context data, when CDVisitInfo rejects the object's
    /// unique key, or when the balloon panel exists but holds no FRIENDFOOD balloon for the
    /// object's client key. With no balloon panel at all, the balloon check is skipped and eating
    /// still starts.
    /// </summary>
    public static bool Do_Eat_Food(RsPlacementObject placementObject)
    {
        // Eating is only offered in someone else's home, so in the player's own home this returns
        // false before any other check.
        if (!ObjectManager.instance.isFriendHome) return false;
        
        CDFieldObject _contextData = placementObject.contextData;
        if (_contextData != null)
        {
            if (!CDVisitInfo.Get.IsCanEatFoodObject(_contextData.FieldObject_UniqueKey))
            {
                return false;
            }

            if (null != RsUIPanelFieldBalloon.Get)
            {
                RsUIFieldBalloonInfo _balloon = RsUIPanelFieldBalloon.Get.GetBalloonInfo(Ref_BalloonIconType.FRIENDFOOD, placementObject.contextData.FieldObject_ClientKey);
                if (_balloon == null) return false;
                RsUIPanelFieldBalloon.Get.CloseBalloon(_balloon);
            }

            RsTask.Get.Request(_Eat_Food(placementObject, _contextData.FieldObject_UniqueKey));
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Moves the room character to the object, sends the eat request on the active backend, and
    /// after the request step plays the eat animation and the staged reward at the object's grid
    /// centre. The animation and DisplayResultInfo.Play run whatever the response was. The Clear at
    /// the start keeps anything staged before this eat from being played with it.
    /// </summary>
    public static IEnumerator _Eat_Food(RsPlacementObject placementObject, long fieldObjectUniqueKey)
    {
        RsObjectHandler.UniqueRoomCharHandler.MoveToFieldObject(placementObject, true);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        DisplayResultInfo.Clear();

        // When this eat brings EatFoodCount up to the per-friend daily maximum, every FRIENDFOOD
        // balloon is closed; otherwise only this object's balloon is closed. For example, with a
        // maximum of 5 and 4 foods already eaten, 4 + 1 >= 5 closes them all, while with 3 eaten,
        // 3 + 1 = 4 closes only this one.
        if (CDVisitInfo.Get.EatFoodCount() + 1 >= RsServerConstants.Get.DAILY_FOOD_BALLOON_MAX_PER_FRIEND)
        {
            RsUIPanelFieldBalloon.Get.CloseBalloonAll(Ref_BalloonIconType.FRIENDFOOD);
        }
        else
        {
            RsUIPanelFieldBalloon.Get.CloseBalloon(Ref_BalloonIconType.FRIENDFOOD, placementObject.contextData.FieldObject_ClientKey);
        }

        RsObjectHandler.UniqueRoomCharHandler.MoveToFieldObject(placementObject, true);
        
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // The visit summary log is written only on the Valrinor backend and before the request
            // is sent, so it is recorded even if the eat then fails.
            RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.visitAction_eatFood);

            EatFoodReq _req = new EatFoodReq();
            // These static keys carry the target object into Res_EatFood_Valrinor and
            // SettingFoodRemainCount, which get no request context. A second eat started before
            // this response arrives would overwrite them.
            ResEatFood_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
            ResEatFood_FieldObject_ClientKey = placementObject.contextData.FieldObject_ClientKey;
            _req.fieldObjectId = placementObject.contextData.FieldObject_UniqueKey;
            _req.ownerId = CDVisitInfo.Get.UserID;
            yield return RsNetwork.Get.RequestValrinor<EatFoodRes>(_req, Res_EatFood_Valrinor);
        }
        else
        {
            REQ_EATFOOD _req = new REQ_EATFOOD();
            ResEatFood_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
            ResEatFood_FieldObject_ClientKey = placementObject.contextData.FieldObject_ClientKey;
            _req.FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
            _req.OwnerId = CDVisitInfo.Get.UserID;
            yield return RsNetwork.Get.Request<RES_EATFOOD>(_req, Res_EatFood_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        
        placementObject.SetAniState(eRsPlacementAnimState.Char_Eat_Food);
        DisplayResultInfo.Play(true, placementObject.GridCenterPosition);
        
        yield return null;
    }
    
    /// <summary>
    /// Applies a Valrinor eat-food response and finds the food through the keys _Eat_Food left in
    /// the static fields. NO_RAMAINED_FOOD sets that food's remaining count to 0 before showing the
    /// failure box. MAX_COUNT_OVER only shows a box. Other non-success codes, apart from the
    /// connection failures, return NextExecute.
    /// </summary>
    public static eCommonResponse Res_EatFood_Valrinor(Ref_CmdResult cmdResult, EatFoodRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        // The leave handling is the same as in the Valrinor heart handler.
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            if (ObjectManager.instance.isFriendHome)
            {
                RsString.MsgBox(Ref_MessageBox.Blocked_User_Visit_Failed, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (result == Type_MessageBoxResult.Ok)
                    {
                        RsUIMode.WindowFriendRoomTop.OnMyRoom();
                    }
                });
            }
            
            return eCommonResponse.PassThrough;
        }

        if (cmdResult == Ref_CmdResult.NO_RAMAINED_FOOD)
        {
            SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, 0);
            RsString.MsgBox(Ref_MessageBox.Food_Eat_Failed);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult == Ref_CmdResult.MAX_COUNT_OVER)
        {
            RsString.MsgBox(Ref_MessageBox.No_More_Eat_Food);
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        
        //获得结算
        DisplayResultInfo.SetReward(res);

        //设置个人信息
        RsGlobalUserMgr.Get.MyData.Profile.TodayFoodCount = res.foodCountOnToday;
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.modifiedInventoryStackItems);

        // On success the eaten object is recorded in CDVisitInfo, and then the server's remaining
        // count is stored on the friend's copy of the food.
        CDVisitInfo.Get.AddEatFoodObject(ResEatFood_FieldObject_UniqueKey);

        SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, res.remainCount);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Stores remainCount on the friend home's CDFieldObject for the food. The context data is
    /// passed to ApplyContextDataByFieldObjectUniqueKey only once the count is zero or below. A
    /// count going from 3 to 2 changes the data alone, while 1 to 0 also re-applies it through
    /// ObjectManager. Nothing happens if the friend home has no such object.
    /// </summary>
    static void SettingFoodRemainCount(long fieldObjectUniqueKey, int remainCount)
    {
        CDFieldObject _contextData = RsGlobalUserMgr.Get.FriendData.Home.GetFieldObjectByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey);
        if (_contextData != null)
        {
            _contextData.RemainCount = remainCount;
            if (remainCount <= 0)
            {
                ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(fieldObjectUniqueKey, _contextData);
            }
        }
    }
    
    /// <summary>
    /// Client-backend eat handler. The outcome arrives in res.Result rather than in cmdResult, so
    /// after a SUCCESS cmdResult it always returns PassThrough. Success applies the reward,
    /// profile, inventory and eat record as the Valrinor path does. RemainCountZeroFood only zeroes
    /// the food's count and shows no message box. Any other result is logged on the Editor debug
    /// channel.
    /// </summary>
    public static eCommonResponse Res_EatFood_Client(Ref_CmdResult cmdResult, RES_EATFOOD res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        
        if (res.Result == RES_EATFOOD.eResult.Success)
        {
            //获得结算
            DisplayResultInfo.SetReward(res);

            //설정 개인정보
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox);

            CDVisitInfo.Get.AddEatFoodObject(ResEatFood_FieldObject_UniqueKey);

            SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, res.RemainCount);
        }
        else if (res.Result == RES_EATFOOD.eResult.RemainCountZeroFood)
        {
            SettingFoodRemainCount(ResEatFood_FieldObject_UniqueKey, 0);
        }
        else
        {
            RsDebug.LogError(eRsDebug.Editor, "RES_EATFOOD.eResult = {0}", res.Result);
        }

        return eCommonResponse.PassThrough;
    }
    
    /// <summary>
    /// Finds the placed furniture by the field object's client key and queues the put-away
    /// coroutine. If no furniture matches, nothing is queued and the call has no effect.
    /// </summary>
    public static void Do_PutAwayPlate(CDFieldObject fieldObject)
    {
        RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
        if (placementObject == null) return;
        RsTask.Get.Request(_PutAway_Plate(placementObject, fieldObject.FieldObject_UniqueKey));
    }
    
    /// <summary>
    /// Sends the put-away request on the active backend, storing the plate's unique key in a static
    /// field for the handler. Unlike _Eat_Food, it neither moves the character nor plays an
    /// animation.
    /// </summary>
    public static IEnumerator _PutAway_Plate(RsPlacementObject placementObject, long fieldObjectUniqueKey)
    {
        DisplayResultInfo.Clear();
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            PutAwayPlateReq _req = new PutAwayPlateReq();
            _req.fieldObjectId = placementObject.contextData.FieldObject_UniqueKey;

            // The key is kept in a static field because Res_PutAway_Plate_Valrinor must find the
            // plate with no request context.
            ResPutAwayPlate_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
            
            yield return RsNetwork.Get.RequestValrinor<PutAwayPlateRes>(_req, Res_PutAway_Plate_Valrinor);
        }
        else
        {
            REQ_PUTAWAYPLATE _req = new REQ_PUTAWAYPLATE();
            _req.FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;

            ResPutAwayPlate_FieldObject_UniqueKey = placementObject.contextData.FieldObject_UniqueKey;
            
            yield return RsNetwork.Get.Request<RES_PUTAWAYPLATE>(_req, Res_PutAway_Plate_Client);
        }

        // The reward played here is only what a put-away handler staged since the Clear at the
        // start, so a failed put-away has nothing staged.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        DisplayResultInfo.Play(true, placementObject.GridCenterPosition);
    }
    
    /// <summary>
    /// Applies a Valrinor put-away response. The server sends only money and stack items, so the
    /// plate's removal is built locally. The plate is looked up by the static key in MyData.Home,
    /// taken out of its CDField, and wrapped in a ModifiedInfo whose removed list holds that one
    /// key.
    /// </summary>
    public static eCommonResponse Res_PutAway_Plate_Valrinor(Ref_CmdResult cmdResult, PutAwayPlateRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        //获得结算
        DisplayResultInfo.SetReward(res);

        //设置个人信息
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.stackItemInventory);

        //更改CDField 
        ModifiedInfo<long, UserFieldObject> _fieldObjectModifiedInfo = null;

        CDField _cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldObjectUniqueKey(ResPutAwayPlate_FieldObject_UniqueKey);
        if (_cdField != null)
        {
            CDFieldObject _cdFieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(ResPutAwayPlate_FieldObject_UniqueKey);
            if (_cdFieldObject != null)
            {
                _fieldObjectModifiedInfo = new ModifiedInfo<long, UserFieldObject>();
                _fieldObjectModifiedInfo.removed = new System.Collections.Generic.List<long>();
                _fieldObjectModifiedInfo.removed.Add(ResPutAwayPlate_FieldObject_UniqueKey);

                _cdField.RemoveFieldObject(_cdFieldObject);
            }
            else
            {
                RsDebug.LogError(eRsDebug.Network, "RsRequest.Res_PutAway_Plate_Valrinor [ CDFieldObject is null.]");
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.Network, "RsRequest.Res_PutAway_Plate_Valrinor [ CDField is null.]");
        }
        
        // The field refresh is queued only when the removal above happened. If either lookup
        // failed, an error is logged and no refresh is queued, while money and inventory are still
        // updated. The ModifiedInfo goes in the fifth argument of RsTask_SettingField, while the
        // client handler passes its field changes as the third.
        if (_fieldObjectModifiedInfo != null)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                RsGlobalUserMgr.Get.MyData.Home.CurrentField,
                eRsSettingFieldOption.CharIsShow,
                null,
                null,
                _fieldObjectModifiedInfo));
        }
        
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Client put-away handler. A res.Result other than Success changes nothing and still returns
    /// PassThrough.
    /// </summary>
    public static eCommonResponse Res_PutAway_Plate_Client(Ref_CmdResult cmdResult, RES_PUTAWAYPLATE res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        if (res.Result == RES_PUTAWAYPLATE.eResult.Success)
        {
            //获得结算
            DisplayResultInfo.SetReward(res);

            //设置个人信息
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox);

            // The client backend sends the field changes itself, so they are applied directly
            // instead of being built locally as in the Valrinor handler.
            CDField cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(res.FieldUniqueKey);
            if (cdField != null)
            {
                cdField.SetByModifiedInfo(res.FieldModifiedInfo);
            }

            // The refresh task is queued even when cdField was not found. It passes
            // res.FieldModifiedInfo in the slot the Valrinor handler leaves null.
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(
                RsGlobalUserMgr.Get.MyData.Home.CurrentField,
                eRsSettingFieldOption.CharIsShow,
                res.FieldModifiedInfo,
                null,
                null));
        }

        return eCommonResponse.PassThrough;
    }
    
    /// <summary>
    /// Queues _GetFoodInfos with no local checks, and the object is looked up by its unique key
    /// only after the request.
    /// </summary>
    public static void Do_GetFoodInfos(long fieldObject_UniqueKey)
    {
        RsTask.Get.Request(_GetFoodInfos(fieldObject_UniqueKey));
    }
    
    public static IEnumerator _GetFoodInfos(long fieldObject_UniqueKey)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        
        // Only the Valrinor backend fetches food info first; on the other backend the window shows
        // the food data already stored locally.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            GetFoodInfosReq _req = new GetFoodInfosReq();
            yield return RsNetwork.Get.RequestValrinor<GetFoodInfosRes>(_req, Res_GetFoodInfos);
        }

        // The lookup comes after the yield on the request, so on the Valrinor backend the window
        // opens after Res_GetFoodInfos has had its chance to store foodInfos in MyData.Home. If
        // the home has no object with the key, no window opens, but the wait window is still
        // hidden.
        CDFieldObject _cdFieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(fieldObject_UniqueKey);
        if (_cdFieldObject != null)
        {
            RsUIMode.WindowItemInfo.ShowFoodInfo(_cdFieldObject, true);
        }
        
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
    
    /// <summary>
    /// On success its only effect is to store the server's food infos on MyData.Home for the window
    /// that _GetFoodInfos opens afterwards.
    /// </summary>
    public static eCommonResponse Res_GetFoodInfos(Ref_CmdResult cmdResult, GetFoodInfosRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Home.SetFoodInfo(res.foodInfos);
        return eCommonResponse.PassThrough;
    }

    //------------------------------------------------------------------------------
    //
    //                         PKCup
    //
    //------------------------------------------------------------------------------

    #region PKCup----------------

    public static System.Collections.IEnumerator _Profile_Update()
    {
        // Opens the player's own profile. On Valrinor it reuses GetFriendInfoReq with the player's
        // own RsNetwork user id as objectPlayerId. The client backend uses REQ_PROFILE_UPDATE with
        // no fields set.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        //자기 정보 요청
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            GetFriendInfoReq _req = new GetFriendInfoReq();

            _req.objectPlayerId = RsNetwork.Get.UserID;

            yield return RsNetwork.Get.RequestValrinor<GetFriendInfoRes>(_req, OnRes_GetProfile_Valrinor);
        }
        else
        {
            REQ_PROFILE_UPDATE _req = new REQ_PROFILE_UPDATE();
            yield return RsNetwork.Get.Request<RES_PROFILE_UPDATE>(_req, Res_ProfileUpdate);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Valrinor own-profile handler. It has no separate branch for connection failures, so every
    /// non-success code returns NextExecute, those included. On success it opens the profile window
    /// with the friend info and today's visit count.
    /// </summary>
    static eCommonResponse OnRes_GetProfile_Valrinor(Ref_CmdResult cmdResult, GetFriendInfoRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUIMode.WindowProfile.ShowProfileWindow(data.friendInfo, data.todayVisitCount);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Client own-profile handler. On success it opens the profile window from the response's DB
    /// profile and visit-friend info.
    /// </summary>
    public static eCommonResponse Res_ProfileUpdate(Ref_CmdResult cmdResult, RES_PROFILE_UPDATE res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUIMode.WindowProfile.ShowProfileWindow(res.dbProfile, res.VisitFriendInfo);

        return eCommonResponse.PassThrough;
    }
    #endregion
    
    //------------------------------------------------------------------------------
    //
    //                         Friend
    //
    //------------------------------------------------------------------------------
    #region Friend
    public static IEnumerator _GetUserProfile(string playerId, string NickName = null)
    {
        // Opens another player's profile, or offers a visit when the id belongs to an NPC. On
        // Valrinor, playerId must not be null because Contains is called on it. The check is
        // case-sensitive, so only a lowercase "npc" in the id selects the NPC path.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            //제니의 경우 NPC일 경우, MessageBox를 띠우기 때문에 차단이나 차단당한 사람 체크보다 이전 체크해야함
            if(playerId.Contains("npc"))
            {
                System.Boolean IsPopup = true;

                // No box appears when the player is already in this same NPC's home, and the NPC
                // branch then does nothing else.
                if (ObjectManager.instance.isFriendHome &&
                    RsGlobalUserMgr.Get.FriendData != null &&
                    playerId == RsGlobalUserMgr.Get.FriendData.Friend_UserId)
                {
                    IsPopup = false;
                }

                if (IsPopup)
                {
                    // The id is kept in the static CurrentPlayerId because the callback
                    // Res_NpcVisit receives only the box and its result.
                    CurrentPlayerId = playerId;
                    RsString.MsgBox(Ref_MessageBox.Npc_Field_Visit_Ask, Res_NpcVisit, NickName);
                }
            }
            else
            {
                //내가 차단한 제니 친구인지 체크
                if (CDFriend.Get.IsBlockValrinorFriend(playerId))
                {
                    RsString.MsgBox(Ref_MessageBox.Block_User_Profile_Failed);
                }
                //나를 차단한 제니 친구인지 체크
                else if (CDFriend.Get.IsBlockerValrinorFriend(playerId))
                {
                    RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
                }
                else
                {
                    // Only a player who is neither blocked by nor blocking the local player
                    // reaches the profile request.
                    GetFriendInfoReq _req = new GetFriendInfoReq();

                    _req.objectPlayerId = playerId;

                    yield return RsNetwork.Get.RequestValrinor<GetFriendInfoRes>(_req, OnRes_GetFriendProfile_Valrinor);


                    // The summary log is written after the request step, whatever the response
                    // was. A player on the recommended list logs a recommended-friend click.
                    // Otherwise a thumbnail click is logged only when CDFriend holds info marking
                    // the player as a friend, and any other player logs nothing.
                    if(CDFriend.Get.IsRecommandFriend(playerId))
                    {
                        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickRecommandFriend);
                    }
                    else
                    {
                        ValrinorFriendInfo zinnyfriend = CDFriend.Get.GetValrinorFriendInfo(playerId);
                        if(zinnyfriend != null && zinnyfriend.IsFriend)
                        {
                            RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickFriendThumbnail);
                        }
                    }
                }

            }
        }
        else
        {
            REQ_GET_USER_PROFILE _req = new REQ_GET_USER_PROFILE();
            // The non-Valrinor backend looks the user up by nickname, so playerId is not sent; a null
            // NickName is sent as is.
            _req.UserName = NickName;
            yield return RsNetwork.Get.Request<RES_GET_USER_PROFILE>(_req, Res_GetUserProfile);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Handles the answer to the NPC-visit box. Only Ok logs the GM thumbnail click and queues
    /// _User_Visit for the id stored in CurrentPlayerId, and any other result does nothing here.
    /// </summary>
    static void Res_NpcVisit(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        switch (result)
        {
            case Type_MessageBoxResult.Ok:
                {
                    RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickGmThumbnail);

                    RsTask.Get.Request(_User_Visit(CurrentPlayerId, false));
                }
                break;
        }
    }

    //제니서버 프로필
    static eCommonResponse OnRes_GetFriendProfile_Valrinor(Ref_CmdResult cmdResult, GetFriendInfoRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // LEAVED_PLAYER gets the same box _GetUserProfile shows for a player on the blocker list,
        // then returns PassThrough. There is no connection-failure branch here, so those codes
        // return NextExecute.
        if(cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
            RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // The friend info is wrapped in ValrinorFriendInfo and then shown with today's visit count
        // and the equipped dressroom items.
        ValrinorFriendInfo valrinorFriendInfo = new ValrinorFriendInfo(data.friendInfo);

        if (valrinorFriendInfo == null)
        {
            RsDebug.LogError("OnRes_GetFriendProfile_Valrinor() ValrinorFriendInfo is Null!");
            return eCommonResponse.PassThrough;
        }

        RsUIMode.WindowFriendProfile.ShowValrinorFriendProfileWindow(valrinorFriendInfo, data.todayVisitCount, data.equipedDressroomItems);

        return eCommonResponse.PassThrough;
    }


    /// <summary>
    /// Client profile handler. On success it shows res.friend in the friend-profile window.
    /// </summary>
    public static eCommonResponse Res_GetUserProfile(Ref_CmdResult cmdResult, RES_GET_USER_PROFILE res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUIMode.WindowFriendProfile.ShowFriendProfileWindow(res.friend);

        return eCommonResponse.PassThrough;
    }
    #endregion
}
