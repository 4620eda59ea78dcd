/*
 * Draws one guestbook entry as a list slot. The top part shows the main post and an optional
 * bottom part shows its reply comment. GuestBookSlotData parses the entry's JSON content and
 * comment, and each nested avatar JSON, once when the data is built. The layout then calls
 * OnSpawnedDrawItem, which hands that data to UpdataSlotInfo_Valrinor to fill labels, avatars,
 * colours and button visibility. Click handlers read the same data back through OwnerDrawData to
 * open the reply, setting or profile windows, and OnDespawnedDrawItem releases both avatars.
 */
using System;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex;
using GameContext = ZenteDex.GameContext;
using UnityEngine;

public class RsUILayoutGuestBookSlot : RsUILayoutDrawItem
{
	/// <summary>
	/// Holds one entry together with its parsed parts, so redrawing a recycled slot reuses them
	/// without parsing the JSON again.
	/// </summary>
	public class GuestBookSlotData : RsUILayoutItem.DrawData
	{
		public string newContent = string.Empty;
		public GuestBook mGuestBook;
		public bool isNotice;
		public GameContext.GuestBookJson cdMainContent;
		public GameContext.GuestBookJson cdComment;
		public GameFeed_Avatar mAvatar;
		public GameFeed_Avatar commentAvatar;
		/// <summary>
		/// Passed as ClippingRectFirst to both avatar handlers when the slot is drawn.
		/// </summary>
		public UIRect UIrect;

		public GuestBookSlotData()
		{
		}

		public GuestBookSlotData(GuestBook atc, UIRect rect, bool m_isNotice = false)
		{
			mGuestBook = atc;
			UIrect = rect;
			isNotice = m_isNotice;
			// This logs atc.content as it is, before the empty check below.
			RsDebug.Log(eRsDebug.ByTed, "GuestBookSlotData : {0}", new object[] { atc.content });

			if (!string.IsNullOrEmpty(atc.content))
			{
				try
				{
					// A parse failure is only logged, so cdMainContent or mAvatar can stay null
					// while the slot is still built; the drawing code then only releases its avatars.
					cdMainContent = RsNetFunction.ToObject<GameContext.GuestBookJson>(atc.content);
					// avatarJson is a JSON string nested inside the parsed content and is parsed
					// in a second step. When it is empty, mAvatar stays null and that null is what
					// GetSavedAvatar later receives.
					if(!string.IsNullOrEmpty(cdMainContent.avatarJson))
						mAvatar = RsNetFunction.ToObject<GameFeed_Avatar>(cdMainContent.avatarJson);
				}
				catch (Exception ex)
				{
					RsDebug.LogWarning(eRsDebug.ByTed, ex.ToString());
				}
			}

			// The comment is parsed in its own try block, so a malformed comment does not discard
			// main content that has already been parsed.
			if (!string.IsNullOrEmpty(atc.comment))
			{
				try
				{
                    cdComment = RsNetFunction.ToObject<GameContext.GuestBookJson>(atc.comment);
					if(!string.IsNullOrEmpty(cdComment.avatarJson))
						commentAvatar = RsNetFunction.ToObject<GameFeed_Avatar>(cdComment.avatarJson);
                }
				catch (Exception ex)
				{
					RsDebug.LogWarning(eRsDebug.ByTed, ex.ToString());
				}
			}
		}
	}

	public delegate void _OnDrawItemClick(RsUILayoutItem item);

	// Top
	public GameObject Widget_Text_Top;

	public GameObject Group_Avatar_Top;
	public RsObjectHandler Handler_Avatar_Top;
	public UILabel Label_UserName_Top;
	public UILabel Label_Level_Top;
	public UILabel Label_Contents_Top;
	public UILabel Label_Time_Top;

	public RsUIButton Btn_Reply_Top;

	public UISprite Icon_Secret_Top;
	public UISprite BG_Top;
	public UISprite BG_Tail_Top;

	public RsUIButton Btn_Setting_Top;

	// Bottom
	public GameObject Widget_Text_Bottom;

	public GameObject Group_Avatar_Bottom;
	public RsObjectHandler Handler_Avatar_Bottom;
	public UILabel Label_UserName_Bottom;
	public UILabel Label_Level_Bottom;
	public UILabel Label_Contents_Bottom;
	public UILabel Label_Time_Bottom;

	public UISprite Icon_Secret_Bottom;
	public UISprite BG_Bottom;
	public UISprite BG_Tail_Bottom;

	public RsUIButton Btn_Setting_Bottom;

	/// <summary>
	/// Looked up again on every active draw and kept so that HideComment can re-align without
	/// searching for it.
	/// </summary>
	private RsUIChildWidgetAlign align;

	/// <summary>
	/// Binds OnClick_Reply by method name through NGUI's EventDelegate. It runs at the end of every
	/// active draw, after the reply button's visibility has been decided.
	/// </summary>
	void AddDelegate_Replybutton()
	{
		EventDelegate ed = new EventDelegate(this, "OnClick_Reply");
		if (Btn_Reply_Top != null)
		{
			EventDelegate.Add(this.Btn_Reply_Top.onClick, ed);
		}
	}



	/// <summary>
	/// Returns UpdateRect even when the draw data is missing or is not a GuestBookSlotData, so the
	/// layout always recomputes this slot's rect.
	/// </summary>
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		if (owner.mDrawData != null)
		{
			GuestBookSlotData drawData = owner.mDrawData as GuestBookSlotData;
			if(drawData != null)
				UpdataSlotInfo_Valrinor(drawData);
			

			
		}

		return eRsLayoutSpawnResult.UpdateRect;
	}


	public void UpdataSlotInfo_Valrinor(GuestBookSlotData slotdData)
	{
		GuestBook stc = slotdData.mGuestBook;
		RsDebug.Log(eRsDebug.ByTed, "{0}", stc.ToJson().ToString());
		GameContext.GuestBookJson cdMainContent = slotdData.cdMainContent;
		GameContext.GuestBookJson cdComment = slotdData.cdComment;
		// Entries in any state other than ACTIVE, or without parsed content, only release their
		// avatars and leave the labels as they were.
		if((int)stc.state == (int)GuestBook.STATE.ACTIVE && cdMainContent != null)
		{
		#region MainContent
			// Main
			{
				Handler_Avatar_Top.ClippingRectFirst = slotdData.UIrect;
				// The "npc" prefix selects the NPC path. For example, a guestId of "npc.12" splits
				// into ["npc", "12"], so DisplayNpcID becomes 12. Such an id must therefore carry
				// an integer after its first dot.
				if (!stc.guestId.StartsWith("npc"))
				{
					// Player posts take the name from the parsed content, while NPC posts take it
					// from the entry's own nickname field.
					Label_UserName_Top.text = cdMainContent.nickName;
					Label_Level_Top.text = string.Format("{0}", stc.level);

					Handler_Avatar_Top.SetDisplayType(RsObjectHandler.eDisplay.CustomCharWithID);
					// Player avatars are built from the parsed avatar JSON. The NPC path only sets
					// an id and then calls SpawnObject itself.
					Handler_Avatar_Top.InitCustomObject(RsUtil.GetSavedAvatar(slotdData.mAvatar));

					Label_Contents_Top.text = string.Format("{0}", cdMainContent.content);
					Handler_Avatar_Top.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true);
					Label_Time_Top.text = RsUtil.GetTimelineWriteTime(stc.regTime);
					// The top setting button is shown for every player post and hidden for NPC
					// posts.
					Btn_Setting_Top.gameObject.SetActive(true);

					// PRIVATE entries show the lock icon and use the secret colour on both the
					// background and the tail sprite.
					if (stc.type == GuestBook.Type.PRIVATE)
					{
						Icon_Secret_Top.gameObject.SetActive(true);

                        BG_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                        BG_Tail_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                    }
					else
					{
						Icon_Secret_Top.gameObject.SetActive(false);

                        BG_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
                        BG_Tail_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
                    }
				}
				else
				{
					// NPC
					string[] splUserId = stc.guestId.Split('.');

					Label_UserName_Top.text = stc.nickname;
					Label_Level_Top.text = string.Format("{0}", stc.level);
					Handler_Avatar_Top.SetDisplayType(RsObjectHandler.eDisplay.Npc);
					Handler_Avatar_Top.DisplayNpcID = int.Parse(splUserId[1]);
					Label_Contents_Top.text = string.Format("{0}", cdMainContent.content);

					Label_Time_Top.text = RsUtil.GetTimelineWriteTime(stc.regTime);

					Handler_Avatar_Top.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true);
					Label_Time_Top.text = RsUtil.GetTimelineWriteTime(stc.regTime);
					Handler_Avatar_Top.SpawnObject();

					Btn_Setting_Top.gameObject.SetActive(false);
					Icon_Secret_Top.gameObject.SetActive(false);

					BG_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
					BG_Tail_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
				}
                #endregion
            }

            #region CommentContent
            // Bottom
            if (cdComment != null)
			{
				// An entry that already has a reply loses its top reply button.
				if (Btn_Reply_Top != null)
				{
					Btn_Reply_Top.gameObject.SetActive(false);
				}

				Widget_Text_Bottom.SetActive(true);
				Group_Avatar_Bottom.SetActive(true);

				// The reply author is identified by the userId inside the parsed comment JSON, not
				// by any GuestBook field.
				if (!cdComment.userId.StartsWith("npc"))
				{
					Handler_Avatar_Bottom.SetDisplayType(RsObjectHandler.eDisplay.CustomCharWithID);
					Handler_Avatar_Bottom.ClippingRectFirst = slotdData.UIrect;
					Handler_Avatar_Bottom.InitCustomObject(RsUtil.GetSavedAvatar(slotdData.commentAvatar));

					Handler_Avatar_Bottom.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true);

					Label_UserName_Bottom.text = cdComment.nickName;
					Label_Level_Bottom.text = string.Format("{0}", cdComment.level);
					Label_Contents_Bottom.text = string.Format("{0}", cdComment.content);
					Label_Time_Bottom.text = RsUtil.GetTimelineWriteTime(stc.commentTime);

					// The bottom setting button appears only when the current user is viewing
					// their own guestbook and the entry's hostId equals their user ID.
					if (RsUIMode.WindowGuestBookMain.IsMyGuestBook())
					{
						if (stc.hostId != RsGlobalUserMgr.Get.MyData.Profile.UserID)
						{
							Btn_Setting_Bottom.gameObject.SetActive(false);
						}
						else
						{
							Btn_Setting_Bottom.gameObject.SetActive(true);
						}
					}
					else
					{
						Btn_Setting_Bottom.gameObject.SetActive(false);
					}

					if (stc.type == GuestBook.Type.PRIVATE)
					{
						Icon_Secret_Bottom.gameObject.SetActive(true);

                        BG_Bottom.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                        BG_Tail_Bottom.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                    }
					else
					{
						Icon_Secret_Bottom.gameObject.SetActive(false);
					}
				}
				else
				{
					// NPC
					Handler_Avatar_Bottom.ClippingRectFirst = slotdData.UIrect;
					string[] splUserId = cdComment.userId.Split('.');

					Label_UserName_Bottom.text = cdComment.nickName;
					Label_Level_Bottom.text = string.Format("{0}", cdComment.level);
					Handler_Avatar_Bottom.SetDisplayType(RsObjectHandler.eDisplay.Npc);
					// This uses the same split as the top part: "npc.7" gives NPC 7.
					Handler_Avatar_Bottom.DisplayNpcID = int.Parse(splUserId[1]);
					Handler_Avatar_Bottom.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true);
					Label_Contents_Bottom.text = string.Format("{0}", cdComment.content);
					Label_Time_Bottom.text = RsUtil.GetTimelineWriteTime(stc.commentTime);
					Handler_Avatar_Bottom.SpawnObject();

					Btn_Setting_Bottom.gameObject.SetActive(false);
					Icon_Secret_Bottom.gameObject.SetActive(false);
				}


			}
			else
			{
				// With no reply, the bottom widgets are hidden and the bottom avatar is released.
				// The reply button is then offered only on the current user's own guestbook and
				// only for entries that are not NOTICE.
				Widget_Text_Bottom.SetActive(false);
				Group_Avatar_Bottom.SetActive(false);
				Handler_Avatar_Bottom.DespawnObject();
				if (RsUIMode.WindowGuestBookMain.IsMyGuestBook() && stc.type != GuestBook.Type.NOTICE)
				{
					if (Btn_Reply_Top != null)
					{
						Btn_Reply_Top.gameObject.SetActive(true);
					}
				}
				else
				{
					if (Btn_Reply_Top != null)
					{
						Btn_Reply_Top.gameObject.SetActive(false);
					}
				}
			}
			#endregion
			AddDelegate_Replybutton();
			// The re-align runs after the bottom widgets are toggled, so the alignment covers
			// whichever children are now active.
			align = this.gameObject.GetComponent<RsUIChildWidgetAlign>();
			if (align != null)
			{
				align.ReAlign();
			}
		}
		else
		{
            #region Not Active
            if (Handler_Avatar_Top != null)
				Handler_Avatar_Top.DespawnObject();
			if (Handler_Avatar_Bottom != null)
				Handler_Avatar_Bottom.DespawnObject();
            #endregion
        }
    }


	/// <summary>
	/// Performs the same hiding as the no-comment branch of the draw, but leaves the reply button
	/// as it is.
	/// </summary>
	public void HideComment()
	{
		Widget_Text_Bottom.SetActive(false);
		Group_Avatar_Bottom.SetActive(false);
		Handler_Avatar_Bottom.DespawnObject();
		// align is only set by UpdataSlotInfo_Valrinor, so before the first draw this skips the
		// re-align.
		if (align != null)
		{
			align.ReAlign();
		}
	}

	/// <summary>
	/// Releases both avatars when the slot leaves the layout. Unlike the not-active branch of the
	/// draw, this does not null-check the handlers.
	/// </summary>
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
		Handler_Avatar_Top.DespawnObject();
		Handler_Avatar_Bottom.DespawnObject();
	}

	public void OnDrawItemClick()
	{
		// The sub state is matched by comparing its name string with the enum's ToString. If the
		// reply panel is showing, clicking the slot returns the window to Window_Show.
		if(RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString())
			RsUIMode.WindowGuestBookMain.SetSubState(eRsUISubState.Window_Show);
		
		if (this.OwnerDrawData != null)
		{
			GuestBookSlotData data = this.OwnerDrawData as GuestBookSlotData;
			if (data != null)
			{
				
			}
		}
	}

	/// <summary>
	/// Both the main window and the write window receive the same guestBookId before the user write
	/// window opens, so the new text is posted as a reply to this entry.
	/// </summary>
	public void OnClick_Reply()
	{
		GuestBookSlotData slotdData = this.OwnerDrawData as GuestBookSlotData;
		RsDebug.Log(eRsDebug.ByTed, "OnClick_Reply : GB_Id = {0}", new object[] { slotdData.mGuestBook.guestBookId });
		RsUIMode.WindowGuestBookMain.SetCommentTargetId(slotdData.mGuestBook.guestBookId);
		RsUIMode.WindowGuestBookWrite.InitComment(slotdData.mGuestBook.guestBookId);
		
		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Guestbook_user_write);
		
		
	}

	public void OnClick_Setting()
	{
		// Admin mode is inferred from whether the Guestbook_Activity window is currently showing.
		bool mIsAdmin = RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Guestbook_Activity);
		GuestBookSlotData slotdData = this.OwnerDrawData as GuestBookSlotData;

		bool mIsMine = false;
		bool mIsBlock = false;

		// Cases: an admin gets mine and not block. On their own guestbook, the user gets mine, and
		// block only for other users' posts. On someone else's guestbook, mine and block are
		// opposites, decided by whether the current user wrote the post.
		if (mIsAdmin)
		{
			mIsMine = true;
			mIsBlock = false;
		}
		else if (RsUIMode.WindowGuestBookMain.IsMyGuestBook())
		{
			mIsMine = true;
			if (slotdData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
			{
				mIsBlock = false;
			}
			else
			{
				mIsBlock = true;
			}
		}
		else
		{
			if (slotdData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				mIsMine = true;
			else
				mIsMine = false;

			if (slotdData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				mIsBlock = false;
			else
				mIsBlock = true;
		}

		GuestBookSettingType settingType = GuestBookSettingType.Normal;
		// A non-empty raw comment string selects the with-comment setting menu. This holds even
		// when that comment failed to parse.
		if (slotdData.mGuestBook.comment != null && slotdData.mGuestBook.comment.Length > 0)
		{
			settingType = GuestBookSettingType.Normal_With_Comment;
		}


		RsUIMode.WindowGuestBookSetting.Init(slotdData.mGuestBook, settingType, mIsBlock, mIsMine, mIsAdmin);
		
	}

	public void OnClick_Setting_Comment()
	{
		bool mIsAdmin = RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Guestbook_Activity);
		GuestBookSlotData slotdData = this.OwnerDrawData as GuestBookSlotData;

		bool mIsMine = false;
		bool mIsBlock = false;

		// mIsBlock stays false in every case. mIsMine is true only for a non-admin viewing their
		// own guestbook.
		if (mIsAdmin)
		{
			mIsMine = false;
		}
		else if (RsUIMode.WindowGuestBookMain.IsMyGuestBook())
		{
			mIsMine = true;
		}
		else
		{
			mIsMine = false;
		}


		RsUIMode.WindowGuestBookSetting.Init(slotdData.mGuestBook, GuestBookSettingType.Comment, mIsBlock, mIsMine, mIsAdmin);
		
	}

	public void ShowProfile()
	{
		if (this.OwnerDrawData != null)
		{
			GuestBookSlotData data = this.OwnerDrawData as GuestBookSlotData;
			// Uses the userId from the parsed main content. The user's own profile opens locally;
			// any other profile is requested by id together with the nickname.
			if(data.cdMainContent.userId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
			{
				RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
			}
			else
				RsTask.Get.Request(RsRequest._GetUserProfile(data.cdMainContent.userId, data.cdMainContent.nickName), 100, 0);
		}
	}

	public void ShowCommentProfile()
	{
		if (this.OwnerDrawData != null)
		{
			GuestBookSlotData data = this.OwnerDrawData as GuestBookSlotData;
			// Does the same for the reply author, reading the userId from the parsed comment.
			if(data.cdComment.userId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
			{
				RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
			}
			else
				RsTask.Get.Request(RsRequest._GetUserProfile(data.cdComment.userId, data.cdComment.nickName), 100, 0);
		}
	}
}
