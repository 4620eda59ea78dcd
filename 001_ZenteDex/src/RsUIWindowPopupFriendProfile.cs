/*
 * Drives a friend-profile popup that can be filled from either of two friend records, an
 * RsFriendInfo or a ValrinorFriendInfo, each kept in its own field; the id, nickname and friend
 * lookups prefer the RsFriendInfo field when both are set. Showing copies the record into the
 * CDPopupFriendProfile context, loads up to three profile images into two loader sets, dresses the
 * character and star-tree sprite, then opens the window. Button handlers send _Edit_Friend
 * requests, some only after a confirmation box, and UpdateByEditFriend applies the resulting edit
 * flags back to the context. The visitor list is fetched in pages of 50 through
 * _GetFriendRoomVisitHistory, with Offset and IsRequest holding the paging state until the window
 * hides.
 */
using System;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLinkAttribute(typeof(CDPopupFriendProfile))]
public class RsUIWindowPopupFriendProfile : RsUIWindow
{
	/// <summary>
	/// Optional in the scene: the show paths and the block update skip all character setup when
	/// this is null.
	/// </summary>
	public RsObjectHandler m_CharacterObjectHandler;

	public RsObjectHandler m_TreeObjectHandler;

	public UISprite m_TreeSprite;

	/// <summary>
	/// Each image slot (1 to 3) feeds the same URL into a main loader and into the matching
	/// m_UrlLoader, so both sets always show the same pictures.
	/// </summary>
	public RsUIUrlImageLoader m_MainUrlLoader;

	public RsUIUrlImageLoader m_MainUrlLoader2;

	public RsUIUrlImageLoader m_MainUrlLoader3;

	public RsUIUrlImageLoader m_UrlLoader;

	public RsUIUrlImageLoader m_UrlLoader2;

	public RsUIUrlImageLoader m_UrlLoader3;

	/// <summary>
	/// Set by ShowFriendProfileWindow and checked before m_ValrinorFriendInfo in every lookup;
	/// neither record field is cleared when the window hides.
	/// </summary>
	private RsFriendInfo m_CurrentFriendInfo;

	private ValrinorFriendInfo m_ValrinorFriendInfo;

	public RsUILayoutScrollView VisitFriendLayout;

	/// <summary>
	/// Number of visit-history entries already received, sent as the start index of the next page
	/// request; after one full page of 50 it becomes 50.
	/// </summary>
	private int Offset;

	/// <summary>
	/// True only while the last page came back full, which lets creation of the paging slot ask for
	/// the next page.
	/// </summary>
	private bool IsRequest;

	/// <summary>
	/// Single horizontal group built with the first page; every visitor and paging slot is attached
	/// under it.
	/// </summary>
	private RsUILayoutGroup VerticalGroup;

	/// <summary>
	/// Index 1 to 3 of the picture open in the preview; stays 0 until a picture button succeeds.
	/// </summary>
	private int CurrentShowUrl;

	/// <summary>
	/// Items attached to the visitor scroll view; an empty list is what lets
	/// OnButton_ShowVisitorList request the first page.
	/// </summary>
	private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();

	/// <summary>
	/// Slot data for the current page only, rebuilt on each SetVisitFriendLayoutView call.
	/// </summary>
	private List<RsUILayoutItem.DrawData> VisitorItemDatas = new List<RsUILayoutItem.DrawData>();

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		// Closes the window held in RsUIMode.WindowProfile whenever it is showing, just before
		// this popup shows.
		if (RsUIMode.WindowProfile.IsShowWindow)
		{
			RsUIWindow.CloseWindow(RsUIMode.WindowProfile);
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	/// <summary>
	/// The context is filled before SetContext binds it, and EventExecuteUpdateInfo runs after
	/// IsFriendHome is final so bound UI sees the finished state.
	/// </summary>
	public void ShowValrinorFriendProfileWindow(ValrinorFriendInfo friendInfo, int todayVisitCount, List<UserDressroomItem> equipedDressroomItems)
	{
		m_ValrinorFriendInfo = friendInfo;
		CDPopupFriendProfile.Get.SetValrinorFriendProfile(friendInfo, todayVisitCount);
		SetProfileImage(friendInfo);
		SetContext(CDPopupFriendProfile.Get);
		if (m_CharacterObjectHandler != null)
		{
			RsUtil.SetFriendChar(m_CharacterObjectHandler, friendInfo.profile, equipedDressroomItems);
			// Starts the character on the "hi01" animation; a block later swaps it for "sad01".
			m_CharacterObjectHandler.SettingStartAnimInfo("hi01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
		}
		if (m_TreeObjectHandler != null && m_TreeSprite != null)
		{
			if (friendInfo.profile == null)
			{
				RsDebug.LogError("RsUIWindowPopupFriendProfile.ShowValrinorFriendProfileWindow() ValrinorFriendInfo.profile is Null!");
			}
			// The item lookup result is passed on to SetTk2dSprite even when it is null; the null
			// case is only logged.
			DBC_ItemData data = DBC_ItemData.GetData(friendInfo.profile.starTree);
			if (data == null)
			{
				RsDebug.LogError(string.Format("RsUIWindowPopupFriendProfile.ShowFriendProfileWindow() DBC_ItemData.GetData({0}) is Null!", friendInfo.profile.starTree));
			}
			bool ret;
			RsUtil.SetTk2dSprite(m_TreeObjectHandler, data, m_TreeSprite, out ret);
		}
		// Reset first so a value from an earlier show cannot stay set; it becomes true only when
		// the player is in a friend's home and the shown player id equals that friend's user id.
		CDPopupFriendProfile.Get.IsFriendHome = false;
		if (ObjectManager.instance.isFriendHome && RsGlobalUserMgr.Get.FriendData != null && friendInfo.profile.playerId == RsGlobalUserMgr.Get.FriendData.Friend_UserId)
		{
			CDPopupFriendProfile.Get.IsFriendHome = true;
		}
		EventExecuteUpdateInfo();
		ShowWindow();
	}

	/// <summary>
	/// Unlike the Valrinor path, IsFriendHome is copied straight from ObjectManager with no
	/// player-id match, and EventExecuteUpdateInfo is not called.
	/// </summary>
	public void ShowFriendProfileWindow(RsFriendInfo friendInfo)
	{
		m_CurrentFriendInfo = friendInfo;
		CDPopupFriendProfile.Get.SetFriendProfile(friendInfo);
		SetProfileImage(friendInfo);
		SetContext(CDPopupFriendProfile.Get);
		if (m_CharacterObjectHandler != null)
		{
			RsUtil.SetFriendChar(m_CharacterObjectHandler, friendInfo.FriendChar);
			m_CharacterObjectHandler.SettingStartAnimInfo("hi01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
		}
		if (m_TreeObjectHandler != null && m_TreeSprite != null)
		{
			DBC_ItemData data = DBC_ItemData.GetData(friendInfo.StarTree);
			if (data == null)
			{
				RsDebug.LogError(string.Format("RsUIWindowPopupFriendProfile.ShowFriendProfileWindow() DBC_ItemData.GetData({0}) is Null!", friendInfo.StarTree));
			}
			bool ret;
			RsUtil.SetTk2dSprite(m_TreeObjectHandler, data, m_TreeSprite, out ret);
		}
		CDPopupFriendProfile.Get.IsFriendHome = ObjectManager.instance.isFriendHome;
		ShowWindow();
	}

	/// <summary>
	/// Sets all six loaders, even for empty URLs.
	/// </summary>
	private void SetProfileImage(RsFriendInfo friendInfo)
	{
		RsUtil.SetProfileImage(friendInfo.ProfileURL, m_MainUrlLoader, null, true, true, null, true);
		RsUtil.SetProfileImage(friendInfo.Profile2URL, m_MainUrlLoader2, null, true, true, null, true);
		RsUtil.SetProfileImage(friendInfo.Profile3URL, m_MainUrlLoader3, null, true, true, null, true);
		RsUtil.SetProfileImage(friendInfo.ProfileURL, m_UrlLoader, null, true, true, null, true);
		RsUtil.SetProfileImage(friendInfo.Profile2URL, m_UrlLoader2, null, true, true, null, true);
		RsUtil.SetProfileImage(friendInfo.Profile3URL, m_UrlLoader3, null, true, true, null, true);
	}

	/// <summary>
	/// Skips empty URLs, so the loader pair for a missing picture is left untouched.
	/// </summary>
	private void SetProfileImage(ValrinorFriendInfo friendInfo)
	{
		if (!string.IsNullOrEmpty(friendInfo.profile.profile1Url))
		{
			RsUtil.SetProfileImage(friendInfo.profile.profile1Url, m_MainUrlLoader, null, true, true, null, true);
			RsUtil.SetProfileImage(friendInfo.profile.profile1Url, m_UrlLoader, null, true, true, null, true);
		}
		if (!string.IsNullOrEmpty(friendInfo.profile.profile2Url))
		{
			RsUtil.SetProfileImage(friendInfo.profile.profile2Url, m_MainUrlLoader2, null, true, true, null, true);
			RsUtil.SetProfileImage(friendInfo.profile.profile2Url, m_UrlLoader2, null, true, true, null, true);
		}
		if (!string.IsNullOrEmpty(friendInfo.profile.profile3Url))
		{
			RsUtil.SetProfileImage(friendInfo.profile.profile3Url, m_MainUrlLoader3, null, true, true, null, true);
			RsUtil.SetProfileImage(friendInfo.profile.profile3Url, m_UrlLoader3, null, true, true, null, true);
		}
	}

	/// <summary>
	/// Puts the room top window into its friend-visit state before sending the visit request for
	/// the shown player.
	/// </summary>
	public void OnButton_VisitFriend()
	{
		RsUIMode.WindowFriendRoomTop.StateFriendVisit();
		RsTask.Get.Request(RsRequest._User_Visit(GetPlayerId(), false));
	}

	/// <summary>
	/// Acts only for friends; the favorite direction follows the context's IsFavorite, and the
	/// context itself changes later in UpdateByEditFriend, not here.
	/// </summary>
	public void OnButton_FavoriteFriend()
	{
		if (m_CurrentFriendInfo == null && m_ValrinorFriendInfo == null)
		{
			RsDebug.LogError("RsUIWindowPopupFriendProfile FriendInfo is Null!");
		}
		else if (!IsFriend())
		{
		}
		else if (CDPopupFriendProfile.Get.IsFavorite)
		{
			RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite, GetPlayerNickName()));
		}
		else
		{
			RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite, GetPlayerNickName()));
		}
	}

	/// <summary>
	/// Removing a friend asks for confirmation first; adding a blocked player asks to unblock and
	/// add in one request, and the block list checked depends on whether the network kind is
	/// Valrinor.
	/// </summary>
	public void OnButton_Friend()
	{
		if (m_CurrentFriendInfo == null && m_ValrinorFriendInfo == null)
		{
			RsDebug.LogError("RsUIWindowPopupFriendProfile FriendInfo is Null!");
		}
		else if (CDPopupFriendProfile.Get.IsFriend)
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Unfollow_Ask, Res_RemoveFriend, GetPlayerNickName());
		}
		else if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			if (CDFriend.Get.IsBlockValrinorFriend(GetPlayerId()))
			{
				RsString.MsgBox(Ref_MessageBox.Friend_Unblock_And_Add_Ask, Res_AddFriend, GetPlayerNickName());
			}
			else
			{
				RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, GetPlayerNickName()));
			}
		}
		else if (CDFriend.Get.IsBlockFriend(GetPlayerId()))
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Unblock_And_Add_Ask, Res_AddFriend, GetPlayerNickName());
		}
		else
		{
			RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, GetPlayerNickName()));
		}
	}

	private void Res_AddFriend(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch (result)
		{
		case Type_MessageBoxResult.PositiveYes:
			// Sends both flags together, so UpdateByEditFriend sets IsFriend true and IsBlock
			// false from a single result.
			RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend | REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock, GetPlayerNickName()));
			break;
		}
	}

	private void Res_RemoveFriend(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch (result)
		{
		case Type_MessageBoxResult.PositiveYes:
			RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend, GetPlayerNickName()));
			break;
		}
	}

	/// <summary>
	/// Unblocking is sent at once; blocking needs free room below USER_BLOCK_MAX, and otherwise a
	/// message shows that limit.
	/// </summary>
	public void OnButton_Block()
	{
		if (m_CurrentFriendInfo == null && m_ValrinorFriendInfo == null)
		{
			RsDebug.LogError("RsUIWindowPopupFriendProfile FriendInfo is Null!");
		}
		if (CDPopupFriendProfile.Get.IsBlock)
		{
			RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock, GetPlayerNickName()));
		}
		else if (CDFriend.Get.IsEnoughBlockFriendCount())
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Block_Ask, Res_AddBlock, GetPlayerNickName());
		}
		else
		{
			RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Block, null, RsServerConstants.Get.USER_BLOCK_MAX);
		}
	}

	private void Res_AddBlock(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch (result)
		{
		case Type_MessageBoxResult.PositiveYes:
			RsTask.Get.Request(RsRequest._Edit_Friend(GetPlayerId(), REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock, GetPlayerNickName()));
			break;
		}
	}

	/// <summary>
	/// Each flag is tested on its own, so a combined value applies every part, e.g.
	/// AddFriend|RemoveBlock gives IsFriend true and IsBlock false; AddBlock wins over RemoveBlock
	/// through the else-if and also clears IsFriend.
	/// </summary>
	public void UpdateByEditFriend(string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState)
	{
		if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
		{
			CDPopupFriendProfile.Get.IsFavorite = true;
		}
		if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
		{
			CDPopupFriendProfile.Get.IsFavorite = false;
		}
		if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
		{
			CDPopupFriendProfile.Get.IsFriend = true;
		}
		if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
		{
			CDPopupFriendProfile.Get.IsFriend = false;
		}
		if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
		{
			if (m_CharacterObjectHandler != null)
			{
				m_CharacterObjectHandler.SettingStartAnimInfo("sad01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
			}
			CDPopupFriendProfile.Get.IsFriend = false;
			CDPopupFriendProfile.Get.IsBlock = true;
		}
		else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
		{
			CDPopupFriendProfile.Get.IsBlock = false;
		}
		EventExecuteUpdateInfo();
	}

	/// <summary>
	/// Returns the empty string, after logging, when neither record is set.
	/// </summary>
	private string GetPlayerId()
	{
		string result = string.Empty;
		if (m_CurrentFriendInfo != null)
		{
			result = m_CurrentFriendInfo.UserId;
		}
		else if (m_ValrinorFriendInfo != null)
		{
			result = m_ValrinorFriendInfo.profile.playerId;
		}
		else
		{
			RsDebug.LogError("RsUIWindowPopupFriendProfile.FriendInfo is Null!");
		}
		return result;
	}

	private string GetPlayerNickName()
	{
		string result = string.Empty;
		if (m_CurrentFriendInfo != null)
		{
			result = m_CurrentFriendInfo.NickName;
		}
		else if (m_ValrinorFriendInfo != null)
		{
			result = m_ValrinorFriendInfo.profile.nickname;
		}
		else
		{
			RsDebug.LogError("RsUIWindowPopupFriendProfile.FriendInfo is Null!");
		}
		return result;
	}

	/// <summary>
	/// The context flag is or-ed in so a friend added while this popup is open counts as a friend
	/// for the favorite button.
	/// </summary>
	private bool IsFriend()
	{
		if (m_CurrentFriendInfo != null)
		{
			return m_CurrentFriendInfo.IsFriend || CDPopupFriendProfile.Get.IsFriend;
		}
		if (m_ValrinorFriendInfo != null)
		{
			return m_ValrinorFriendInfo.IsFriend || CDPopupFriendProfile.Get.IsFriend;
		}
		RsDebug.LogError("RsUIWindowPopupFriendProfile.FriendInfo is Null!");
		return false;
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		// The layout callback is hooked once at awake, so paging events reach OnLayoutEvent for
		// every later showing.
		if (VisitFriendLayout != null)
		{
			VisitFriendLayout.onLayoutEvent = OnLayoutEvent;
		}
	}

	/// <summary>
	/// On creation of the paging slot at the end of the list, requests the next page of 50 from
	/// Offset while IsRequest is true.
	/// </summary>
	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		if (layoutEvent == eRsLayoutEvent.onCreate)
		{
			RsUILayoutPagingSlot.SlotData drawData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
			// Visitor slots carry FriendSlotData, so only the paging slot passes this check.
			if (!(drawData == null) && IsRequest)
			{
				RsTask.Get.Request(RsRequest._GetFriendRoomVisitHistory(CDPopupFriendProfile.Get.CurrentPlayerId, Offset, 50));
			}
		}
	}

	/// <summary>
	/// Resets paging and clears the layout so the next opening starts again from offset 0.
	/// </summary>
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		Offset = 0;
		IsRequest = false;
		LayoutItems.Clear();
		VisitFriendLayout.ClearLayout();
	}

	/// <summary>
	/// Requests only the first page, and only when someone visited today and nothing is loaded yet;
	/// later pages come through OnLayoutEvent.
	/// </summary>
	public void OnButton_ShowVisitorList()
	{
		if (LayoutItems.Count == 0 && CDPopupFriendProfile.Get.TodayVisited > 0)
		{
			RsTask.Get.Request(RsRequest._GetFriendRoomVisitHistory(CDPopupFriendProfile.Get.CurrentPlayerId, Offset, 50));
		}
	}

	/// <summary>
	/// Called with each page of results; the first page (Offset 0) first builds the scroll skeleton
	/// holding the one horizontal group.
	/// </summary>
	public void SetVisitFriendLayoutView(List<UserVisitHistoryEx> VisitHistoryEx)
	{
		if (Offset == 0 && VisitFriendLayout != null)
		{
			VisitFriendLayout.BeginLayoutScroll(eRsLayoutDir.Horizontal, true);
			VerticalGroup = VisitFriendLayout.BeginHorizontal("ProfileVisit_BeginHorizontal", eRsLayoutAlign.Center, -1);
			VisitFriendLayout.EndHorizontal();
			VisitFriendLayout.EndLayoutScroll();
		}
		VisitorItemDatas.Clear();
		if (VisitHistoryEx != null && VisitFriendLayout != null)
		{
			// Blocked Valrinor players are left out of the display, but the full-page check below
			// counts the whole list: a page of 50 with 2 blocked shows 48 slots, Offset still
			// grows by 50 and another page is requested.
			VisitHistoryEx = RsUtil.SortUserVisitHistory(VisitHistoryEx);
			foreach (UserVisitHistoryEx item in VisitHistoryEx)
			{
				if (!CDFriend.Get.IsBlockValrinorFriend(item.playerId))
				{
					RsUILayoutProfileVisitSlot.FriendSlotData item2 = new RsUILayoutProfileVisitSlot.FriendSlotData(item);
					VisitorItemDatas.Add(item2);
				}
			}
			// Any previous paging slot is detached from the layout and dropped from LayoutItems
			// before the new page is added, so at most one paging slot stays, at the end of the list.
			RsUILayoutItem rsUILayoutItem = null;
			foreach (RsUILayoutItem layoutItem in LayoutItems)
			{
				RsUILayoutPagingSlot.SlotData slotData = layoutItem.mDrawData as RsUILayoutPagingSlot.SlotData;
				if (slotData != null)
				{
					rsUILayoutItem = layoutItem;
					break;
				}
			}
			if (rsUILayoutItem != null)
			{
				rsUILayoutItem.Detach();
				LayoutItems.Remove(rsUILayoutItem);
			}
			for (int i = 0; i < VisitorItemDatas.Count; i++)
			{
				// Each visitor gets its own horizontal subgroup under VerticalGroup.
				RsUILayoutGroup item3 = VisitFriendLayout.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
				RsUILayoutItem.DrawData drawData = VisitorItemDatas[i];
				Type prefabType = GetPrefabType(drawData);
				if (prefabType == null)
				{
					RsDebug.LogError(eRsDebug.UILayout, base.gameObject, "RsUIWindowPopupProfile.AddLayoutItem GetPrefabType() is Null");
					// Returns at once, so the scroll view is not refreshed for this page.
					return;
				}
				RsUILayoutItem rsUILayoutItem2 = VisitFriendLayout.AttachItem(item3, prefabType, drawData);
				if (rsUILayoutItem2 != null)
				{
					LayoutItems.Add(rsUILayoutItem2);
				}
			}
			// A full page of 50 means more entries may exist, so Offset advances and a new paging
			// slot is appended at the end; a shorter page ends paging.
			if (VisitHistoryEx.Count >= 50)
			{
				IsRequest = true;
				Offset += VisitHistoryEx.Count;
				VisitFriendLayout.ShowPositionToStartPosition();
				RsUILayoutGroup item4 = VisitFriendLayout.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
				RsUILayoutItem.DrawData drawData2 = new RsUILayoutPagingSlot.SlotData();
				Type prefabType2 = GetPrefabType(drawData2);
				if (prefabType2 == null)
				{
					RsDebug.LogError(eRsDebug.UILayout, base.gameObject, "RsUIWindowMarketSearch.AddLayoutItem GetPrefabType() is Null");
					return;
				}
				RsUILayoutItem rsUILayoutItem3 = VisitFriendLayout.AttachItem(item4, prefabType2, drawData2);
				if (rsUILayoutItem3 != null)
				{
					LayoutItems.Add(rsUILayoutItem3);
				}
			}
			else
			{
				IsRequest = false;
			}
			VisitFriendLayout.RefreshScrollView();
			VisitFriendLayout.ApplyStartPosition();
		}
	}

	/// <summary>
	/// Maps slot data to its prefab type; any other data type, or null, gives null and stops the
	/// caller.
	/// </summary>
	private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		if (drawData != null)
		{
			RsUILayoutProfileVisitSlot.FriendSlotData friendSlotData = drawData as RsUILayoutProfileVisitSlot.FriendSlotData;
			if (friendSlotData != null)
			{
				return typeof(RsUILayoutProfileVisitSlot);
			}
			RsUILayoutPagingSlot.SlotData slotData = drawData as RsUILayoutPagingSlot.SlotData;
			if (slotData != null)
			{
				return typeof(RsUILayoutPagingSlot);
			}
		}
		return null;
	}

	/// <summary>
	/// The picture buttons work only for a Valrinor record with a non-empty URL; each sets the
	/// index, updates the arrow state, then opens the preview.
	/// </summary>
	public void OnButton_ShowFriendPicture_First()
	{
		if (m_ValrinorFriendInfo != null && !string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile1Url))
		{
			CurrentShowUrl = 1;
			CheckEnableMoveButton();
			RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile1Url);
		}
	}

	public void OnButton_ShowFriendPicture_Second()
	{
		if (m_ValrinorFriendInfo != null && !string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url))
		{
			CurrentShowUrl = 2;
			CheckEnableMoveButton();
			RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile2Url);
		}
	}

	public void OnButton_ShowFriendPicture_Third()
	{
		if (m_ValrinorFriendInfo != null && !string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile3Url))
		{
			CurrentShowUrl = 3;
			CheckEnableMoveButton();
			RsUIMode.WindowPhotoPreview.ShowFriendPhotoPreview(m_ValrinorFriendInfo.profile.profile3Url);
		}
	}

	/// <summary>
	/// Arrow state lives in the CDPopupProfile context; with only pictures 1 and 3 present, showing
	/// 1 gives left off and right on, and showing 3 gives left on and right off.
	/// </summary>
	private void CheckEnableMoveButton()
	{
		if (m_ValrinorFriendInfo != null && m_ValrinorFriendInfo.profile != null)
		{
			if (CurrentShowUrl == 1)
			{
				CDPopupProfile.Get.IsEnableMoveLeftButton = false;
				CDPopupProfile.Get.IsEnableMoveRightButton = (!string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url) || !string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile3Url));
			}
			else if (CurrentShowUrl == 2)
			{
				CDPopupProfile.Get.IsEnableMoveLeftButton = !string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile1Url);
				CDPopupProfile.Get.IsEnableMoveRightButton = !string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile3Url);
			}
			else if (CurrentShowUrl == 3)
			{
				CDPopupProfile.Get.IsEnableMoveLeftButton = (!string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile1Url) || !string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url));
				CDPopupProfile.Get.IsEnableMoveRightButton = false;
			}
		}
	}

	/// <summary>
	/// From picture 1 this moves to 2, or to 3 if 2 is empty; from 3 it moves to 2, or to 1; only
	/// at picture 2 does IsRight choose, e.g. IsRight true goes to 3.
	/// </summary>
	public void MoveProfileFriendButton(bool IsRight)
	{
		if (m_ValrinorFriendInfo != null && m_ValrinorFriendInfo.profile != null)
		{
			if (CurrentShowUrl == 1)
			{
				if (!string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url))
				{
					OnButton_ShowFriendPicture_Second();
				}
				else
				{
					// If profile3Url is empty too, the handler's own check does nothing and the
					// preview stays where it was.
					OnButton_ShowFriendPicture_Third();
				}
			}
			else if (CurrentShowUrl == 3)
			{
				if (!string.IsNullOrEmpty(m_ValrinorFriendInfo.profile.profile2Url))
				{
					OnButton_ShowFriendPicture_Second();
				}
				else
				{
					OnButton_ShowFriendPicture_First();
				}
			}
			else if (IsRight)
			{
				OnButton_ShowFriendPicture_Third();
			}
			else
			{
				OnButton_ShowFriendPicture_First();
			}
		}
	}
}
