/*
 * Keeps a player's profile, currencies and decoration points as EZData properties. Server data
 * arrives through the SetByDB overloads and SetDecoPoint, which write through the public setters.
 * Those setters then update derived values: Cash from its free and paid parts, the heart-max flag,
 * and the clamped decoration percentage. Gold, Heart and Cash are also pushed to a HUD display
 * held only by a weak reference. Add*, PaymentPrice and SellPrice change currency through the same
 * setters, so every balance change reaches the HUD.
 */
#pragma warning disable 1591
using System;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDProfile : EZData.Context
    {
        /// <summary>
        /// Static, so one UserMoney is shared by both GetAdjustValue overloads and by every
        /// CDProfile; each call overwrites the previous result.
        /// </summary>
        protected static UserMoney adjust = new UserMoney();

        /// <summary>
        /// Raw decoration info from the server, kept next to the unpacked point properties;
        /// SetByDB(UserInfo) overwrites it even with null.
        /// </summary>
        public DecoInfo ServerDecoInfo;
        /// <summary>
        /// Copied unchanged from UserGameData.dailyResetTime and not read anywhere in this class.
        /// </summary>
        public long dailyResetTime;

        /// <summary>
        /// Weak, so this profile never keeps a HUD display alive; read it through HudDisplay, which
        /// returns null once the target is gone.
        /// </summary>
        protected WeakReference mWeakHudDisplay;

        private readonly EZData.Property<string> _privateUserIDProperty = new EZData.Property<string>();

        private readonly EZData.Property<string> _privateNickNameProperty = new EZData.Property<string>();

        private readonly EZData.Property<string> _privateTodayMessageProperty = new EZData.Property<string>();

        private readonly PropertySafeInt64 _privateGoldProperty = new PropertySafeInt64();

        private readonly PropertySafeInt _privateHeartProperty = new PropertySafeInt();

        private readonly EZData.Property<bool> _privateIsHeartMaxProperty = new EZData.Property<bool>();

        private readonly PropertySafeInt _privateCash_FreeProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateCash_PayProperty = new PropertySafeInt();

        /// <summary>
        /// Derived total written by the Cash_Free and Cash_Pay setters; 64-bit so the sum of two
        /// ints cannot overflow.
        /// </summary>
        private readonly PropertySafeInt64 _privateCashProperty = new PropertySafeInt64();

        private readonly PropertySafeInt _privateDecoBonusRateProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateDecoPointProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privatePlusDecoPointProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateMinusDecoPointProperty = new PropertySafeInt();

        /// <summary>
        /// AbsCurDecoPoint, AbsMaxDecoPoint and DecoPointPercent are computed from DecoPoint and
        /// PlusDecoPoint, not taken from server data.
        /// </summary>
        private readonly EZData.Property<int> _privateAbsCurDecoPointProperty = new EZData.Property<int>();

        private readonly EZData.Property<int> _privateAbsMaxDecoPointProperty = new EZData.Property<int>();

        private readonly EZData.Property<int> _privateDecoPointPercentProperty = new EZData.Property<int>();

        private readonly PropertySafeInt _privateMainProfileUrlIdxProperty = new PropertySafeInt();

        private readonly EZData.Property<string> _privateMainProfileUrlProperty = new EZData.Property<string>();

        private readonly EZData.Property<string> _privateProfileUrlProperty = new EZData.Property<string>();

        private readonly EZData.Property<string> _privateProfile2UrlProperty = new EZData.Property<string>();

        private readonly EZData.Property<string> _privateProfile3UrlProperty = new EZData.Property<string>();

        private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

        /// <summary>
        /// A plain SafeInt with no EZData property, so changes to TitleID raise no binding update;
        /// Title holds the display text.
        /// </summary>
        private SafeInt m_TitleID = new SafeInt();

        private readonly PropertySafeInt _privateGenderProperty = new PropertySafeInt();

        private readonly EZData.Property<string> _privateAgeProperty = new EZData.Property<string>();
        /// <summary>
        /// Plain field read by the Age calculation in both SetByDB paths that set Age.
        /// </summary>
        public DateTime Birthday;

        private SafeInt m_StarTreeID = new SafeInt();

        private readonly PropertySafeInt _privateFollowersProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateFollowingProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateTodayVisitedProperty = new PropertySafeInt();

        private readonly EZData.Property<bool> _privateShowBirthdayProperty = new EZData.Property<bool>();

        private readonly PropertySafeInt _privateTodayFoodCountProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateTodayHeartCountProperty = new PropertySafeInt();

        /// <summary>
        /// Converted from the server's lastLoginTime Unix timestamp in SetByDB(UserProfile).
        /// </summary>
        public DateTime LastPlayTime;

        public Property<string> UserIDProperty
        {
            get
            {
                return _privateUserIDProperty;
            }
        }

        public string UserID
        {
            get
            {
                return UserIDProperty.GetValue();
            }
            set
            {
                UserIDProperty.SetValue(value);
            }
        }

        public Property<string> NickNameProperty
        {
            get
            {
                return _privateNickNameProperty;
            }
        }

        public string NickName
        {
            get
            {
                return NickNameProperty.GetValue();
            }
            set
            {
                NickNameProperty.SetValue(value);
            }
        }

        public Property<string> TodayMessageProperty
        {
            get
            {
                return _privateTodayMessageProperty;
            }
        }

        public string TodayMessage
        {
            get
            {
                return TodayMessageProperty.GetValue();
            }
            set
            {
                TodayMessageProperty.SetValue(value);
            }
        }

        public PropertySafeInt64 GoldProperty
        {
            get
            {
                return _privateGoldProperty;
            }
        }

        public long Gold
        {
            get
            {
                return GoldProperty.GetValue();
            }
            set
            {
                // The HUD gets the same value right after the property, and only if a display is
                // still alive.
                GoldProperty.SetValue(value);
 
                if(HudDisplay != null)
                    HudDisplay.Gold.SetValue(value);
            }
        }

        public PropertySafeInt HeartProperty
        {
            get
            {
                return _privateHeartProperty;
            }
        }

        public int Heart
        {
            get
            {
                return HeartProperty.GetValue();
            }
            set
            {
                HeartProperty.SetValue(value);

                // Recomputed on every heart change; for example, with a server maximum of 5,
                // setting 5 or 6 gives true and setting 4 gives false.
                IsHeartMax = value >= RsServerConstants.Get.USER_HEART_MAX ? true : false;
                if (HudDisplay != null)
                    HudDisplay.Heart.SetValue(value);
            }
        }

        public Property<bool> IsHeartMaxProperty
        {
            get
            {
                return _privateIsHeartMaxProperty;
            }
        }

        public bool IsHeartMax
        {
            get
            {
                return IsHeartMaxProperty.GetValue();
            }
            set
            {
                IsHeartMaxProperty.SetValue(value);
            }
        }

        public PropertySafeInt Cash_FreeProperty
        {
            get
            {
                return _privateCash_FreeProperty;
            }
        }

        public int Cash_Free
        {
            get
            {
                return Cash_FreeProperty.GetValue();
            }
            set
            {
                Cash_FreeProperty.SetValue(value);

                // The cast makes the addition 64-bit; with Cash_Free 100 and Cash_Pay 50 the total
                // becomes 150.
                Cash = (long)Cash_Free + Cash_Pay;
            }
        }

        public PropertySafeInt Cash_PayProperty
        {
            get
            {
                return _privateCash_PayProperty;
            }
        }

        public int Cash_Pay
        {
            get
            {
                return Cash_PayProperty.GetValue();
            }
            set
            {
                Cash_PayProperty.SetValue(value);

                Cash = (long)Cash_Free + Cash_Pay;
            }
        }

        public PropertySafeInt64 CashProperty
        {
            get
            {
                return _privateCashProperty;
            }
        }

        public long Cash
        {
            get
            {
                return CashProperty.GetValue();
            }
            set
            {
                // Both cash part setters end up here, so the HUD always shows the combined total
                // rather than either part.
                CashProperty.SetValue(value);

                if(HudDisplay != null)
                    HudDisplay.Cash.SetValue(value);
            }
        }

        public PropertySafeInt DecoBonusRateProperty
        {
            get
            {
                return _privateDecoBonusRateProperty;
            }
        }

        public int DecoBonusRate
        {
            get
            {
                return DecoBonusRateProperty.GetValue();
            }
            set
            {
                DecoBonusRateProperty.SetValue(value);
            }
        }

        public PropertySafeInt DecoPointProperty
        {
            get
            {
                return _privateDecoPointProperty;
            }
        }

        public int DecoPoint
        {
            get
            {
                return DecoPointProperty.GetValue();
            }
            set
            {
                DecoPointProperty.SetValue(value);

                // Negative balances show as 0 on the absolute scale; for example, -5 stores -5 in
                // DecoPoint but 0 in AbsCurDecoPoint.
                if(value > 0)
                    AbsCurDecoPoint = value;
                else
                    AbsCurDecoPoint = 0;
            }
        }

        public PropertySafeInt PlusDecoPointProperty
        {
            get
            {
                return _privatePlusDecoPointProperty;
            }
        }

        public int PlusDecoPoint
        {
            get
            {
                return PlusDecoPointProperty.GetValue();
            }
            set
            {
                PlusDecoPointProperty.SetValue(value);

                // A zero or negative maximum falls back to 1, so this path never leaves a zero
                // divisor for the percentage.
                if(value > 0)
                    AbsMaxDecoPoint = value;
                else
                    AbsMaxDecoPoint = 1;
            }
        }

        public PropertySafeInt MinusDecoPointProperty
        {
            get
            {
                return _privateMinusDecoPointProperty;
            }
        }

        public int MinusDecoPoint
        {
            get
            {
                return MinusDecoPointProperty.GetValue();
            }
            set
            {
                MinusDecoPointProperty.SetValue(value);
            }
        }

        public Property<int> AbsCurDecoPointProperty
        {
            get
            {
                return _privateAbsCurDecoPointProperty;
            }
        }

        public int AbsCurDecoPoint
        {
            get
            {
                return AbsCurDecoPointProperty.GetValue();
            }
            set
            {
                AbsCurDecoPointProperty.SetValue(value);

                // Integer percentage clamped to 0..100; current 30 of max 120 gives 3000 / 120 =
                // 25, and current 150 of max 100 gives 150, clamped to 100.
                if(AbsMaxDecoPoint > 0)
                    DecoPointPercent = Mathf.Clamp((AbsCurDecoPoint * 100) / AbsMaxDecoPoint, 0, 100);
                else
                    DecoPointPercent = 0;
            }
        }

        public Property<int> AbsMaxDecoPointProperty
        {
            get
            {
                return _privateAbsMaxDecoPointProperty;
            }
        }

        public int AbsMaxDecoPoint
        {
            get
            {
                return AbsMaxDecoPointProperty.GetValue();
            }
            set
            {
                AbsMaxDecoPointProperty.SetValue(value);

                // Same calculation as the current-point setter, so whichever of the two values
                // changes last produces the final percentage.
                if(AbsMaxDecoPoint > 0)
                    DecoPointPercent = Mathf.Clamp((AbsCurDecoPoint * 100) / AbsMaxDecoPoint, 0, 100);
                else
                    DecoPointPercent = 0;
            }
        }

        public Property<int> DecoPointPercentProperty
        {
            get
            {
                return _privateDecoPointPercentProperty;
            }
        }

        public int DecoPointPercent
        {
            get
            {
                return DecoPointPercentProperty.GetValue();
            }
            set
            {
                DecoPointPercentProperty.SetValue(value);
            }
        }

        public PropertySafeInt MainProfileUrlIdxProperty
        {
            get
            {
                return _privateMainProfileUrlIdxProperty;
            }
        }

        public int MainProfileUrlIdx
        {
            get
            {
                return MainProfileUrlIdxProperty.GetValue();
            }
            set
            {
                MainProfileUrlIdxProperty.SetValue(value);
            }
        }

        public Property<string> MainProfileUrlProperty
        {
            get
            {
                return _privateMainProfileUrlProperty;
            }
        }

        public string MainProfileUrl
        {
            get
            {
                return MainProfileUrlProperty.GetValue();
            }
            set
            {
                MainProfileUrlProperty.SetValue(value);
            }
        }

        public EZData.Property<string> ProfileUrlProperty
        {
            get
            {
                return _privateProfileUrlProperty;
            }
        }

        public string ProfileUrl
        {
            get
            {
                return ProfileUrlProperty.GetValue();
            }
            set
            {
                ProfileUrlProperty.SetValue(value);
            }
        }

        public Property<string> Profile2UrlProperty
        {
            get
            {
                return _privateProfile2UrlProperty;
            }
        }

        public string Profile2Url
        {
            get
            {
                return Profile2UrlProperty.GetValue();
            }
            set
            {
                Profile2UrlProperty.SetValue(value);
            }
        }

        public Property<string> Profile3UrlProperty
        {
            get
            {
                return _privateProfile3UrlProperty;
            }
        }

        public string Profile3Url
        {
            get
            {
                return Profile3UrlProperty.GetValue();
            }
            set
            {
                Profile3UrlProperty.SetValue(value);
            }
        }

        public Property<string> TitleProperty
        {
            get
            {
                return _privateTitleProperty;
            }
        }

        public string Title
        {
            get
            {
                return TitleProperty.GetValue();
            }
            set
            {
                TitleProperty.SetValue(value);
            }
        }

        public int TitleID
        {
            get
            {
                return m_TitleID.Get();
            }
            set
            {
                m_TitleID.Set(value);
            }
        }

        public PropertySafeInt GenderProperty
        {
            get
            {
                return _privateGenderProperty;
            }
        }

        public int Gender
        {
            get
            {
                return GenderProperty.GetValue();
            }
            set
            {
                GenderProperty.SetValue(value);
            }
        }

        public Property<string> AgeProperty
        {
            get
            {
                return _privateAgeProperty;
            }
        }

        public string Age
        {
            get
            {
                return AgeProperty.GetValue();
            }
            set
            {
                AgeProperty.SetValue(value);
            }
        }

        public int StarTreeID
        {
            get
            {
                return m_StarTreeID.Get();
            }
            set
            {
                m_StarTreeID.Set(value);
            }
        }

        public PropertySafeInt FollowersProperty
        {
            get
            {
                return _privateFollowersProperty;
            }
        }

        public int Followers
        {
            get
            {
                return FollowersProperty.GetValue();
            }
            set
            {
                FollowersProperty.SetValue(value);
            }
        }

        public PropertySafeInt FollowingProperty
        {
            get
            {
                return _privateFollowingProperty;
            }
        }

        public int Following
        {
            get
            {
                return FollowingProperty.GetValue();
            }
            set
            {
                FollowingProperty.SetValue(value);
            }
        }

        public PropertySafeInt TodayVisitedProperty
        {
            get
            {
                return _privateTodayVisitedProperty;
            }
        }

        public int TodayVisited
        {
            get
            {
                return TodayVisitedProperty.GetValue();
            }
            set
            {
                TodayVisitedProperty.SetValue(value);
            }
        }

        public Property<bool> ShowBirthdayProperty
        {
            get
            {
                return _privateShowBirthdayProperty;
            }
        }

        public bool ShowBirthday
        {
            get
            {
                return ShowBirthdayProperty.GetValue();
            }
            set
            {
                ShowBirthdayProperty.SetValue(value);
            }
        }

        public PropertySafeInt TodayFoodCountProperty
        {
            get
            {
                return _privateTodayFoodCountProperty;
            }
        }

        public int TodayFoodCount
        {
            get
            {
                return TodayFoodCountProperty.GetValue();
            }
            set
            {
                TodayFoodCountProperty.SetValue(value);
            }
        }

        public PropertySafeInt TodayHeartCountProperty
        {
            get
            {
                return _privateTodayHeartCountProperty;
            }
        }

        public int TodayHeartCount
        {
            get
            {
                return TodayHeartCountProperty.GetValue();
            }
            set
            {
                TodayHeartCountProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Protected: outside callers set the display only through SetHudDisplay, and setters read
        /// it here before every push.
        /// </summary>
        protected CDHudDisplay HudDisplay
        {
            get
            {
                // Returns null both when no display was set and when the weakly held one has been
                // collected.
                if(mWeakHudDisplay != null && mWeakHudDisplay.Target != null)
                {
                    return mWeakHudDisplay.Target as CDHudDisplay;
                }

                return null;
            }
            set
            {
                // A null value drops the reference, so later currency changes stop pushing to any
                // HUD.
                if(value != null)
                {
                    // A new WeakReference is made only when the target differs by reference; the
                    // same display keeps the existing wrapper.
                    if(mWeakHudDisplay == null || mWeakHudDisplay.Target != value)
                    {
                        mWeakHudDisplay = new WeakReference(value);
                    }
                    else
                    {
                        CDHudDisplay oldHudDisplay = mWeakHudDisplay.Target as CDHudDisplay;
                        if(oldHudDisplay != value)
                            mWeakHudDisplay = new WeakReference(value);
                    }
                }
                else
                {
                    mWeakHudDisplay = null;
                }
            }
        }

        /// <summary>
        /// Public entry for attaching or detaching the HUD display that Gold, Heart and Cash mirror
        /// their values to.
        /// </summary>
        public void SetHudDisplay(CDHudDisplay display)
        {
            HudDisplay = display;
        }

        public void SetByDB(RsDBProfile dbProfile)
        {
            // A null record is ignored and leaves every current value, the age text and the popup
            // untouched.
            if(dbProfile == null)
                return;

            // Target first and source second, as in CDProfileImageSlot.Clone; ShowBirthday and
            // Birthday must be filled here before the age line reads them.
            RsNetFunction.CopyTo(this, dbProfile);

            // A hidden birthday shows as "?" instead of an age.
            Age = ShowBirthday ? RsUtil.GetAgeText(Birthday) : "?";

            // Runs only after the copy and the age text are done, so the profile popup is
            // refreshed from the completed data.
            CDPopupProfile.Get.SetProfilePopup();
        }

        public void SetByDB(UserBriefProfile userBriefProfile)
        {
            // Only the ID, nickname and today's message are updated; every other field keeps its
            // previous value.
            if(userBriefProfile != null)
            {
                UserID = userBriefProfile.playerId;
                NickName = userBriefProfile.nickname;
                TodayMessage = userBriefProfile.todayWord;
            }
        }

        public void SetByDB(UserProfile userProfile)
        {
            if(userProfile != null)
            {
                UserID = userProfile.playerId;

                // All four URLs are assigned before SetMainProfileUrlIdx, which finds the index by
                // comparing the main URL with the three slots.
                MainProfileUrl = userProfile.profileUrl;
                ProfileUrl = userProfile.profile1Url;
                Profile2Url = userProfile.profile2Url;
                Profile3Url = userProfile.profile3Url;

                SetMainProfileUrlIdx();

                NickName = userProfile.nickname;
                // The display title is resolved from titleId, and the raw ID is stored next to it.
                Title = RsUtil.GetTitle(userProfile.titleId);
                TitleID = userProfile.titleId;

                TodayMessage = userProfile.todayWord;

                StarTreeID = userProfile.starTree;

                Gender = userProfile.gender;
                ShowBirthday = userProfile.showBirthday;
                // Birthday is converted before the Age line below, which reads it.
                Birthday = RsUtil.UnixTimeStampToDateTime(userProfile.birthday);
                LastPlayTime = RsUtil.UnixTimeStampToDateTime(userProfile.lastLoginTime);

                Age = ShowBirthday ? RsUtil.GetAgeText(Birthday) : "?";
            }
        }

        /// <summary>
        /// The index is stored for any value, but the main URL changes only for 1 to 3; for
        /// example, Idx 0 sets the index to 0 and keeps the old main URL.
        /// </summary>
        public void ChangeMainProfileUrlByIdx(int Idx)
        {
            MainProfileUrlIdx = Idx;
            switch(Idx)
            {
                case 1:
                    MainProfileUrl = ProfileUrl;
                    break;
                case 2:
                    MainProfileUrl = Profile2Url;
                    break;
                case 3:
                    MainProfileUrl = Profile3Url;
                    break;
            }
        }

        /// <summary>
        /// True only when all three slots are null or empty; a single filled slot makes it false.
        /// </summary>
        public bool IsEmptyProfileUrl
        {
            get
            {
                if(string.IsNullOrEmpty(ProfileUrl)
                    && string.IsNullOrEmpty(Profile2Url)
                    && string.IsNullOrEmpty(Profile3Url))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The index is re-derived right after the assignment, so the index and the main URL stay
        /// consistent.
        /// </summary>
        public void SetMainProfileUrl(string MainProfileUrl)
        {
            this.MainProfileUrl = MainProfileUrl;
            SetMainProfileUrlIdx();
        }

        /// <summary>
        /// Slots are checked in order 1, 2, 3, so when two slots hold the same URL the lower index
        /// wins.
        /// </summary>
        public void SetMainProfileUrlIdx()
        {
            // An empty main URL maps to 0, the value that GetMainProfileUrl and GetProfileUrlByIdx
            // turn into an empty string.
            if(string.IsNullOrEmpty(MainProfileUrl))
            {
                MainProfileUrlIdx = 0;
            }
            else if(MainProfileUrl == ProfileUrl)
            {
                MainProfileUrlIdx = 1;
            }
            else if(MainProfileUrl == Profile2Url)
            {
                MainProfileUrlIdx = 2;
            }
            else if(MainProfileUrl == Profile3Url)
            {
                // A main URL that matches no slot leaves MainProfileUrlIdx at its previous value.
                MainProfileUrlIdx = 3;
            }
        }

        /// <summary>
        /// Any index other than 1, 2 or 3 is ignored; MainProfileUrl and its index are not updated
        /// here even when the changed slot is the main one.
        /// </summary>
        public void SetProfileUrlByIdx(int Idx, string Url)
        {
            switch(Idx)
            {
                case 1:
                    ProfileUrl = Url;
                    break;
                case 2:
                    Profile2Url = Url;
                    break;
                case 3:
                    Profile3Url = Url;
                    break;
            }
        }

        /// <summary>
        /// Uses the same 1-based slot numbering as MainProfileUrlIdx; any other index returns an
        /// empty string.
        /// </summary>
        public string GetProfileUrlByIdx(int Idx)
        {
            switch(Idx)
            {
                case 1:
                    return ProfileUrl;
                case 2:
                    return Profile2Url;
                case 3:
                    return Profile3Url;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Valrinor returns the stored main URL as it is; other network kinds resolve it from the
        /// index.
        /// </summary>
        public string GetMainProfileUrl()
        {
            // 젤리는 서버에서 대표프로필을 쏴주니 그대로 사용
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                return MainProfileUrl;
            }

            // Index 0 or any other value outside 1..3 returns an empty string, even if
            // MainProfileUrl itself is set.
            switch(MainProfileUrlIdx)
            {
                case 1:
                    return ProfileUrl;
                case 2:
                    return Profile2Url;
                case 3:
                    return Profile3Url;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Nothing changes, including TodayVisited, when socialInfo or its counts are null.
        /// </summary>
        public void SetSocialInfo(int todayVisitCount, ValrinorSocialEntity socialInfo)
        {
            if (socialInfo != null && socialInfo.counts != null)
            {
                // Friends count on both sides; followed 3, follow 2 and friend 4 give Followers 7
                // and Following 6.
                Followers = socialInfo.counts.followedCount + socialInfo.counts.friendCount;
                Following = socialInfo.counts.followCount + socialInfo.counts.friendCount;
                TodayVisited = todayVisitCount;
            }
        }

        /// <summary>
        /// Going through the setters pushes Gold and Heart to the HUD and recomputes IsHeartMax and
        /// Cash.
        /// </summary>
        public void SetByDB(UserGameData userGameData)
        {
            if(userGameData != null)
            {
                Gold = userGameData.gold;
                Heart = userGameData.heart;
                // Cash_Free first computes Cash with the old Cash_Pay, and the next line corrects
                // the total, so the final Cash is right.
                Cash_Free = userGameData.cashFree;
                Cash_Pay = userGameData.cashPay;
                TodayFoodCount = userGameData.foodCount;
                TodayHeartCount = userGameData.heartCount;
                dailyResetTime = userGameData.dailyResetTime;
            }
        }

        /// <summary>
        /// userInfo itself must not be null because it is dereferenced at once; a null decoInfo
        /// only skips the point and bonus updates.
        /// </summary>
        public void SetByDB(UserInfo userInfo)
        {
            // DecoPoint is set before PlusDecoPoint, so the percentage is first computed with the
            // old maximum and then corrected when the maximum arrives.
            if(userInfo.decoInfo != null)
            {
                DecoPoint = userInfo.decoInfo.currentDecoPoint;
                PlusDecoPoint = userInfo.decoInfo.maxDecoPoint;
                MinusDecoPoint = userInfo.decoInfo.usedDecoPoint;
            }

            // Assigned outside the null check, so a missing decoInfo clears the previous server
            // copy while the point properties keep their values.
            ServerDecoInfo = userInfo.decoInfo;

            if(userInfo.decoInfo != null)
                DecoBonusRate = userInfo.decoInfo.decoBonusRate;

            // Both nested overloads ignore null, so a missing profile or game data section leaves
            // those values as they were.
            SetByDB(userInfo.profile);
            SetByDB(userInfo.gameData);
        }

        /// <summary>
        /// moneyVO must not be null; the values go through the setters, so the HUD, IsHeartMax and
        /// Cash all update.
        /// </summary>
        public void SetByDB(UserMoney moneyVO)
        {
            Gold = moneyVO.gold;
            Heart = moneyVO.heart;
            Cash_Free = moneyVO.cashFree;
            Cash_Pay = moneyVO.cashPay;
        }

        /// <summary>
        /// Returns server value minus local value for each currency; server gold 500 against local
        /// 450 gives +50.
        /// </summary>
        public UserMoney GetAdjustValue(UserMoney moneyVO)
        {
            // The result is the shared static adjust object, so copy it before calling either
            // GetAdjustValue overload again.
            adjust.gold = moneyVO.gold - Gold;
            adjust.heart = moneyVO.heart - Heart;
            adjust.cashFree = moneyVO.cashFree - Cash_Free;
            adjust.cashPay = moneyVO.cashPay - Cash_Pay;
            return adjust;
        }

        /// <summary>
        /// Same difference as the UserMoney overload, read from an RsDBProfile, and written into
        /// the same shared object.
        /// </summary>
        public UserMoney GetAdjustValue(RsDBProfile dbProfile)
        {
            adjust.gold = dbProfile.Gold - Gold;
            adjust.heart = dbProfile.Heart - Heart;
            adjust.cashFree = dbProfile.Cash_Free - Cash_Free;
            adjust.cashPay = dbProfile.Cash_Pay - Cash_Pay;
            return adjust;
        }

        /// <summary>
        /// Unlike GetAdjustValue, it builds a new UserMoney each call, so the caller may keep or
        /// change it.
        /// </summary>
        public UserMoney GetCurrentMoney()
        {
            UserMoney money = new UserMoney();
            money.gold = Gold;
            money.heart = Heart;
            money.cashFree = Cash_Free;
            money.cashPay = Cash_Pay;
            return money;
        }

        //서버로 부터 받은 꾸미기 정보 저장
        public void SetDecoPoint(DecoInfo decoInfo)
        {
            // A null decoInfo leaves ServerDecoInfo and every deco property unchanged, unlike
            // SetByDB(UserInfo), which clears ServerDecoInfo.
            if(decoInfo != null)
            {
                // Current points come before the maximum, so DecoPointPercent is final only after
                // PlusDecoPoint is set.
                DecoPoint = decoInfo.currentDecoPoint;
                PlusDecoPoint = decoInfo.maxDecoPoint;
                MinusDecoPoint = decoInfo.usedDecoPoint;

                ServerDecoInfo = decoInfo;

                DecoBonusRate = decoInfo.decoBonusRate;
            }
        }

        // 재화 증감을 일괄 처리하고 싶어서 추가. 각각 증감 요청과 서버로의 저장 처리는 외부에서 해줘야 함.
        public void AddPrice(long GoldValue, int CashFreeValue, int CashPayValue, int HeartValue)
        {
            // Each step uses a setter, so Cash is recomputed after each of the two cash parts and
            // every changed value reaches the HUD.
            AddGold(GoldValue);
            AddCashFree(CashFreeValue);
            AddCashPay(CashPayValue);
            AddHeart(HeartValue);
        }

        /// <summary>
        /// Tells whether adding the amount keeps DecoPoint non-negative; DecoPoint 10 with -12
        /// gives false, and with -10 gives true.
        /// </summary>
        public bool IsRangeDecoPoint(int addDecoPoint)
        {
            return (DecoPoint + addDecoPoint >= 0);
        }

        // 요청에 의해 재화 증감에 대한 내부 프로퍼티 함수 값 체인지는 여기서만 처리해야 함.
        public void AddGold(long Value)
        {
            // Goes through the Gold setter, so the HUD display gets the new value too.
            Gold += Value;
        }

        public void AddCashFree(int Value)
        {
            // Cash is recomputed from the new free amount and the current paid amount.
            Cash_Free += Value;
        }

        public void AddCashPay(int Value)
        {
            // Cash is recomputed the same way as in AddCashFree.
            Cash_Pay += Value;
        }

        public void AddHeart(int Value)
        {
            // IsHeartMax is recomputed against the server maximum.
            Heart += Value;
        }

        /// <summary>
        /// With CheckOnly true it only checks that the balance covers the price and deducts
        /// nothing; the log line is written in both modes.
        /// </summary>
        public bool PaymentPrice(Ref_PriceType priceType, int priceValue, bool CheckOnly = false)
        {
            switch(priceType)
            {
                case Ref_PriceType.GOLD:
                    // An insufficient balance returns false before any log or change; an equal
                    // balance passes.
                    if(Gold < priceValue)
                        return false;

                    RsDebug.Log("PaymentPrice Gold : {0}", priceValue);
                    if(CheckOnly == false)
                        Gold = Gold - priceValue;

                    return true;
                case Ref_PriceType.CASH:
                    // CASH can be covered by the free and paid parts together.
                    if(Cash_Free + Cash_Pay < priceValue)
                        return false;

                    RsDebug.Log("PaymentPrice Cash_Free : {0}", priceValue);
                    if(CheckOnly == false)
                    {
                        // Paid cash is spent first; with Cash_Pay 30, Cash_Free 100 and a price of
                        // 50, Cash_Pay drops to 0 and Cash_Free to 80.
                        if(Cash_Pay > priceValue)
                        {
                            Cash_Pay = Cash_Pay - priceValue;
                        }
                        else
                        {
                            // Also runs when the price equals Cash_Pay; a price of 30 with
                            // Cash_Pay 30 leaves 0 to take from Cash_Free.
                            priceValue = priceValue - Cash_Pay;
                            Cash_Pay = 0;

                            Cash_Free = Cash_Free - priceValue;
                        }
                    }

                    return true;
                case Ref_PriceType.HEART:
                    if(Heart < priceValue)
                        return false;

                    RsDebug.Log("PaymentPrice Heart : {0}", priceValue);
                    if(CheckOnly == false)
                        Heart = Heart - priceValue;

                    return true;
                // REALCASH draws only on Cash_Pay, so free cash cannot cover it.
                case Ref_PriceType.REALCASH:
                    if(Cash_Pay < priceValue)
                        return false;

                    RsDebug.Log("PaymentPrice Cash_Pay : {0}", priceValue);
                    if(CheckOnly == false)
                        Cash_Pay = Cash_Pay - priceValue;

                    return true;
            }

            // A price type not handled above fails without changing any balance.
            return false;
        }

        /// <summary>
        /// Adds the price through the setters with no range check; selling for CASH credits only
        /// the free part.
        /// </summary>
        public bool SellPrice(Ref_PriceType sellType, int sellPrice)
        {
            switch(sellType)
            {
                case Ref_PriceType.GOLD:
                    RsDebug.Log("SellPrice Gold : {0}", sellPrice);
                    Gold = Gold + sellPrice;
                    return true;
                case Ref_PriceType.CASH:
                    RsDebug.Log("SellPrice Cash_Free : {0}", sellPrice);
                    Cash_Free = Cash_Free + sellPrice;
                    return true;
                case Ref_PriceType.HEART:
                    RsDebug.Log("SellPrice Heart : {0}", sellPrice);
                    Heart = Heart + sellPrice;
                    return true;
            }

            // REALCASH and any other type not listed return false and credit nothing.
            return false;
        }
    }
}
