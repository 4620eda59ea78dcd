/*
 * Draws one entry of the blocked-players list and lets the user unblock it. OnSpawnedDrawItem
 * fills the level, nickname and profile image from whichever player record the FriendSlotData
 * holds. OnDrawItemClick opens a confirmation box that names the player, and the answer comes back
 * to Res_RemoveBlock, which reads the id and nickname from the same record and sends a friend-edit
 * request.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using UnityEngine;

/// <summary>
/// Blocked-player slot; the data holds either a RsFriendInfo or a ValrinorFriendInfo, and RsFriendInfo
/// is checked first.
/// </summary>
public class RsUILayoutBlockFriendSlot : RsUILayoutDrawItem
{
	public UILabel m_FriendNickNameLabel;

	public UILabel m_FriendLevelLabel;

	public RsUIUrlImageLoader m_UrlLoader;

	public UISprite m_DefaultProfileSprite;

	public RsUILayoutBlockFriendSlot()
	{
	}

	public void OnDrawItemClick()
	{
		if (base.OwnerDrawData != null)
		{
			RsUILayoutBlockFriendSlot.FriendSlotData ownerDrawData = base.OwnerDrawData as RsUILayoutBlockFriendSlot.FriendSlotData;
			if (ownerDrawData != null && ownerDrawData.friendInfo != null)
			{
				// The nickname fills the message box's format argument.
				RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.Res_RemoveBlock), new object[] { ownerDrawData.friendInfo.NickName });
			}
			else if (ownerDrawData != null && ownerDrawData.valrinorFriendInfo != null)
			{
				RsString.MsgBox(Ref_MessageBox.Block_User_Unblock_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.Res_RemoveBlock), new object[] { ownerDrawData.valrinorFriendInfo.briefProfile.nickname });
			}
		}
	}

	private void Res_RemoveBlock(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		string str = string.Empty;
		string str1 = string.Empty;
		// The slot data is read again when the answer arrives, so the request targets whatever
		// this slot holds when the box closes.
		if (base.OwnerDrawData != null)
		{
			RsUILayoutBlockFriendSlot.FriendSlotData ownerDrawData = base.OwnerDrawData as RsUILayoutBlockFriendSlot.FriendSlotData;
			if (ownerDrawData != null && ownerDrawData.friendInfo != null)
			{
				str = ownerDrawData.friendInfo.UserId;
				str1 = ownerDrawData.friendInfo.NickName;
			}
			else if (ownerDrawData != null && ownerDrawData.valrinorFriendInfo != null && ownerDrawData.valrinorFriendInfo.briefProfile != null)
			{
				str = ownerDrawData.valrinorFriendInfo.briefProfile.playerId;
				str1 = ownerDrawData.valrinorFriendInfo.briefProfile.nickname;
			}
		}
		// With no player id, no request is sent; an empty FriendSlotData or a Valrinor record
		// without briefProfile ends here with an error log.
		if (string.IsNullOrEmpty(str))
		{
			RsDebug.LogError("RsUILayoutBlockFriendSlot.Res_RemoveBlock FriendInfo Data is Null!", new object[0]);
			return;
		}
		switch (result)
		{
			case Type_MessageBoxResult.OkYes:
			{
				// Yes sends a RemoveBlock edit carrying the id and nickname; results other than
				// OkYes and No send nothing.
				RsTask.Get.Request(RsRequest._Edit_Friend(str, REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock, str1), 100, 0);
				break;
			}
			case Type_MessageBoxResult.No:
			{
				RsTask.Get.Request(RsRequest._Edit_Friend(str, REQ_PROFILE_EDIT_FRIEND.eEditState.NewBlock, str1), 100, 0);
				break;
			}
		}
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		if (owner.mDrawData != null)
		{
			RsUILayoutBlockFriendSlot.FriendSlotData mDrawData = owner.mDrawData as RsUILayoutBlockFriendSlot.FriendSlotData;
			if (mDrawData != null && mDrawData.friendInfo != null)
			{
				RsUtil.SetLabelText(this.m_FriendLevelLabel, mDrawData.friendInfo.Level.ToString());
				RsUtil.SetLabelText(this.m_FriendNickNameLabel, mDrawData.friendInfo.NickName);
				RsUtil.SetProfileImage(mDrawData.friendInfo, this.m_UrlLoader, this.m_DefaultProfileSprite, null, true);
			}
			else if (mDrawData != null && mDrawData.valrinorFriendInfo != null && mDrawData.valrinorFriendInfo.briefProfile != null)
			{
				RsUtil.SetLabelText(this.m_FriendLevelLabel, mDrawData.valrinorFriendInfo.briefProfile.level.ToString());
				RsUtil.SetLabelText(this.m_FriendNickNameLabel, mDrawData.valrinorFriendInfo.briefProfile.nickname);
				RsUtil.SetProfileImage(mDrawData.valrinorFriendInfo.briefProfile.profileUrl, this.m_UrlLoader, this.m_DefaultProfileSprite, true, true, null, true);
			}
		}
		base.EventExecuteUpdateInfo();
		// Returns None whether or not data was found; a slot with no usable record keeps its
		// previous labels and image.
		return eRsLayoutSpawnResult.None;
	}

	public class FriendSlotData : RsUILayoutItem.DrawData
	{
		public RsFriendInfo friendInfo;

		public ValrinorFriendInfo valrinorFriendInfo;

		/// <summary>
		/// Leaves both records null, so the slot draws nothing and a click opens no box.
		/// </summary>
		public FriendSlotData()
		{
		}

		public FriendSlotData(RsFriendInfo friendInfo)
		{
			this.friendInfo = friendInfo;
		}

		public FriendSlotData(ValrinorFriendInfo valrinorFriendInfo)
		{
			this.valrinorFriendInfo = valrinorFriendInfo;
		}
	}
}
