/*
 * Draws one row in a friend add or search list from one of three data sources and handles its
 * buttons. Spawn, click and profile handlers test friendInfo, userProfile and socialFriendInfo in
 * that order, and the first non-null one is used. The first two show level, nickname and an add or
 * remove button, and clicks send add or remove friend requests. Social friends show invite or
 * follow widgets from their derived state. Clicks may ask before sending a Kakao invite, explain
 * why an invite is disabled, or send a follow request. UpdateSlotAfterFollow and
 * UpdateSlotAfterInvite change the social friend's fields and redraw those widgets without
 * respawning.
 */
using UnityEngine;
using ZenteDex.Network;

/// <summary>
/// Friend_AddSlot Layout
/// </summary>
public class RsUILayoutFriendAddSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Each constructor fills exactly one source; the parameterless one leaves all three null, so
    /// spawn and clicks then do nothing except the update-info call.
    /// </summary>
    public class FriendSlotData : RsUILayoutItem.DrawData
    {
        public RsFriendInfo friendInfo = null;
        /// <summary>
        /// Used only with userProfile; the friendInfo source has its own IsFriend.
        /// </summary>
        public bool IsFriend = false;
        public UserProfile userProfile = null;
        public ZenteDex.GameContext.SocialFriendInfo socialFriendInfo = null;

        public FriendSlotData() { }
        public FriendSlotData(RsFriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
        }

        public FriendSlotData(UserProfile userProfile, bool IsFriend)
        {
            this.userProfile = userProfile;
            this.IsFriend = IsFriend;
        }

        public FriendSlotData(ZenteDex.GameContext.SocialFriendInfo socialFriendInfo)
        {
            this.socialFriendInfo = socialFriendInfo;
        }
    }

    public UILabel m_FriendNickNameLabel;
    public UILabel m_FriendLevelLabel;
    public UIWidget m_AddFriendWidget;
    public UIWidget m_RemoveFriendWidget;
    public UIWidget m_InviteFriendWidget;
    public UIWidget m_FollowDisableWidget;
    public UIWidget m_InviteDisableWidget;

    public RsUIUrlImageLoader m_UrlLoader;
    public UISprite m_DefaultProfileSprite;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            // The as cast yields null for other draw data types, which skips every branch.
            FriendSlotData MyDrawData = owner.mDrawData as FriendSlotData;
            if (MyDrawData != null && MyDrawData.friendInfo != null)
            {
                RsUtil.SetActive(m_FriendLevelLabel, true);
                RsUtil.SetLabelText(m_FriendLevelLabel, MyDrawData.friendInfo.Level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, MyDrawData.friendInfo.NickName);
                // Add and remove widgets are exclusive on the friend flag; invite and disabled
                // widgets stay hidden for this source.
                RsUtil.SetActive(m_AddFriendWidget, !MyDrawData.friendInfo.IsFriend);
                RsUtil.SetActive(m_RemoveFriendWidget, MyDrawData.friendInfo.IsFriend);
                RsUtil.SetActive(m_InviteFriendWidget, false);
                RsUtil.SetActive(m_FollowDisableWidget, false);
                RsUtil.SetActive(m_InviteDisableWidget, false);
                RsUtil.SetProfileImage(MyDrawData.friendInfo, m_UrlLoader, m_DefaultProfileSprite);
            }
            else if (MyDrawData != null && MyDrawData.userProfile != null)
            {
                RsUtil.SetActive(m_FriendLevelLabel, true);
                RsUtil.SetLabelText(m_FriendLevelLabel, MyDrawData.userProfile.level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, MyDrawData.userProfile.nickname);
                RsUtil.SetActive(m_AddFriendWidget, !MyDrawData.IsFriend);
                RsUtil.SetActive(m_RemoveFriendWidget, MyDrawData.IsFriend);
                RsUtil.SetActive(m_InviteFriendWidget, false);
                RsUtil.SetActive(m_FollowDisableWidget, false);
                RsUtil.SetActive(m_InviteDisableWidget, false);
                RsUtil.SetProfileImage(MyDrawData.userProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true, null, true);
            }
            else if (MyDrawData != null && MyDrawData.socialFriendInfo != null)
            {
                // Each of the four social widgets is shown only for its own state value; the
                // remove widget is always hidden for social friends.
                ZenteDex.GameContext.SocialFriendInfo.state FriendState = MyDrawData.socialFriendInfo.SocialFriendState;

                RsUtil.SetActive(m_RemoveFriendWidget, false);
                RsUtil.SetActive(m_InviteFriendWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Invite);
                RsUtil.SetActive(m_InviteDisableWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Invite_Disable);
                RsUtil.SetActive(m_AddFriendWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Follow);
                RsUtil.SetActive(m_FollowDisableWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Follow_Disable);

                // Only app-registered social friends show a level, taken from their brief profile.
                // The others hide the level label and load the picture with both of the first two
                // flags false.
                if (MyDrawData.socialFriendInfo.IsAppRegistered)
                {
                    RsUtil.SetActive(m_FriendLevelLabel, true);
                    RsUtil.SetLabelText(m_FriendLevelLabel, MyDrawData.socialFriendInfo.socialBriefProfile.level.ToString());
                    RsUtil.SetProfileImage(MyDrawData.socialFriendInfo.SocialProfileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true, null, true);
                }
                else
                {
                    RsUtil.SetActive(m_FriendLevelLabel, false);
                    RsUtil.SetProfileImage(MyDrawData.socialFriendInfo.SocialProfileUrl, m_UrlLoader, m_DefaultProfileSprite, false, false, null, true);
                }
                RsUtil.SetLabelText(m_FriendNickNameLabel, MyDrawData.socialFriendInfo.SocialNickname);
            }
        }

        // Runs after every spawn, whichever branch was taken and even when there is no draw data.
        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
        base.OnUpdateDrawItem(layoutItem);
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData MyDrawData = OwnerDrawData as FriendSlotData;
            if (MyDrawData != null && MyDrawData.friendInfo != null)
            {
                if (MyDrawData.friendInfo.IsFriend)
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(MyDrawData.friendInfo.UserId, REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend, MyDrawData.friendInfo.NickName));
                }
                else
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(MyDrawData.friendInfo.UserId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, MyDrawData.friendInfo.NickName));
                }
            }
            else if (MyDrawData != null && MyDrawData.userProfile != null)
            {
                if (MyDrawData.IsFriend)
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(MyDrawData.userProfile.playerId, REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend, MyDrawData.userProfile.nickname));
                }
                else
                {
                    RsTask.Get.Request(RsRequest._Edit_Friend(MyDrawData.userProfile.playerId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, MyDrawData.userProfile.nickname));
                }
            }
            else if (MyDrawData != null && MyDrawData.socialFriendInfo != null)
            {
                switch (MyDrawData.socialFriendInfo.SocialFriendState)
                {
                    case ZenteDex.GameContext.SocialFriendInfo.state.Invite:
                        // Invite asks for confirmation first; the answer arrives in
                        // Res_SendKaKaoMessage.
                        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Ask, Res_SendKaKaoMessage, MyDrawData.socialFriendInfo.SocialNickname);
                        break;
                    case ZenteDex.GameContext.SocialFriendInfo.state.Invite_Disable:

                        // The first failing check picks the message, in order: OS support, message
                        // permission, daily invite count, then invite wait time. If all pass, no
                        // message is shown.
                        if (!MyDrawData.socialFriendInfo.IsSupportOS)
                            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Kakao_Invite_Failed_OS);
                        else if (!MyDrawData.socialFriendInfo.IsAllowMsg)
                            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Failed, null, MyDrawData.socialFriendInfo.SocialNickname);
                        else if (!MyDrawData.socialFriendInfo.IsPossibleTodayInviteCount)
                            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Failed_DailyLimit);
                        else if (!MyDrawData.socialFriendInfo.IsCheckInviteTime)
                            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Failed_Waiting, null, RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY);
                        break;
                    case ZenteDex.GameContext.SocialFriendInfo.state.Follow:
                        // Follow sends a follow request; Follow_Disable and any other state do
                        // nothing on click.
                        RsTask.Get.Request(RsRequest._FollowSocilFriend(MyDrawData.socialFriendInfo.playerId));
                        break;


                }

            }
        }
    }

    void Res_SendKaKaoMessage(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
    {
        switch (result)
        {
            case ZenteDex.GameData.Type_MessageBoxResult.Yes:
                // Draw data is read when the answer arrives, not when the box was opened.
                if (OwnerDrawData != null)
                {
                    FriendSlotData MyDrawData = OwnerDrawData as FriendSlotData;
                    if (MyDrawData != null && MyDrawData.socialFriendInfo != null)
                    {
                        RsPlatformMgr.Get.KaKaoInviteSendMessage(MyDrawData.socialFriendInfo.nzKakaoFriendInfo);
                    }
                }
                // Any answer other than Yes is ignored.
                break;
        }
    }

    public void UpdateSlotAfterFollow()
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData MyDrawData = OwnerDrawData as FriendSlotData;
            if (MyDrawData != null && MyDrawData.socialFriendInfo != null)
            {
                // IsFollow is set before the state is read again, so the widgets redraw from the
                // followed state; level, name and picture are left as they are.
                MyDrawData.socialFriendInfo.IsFollow = true;
                ZenteDex.GameContext.SocialFriendInfo.state FriendState = MyDrawData.socialFriendInfo.SocialFriendState;
                RsUtil.SetActive(m_InviteFriendWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Invite);
                RsUtil.SetActive(m_InviteDisableWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Invite_Disable);
                RsUtil.SetActive(m_AddFriendWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Follow);
                RsUtil.SetActive(m_FollowDisableWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Follow_Disable);
            }
        }
    }

    public void UpdateSlotAfterInvite(int code)
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData MyDrawData = OwnerDrawData as FriendSlotData;
            if (MyDrawData != null && MyDrawData.socialFriendInfo != null)
            {
                // The result code is stored, and a zero code also sets IsCheckInviteTime false.
                // The state is then read again. In OnDrawItemClick's Invite_Disable path this
                // leads to the wait-time message, once the earlier checks pass.
                MyDrawData.socialFriendInfo.code = code;
                if (code == 0)
                {
                    MyDrawData.socialFriendInfo.IsCheckInviteTime = false;
                }
                ZenteDex.GameContext.SocialFriendInfo.state FriendState = MyDrawData.socialFriendInfo.SocialFriendState;
                RsUtil.SetActive(m_InviteFriendWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Invite);
                RsUtil.SetActive(m_InviteDisableWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Invite_Disable);
                RsUtil.SetActive(m_AddFriendWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Follow);
                RsUtil.SetActive(m_FollowDisableWidget, FriendState == ZenteDex.GameContext.SocialFriendInfo.state.Follow_Disable);
            }
        }
    }

    /// <summary>
    /// The friendInfo and userProfile sources open a profile here. The socialFriendInfo source does nothing.
    /// </summary>
    public void OnButton_ShowProfilePopup()
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData MyDrawData = OwnerDrawData as FriendSlotData;
            if (MyDrawData != null && MyDrawData.friendInfo != null)
            {
                // The nickname is sent along with the user id for both sources.
                RsTask.Get.Request(RsRequest._GetUserProfile(MyDrawData.friendInfo.UserId, MyDrawData.friendInfo.NickName));
            }
            else if (MyDrawData != null && MyDrawData.userProfile != null)
            {
                RsTask.Get.Request(RsRequest._GetUserProfile(MyDrawData.userProfile.playerId, MyDrawData.userProfile.nickname));

            }
        }
    }
}
