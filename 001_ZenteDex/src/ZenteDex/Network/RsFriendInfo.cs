/*
 * Builds, from two RsDBUser records, the view one user gets of another. It copies the other user's
 * profile fields as they are now and adds relation flags read from both friend lists.
 * GetMainProfileUrl then picks one of the three stored image URLs.
 */
using System;

namespace ZenteDex.Network
{
    /// <summary>
    /// Another user as the local (Client) server shows him to myUser: his profile and look, and
    /// the relation between the two (follow, favourite, block, hearts left today).
    /// </summary>
    public class RsFriendInfo
    {
        public enum eGender
        {
            None,
            Male,
            FeMale,
        }

        public enum eFollowState
        {
            None,
            Following,
            Follower,
            Both_Follow,
        }

        public string UserId;
        public string NickName;
        public int Level;
        public string Title;
        public string TodayMessage;
        public int Gender;
        public bool ShowBirthday;
        public DateTime Birthday;
        public int StarTree;
        public int Followers;
        public int Following;
        public int TodayVisited;
        public int MainProfileURLIdx;
        public string ProfileURL;
        public string Profile2URL;
        public string Profile3URL;
        public RsDBChar FriendChar;
        /// <summary>
        /// The building constructor never sets this, so it stays false there.
        /// </summary>
        public bool IsNpc;

        public bool IsFriend;
        public bool IsFavorite;
        public bool IsBlock;
        public bool IsRecommand;
        public bool IsLatelyVisit;
        public eFollowState FollowState;
        public int RemainHeartCount;
        public bool IsCanGetHeart;

        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        public RsFriendInfo()
        {
        }

        public RsFriendInfo(RsDBUser myUser, RsDBUser friendUser, bool isRecommand, bool isLatelyVisit)
        {
            RsDBProfile profile = friendUser.Profile;
            UserId = profile.UserID;
            NickName = profile.NickName;
            Level = friendUser.LevelInfo.UserLevel;
            Title = profile.Title;
            TodayMessage = profile.TodayMessage;
            Gender = profile.Gender;
            ShowBirthday = profile.ShowBirthday;
            Birthday = profile.Birthday;
            StarTree = profile.StarTreeID;
            Followers = profile.Followers;
            Following = profile.Following;
            TodayVisited = profile.TodayVisited;
            MainProfileURLIdx = profile.MainProfileUrlIdx;
            ProfileURL = profile.ProfileUrl;
            Profile2URL = profile.Profile2Url;
            Profile3URL = profile.Profile3Url;
            FriendChar = friendUser.Char;

            // IsFriend means myUser follows this user; it drives both FollowState and
            // IsCanGetHeart.
            IsFriend = myUser.Friend.IsFollowFriend(UserId);
            IsFavorite = myUser.Friend.IsFavoriteFriend(UserId);
            IsBlock = myUser.Friend.IsBlockFriend(UserId);
            IsRecommand = isRecommand;
            IsLatelyVisit = isLatelyVisit;

            // Whether the other user follows myUser: both directions give Both_Follow, only
            // myUser's gives Following, only theirs gives Follower, and neither gives None.
            bool isFollower = friendUser.Friend.IsFollowFriend(myUser.Profile.UserID);
            if (IsFriend)
                FollowState = isFollower ? eFollowState.Both_Follow : eFollowState.Following;
            else
                FollowState = isFollower ? eFollowState.Follower : eFollowState.None;

            // Hearts left today = the daily cap per friend less the hearts already taken from him.
            var acquired = myUser.Friend.GetAcquireHeartInfo(UserId);
            // Example: with a cap of 3 and one heart taken, 2 remain; no record counts as none
            // taken.
            RemainHeartCount = RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND - (acquired != null ? acquired.Count : 0);
            // Requires that myUser follows this user and that at least one heart remains today.
            IsCanGetHeart = IsFriend && RemainHeartCount > 0;
        }

        public string GetMainProfileUrl()
        {
            // Indexes run from 1; 0 or any other value gives an empty string.
            switch (MainProfileURLIdx)
            {
                case 1:
                    return ProfileURL;
                case 2:
                    return Profile2URL;
                case 3:
                    return Profile3URL;
            }
            return string.Empty;
        }
    }
}
