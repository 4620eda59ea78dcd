/*
 * Fills and handles taps on a profile slot in a laid-out list whose draw data carries either a
 * friend record or a visit-history entry. On spawn it loads the profile picture from whichever of
 * the two is set, checking the friend record first, and then refreshes the layout. On tap it sends
 * a visit request for that user's id, unless the id is the local player's own. A tap on a
 * visit-history entry also switches the friend-room window into its visitor state before the
 * request goes out.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex;
using ZenteDex.GameContext;


public class RsUILayoutProfileVisitSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Draw data for one slot. When both fields are set, the friend record wins in both spawn and
    /// click handling.
    /// </summary>
    public class FriendSlotData : RsUILayoutItem.DrawData
    {
        public RsFriendInfo friendInfo;
        public UserVisitHistoryEx UserVisit;

        public FriendSlotData()
        {

        }

        public FriendSlotData(RsFriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
        }

        public FriendSlotData(UserVisitHistoryEx UserVisit)
        {
            this.UserVisit = UserVisit;
        }

    }

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;


    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (null != owner.mDrawData)
        {
            // Draw data of another type casts to null here, so the picture is left as it was, but
            // the refresh below still runs.
            FriendSlotData DreaData = owner.mDrawData as FriendSlotData;
            if (DreaData != null && DreaData.friendInfo != null)
            {
                RsUtil.SetProfileImage(DreaData.friendInfo, m_UrlLoader, m_DefaultProfileSprite);
            }
            else if (DreaData != null && DreaData.UserVisit != null)
            {
                RsUtil.SetProfileImage(DreaData.UserVisit.profileUrl, m_UrlLoader, m_DefaultProfileSprite);
            }
        }

        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem ()
    {
        base.OnDespawnedDrawItem();    
    }


    public void OnDrawItemClick()
    {
        if (null != OwnerDrawData)
        {
            FriendSlotData DreaData = OwnerDrawData as FriendSlotData;
            if (DreaData != null && DreaData.friendInfo != null)
            {
                // Tapping your own slot returns before any request, so you never send a visit to
                // yourself.
                if (DreaData.friendInfo.UserId == RsNetwork.Get.UserID)
                {
                    return;
                }

                RsTask.Get.Request(RsRequest._User_Visit(DreaData.friendInfo.UserId), RsTaskRequestInfo.eLoadingIcon_Widget);
            }
            else if (DreaData != null && DreaData.UserVisit != null)
            {
                if (DreaData.UserVisit.playerId == RsNetwork.Get.UserID)
                {
                    return;
                }

                // The window state is changed before the request is sent, so it is already set
                // when the visit result arrives.
                RsUIMode.WindowFriendRoomTop.StateMyVisitor();

                RsTask.Get.Request(RsRequest._User_Visit(DreaData.UserVisit.playerId), RsTaskRequestInfo.eLoadingIcon_Widget);
            }
        }
    }

}
