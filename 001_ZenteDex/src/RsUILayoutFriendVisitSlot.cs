/*
 * Shows one friend in a visit list with nickname, level, a favorite bookmark, a heart marker and a
 * marker for the user currently recorded as visited; clicking the row asks the server to visit
 * that friend. The active network kind, read on spawn and again on click, decides which of the two
 * friend records in FriendSlotData is used, so the data must be built with the constructor that
 * matches that network. Both the recent-visit marker and the click read the shared visit info
 * singleton.
 */
using UnityEngine;

using ZenteDex.Network;

public class RsUILayoutFriendVisitSlot : RsUILayoutDrawItem 
{
	public UILabel NickName;
	public UILabel Level;
	public GameObject BookMark;
	public GameObject Heart;
	public GameObject LateVisit;
	public RsUIUrlImageLoader UserPhoto;
	
	/// <summary>
	/// Each constructor fills only one of the two friend records and leaves the other null.
	/// </summary>
	public class FriendSlotData : RsUILayoutItem.DrawData
	{
		public RsFriendInfo friendInfo; //< 친구 정보
        public ZenteDex.GameContext.ValrinorFriendInfo friendInfoValrinor;
		public FriendSlotData()
		{
		}

		public FriendSlotData(RsFriendInfo friendInfo)
		{
			this.friendInfo = friendInfo;
		}

        public FriendSlotData(ZenteDex.GameContext.ValrinorFriendInfo friendInfo)
        {
            this.friendInfoValrinor = friendInfo;
        }
	}
    /// <summary>
    /// The last-visited check reads CDVisitInfo.VisitUserValrinor, which must be set along with
    /// briefProfile on both sides.
    /// </summary>
    public void UpdateSlotInfo_Valrinor(ZenteDex.GameContext.ValrinorFriendInfo fi)
    {
        NickName.text = fi.briefProfile.nickname;
        Level.text = fi.briefProfile.level.ToString();
        BookMark.SetActive(fi.IsFavorite);
        // The heart shows only when both flags hold; for example, a harvestable heart from someone
        // who is not a friend stays hidden.
        if (fi.IsFriend && fi.IsCanHarvestHeart)
        {
            Heart.SetActive(true);
        }
        else
        {
            Heart.SetActive(false);
        }
        // Compares this friend's player id with the player id of the user held in the shared visit
        // info; a match marks this slot as the user being visited.
        if (fi.briefProfile.playerId.Equals(ZenteDex.GameContext.CDVisitInfo.Get.VisitUserValrinor.briefProfile.playerId))
        {
            LateVisit.SetActive(true);
        }
        else
        {
            LateVisit.SetActive(false);
        }

        // The photo loader is optional, and no default sprite is passed, so the loader alone
        // handles the image.
        if (UserPhoto != null)
        {
            RsUtil.SetProfileImage(fi.briefProfile.profileUrl, UserPhoto, null, true, true);
        }
    }

	public void UpdateSlotInfo(RsFriendInfo fi)
	{
		NickName.text = fi.NickName;
		Level.text    = fi.Level.ToString();
		BookMark.SetActive(fi.IsFavorite);
		if (fi.IsFriend && fi.IsCanGetHeart)
		{
			Heart.SetActive(true);
		}
		else
		{
			Heart.SetActive(false);
		}
		
		if (fi.UserId.Equals(ZenteDex.GameContext.CDVisitInfo.Get.VisitUser.UserId))
		{
			LateVisit.SetActive(true);
		}
		else
		{
			LateVisit.SetActive(false);
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
		if (owner.mDrawData != null)
		{
			FriendSlotData slotData = owner.mDrawData as FriendSlotData;
			if (slotData != null)
			{
                // The branch follows the network kind, not which record the data holds.
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
                    UpdateSlotInfo_Valrinor(slotData.friendInfoValrinor);
                }
                else
                {
                    UpdateSlotInfo(slotData.friendInfo);
                }
			}
		}
		
		return eRsLayoutSpawnResult.None;
	}
	public override void OnDespawnedDrawItem() { base.OnDespawnedDrawItem(); }
	// 방문 요청
	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
			FriendSlotData slotData = OwnerDrawData as FriendSlotData;
			if (slotData != null)
			{
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
                    // Tapping the friend who is already being visited sends no request; the other
                    // network branch sends one on every tap.
                    if (ZenteDex.GameContext.CDVisitInfo.Get.VisitUserValrinor.briefProfile.playerId != slotData.friendInfoValrinor.briefProfile.playerId)
                        RsTask.Get.Request(RsRequest._User_Visit(slotData.friendInfoValrinor.briefProfile.playerId, false), 100, 0);
                }
                else
                    RsTask.Get.Request(RsRequest._User_Visit(slotData.friendInfo.UserId, false), 100, 0);
			}
		}
	}

}
