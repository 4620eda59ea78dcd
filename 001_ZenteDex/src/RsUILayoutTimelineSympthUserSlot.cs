/*
 * Lists one user who liked a timeline entry, with nickname, level and profile photo. A click opens
 * the own profile window when the id matches the local user, and otherwise requests that player's
 * profile with id and nickname.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUILayoutTimelineSympthUserSlot : RsUILayoutDrawItem
{
	public UILabel nickname;
	public UILabel level;
	public RsUIUrlImageLoader photo;

	public class SlotData : RsUILayoutItem.DrawData
	{
		/// <summary>
		/// Used only by the click handler; it is never displayed.
		/// </summary>
		public string playerId;
		public string nickname;
		public string profileUrl;
		public int level;

		public SlotData()
		{

		}

		/// <summary>
		/// Copies the fields out of the BriefPlayer, so the slot keeps no reference to it.
		/// </summary>
		public SlotData(BriefPlayer player, int nlevel)
		{
			playerId = player.playerId;
			nickname = player.nickname;
			profileUrl = player.profileUrl;
			level = player.level;
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		if (owner.mDrawData != null)
		{
			SlotData Data = owner.mDrawData as SlotData;
			if (Data != null)
			{
				nickname.text = Data.nickname;
				level.text = Data.level.ToString();
				RsUtil.SetProfileImage(Data.profileUrl, photo, null, true, true, null, true);
			}
		}

		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
			SlotData Data = OwnerDrawData as SlotData;
			if (Data != null)
			{
				if (Data.playerId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
				}
				else
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(Data.playerId, Data.nickname), 100, 0);
				}
			}
		}
	}
}
