/*
 * Wraps one Kakao friend entry, optionally paired with that friend's game brief profile. From this
 * it works out what the friend list can offer: follow a registered player or invite a non-user.
 * The display name and image prefer the game profile when one is present. code starts at 0 in both
 * constructors. The values -531, -532 and -504 each switch off one invite check. SocialFriendState
 * combines all of these into one of the four state values.
 */
using UnityEngine;
using Valrinor.SDK.Kakao;

namespace ZenteDex.GameContext {
    public class SocialFriendInfo
	{
        /// <summary>
        /// Follow and Invite are the actions available; the _Disable values show the action cannot
        /// be used.
        /// </summary>
        public enum state { Follow_Disable , Invite_Disable , Invite , Follow };

		public long			id;
		private bool		isAllowMsg;
		private bool		isAppRegistered;		// 게임 앱 사용자인지, true (앱 사용자), false (비사용자)
		public string	    playerId;		// 게임 플레이어 아이디
		private string	    profileNickname;	// 친구 프로필 닉네임
		private string	    profileThumbnailImage;	// 프로필 섬네일 이미지
		public long	    serviceUserId;		// 서비스 이용자 ID
		public string		talkOs;			// 카카오톡이 설치된 단말기 OS, "ios" or "android"
		public string		uuid;     		// 사용자 uuid
        public int code;// error code

        public ZenteDex.Network.UserBriefProfile socialBriefProfile;

        bool m_Isfollow;


        //생성자
		public SocialFriendInfo(NZKakaoFriendInfo friendInfo, ZenteDex.Network.UserBriefProfile socialBriefProfile, bool IsCheckInviteTime )
		{
            this.nzKakaoFriendInfo = friendInfo;
			this.id = friendInfo.id;
			this.isAllowMsg = friendInfo.isAllowMsg;
			this.isAppRegistered= friendInfo.isAppRegistered ;
			this.playerId = friendInfo.playerId;
			this.profileNickname = friendInfo.profileNickname;
			this.profileThumbnailImage = friendInfo.profileThumbnailImage;
			this.serviceUserId = friendInfo.serviceUserId;
			this.talkOs = friendInfo.talkOs;
			this.uuid = friendInfo.uuid;
            this.code = 0;
            this.socialBriefProfile = socialBriefProfile;
            this.IsCheckInviteTime = IsCheckInviteTime;
        }

        /// <summary>
        /// Takes its values directly rather than from a Kakao object, so nzKakaoFriendInfo and
        /// socialBriefProfile stay null. The invite-time flag comes from
        /// RsUtil.IsPossibleInviteFriend for the uuid.
        /// </summary>
        public SocialFriendInfo( long id, string uuid, bool isAllowMsg, bool isAppRegistered, string profileNickname, bool IsCheckInviteTime = true,
            string profileThumbnailImage = "", string playerId = "", long    serviceUserId = 0, string talkOs ="android" )
        {
            this.id = id;
            this.isAllowMsg = isAllowMsg;
            this.isAppRegistered = isAppRegistered ;
            this.playerId = playerId;
            this.profileNickname = profileNickname;
            this.profileThumbnailImage = profileThumbnailImage;
            this.serviceUserId = serviceUserId;
            this.talkOs = talkOs;
            this.uuid = uuid;
            this.code = 0;
            this.IsCheckInviteTime = RsUtil.IsPossibleInviteFriend(uuid);
        }

        /// <summary>
        /// Following is worked out from the Valrinor friend list using the brief profile's
        /// playerId. Without a brief profile, the result is false.
        /// </summary>
        public bool IsFollow
        {
            get
            {
                if (socialBriefProfile != null)
                    return CDFriend.Get.IsValrinorFriend(socialBriefProfile.playerId);
                else return false;
            }
            set { m_Isfollow = value; }
        }

		/// <summary>
		/// With a game profile, the result has the form "A(B)": the Kakao nickname A followed by
		/// the game nickname B in brackets.
		/// </summary>
		public string SocialNickname
        {
            get
            {
                if (socialBriefProfile != null)
                    return string.Format("{0}({1})", profileNickname, socialBriefProfile.nickname);
                else
                    return profileNickname;
            }
        }

        public string SocialProfileUrl
        {
            get
            {
                if (socialBriefProfile != null)
                    return socialBriefProfile.profileUrl;
                else
                    return profileThumbnailImage;
            }
        }
        /// <summary>
        /// Counts as registered only when Kakao reports an app user and a game brief profile is
        /// also attached.
        /// </summary>
        public bool IsAppRegistered
        {
            get
            {
                if (isAppRegistered && socialBriefProfile != null)
                    return true;
                else
                    return false;
            }
        }

        public bool IsAllowMsg
        {
            get
            {
                return isAllowMsg;
            }
        }

        bool m_IsCheckInviteTime;

        /// <summary>
        /// A code of -531 forces false whatever value was stored.
        /// </summary>
        public bool IsCheckInviteTime
        {
            get
            {
                if (code == -531)
                    return false;

                return m_IsCheckInviteTime;
            }
            set { m_IsCheckInviteTime = value; }
        }

        public bool IsPossibleTodayInviteCount
        {
            get
            {
                if (code == -532)
                    return false;
                else
                    return true;
            }
        }

        public bool IsSupportOS
        {
            get
            {
                if (code == -504)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// The first character of SocialNickname, or an empty string when there is no nickname.
        /// </summary>
        public string FirstWord
        {
            get
            {
                if (!string.IsNullOrEmpty(SocialNickname))
                    return SocialNickname[0].ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// A registered friend gets Follow, or Follow_Disable when already followed. A
        /// non-registered friend gets Invite_Disable if messages are not allowed, the invite-time
        /// check fails, the daily invite count is used up or the OS is not supported. Otherwise the
        /// friend gets Invite.
        /// </summary>
        public state SocialFriendState
        {
            get
            {
                if (IsAppRegistered && !IsFollow)
                    return state.Follow;
                else if (IsAppRegistered && IsFollow)
                    return state.Follow_Disable;
                else if (!IsAppRegistered)
                {
                    if (!IsAllowMsg || !IsCheckInviteTime || !IsPossibleTodayInviteCount || !IsSupportOS)
                        return state.Invite_Disable;
                }

                if (!IsAppRegistered && IsAllowMsg)
                    return state.Invite;
                else
                    return state.Invite_Disable;
            }
        }

        /// <summary>
        /// Set only by the constructor that takes a Kakao friend object; the other constructor
        /// leaves it null.
        /// </summary>
        public NZKakaoFriendInfo nzKakaoFriendInfo = null;
    };

}
