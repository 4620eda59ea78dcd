/*
 * Sends profile-image, friend-edit, inventory-expansion, dress-room-expansion and zone-opening
 * requests, and applies their replies to cached player data, edit-mode copies and any open
 * windows. Each coroutine checks RsNetwork.Get.Kind to choose between a Valrinor request with a
 * four-argument handler and the other server's request with a three-argument handler. It shows the
 * packet wait window before sending and hides it once the yielded request returns. Handlers return
 * NextExecute for a failed result and PassThrough on success, and some also return PassThrough on
 * connection failures. The shared statics IsSetMainProfileUrl and CurrentProfileIdx are written by
 * coroutines before sending and read back by the Valrinor handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public static partial class RsRequest
{
    /// <summary>
    /// Shows the result message for a friend edit on the Valrinor server. It uses the friend's
    /// nickname when the friend info is cached, and CurrentPlayerNickname otherwise.
    /// </summary>
    private static void OnResEditFriendValrinorMessage(string PlayerId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState)
    {
        // The lookup is by player id in the CDFriend cache; a missing entry or one without a
        // briefProfile counts as not cached.
        ValrinorFriendInfo friendInfo = CDFriend.Get.GetValrinorFriendInfo(PlayerId);
        // The method bails out only when both name sources are unusable, so a missing friend entry
        // is not an error while CurrentPlayerNickname is set.
        if (friendInfo == null || friendInfo.briefProfile == null)
        {
            if (string.IsNullOrEmpty(CurrentPlayerNickname))
            {
                RsDebug.LogError("OnResEditFriendValrinorMessage() ValrinorFriendInfo is Not Found! playerId : {0}", PlayerId);
                return;
            }
        }

        // Starts empty, but the guard above ensures one of the two branches below assigns a
        // non-empty source, so the message box never receives the empty default.
        string playerNickname = string.Empty;
        if (friendInfo != null && friendInfo.briefProfile != null)
        {
            playerNickname = friendInfo.briefProfile.nickname;
        }
        else if (!string.IsNullOrEmpty(CurrentPlayerNickname))
        {
            playerNickname = CurrentPlayerNickname;
        }
        // Unlike Res_EditFriend, BLOCK_TO_FRIEND has no IsSuccess check here and always shows the
        // follow-success message; any state not listed shows no message.
        switch (EditState)
        {
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, playerNickname);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.UpdateState_BLOCK_TO_FRIEND:
                RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, playerNickname);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfollow_Success, null, playerNickname);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Favorite_Success, null, playerNickname);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfavorite_Success, null, playerNickname);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock:
                RsString.MsgBox(Ref_MessageBox.Friend_Block_Success, null, playerNickname);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock:
                RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Success, null, playerNickname);
                break;
        }
    }

    /// <summary>
    /// Applies a friend edit reply from the other server. Connection failures return PassThrough
    /// before the success check, the same value as success, while any other non-success result
    /// returns NextExecute and changes nothing.
    /// </summary>
    public static eCommonResponse Res_EditFriend(Ref_CmdResult cmdResult, RES_PROFILE_EDIT_FRIEND res, EventArgs args)
    {
        // packet
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                    cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                    cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The friend cache is updated before any window is refreshed, and always, whether or not a
        // friend window is open.
        CDFriend.Get.UpdateByEditFriend(res.FriendId, res.EditState);

        // The profile popup takes UpdateFriendInfo when the reply has it and otherwise falls back
        // to AddFriendInfo.
        CDPopupFriendProfile.Get.UpdateByEditFriend(res.UpdateFriendInfo != null ? res.UpdateFriendInfo : res.AddFriendInfo);

        // The friend profile window is updated unconditionally, while each window below is only
        // refreshed if it is currently shown.
        RsUIMode.WindowFriendProfile.UpdateByEditFriend(res.FriendId, res.EditState);

        if (RsUIMode.WindowFriend.IsShowWindow)
        {
            // The friend list also receives AddFriendInfo, whatever the edit state is.
            RsUIMode.WindowFriend.UpdateEditFriend(res.FriendId, res.EditState, res.AddFriendInfo);
        }

        if (RsUIMode.WindowFriendAdd.IsShowWindow)
        {
            // Only the id and edit state go to the search list, so a shown search result can
            // change its follow state in place.
            RsUIMode.WindowFriendAdd.UpdateSearchFriendList(res.FriendId, res.EditState);
        }

        // 추가 - kakao.block_user 처리 추가
        if (RsUIMode.WindowBlockFriend.IsShowWindow)
        {
            // The block list is refreshed with the friend id alone, for every edit state, whenever
            // that window is open.
            RsUIMode.WindowBlockFriend.UpdateBlockFriendList(res.FriendId);
        }

        // 필드 친구방을 보고 있는 중이라면, 팔로우 정보 갱신
        if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
        {
            // The friend room receives AddFriendInfo for every edit state, including removals and
            // blocks.
            RsUIMode.WindowFriendRoomTop.UpdateVisitFriendInfo(res.AddFriendInfo);
        }

        switch (res.EditState)
        {
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, res.FriendNickName);
                break;

            // 추가 - kakao.block_user 처리 추가
            case REQ_PROFILE_EDIT_FRIEND.eEditState.UpdateState_BLOCK_TO_FRIEND:
                // Only this state checks IsSuccess; the failure message takes USER_FOLLOW_MAX as a
                // second argument after the nickname, so the text can show the follow limit.
                if (res.IsSuccess)
                    RsString.MsgBox(Ref_MessageBox.Friend_Follow_Success, null, res.FriendNickName);
                else
                    RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Add_Friend_Failed, null, res.FriendNickName, RsServerConstants.Get.USER_FOLLOW_MAX);
                break;

            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfollow_Success, null, res.FriendNickName);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Favorite_Success, null, res.FriendNickName);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite:
                RsString.MsgBox(Ref_MessageBox.Friend_Unfavorite_Success, null, res.FriendNickName);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock:
                RsString.MsgBox(Ref_MessageBox.Friend_Block_Success, null, res.FriendNickName);
                break;
            case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock:
                RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Success, null, res.FriendNickName);
                break;
        }

        // Success returns PassThrough even when the edit state matches none of the cases and no
        // message box is shown.
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Sets which stored photo is the main profile image; Idx becomes the Valrinor profileIndex or
    /// the other server's Idx unchanged.
    /// </summary>
    public static IEnumerator _SetMainProfileUrl(int Idx)
    {
        // The wait window is hidden again only after the yielded request returns.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            ChangeMainProfileImageReq req = new ChangeMainProfileImageReq();
            req.profileIndex = Idx;
            yield return RsNetwork.Get.RequestValrinor<ChangeMainProfileImageRes>(req, OnRes_SetMainProfileUrl);
        }
        else
        {
            REQ_SET_MAINPROFILE_IDX req = new REQ_SET_MAINPROFILE_IDX();
            req.Idx = Idx;
            yield return RsNetwork.Get.Request<RES_SET_MAINPROFILE_IDX>(req, Res_SetMainProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// On the Valrinor reply the preview takes the image URI from the server rather than the index.
    /// </summary>
    private static eCommonResponse OnRes_SetMainProfileUrl(Ref_CmdResult cmdResult, ChangeMainProfileImageRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // Only the preview window is updated here; no cached profile data is changed by this
        // handler.
        RsUIMode.WindowPhotoPreview.UpdateBySetMainProfileUrlByValrinor(data.mainProfileImageUri);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// There is no separate connection-failure branch here, so every non-success result, timeouts
    /// included, returns NextExecute.
    /// </summary>
    public static eCommonResponse Res_SetMainProfileUrl(Ref_CmdResult cmdResult, RES_SET_MAINPROFILE_IDX res, EventArgs args)
    {
        // packet
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The preview receives the index echoed in the reply, not the one sent.
        RsUIMode.WindowPhotoPreview.UpdateBySetMainProfileUrlByClient(res.Idx);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Only the Valrinor request sends the file names, and its slot comes from CurrentSlotIdx rather
    /// than Idx. The other server receives Idx only. SavePath and SaveThumbnailPath are not read
    /// here.
    /// </summary>
    public static IEnumerator _SetProfileUrl(int Idx, bool IsMain = false, string FileName = "", string ThumbnailFileName = "", string SavePath = "", string SaveThumbnailPath = "")
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // Stored before sending so OnRes_SetProfileUrl can pass the main flag to the preview,
            // since the reply data is not used for it.
            IsSetMainProfileUrl = IsMain;
            SetProfileImageReq req = new SetProfileImageReq();
            // Both the request and its handler read CurrentSlotIdx, so the slot index must stay
            // the same until the reply arrives.
            req.profileIndex = CDPopupProfile.Get.CurrentSlotIdx;
            req.filename = FileName;
            req.thumbFilename = ThumbnailFileName;
            req.main = IsMain;
            yield return RsNetwork.Get.RequestValrinor<SetProfileImageRes>(req, OnRes_SetProfileUrl);
        }
        else
        {
            REQ_CHANGE_PROFILE_URL req = new REQ_CHANGE_PROFILE_URL();
            req.Idx = Idx;
            // On the other server only the index is sent; the handler later takes the URL from the
            // reply.
            yield return RsNetwork.Get.Request<RES_CHANGE_PROFILE_URL>(req, Res_SetProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private static eCommonResponse OnRes_SetProfileUrl(Ref_CmdResult cmdResult, SetProfileImageRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The texture is saved under the new URI before the preview is told to show that URI.
        RsAWSMgr.Get.SaveTextureToImageLoader(data.profileImageUri);
        // The slot index is read from CDPopupProfile again at reply time, not taken from the reply
        // data.
        RsUIMode.WindowPhotoPreview.UpdateByChangeUrl(CDPopupProfile.Get.CurrentSlotIdx, data.profileImageUri, IsSetMainProfileUrl);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Only the Valrinor server is handled. For any other kind this just opens and closes the wait
    /// window.
    /// </summary>
    public static IEnumerator _SetKakaoProfileUrl(int Idx = 1, bool IsMain = true, string FileName = "", string ThumbnailFileName = "", string SavePath = "", string SaveThumbnailPath = "")
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // Stored for OnRes_SetKakaoProfileUrl, which writes the returned URI into this slot;
            // the defaults are slot 1 as the main image.
            CurrentProfileIdx = Idx;
            IsSetMainProfileUrl = IsMain;
            SetProfileImageReq req = new SetProfileImageReq();
            // Unlike _SetProfileUrl, the slot comes from the Idx argument instead of
            // CurrentSlotIdx.
            req.profileIndex = Idx;
            req.filename = FileName;
            req.thumbFilename = ThumbnailFileName;
            req.main = IsMain;
            yield return RsNetwork.Get.RequestValrinor<SetProfileImageRes>(req, OnRes_SetKakaoProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// On success the returned URI is written both to slot CurrentProfileIdx and as the main
    /// profile URL, whatever IsSetMainProfileUrl holds.
    /// </summary>
    private static eCommonResponse OnRes_SetKakaoProfileUrl(Ref_CmdResult cmdResult, SetProfileImageRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx(CurrentProfileIdx, data.profileImageUri);
        RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl(data.profileImageUri);
        // These logs print the edit-mode URL before the assignment at the end, so the first line
        // shows the old value and the other two the new one.
        Debug.Log("CDEditMode.Get.MainProfileUrl " + CDEditMode.Get.MainProfileUrl);
        Debug.Log("data.profileImageUri " + data.profileImageUri);
        Debug.Log("RsGlobalUserMgr.Get.MyData.Profile.GetMainProfileUrl " + RsGlobalUserMgr.Get.MyData.Profile.GetMainProfileUrl());
        // The edit-mode copy is set last so it matches the live profile data.
        CDEditMode.Get.MainProfileUrl = data.profileImageUri;

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Asks for upload URLs for the photo and its thumbnail. Only the Valrinor server is handled.
    /// </summary>
    public static IEnumerator _GetImageUploadUrl(string SaveFileName, string SaveThumbnailFileName)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            GetImageUploadUrlReq req = new GetImageUploadUrlReq();
            // The requested keys are the file names to upload, and the server returns one upload
            // URL for each.
            req.requestedKey = SaveFileName;
            req.requestedThumbKey = SaveThumbnailFileName;
            yield return RsNetwork.Get.RequestValrinor<GetImageUploadUrlRes>(req, OnRes_GetImageUploadUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// The coroutine returns no value; the URLs are kept only on RsAWSMgr, and a failed result
    /// leaves the previous URLs in place.
    /// </summary>
    private static eCommonResponse OnRes_GetImageUploadUrl(Ref_CmdResult cmdResult, GetImageUploadUrlRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsAWSMgr.Get.UploadUrl = data.uploadUrl;
        RsAWSMgr.Get.UploadThumbUrl = data.uploadThumbUrl;

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Connection failures return PassThrough before the success check, as in Res_EditFriend.
    /// </summary>
    public static eCommonResponse Res_SetProfileUrl(Ref_CmdResult cmdResult, RES_CHANGE_PROFILE_URL res, EventArgs args)
    {
        // packet
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                    cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                    cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The main flag is always false on this path, since the other server's request carries no
        // main flag.
        RsUIMode.WindowPhotoPreview.UpdateByChangeUrl(res.Idx, res.Url, false);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Removes the photo at Idx; the Valrinor and the other reply lead to different preview
    /// updates.
    /// </summary>
    public static IEnumerator _DeleteProfileUrl(int Idx)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            DeleteProfileImageReq req = new DeleteProfileImageReq(); ;
            req.profileIndex = Idx;
            yield return RsNetwork.Get.RequestValrinor<DeleteProfileImageRes>(req, OnRes_DeleteProfileUrl);
        }
        else
        {
            REQ_DELETE_PROFILE_URL req = new REQ_DELETE_PROFILE_URL();
            req.Idx = Idx;
            yield return RsNetwork.Get.Request<RES_DELETE_PROFILE_URL>(req, Res_DeleteProfileUrl);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private static eCommonResponse OnRes_DeleteProfileUrl(Ref_CmdResult cmdResult, DeleteProfileImageRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The Valrinor reply gives the index of the main photo after deletion, and that index is what
        // the preview uses.
        RsUIMode.WindowPhotoPreview.UpdateByDeleteUrlByValrinor(data.mainProfileIndex);

        return eCommonResponse.PassThrough;
    }

    public static eCommonResponse Res_DeleteProfileUrl(Ref_CmdResult cmdResult, RES_DELETE_PROFILE_URL res, EventArgs args)
    {
        // packet
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The preview receives the index echoed in the reply, which is the deleted slot, not a
        // main-photo index.
        RsUIMode.WindowPhotoPreview.UpdateByDeleteUrlByClient(res.Idx);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Both servers are asked for the expansion step after the current one: with
    /// InventorySlotExpandID at 3, expansion 4 is requested.
    /// </summary>
    public static IEnumerator _Inven_Extend()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            ExpandStackItemInventoryReq req = new ExpandStackItemInventoryReq();
            req.stackItemInventoryId = RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID + 1;
            yield return RsNetwork.Get.RequestValrinor<ExpandStackItemInventoryRes>(req, Res_InventoryExtend_Valrinor);
        }
        else
        {
            Req_InvenExpand req = new Req_InvenExpand();
            req.expandId = RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID + 1;
            yield return RsNetwork.Get.Request<Res_InvenExpand>(req, Res_InventoryExtend_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Connection failures return PassThrough while other failures return NextExecute; only a
    /// successful reply changes data.
    /// </summary>
    public static eCommonResponse Res_InventoryExtend_Valrinor(Ref_CmdResult cmdResult, ExpandStackItemInventoryRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                    cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                    cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The live inventory and its edit-mode copy both get the current slot count plus the
        // expansion id from the reply, not the id that was sent.
        RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount, res.stackItemInventoryId);
        CDEditMode.Get.EditInventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount, res.stackItemInventoryId);

        // The Valrinor reply carries the new money balance, so it is set directly instead of
        // subtracting a price.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        CDEditMode.Get.EditProfile.SetByDB(res.money);

        // InventorySlotExpandID is read after the slot info is set above, so the popup context is
        // prepared for the next expansion step.
        CDPopupExtend.Get.SetInventoryExtendContext(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);

        RsUIMode.WindowInventory.SetExtendButtonEnable();
        RsUIMode.WindowInventory.UpdateSlotInfo(true);
        // The expand popup is hidden only after the inventory window has been refreshed.
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Same flow as the Valrinor handler, except that the price from the reply is subtracted
    /// instead of setting the balance.
    /// </summary>
    public static eCommonResponse Res_InventoryExtend_Client(Ref_CmdResult cmdResult, Res_InvenExpand res, EventArgs args)
    {
        // packet
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                    cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                    cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The logged inventoryCount is not applied anywhere; slot info is set from the current
        // count and expandId.
        RsDebug.Log("OnButton_InventoryExtend SlotMaxCount:" + res.inventoryCount);

        RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount, res.expandId);
        CDEditMode.Get.EditInventory.SetSlotCountInfo(RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount, res.expandId);

        // The price is subtracted only from the live profile; unlike the dress-room client
        // handler, the edit-mode profile is not charged here.
        RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.priceType, res.priceValue, false);

        CDPopupExtend.Get.SetInventoryExtendContext(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);

        RsUIMode.WindowInventory.SetExtendButtonEnable();
        RsUIMode.WindowInventory.UpdateSlotInfo(true);
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Requests the dress-room expansion after the current one: with DressRoomExpandDataID at 2,
    /// expansion 3 is requested.
    /// </summary>
    public static IEnumerator _DressRoom_Inven_Extend()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            ExpandDressroomReq req = new ExpandDressroomReq();
            req.dressroomId = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;
            yield return RsNetwork.Get.RequestValrinor<ExpandDressroomRes>(req, Res_DressRoomInventoryExtend_Valrinor);
        }
        else
        {
            Req_DressroomInvenExpand req = new Req_DressroomInvenExpand();
            req.expandId = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;
            yield return RsNetwork.Get.Request<Res_DressroomInvenExpand>(req, Res_DressRoomInventoryExtend_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    public static eCommonResponse Res_DressRoomInventoryExtend_Valrinor(Ref_CmdResult cmdResult, ExpandDressroomRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                    cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                    cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        // The expansion id is set on both the live and edit-mode inventories before slot counts
        // are recalculated from it.
        RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID = res.dressroomId;
        CDEditMode.Get.EditInventory.DressRoomExpandDataID = res.dressroomId;

        // UpdateUniqueSlotCountInfo runs after the id is set, so the counts it recalculates use
        // the new id.
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo();
        CDEditMode.Get.EditInventory.UpdateUniqueSlotCountInfo();

        // The reply's money replaces the balance on both profiles, as in the inventory expansion
        // reply.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        CDEditMode.Get.EditProfile.SetByDB(res.money);

        // The dress item list is refreshed only while that window is active and enabled.
        if (RsUIMode.WindowDressRoom.isActiveAndEnabled)
            RsUIMode.WindowDressRoom.UpdateDressItemList();
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

        // LateUpdateInfo runs last, after data, windows and popup have all been updated.
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Connection failures return PassThrough and other failures NextExecute, as in the Valrinor
    /// dress-room handler.
    /// </summary>
    public static eCommonResponse Res_DressRoomInventoryExtend_Client(Ref_CmdResult cmdResult, Res_DressroomInvenExpand res, EventArgs args)
    {
        // packet
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
                    cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
                    cmdResult == Ref_CmdResult.CONNECT_ERROR)
            return eCommonResponse.PassThrough;

        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID = res.expandId;
        CDEditMode.Get.EditInventory.DressRoomExpandDataID = res.expandId;

        // Only the live inventory recalculates its slot counts here; the edit-mode copy gets the
        // new id but no recalculation.
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo();

        // Both the edit-mode and live profiles are charged the same price from the reply, with the
        // same false argument.
        CDEditMode.Get.EditProfile.PaymentPrice(res.priceType, res.priceValue, false); // 수정시에 가격 지불
        RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.priceType, res.priceValue, false);

        if (RsUIMode.WindowDressRoom.isActiveAndEnabled)
            RsUIMode.WindowDressRoom.UpdateDressItemList();
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, false);

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        return eCommonResponse.PassThrough;
    }

    #region 구역 개방 요청
    /// <summary>
    /// PaymentPrice is called with true and its result decides the path: false shows the not-enough
    /// message and sends nothing.
    /// </summary>
    public static void Do_OpenZone(int zoneID, Ref_PriceType priceType, int priceValue)
    {
        if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, priceValue, true))
        {
            // The price-type row gives the currency name for the confirmation text; if it is
            // missing, only an error is logged and no request starts.
            DBC_PriceType dbc = DBC_PriceType.GetData((int)priceType);
            if (dbc != null)
            {
                // Only the two cash price types ask for confirmation; any other affordable price
                // type starts the request at once.
                if (priceType == Ref_PriceType.CASH || priceType == Ref_PriceType.REALCASH)
                {
                    RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                    {
                        if (result == Type_MessageBoxResult.Ok)
                        {
                            // CurrentFieldID is read when Ok is pressed, not when the message box
                            // opens, and no request starts for any other result.
                            RsTask.Get.Request(_OpenZone(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, zoneID, priceType));
                        }
                    }, priceValue, dbc.Name);
                }
                else
                {
                    // Without confirmation the current field id is read right away and passed to
                    // _OpenZone with the zone and price type.
                    RsTask.Get.Request(_OpenZone(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, zoneID, priceType));
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Network, "RsRequest.Do_OpenZone [ DBC_PriceType is null. priceType = {0} ]", priceType);
            }
        }
        else
            RsUtil.ShowNotEnoughValueMsgBox(priceType);
    }
    #endregion
}
