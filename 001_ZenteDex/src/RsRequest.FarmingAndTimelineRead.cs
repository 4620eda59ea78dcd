/*
 * Sends farming and timeline requests to whichever backend RsNetwork.Get.Kind selects, and applies
 * the responses to user data and the timeline windows. Farming selection is batched through shared
 * static state. Start_Farming_Select resets the edit profile and creates ReqFarmingSelectInfo,
 * Do_Farming_Select_One adds entries while charging that preview profile, and End_Farming_Select
 * schedules _Farming_Select, which sends the batch and returns FarmingSelectState to None. Each
 * coroutine builds a Valrinor request with its own four-argument callback, or a client request
 * type. Most callbacks return NextExecute when cmdResult is not SUCCESS and PassThrough otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Valrinor;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;



public static partial class RsRequest
{
    /// <summary>
    /// On success, moves the level-up info out of the response into Harvest_LevelUpInfo_Client and
    /// clears it on the response object. It also nulls the Valrinor slot, so after a client harvest
    /// only the client slot holds level-up info.
    /// </summary>
    static eCommonResponse OnRes_Harvest_Client(Ref_CmdResult cmdResult, RES_FARMING_HARVEST data, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

		Harvest_LevelUpInfo_Client = data.LevelUpInfo;
		data.LevelUpInfo = null;
		Harvest_LevelUpInfo_Valrinor = null;

        return eCommonResponse.PassThrough;
    }

	
    /// <summary>
    /// Selection phase shared by the methods below: Start_Farming_Select moves None to Start,
    /// End_Farming_Select moves Start to End (or straight back to None for an empty batch), and
    /// _Farming_Select returns End to None after its request.
    /// </summary>
    public static eFarmingSelectState FarmingSelectState { get; set; }
    
    /// <summary>
    /// Returns false without side effects unless no selection is in progress. Reinitialising the
    /// edit profile from the real profile lets the preview charges made in Do_Farming_Select_One
    /// start from the current balance. ClientStartTime is the base that _Farming_Select subtracts
    /// to get each entry's offset.
    /// </summary>
    public static bool Start_Farming_Select()
    {
        if (FarmingSelectState != eFarmingSelectState.None)
        {
            return false;
        }

        RsDebug.LogWarning(eRsDebug.ByTorin, "RsRequest.Start_Farming_Select [ FarmingSelectState = {0} ]",
                                              RsRequest.FarmingSelectState);

        // 초기화 시점이 다시 들어갔다.. 
        CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);
        RsRequest.ReqFarmingSelectInfo = new REQ_FARMING_SELECT();
        RsRequest.ReqFarmingSelectInfo.ClientStartTime = RsTimeSystem.UtcNow;
        RsRequest.ReqFarmingSelectInfo.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;
        RsRequest.ReqFarmingSelectInfo.SelectEntityDic.Clear();
        RsRequest.FarmingSelectState = eFarmingSelectState.Start;

        return true;
    }

    /// <summary>
    /// Returns true whenever a selection was in Start, whether or not a request is sent. The state
    /// is set to End before the batch is inspected, so a new Start_Farming_Select is refused until
    /// _Farming_Select finishes and resets it.
    /// </summary>
    public static bool End_Farming_Select(float waitSeconds)
    {
        if (RsRequest.FarmingSelectState != eFarmingSelectState.Start)
        {
            return false;
        }

        RsDebug.LogWarning(eRsDebug.ByTorin, "RsRequest.End_Farming_Select [ FarmingSelectState = {0} ]",
                                              RsRequest.FarmingSelectState);

        RsRequest.FarmingSelectState = eFarmingSelectState.End;

        // An empty or missing batch sends nothing and goes straight back to None, so no packet is
        // sent and no wait window is shown.
        if (RsRequest.ReqFarmingSelectInfo != null &&
            RsRequest.ReqFarmingSelectInfo.SelectEntityDic.Count > 0)
        {

            RsDebug.LogWarning(eRsDebug.ByTorin, "RsRequest.End_Farming_Select [ Request ]",
                                                  RsRequest.FarmingSelectState);

            RsRequest.ReqFarmingSelectInfo.ClientEndTime = RsTimeSystem.UtcNow;
            RsTask.Get.Request(_Farming_Select(waitSeconds), 100, 0);
        }
        else
        {
            RsDebug.LogWarning(eRsDebug.ByTorin, "RsRequest.End_Farming_Select [ None ]",
                                                  RsRequest.FarmingSelectState);

            RsRequest.FarmingSelectState = eFarmingSelectState.None;
        }

        return true;
    }

    /// <summary>
    /// In the tutorial the selection is handled entirely by RsLocalFarming. Otherwise only a
    /// BaseFarming object with no farm (Farm_ID 0, status None) whose Item_ID equals TargetItemID
    /// can be selected, and only if the edit profile can cover the farm's buy price. Returns true
    /// only when a new entry is added to the batch.
    /// </summary>
    public static bool Do_Farming_Select_One(RsPlacementObject placementObject, int farmID, int TargetItemID)
    {
        if (Constants.IsStartTutorial) 
        {
            return RsLocalFarming.Do_Farming_Select(placementObject, farmID, TargetItemID);
        }

        if (placementObject == null)
            return false;

        var fieldObject = placementObject.contextData;
        if (fieldObject == null)
            return false;

        if (fieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming)
        {
            var furnituraData = DBC_FarmData.GetData(farmID, true);

            if (fieldObject.CurrentFarm.Farm_ID == 0 &&
                fieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.None &&
                 fieldObject.Item_ID == TargetItemID)
            {
                if (furnituraData != null)
                {
                    // PaymentPrice is first called with true, and its result decides whether the
                    // object may be selected at all. The second call, with false, is made on the
                    // same edit profile once the farm is marked StartByClient, so the preview
                    // balance reflects every selection in the batch.
                    if (CDEditMode.Get.EditProfile.PaymentPrice(furnituraData.BuyPriceType, furnituraData.BuyPriceValue, true))
                    {
                        fieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.StartByClient;
                        CDEditMode.Get.EditProfile.PaymentPrice(furnituraData.BuyPriceType, furnituraData.BuyPriceValue, false);
                        fieldObject.CurrentFarm.Farm_ID = farmID;

                        // When the sprite resource no longer matches the context data, the
                        // placement object is rebuilt. Its sorting layer and order are saved
                        // first, the furniture is removed and re-added from the context data, and
                        // the new object is fetched by client key so the saved depth and the
                        // following animation apply to the replacement.
                        if (placementObject.IsSameResourceName(fieldObject) == false)
                        {
                            var tempLayerName = placementObject.MyLastSortingLayerName;
                            var tempOrder     = placementObject.MyStartSortingOrder;

                            ObjectManager.instance.RemoveFurniture(placementObject, false);
                            ObjectManager.instance.AddFurniture(fieldObject, false, false);
                            ObjectManager.instance.ApplyContextDataByClientKey(fieldObject.FieldObject_ClientKey, fieldObject);

                            placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey, true);

                            placementObject.SetSpriteDepth(tempLayerName, ref tempOrder);
                            RsFieldDepthChecker.AddToSettingDepthDic(placementObject);
                        }


                        placementObject.SetAniState(eRsPlacementAnimState.Char_Farming_Start, true, RsSkelAnimControl.ePlayType.AutoSetting);
                        // A key already in the batch is not added again; in that case the method
                        // falls through to return false, although the status, farm ID and preview
                        // payment above have already been applied.
                        if (RsRequest.ReqFarmingSelectInfo.SelectEntityDic.ContainsKey(fieldObject.FieldObject_UniqueKey) == false)
                        {
                            RsRequest.ReqFarmingSelectInfo.SelectEntityDic.Add(fieldObject.FieldObject_UniqueKey,
                                                                                new RsRequestFarmingSelectEntity(fieldObject.FieldObject_UniqueKey, farmID));
                            return true;
                        }
                    }
                    else
                    {
                        // Reached when the edit profile cannot cover the buy price; the farm state
                        // and the batch are left unchanged.
                        RsUtil.ShowNotEnoughValueMsgBox(furnituraData.BuyPriceType);
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Scheduled only by End_Farming_Select with a non-empty batch. Shows the wait window,
    /// optionally waits waitSeconds, sends the batch, and then resets the shared request objects
    /// and FarmingSelectState to None so a new selection can start.
    /// </summary>
    public static IEnumerator _Farming_Select(float waitSeconds)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if(waitSeconds > 0 ){
            yield return new WaitForSeconds(waitSeconds);
        }

		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			ReqFarmingSelect_Valrinor = new SelectFarmObjectReq();
			// The field is looked up by the ID captured at Start_Farming_Select, not the current
			// field, so the request targets the field where the selection began.
			var cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(RsRequest.ReqFarmingSelectInfo.Field_ID);
			ReqFarmingSelect_Valrinor.fieldId = cdField.Field_ID;
			ReqFarmingSelect_Valrinor.selectedFarmObjects = new List<SelectedFarmObject>();

			var enumerator = RsRequest.ReqFarmingSelectInfo.SelectEntityDic.GetEnumerator();
			while(enumerator.MoveNext()){
				var clientEntity = enumerator.Current.Value;
				var serverEntity = new SelectedFarmObject();

				serverEntity.fieldObjectId = clientEntity.FieldObject_UniqueKey;
				serverEntity.selectedFarmDataId = clientEntity.Select_FarmID;
				// offsetSecond is the whole number of milliseconds between the start of the
				// selection and this entry's select time, rounded down. For example, an entry
				// selected 1.2507 s after ClientStartTime gives 1250.7 ms, floored to 1250.
				serverEntity.offsetSecond = Mathf.FloorToInt((float)(clientEntity.ClientSelectTime - RsRequest.ReqFarmingSelectInfo.ClientStartTime).TotalMilliseconds);
				ReqFarmingSelect_Valrinor.selectedFarmObjects.Add(serverEntity);

                // Each selected farm ID is reported to the tutorial manager when one exists.
                if (RsTutorialManager.GET != null)
                {
                    RsTutorialManager.GET.CheckTutorialItemFarming(clientEntity.Select_FarmID);
                }
			}

			yield return RsNetwork.Get.RequestValrinor<SelectFarmObjectRes>(ReqFarmingSelect_Valrinor, OnRes_FarmingSelect_Valrinor);
		}
		else
		{
			yield return RsNetwork.Get.Request<RES_FARMING_SELECT>(RsRequest.ReqFarmingSelectInfo, OnRes_FarmingSelect_Client);
		}

		// The edit profile is rebuilt from the real profile after the response, so the preview
		// charges from this batch are dropped and later previews start from the profile as updated
		// by the server.
		CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);

        RsRequest.ReqFarmingSelectInfo = null;
		ReqFarmingSelect_Valrinor = null;
		RsRequest.FarmingSelectState = eFarmingSelectState.None;

        // 대기하는 이유는 서버로 보낸 모든 패킷이 다 처리가 되어야, 다음 명령을 실행가능하니깐..
        // 동기화 시키는게 더 수월하게 처리되기는 하는데... 그래도 우선 처리한다 .
        yield return null;
    }

    /// <summary>
    /// Reinitialises the edit profile before checking cmdResult, so preview charges are discarded
    /// even when the request fails. On a Success result it updates the user data and queues a field
    /// refresh of the current field for the next task, passing the client FieldModifiedInfo. Any
    /// other result is only logged.
    /// </summary>
    static eCommonResponse OnRes_FarmingSelect_Client(Ref_CmdResult cmdResult, RES_FARMING_SELECT data, EventArgs args)
    {
        CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        
        if (data.Result == RES_FARMING_SELECT.eResult.Success)
        {
            RsGlobalUserMgr.Get.MyData.UpdateByFarmingSelect(data);

            var currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (currentField != null)
            {
                RsTask.Get.AddTaskAtNext(new RsTask_SettingField(currentField, eRsSettingFieldOption.CharIsShow, data.FieldModifiedInfo, null, null));
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.Network, "RES_FARMING_HARVEST_ONE [ Result = {0} ]", data.Result);
        }

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// Has no result code beyond cmdResult. The updated field objects from the response are wrapped
	/// as the updated set of a ModifiedInfo and passed in the Valrinor slot of RsTask_SettingField,
	/// with the client slot left null.
	/// </summary>
	static eCommonResponse OnRes_FarmingSelect_Valrinor(Ref_CmdResult cmdResult, SelectFarmObjectRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
		if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        

		RsGlobalUserMgr.Get.MyData.UpdateByFarmingSelect(data);

		var modifiedInfo = new ModifiedInfo<long, UserFieldObject>();
		modifiedInfo.updated = data.updatedUserFieldObjects;
        var currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (currentField != null)
        {
			RsTask.Get.AddTaskAtNext(new RsTask_SettingField(currentField, eRsSettingFieldOption.CharIsShow, null, null, modifiedInfo));
        }

        return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// In the tutorial completion is handled by RsLocalFarming. Otherwise it needs a current field,
	/// context data with a farming kind, and a farm with a positive ID. A farm already in Complete
	/// returns false. Unlike selection, the pass price is checked against the real profile, not the
	/// edit profile. Returns true only when the request is scheduled.
	/// </summary>
	public static bool Do_Farming_Complete(RsPlacementObject placementObject)
    {
        if (Constants.IsStartTutorial)
        {
            return RsLocalFarming.Do_Farming_Complete(placementObject);
        }

        var currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        var fieldObject = placementObject.contextData;

        if (currentField != null &&
            fieldObject != null &&
            fieldObject.FarmingKind != CDFieldObject.eFarmingKind.None)
        {
            var farm = fieldObject.CurrentFarm;


            if (farm != null &&
                farm.Farm_ID > 0)
            {
                // The pass price type comes from the farm's data table row, while the value is the
                // farm's CurrentPassValue, so the amount can differ between calls on the same
                // farm.
                Ref_PriceType passPriceType = farm.FarmData.PassPriceType;
                int passPriceValue = farm.CurrentPassValue;

                if (farm.CurrentStatus != CDFarm.eStatus.Complete)
                {
                    if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(passPriceType, passPriceValue, true) == false)
                    {
                        RsUtil.ShowNotEnoughValueMsgBox(passPriceType);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                
                RsTask.Get.Request(_Farming_Complete(currentField.Field_ID, fieldObject.FieldObject_UniqueKey, passPriceType, passPriceValue), 100, 0);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// fieldUniqueKey is a field ID; the price fields are sent only to the non-Valrinor backend.
    /// </summary>
    public static IEnumerator _Farming_Complete(int fieldUniqueKey, long fieldObjectUniqueKey, Ref_PriceType passPriceType, int passPriceValue)
    {
		// The Valrinor request carries only the field and object IDs; the pass price is not sent
		// to it.
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new CompleteFarmingObjectReq();
			var cdField = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(fieldUniqueKey);
			req.fieldId = cdField.Field_ID;
			req.farmingObjectId = fieldObjectUniqueKey;

			yield return RsNetwork.Get.RequestValrinor<CompleteFarmingObjectRes>(req, OnRes_FarmingComplete_Valrinor);
		}
		else
		{
        	var req = new REQ_FARMING_COMPLETE()
        	{
            	Field_ID = fieldUniqueKey,
            	FieldObject_UniqueKey = fieldObjectUniqueKey,
            	PassPriceType = passPriceType,
            	PassPriceValue = passPriceValue,
        	};

        	yield return RsNetwork.Get.Request<RES_FARMING_COMPLETE>(req, OnRes_FarmingComplete_Client);
		}
        yield return null;
    }

	/// <summary>
	/// On a Success result it updates the user data and queues a refresh of the current field with
	/// the client modification info; any other result is only logged.
	/// </summary>
	static eCommonResponse OnRes_FarmingComplete_Client(Ref_CmdResult cmdResult, RES_FARMING_COMPLETE data, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        
        if (data.Result == RES_FARMING_COMPLETE.eResult.Success)
        {
            RsGlobalUserMgr.Get.MyData.UpdateByFarmingComplete(data);

            var currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (currentField != null)
            {
                RsTask.Get.AddTaskAtNext(new RsTask_SettingField(currentField, eRsSettingFieldOption.CharIsShow, data.FieldModifiedInfo, null, null));
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.Network, "RES_FARMING_HARVEST_ONE [ Result = {0} ]", data.Result);
        }

        return eCommonResponse.PassThrough;
    }

	/// <summary>
	/// The single returned field object is wrapped into a one-entry updated dictionary keyed by its
	/// id, so the field refresh applies just that object.
	/// </summary>
	static eCommonResponse OnRes_FarmingComplete_Valrinor(Ref_CmdResult cmdResult, CompleteFarmingObjectRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
		if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
        

        RsGlobalUserMgr.Get.MyData.UpdateByFarmingComplete(data);

        var currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (currentField != null)
        {
			var modifiedInfo = new ModifiedInfo<long, UserFieldObject>();
			modifiedInfo.updated = new Dictionary<long, UserFieldObject>();
			modifiedInfo.updated.Add(data.userFieldObject.id, data.userFieldObject);
            RsTask.Get.AddTaskAtNext(new RsTask_SettingField(currentField, eRsSettingFieldOption.CharIsShow, null, null, modifiedInfo));
		}

        return eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Requests one page of article IDs starting at offset, sized by TIMELINE_BODY_LOADING_COUNT.
    /// The Valrinor request uses the network UserID as reader and also sends SocialReadTime; the
    /// client request uses the profile UserID.
    /// </summary>
    public static IEnumerator _Timeline_GetArticleIds(int offset)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new GetArticleIdsReq();
			req.readerId = RsNetwork.Get.UserID;
			req.offset = offset;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			req.socialReadTime = RsGlobalUserMgr.Get.MyData.SocialReadTime;
			yield return RsNetwork.Get.RequestValrinor<GetArticleIdsRes>(req, OnRes_GetArticleIds_Valrinor);
		
		}
		else
		{
			REQ_TIMELINE_GET_ARTICLE_IDS req = new REQ_TIMELINE_GET_ARTICLE_IDS();
			req.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			req.offset = offset;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			yield return RsNetwork.Get.Request<RES_TIMELINE_GET_ARTICLE_IDS>(req, Res_Timeline_GetArticleIds_Client);
		}
    }

	/// <summary>
	/// When notices are present, article IDs are appended to the response's own notice list, so
	/// notices come first. For example, notices [n1] and articles [a1, a2] are passed as [n1, a1,
	/// a2]. Without notices only the article IDs are passed.
	/// </summary>
	static eCommonResponse OnRes_GetArticleIds_Valrinor(Ref_CmdResult cmdResult, GetArticleIdsRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
		if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
    	
		if(data.noticeIds != null && data.noticeIds.Count > 0)
		{
			foreach(var data_id in data.articleIds){
				data.noticeIds.Add(data_id);
			}
            RsUIMode.WindowTimelineMain.Timeline_GetArticles(data.noticeIds);
		}
		else
            RsUIMode.WindowTimelineMain.Timeline_GetArticles(data.articleIds);

        return eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Connection failure, timeout and connect error return PassThrough, while any other
    /// non-success result returns NextExecute; in both cases the timeline receives nothing.
    /// </summary>
    public static eCommonResponse Res_Timeline_GetArticleIds_Client(Ref_CmdResult cmdResult, RES_TIMELINE_GET_ARTICLE_IDS res, EventArgs args)
    {
		if(cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
		   cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
		   cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}
		
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsUIMode.WindowTimelineMain.Timeline_GetArticles(res.articleIds);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Requests a page of articles written by the current network user, starting at offset, and
    /// hides the wait window once the request finishes.
    /// </summary>
    public static IEnumerator _Timeline_GetArticleIdsOfAuthor(int offset)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		// The author and hashtag requests exist only for the Valrinor backend; on the other backend
		// nothing is sent.
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new GetArticleIdsOfAuthorReq();
			req.authorId = RsNetwork.Get.UserID;
			req.offset = offset;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			yield return RsNetwork.Get.RequestValrinor<GetArticleIdsOfAuthorRes>(req, OnRes_GetArticleIdsOfAuthor_Valrinor);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Passes the author's article IDs to the main timeline window, the same target used for the
    /// general article ID list.
    /// </summary>
    static eCommonResponse OnRes_GetArticleIdsOfAuthor_Valrinor(Ref_CmdResult cmdResult, GetArticleIdsOfAuthorRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
    	
        RsUIMode.WindowTimelineMain.Timeline_GetArticles(data.articleIds);

        return eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Valrinor only; the request has no parameters, and the returned tags go to the hashtag list
    /// window.
    /// </summary>
    public static IEnumerator _Timeline_GetRecommendHashTagsReq()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new GetRecommendHashTagsReq();
			yield return RsNetwork.Get.RequestValrinor<GetRecommendHashTagsRes>(req, OnRes_GetRecommendHashTags_Valrinor);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnRes_GetRecommendHashTags_Valrinor(Ref_CmdResult cmdResult, GetRecommendHashTagsRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
    	
        RsUIMode.WindowTimelineHashTagList.SetTagList(data.hashTags);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Requests one page of article IDs for the given hashtag, with the network user as reader and
    /// SocialReadTime. In this coroutine the wait window is hidden only in the non-Valrinor branch.
    /// </summary>
    public static IEnumerator _Timeline_GetArticleIdsByHashTagReq(string hashTag, int offset)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new GetArticleIdsByHashTagReq();
			req.readerId = RsNetwork.Get.UserID;
			req.hashTag = hashTag;
			req.offset = offset;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			req.socialReadTime = RsGlobalUserMgr.Get.MyData.SocialReadTime;
			yield return RsNetwork.Get.RequestValrinor<GetArticleIdsByHashTagRes>(req, OnRes_GetArticleIdsByHash_Valrinor);
		}
		else
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
		}
    }

    /// <summary>
    /// Results go to the hashtag result window, not the main timeline window.
    /// </summary>
    static eCommonResponse OnRes_GetArticleIdsByHash_Valrinor(Ref_CmdResult cmdResult, GetArticleIdsByHashTagRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
    	
        RsUIMode.WindowTimelineHashTagResult.Timeline_TagGetArticles(data.articleIds);

        return eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Fetches the full articles for a list of IDs. For Valrinor, bShareArticle selects the
    /// callback: false routes by the current timeline UI type, and true adds the articles as share
    /// articles in the main window. The wait window is hidden once the request finishes.
    /// </summary>
    public static IEnumerator _Timeline_GetArticles(List<string> articleIds, bool bShareArticle = false)
    {
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new GetArticlesReq();
			req.articleIds = articleIds;
			if(bShareArticle == false)
			{
				yield return RsNetwork.Get.RequestValrinor<GetArticlesRes>(req, OnRes_GetArticles_Valrinor);
			}
			else
			{
				yield return RsNetwork.Get.RequestValrinor<GetArticlesRes>(req, OnRes_GetShareArticles_Valrinor);
			}
		}
		else
		{
			REQ_TIMELINE_GET_ARTICLES req = new REQ_TIMELINE_GET_ARTICLES();
			req.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			req.articleIds = articleIds;
			yield return RsNetwork.Get.Request<RES_TIMELINE_GET_ARTICLES>(req, Res_Timeline_GetArticles_Client);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	/// <summary>
	/// When the timeline UI type is Tag the articles go to the hashtag result window; for every
	/// other type they go to the main window's GetShareArticles.
	/// </summary>
	static eCommonResponse OnRes_GetArticles_Valrinor(Ref_CmdResult cmdResult, GetArticlesRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
		if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

		var uiType = CDTimeline.Get.UIType;
		switch(uiType)
		{
			case CDTimeline.UIArticleType.Tag:
			RsUIMode.WindowTimelineHashTagResult.AddArticle(data.articles);
			break;

			default:
			RsUIMode.WindowTimelineMain.GetShareArticles(data.articles);
			break;
		}


        return eCommonResponse.PassThrough;
	}

	static eCommonResponse OnRes_GetShareArticles_Valrinor(Ref_CmdResult cmdResult, GetArticlesRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
		if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

		RsUIMode.WindowTimelineMain.AddShareArticle(data.articles);

        return eCommonResponse.PassThrough;
	}

    /// <summary>
    /// The client backend stores the returned articles in RsTimelineMgr and then refreshes the main
    /// list from it, instead of passing them to the window directly.
    /// </summary>
    public static eCommonResponse Res_Timeline_GetArticles_Client(Ref_CmdResult cmdResult, RES_TIMELINE_GET_ARTICLES res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;
		
        RsTimelineMgr.Get.SetByArticle(res.GFarticleIds);
		RsUIMode.WindowTimelineMain.RsfreshList(false);
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Valrinor only: fetches one article by ID with the network user as reader and opens the post
    /// window with it.
    /// </summary>
    public static IEnumerator _Timeline_GetArticle(string contentId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new GetArticleReq();
			req.readerId = RsNetwork.Get.UserID;
			req.articleId = contentId;
			yield return RsNetwork.Get.RequestValrinor<GetArticleRes>(req, OnRes_GetArticle_Valrinor);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	static eCommonResponse OnRes_GetArticle_Valrinor(Ref_CmdResult cmdResult, GetArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo){
		if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;


        RsUIMode.WindowTimelinePost.Open(data.article);
	
		return eCommonResponse.PassThrough;
	}

    /// <summary>
    /// The Valrinor request copies the article's fields one by one and always sends language "ko"; the
    /// other backend sends the article object unchanged.
    /// </summary>
    public static IEnumerator _Timeline_WriteGameFeedArticle(WriteGameFeedArticle Article)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			var req = new WriteGameFeedArticleReq();
			req.nickname = Article.nickname;
			req.level = Article.level;
			req.content = Article.content;
			req.openLevel = Article.openLevel;
			req.lang = "ko";
			req.imageUrl = Article.imageUrl;
			req.thumbnailUrl = Article.thumbnailUrl;
			
			// The feed type, tags and the two values are copied from type, tag, value1 and value2
			// on the article object.
			req.gameFeedType = Article.type;
			req.gameFeedTags = Article.tag;
			req.gameFeedValue1 = Article.value1;
			req.gameFeedValue2 = Article.value2;
			yield return RsNetwork.Get.RequestValrinor<WriteGameFeedArticleRes>(req, OnRes_WriteGameFeedArticle_Valrinor);
		}
		else
		{
        	// The client request wraps the article object as GFWriteArticle without copying its
        	// fields.
        	REQ_TIMELINE_WRITE_ARTICLE req = new REQ_TIMELINE_WRITE_ARTICLE();
        	req.GFWriteArticle = Article;
        	yield return RsNetwork.Get.Request<RES_TIMELINE_WRITE_ARTICLE>(req, Res_Timeline_WriteArticle_Client);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
}
