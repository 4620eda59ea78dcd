/*
 * Holds the state for visiting another player's home as one shared EZData context. Bindable values
 * (friend flag, neighbour IDs and hearts, empty-list text, today's visit count) each sit in an
 * EZData.Property exposed twice: as the Property for binding and as a plain value forwarding to
 * GetValue/SetValue. UserID resolves the visited player from whichever info object is set. Plain
 * lists track friends, visitors and the field-object keys already used with this user today, and
 * the check methods cap those keys by per-friend daily maxima from RsServerConstants.
 */
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 다른 유저의 집에 방문한 정보 셋업을 위한 Context Data
    /// </summary>
    public class CDVisitInfo : EZData.Context
    {
        /// <summary>
        /// Created on first access and never replaced by this class, so all callers share one
        /// instance.
        /// </summary>
        public static CDVisitInfo Get { get { if (m_instance == null) { m_instance = new CDVisitInfo(); } return m_instance; } }

        private static CDVisitInfo m_instance = null;

        /// <summary>
        /// Either this or VisitUserValrinor identifies the visited player; UserID prefers this one
        /// when both are set.
        /// </summary>
        public Network.RsFriendInfo VisitUser;
        public ValrinorFriendInfo VisitUserValrinor;

        /// <summary>
        /// Each Property field here is readonly, so bindings to the Property objects stay valid;
        /// only their values change.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsFriendProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsFriendProperty { get { return _privateIsFriendProperty; } }
        public bool IsFriend { get { return IsFriendProperty.GetValue(); } set { IsFriendProperty.SetValue(value); } }

        private readonly EZData.Property<string> _privatePrevUserIDProperty = new EZData.Property<string>();
        public EZData.Property<string> PrevUserIDProperty { get { return _privatePrevUserIDProperty; } }
        public string PrevUserID { get { return PrevUserIDProperty.GetValue(); } set { PrevUserIDProperty.SetValue(value); } }

        private readonly EZData.Property<string> _privateNextUserIDProperty = new EZData.Property<string>();
        public EZData.Property<string> NextUserIDProperty { get { return _privateNextUserIDProperty; } }
        public string NextUserID { get { return NextUserIDProperty.GetValue(); } set { NextUserIDProperty.SetValue(value); } }

        private readonly EZData.Property<bool> _privateIsPrevUserHeartProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsPrevUserHeartProperty { get { return _privateIsPrevUserHeartProperty; } }
        public bool IsPrevUserHeart { get { return IsPrevUserHeartProperty.GetValue(); } set { IsPrevUserHeartProperty.SetValue(value); } }

        private readonly EZData.Property<bool> _privateIsNextUserHeartProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsNextUserHeartProperty { get { return _privateIsNextUserHeartProperty; } }
        public bool IsNextUserHeart { get { return IsNextUserHeartProperty.GetValue(); } set { IsNextUserHeartProperty.SetValue(value); } }

        private readonly EZData.Property<bool> _privateMyHeartFullProperty = new EZData.Property<bool>();
        public EZData.Property<bool> MyHeartFullProperty { get { return _privateMyHeartFullProperty; } }
        public bool MyHeartFull { get { return MyHeartFullProperty.GetValue(); } set { MyHeartFullProperty.SetValue(value); } }

        // 친구목록이 없음
        private readonly EZData.Property<bool> _privateIsListNoneProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsListNoneProperty { get { return _privateIsListNoneProperty; } }
        public bool IsListNone { get { return IsListNoneProperty.GetValue(); } set { IsListNoneProperty.SetValue(value); } }

        // 친구목록이 없을때의 문구
        private readonly EZData.Property<string> _privateListNoneMsgProperty = new EZData.Property<string>();
        public EZData.Property<string> ListNoneMsgProperty { get { return _privateListNoneMsgProperty; } }
        public string ListNoneMsg { get { return ListNoneMsgProperty.GetValue(); } set { ListNoneMsgProperty.SetValue(value); } }

        /// <summary>
        /// PropertySafeInt keeps the count in a SafeInt while binding like the other properties.
        /// </summary>
        private readonly PropertySafeInt _privateTodayVisitedProperty = new PropertySafeInt();
        public PropertySafeInt TodayVisitedProperty { get { return _privateTodayVisitedProperty; } }
        public int TodayVisited { get { return TodayVisitedProperty.GetValue(); } set { TodayVisitedProperty.SetValue(value); } }

        /// <summary>
        /// Lookup order: VisitUser, then the Valrinor full profile, then its brief profile. When none
        /// is set it logs an error and returns an empty string rather than null.
        /// </summary>
        public string UserID
        {
            get
            {
                if (VisitUser != null)
                {
                    return VisitUser.UserId;
                }
                else if (VisitUserValrinor != null)
                {
                    // A Valrinor entry with neither profile set falls through to the error path.
                    if (VisitUserValrinor.profile != null)
                    {
                        return VisitUserValrinor.profile.playerId;
                    }
                    else if (VisitUserValrinor.briefProfile != null)
                    {
                        return VisitUserValrinor.briefProfile.playerId;
                    }
                }

                RsDebug.LogError(eRsDebug.ContextData, "CDVisitInfo.UserID = empty.");
                return string.Empty;
            }
        }

        public List<long> AcquireObjectUniqueKeyList = new List<long>(); // 오늘날짜에 이 유저에게서 획득한 오브젝트 리스트 - 하트, 좋아요
        public List<long> EatFoodUniqueKeyList = new List<long>(); // 오늘날짜에 이 유저의 밥을 먹은 횟수
        /// <summary>
        /// When filled by SetFriendInfoList, holds only entries whose IsFriend is true.
        /// </summary>
        public List<Network.RsFriendInfo> FriendInfoList = new List<Network.RsFriendInfo>();   // 친구목록
        public List<Network.RsFriendInfo> MyVisitorList = new List<Network.RsFriendInfo>();    // 나를 방문한 친구리스트

        /// <summary>
        /// 친구목록중에서 친구인 유저만을 추출하여 리스트로 만든다.
        /// </summary>
        public void SetFriendInfoList(List<Network.RsFriendInfo> list)
        {
            // Cleared first, so each call replaces the contents instead of appending; list must
            // not be null and incoming order is kept.
            FriendInfoList.Clear();

            foreach (Network.RsFriendInfo info in list)
            {
                if (info.IsFriend)
                {
                    FriendInfoList.Add(info);
                }
            }
        }

        /// <summary>
        /// False when today's cap is reached or the key is already stored, otherwise true; a null
        /// list gives true. With a cap of 3 and keys {10, 11}: key 12 gives true, key 10 false;
        /// after a third key, any key gives false.
        /// </summary>
        public bool IsAcquireObject(long FieldObject_UniqueKey)
        {
            if (AcquireObjectUniqueKeyList == null)
                return true;

            if (AcquireObjectUniqueKeyList.Count >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND)
                return false;

            foreach (long Key in AcquireObjectUniqueKeyList)
            {
                if (Key == FieldObject_UniqueKey)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A null list counts as zero.
        /// </summary>
        public int GetAcquireObjectCount()
        {
            if (AcquireObjectUniqueKeyList == null)
                return 0;
            return AcquireObjectUniqueKeyList.Count;
        }

        /// <summary>
        /// Same rules as IsAcquireObject, applied to EatFoodUniqueKeyList and
        /// DAILY_FOOD_BALLOON_MAX_PER_FRIEND.
        /// </summary>
        public bool IsCanEatFoodObject(long fieldObject_UniqueKey)
        {
            if (EatFoodUniqueKeyList == null)
                return true;

            if (EatFoodUniqueKeyList.Count >= RsServerConstants.Get.DAILY_FOOD_BALLOON_MAX_PER_FRIEND)
                return false;

            foreach (long Key in EatFoodUniqueKeyList)
            {
                if (Key == fieldObject_UniqueKey)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The key is added only when IsCanEatFoodObject returns true, as the note inside says, so
        /// a key that is refused is never recorded here. Keys already present are not added
        /// again.
        /// </summary>
        public void AddEatFoodObject(long fieldObject_UniqueKey)
        {
            //IsCanEatFoodObject(fieldObject_UniqueKey)에서 true가 리턴될때 처리된다. 
            if (IsCanEatFoodObject(fieldObject_UniqueKey)) 
            {
                // A null list gets here because IsCanEatFoodObject treats null as allowed, so it
                // is created before the first add. Once the list holds the daily food maximum,
                // later keys are dropped.
                if(EatFoodUniqueKeyList == null)
                    EatFoodUniqueKeyList = new List<long>();
                EatFoodUniqueKeyList.Add(fieldObject_UniqueKey);
            }
        }

        /// <summary>
        /// Number of recorded food keys; 0 when the list is null.
        /// </summary>
        public int EatFoodCount()
        {
            if (EatFoodUniqueKeyList == null)
                return 0;
            return EatFoodUniqueKeyList.Count;
        }
    }
}
