/*
 * Coroutines that send profile and social edits for the local player, building one request shape
 * when RsNetwork reports Valrinor and another for the other network. Each edit coroutine shows the
 * packet-wait window, yields on the request with a response handler, and hides the window
 * afterwards. On success the handlers write the server's answer into RsGlobalUserMgr's local data
 * and close or refresh the open windows. The friend-edit handlers take no request context and read
 * the target and action from the CurrentPlayerId, CurrentEditState and CurrentPlayerNickname
 * statics, so a coroutine must set these before its request goes out. Two push-driven requests at
 * the end only report a blocked or unblocked notice to the server.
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
	#region Edit Info
	//----------------------------------------------------------------------
	// @Name      : _Edit_Info ( )
	// @Date      : 2014-11-26
	// @Description : 내 정보 수정 (생일, 성별)
	//----------------------------------------------------------------------
	public static IEnumerator _Edit_Info(int gender, DateTime birthday, bool showbirthday)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			// Valrinor sets the whole profile at once, so the fields not being edited are sent with
			// their current local values to keep them unchanged.
			SetProfileReq req = new SetProfileReq();
			req.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
			req.gender = gender;
			// The Valrinor request carries a Unix time stamp; the other network takes the DateTime
			// itself.
			req.birthday = RsUtil.DateTimeToUnixTimeStamp(birthday);
			req.titleId = RsGlobalUserMgr.Get.MyData.Profile.TitleID;
			req.todayWords = RsGlobalUserMgr.Get.MyData.Profile.TodayMessage;
			req.showBirthDay = showbirthday;
			yield return RsNetwork.Get.RequestValrinor<SetProfileRes>(req, OnRes_SetProfile_Info_Valrinor);
		}
		else 
		{
			REQ_PROFILE_EDIT_INFO req = new REQ_PROFILE_EDIT_INFO();
			req.gender = gender;
			req.birthday = birthday;
			req.showbirthday = showbirthday;
			
			yield return RsNetwork.Get.Request<RES_PROFILE_EDIT_INFO>(req, Res_EditInfo);
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	//----------------------------------------------------------------------
	// Valrinor
	//----------------------------------------------------------------------
	static eCommonResponse OnRes_SetProfile_Info_Valrinor(Ref_CmdResult cmdResult, SetProfileRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// Every non-success code returns NextExecute here, including connection failures;
		// Res_EditInfo treats those differently.
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The server's returned profile replaces the local one through SetByDB, then the edit
		// window is closed.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.profile);
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Edit, false);

		return eCommonResponse.PassThrough;
	}
	//----------------------------------------------------------------------
	// @Name      : Res_EditInfo ( )
	// @Date      : 2014-11-26
	// @Description : 들어온 패킷 처리
	//----------------------------------------------------------------------
	public static eCommonResponse Res_EditInfo(Ref_CmdResult cmdResult, RES_PROFILE_EDIT_INFO res, EventArgs args)
	{
		// Connection failure, timeout and connect error return PassThrough with no local change;
		// any other non-success code returns NextExecute; only SUCCESS touches the profile.
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
			return eCommonResponse.PassThrough;
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.dbProfile);
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Edit, false);
		
		return eCommonResponse.PassThrough;
	}
	#endregion

	#region Eidt Today & Message
	//----------------------------------------------------------------------
	// @Name      : _Edit_TodayMessage ( )
	// @Date      : 2014-11-26
	// @Description : 오늘의 메시지 수정
	//----------------------------------------------------------------------
	public static IEnumerator _Edit_TodayMessage( string EditTodayMessage)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			// As in _Edit_Info, the whole profile is sent: everything except the new message comes
			// from the local profile, and the stored Birthday is converted to a Unix time stamp.
			SetProfileReq req = new SetProfileReq();
			req.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
			req.gender = RsGlobalUserMgr.Get.MyData.Profile.Gender;
			req.birthday = RsUtil.DateTimeToUnixTimeStamp(RsGlobalUserMgr.Get.MyData.Profile.Birthday);
			req.titleId = RsGlobalUserMgr.Get.MyData.Profile.TitleID;
			req.todayWords = EditTodayMessage;
			req.showBirthDay = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
			yield return RsNetwork.Get.RequestValrinor<SetProfileRes>(req, OnRes_SetProfile_TodayWords_Valrinor);
		}
		else
		{
			REQ_PROFILE_EDIT_MESSAGE req = new REQ_PROFILE_EDIT_MESSAGE();
			req.EditTodayMessage = EditTodayMessage;			
			yield return RsNetwork.Get.Request<RES_PROFILE_EDIT_MESSAGE>(req, Res_EditTodayMessage);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	//----------------------------------------------------------------------
	// Valrinor
	//----------------------------------------------------------------------
	static eCommonResponse OnRes_SetProfile_TodayWords_Valrinor(Ref_CmdResult cmdResult, SetProfileRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The full profile returned by the server is applied, so the message ends up as the server
		// stored it.
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.profile);
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Message, false);

		return eCommonResponse.PassThrough;
	}
	//----------------------------------------------------------------------
	// @Name      : Res_EditTodayMessage ( )
	// @Date      : 2014-11-26
	// @Description : 들어온 패킷 처리
	//----------------------------------------------------------------------
	public static eCommonResponse Res_EditTodayMessage(Ref_CmdResult cmdResult, RES_PROFILE_EDIT_MESSAGE res, EventArgs args)
	{
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
			return eCommonResponse.PassThrough;
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		// The other network's response carries only the message, so only TodayMessage is updated
		// locally rather than the whole profile.
		RsGlobalUserMgr.Get.MyData.Profile.TodayMessage = res.EditTodayMessage;		
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Message, false);
		
		return eCommonResponse.PassThrough;
	}
	#endregion

	#region Edit Friend

	/// <summary>
	/// EditState is a flag set; the other network sends it whole in one request, while Valrinor
	/// maps it to one specific call. PlayerNickname is only read by the Valrinor follow handler
	/// when a follow after unblock fails on the limit.
	/// </summary>
	public static IEnumerator _Edit_Friend(string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, string PlayerNickname = null)
	{
		bool IsAllowPacket = true;
		
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			IsAllowPacket = true;	// 질라에는 체크 안한다.
		}
		else
		{
			// Only the other network checks the follow limit and block state here; on Valrinor the
			// server reports these through FollowRes.reason instead.
			if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
			{				
				// Example: AddFriend with a full follow list shows Friend_Cannot_Follow with
				// USER_FOLLOW_MAX and sends nothing. AddFriend|RemoveBlock with a full list shows
				// nothing and still sends; the blocked-me check is skipped too, because it only
				// runs when the count is not full.
				if ( CDFriend.Get.IsEnoughFriendCount() == false)
				{
					if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) != REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
					{
						RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow, null, RsServerConstants.Get.USER_FOLLOW_MAX);
						IsAllowPacket = false;
					}
				}
				else if (CDFriend.Get.IsBlockMeFriend(FriendId) == true)
				{
					RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Blocked, null);
					IsAllowPacket = false;
				}
			}
		}
		
		// When the local check rejects the edit, the coroutine ends without the wait window, a
		// request or a SocialReadTime update.
		if (IsAllowPacket)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
			
			if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
			{
				// The Valrinor handlers take no request context, so the target, state and nickname
				// are kept in shared statics; a second edit started before this one returns would
				// overwrite them.
				CurrentPlayerId = FriendId;
				CurrentEditState = EditState;
				CurrentPlayerNickname = PlayerNickname;
				
				// The Valrinor server has no combined edit call, so the state is matched exactly: a
				// flag combination such as AddFriend with RemoveBlock matches no case and sends
				// nothing.
				switch (CurrentEditState)
				{
				case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend:
					FollowReq reqFollow = new FollowReq();
					reqFollow.objectPlayerId = CurrentPlayerId;
					yield return RsNetwork.Get.RequestValrinor<FollowRes>(reqFollow, OnRes_Follow_Valrinor);
					break;
					
				case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFollow:
					// AddFollow is sent as two requests in sequence: the unblock first, then the
					// follow, with CurrentEditState still AddFollow for both handlers.
					UnblockReq reqAddFollowUnblock = new UnblockReq();	// 차단 상태에서 팔로잉 신청의 경우 차단해지후 팔로잉 가능하도록
					reqAddFollowUnblock.objectPlayerId = CurrentPlayerId;
					yield return RsNetwork.Get.RequestValrinor<UnblockRes>(reqAddFollowUnblock, OnRes_Unblock_afterFollow_Valrinor);
					
					FollowReq reqAddFollow = new FollowReq();
					reqAddFollow.objectPlayerId = CurrentPlayerId;
					yield return RsNetwork.Get.RequestValrinor<FollowRes>(reqAddFollow, OnRes_Follow_Valrinor);
					break;
					
				case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend:
					UnfollowReq reqUnFollow = new UnfollowReq();
					reqUnFollow.objectPlayerId = CurrentPlayerId;
					yield return RsNetwork.Get.RequestValrinor<UnfollowRes>(reqUnFollow, OnRes_Unfollow_Valrinor);
					break;
					
				case REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite:
					SetFavoriteFollowingReq reqAddFavorite = new SetFavoriteFollowingReq();
					reqAddFavorite.objectPlayerId = CurrentPlayerId;
					// addOrSubtract true adds the player to favorites; the RemoveFavorite case
					// sends the same request with false.
					reqAddFavorite.addOrSubtract = true;
					yield return RsNetwork.Get.RequestValrinor<SetFavoriteFollowingRes>(reqAddFavorite, OnRes_SetFavorite_Valrinor);
					break;
					
				case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite:
					SetFavoriteFollowingReq reqRemoveFavorite = new SetFavoriteFollowingReq();
					reqRemoveFavorite.objectPlayerId = CurrentPlayerId;
					reqRemoveFavorite.addOrSubtract = false;
					yield return RsNetwork.Get.RequestValrinor<SetFavoriteFollowingRes>(reqRemoveFavorite, OnRes_SetFavorite_Valrinor);
					break;
					
				case REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock:
					BlockReq reqAddBlock = new BlockReq();
					reqAddBlock.objectPlayerId = CurrentPlayerId;
					yield return RsNetwork.Get.RequestValrinor<BlockRes>(reqAddBlock, OnRes_Block_Valrinor);
					break;
					
				case REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock:
					UnblockReq reqRemoveBlock = new UnblockReq();
					reqRemoveBlock.objectPlayerId = CurrentPlayerId;
					yield return RsNetwork.Get.RequestValrinor<UnblockRes>(reqRemoveBlock, OnRes_Unblock_Valrinor);
					break;
				}
			}
			else
			{
				REQ_PROFILE_EDIT_FRIEND req = new REQ_PROFILE_EDIT_FRIEND();
				req.FriendId = FriendId;
				req.EditState = EditState;
				yield return RsNetwork.Get.Request<RES_PROFILE_EDIT_FRIEND>(req, Res_EditFriend);
			}
			
			// After any sent edit, whichever network and whatever the result, SocialReadTime
			// becomes the current UTC time in Unix seconds.
			RsGlobalUserMgr.Get.MyData.SocialReadTime = (long)RsUtil.DateTimeToUnixTimeStamp(RsTimeSystem.UtcNow);
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
		}
	}

	// Valrinor

	static eCommonResponse OnRes_Follow_Valrinor(Ref_CmdResult cmdResult, FollowRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// A player who has left gives Cannot_Change and PassThrough, with no local update.
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)	// 탈퇴사용자
		{
			RsString.MsgBox(Ref_MessageBox.Cannot_Change);
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		
		// cmdResult SUCCESS only means the call went through; data.success false means the server
		// refused and data.reason picks the message. A reason with no case shows nothing.
		if (data.success)
		{
			UpdateEditFriendValrinor(data.friendInfo);
			OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);
		}
		else
		{
			switch (data.reason)
			{
			case FollowRes.ErrorReason.exceedFollowCount:
				// Inside the unblock-then-follow flow (AddFollow) the limit message also names the
				// player via CurrentPlayerNickname.
				if (CurrentEditState != REQ_PROFILE_EDIT_FRIEND.eEditState.AddFollow)
				{
					RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow, null, RsServerConstants.Get.USER_FOLLOW_MAX);
				}
				else
				{
					RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Add_Friend_Failed, null, CurrentPlayerNickname, RsServerConstants.Get.USER_FOLLOW_MAX);
				}
				break;
				
			case FollowRes.ErrorReason.alreadyBlocked:
				// For a blocked or missing player, they are dropped from the friend-add search
				// list if that window is open, so the same failure can't be retried from there.
				if (RsUIMode.WindowFriendAdd.IsShowWindow == true)	RsUIMode.WindowFriendAdd.RemoveSearchFriend(CurrentPlayerId);
				
				RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Blocked);
				break;
				
			case FollowRes.ErrorReason.notExisted:
				if (RsUIMode.WindowFriendAdd.IsShowWindow == true)	RsUIMode.WindowFriendAdd.RemoveSearchFriend(CurrentPlayerId);
				
				RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Deactivated);
				break;
			}
		}
		
		// This runs for both success and refusal: if the player whose home is being visited is
		// this follow target, the visit is requested again so the home shows the new relation.
		// friendInfo and its briefProfile must be non-null.
		if (data.friendInfo != null && data.friendInfo.briefProfile != null && ObjectManager.instance.isFriendHome == true && RsGlobalUserMgr.Get.FriendData.Friend_UserId == data.friendInfo.briefProfile.playerId)
		{
			RsTask.Get.Request(_User_Visit(data.friendInfo.briefProfile.playerId));
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Used only between the unblock and the follow of AddFollow; it refreshes local state without
	/// a message, since the follow handler shows the result.
	/// </summary>
	static eCommonResponse OnRes_Unblock_afterFollow_Valrinor(Ref_CmdResult cmdResult, UnblockRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		UpdateEditFriendValrinor();

		return eCommonResponse.PassThrough;
	}

	static eCommonResponse OnRes_Unfollow_Valrinor(Ref_CmdResult cmdResult, UnfollowRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)	// 탈퇴사용자
		{
			RsString.MsgBox(Ref_MessageBox.Cannot_Change);
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		
		// UpdateEditFriendValrinor gets no FriendInfo here, so the list update relies on
		// CurrentPlayerId and CurrentEditState alone.
		UpdateEditFriendValrinor();
		OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);

		// If the unfollowed player's home is the one being visited, the visit is reloaded to
		// reflect the removed follow.
		if (ObjectManager.instance.isFriendHome == true && CDVisitInfo.Get.UserID == CurrentPlayerId)
		{
			RsTask.Get.Request(_User_Visit(CurrentPlayerId));
		}

		return eCommonResponse.PassThrough;
	}

	static eCommonResponse OnRes_SetFavorite_Valrinor(Ref_CmdResult cmdResult, SetFavoriteFollowingRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)	// 탈퇴사용자
		{
			RsString.MsgBox(Ref_MessageBox.Cannot_Change);
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		UpdateEditFriendValrinor();
		OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);

		return eCommonResponse.PassThrough;
	}

	static eCommonResponse OnRes_Block_Valrinor(Ref_CmdResult cmdResult, BlockRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)	// 탈퇴사용자
		{
			RsString.MsgBox(Ref_MessageBox.Cannot_Change);
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		
		if (data.success)
		{
			UpdateEditFriendValrinor();
			OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);
			
			// Blocking the player whose home is being visited shows Block_User_Visit_Failed; its
			// OK button returns to the player's own room through Res_BlockFriendInFriendHome.
			if (ObjectManager.instance.isFriendHome == true && RsGlobalUserMgr.Get.FriendData != null && RsGlobalUserMgr.Get.FriendData.Friend_UserId == CurrentPlayerId)
				RsString.MsgBox(Ref_MessageBox.Block_User_Visit_Failed, Res_BlockFriendInFriendHome);

			// The rest removes the blocked player from every open view: the friend profile and
			// request info windows are closed, their requests are dropped, and guestbook and
			// timeline views are refreshed.
			if (RsUIMode.WindowFriendProfile.IsShowState == true)	RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Friend, false);

			if (RsUIMode.WindowRequestMain.IsShowWindow == true)
			{
				if (RsUIMode.WindowRequestInfo.IsShowState == true)	RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Request_Info, false);

				RsUIMode.WindowRequestMain.RemoveRequestByBlock(CurrentPlayerId);
				RsUIMode.WindowRequestMain.ChangeAnimObject();
			}

			if (RsUIMode.WindowGuestBookMain.IsShowWindow == true)	RsUIMode.WindowGuestBookMain.OnRefresh();
			if (RsUIMode.WindowGuestBookActivity.IsShowWindow == true)	RsUIMode.WindowGuestBookActivity.init();	// 이 화면은 뒤로 숨겨지는 방식이 아니라서 그냥 다시 불러줌. 이게 보일때는 차단을 수행하는 경우일 수 밖에 없음.

			if (RsUIMode.WindowTimelinePost.IsShowWindow == true)	RsUIMode.WindowTimelinePost.RefreshBlockUser(CurrentPlayerId);
			if (RsUIMode.WindowTimelineMain.IsShowWindow == true)	RsUIMode.WindowTimelineMain.RefreshBlockUser(CurrentPlayerId);
		}
		else
		{
			switch (data.reason)
			{
			// Only exceedBlockCount has a message, showing USER_BLOCK_MAX; other refusal reasons
			// are silent.
			case BlockRes.ErrorReason.exceedBlockCount:
				RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Block, null, RsServerConstants.Get.USER_BLOCK_MAX);
				break;
			}
		}

		return eCommonResponse.PassThrough;
	}

	static void Res_BlockFriendInFriendHome(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		// Only the Ok result acts; any other result leaves the player in the friend's home.
		switch(result)
		{
		case Type_MessageBoxResult.Ok:
			RsUIMode.WindowFriendRoomTop.OnMyRoom();
			break;
		}
	}

	static eCommonResponse OnRes_Unblock_Valrinor(Ref_CmdResult cmdResult, UnblockRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)	// 탈퇴사용자
		{
			RsString.MsgBox(Ref_MessageBox.Cannot_Change);
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		
		// The unblock result is applied and messaged just like block and unfollow, using the
		// shared statics.
		UpdateEditFriendValrinor();
		OnResEditFriendValrinorMessage(CurrentPlayerId, CurrentEditState);

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Applies CurrentEditState for CurrentPlayerId to CDFriend first, then to each open window,
	/// and finally calls LateUpdateInfo. AddFriendInfo comes only from the follow handler; every
	/// other caller passes null.
	/// </summary>
	static void UpdateEditFriendValrinor(FriendInfo AddFriendInfo = null)
	{
		// IsExistUser is CDFriend's answer for whether the player is known after the edit; it
		// gates the friend window update below.
		bool IsExistUser = CDFriend.Get.UpdateByEditValrinorFriend(CurrentPlayerId, CurrentEditState, AddFriendInfo);

		RsUIMode.WindowFriendProfile.UpdateByEditFriend(CurrentPlayerId, CurrentEditState);
		
		// For AddFriend the friend window is updated only when CDFriend reported the user exists;
		// every other state updates it unconditionally.
		if (RsUIMode.WindowFriend.IsShowWindow != false)
		{
			// 등록되지 않은 타 유닛이더라도 이전 껍닥이 남아있게 되어 Slot 들이 어색한 경우가 발생하여 미리 체크한 후 Pass.
			if (CurrentEditState != REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend || IsExistUser == true)
				RsUIMode.WindowFriend.UpdateEditValrinorFriend(CurrentPlayerId, CurrentEditState, AddFriendInfo);
		}
		
		if (RsUIMode.WindowFriendAdd.IsShowWindow == true)				RsUIMode.WindowFriendAdd.UpdateSearchFriendList(CurrentPlayerId, CurrentEditState);
		if (RsUIMode.WindowBlockFriend.IsShowWindow == true)			RsUIMode.WindowBlockFriend.UpdateBlockFriendList(CurrentPlayerId);
		// The visited-home header gets the new FriendInfo, which is null outside the follow path.
		if (RsUIMode.WindowFriendRoomTop.IsShowWindow == true)			RsUIMode.WindowFriendRoomTop.UpdateVisitFriendInfo_Valrinor(AddFriendInfo);

		// Runs after all windows have been updated, whichever of them were open.
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
	}
	#endregion

	#region Edit Social Freind ( follow )
	/// <summary>
	/// Only Valrinor sends anything; the other network just shows and hides the wait window. The
	/// statics are set to a plain AddFriend so the shared follow handler treats this as a normal
	/// follow; CurrentPlayerNickname is left as it was and SocialReadTime is not updated.
	/// </summary>
	public static IEnumerator _FollowSocilFriend(string PlayerId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			CurrentPlayerId = PlayerId;
			CurrentEditState = REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend;
			
			FollowReq req = new FollowReq();
			req.objectPlayerId = PlayerId;
			yield return RsNetwork.Get.RequestValrinor<FollowRes>(req, OnRes_FollowSocilFriend);
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}
	
	// Valrinor

	static eCommonResponse OnRes_FollowSocilFriend(Ref_CmdResult cmdResult, FollowRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// Here a departed player gets the blocked-follow message rather than Cannot_Change, and no
		// local update.
		if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)	// 탈퇴사용자
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Follow_Blocked);
			return eCommonResponse.PassThrough;
		}
		else if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		
		// The shared follow handler applies the result and shows any refusal message; its return
		// value is not used.
		OnRes_Follow_Valrinor(cmdResult, data, args, subInfo);
		
		// The friend-add slot for this player is refreshed whether the follow was accepted or
		// refused.
		RsUIMode.WindowFriendAdd.SetFriendSlotByplayerId(CurrentPlayerId);
		
		return eCommonResponse.PassThrough;
	}
	
	#endregion
	
	#region BlockedFriendByPush
	/// <summary>
	/// Only Valrinor sends BlockedReq carrying the id of the player who blocked us; the other
	/// network ends at once. No wait window is shown for this push-driven call.
	/// </summary>
	public static IEnumerator _BlockedFriendByPush(string byPlayerId)
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			BlockedReq req = new BlockedReq();
			req.byPlayerId = byPlayerId;
			
			yield return RsNetwork.Get.RequestValrinor<BlockedRes>(req, OnRes_BlockedFriendByPush);
		}
		else
		{
			yield break;
		}
	}
	
	// Valrinor
	
	static eCommonResponse OnRes_BlockedFriendByPush(Ref_CmdResult cmdResult, BlockedRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// No local data changes on success; the handler only maps the result code.
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;
		
		return eCommonResponse.PassThrough;
	}
	
	#endregion

	#region UnBlockedFriendByPush
	/// <summary>
	/// Mirror of _BlockedFriendByPush for an unblock notice: Valrinor only, no wait window.
	/// </summary>
	public static IEnumerator _UnBlockedFriendByPush(string byPlayerId)
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			UnblockedReq req = new UnblockedReq();
			req.byPlayerId = byPlayerId;
			
			yield return RsNetwork.Get.RequestValrinor<UnBlockedRes>(req, OnRes_UnBlockedFriendByPush);
		}
		else
		{
			yield break;
		}
	}
	
	// Valrinor
	
	static eCommonResponse OnRes_UnBlockedFriendByPush(Ref_CmdResult cmdResult, UnBlockedRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// As with the blocked notice, success changes nothing locally.
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;
		
		return eCommonResponse.PassThrough;
	}

	#endregion
}
