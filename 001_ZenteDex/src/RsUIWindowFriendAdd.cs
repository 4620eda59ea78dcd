/*
 * Drives a friend-adding window with three lists: social friends from Kakao, search results and
 * invite rewards. Each list is kept as draw data and turned into slots in its own scroll view.
 * Showing the window resets the tab, rebuilds the reward list, may ask the platform for Kakao
 * friends, and empties the search field and results before linking to the CDFriendAdd context.
 * Kakao friends arrive in batches through UpdateSocialLayoutScrollView, which appends rows to one
 * vertical group. When a batch meets the threshold, it adds a paging slot, and a click on that
 * slot asks for the next batch using offsets held on CDFriendAdd. Search results and friend edits
 * are applied by SetSearchFriendList, UpdateSearchFriendList and RemoveSearchFriend, which all
 * redraw the search view.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;
using Valrinor.SDK.Kakao;

[ContextLinkAttribute(typeof(CDFriendAdd))]
public class RsUIWindowFriendAdd : RsUIWindow
{
	public RsUILayoutScrollView SocialLayoutScrollView;
	/// <summary>
	/// Group that every social row is attached to; it is created only when both paging offsets are
	/// zero, so later batches add rows beneath earlier ones.
	/// </summary>
	private RsUILayoutGroup VerticalGroup;
	/// <summary>
	/// Set when the last social batch met the paging threshold. A click on the paging slot asks for
	/// more Kakao friends only while it is true, and hiding clears it.
	/// </summary>
	private bool IsRequest;
	public RsUILayoutScrollView InviteRewardLayoutScrollView;
	public RsUILayoutScrollView FriendSearchLayoutScrollView;
	public UIInput m_SearchInput;
	public UIWidget m_SearchResultFailWidget;
	public UIWidget m_IsKaKaoFriendWidget;
	public RsUICommonItemInfo m_NextRewardDataInfo;
	/// <summary>
	/// Draw data for the latest social batch; cleared and refilled on each batch and on show, and
	/// its emptiness decides whether m_IsKaKaoFriendWidget is shown.
	/// </summary>
	private List<RsUILayoutItem.DrawData> SocialItemDatas = new List<RsUILayoutItem.DrawData>();
	/// <summary>
	/// Layout items attached to the social view across batches, including the paging slot, which is
	/// looked up here and detached before the next batch is added.
	/// </summary>
	private List<RsUILayoutItem> SocialLayoutItems = new List<RsUILayoutItem>();
	private List<RsUILayoutItem.DrawData> InviteRewardItemDatas = new List<RsUILayoutItem.DrawData>();
	private List<RsUILayoutItem> InviteRewardLayoutItems = new List<RsUILayoutItem>();
	/// <summary>
	/// Search results as draw data; when the list is empty, m_SearchResultFailWidget is shown.
	/// </summary>
	private List<RsUILayoutItem.DrawData> FriendSearchItemDatas = new List<RsUILayoutItem.DrawData>();
	/// <summary>
	/// Space appended after the social rows each time a batch is laid out.
	/// </summary>
	public int AddSpaceValue = 150;
	private eFriendAddTabType m_CurrentTabType;
	private eFriendAddTabType m_DefaultTabType = eFriendAddTabType.SocialFriend;
	/// <summary>
	/// Read-only and set to true here, so while it stays true the reward panel is hidden and
	/// SetKaKaoFriendInfos sends no request.
	/// </summary>
	private readonly bool CBTVersion = true;
	public UIPanel m_RewardPanel;

	public RsUIWindowFriendAdd()
		: base()
	{
	}

	/// <summary>
	/// Hooks every tab handler under this window to UpdateFriendTabByType so tab clicks change
	/// m_CurrentTabType, and routes social view events to OnLayoutEvent, where paging slot clicks
	/// are handled.
	/// </summary>
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		RsUIToggledObjects[] componentsInChildren = base.GetComponentsInChildren<RsUIToggledObjects>();
		foreach (RsUIToggledObjects uIToggledObject in componentsInChildren)
		{
			RsUIFriendTabHandler component = uIToggledObject.GetComponent<RsUIFriendTabHandler>();
			if (component != null)
			{
				component.SetUpdateFunc(new RsUIFriendTabHandler._UpdateTabByItemType(UpdateFriendTabByType));
			}
		}
		if (this.SocialLayoutScrollView != null)
		{
			this.SocialLayoutScrollView.onLayoutEvent = new RsUILayout.LayoutEventFunc(OnLayoutEvent);
		}
	}

	/// <summary>
	/// Maps draw data to the slot prefab it needs: friend data to the friend-add slot and paging
	/// data to the paging slot. Any other type yields null, which the social builders log before
	/// they stop attaching rows.
	/// </summary>
	private System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		RsUILayoutFriendAddSlot.FriendSlotData friendSlotDatum = drawData as RsUILayoutFriendAddSlot.FriendSlotData;
		if (friendSlotDatum != null)
		{
			return typeof(RsUILayoutFriendAddSlot);
		}
		RsUILayoutPagingSlot.SlotData slotDatum = drawData as RsUILayoutPagingSlot.SlotData;
		if (slotDatum != null)
		{
			return typeof(RsUILayoutPagingSlot);
		}
		return null;
	}

	/// <summary>
	/// Clears IsRequest, the tracked social items and the social view, and asks the context to
	/// reset its offsets; the social builders create a fresh vertical group only when both offsets
	/// are zero.
	/// </summary>
	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		this.IsRequest = false;
		this.SocialLayoutItems.Clear();
		this.SocialLayoutScrollView.ClearLayout();
		CDFriendAdd.Get.ResetOffSet();
	}

	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		// Only clicks on a paging slot lead anywhere; clicks on friend slots return at the null
		// check.
		if (layoutEvent == eRsLayoutEvent.OnClick)
		{
			RsUILayoutPagingSlot.SlotData drawData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
			if (drawData == null)
			{
				return;
			}
			// Asks for the next Kakao batch from the offsets the previous batch advanced.
			// IsRequest is false once a batch fell below the threshold, so no further page is
			// asked for.
			if (this.IsRequest && RsPlatformMgr.Get.IsIdpKakao2)
			{
				RsPlatformMgr.Get.SetKaKaoFriendInfos(CDFriendAdd.Get.PlayUser_OffSet, CDFriendAdd.Get.InviteUser_OffSet);
			}
		}
	}

	/// <summary>
	/// Runs after OnShowBefore has reset the tab, so SetFriendTabByTab activates the default tab.
	/// ShowFriendAddWindow comes last and empties the search list, which redraws the search view
	/// and its fail widget.
	/// </summary>
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickFriendAddition, null);
		RsUtil.SetActive(this.m_IsKaKaoFriendWidget, this.SocialItemDatas.Count <= 0);
		RsUtil.SetActive(this.m_SearchResultFailWidget, this.FriendSearchItemDatas.Count <= 0);
		this.SetFriendTabByTab(this.m_CurrentTabType);
		this.SetInviteRewardInfo();
		this.SetKaKaoFriendInfos();
		this.ShowFriendAddWindow();
	}

	/// <summary>
	/// Activates the toggled objects whose handler tab equals activeTabType and deactivates the
	/// other handled ones; objects without a handler are left untouched.
	/// </summary>
	private void SetFriendTabByTab(eFriendAddTabType activeTabType)
	{
		RsUIToggledObjects[] componentsInChildren = base.GetComponentsInChildren<RsUIToggledObjects>();
		foreach (RsUIToggledObjects uIToggledObject in componentsInChildren)
		{
			RsUIFriendTabHandler component = uIToggledObject.GetComponent<RsUIFriendTabHandler>();
			if (component != null)
			{
				uIToggledObject.SetActive(activeTabType == component.m_TabType, false);
			}
		}
	}

	/// <summary>
	/// Clears the social data and falls back to the default tab. Passing None makes
	/// UpdateLayoutScrollView use that tab, which for SocialFriend only shows the empty-list
	/// widget.
	/// </summary>
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		this.SocialItemDatas.Clear();
		this.m_CurrentTabType = this.m_DefaultTabType;
		this.UpdateLayoutScrollView(eFriendAddTabType.None, false);
	}

	public void OnButton_SearchFriend()
	{
		if (this.m_SearchInput != null)
		{
			string str = this.m_SearchInput.value;
			// Queries shorter than two characters are rejected with a message box and no request
			// is sent: "a" fails, "ab" is sent.
			if (string.IsNullOrEmpty(str) || str.Length < 2)
			{
				RsString.MsgBox(Ref_MessageBox.Friend_Search_Failed_Short, null, new object[0]);
				return;
			}
			RsTask.Get.Request(RsRequest._Friend_Search(str), 100, 0);
		}
	}

	/// <summary>
	/// Wraps RsFriendInfo results in the order given and redraws the search view without keeping
	/// the scroll position.
	/// </summary>
	public void SetSearchFriendList(List<RsFriendInfo> friendList)
	{
		this.FriendSearchItemDatas.Clear();
		if (friendList != null)
		{
			foreach (RsFriendInfo rsFriendInfo in friendList)
			{
				this.FriendSearchItemDatas.Add(new RsUILayoutFriendAddSlot.FriendSlotData(rsFriendInfo));
			}
		}
		this.UpdateLayoutScrollView(eFriendAddTabType.SeachFriend, false);
	}

	/// <summary>
	/// Sorts the profile results before wrapping them, and marks each slot as a friend when
	/// CDFriend reports that player id as one.
	/// </summary>
	public void SetSearchFriendList(List<UserProfile> friendList)
	{
		this.FriendSearchItemDatas.Clear();
		if (friendList != null)
		{
			friendList = this.SortSearchFriend(friendList);
			foreach (UserProfile userProfile in friendList)
			{
				this.FriendSearchItemDatas.Add(new RsUILayoutFriendAddSlot.FriendSlotData(userProfile, CDFriend.Get.IsValrinorFriend(userProfile.playerId)));
			}
		}
		this.UpdateLayoutScrollView(eFriendAddTabType.SeachFriend, false);
	}

	/// <summary>
	/// Sorts in place and returns the same list: higher level first, equal levels by playerId
	/// through string.Compare. Levels 12, 30, 12 with ids "b", "a", "c" come out as 30/"a", 12/"b",
	/// 12/"c".
	/// </summary>
	private List<UserProfile> SortSearchFriend(List<UserProfile> searchFriendList)
	{
		if (searchFriendList == null)
		{
			return null;
		}
		searchFriendList.Sort((UserProfile left, UserProfile right) => {
			int num;
			int num1 = left.level;
			int num2 = right.level;
			// Returning 1 for a lower left level puts left after right, which makes the order
			// descending by level.
			if (num1 < num2)
			{
				num = 1;
				return num;
			}
			else if (num1 <= num2)
			{
				string str = (left != null ? left.playerId : string.Empty);
				string str1 = (right != null ? right.playerId : string.Empty);
				num = string.Compare(str, str1);
				return num;
			}
			else
			{
				num = -1;
				return num;
			}
		});
		return searchFriendList;
	}

	/// <summary>
	/// Rebuilds the reward slots from the context's reward master, giving each the current invite
	/// count, then scrolls to the reward for the next invite count.
	/// </summary>
	public void SetInviteRewardInfo()
	{
		CDFriendAdd.Get.SetInviteRewardInfo(this.m_NextRewardDataInfo);
		this.InviteRewardItemDatas.Clear();
		List<PromotionReward> inviteFriendRewardMaster = CDFriendAdd.Get.InviteFriendRewardMaster;
		// The panel shows only when CBTVersion is false and a reward master exists.
		RsUtil.SetActive(this.m_RewardPanel, !this.CBTVersion && inviteFriendRewardMaster != null);
		if (inviteFriendRewardMaster != null)
		{
			foreach (PromotionReward promotionReward in inviteFriendRewardMaster)
			{
				this.InviteRewardItemDatas.Add(new RsUILayoutInviteRewardSlot.InviteRewardData(promotionReward, CDFriendAdd.Get.CurrentInviteCount));
			}
		}
		if (this.InviteRewardLayoutScrollView != null)
		{
			// Without a reward view, InviteRewardLayoutItems keeps its earlier items, but focusing
			// is then skipped as well.
			this.InviteRewardLayoutItems = this.InviteRewardLayoutScrollView.AutoSettingLayout(false, this.InviteRewardItemDatas.Count, this.InviteRewardItemDatas);
		}
		this.FocusNextInviteReward();
	}

	/// <summary>
	/// Centres the reward whose rewardCondition parses to an integer equal to NextInviteCount. The
	/// loop never breaks, so among duplicates the last match wins, and non-integer conditions are
	/// skipped.
	/// </summary>
	private void FocusNextInviteReward()
	{
		RsUILayoutItem rsUILayoutItem = null;
		foreach (RsUILayoutItem inviteRewardLayoutItem in this.InviteRewardLayoutItems)
		{
			RsUILayoutInviteRewardSlot.InviteRewardData mDrawData = inviteRewardLayoutItem.mDrawData as RsUILayoutInviteRewardSlot.InviteRewardData;
			int num = 0;
			if (mDrawData == null || !int.TryParse(mDrawData.promotionReward.rewardCondition, out num) || num != CDFriendAdd.Get.NextInviteCount)
			{
				continue;
			}
			rsUILayoutItem = inviteRewardLayoutItem;
		}
		if (this.InviteRewardLayoutScrollView != null && rsUILayoutItem != null)
		{
			this.InviteRewardLayoutScrollView.FocusLayoutRect(rsUILayoutItem, eRsLayoutAlign.Center, 0f);
		}
	}

	/// <summary>
	/// Asks the platform for Kakao friends from the current offsets, only when CBTVersion is false
	/// and IsIdpKakao2 is true.
	/// </summary>
	public void SetKaKaoFriendInfos()
	{
		if (!this.CBTVersion && RsPlatformMgr.Get.IsIdpKakao2)
		{
			RsPlatformMgr.Get.SetKaKaoFriendInfos(CDFriendAdd.Get.PlayUser_OffSet, CDFriendAdd.Get.InviteUser_OffSet);
		}
	}

	/// <summary>
	/// Empties the search field and the search results, then calls SetContext with the CDFriendAdd
	/// instance.
	/// </summary>
	public void ShowFriendAddWindow()
	{
		if (this.m_SearchInput != null)
		{
			this.m_SearchInput.value = string.Empty;
		}
		// The empty search list uses the profile type on the Valrinor network and the RsFriendInfo
		// type otherwise, which decides which SetSearchFriendList overload runs.
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			this.SetSearchFriendList(new List<UserProfile>());
		}
		else
		{
			this.SetSearchFriendList(new List<RsFriendInfo>());
		}
		this.SetContext(CDFriendAdd.Get);
	}

	/// <summary>
	/// Removes the first search entry whose profile has the given player id, skipping entries
	/// without a profile. The view is redrawn with the scroll position kept even when nothing
	/// matched.
	/// </summary>
	public void RemoveSearchFriend(string ChangeFriendId)
	{
		RsUILayoutItem.DrawData drawDatum = null;
		foreach (RsUILayoutItem.DrawData friendSearchItemData in this.FriendSearchItemDatas)
		{
			RsUILayoutFriendAddSlot.FriendSlotData friendSlotDatum = friendSearchItemData as RsUILayoutFriendAddSlot.FriendSlotData;
			if (friendSlotDatum == null || friendSlotDatum.userProfile == null || !(friendSlotDatum.userProfile.playerId == ChangeFriendId))
			{
				continue;
			}
			drawDatum = friendSearchItemData;
			break;
		}
		if (drawDatum != null)
		{
			this.FriendSearchItemDatas.Remove(drawDatum);
		}
		this.UpdateLayoutScrollView(eFriendAddTabType.SeachFriend, true);
	}

	/// <summary>
	/// Marks the matching social entry as followed and refreshes its drawn slot. Only entries in
	/// the Follow state get IsFollow set, yet every drawn slot whose layout item's data carries
	/// that player id is told to update.
	/// </summary>
	public void SetFriendSlotByplayerId(string playerId)
	{
		if (this.SocialLayoutScrollView == null)
		{
			return;
		}
		else if (this.SocialItemDatas == null || this.SocialItemDatas.Count <= 0)
		{
			return;
		}
		foreach (RsUILayoutItem.DrawData socialItemData in this.SocialItemDatas)
		{
			RsUILayoutFriendAddSlot.FriendSlotData friendSlotDatum = socialItemData as RsUILayoutFriendAddSlot.FriendSlotData;
			if (friendSlotDatum == null || !(friendSlotDatum.socialFriendInfo != null) || !(friendSlotDatum.socialFriendInfo.playerId == playerId) || friendSlotDatum.socialFriendInfo.SocialFriendState != SocialFriendInfo.state.Follow)
			{
				continue;
			}
			friendSlotDatum.socialFriendInfo.IsFollow = true;
		}
		foreach (RsUILayoutItem layoutItem in this.SocialLayoutScrollView.GetLayoutItems())
		{
			RsUILayoutFriendAddSlot.FriendSlotData mDrawData = layoutItem.mDrawData as RsUILayoutFriendAddSlot.FriendSlotData;
			if (mDrawData == null || mDrawData.socialFriendInfo == null || !(mDrawData.socialFriendInfo.playerId == playerId))
			{
				continue;
			}
			RsUILayoutFriendAddSlot rsUILayoutFriendAddSlot = layoutItem.GetDrawItem<RsUILayoutFriendAddSlot>();
			if (!(rsUILayoutFriendAddSlot != null))
			{
				continue;
			}
			rsUILayoutFriendAddSlot.UpdateSlotAfterFollow();
		}
	}

	/// <summary>
	/// Stores the invite result code on each social entry with the given uuid and passes it to the
	/// matching drawn slots. A code of 0 also clears IsCheckInviteTime; any other code leaves it
	/// unchanged.
	/// </summary>
	public void SetFriendSlotByKakaoId(string uuid, int code = 0)
	{
		if (this.SocialLayoutScrollView == null)
		{
			return;
		}
		else if (this.SocialItemDatas == null || this.SocialItemDatas.Count <= 0)
		{
			return;
		}
		foreach (RsUILayoutItem.DrawData socialItemData in this.SocialItemDatas)
		{
			RsUILayoutFriendAddSlot.FriendSlotData friendSlotDatum = socialItemData as RsUILayoutFriendAddSlot.FriendSlotData;
			if (friendSlotDatum == null || !(friendSlotDatum.socialFriendInfo != null) || !(friendSlotDatum.socialFriendInfo.uuid == uuid))
			{
				continue;
			}
			friendSlotDatum.socialFriendInfo.code = code;
			if (code != 0)
			{
				continue;
			}
			friendSlotDatum.socialFriendInfo.IsCheckInviteTime = false;
		}
		foreach (RsUILayoutItem layoutItem in this.SocialLayoutScrollView.GetLayoutItems())
		{
			RsUILayoutFriendAddSlot.FriendSlotData mDrawData = layoutItem.mDrawData as RsUILayoutFriendAddSlot.FriendSlotData;
			if (mDrawData == null || mDrawData.socialFriendInfo == null || !(mDrawData.socialFriendInfo.uuid == uuid))
			{
				continue;
			}
			RsUILayoutFriendAddSlot rsUILayoutFriendAddSlot = layoutItem.GetDrawItem<RsUILayoutFriendAddSlot>();
			if (!(rsUILayoutFriendAddSlot != null))
			{
				continue;
			}
			rsUILayoutFriendAddSlot.UpdateSlotAfterInvite(code);
		}
	}

	/// <summary>
	/// Lays out 26 fixed sample friends (ids 3, 5 to 10 and 11 to 29) the same way
	/// UpdateSocialLayoutScrollView does, but with no paging threshold and no paging slot.
	/// </summary>
	public void TestSocialLayoutScrollView()
	{
		List<SocialFriendInfo> socialFriendInfos = new List<SocialFriendInfo>();
		SocialFriendInfo socialFriendInfo = new SocialFriendInfo(3L, "3", false, false, "kakaoxxx", true, string.Empty, string.Empty, (long)0, "android");
		socialFriendInfos.Add(socialFriendInfo);
		SocialFriendInfo socialFriendInfo1 = new SocialFriendInfo(5L, "5", true, false, "카카오", true, string.Empty, string.Empty, (long)0, "android");
		socialFriendInfos.Add(socialFriendInfo1);
		SocialFriendInfo socialFriendInfo2 = new SocialFriendInfo(6L, "6", true, false, "!@카카오", true, string.Empty, string.Empty, (long)0, "android");
		socialFriendInfos.Add(socialFriendInfo2);
		SocialFriendInfo socialFriendInfo3 = new SocialFriendInfo(7L, "7", true, false, "123카카오", true, string.Empty, string.Empty, (long)0, "android");
		socialFriendInfos.Add(socialFriendInfo3);
		SocialFriendInfo socialFriendInfo4 = new SocialFriendInfo(8L, "8", true, false, "234k", true, string.Empty, string.Empty, (long)0, "android");
		socialFriendInfos.Add(socialFriendInfo4);
		SocialFriendInfo socialFriendInfo5 = new SocialFriendInfo(9L, "9", true, false, "ak카오", true, string.Empty, string.Empty, (long)0, "android");
		socialFriendInfos.Add(socialFriendInfo5);
		SocialFriendInfo socialFriendInfo6 = new SocialFriendInfo(10L, "10", true, false, "!ab", true, string.Empty, string.Empty, (long)0, "android");
		socialFriendInfos.Add(socialFriendInfo6);
		for (int i = 11; i < 30; i++)
		{
			SocialFriendInfo socialFriendInfo7 = new SocialFriendInfo((long)i, i.ToString(), true, false, string.Format("User{0}", i), true, string.Empty, string.Empty, (long)0, "android");
			socialFriendInfos.Add(socialFriendInfo7);
		}
		socialFriendInfos = CDFriendAdd.Get.SortSocialFriendInfo(socialFriendInfos);
		this.SocialItemDatas.Clear();
		foreach (SocialFriendInfo socialFriendInfo8 in socialFriendInfos)
		{
			this.SocialItemDatas.Add(new RsUILayoutFriendAddSlot.FriendSlotData(socialFriendInfo8));
		}
		RsUtil.SetActive(this.m_IsKaKaoFriendWidget, this.SocialItemDatas.Count <= 0);
		// The group is built only for the first page, when both offsets are zero; otherwise rows
		// are attached to the group already held.
		if (CDFriendAdd.Get.PlayUser_OffSet == 0 && CDFriendAdd.Get.InviteUser_OffSet == 0 && this.SocialLayoutScrollView != null)
		{
			this.SocialLayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);
			this.VerticalGroup = this.SocialLayoutScrollView.BeginVertical("SocialFriend_BeginVertical", eRsLayoutAlign.Center, -1, null, null);
			this.SocialLayoutScrollView.EndVertical();
			this.SocialLayoutScrollView.EndLayoutScroll();
		}
		int num = 0;
		int num1 = 0;
		// Rows are the item count divided by AutoLayoutItemCountForLine, rounded up: 26 entries at
		// 4 per line give 6 full rows plus one row of 2, so 7 rows.
		int length = this.SocialItemDatas.Count / this.SocialLayoutScrollView.AutoLayoutItemCountForLine;
		if (this.SocialItemDatas.Count % this.SocialLayoutScrollView.AutoLayoutItemCountForLine != 0)
		{
			length++;
		}
		for (int j = 0; j < length; j++)
		{
			RsUILayoutGroup rsUILayoutGroups = this.SocialLayoutScrollView.AttachHorizontal(this.VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft, -1, null, null);
			for (int k = 0; k < this.SocialLayoutScrollView.AutoLayoutItemCountForLine; k++)
			{
				if (this.SocialItemDatas.Count <= num1)
				{
					break;
				}
				RsUILayoutItem.DrawData item = this.SocialItemDatas[num1];
				System.Type prefabType = this.GetPrefabType(item);
				if (prefabType == null)
				{
					RsDebug.LogError(eRsDebug.UILayout, base.gameObject, "RsUIWindowFriendAdd.AddLayoutItem GetPrefabType() is Null", new object[0]);
					return;
				}
				RsUILayoutItem rsUILayoutItem = this.SocialLayoutScrollView.AttachItem(rsUILayoutGroups, prefabType, item, -1);
				if (rsUILayoutItem != null)
				{
					this.SocialLayoutItems.Add(rsUILayoutItem);
				}
				num1++;
			}
			num++;
		}
		this.SocialLayoutScrollView.AddSpace(1, this.AddSpaceValue);
		this.SocialLayoutScrollView.RefreshScrollView(true);
		this.SocialLayoutScrollView.ApplyStartPosition();
	}

	/// <summary>
	/// Keeps both empty-list widgets in step with their lists on every call. Tabs switch only while
	/// the window is shown and the tab differs, so clicking the active tab again changes nothing.
	/// </summary>
	public void UpdateFriendTabByType(eFriendAddTabType TabType)
	{
		RsUtil.SetActive(this.m_IsKaKaoFriendWidget, this.SocialItemDatas.Count <= 0);
		RsUtil.SetActive(this.m_SearchResultFailWidget, this.FriendSearchItemDatas.Count <= 0);
		if (base.CurUIState != RsUIWindow.UIState.Show)
		{
			return;
		}
		else if (this.m_CurrentTabType == TabType)
		{
			return;
		}
		else
		{
			this.m_CurrentTabType = TabType;
			this.SetFriendTabByTab(this.m_CurrentTabType);
			return;
		}
	}

	/// <summary>
	/// None means the current tab. SocialFriend only toggles the empty widget, since social rows
	/// are attached elsewhere. SeachFriend rebuilds the search view, passing IsKeepScroll on; any
	/// other value does nothing.
	/// </summary>
	public void UpdateLayoutScrollView(eFriendAddTabType TabType = eFriendAddTabType.None, bool IsKeepScroll = false)
	{
		TabType = (TabType != eFriendAddTabType.None ? TabType : this.m_CurrentTabType);
		switch (TabType)
		{
			case eFriendAddTabType.SocialFriend:
			{
				RsUtil.SetActive(this.m_IsKaKaoFriendWidget, this.SocialItemDatas.Count <= 0);
				break;
			}
			case eFriendAddTabType.SeachFriend:
			{
				if (this.FriendSearchLayoutScrollView != null)
				{
					this.FriendSearchLayoutScrollView.AutoSettingLayout(IsKeepScroll, this.FriendSearchItemDatas.Count, this.FriendSearchItemDatas);
				}
				RsUtil.SetActive(this.m_SearchResultFailWidget, this.FriendSearchItemDatas.Count <= 0);
				break;
			}
		}
	}

	/// <summary>
	/// Applies a friend edit to the first search entry with the given id and redraws, keeping the
	/// scroll position. An RsFriendInfo match flips IsFriend whatever the state. A profile match
	/// flips it on AddFriend or RemoveFriend, is dropped on AddBlock, and is left alone otherwise.
	/// </summary>
	public void UpdateSearchFriendList(string ChangeFriendId, ZenteDex.Network.REQ_PROFILE_EDIT_FRIEND.eEditState CurrentEditState)
	{
		RsUILayoutItem.DrawData drawDatum = null;
		foreach (RsUILayoutItem.DrawData friendSearchItemData in this.FriendSearchItemDatas)
		{
			RsUILayoutFriendAddSlot.FriendSlotData friendSlotDatum = friendSearchItemData as RsUILayoutFriendAddSlot.FriendSlotData;
			if (friendSlotDatum == null)
			{
				continue;
			}
			if (friendSlotDatum.friendInfo != null && friendSlotDatum.friendInfo.UserId == ChangeFriendId)
			{
				friendSlotDatum.friendInfo.IsFriend = !friendSlotDatum.friendInfo.IsFriend;
				break;
			}
			else if (friendSlotDatum.userProfile != null && friendSlotDatum.userProfile.playerId == ChangeFriendId)
			{
				if (CurrentEditState == ZenteDex.Network.REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend || CurrentEditState == ZenteDex.Network.REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
				{
					friendSlotDatum.IsFriend = !friendSlotDatum.IsFriend;
				}
				else if (CurrentEditState == ZenteDex.Network.REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
				{
					drawDatum = friendSearchItemData;
				}
				break;
			}
		}
		// Removal waits until the loop has ended, since removing from a List while enumerating it
		// throws.
		if (drawDatum != null)
		{
			this.FriendSearchItemDatas.Remove(drawDatum);
		}
		this.UpdateLayoutScrollView(eFriendAddTabType.SeachFriend, true);
	}

	/// <summary>
	/// Appends one batch of Kakao friends to the social view. Each friend is paired with a brief
	/// profile, the batch is sorted by the context and laid out in rows under VerticalGroup. The
	/// batch sizes then decide whether a paging slot is added and how far the offsets advance.
	/// </summary>
	public void UpdateSocialLayoutScrollView(List<NZKakaoFriendInfo> nzKakaoFriendInfos, List<UserBriefProfile> nzKakaoUserBriefProfiles)
	{
		int count;
		// Only the first page, with both offsets at zero, creates the vertical group; later
		// batches reuse the one from before.
		if (CDFriendAdd.Get.PlayUser_OffSet == 0 && CDFriendAdd.Get.InviteUser_OffSet == 0 && this.SocialLayoutScrollView != null)
		{
			this.SocialLayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true, null);
			this.VerticalGroup = this.SocialLayoutScrollView.BeginVertical("SocialFriend_BeginVertical", eRsLayoutAlign.Center, -1, null, null);
			this.SocialLayoutScrollView.EndVertical();
			this.SocialLayoutScrollView.EndLayoutScroll();
		}
		List<SocialFriendInfo> socialFriendInfos = new List<SocialFriendInfo>();
		if (nzKakaoFriendInfos != null)
		{
			using (List<NZKakaoFriendInfo>.Enumerator enumerator = nzKakaoFriendInfos.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					NZKakaoFriendInfo current = enumerator.Current;
					UserBriefProfile userBriefProfile = null;
					// Takes the first brief profile with the same playerId, or null when none
					// matches; the profiles are scanned again for each friend.
					if (nzKakaoUserBriefProfiles != null)
					{
						using (List<UserBriefProfile>.Enumerator enumerator1 = nzKakaoUserBriefProfiles.GetEnumerator())
						{
							while (enumerator1.MoveNext())
							{
								UserBriefProfile current1 = enumerator1.Current;
								if (current1.playerId != current.playerId)
								{
									continue;
								}
								userBriefProfile = current1;
								break;
							}
						}
					}
					socialFriendInfos.Add(new SocialFriendInfo(current, userBriefProfile, RsUtil.IsPossibleInviteFriend(current.uuid)));
				}
			}
		}
		socialFriendInfos = CDFriendAdd.Get.SortSocialFriendInfo(socialFriendInfos);
		// The data list is replaced by this batch alone, while rows from earlier batches stay in
		// the layout.
		this.SocialItemDatas.Clear();
		foreach (SocialFriendInfo socialFriendInfo in socialFriendInfos)
		{
			this.SocialItemDatas.Add(new RsUILayoutFriendAddSlot.FriendSlotData(socialFriendInfo));
		}
		Debug.Log((object)("Success GetKakaoFriendInfos SocialFriendInfos Count :" + socialFriendInfos.Count));
		Debug.Log((object)("Success GetKakaoFriendInfos SocialItemDatas Count :" + this.SocialItemDatas.Count));
		// The paging slot from the previous batch is detached from the layout and dropped from the
		// tracked items before the new rows are attached, so at most one stays, after the last row.
		RsUILayoutItem rsUILayoutItem = null;
		foreach (RsUILayoutItem socialLayoutItem in this.SocialLayoutItems)
		{
			RsUILayoutPagingSlot.SlotData mDrawData = socialLayoutItem.mDrawData as RsUILayoutPagingSlot.SlotData;
			if (mDrawData == null)
			{
				continue;
			}
			rsUILayoutItem = socialLayoutItem;
			break;
		}
		if (rsUILayoutItem != null)
		{
			rsUILayoutItem.Detach();
			this.SocialLayoutItems.Remove(rsUILayoutItem);
		}
		int num = 0;
		int num1 = 0;
		// Row count rounds up: 10 friends at 3 per line give 3 full rows plus one row of 1, so 4
		// rows.
		int socialItemDatas = this.SocialItemDatas.Count / this.SocialLayoutScrollView.AutoLayoutItemCountForLine;
		if (this.SocialItemDatas.Count % this.SocialLayoutScrollView.AutoLayoutItemCountForLine != 0)
		{
			socialItemDatas++;
		}
		for (int i = 0; i < socialItemDatas; i++)
		{
			RsUILayoutGroup rsUILayoutGroups = this.SocialLayoutScrollView.AttachHorizontal(this.VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft, -1, null, null);
			for (int j = 0; j < this.SocialLayoutScrollView.AutoLayoutItemCountForLine; j++)
			{
				// Stops the last row early once every item has been placed.
				if (this.SocialItemDatas.Count <= num1)
				{
					break;
				}
				RsUILayoutItem.DrawData item = this.SocialItemDatas[num1];
				System.Type prefabType = this.GetPrefabType(item);
				// A null prefab type logs and ends the method, so later rows, the paging slot and
				// the trailing space are not added.
				if (prefabType == null)
				{
					RsDebug.LogError(eRsDebug.UILayout, base.gameObject, "RsUIWindowFriendAdd.AddLayoutItem GetPrefabType() is Null", new object[0]);
					return;
				}
				RsUILayoutItem rsUILayoutItem1 = this.SocialLayoutScrollView.AttachItem(rsUILayoutGroups, prefabType, item, -1);
				if (rsUILayoutItem1 != null)
				{
					this.SocialLayoutItems.Add(rsUILayoutItem1);
				}
				num1++;
			}
			num++;
		}
		if (nzKakaoUserBriefProfiles == null)
		{
			count = 0;
		}
		else
		{
			count = nzKakaoUserBriefProfiles.Count;
		}
		// num2 is the number of brief profiles received and num3 is the friend count minus that,
		// or 0 when no friend list came.
		int num2 = count;
		int num3 = (nzKakaoFriendInfos != null ? nzKakaoFriendInfos.Count - num2 : 0);
		// Paging continues when num2 reaches 390 or num2 plus num3 reaches 390. With 250 profiles
		// and 140 others, 140 >= 140, so IsRequest is set, the offsets grow by 250 and 140, and a
		// paging slot row is added. With 250 and 100, paging ends.
		if (num2 >= 390 || num3 >= 390 - num2)
		{
			this.IsRequest = true;
			CDFriendAdd.Get.PlayUser_OffSet = CDFriendAdd.Get.PlayUser_OffSet + num2;
			CDFriendAdd.Get.InviteUser_OffSet = CDFriendAdd.Get.InviteUser_OffSet + num3;
			this.SocialLayoutScrollView.ShowPositionToStartPosition();
			RsUILayoutGroup rsUILayoutGroups1 = this.SocialLayoutScrollView.AttachHorizontal(this.VerticalGroup, "VerticalGroup_BeginHorizontal.", eRsLayoutAlign.TopLeft, -1, null, null);
			RsUILayoutPagingSlot.SlotData slotDatum = new RsUILayoutPagingSlot.SlotData();
			System.Type type = this.GetPrefabType(slotDatum);
			if (type == null)
			{
				RsDebug.LogError(eRsDebug.UILayout, base.gameObject, "RsUIWindowFriendAdd.AddLayoutItem GetPrefabType() is Null", new object[0]);
				return;
			}
			RsUILayoutItem rsUILayoutItem1 = this.SocialLayoutScrollView.AttachItem(rsUILayoutGroups1, type, slotDatum, -1);
			if (rsUILayoutItem1 != null)
			{
				this.SocialLayoutItems.Add(rsUILayoutItem1);
			}
		}
		else
		{
			this.IsRequest = false;
		}
		// Checked after the whole batch is in, so the widget reflects this batch's data.
		RsUtil.SetActive(this.m_IsKaKaoFriendWidget, this.SocialItemDatas.Count <= 0);
		// Space is appended after the rows and any paging slot on every batch, then the view is
		// refreshed and moved to its start position.
		this.SocialLayoutScrollView.AddSpace(1, this.AddSpaceValue);
		this.SocialLayoutScrollView.RefreshScrollView(true);
		this.SocialLayoutScrollView.ApplyStartPosition();
	}
}
