/*
 * Shows a guest book notice entry with the writer's name, level, text, relative post time and an
 * avatar, plus a settings button and a profile action. The data constructor parses the post's JSON
 * content and then the avatar JSON nested inside it, and spawning reads those parsed results. NPC
 * writers get an NPC avatar whose id comes from the guest id, while users get a custom character
 * built from the saved avatar. The avatar object is cleared again when the slot is despawned.
 */
using ZenteDex.GameContext;
using ZenteDex.Network;
using UnityEngine;

public class RsUILayoutGuestBookNoticeSlot : RsUILayoutDrawItem
{
	public GameObject Widget_Text_Top;
	public GameObject Group_Avatar_Top;
	public RsObjectHandler Handler_Avatar_Top;

	public UILabel Label_UserName_Top;
	public UILabel Label_Level_Top;
	public UILabel Label_Contents_Top;
	public UILabel Label_Time_Top;

	public RsUIButton Btn_Setting_Top;
	public class GuestBookNoticeData : RsUILayoutItem.DrawData
	{
		public GuestBook mGuestBook;
		/// <summary>
		/// Parsed from the post's content string; it stays null when the content is empty or fails
		/// to parse.
		/// </summary>
		public GuestBookJson cdMainContent;
		/// <summary>
		/// Parsed from avatarJson, a JSON string nested inside the parsed content.
		/// </summary>
		public GameFeed_Avatar mAvatar;
		public bool isNotice;
		/// <summary>
		/// Rect that later clips the avatar handler's display.
		/// </summary>
		public UIRect UIrect;

		public GuestBookNoticeData()
		{
		}

		/// <summary>
		/// atc must not be null. If the content JSON fails to parse, the warning is logged and
		/// cdMainContent and mAvatar stay null, and the slot display skips filling the slot.
		/// </summary>
		public GuestBookNoticeData(GuestBook atc, UIRect rect, bool m_isNotice = false)
		{
			this.mGuestBook = atc;
			this.UIrect = rect;
			this.isNotice = m_isNotice;
			// With empty content no parsing happens, so both parsed fields stay null.
			if (!string.IsNullOrEmpty(atc.content))
			{
				try
				{
					cdMainContent = RsNetFunction.ToObject<GuestBookJson>(atc.content);
					if(!string.IsNullOrEmpty(cdMainContent.avatarJson))
					{
						mAvatar = RsNetFunction.ToObject<GameFeed_Avatar>(cdMainContent.avatarJson);
					}
				}
				catch (System.Exception e)
				{
					RsDebug.LogWarning(eRsDebug.ByTed, e.ToString());
				}
			}
		}

	}
	public delegate void _OnDrawItemClick(RsUILayoutItem item);
	private RsUIChildWidgetAlign align;

	void init()
	{
		Widget_Text_Top.SetActive(false);
		Group_Avatar_Top.SetActive(false);

		Handler_Avatar_Top.DespawnObject(false);
	}
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null)
		{
			GuestBookNoticeData slotData = owner.mDrawData as GuestBookNoticeData;
			if (slotData != null)
			{
				UpdataSlotInfo_Valrinor(slotData);
			}
		}

		// Returns UpdateRect, where the friend slots return None.
		return eRsLayoutSpawnResult.UpdateRect;
	}

	public void UpdataSlotInfo_Valrinor(GuestBookNoticeData slotdData)
	{
		GuestBook GB = slotdData.mGuestBook;
		GuestBookJson cdContent = slotdData.cdMainContent;

		// Only GUEST_NORMAL posts with parsed content fill the slot; others keep the slot's previous contents.
		if(GB.state == eGUESTBOOK_STATE.GUEST_NORMAL && cdContent != null)
		{
			Widget_Text_Top.SetActive(true);
			Handler_Avatar_Top.ClippingRectFirst = slotdData.UIrect;

			// NPC guest ids carry a number after a dot; for example, "npc.12" splits into "npc"
			// and "12", and 12 becomes DisplayNpcID.
			if(GB.guestId.StartsWith("npc"))
			{
				string[] _idnum = GB.guestId.Split('.');
				string idNum = _idnum[1];

				// NPC posts take their name and level from the guest book record, while user posts
				// take them from the parsed content.
				Label_UserName_Top.text = GB.nickname;
				Label_Level_Top.text = string.Format("{0}", GB.level);

				Handler_Avatar_Top.SetDisplayType(RsObjectHandler.eDisplay.Npc);
				Handler_Avatar_Top.DisplayNpcID = int.Parse(idNum);
				Label_Contents_Top.text = string.Format("{0}", cdContent.content);
				Label_Time_Top.text = RsUtil.GetTimelineWriteTime(GB.regTime);
				Handler_Avatar_Top.SettingStartAnimInfo(ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal);
				// Only the NPC branch calls SpawnObject within this method.
				Handler_Avatar_Top.SpawnObject();
				// The settings button is hidden for NPC posts and shown for user posts.
				Btn_Setting_Top.gameObject.SetActive(false);
			}
			else
			{
				Label_UserName_Top.text = cdContent.nickName;
				Label_Level_Top.text = string.Format("{0}", cdContent.level);
				Handler_Avatar_Top.SetDisplayType(RsObjectHandler.eDisplay.CustomCharWithID);
				Handler_Avatar_Top.InitCustomObject(GetSavedAvatar(slotdData.mAvatar));
				Label_Contents_Top.text = string.Format("{0}", cdContent.content);
				Label_Time_Top.text = RsUtil.GetTimelineWriteTime(GB.regTime);
				Handler_Avatar_Top.SettingStartAnimInfo(ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal);
				Btn_Setting_Top.gameObject.SetActive(true);
			}

			// Child widgets are realigned after the texts change, but only when the alignment
			// component is present.
			align = base.gameObject.GetComponent<RsUIChildWidgetAlign>();
			if (align != null)
			{
				align.ReAlign();
			}
		}
	}

	/// <summary>
	/// Builds a new character from the stored avatar record for the custom-character display.
	/// </summary>
	private CDChar GetSavedAvatar(GameFeed_Avatar GFAvt)
	{
		CDChar result = new CDChar();
		result.SetByDB(GFAvt);

		return result;
	}

	public void OnClick_Setting()
	{
		GuestBookNoticeData slotData = OwnerDrawData as GuestBookNoticeData;
		// True when viewing your own guest book, or when the post was written by the current user.
		bool bMyGuestBook = false;

		if(RsUIMode.WindowGuestBookMain.IsMyGuestBook())
			bMyGuestBook = true;

		else
		{
			if(slotData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				bMyGuestBook = true;
			else
				bMyGuestBook = false;
		}

		// True only when someone other than the current user wrote the post; for example, your own
		// post on another player's book gives bMyGuestBook true and bNotice false.
		bool bNotice = false;
		if(slotData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
			bNotice = false;
		else
			bNotice = true;

		RsUIMode.WindowGuestBookSetting.Init(slotData.mGuestBook, GuestBookSettingType.Notice, bNotice, bMyGuestBook);
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
		// Removes the avatar spawned for this entry so it does not stay with the returned slot.
		Handler_Avatar_Top.DespawnObject(false);
	}

	public void OnDrawItemClick()
	{
		// Clicking the entry while the reply sub-state is showing returns the window to
		// Window_Show; in any other state the click does nothing.
		if (RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString())
			RsUIMode.WindowGuestBookMain.SetSubState(eRsUISubState.Window_Show);
	}

	public void ShowProfile()
	{
		if (OwnerDrawData != null)
		{
			GuestBookNoticeData slotData = OwnerDrawData as GuestBookNoticeData;
			// Matches on the user id from the parsed content; your own id opens the local profile
			// window without a server request.
			if (slotData.cdMainContent.userId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
			{
				RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
			}
			else
			{
				RsTask.Get.Request(
					RsRequest._GetUserProfile(slotData.cdMainContent.userId, slotData.cdMainContent.nickName),
					100, 0
					);
			}
		}
	}

}
