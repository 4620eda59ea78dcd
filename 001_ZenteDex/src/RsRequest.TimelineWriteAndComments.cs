/*
 * Sends timeline requests for articles and comments (posting, deleting, liking, reporting, hiding,
 * and paging through likers, sharers and comments) and applies the server replies to the timeline
 * windows and RsTimelineMgr. Each public coroutine builds a request for the current RsNetwork
 * kind, yields on RsNetwork until the reply is handled, then returns. A matching handler checks
 * cmdResult, returns NextExecute on most failures, and on success updates windows or managers
 * before returning PassThrough. Several handlers take the target article or comment id from
 * WindowTimelineSetting or WindowTimelineSympathyList instead of from the reply, so those windows
 * must still hold the target when the reply arrives. Only the like, write-comment and comment-list
 * actions have a non-Valrinor request branch.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using Network = ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;

public static partial class RsRequest
{
	/// <summary>
	/// Valrinor response for posting a game feed article. A missing price shows the heart shortage box
	/// and passes through. Any other failure shows a generic failure box and returns NextExecute,
	/// so later handlers still run.
	/// </summary>
	static Network.eCommonResponse OnRes_WriteGameFeedArticle_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, WriteGameFeedArticleRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			if (cmdResult == Ref_CmdResult.NOT_ENOUGH_PRICE)
			{
				// The shortage box always names HEART, whatever price type the share would have
				// charged.
				RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.HEART);
				return Network.eCommonResponse.PassThrough;
			}
			else
			{
				RsString.MsgBox(Ref_MessageBox.Timeline_Write_Failed);
				return Network.eCommonResponse.NextExecute;
			}
		}

		// Reached only on success, because both failure branches return first, so a failed write
		// leaves the write window open.
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineWrite);

		// A null gameFeed marks a plain article, which skips all panel and share-target handling.
		if (data.article.gameFeed != null)
		{
			// The feed type is stored as an int and compared against enum casts. Types not listed
			// here, such as BADGE_POINT, fall through with no panel change.
			switch (data.article.gameFeed.type)
			{
			case (int)Ref_GameFeedType.ZONE_OPEN:
				CDUIZoneOpen.Get.IsBtnShare = false;
				break;
			case (int)Ref_GameFeedType.CRAFIING:
				CDCraftingResult.Get.IsBtnShare = false;
				break;
			case (int)Ref_GameFeedType.EQUIP_RESULT:
				CDItemUpgradeResult.Get.IsBtnShare = false;
				break;
			case (int)Ref_GameFeedType.EQUIP_ENCHANT:
				CDDye.Get.IsBtnShare = false;
				break;
			case (int)Ref_GameFeedType.ACHIEVE:
				CDAchieveResult.Get.IsBtnShare = false;
				break;
			case (int)Ref_GameFeedType.LEVEL_UP:
				CDLevelUpResult.Get.IsBtnShare = false;
				break;
			case (int)Ref_GameFeedType.DAILY_QUEST:
				// Queues a follow-up request through RsTask, using the request id currently held
				// by WindowRequestInfo. The numeric arguments are passed through as they stand.
				RsTask.Get.Request(_SetShareTimeUserPlayerRequest(RsUIMode.WindowRequestInfo.RequestId_Valrinor), 100, 0);
                break;
			case (int)Ref_GameFeedType.SHARE_TIMELINE:
				// The feed's value1 is registered as a share target before the new article itself
				// is added to the main timeline window.
				RsUIMode.WindowTimelineMain.AddShareTargetArticle(data.article.gameFeed.value1);
                RsUIMode.WindowTimelineMain.AddArticle(data.article);
				break;
            }
		}

        // A zero share price means nothing was charged. Any other value is passed to PaymentPrice
        // on the local profile, with sharePriceType cast to Ref_PriceType.
        if(data.sharePriceValue != 0)
        {
            RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)data.sharePriceType, data.sharePriceValue);

            // Checks data.article.gameFeed for null, as the switch above does. This only runs when
            // a share price was charged.
            if (data.article.gameFeed != null && data.article.gameFeed.type == (int)Ref_GameFeedType.BADGE_POINT)
            {
                // For BADGE_POINT feeds the same payment is also applied to the edit-mode profile,
                // so both profile objects reflect the charge.
                CDEditMode.Get.EditProfile.PaymentPrice((Ref_PriceType)data.sharePriceType, data.sharePriceValue);
            }
        }
        // Shown for every successful write, whether or not a price was charged.
        RsString.MsgBox(Ref_MessageBox.Timeline_Write_Success);

        return Network.eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Handler for the non-Valrinor network path. It only clears the share button on the result panels
    /// and closes the write window. No heart or price deduction, no timeline insert and no success
    /// message happen here, unlike the Valrinor handler.
    /// </summary>
    public static eCommonResponse Res_Timeline_WriteArticle_Client(Ref_CmdResult cmdResult, RES_TIMELINE_WRITE_ARTICLE res, EventArgs args)
    {
        // Failures return at once with no message box, unlike the Valrinor handler, which shows
        // one.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return Network.eCommonResponse.NextExecute;
        }

        RsUIWindow.CloseWindow(RsUIMode.WindowTimelineWrite);

        // Five feed types are handled here. LEVEL_UP, DAILY_QUEST, SHARE_TIMELINE and any other
        // value leave every panel unchanged.
        switch (res.GameFeedType)
        {
        case (int)Ref_GameFeedType.ZONE_OPEN:
            CDUIZoneOpen.Get.IsBtnShare = false;
            break;
        case (int)Ref_GameFeedType.CRAFIING:
            CDCraftingResult.Get.IsBtnShare = false;
            break;
        case (int)Ref_GameFeedType.EQUIP_RESULT:
            CDItemUpgradeResult.Get.IsBtnShare = false;
            break;
        case (int)Ref_GameFeedType.EQUIP_ENCHANT:
            CDDye.Get.IsBtnShare = false;
            break;
        case (int)Ref_GameFeedType.ACHIEVE:
            CDAchieveResult.Get.IsBtnShare = false;
            break;
        }

        return Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Timeline : WriteUserArticle
    /// </summary>
    public static IEnumerator _Timeline_WriteUserArticle(WriteUserArticleReq req)
    {
		// The packet wait window is shown around every request. It is hidden again after the
		// yield, even on failure, because handlers only return a response code. When the network
		// kind is not Valrinor and no fallback exists, the window just flashes and no request is
		// sent.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
			// This action has only a Valrinor branch. Its handler inserts the new article into
			// RsTimelineMgr.
			yield return RsNetwork.Get.RequestValrinor<WriteUserArticleRes>(req, OnRes_WriteUserArticle_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	/// <summary>
	/// On success the article goes to RsTimelineMgr, the timeline manager, rather than to the main
	/// window that the game-feed handler updates. On failure nothing changes.
	/// </summary>
	static Network.eCommonResponse OnRes_WriteUserArticle_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, WriteUserArticleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		RsTimelineMgr.Get.AddArticle(data.article);

		return Network.eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Timeline : 게시물 삭제
	/// </summary>
	public static IEnumerator _Timeline_RemoveArticle(string articleId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			// The removal request carries only the article id.
			RemoveArticleReq _req = new RemoveArticleReq();
			_req.articleId = articleId;

			yield return RsNetwork.Get.RequestValrinor<RemoveArticleRes>(_req, OnRes_RemoveArtic_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	/// <summary>
	/// On success, any open post view and the setting window are closed, and the removed article is
	/// dropped from the main timeline.
	/// </summary>
	static Network.eCommonResponse OnRes_RemoveArtic_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, RemoveArticleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

        // The post window is closed only when it is showing, but the setting window is closed
        // unconditionally.
        if(RsUIMode.WindowTimelinePost.IsShowWindow == true)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);
        }
        RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);

		// Both main-window updates use data.removedArticleId from the reply, not the articleId the
		// caller passed in.
		RsUIMode.WindowTimelineMain.UpdateRemoveShareArticle(data.removedArticleId);
		RsUIMode.WindowTimelineMain.RemoveLayoutItem(data.removedArticleId);

        RsString.MsgBox(Ref_MessageBox.Timeline_Delete_Confirm);
		return Network.eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Timeline : 공감
	/// </summary>
	public static IEnumerator _Timeline_PreferArticle(string articleId,bool Value)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			PreferArticleReq _req = new PreferArticleReq();
			_req.articleId = articleId;
			// Value is sent unchanged as addOrSubtract in both branches.
			_req.addOrSubtract = Value;

			yield return RsNetwork.Get.RequestValrinor<PreferArticleRes>(_req, OnRes_PreferArticle_Valrinor);
		}
		else
		{
			REQ_TIMELINE_PREFER_ARTICLE _req = new REQ_TIMELINE_PREFER_ARTICLE();
			_req.articleId = articleId;
			// Only the non-Valrinor request names the reader, using the local profile's UserID.
			_req.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			_req.addOrSubtract = Value;

			yield return RsNetwork.Get.Request<RES_TIMELINE_PREFER_ARTICLE>(_req, Res_Timeline_PreferArticle_Client);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	/// <summary>
	/// Success returns PassThrough without changing any count or window, so no display update for
	/// the like happens in this handler.
	/// </summary>
	static Network.eCommonResponse OnRes_PreferArticle_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, PreferArticleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		return Network.eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Like the Valrinor like handler, this only maps cmdResult to a response code.
    /// </summary>
    public static eCommonResponse Res_Timeline_PreferArticle_Client(Ref_CmdResult cmdResult, RES_TIMELINE_PREFER_ARTICLE res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return Network.eCommonResponse.NextExecute;
        }

        return Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Timeline : 신고
    /// </summary>
    public static IEnumerator _Timeline_ReportArticle(string articleId, string reportType = "1")
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
			ReportArticleReq _req = new ReportArticleReq();
			_req.articleId = articleId;
            // reportType defaults to "1", the same value that _Timeline_ReportComment always
            // sends.
            _req.reportType = reportType;

            yield return RsNetwork.Get.RequestValrinor<ReportArticleRes>(_req, OnRes_ReportArticle_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	/// <summary>
	/// On success this closes the post and setting windows, shows the report message, and drops the
	/// article from the main timeline.
	/// </summary>
	static Network.eCommonResponse OnRes_ReportArticle_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ReportArticleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

        if (RsUIMode.WindowTimelinePost.IsShowWindow == true)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);
        }

        RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);

        RsString.MsgBox(Ref_MessageBox.Timeline_Hide_After_Report);

		// The article to remove is read from WindowTimelineSetting.GetArticleId, after that window
		// was closed two steps earlier, and not from the articleId that was sent.
		RsUIMode.WindowTimelineMain.RemoveLayoutItem(RsUIMode.WindowTimelineSetting.GetArticleId);

		return Network.eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Timeline : 무시
	/// </summary>
	public static IEnumerator _Timeline_DiscardArticle(string articleId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			DiscardArticleReq _req = new DiscardArticleReq();
			_req.articleId = articleId;

			yield return RsNetwork.Get.RequestValrinor<DiscardArticleRes>(_req, OnRes_DiscardArticle_Valrinor);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	/// <summary>
	/// This matches the report handler except for the message, and for reading the article id
	/// before the setting window closes.
	/// </summary>
	static Network.eCommonResponse OnRes_DiscardArticle_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, DiscardArticleRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// The id comes from the setting window while it is still open, and only then is the window
		// closed.
		RsUIMode.WindowTimelineMain.RemoveLayoutItem(RsUIMode.WindowTimelineSetting.GetArticleId);

        if (RsUIMode.WindowTimelinePost.IsShowWindow == true)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);
        }

        RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);

        // Uses the hide-confirm message, where the report handler uses the hide-after-report one.
        RsString.MsgBox(Ref_MessageBox.Timeline_Hide_Confirm);

		return Network.eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Timeline : 게시물 좋아요 유저 리스트
    /// </summary>
    public static IEnumerator _Timeline_GetLoveReaderIds(string articeId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
            GetLoveReaderIdsReq _req = new GetLoveReaderIdsReq();
			_req.articeId = articeId;

            yield return RsNetwork.Get.RequestValrinor<GetLoveReaderIdsRes>(_req, OnRes_GetLoveReaderIds_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	/// <summary>
	/// Success returns PassThrough without reading data, so the returned reader ids are not stored
	/// anywhere here.
	/// </summary>
	static Network.eCommonResponse OnRes_GetLoveReaderIds_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, GetLoveReaderIdsRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		return Network.eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Timeline : 게시물 좋아요 유저들의 정보 취득
    /// </summary>
    public static IEnumerator _Timeline_GetLoveReaders(int offset, string articeId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetLoveReadersReq _req = new GetLoveReadersReq();
			_req.articeId = articeId;
			_req.offset = offset;
			// The page size comes from TIMELINE_BODY_LOADING_COUNT, which the sharer and
			// comment-liker lists also use. Comment pages use TIMELINE_REPLY_LOADING_COUNT
			// instead.
			_req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

			yield return RsNetwork.Get.RequestValrinor<GetLoveReadersRes>(_req, OnRes_GetLoveReaders_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	static Network.eCommonResponse OnRes_GetLoveReaders_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult,GetLoveReadersRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// Counts are keyed by WindowTimelineSympathyList.mArticleId, not by the articeId sent, so
		// the list window's stored id decides which article's count changes.
		if (RsUIMode.WindowTimelineMain.IsShowWindow == true)
		{
			RsUIMode.WindowTimelineMain.UpdateLoveCount(RsUIMode.WindowTimelineSympathyList.mArticleId, data.loveCount);
		}

		if (RsUIMode.WindowTimelinePost.IsShowWindow == true)
		{
			RsUIMode.WindowTimelinePost.UpdateLoveCount(RsUIMode.WindowTimelineSympathyList.mArticleId, data.loveCount);
		}

		// The liker list is filled whether or not the main or post window is showing.
		RsUIMode.WindowTimelineSympathyList.SetLovePlayers(data.players, data.loveCount);

		return Network.eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Timeline : 공유자 리스트
	/// </summary>
	public static IEnumerator _Timeline_GetSharingReaders(int offset, string articeId)
    {
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetSharingReadersReq _req = new GetSharingReadersReq();
			_req.articeId = articeId;
			_req.offset = offset;
			_req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

			yield return RsNetwork.Get.RequestValrinor<GetSharingReadersRes>(_req, OnRes_GetSharingReaders_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	static Network.eCommonResponse OnRes_GetSharingReaders_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, GetSharingReadersRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// Sharers reuse the liker list's SetLovePlayers, with sharingCount in place of loveCount.
		// No main or post window count is touched.
		RsUIMode.WindowTimelineSympathyList.SetLovePlayers(data.players, data.sharingCount);

		return Network.eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Timeline : 댓글 쓰기
    /// </summary>
    public static IEnumerator _Timeline_WriteComment(WriteComment com)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			WriteCommentReq _req = new WriteCommentReq();
			_req.articleId = com.articleId;
			_req.content = com.content;
			_req.commenterNickname = com.commenterNickname;
			_req.commenterLevel = com.commenterLevel;
			// The tag list is always sent as null from this path. The other fields are copied one
			// by one from com.
			_req.tagePlayerIds = null;

			yield return RsNetwork.Get.RequestValrinor<WriteCommentRes>(_req, OnRes_WriteComment_Valrinor);
		}
		else
		{
			REQ_TIMELINE_COMMENT_WRITE _req = new REQ_TIMELINE_COMMENT_WRITE();
			// The non-Valrinor request sends the whole WriteComment object instead of copying its
			// fields.
			_req.Comment = com;

			yield return RsNetwork.Get.Request<RES_TIMELINE_COMMENT_WRITE>(_req, Res_Timeline_WriteComment_Client, 0);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	public static Network.eCommonResponse OnRes_WriteComment_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, WriteCommentRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// A null comment skips every window update but still returns PassThrough.
		if (data.comment != null)
		{
			if (data.comment.profileUrl == null)
			{
				// A comment without a profile url gets the local user's main profile url, since
				// this reply answers the local user's own write.
				data.comment.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
			}

			RsUIMode.WindowTimelinePost.InputClear();
			RsUIMode.WindowTimelinePost.SetWriteCommentNo(data.comment.commentNo);
			// The steps run in order: clear the input, record the new comment number, then request
			// comments again from offset 0.
			RsUIMode.WindowTimelinePost.Timeline_GetTimeLineComments(0);
		}

		return Network.eCommonResponse.PassThrough;
	}

	public static Network.eCommonResponse Res_Timeline_WriteComment_Client(Ref_CmdResult cmdResult, RES_TIMELINE_COMMENT_WRITE res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return Network.eCommonResponse.NextExecute;
        }

        return Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Timeline : 게시물 댓글 리스트
    /// </summary>
    public static IEnumerator _Timeline_GetTimeLineComments(string articleId, int offset)
    {
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		// Offset 0 clears RsTimelineMgr's comments before either request is sent. For example,
		// offset 0 starts from an empty store, while any later offset keeps what is already there.
		// Only the non-Valrinor handler refills RsTimelineMgr. The Valrinor handler adds comments
		// straight to the post window.
		if(offset == 0)
        {
            RsTimelineMgr.Get.CommentClear();
        }

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetCommentsReq _req = new GetCommentsReq();
			_req.articleId = articleId;
			_req.offset = offset;
			_req.limit = RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT;

			yield return RsNetwork.Get.RequestValrinor<GetCommentsRes>(_req, OnRes_GetComments_Valrinor);
		}
		else
		{
			REQ_TIMELINE_GET_COMMENTS _req = new REQ_TIMELINE_GET_COMMENTS();
			// Only the non-Valrinor comment request carries the reader id.
			_req.readerId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
			_req.articleId = articleId;
			_req.offset = offset;
			_req.limit = RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT;

			yield return RsNetwork.Get.Request<RES_TIMELINE_GET_COMMENTS>(_req, Res_Timeline_GetTimeLineComments_Client, 0);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	static Network.eCommonResponse OnRes_GetComments_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, GetCommentsRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// The page's comments are added first, then the article's comment count is refreshed from
		// data.commentCount.
		RsUIMode.WindowTimelinePost.AddComment(data.comments);
		RsUIMode.WindowTimelinePost.RefreshArticleCommentCount(data.commentCount);

		return Network.eCommonResponse.PassThrough;
	}

	public static Network.eCommonResponse Res_Timeline_GetTimeLineComments_Client(Ref_CmdResult cmdResult, RES_TIMELINE_GET_COMMENTS res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return Network.eCommonResponse.NextExecute;
        }

		// A null or empty page leaves both RsTimelineMgr and the post window untouched.
		if (res.Comments != null && res.Comments.Count > 0)
        {
            RsTimelineMgr.Get.SetByComment(res.Comments);
            RsUIMode.WindowTimelinePost.RsfreshList();
        }

        return Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Timeline : 댓글 좋아요
    /// </summary>
    public static IEnumerator _Timeline_LoveComment(Comment comment, bool loveOrNot)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			LoveCommentReq _req = new LoveCommentReq();
			_req.articleId = comment.articleId;
			// A comment is identified by its article id together with its commentNo.
			_req.commentNo = comment.commentNo;
			_req.loveOrNot = loveOrNot;

			yield return RsNetwork.Get.RequestValrinor<LoveCommentRes>(_req, OnRes_LoveComment_Valrinor);
		}

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	/// <summary>
	/// Success only returns PassThrough. No comment like count is updated here.
	/// </summary>
	public static Network.eCommonResponse OnRes_LoveComment_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, LoveCommentRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		return Network.eCommonResponse.PassThrough;
	}

    /// <summary>
    /// Timeline : 댓글 좋아요 유저 리스트
    /// </summary>
    public static IEnumerator _Timeline_GetLoveCommentReaders(int offset, string articeId, int commentNo)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetLoveCommentReadersReq _req = new GetLoveCommentReadersReq();
			_req.articeId = articeId;
			_req.offset = offset;
			// commentNo narrows the liker list to a single comment of the article.
			_req.commentNo = commentNo;
			_req.limit = RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;

			yield return RsNetwork.Get.RequestValrinor<GetLoveCommentReadersRes>(_req, OnRes_GetLoveCommentReaders_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	static Network.eCommonResponse OnRes_GetLoveCommentReaders_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, GetLoveCommentReadersRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// The post window's comment count is keyed by WindowTimelineSympathyList.mCommentNo, not
		// by the commentNo sent.
		if (RsUIMode.WindowTimelinePost.IsShowWindow == true)
		{
			string _articleId = RsUIMode.WindowTimelineSympathyList.mArticleId;
			int _commentNo = RsUIMode.WindowTimelineSympathyList.mCommentNo;

			RsUIMode.WindowTimelinePost.UpdateCommentLoveCount(_commentNo, data.loveCount);
		}

		// The liker list is filled whether or not the post window is showing.
		RsUIMode.WindowTimelineSympathyList.SetLovePlayers(data.players, data.loveCount);

		return Network.eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Timelin : 댓글 삭제
	/// </summary>
	public static IEnumerator _Timeline_DeleteComment(Comment delComment)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			DeleteCommentReq _req = new DeleteCommentReq();
			_req.articleId = delComment.articleId;
			_req.commentNo = delComment.commentNo;

			yield return RsNetwork.Get.RequestValrinor<DeleteCommentRes>(_req, OnRes_DeleteComment_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	static Network.eCommonResponse OnRes_DeleteComment_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, DeleteCommentRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// The comment number comes from the setting window, read before that window is closed on
		// the next line.
		RsUIMode.WindowTimelinePost.RemoveComment(RsUIMode.WindowTimelineSetting.GetCommentNo);
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);

		// Shows the same confirm message as article deletion.
		RsString.MsgBox(Ref_MessageBox.Timeline_Delete_Confirm);

		return Network.eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Timeline : 댓글 신고
	/// </summary>
	public static IEnumerator _Timeline_ReportComment(Comment ReportComment)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			ReportCommentReq _req = new ReportCommentReq();
			_req.articleId = ReportComment.articleId;
			_req.commentNo = ReportComment.commentNo;
			// The report type is fixed to "1" here. Unlike the article report, it cannot be passed
			// in.
			_req.reportType = "1";

			yield return RsNetwork.Get.RequestValrinor<ReportCommentRes>(_req, OnRes_ReportComment_Valrinor);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

	static Network.eCommonResponse OnRes_ReportComment_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ReportCommentRes data, EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return Network.eCommonResponse.NextExecute;
		}

		// A reported comment is removed from the post window exactly as a deleted one is. Only the
		// message differs.
		RsUIMode.WindowTimelinePost.RemoveComment(RsUIMode.WindowTimelineSetting.GetCommentNo);
		RsUIWindow.CloseWindow(RsUIMode.WindowTimelineSetting);

		RsString.MsgBox(Ref_MessageBox.Timeline_Hide_After_Report);

		return Network.eCommonResponse.PassThrough;
	}
}
