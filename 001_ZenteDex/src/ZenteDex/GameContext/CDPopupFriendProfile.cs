/*
 * Holds the bindable state of a friend's profile popup and fills it from one of two friend
 * records. SetFriendProfile reads an RsFriendInfo, and SetValrinorFriendProfile reads a
 * ValrinorFriendInfo plus a visit count passed in separately. Both fill methods write every value
 * through the plain accessors, which forward to the Property objects. The two UpdateByEditFriend
 * overloads refresh only the counters after a friend edit. One shared instance is reached through
 * Get, so each fill overwrites whatever the previous friend left behind.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
namespace ZenteDex.GameContext
{
	/// <summary>
	/// View-model for the friend profile popup, filled either from an RsFriendInfo or from a
	/// ValrinorFriendInfo. Each bound value is a Property or PropertySafeInt so the UI sees every
	/// change made through the plain accessors.
	/// </summary>
	public class CDPopupFriendProfile : Context
	{
		/// <summary>
		/// Backing field for Get; it stays null until the first call to Get.
		/// </summary>
		private static CDPopupFriendProfile m_instance = null;

		private readonly Property<string> _privateNickNameProperty = new Property<string>();

		private readonly Property<string> _privateTitleProperty = new Property<string>();

		private readonly Property<string> _privateTodayMessageProperty = new Property<string>();

		private readonly PropertySafeInt _privateUserLevelProperty = new PropertySafeInt();

		private readonly Property<bool> _privateIsFavoriteProperty = new Property<bool>();

		private readonly Property<bool> _privateIsFriendProperty = new Property<bool>();

		private readonly Property<bool> _privateIsBlockProperty = new Property<bool>();

		private readonly PropertySafeInt _privateGenderProperty = new PropertySafeInt();

		private readonly Property<string> _privateAgeProperty = new Property<string>();

		private readonly Property<bool> _privateIsProfileUrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsProfile2UrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsProfile3UrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsMainProfileUrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsMainProfile2UrlProperty = new Property<bool>();

		private readonly Property<bool> _privateIsMainProfile3UrlProperty = new Property<bool>();

		private readonly PropertySafeInt _privateFollowersProperty = new PropertySafeInt();

		private readonly PropertySafeInt _privateFollowingProperty = new PropertySafeInt();

		private readonly PropertySafeInt _privateTodayVisitedProperty = new PropertySafeInt();

		private readonly Property<bool> _privateIsFriendHomeProperty = new Property<bool>();

		/// <summary>
		/// Defaults to false; SetFriendProfile and SetValrinorFriendProfile each overwrite it from
		/// the friend record.
		/// </summary>
		private readonly Property<bool> _privateIsLatelyVisitProperty = new Property<bool>();

		/// <summary>
		/// Only SetValrinorFriendProfile assigns this; SetFriendProfile leaves the previous id in
		/// place.
		/// </summary>
		public string CurrentPlayerId = string.Empty;

		/// <summary>
		/// Creates the shared instance on first access and returns that same one afterwards; the
		/// public constructor still allows separate instances that Get never returns.
		/// </summary>
		public static CDPopupFriendProfile Get
		{
			get
			{
				if (CDPopupFriendProfile.m_instance == null)
				{
					CDPopupFriendProfile.m_instance = new CDPopupFriendProfile();
				}
				return CDPopupFriendProfile.m_instance;
			}
		}

		public Property<string> NickNameProperty
		{
			get
			{
				return this._privateNickNameProperty;
			}
		}

		public string NickName
		{
			get
			{
				return this.NickNameProperty.GetValue();
			}
			set
			{
				this.NickNameProperty.SetValue(value);
			}
		}

		public Property<string> TitleProperty
		{
			get
			{
				return this._privateTitleProperty;
			}
		}

		public string Title
		{
			get
			{
				return this.TitleProperty.GetValue();
			}
			set
			{
				this.TitleProperty.SetValue(value);
			}
		}

		public Property<string> TodayMessageProperty
		{
			get
			{
				return this._privateTodayMessageProperty;
			}
		}

		public string TodayMessage
		{
			get
			{
				return this.TodayMessageProperty.GetValue();
			}
			set
			{
				this.TodayMessageProperty.SetValue(value);
			}
		}

		public PropertySafeInt UserLevelProperty
		{
			get
			{
				return this._privateUserLevelProperty;
			}
		}

		public int UserLevel
		{
			get
			{
				return this.UserLevelProperty.GetValue();
			}
			set
			{
				this.UserLevelProperty.SetValue(value);
			}
		}

		public Property<bool> IsFavoriteProperty
		{
			get
			{
				return this._privateIsFavoriteProperty;
			}
		}

		public bool IsFavorite
		{
			get
			{
				return this.IsFavoriteProperty.GetValue();
			}
			set
			{
				this.IsFavoriteProperty.SetValue(value);
			}
		}

		public Property<bool> IsFriendProperty
		{
			get
			{
				return this._privateIsFriendProperty;
			}
		}

		public bool IsFriend
		{
			get
			{
				return this.IsFriendProperty.GetValue();
			}
			set
			{
				this.IsFriendProperty.SetValue(value);
			}
		}

		public Property<bool> IsBlockProperty
		{
			get
			{
				return this._privateIsBlockProperty;
			}
		}

		public bool IsBlock
		{
			get
			{
				return this.IsBlockProperty.GetValue();
			}
			set
			{
				this.IsBlockProperty.SetValue(value);
			}
		}

		public PropertySafeInt GenderProperty
		{
			get
			{
				return this._privateGenderProperty;
			}
		}

		public int Gender
		{
			get
			{
				return this.GenderProperty.GetValue();
			}
			set
			{
				this.GenderProperty.SetValue(value);
			}
		}

		public Property<string> AgeProperty
		{
			get
			{
				return this._privateAgeProperty;
			}
		}

		public string Age
		{
			get
			{
				return this.AgeProperty.GetValue();
			}
			set
			{
				this.AgeProperty.SetValue(value);
			}
		}

		public Property<bool> IsProfileUrlProperty
		{
			get
			{
				return this._privateIsProfileUrlProperty;
			}
		}

		public bool IsProfileUrl
		{
			get
			{
				return this.IsProfileUrlProperty.GetValue();
			}
			set
			{
				this.IsProfileUrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsProfile2UrlProperty
		{
			get
			{
				return this._privateIsProfile2UrlProperty;
			}
		}

		public bool IsProfile2Url
		{
			get
			{
				return this.IsProfile2UrlProperty.GetValue();
			}
			set
			{
				this.IsProfile2UrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsProfile3UrlProperty
		{
			get
			{
				return this._privateIsProfile3UrlProperty;
			}
		}

		public bool IsProfile3Url
		{
			get
			{
				return this.IsProfile3UrlProperty.GetValue();
			}
			set
			{
				this.IsProfile3UrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsMainProfileUrlProperty
		{
			get
			{
				return this._privateIsMainProfileUrlProperty;
			}
		}

		public bool IsMainProfileUrl
		{
			get
			{
				return this.IsMainProfileUrlProperty.GetValue();
			}
			set
			{
				this.IsMainProfileUrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsMainProfile2UrlProperty
		{
			get
			{
				return this._privateIsMainProfile2UrlProperty;
			}
		}

		public bool IsMainProfile2Url
		{
			get
			{
				return this.IsMainProfile2UrlProperty.GetValue();
			}
			set
			{
				this.IsMainProfile2UrlProperty.SetValue(value);
			}
		}

		public Property<bool> IsMainProfile3UrlProperty
		{
			get
			{
				return this._privateIsMainProfile3UrlProperty;
			}
		}

		public bool IsMainProfile3Url
		{
			get
			{
				return this.IsMainProfile3UrlProperty.GetValue();
			}
			set
			{
				this.IsMainProfile3UrlProperty.SetValue(value);
			}
		}

		public PropertySafeInt FollowersProperty
		{
			get
			{
				return this._privateFollowersProperty;
			}
		}

		public int Followers
		{
			get
			{
				return this.FollowersProperty.GetValue();
			}
			set
			{
				this.FollowersProperty.SetValue(value);
			}
		}

		public PropertySafeInt FollowingProperty
		{
			get
			{
				return this._privateFollowingProperty;
			}
		}

		public int Following
		{
			get
			{
				return this.FollowingProperty.GetValue();
			}
			set
			{
				this.FollowingProperty.SetValue(value);
			}
		}

		public PropertySafeInt TodayVisitedProperty
		{
			get
			{
				return this._privateTodayVisitedProperty;
			}
		}

		public int TodayVisited
		{
			get
			{
				return this.TodayVisitedProperty.GetValue();
			}
			set
			{
				this.TodayVisitedProperty.SetValue(value);
			}
		}

		public Property<bool> IsFriendHomeProperty
		{
			get
			{
				return this._privateIsFriendHomeProperty;
			}
		}

		public bool IsFriendHome
		{
			get
			{
				return this.IsFriendHomeProperty.GetValue();
			}
			set
			{
				this.IsFriendHomeProperty.SetValue(value);
			}
		}

		public Property<bool> IsLatelyVisitProperty
		{
			get
			{
				return this._privateIsLatelyVisitProperty;
			}
		}

		public bool IsLatelyVisit
		{
			get
			{
				return this.IsLatelyVisitProperty.GetValue();
			}
			set
			{
				this.IsLatelyVisitProperty.SetValue(value);
			}
		}

		public CDPopupFriendProfile()
		{
		}

		/// <summary>
		/// Copies an RsFriendInfo into the bound values in one pass. friendInfo must be non-null,
		/// because every member is read without the check that UpdateByEditFriend makes.
		/// </summary>
		public void SetFriendProfile(RsFriendInfo friendInfo)
		{
			this.NickName = friendInfo.NickName;
			this.Title = friendInfo.Title;
			this.TodayMessage = friendInfo.TodayMessage;
			this.UserLevel = friendInfo.Level;
			this.IsFavorite = friendInfo.IsFavorite;
			this.IsFriend = friendInfo.IsFriend;
			this.IsBlock = friendInfo.IsBlock;
			this.Gender = friendInfo.Gender;
			// Shows "?" when the friend hides the birthday; otherwise RsUtil.GetAgeText turns the
			// stored Birthday into the displayed text.
			this.Age = ((!friendInfo.ShowBirthday) ? "?" : RsUtil.GetAgeText(friendInfo.Birthday));
			// MainProfileURLIdx picks which of the three slots holds the main photo; a value
			// outside 1 to 3 leaves all three main flags false.
			this.IsMainProfileUrl = (friendInfo.MainProfileURLIdx == 1);
			this.IsMainProfile2Url = (friendInfo.MainProfileURLIdx == 2);
			this.IsMainProfile3Url = (friendInfo.MainProfileURLIdx == 3);
			// These read the main flags back through their getters, so the main flags must be set
			// first. A slot counts as an extra photo only when its URL is non-empty and it is not
			// the main one. Example: MainProfileURLIdx 2 with all three URLs set gives
			// IsMainProfile2Url true, IsProfileUrl and IsProfile3Url true, and IsProfile2Url
			// false.
			this.IsProfileUrl = (!string.IsNullOrEmpty(friendInfo.ProfileURL) && !this.IsMainProfileUrl);
			this.IsProfile2Url = (!string.IsNullOrEmpty(friendInfo.Profile2URL) && !this.IsMainProfile2Url);
			this.IsProfile3Url = (!string.IsNullOrEmpty(friendInfo.Profile3URL) && !this.IsMainProfile3Url);
			this.Followers = friendInfo.Followers;
			this.Following = friendInfo.Following;
			this.TodayVisited = friendInfo.TodayVisited;
			this.IsLatelyVisit = friendInfo.IsLatelyVisit;
		}

		/// <summary>
		/// Refreshes only the three counters after a friend edit; a null friendInfo is ignored and
		/// leaves every value as it was.
		/// </summary>
		public void UpdateByEditFriend(RsFriendInfo friendInfo)
		{
			if (friendInfo != null)
			{
				this.Followers = friendInfo.Followers;
				this.Following = friendInfo.Following;
				this.TodayVisited = friendInfo.TodayVisited;
			}
		}

		/// <summary>
		/// Fills the popup from ValrinorFriendInfo. A null info or profile logs an error and returns
		/// with every field unchanged.
		/// </summary>
		public void SetValrinorFriendProfile(ValrinorFriendInfo friendInfo, int todayVisitCount)
		{
			if (friendInfo == null || friendInfo.profile == null)
			{
				RsDebug.LogError("CDPopupFriendProfile.SetFriendProfile() ValrinorFriendInfo is Null!", new object[0]);
				return;
			}
			this.CurrentPlayerId = friendInfo.profile.playerId;
			this.NickName = friendInfo.profile.nickname;
			// This record carries a title id, so RsUtil.GetTitle looks up the text, where
			// SetFriendProfile takes Title as it stands.
			this.Title = RsUtil.GetTitle(friendInfo.profile.titleId);
			this.TodayMessage = friendInfo.profile.todayWord;
			this.UserLevel = friendInfo.profile.level;
			// False whenever socialInfo or its contents is missing, so a partial record reads as
			// not favorite instead of throwing.
			this.IsFavorite = (friendInfo.socialInfo != null && friendInfo.socialInfo.contents != null && friendInfo.socialInfo.contents.favorite);
			this.IsFriend = friendInfo.IsFriend;
			this.IsBlock = friendInfo.IsBlocked;
			this.Gender = friendInfo.profile.gender;
			// birthday here is a Unix timestamp, converted to a DateTime before the same
			// GetAgeText call used by SetFriendProfile.
			this.Age = ((!friendInfo.profile.showBirthday) ? "?" : RsUtil.GetAgeText(RsUtil.UnixTimeStampToDateTime(friendInfo.profile.birthday)));
			// This record has no slot index, so the main slot is the one whose URL equals
			// profileUrl. An empty profileUrl leaves all three flags false, and if two slot URLs
			// both equal profileUrl, both flags become true.
			this.IsMainProfileUrl = (!string.IsNullOrEmpty(friendInfo.profile.profileUrl) && friendInfo.profile.profileUrl == friendInfo.profile.profile1Url);
			this.IsMainProfile2Url = (!string.IsNullOrEmpty(friendInfo.profile.profileUrl) && friendInfo.profile.profileUrl == friendInfo.profile.profile2Url);
			this.IsMainProfile3Url = (!string.IsNullOrEmpty(friendInfo.profile.profileUrl) && friendInfo.profile.profileUrl == friendInfo.profile.profile3Url);
			// Same rule as in SetFriendProfile, and set after the main flags for the same reason:
			// each reads one of them.
			this.IsProfileUrl = (!string.IsNullOrEmpty(friendInfo.profile.profile1Url) && !this.IsMainProfileUrl);
			this.IsProfile2Url = (!string.IsNullOrEmpty(friendInfo.profile.profile2Url) && !this.IsMainProfile2Url);
			this.IsProfile3Url = (!string.IsNullOrEmpty(friendInfo.profile.profile3Url) && !this.IsMainProfile3Url);
			// When socialInfo or counts is missing, Followers and Following are left unchanged and
			// keep the previous friend's numbers on the shared instance.
			if (friendInfo.socialInfo != null && friendInfo.socialInfo.counts != null)
			{
				// Mutual friends are counted in both directions. Example: followedCount 3,
				// followCount 5 and friendCount 2 give Followers 5 and Following 7.
				this.Followers = friendInfo.socialInfo.counts.followedCount + friendInfo.socialInfo.counts.friendCount;
				this.Following = friendInfo.socialInfo.counts.followCount + friendInfo.socialInfo.counts.friendCount;
			}
			// The visit count comes from the caller, not from friendInfo.
			this.TodayVisited = todayVisitCount;
			this.IsLatelyVisit = friendInfo.IsLatelyVisit;
		}

		/// <summary>
		/// Recomputes Followers and Following with the same sums as SetValrinorFriendProfile. It
		/// does nothing unless friendInfo, socialInfo and counts are all present, and it leaves
		/// TodayVisited alone.
		/// </summary>
		public void UpdateByEditFriend(ValrinorFriendInfo friendInfo)
		{
			if (friendInfo != null && friendInfo.socialInfo != null && friendInfo.socialInfo.counts != null)
			{
				this.Followers = friendInfo.socialInfo.counts.followedCount + friendInfo.socialInfo.counts.friendCount;
				this.Following = friendInfo.socialInfo.counts.followCount + friendInfo.socialInfo.counts.friendCount;
			}
		}
	}
}
