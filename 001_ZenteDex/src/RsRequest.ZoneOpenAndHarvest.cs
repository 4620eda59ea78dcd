/*
 * Handles two server-backed flows: opening a zone and harvesting finished farms, each with a
 * Valrinor request path and a second path chosen by RsNetwork.Get.Kind. _OpenZone shows a loading
 * window and sends the request; a response handler stores a usable reply in a shared static field,
 * and the coroutine reads that field once the window reports completion. Harvesting runs as a
 * batched session: Start_Farming_Harvest opens it, each Do_Farming_Harvest_One checks bag space
 * and starts a _Harvest_Direction coroutine that appends to HarvestEntityList, and
 * End_Farming_Harvest queues _Harvest_Reqeust to send the whole list at once. FarmingHarvestState
 * goes None, Start, End, then back to None when the request coroutine resets it, while
 * HarvestDirectionUserExp and HarvestDirectionInventoryCount carry running display values across
 * harvests in one session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public static partial class RsRequest
{
    #region Zone Open
    /// <summary>
    /// Coroutine for one zone purchase. On the Valrinor path fieldUniqueKey is only used to look up
    /// the field, whose Field_ID is sent. On the other path the key itself is sent as Field_ID. A
    /// non-null reply field after the request counts as success and drives the data update, the
    /// result window and the scene refresh.
    /// </summary>
    public static IEnumerator _OpenZone(int fieldUniqueKey, int zoneID, Ref_PriceType priceType)
    {
        // Both reply slots are shared statics, so they are cleared first; otherwise a reply left
        // from an earlier call would be read as this call's result.
        mResFieldOpenZone_Client = null;
        mResFieldOpenZone_Valrinor = null;

        // Set from the lookup before a Valrinor request and replaced from the reply's field id on
        // success; at the end it decides whether the current scene is refreshed.
        CDField newCDField = null;

        // The window is told later through IsProcessEnd that the network step is done, and this
        // coroutine waits for its IsComplete.
        RsUIMode.WindowCraftingLoading.ShowZoneOpenLoadingWindow(DBC_ZoneList.GetData(zoneID));

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            OpenZoneReq req = new OpenZoneReq();
            newCDField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(fieldUniqueKey);
            req.fieldId = newCDField.Field_ID;
            req.zoneId = zoneID;
            req.priceType = (int)priceType;

            // OnRes_OpenZone_Valrinor stores the reply in mResFieldOpenZone_Valrinor only when
            // cmdResult is SUCCESS, and the code below treats a null slot as failure.
            yield return RsNetwork.Get.RequestValrinor<OpenZoneRes>(req, OnRes_OpenZone_Valrinor);
        }
        else
        {
            REQ_OPEN_ZONE req = new REQ_OPEN_ZONE();
            req.Field_ID = fieldUniqueKey;
            req.Zone_ID = zoneID;
            req.PayPriceType = priceType;

            // OnRes_OpenZone_Client fills mResFieldOpenZone_Client only for an eResult_OK reply,
            // so payment shortages and other result codes leave it null.
            yield return RsNetwork.Get.Request<RES_OPEN_ZONE>(req, OnRes_OpenZone_Client);
        }

        // Polls one frame at a time until the loading window finishes its own sequence, so the
        // data update below never happens while it is still playing.
        RsUIMode.WindowCraftingLoading.IsProcessEnd = true;
        while (!RsUIMode.WindowCraftingLoading.IsComplete)
        {
            yield return null;
        }

        // Keys of field objects unlocked by the new zone; left empty on failure and handed to
        // RsTask_SettingZoneState.
        List<long> unlockObjectUniqueKeyList = new List<long>();
        if (mResFieldOpenZone_Client != null || mResFieldOpenZone_Valrinor != null)
        {
            // Kind picks which of the two reply slots was filled.
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                RsGlobalUserMgr.Get.MyData.UpdateByOpenZone(mResFieldOpenZone_Valrinor);
                // The field is looked up again after UpdateByOpenZone, using the id from the
                // reply, so newCDField refers to the field as the reply describes it.
                newCDField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(mResFieldOpenZone_Valrinor.fieldId);
                if (mResFieldOpenZone_Valrinor.fieldObjects != null)
                {
                    if (mResFieldOpenZone_Valrinor.fieldObjects.added != null)
                    {
                        // Both added and updated entries count as unlocked. With added keys {5, 6}
                        // and updated key {9} the list becomes [5, 6, 9]; a key present in both
                        // would appear twice.
                        unlockObjectUniqueKeyList.AddRange(mResFieldOpenZone_Valrinor.fieldObjects.added.Keys.ToList());
                    }
                    if (mResFieldOpenZone_Valrinor.fieldObjects.updated != null)
                    {
                        unlockObjectUniqueKeyList.AddRange(mResFieldOpenZone_Valrinor.fieldObjects.updated.Keys.ToList());
                    }
                }
            }
            else
            {
                RsGlobalUserMgr.Get.MyData.UpdateByOpenZone(mResFieldOpenZone_Client);
                newCDField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(mResFieldOpenZone_Client.Field_ID);
                if (mResFieldOpenZone_Client.UnLockedFieldObjects != null)
                {
                    // The client reply carries whole object records, and only their unique keys
                    // are kept.
                    foreach (RsDBFieldObject dbFieldObj in mResFieldOpenZone_Client.UnLockedFieldObjects)
                    {
                        unlockObjectUniqueKeyList.Add(dbFieldObj.FieldObject_UniqueKey);
                    }
                }
            }
        }

        // Ends the Craft_Loading mode and waits until the window is actually hidden, so the result
        // window is not shown underneath it.
        RsUIMode.End(eRsUIMode.Craft_Loading);
        while (RsUIMode.WindowCraftingLoading.IsShowWindow)
        {
            yield return null;
        }

        if (mResFieldOpenZone_Client != null || mResFieldOpenZone_Valrinor != null)
        {
            // The result window is shown only when a reply was stored.
            RsUIMode.WindowZoneOpenResult.ShowZoneOpenResult();
        }

        // The zone-state task runs only when the zone belongs to the field now on screen. On the
        // Valrinor path newCDField still holds the field looked up before the request even if no
        // reply was stored, so the task can be queued with an empty key list.
        if (newCDField != null && newCDField == RsGlobalUserMgr.Get.MyData.Home.CurrentField)
        {
            RsTask.Get.AddTaskAtNext(
                new RsTask_SettingZoneState(newCDField, unlockObjectUniqueKeyList)
            );
        }

        // Cleared again so the shared slots do not hold this reply after the flow ends.
        mResFieldOpenZone_Client = null;
        mResFieldOpenZone_Valrinor = null;

        yield return null;
    }

    /// <summary>
    /// On transport SUCCESS, stores only an eResult_OK reply. NotEnoughPayment shows the shortage
    /// message for the reply's price type, and any other code shows a message box with the code. A
    /// non-SUCCESS transport result returns NextExecute instead of PassThrough.
    /// </summary>
    static eCommonResponse OnRes_OpenZone_Client(Ref_CmdResult cmdResult, RES_OPEN_ZONE data, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            if (data.Result == RES_OPEN_ZONE.eResult.eResult_OK)
            {
                mResFieldOpenZone_Client = data;
            }
            else if (data.Result == RES_OPEN_ZONE.eResult.NotEnoughPayment)
            {
                RsUtil.ShowNotEnoughValueMsgBox(data.PayPriceType);
            }
            else
            {
                RsString.MsgBoxOk(string.Format("Zone Open Failed !!! ErrorCode = {0}", data.Result));
            }
        }
        else
        {
            return eCommonResponse.NextExecute;
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Stores every SUCCESS reply without checking a result code inside the data; any other
    /// cmdResult returns NextExecute and leaves the slot null.
    /// </summary>
    static eCommonResponse OnRes_OpenZone_Valrinor(Ref_CmdResult cmdResult, OpenZoneRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            mResFieldOpenZone_Valrinor = data;
        }
        else
        {
            return eCommonResponse.NextExecute;
        }
        return eCommonResponse.PassThrough;
    }
    #endregion Zone Open


    #region Zone Harvest
    //게임시작 , 터치모드 진입시 , 최초 Zone Open시 , Zone Open 이동시 , Buy Inventory 시 , Craft 후 Buy Inventory 시
    public static eFarmingHarvestState FarmingHarvestState { get; set; }

    /// <summary>
    /// Opens a harvest session only when none is running and no list is left over; otherwise it
    /// returns false and changes nothing. The user exp and inventory slot count saved here are the
    /// baselines that each _Harvest_Direction advances for its reward display.
    /// </summary>
    public static bool Start_Farming_Harvest()
    {
        if (FarmingHarvestState == eFarmingHarvestState.None && HarvestEntityList == null)
        {
            HarvestEntityList = new List<RsHarvestEntity>();
            FarmingHarvestState = eFarmingHarvestState.Start;
            // Paired with the CDHudDisplay.SettingEnd call that each _Harvest_Direction makes when
            // it finishes.
            CDHudDisplay.SettingBegin();

            HarvestDirectionUserExp = RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp;
            HarvestDirectionInventoryCount = RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Closes a session only from Start and returns false in any other state. With harvested
    /// entities it queues the batched request (the 100 is passed to RsTask as given). The state
    /// stays End until _Harvest_Reqeust resets it to None, so Start_Farming_Harvest refuses a new
    /// session until then. With nothing harvested, the session resets immediately.
    /// </summary>
    public static bool End_Farming_Harvest(float waitSeconds)
    {
        if (FarmingHarvestState == eFarmingHarvestState.Start)
        {
            FarmingHarvestState = eFarmingHarvestState.End;
            if (HarvestEntityList != null && HarvestEntityList.Count > 0)
            {
                RsTask.Get.Request(_Harvest_Reqeust(waitSeconds), 100);
            }
            else
            {
                HarvestEntityList = null;
                FarmingHarvestState = eFarmingHarvestState.None;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Attempts one object's harvest. During the tutorial it hands off to RsLocalFarming and
    /// ignores the session state. Otherwise it returns false unless a session is in Start and the
    /// object has a farm with Farm_ID above 0 in Complete status. It returns true for such a farm
    /// even when the space check blocks the harvest, so true means the tap was handled, not that a
    /// harvest started.
    /// </summary>
    public static bool Do_Farming_Harvest_One(RsPlacementObject placementObject)
    {
        if (Constants.IsStartTutorial)
        {
            return RsLocalFarming.Do_Farming_Harvest(placementObject);
        }

        if (FarmingHarvestState != eFarmingHarvestState.Start)
            return false;

        CDField cdField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        CDFieldObject cdFieldObject = placementObject.contextData;

        if (cdField != null && cdFieldObject != null &&
            cdFieldObject.FarmingKind != CDFieldObject.eFarmingKind.None)
        {
            CDFarm cdFarm = cdFieldObject.CurrentFarm;
            if (cdFarm != null && cdFarm.Farm_ID > 0)
            {
                if (cdFarm.CurrentStatus != CDFarm.eStatus.Complete)
                    return false;

                // Merges base, rare and quest drops into one count per item id. For example, base
                // {101: 2} and rare {101: 1, 205: 1} give {101: 3, 205: 1}.
                Dictionary<int, int> allDropItemDic = new Dictionary<int, int>();

                // The non-generic enumerator yields boxed keys and values, hence the int casts.
                IDictionaryEnumerator dicEnumerator = cdFarm.BaseItemDic.GetEnumerator();
                while (dicEnumerator.MoveNext())
                {
                    int itemId = (int)dicEnumerator.Key;
                    int countTemp = (int)dicEnumerator.Value;
                    int countSum = 0;
                    allDropItemDic.TryGetValue(itemId, out countSum);
                    allDropItemDic[itemId] = countSum + countTemp;
                }

                dicEnumerator = cdFarm.RareItemDic.GetEnumerator();
                while (dicEnumerator.MoveNext())
                {
                    int itemId = (int)dicEnumerator.Key;
                    int countTemp = (int)dicEnumerator.Value;
                    int countSum = 0;
                    allDropItemDic.TryGetValue(itemId, out countSum);
                    allDropItemDic[itemId] = countSum + countTemp;
                }

                dicEnumerator = cdFarm.QuestItemDic.GetEnumerator();
                while (dicEnumerator.MoveNext())
                {
                    int itemId = (int)dicEnumerator.Key;
                    int countTemp = (int)dicEnumerator.Value;
                    int countSum = 0;
                    allDropItemDic.TryGetValue(itemId, out countSum);
                    allDropItemDic[itemId] = countSum + countTemp;
                }


                int stackFailedSumTemp = 0;
                int uniqueFailedSumTemp = 0;
                // Keys and Values of the same Dictionary enumerate in matching order, so the two
                // arrays line up item by item. The ref sums are filled by the call but not read
                // here.
                CDUser.eEnoughItemSlotResult enoughResult = RsGlobalUserMgr.Get.MyData.IsEnoughItemSlotCount(
                    allDropItemDic.Keys.ToArray(), allDropItemDic.Values.ToArray(),
                    ref stackFailedSumTemp, ref uniqueFailedSumTemp
                );

                // The result is a set of flags. A stack overflow offers an inventory expansion
                // when possible and otherwise shows a message; a unique-item overflow does the
                // same for the dressroom. Both popups can appear for one tap.
                if ((enoughResult & CDUser.eEnoughItemSlotResult.StackItemOver) == CDUser.eEnoughItemSlotResult.StackItemOver)
                {
                    if ((enoughResult & CDUser.eEnoughItemSlotResult.IsCanInventoryExpand) == CDUser.eEnoughItemSlotResult.IsCanInventoryExpand)
                    {
                        RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Space));
                    }
                    else
                    {
                        RsString.MsgBox(Ref_MessageBox.Farming_Failed_No_Space);
                    }
                }

                if ((enoughResult & CDUser.eEnoughItemSlotResult.UniqueItemOver) == CDUser.eEnoughItemSlotResult.UniqueItemOver)
                {
                    if ((enoughResult & CDUser.eEnoughItemSlotResult.IsCanDressroomExpand) == CDUser.eEnoughItemSlotResult.IsCanDressroomExpand)
                    {
                        RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Dressroom));
                    }
                    else
                    {
                        RsString.MsgBox(Ref_MessageBox.Farming_Failed_No_Dressroom);
                    }
                }


                // The direction starts only on an exact IsOk. Any other flag combination blocks
                // the harvest, including one that triggers no popup.
                if (enoughResult == CDUser.eEnoughItemSlotResult.IsOk)
                    RsTask.StartCoroutine(_Harvest_Direction(placementObject, cdFarm, cdField.Field_ID));

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plays one harvest and records it for the batched request. HarvestDirectionCount stays raised
    /// until the final status is applied. Values the reward display needs are copied before any
    /// status change because the change alters them. The after-harvest outcome is chosen from the
    /// farm type before the animation wait and applied after it, then reward visuals spawn from the
    /// copied drops. HarvestEntityList must already exist, which Start_Farming_Harvest ensures.
    /// </summary>
    public static IEnumerator _Harvest_Direction(RsPlacementObject placementObject, CDFarm cdFarm, int fieldUniqueKey)
    {
        HarvestDirectionCount++;

        DBC_FarmData farmData = cdFarm.FarmData;
        CDFieldObject cdFieldObject = placementObject.contextData;

        // [센터`연출] Status 를 파밍채집 변경중으로 세팅
        cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientStart;
        // The entity is built from the object as it is now; _Harvest_Reqeust later reads its keys,
        // tile coordinates, flip and ClientHarvestTime.
        RsHarvestEntity harvestEntity = new RsHarvestEntity(placementObject);
        HarvestEntityList.Add(harvestEntity);

        // [출하`연출] Packet 에 필요한 정보 복사. 연출 후 Status 변경시 CDFieldObject 찾기에 실패하니까...
        long fieldObjectUniqueKey = cdFieldObject.FieldObject_UniqueKey;
        // The old client key is kept so the on-screen object's context data can be swapped for a
        // temporary copy below.
        long fieldObjectClientKey = cdFieldObject.FieldObject_ClientKey;

        // [센터`연출] Animation
        placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Complete, true, RsSkelAnimControl.ePlayType.AutoSetting);
        // A consumable with at most one use left plays the removal animation instead of
        // select-complete, and that animation's duration sets the wait below.
        eRsPlacementAnimState placementAnimState = eRsPlacementAnimState.Produce_Select_Complete;
        if (cdFarm.FarmData.FarmType == Type_FarmType.CONSUMETYPE && cdFieldObject.RemainCount <= 1)
        {
            placementAnimState = eRsPlacementAnimState.Produce_Select_Remove;
        }
        placementObject.SetAniState(placementAnimState, false, RsSkelAnimControl.ePlayType.AutoSetting);
        float duration = placementObject.GetAniDuration(placementAnimState);
        // Reward visuals later spawn from this grid center position.
        Vector3 gridCenterPosition = placementObject.GridCenterPosition;


        // [센터`연출] Char 좌표 세팅 관련
        bool needSetMyCoord = false;
        // The character's tile coordinate is re-synced at the end for collect and consume farms
        // and for Produce_Dynamic objects, but only if the object still has a current farm here.
        if (cdFieldObject.CurrentFarm != null)
        {
            if (farmData.FarmType == Type_FarmType.COLLECTTYPE
                || farmData.FarmType == Type_FarmType.CONSUMETYPE
                || placementObject.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
            {
                needSetMyCoord = true;
            }
        }



        // [결과`연출] 파밍가이드 및 결과물 획득 위해 필요한 데이터.Status 변경시 바뀌니까...
        string sortingLayerName = placementObject.MyLastSortingLayerName;
        int sortingOrder = placementObject.MyStartSortingOrder;
        int directionRewardUserExp = cdFarm.RewardUserExp;
        bool isDisplayRareEffect = cdFarm.FarmData.GetRareItemEffect;

        // Deep copies keep the drop tables as they were; the live dictionaries can change once the
        // farm status is advanced.
        Dictionary<int, int> directionBaseItemDic = cdFarm.BaseItemDic.DeepCopyDictionary();
        Dictionary<int, int> directionRareItemDic = cdFarm.RareItemDic.DeepCopyDictionary();
        Dictionary<int, int> directionQuestItemDic = cdFarm.QuestItemDic.DeepCopyDictionary();

        CDFieldObject oldTempObject = null;
        // Decided now and applied after the animation, because changing status during the
        // animation stops it.
        eHarvestAfterStatus afterStatus = eHarvestAfterStatus.None;
        // 연출 끝나고 상태변경을 어떻게 할 지 결정
        if (farmData.FarmType == Type_FarmType.CONSUMETYPE)
        {
            // [센터`연출] 소비성, 1개 남았으면 가구 제거
            if (cdFieldObject.RemainCount <= 1)
            {
                // The last use of a consumable swaps the on-screen object's data for a clone with
                // a fresh client key, unique key 0 and the direction flag, so the visible object
                // becomes a temporary one that is removed when the animation ends.
                oldTempObject = cdFieldObject.Clone() as CDFieldObject;
                oldTempObject.FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "HarvestDirection");
                oldTempObject.FieldObject_UniqueKey = 0;
                oldTempObject.ClientStatus |= CDFieldObject.eStatus.HarvestFarming_Direction;

                if (ObjectManager.instance != null)
                {
                    ObjectManager.instance.ApplyContextDataByClientKey(fieldObjectClientKey, oldTempObject);
                }
                afterStatus = eHarvestAfterStatus.Remove;
            }
            // [센터`연출] 소비성, 2개 이상 남았으면 
            else
            {
                afterStatus = eHarvestAfterStatus.InitProduce;
            }
        }
        else if (farmData.FarmType == Type_FarmType.COLLECTTYPE)
        {
            // A collect farm gets the same temporary swap; after the animation the real farm
            // restarts at Produce1, the original object is refreshed and the temporary one is
            // removed.
            oldTempObject = cdFieldObject.Clone() as CDFieldObject;
            oldTempObject.FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "HarvestDirection");
            oldTempObject.FieldObject_UniqueKey = 0;
            oldTempObject.ClientStatus |= CDFieldObject.eStatus.HarvestFarming_Direction; 
            if (ObjectManager.instance != null)
            {
                ObjectManager.instance.ApplyContextDataByClientKey(fieldObjectClientKey, oldTempObject);
            }
            afterStatus = eHarvestAfterStatus.Invisible;
        }
        else if (farmData.FarmType == Type_FarmType.ONETOMULTITYPE)
        {
            // When the item's prefab differs from the loaded one, the old visual becomes the
            // temporary object and a new furniture object is built from the real data. It carries
            // the character, takes the old sorting layer and order, and stays hidden until
            // ResourceChange reveals it. Farm_ID is zeroed before AddFurniture.
            string nextPrefabName = RsUtil.GetFieldObjectPrefabName(cdFieldObject.ItemData);
            if (placementObject.LoadedPrefabName != nextPrefabName)
            {
                oldTempObject = cdFieldObject.Clone() as CDFieldObject;
                RsNetFunction.CopyTo(cdFieldObject, oldTempObject);
                oldTempObject.FieldObject_ClientKey = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "HarvestDirection");
                oldTempObject.FieldObject_UniqueKey = 0;
                oldTempObject.ClientStatus |= CDFieldObject.eStatus.HarvestFarming_Direction;


                cdFieldObject.CurrentFarm.Farm_ID = 0;

                if (ObjectManager.instance != null)
                {
                    ObjectManager.instance.ApplyContextDataByClientKey(fieldObjectClientKey, oldTempObject);

                }

                ObjectManager.instance.AddFurniture(cdFieldObject, false, false);
                RsPlacementObject newPlacementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey, true);
                if (newPlacementObject != null)
                {
                    newPlacementObject.AddFarmingActionChar(RsObjectHandler.UniqueRoomCharHandler.CharObj);
                    // sortingOrder is passed by ref, so after this call it may no longer hold the
                    // old start order; ResourceChange reads the order again for that reason.
                    newPlacementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);
                    newPlacementObject.SetSpriteActive(false);
                    // The flag stays set while the object is hidden and is cleared in
                    // ResourceChange before the depth is applied again.
                    newPlacementObject.IsIgnoreSetSpriteDepth = true;
                }
                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
                afterStatus = eHarvestAfterStatus.ResourceChange;
            }
            else
            {
                // Same prefab: the farm is cleared on the same object and returns to Ready after
                // the animation.
                cdFieldObject.CurrentFarm.Farm_ID = 0;
                afterStatus = eHarvestAfterStatus.InitReady;
            }
        }
        else
        {
            // Every other farm type restarts at Produce1.
            afterStatus = eHarvestAfterStatus.InitProduce;
        }




        // [센터`연출][결과`연출] 파밍채집 연출 Wait
        if (duration > 0)
        {
            // With a zero or negative duration there is no wait, and the final status is applied
            // in the same frame.
            yield return new WaitForSeconds( duration );
        }



        // [센터`연출] Mode State or 파밍 상태 변경 ( Animation 끝나고 Status. 연출중 변경하면 Animation 정지)
        switch (afterStatus)
        {
            // Every case that sets a status passes through HarvestByClientEnd before the final
            // value, in that order; Remove sets none.
            case eHarvestAfterStatus.InitReady:
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Ready;
                break;
            case eHarvestAfterStatus.InitProduce:
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Produce1;
                break;
            case eHarvestAfterStatus.ResourceChange:
                if (ObjectManager.instance != null)
                {
                    // Re-read from the old object because SetSpriteDepth earlier may have changed
                    // the ref variable.
                    sortingOrder = placementObject.MyStartSortingOrder;
                    if(RsObjectHandler.UniqueRoomCharHandler.CharObj != null)
                    {
                        // The character moves from the old object to the new one, and its farming
                        // target is pointed at the new object.
                        placementObject.RemoveFarmingActionChar(RsObjectHandler.UniqueRoomCharHandler.CharObj);
                    }
                    
                    RsPlacementObject newPlacementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey, true);
                    if (newPlacementObject != null)
                    {
                        if (RsObjectHandler.UniqueRoomCharHandler.CharObj != null)
                        {
                            RsObjectHandler.UniqueRoomCharHandler.CharObj.FarmingTargetPlacementObject = newPlacementObject;
                        }
                        newPlacementObject.IsIgnoreSetSpriteDepth = false;
                        newPlacementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);
                        newPlacementObject.SetSpriteActive(true);
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.Network, "RsReqeust._Harvest_Direction [ ResoruceChange newPlacementObject is null]");
                    }

                    // Only the temporary object is removed, by its generated key; the new object
                    // built from the real data stays.
                    ObjectManager.instance.RemoveFurniture(oldTempObject.FieldObject_ClientKey, false);
                }
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Ready;
                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
                break;
            // The consumable's temporary object is removed, and the farm status is left as it was.
            case eHarvestAfterStatus.Remove:
                if (ObjectManager.instance != null)
                {
                    ObjectManager.instance.RemoveFurniture(oldTempObject.FieldObject_ClientKey, false);
                }
                break;
            case eHarvestAfterStatus.Invisible:
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
                cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Produce1;
                if (placementObject != null)
                {
                    // Refreshes the original object with its Produce1 state before the temporary
                    // copy over it is removed.
                    placementObject.UpdateByFarmingInfo();
                }

                if (ObjectManager.instance != null)
                {
                    ObjectManager.instance.RemoveFurniture(oldTempObject.FieldObject_ClientKey, false);
                }
                break;
        }
        // Lowered after the scene changes and before the reward visuals.
        HarvestDirectionCount--;


        // [결과`연출] 결과 연출 Part
        RsTargetPos[] targetPosArray = RsTargetPos.GetTargetPosList( RsTargetPos.eKind.FarmingResultObject_Goal).ToArray();
        // Shared by ref across every AddItem and AddExp call below, so successive visuals get
        // successive indices.
        int createIndex = 0;
        
        IDictionaryEnumerator dicEnumerator = directionBaseItemDic.GetEnumerator();
        while (dicEnumerator.MoveNext())
        {
            int itemID = (int)dicEnumerator.Key;
            int itemCount = (int)dicEnumerator.Value;
            // Zero counts are skipped, and nothing is spawned when the result panel manager is
            // absent.
            if (itemCount > 0 && RsUIPanelResultObjMgr.Get != null)
            {
                RsUIPanelResultObjMgr.Get.AddItem(itemID, itemCount, ref createIndex, true, gridCenterPosition);
            }
        }

        dicEnumerator = directionRareItemDic.GetEnumerator();
        while (dicEnumerator.MoveNext())
        {
            int itemID = (int)dicEnumerator.Key;
            int itemCount = (int)dicEnumerator.Value;
            if (itemCount > 0 && RsUIPanelResultObjMgr.Get != null)
            {
                RsUIPanelResultObjMgr.Get.AddItem(itemID, itemCount, ref createIndex, true, gridCenterPosition);
            }
        }

        dicEnumerator = directionQuestItemDic.GetEnumerator();
        while (dicEnumerator.MoveNext())
        {
            int itemID = (int)dicEnumerator.Key;
            int itemCount = (int)dicEnumerator.Value;
            if (itemCount > 0)
            {
                if (RsUIPanelResultObjMgr.Get != null)
                {
                    RsUIPanelResultObjMgr.Get.AddItem(itemID, itemCount, ref createIndex, true, gridCenterPosition);
                }
                // Only quest items move HarvestDirectionInventoryCount, set from the count after
                // adding the item; with several quest items the last one processed sets it.
                HarvestDirectionInventoryCount = RsGlobalUserMgr.Get.MyData.Inventory.GetCurrentCountAfterAddItem(itemID, itemCount);
            }
        }

        // The bonus effect plays for any rare drop when the farm data enables it, or whenever the
        // panel's test flag is set, and only if the effect pool exists.
        if ( (directionRareItemDic.Count > 0 && isDisplayRareEffect )|| 
            (RsUIPanelResultObjMgr.Get != null && RsUIPanelResultObjMgr.Get.TestEffect_HarvestBonus))
        {   // 랜덤 추가 보상 이펙트 풀링
            if (RsEffectPool.IsInstancing)
            {
                RsEffectPool.Get.Spawn_Effect(eRsCommonEffect.HarvestRareGet, placementObject.BalloonPosition, Quaternion.identity, Vector3.one);
            }
        }

        if (RsUIPanelResultObjMgr.Get != null)
        {   // 경험치 획득 연출
            // The exp visual starts from the running baseline before it is advanced. With a
            // baseline of 1200 and a reward of 30 it shows from 1200, and the next harvest in the
            // session starts from 1230.
            RsUIPanelResultObjMgr.Get.AddExp(directionRewardUserExp, HarvestDirectionUserExp, ref createIndex, true, gridCenterPosition);
        }

        HarvestDirectionUserExp += directionRewardUserExp;




        // [센터`연출] 마무리
        CDHudDisplay.SettingEnd();

        // Realigns the player character's tile coordinate with its position after the farming
        // animation.
        if (needSetMyCoord)
        {
            RsObjectHandler roomCharHandler = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);
            if (roomCharHandler != null && roomCharHandler.CharObj != null)
            {
                roomCharHandler.CharObj.SetTileCoordByPosition();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Sends every harvest in the session as one request. It shows the wait window, optionally
    /// delays, sends the request, then polls each frame until a response of that type is recorded.
    /// On success it applies the data, shows level-up info and queues a field refresh. The cleanup
    /// at the end runs for every outcome. It indexes HarvestEntityList[0], and End_Farming_Harvest
    /// only queues it for a non-empty list.
    /// </summary>
    public static IEnumerator _Harvest_Reqeust(float waitSeconds)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        // Cleared so level-up info from an earlier session cannot be shown for this one.
        Harvest_LevelUpInfo_Client = null;
        Harvest_LevelUpInfo_Valrinor = null;
        if (waitSeconds > 0)
        {
            yield return new WaitForSeconds( waitSeconds );
        }

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            HarvestFarmedObjectReq req = new HarvestFarmedObjectReq();

            req.fieldId = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;
            req.harvestFarmObjects = new List<HarvestFarmObject>();

            // Each offset is measured from the first entity's harvest time in whole milliseconds,
            // rounded up. Harvests at t0 and t0 plus 1.5004 s send 0 and 1501.
            DateTime startTime = HarvestEntityList[0].ClientHarvestTime;
            foreach (RsHarvestEntity entity in HarvestEntityList)
            {
                HarvestFarmObject farmObject = new HarvestFarmObject();
                farmObject.fieldObjectId = entity.FieldObject_UniqueKey_Valrinor;
                TimeSpan span = entity.ClientHarvestTime - startTime;
                farmObject.offsetSecond = (int)Math.Ceiling(span.TotalMilliseconds);

                req.harvestFarmObjects.Add(farmObject);
            }
            // The request is not yielded; completion is detected by polling for its response type.
            RsNetwork.Get.RequestValrinor<HarvestFarmedObjectRes>(req, OnRes_Harvest_Valrinor);

            // NetWork Return을 기다려서 Data를 Update한다.
            while (!RsNetwork.Get.IsRecvResponse(typeof(HarvestFarmedObjectRes)))
            {
                yield return null;
            }

            // With no response function or a non-SUCCESS result, user data is left unchanged, and
            // the coroutine still hides the wait window and resets the session.
            IRsFunction func = RsNetwork.Get.GetRecvResponseFunc(typeof(HarvestFarmedObjectRes));
            if (func != null && func.GetResult() == Ref_CmdResult.SUCCESS)
            {
                HarvestFarmedObjectRes data = func.GetResponse() as HarvestFarmedObjectRes;
                if (data != null)
                {
                    RsGlobalUserMgr.Get.MyData.UpdateByFarmingHarvest(data);
                    // Harvest_LevelUpInfo_Valrinor is filled in by OnRes_Harvest_Valrinor, which runs
                    // before the polling loop sees the response.
                    CDLevelUpResult.Get.ShowLevelUpInfo(Harvest_LevelUpInfo_Valrinor);

                    CDField cdField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
                    if (cdField != null)
                    {
                        // The field is set up again with the character shown, as the next task.
                        RsTask.Get.AddTaskAtNext( new RsTask_SettingField(cdField, eRsSettingFieldOption.CharIsShow ) );
                    }
                }
            }
        }
        else
        {
            // This packet carries each entity's keys, flip and base tile coordinates rather than
            // time offsets.
            REQ_FARMING_HARVEST req = new REQ_FARMING_HARVEST();

            req.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;
            foreach (RsHarvestEntity entity in HarvestEntityList)
            {
                RsPacketHarvestInfo info = new RsPacketHarvestInfo();
                info.FieldObject_UniqueKey = entity.FieldObject_UniqueKey;
                info.CollectFarm_UniqueKey = entity.CollectFarm_UniqueKey;
                info.isFlip = entity.isFlip;
                info.baseTileCoord_X = entity.baseTileCoord_X;
                info.baseTileCoord_Y = entity.baseTileCoord_Y;
                req.HarvestList.Add(info);
            }
            RsNetwork.Get.Request<RES_FARMING_HARVEST>(req, OnRes_Harvest_Client);

            // NetWork Return을 기다려서 Data를 Update한다.
            while (!RsNetwork.Get.IsRecvResponse(typeof(RES_FARMING_HARVEST)))
            {
                yield return null;
            }

            IRsFunction func = RsNetwork.Get.GetRecvResponseFunc(typeof(RES_FARMING_HARVEST));
            if (func != null && func.GetResult() == Ref_CmdResult.SUCCESS)
            {
                RES_FARMING_HARVEST data = func.GetResponse() as RES_FARMING_HARVEST;
                if (data != null)
                {
                    // This path also checks the reply's own result code; any code other than
                    // eResult_OK is only logged, and the data stays unchanged.
                    if (data.Result == RES_FARMING_HARVEST.eResult.eResult_OK)
                    {
                        RsGlobalUserMgr.Get.MyData.UpdateByFarmingHarvest(data);
                        CDLevelUpResult.Get.ShowLevelUpInfo(Harvest_LevelUpInfo_Client);

                        CDField cdField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
                        if (cdField != null)
                        {
                            RsTask.Get.AddTaskAtNext( new RsTask_SettingField(cdField, eRsSettingFieldOption.CharIsShow ) );
                        }
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.Network, "RES_FARMING_HARVEST_ONE [ Result = {0} ]", data.Result);
                    }
                }
            }
        }
        // Reached on success and failure alike, so the wait window is always hidden and the UI
        // refreshed.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        RsUtil.UpdateUIByChange();

        // Resetting here is what lets Start_Farming_Harvest open the next session.
        HarvestEntityList = null;
        FarmingHarvestState = eFarmingHarvestState.None;

        Harvest_LevelUpInfo_Client = null;
        Harvest_LevelUpInfo_Valrinor = null;
        yield return null;
    }

    /// <summary>
    /// On SUCCESS, takes the level-up infos from subInfo and nulls them there, so this handler owns
    /// them until _Harvest_Reqeust shows and clears them; the client slot is cleared at the same
    /// time. Other results return NextExecute.
    /// </summary>
    static eCommonResponse OnRes_Harvest_Valrinor(Ref_CmdResult cmdResult, HarvestFarmedObjectRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            Harvest_LevelUpInfo_Client = null;
            Harvest_LevelUpInfo_Valrinor = subInfo.levelUpInfos;
            subInfo.levelUpInfos = null;
        }
        else
        {
            return eCommonResponse.NextExecute;
        }
        return eCommonResponse.PassThrough;
    }
    #endregion Zone Harvest
}
