/*
 * Sends the game's timeline, mailbox-attachment, quest and guestbook requests to the Valrinor
 * server as coroutines, and applies each reply in a matching static handler. A coroutine usually
 * raises the packet wait window, builds a request object, yields on RsNetwork.Get.RequestValrinor
 * with its handler, and lowers the window afterwards. Most timeline, mail and quest coroutines
 * send only when the network kind is Valrinor, while the guestbook ones send unconditionally.
 * Handlers return NextExecute on a failed result (with one special case for a player who has left)
 * and otherwise update global data or open windows, then return PassThrough. Three handlers write
 * the shared social badge, CDMainMenu.SocialAlarmCount, always as the guestbook unread count plus
 * the timeline alarm count. Some handlers queue a follow-up request through RsTask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static partial class RsRequest
{
	/// <summary>
	/// The wait window is shown before the kind check and hidden after it, so a non-Valrinor kind just
	/// flashes it with no request sent.
	/// </summary>
	public static IEnumerator _Timeline_DiscardComment(Comment DiscardComment)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{

			// The article id and comment number are copied from the caller's Comment, so the
			// server identifies the comment by that pair.
			DiscardCommentReq req = new DiscardCommentReq ();
			req.articleId = DiscardComment.articleId;
			req.commentNo = DiscardComment.commentNo;
			
			yield return RsNetwork.Get.RequestValrinor<Res_Valrinor> (req, OnRes_DiscardComment_Valrinor);
			
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	/// <summary>
	/// Does nothing on failure; on success it changes the timeline UI only and keeps no data store
	/// of its own.
	/// </summary>
	static eCommonResponse OnRes_DiscardComment_Valrinor( Ref_CmdResult cmdResult, Res_Valrinor data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		

		// 타임라인의 코멘트를 제거해준다.
		RsUIMode.WindowTimelinePost.RemoveComment (RsUIMode.WindowTimelineSetting.GetCommentNo);
		
		// 타임라인 세팅창을 닫는다.
		RsUIWindow.CloseWindow (RsUIMode.WindowTimelineSetting);
		
		// 숨김 처리 되었습니다.
		RsString.MsgBox (Ref_MessageBox.Timeline_Hide_Confirm);
	
		return eCommonResponse.PassThrough;
	}


	/// <summary>
	/// Fetches only the number of unread timeline notices; the notices themselves come from
	/// _Timeline_GetPlayerNotices.
	/// </summary>
	public static IEnumerator _Timeline_GetPlayerNoticeCount()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetPlayerNoticeCountReq req = new GetPlayerNoticeCountReq ();
			yield return RsNetwork.Get.RequestValrinor<GetPlayerNoticeCountRes> (req, OnRes_GetPlayerNoticeCount_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_GetPlayerNoticeCount_Valrinor( Ref_CmdResult cmdResult, GetPlayerNoticeCountRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}


		// 타임라인에 userNotice count 정보를 세팅한다.
		CDTimeline.Get.NoticeCount = data.playerNoticeCount;

		//메인의 타임라인 카운트를 세팅한다. 
		CDMainMenu.Get.TimelineAlarmCount = data.playerNoticeCount;
		// Recomputes the combined social badge from the guestbook's current unread count; for
		// example, 3 unread guestbook items plus 5 timeline notices gives 8.
		CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;

		return eCommonResponse.PassThrough;
	}


	/// <summary>
	/// Pages through notices from the given offset. Page size and the look-back window in days come
	/// from RsServerConstants rather than from the caller.
	/// </summary>
	public static IEnumerator _Timeline_GetPlayerNotices(int offest)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetPlayerNoticesReq req = new GetPlayerNoticesReq ();
			req.offset = offest;
			req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
			req.beforeDays = RsServerConstants.Get.TIMELINE_ALARM_KEEP_TIME_DAY;
			yield return RsNetwork.Get.RequestValrinor<GetPlayerNoticesRes> (req, OnRes_GetPlayerNotices_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_GetPlayerNotices_Valrinor( Ref_CmdResult cmdResult, GetPlayerNoticesRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		

		// 타임라인에 notice 정보를 세팅한다.
		RsUIMode.WindowTimelineActivity.AddPlayerNotice(data.playerNotices);

		//메인의 타임라인 카운트를 세팅한다. 
		CDTimeline.Get.NoticeCount = 0;
		// After a page is loaded the timeline counts are set to zero, so the social badge drops to
		// the guestbook part alone; for example, with 3 guestbook unread it becomes 3 + 0 = 3.
		CDMainMenu.Get.TimelineAlarmCount = 0;
		CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;

		return eCommonResponse.PassThrough;
	}


	/// <summary>
	/// Unlike most coroutines here, this one never lowers the wait window itself. Its handler
	/// lowers it, or hands off to another request.
	/// </summary>
	public static IEnumerator _Timeline_ReadPlayerNotice(long noticeSeq)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			ReadPlayerNoticeReq req = new ReadPlayerNoticeReq ();
			req.noticeSeq = noticeSeq;
			yield return RsNetwork.Get.RequestValrinor<ReadPlayerNoticeRes> (req, OnRes_ReadPlayerNotice_Valrinor);
		}
	}
	
	static eCommonResponse OnRes_ReadPlayerNotice_Valrinor( Ref_CmdResult cmdResult, ReadPlayerNoticeRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		//탑의 게시글 정보에 대한 요청을 날려준다.
		if(RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Guestbook_Activity) || RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Guestbook_main)
		  )
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
		}
		else
		{
			RsTask.Get.Request (RsRequest._Timeline_GetArticle(CDTimeline.Get.SelectNoticeContentId));
		}

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Sends the same ReadPlayerNoticeReq as _Timeline_ReadPlayerNotice, but routes the reply to a
	/// handler that only lowers the wait window, with no article follow-up.
	/// </summary>
	public static IEnumerator _Guestbook_ReadPlayerNotice(long noticeSeq)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			ReadPlayerNoticeReq req = new ReadPlayerNoticeReq ();
			req.noticeSeq = noticeSeq;
			yield return RsNetwork.Get.RequestValrinor<ReadPlayerNoticeRes> (req, OnRes_ReadGuestbookPlayerNotice_Valrinor);
		}
	}
	
	static eCommonResponse OnRes_ReadGuestbookPlayerNotice_Valrinor( Ref_CmdResult cmdResult, ReadPlayerNoticeRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The wait window is raised but not lowered here. After a successful delete the handler queues
	/// the article request.
	/// </summary>
	public static IEnumerator _Timeline_DeletePlayerNotice(long noticeSeq)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			DeletePlayerNoticeReq req = new DeletePlayerNoticeReq ();
			req.noticeSeq = noticeSeq;
			yield return RsNetwork.Get.RequestValrinor<DeletePlayerNoticeRes> (req, OnRes_DeletePlayerNotice_Valrinor);
		}
	}
	
	static eCommonResponse OnRes_DeletePlayerNotice_Valrinor( Ref_CmdResult cmdResult, DeletePlayerNoticeRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}

		//알림 관련 정보를 갱신한다.
		RsTask.Get.Request (RsRequest._Timeline_GetArticle(CDTimeline.Get.SelectNoticeContentId));


		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Claims one item attachment from a mail message: the message id, item id and amount are sent
	/// as given.
	/// </summary>
	public static IEnumerator _GetAttachedBenefitReq(string messageId, int ItemID, int ItemCount)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetAttachedBenefitReq req = new GetAttachedBenefitReq ();
			req.messageId = messageId;
			req.itemId = ItemID;
			req.amount = ItemCount;
			yield return RsNetwork.Get.RequestValrinor<GetAttachedBenefitRes> (req, OnRes_GetAttachedBenefit_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_GetAttachedBenefit_Valrinor( Ref_CmdResult cmdResult, GetAttachedBenefitRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Only a complete state changes anything; other states return PassThrough without touching
		// user data.
		if (data.attachedBenefit.state == AttachedBenefit.State.complete)
		{
			// SettingBegin and SettingEnd bracket every money and exp change made by the two
			// postbox calls between them.
			CDHudDisplay.SettingBegin(true,true,true,true,true);

			// Money and exp are captured before the postbox applies the reward, so
			// ValrinorDeleteMessage receives the values from before the claim. preExp goes in by
			// ref and may be changed by that call.
			UserMoney preMoney = RsGlobalUserMgr.Get.MyData.Profile.GetCurrentMoney();
			int preExp = RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp;

			RsUIMode.WindowPostBox.Res_GetAttachedBenefit_Valrinor(data);

			//수령 완료 시 삭제합니다.
			RsUIMode.WindowPostBox.ValrinorDeleteMessage(data.attachedBenefit.messageId, data, preMoney, ref preExp);

			CDHudDisplay.SettingEnd();
		}
		else if (data.attachedBenefit.state == AttachedBenefit.State.notEnoughSace)
		{

		}
		
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Batch version of _GetAttachedBenefitReq. The three arrays are sent as parallel lists, so the
	/// caller must keep them the same length and aligned by index.
	/// </summary>
	public static IEnumerator _GetAttachedBenefitsReq(string[] messageIds, int[] itemIds, int[] amouunts)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetAttachedBenefitsReq req = new GetAttachedBenefitsReq ();
			req.messageIds = messageIds;
			req.itemIds = itemIds;
			req.amouunts = amouunts;
			yield return RsNetwork.Get.RequestValrinor<GetAttachedBenefitsRes> (req, OnRes_GetAttachedBenefits_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_GetAttachedBenefits_Valrinor( Ref_CmdResult cmdResult, GetAttachedBenefitsRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Successful claims are passed to the postbox only when the list is present. A null list
		// skips it and falls through to the failure check.
		if (data.attachedBenefits != null)
		{
			

			RsUIMode.WindowPostBox.Res_GetAttachedBenefits_Valrinor(data);
		}
		
		// A response can carry both successes and failures, so the failure message can appear
		// after some items were applied. An empty failure list shows nothing.
		if (data.failedMessageIds != null && data.failedMessageIds.Count > 0)
		{

			RsString.MsgBox (Ref_MessageBox.MailBox_ConfirmAll_Failed);
		}
		
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Finishes a quest step by paying a fee instead of meeting its condition. The price type and
	/// fee come back in the reply.
	/// </summary>
	public static IEnumerator _CompleteQuestStepUsingMoneyReq(int QuestID, int StepID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			CompleteQuestStepUsingMoneyReq req = new CompleteQuestStepUsingMoneyReq ();
			req.questId = QuestID;
			req.questStepId = StepID;
			yield return RsNetwork.Get.RequestValrinor<CompleteQuestStepUsingMoneyRes> (req, OnRes_CompleteQuestStepUsingMoney_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_CompleteQuestStepUsingMoney_Valrinor( Ref_CmdResult cmdResult, CompleteQuestStepUsingMoneyRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Quest state from the server replaces the local entry before any fee is charged.
		RsGlobalUserMgr.Get.MyData.Quest.SetQuestInfo(data.userQuest);
		
		// A fee of zero or less charges nothing. Otherwise the price type is cast to Ref_PriceType
		// and the amount to int before PaymentPrice deducts it.
		if(data.feeAmount > 0)
		{
			RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice ((Ref_PriceType)data.priceType, (int)data.feeAmount);	
		}
		
		// The quest window is refreshed only if it is open. When closed, it relies on the data set
		// above the next time it shows.
		if(RsUIMode.WindowQuestMain.IsShowWindow)
		{	
			RsUIMode.WindowQuestMain.UpdateQuestInfo();	
		}
	
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Sends the quest id together with a DoQuestReq.Type chosen by the caller. The reply changes
	/// no local data here.
	/// </summary>
	public static IEnumerator _DoQuest(int QuestID, DoQuestReq.Type type)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			DoQuestReq req = new DoQuestReq ();
			req.questId = QuestID;
			req.type = type;
			yield return RsNetwork.Get.RequestValrinor<DoQuestRes> (req, OnRes_DoQuest_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_DoQuest_Valrinor( Ref_CmdResult cmdResult, DoQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
	
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// The wait window is hidden only when the network kind is not Valrinor; on the Valrinor path, hiding
	/// it is left to the quest-complete handling in the quest window.
	/// </summary>
	public static IEnumerator _CompleteFinishQuestReq(int QuestID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			FinishQuestReq req = new FinishQuestReq ();
			req.questId = QuestID;
			yield return RsNetwork.Get.RequestValrinor<FinishQuestRes> (req, OnRes_FinishQuest_Valrinor);
		}
		else
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_FinishQuest_Valrinor( Ref_CmdResult cmdResult, FinishQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Hands the whole reply, args and subInfo over to the quest window, which both applies the
		// completion and lowers the wait window.
		RsUIMode.WindowQuestMain.Res_QuestComplete_Valrinor(data, args, subInfo);

		
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Marks a quest as read on the server, and then locally through the handler.
	/// </summary>
	public static IEnumerator _ReadQuestReq(int QuestID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			ReadQuestReq req = new ReadQuestReq ();
			req.questId = QuestID;
			yield return RsNetwork.Get.RequestValrinor<ReadQuestRes> (req, OnRes_ReadQuest_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_ReadQuest_Valrinor( Ref_CmdResult cmdResult, ReadQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Uses the quest id echoed in the reply, not the one passed to _ReadQuestReq.
		RsGlobalUserMgr.Get.MyData.Quest.ReadQuest(data.questId);
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Sends a quest reset. The handler only checks the result and leaves local quest data as it
	/// is.
	/// </summary>
	public static IEnumerator _ResetQuest(int QuestID)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			ResetQuestReq req = new ResetQuestReq ();
			req.questId = QuestID;
			yield return RsNetwork.Get.RequestValrinor<ResetQuestRes> (req, OnRes_ResetQuest_Valrinor);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnRes_ResetQuest_Valrinor( Ref_CmdResult cmdResult, ResetQuestRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// This request skips the wait window and the network-kind check and always goes through Valrinor,
	/// as the other guestbook requests do.
	/// </summary>
	public static IEnumerator GetGuestBookNotice(string userId)
	{
			GetGuestNoticeReq req = new GetGuestNoticeReq ();
			req.hostId = userId;
			
			yield return RsNetwork.Get.RequestValrinor<GetGuestNoticeRes> (req, OnResGuestNotice_Valrinor);
		
	}
	
	static eCommonResponse OnResGuestNotice_Valrinor( Ref_CmdResult cmdResult, GetGuestNoticeRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Shows the notice from the reply's guestBook field in the guestbook main window, which
		// must exist when the reply arrives.
		RsUIMode.WindowGuestBookMain.SetGuestBookNotice (data.guestBook);
		
		return eCommonResponse.PassThrough;
	}

	

	/// <summary>
	/// Loads one page of a host's guestbook. Unlike the notice and count requests, this one raises
	/// and lowers the wait window, and offset and limit come straight from the caller.
	/// </summary>
	public static IEnumerator GetGuestBook(string userId, int offset, int limit)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);
			GetGuestBooksReq req = new GetGuestBooksReq ();
			req.hostId = userId; 						
			req.offset = offset;
			req.limit = limit;
		yield return RsNetwork.Get.RequestValrinor<GetGuestBooksRes> (req, OnResGuestBook_Valrinor);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}
	
	static eCommonResponse OnResGuestBook_Valrinor( Ref_CmdResult cmdResult, GetGuestBooksRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Hands the page to the main window with false as the second argument.
		RsUIMode.WindowGuestBookMain.SetGuestBookDatas(data.guestBooks, false);

		return eCommonResponse.PassThrough;
	}

	/// 읽지 않은 개수 
	public static IEnumerator GetGuestBook_UnreadCount()
	{

			// First step of a two-request chain: the unread article count must be stored before
			// the activity count arrives, because the second handler adds the two together.
			GetUnreadCountReq req = new GetUnreadCountReq ();
			yield return RsNetwork.Get.RequestValrinor<GetUnreadCountRes> (req, OnResGuestBook_UnreadCount_Valrinor);
	}
	
	static eCommonResponse OnResGuestBook_UnreadCount_Valrinor( Ref_CmdResult cmdResult, GetUnreadCountRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		//방명록 종합 알림에 저장한다.
		CDGuestBook.Get.UnreadArticleCount = data.count;

		//다음 카운트 요청 
		RsTask.Get.Request (RsRequest.GetGuestBook_ActivityCount());
		return eCommonResponse.PassThrough;
	}


	/// 방명록 알림 카운트
	public static IEnumerator GetGuestBook_ActivityCount()
	{
		
		// Normally started from the unread-count handler, so UnreadArticleCount is already current
		// when this reply lands.
		GetGuestBookPlayerNoticeCountReq req = new GetGuestBookPlayerNoticeCountReq ();
			yield return RsNetwork.Get.RequestValrinor<GetGuestBookPlayerNoticeCountRes> (req, OnResGuestBook_ActivityCount_Valrinor);
	}
	
	static eCommonResponse OnResGuestBook_ActivityCount_Valrinor( Ref_CmdResult cmdResult, GetGuestBookPlayerNoticeCountRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		//방명록 종합 알림에 저장한다.
		CDGuestBook.Get.NoticeCount = data.playerNoticeCount;
		// For example, 2 unread articles plus 4 notices gives UnreadCount 6. With 5 timeline
		// alarms the social badge becomes 6 + 5 = 11.
		CDGuestBook.Get.UnreadCount = CDGuestBook.Get.UnreadArticleCount + CDGuestBook.Get.NoticeCount;
		CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;

		return eCommonResponse.PassThrough;
	}

	//본인의 방명록 알림을 요청한다.
	public static IEnumerator GetGuestBookActivity(int offset)
	{

		// Pages through the player's own guestbook notices; limit and look-back days come from
		// RsServerConstants, as with the timeline notices.
		GetGuestBookPlayerNoticesReq req = new GetGuestBookPlayerNoticesReq ();
			req.offset = offset;
			req.limit = RsServerConstants.Get.GUESTBOOK_LOADING_COUNT;
			req.beforeDays = RsServerConstants.Get.GUESTBOOK_ALARM_KEEP_TIME_DAY;
			yield return RsNetwork.Get.RequestValrinor<GetGuestBookPlayerNoticesRes> (req, OnResGuestBook_Activity_Valrinor);
	
	}
	
	static eCommonResponse OnResGuestBook_Activity_Valrinor( Ref_CmdResult cmdResult, GetGuestBookPlayerNoticesRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// Passes the reply's notices to the activity window's SetPlayerNotices.
		RsUIMode.WindowGuestBookActivity.SetPlayerNotices (data.playerNotices);
		
		return eCommonResponse.PassThrough;
	}
	
	///개별 방명록 상세 정보 
	public static IEnumerator GetGuestBookInfo(string guestbookId)
	{
			// Fetches one guestbook entry by id, with no wait window and no network-kind check.
			GetGuestBookReq req = new GetGuestBookReq ();
			req.guestBookId = guestbookId;
			
			yield return RsNetwork.Get.RequestValrinor<GetGuestBookRes> (req, OnResGuestBookInfo_Valrinor);
		
	}
	
	static eCommonResponse OnResGuestBookInfo_Valrinor( Ref_CmdResult cmdResult, GetGuestBookRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		// 탈퇴한 계정입니다.
		if( cmdResult == Ref_CmdResult.LEAVED_PLAYER )
		{
			RsString.MsgBox (Ref_MessageBox.User_Profile_Cannot_Open);
			return eCommonResponse.PassThrough;
		}
		
		
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		// The single entry is shown through the activity window, whichever window started the
		// request.
		RsUIMode.WindowGuestBookActivity.ShowOneGuestBookDetail(data.guestBook );

		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Posts a guestbook entry. The whole GuestBookJson is serialized into content, and level and
	/// nickname are also copied out of it into separate request fields.
	/// </summary>
	public static IEnumerator GetGuestBook_Write(string hostId, string guestId, GuestBookJson gb, string type, bool isFriend = false)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (true);

		WriteGuestBookReq req = new WriteGuestBookReq ();
		req.hostId = hostId;
		req.guestId = guestId;
		req.content = RsNetFunction.ToJson (gb, false);
		req.type = type;
		req.level = gb.level;
		req.nickname = gb.nickName;

		//친구 알림으로 쓰인다.
		if(isFriend)
			yield return RsNetwork.Get.RequestValrinor<WriteGuestBookRes> (req, OnResGuestBook_FriendWrite_Valrinor);
		else
			yield return RsNetwork.Get.RequestValrinor<WriteGuestBookRes> (req, OnResGuestBook_Write_Valrinor);


		RsUIGlobalCommon.Get.SetActivePacketWaitWindow (false);
	}

	static eCommonResponse OnResGuestBook_Write_Valrinor( Ref_CmdResult cmdResult, WriteGuestBookRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo )
	{
		if( cmdResult  !=  Ref_CmdResult.SUCCESS )
		{
			return eCommonResponse.NextExecute;
		}
		
		RsDebug.Log (eRsDebug.DalneVik, "--- 내 방명록 등록 완료 ---");
		// cmdResult is always SUCCESS at this point, since failures returned above. It is passed
		// on together with the new entry the server sent back.
		RsUIMode.WindowGuestBookWrite.OnRegistGuestbookComplete (cmdResult, data.guestBook);

		return eCommonResponse.PassThrough;
	}

}
