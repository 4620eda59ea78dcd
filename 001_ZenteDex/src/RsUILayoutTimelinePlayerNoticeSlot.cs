/*
 * Shows one player notice as a row: a like, comment, reply or new follower, with time, level,
 * localized message, photo and a background that marks NEW notices. Spawning fills the row through
 * NoticeUpdate. A click marks the notice read on the server and locally, then routes by group:
 * timeline notices record their content id, and guest-book notices either load a guest book or
 * lead to the follower. A separate click on the profile opens the local or another player's
 * profile.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RsUILayoutTimelinePlayerNoticeSlot : RsUILayoutDrawItem
{
	public UILabel laTime;
	public UILabel laLevel;
	public UILabel laMessage;
	public UISprite Bg;
	public Color NewBgColor;
	public Color DefaultBgColor;
	public RsUIUrlImageLoader photo;

	/// <summary>
	/// Wraps one notice; spawn skips rows whose Notice is null.
	/// </summary>
	public class SlotData : RsUILayoutItem.DrawData
	{
		private ZenteDex.Network.PlayerNotice mNotice;

		public SlotData()
		{
		}

		public SlotData(ZenteDex.Network.PlayerNotice playernotice)
		{
			mNotice = playernotice;
		}

		public ZenteDex.Network.PlayerNotice Notice
		{
			get { return mNotice; }
		}
	}

	/// <summary>
	/// Only state NEW gets NewBgColor, so redrawing after setting READ brings back the default
	/// color.
	/// </summary>
	private void NoticeUpdate(ZenteDex.Network.PlayerNotice notice)
	{
		laTime.text = RsUtil.GetTimelineWriteTime(notice.modTime);
		laLevel.text = notice.noticePlayerLevel.ToString();
		laMessage.text = GetNoticeMessage(notice);
		Bg.color = (notice.noticeState == PlayerNotice.NoticeState.NEW) ? NewBgColor : DefaultBgColor;
		RsUtil.SetProfileImage(notice.noticeProfileUrl, photo, null, true, true, null, true);
	}

	/// <summary>
	/// Picks a localized format by group, then by type, and fills in the nickname. In the timeline
	/// group a positive combinedCount selects the combined variant, which also gets the count:
	/// LOVE_ARTICLE with combinedCount 2 formats Alarm_Timeline_Agree_Combined with the nickname
	/// and 2. Unlisted types and other groups return an empty string.
	/// </summary>
	private string GetNoticeMessage(ZenteDex.Network.PlayerNotice notice)
	{
		if (notice.noticeGroup == ZenteDex.Network.PlayerNotice.NoticeGroup.TIMELINE)
		{
			switch (notice.noticeType)
			{
				case ZenteDex.Network.PlayerNotice.NoticeType.LOVE_ARTICLE:
					if(notice.combinedCount > 0)
						return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Agree_Combined), notice.noticePlayerNickname, notice.combinedCount);
					else
						return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Agree), notice.noticePlayerNickname);
				case ZenteDex.Network.PlayerNotice.NoticeType.LOVE_COMMENT:
					if (notice.combinedCount > 0)
						return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_Agree_Combined), notice.noticePlayerNickname, notice.combinedCount);
					else
						return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_Agree), notice.noticePlayerNickname);
				case ZenteDex.Network.PlayerNotice.NoticeType.COMMENT:
					if (notice.combinedCount > 0)
						return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_To_Writer_Combined), notice.noticePlayerNickname, notice.combinedCount);
					else
						return string.Format(RsString.Get(Ref_GameString.Alarm_Timeline_Reply_To_Writer), notice.noticePlayerNickname);
				// COMMENT_REPLY and ADD_FOLLOWER in the timeline group reuse the guest-book
				// strings.
				case ZenteDex.Network.PlayerNotice.NoticeType.COMMENT_REPLY:
					return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Reply), notice.noticePlayerNickname);
				case ZenteDex.Network.PlayerNotice.NoticeType.ADD_FOLLOWER:
					return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Add_Follower), notice.noticePlayerNickname);
				default :
					return string.Empty;
			}
		}
		else if (notice.noticeGroup == ZenteDex.Network.PlayerNotice.NoticeGroup.GUEST_BOOK)
		{
			switch (notice.noticeType)
			{
				// Guest-book notices have no combined form, and COMMENT shares the reply message.
				case ZenteDex.Network.PlayerNotice.NoticeType.COMMENT:
				case ZenteDex.Network.PlayerNotice.NoticeType.COMMENT_REPLY:
					return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Reply), notice.noticePlayerNickname);
				case ZenteDex.Network.PlayerNotice.NoticeType.ADD_FOLLOWER:
					return string.Format(RsString.Get(Ref_GameString.Alarm_Guestbook_Add_Follower), notice.noticePlayerNickname);
			}
			
		}

		return string.Empty;
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		if (owner.mDrawData != null)
		{
			SlotData Data = owner.mDrawData as SlotData;
			if (Data != null && Data.Notice!=null)
			{
				NoticeUpdate(Data.Notice);
			}
		}

		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	/// <summary>
	/// Unlike spawn, this reads Notice without a null check, so it expects the slot data to carry a
	/// notice.
	/// </summary>
	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
            SlotData Data = OwnerDrawData as SlotData;
            if (Data != null)
			{
				if (Data.Notice.noticeGroup == ZenteDex.Network.PlayerNotice.NoticeGroup.TIMELINE)
				{
					// The content id goes into the shared CDTimeline state; this branch opens no
					// window itself.
					CDTimeline.Get.SelectNoticeContentId = Data.Notice.contentId;

					RsTask.Get.Request(RsRequest._Timeline_ReadPlayerNotice(Data.Notice.noticeSeq), 100, 0);

					// The state changes locally without waiting for the read reply, and the redraw
					// drops the new color.
					Data.Notice.noticeState = PlayerNotice.NoticeState.READ;
					NoticeUpdate(Data.Notice);
				}
				else if (Data.Notice.noticeGroup == PlayerNotice.NoticeGroup.GUEST_BOOK)
				{
					// Here no NoticeUpdate follows; the background reset at the end of the method
					// is the only visual change.
					Data.Notice.noticeState = PlayerNotice.NoticeState.READ;

					RsTask.Get.Request(RsRequest._Guestbook_ReadPlayerNotice(Data.Notice.noticeSeq), 100, 0);

					if (Data.Notice.noticeType == PlayerNotice.NoticeType.COMMENT_REPLY ||
						Data.Notice.noticeType == PlayerNotice.NoticeType.COMMENT)
					{
						// The title uses the sender's nickname, and then the guest book for
						// contentId is requested.
						CDGuestBook.Get.ActivityTitle = string.Format(RsString.Get(Ref_UIString.Title_Guestbook_Other), Data.Notice.noticePlayerNickname);

						RsTask.Get.Request(RsRequest.GetGuestBookInfo(Data.Notice.contentId), 100, 0);
					}
					else if (Data.Notice.noticeType == PlayerNotice.NoticeType.ADD_FOLLOWER)
					{
						// For a new follower the activity window closes first. If the guest book
						// main window already shows that player's book, the write window opens for
						// them. Otherwise guest-book mode ends and, on Valrinor only, a home visit
						// is requested.
						RsUIWindow.CloseWindow(RsUIMode.WindowGuestBookActivity);

						if(RsUIMode.WindowGuestBookMain.hostId == Data.Notice.noticePlayerId)
						{
							RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Guestbook_friend_write);
							RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(Data.Notice.noticePlayerId, string.Empty);
						}
						else
						{
							RsUIMode.End(eRsUIMode.Guestbook);
							if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
							{
								// The visit flag is true once all tutorials are done or the
								// friend-home tutorial base is complete.
								if (RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial || RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(RsTutorialManager.GET.BaseId_Friend_home_main))
								{
									RsTask.Get.Request(RsRequest._User_Visit(Data.Notice.noticePlayerId, true), 100, 0);
								}
								else
								{
									RsTask.Get.Request(RsRequest._User_Visit(Data.Notice.noticePlayerId, false), 100, 0);
								}
							}
						}
					}
				}


				// This runs for every notice with data, including groups the branches above skip,
				// whose state then stays unchanged.
				Bg.color = DefaultBgColor;
			}
		}
	}

	/// <summary>
	/// Polls each frame until ObjectManager reports a friend home, then points the guest book and
	/// its write window at the notice sender.
	/// </summary>
	private IEnumerator CheckVisitComplete(SlotData Data)
	{
		bool loop = true;
		while(loop)
		{
			if (ObjectManager.instance.isFriendHome)
			{
				loop = false;
			}
			yield return new WaitForEndOfFrame();
		}

		RsUIMode.WindowGuestBookMain.ChangeGuestBook(Data.Notice.noticePlayerId);
		RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(Data.Notice.noticePlayerId, Data.Notice.noticePlayerNickname);
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Matches the sender id against the local UserID to choose between the own profile window and
	/// a server profile request.
	/// </summary>
	public void OnClickProfile()
	{
		if (OwnerDrawData != null)
		{
            SlotData Data = OwnerDrawData as SlotData;
            if (Data != null)
			{
				if (Data.Notice.noticePlayerId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
				}
				else
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(Data.Notice.noticePlayerId, Data.Notice.noticePlayerNickname), 100, 0);
				}
			}
		}
	}
}
