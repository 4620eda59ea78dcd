/*
 * Keeps one user's social state: who they follow, favorites, users they block and users blocking
 * them, recommended users, today's visitors, and per-friend records of heart objects taken and
 * food eaten. The Add and Remove helpers never create duplicates and report whether the list
 * changed. EditFriend combines them with RsNetFunction calls that update the other user's side and
 * adjusts the follow counts on the profile. Recommend and visit times reset at the next
 * DAILY_RESET_TIME hour in UTC. Heart and food records are cleared by CheckDailyInit once the day
 * changes. Clone copies every list and the two record dictionaries.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
	[Version(1)]
    public class RsDBFriend : RsDBVersion, ICloneable
    {
        /// <summary>
        /// The follow list checked by IsFollowFriend and changed by AddFriend and RemoveFriend.
        /// </summary>
        public List<string> FriendIDList = new List<string>();
        public List<string> FavoriteFriendIDList = new List<string>();
        public List<string> BlockFriendIDList = new List<string>();
        public List<string> BlockMeFriendIDList = new List<string>();

        /// <summary>
        /// AddFriend removes an entry from here when that user is followed.
        /// </summary>
        public List<string> RecommandFriendIDList = new List<string>();

        /// <summary>
        /// The default value lies in the past, so CheckRecommandUpdateTime is true until
        /// SetNextRecommandUpdateTime is called.
        /// </summary>
        public DateTime RecommandUpdateTime = new DateTime(); // 추천 친구 추가 인원 시간
        /// <summary>
        /// Maps a friend id to the unique keys of field objects on that friend's field whose heart
        /// was taken. It stays null until the first AddAcquireHeartInfo, so every reader checks for
        /// null.
        /// </summary>
        public Dictionary<string, List<long>> HeartAcquireInfoDic = null;

        public List<string> VisitFriendIDList = new List<string>();
        /// <summary>
        /// The default value lies in the past, so the first GetVisitIDList call clears the list and
        /// schedules the next reset.
        /// </summary>
        public DateTime VisitUpdateTime = new DateTime();
        public Dictionary<long, Dictionary<int, int>> RewHeartInfoDic = new Dictionary<long, Dictionary<int, int>>();
        /// <summary>
        /// Maps a friend id to the field object keys whose food event was already eaten;
        /// AddEatFoodInfo fills it.
        /// </summary>
        public Dictionary<string, List<long>> EatFoodInfoDic = new Dictionary<string, List<long>>();
        /// <summary>
        /// Records when the daily records were last cleared; the default value makes the first
        /// CheckDailyInit clear them.
        /// </summary>
        public DateTime ToDay = new DateTime();  
        

        public RsDBFriend()
        {

        }

        public object Clone()
        {
            // Each inner list is copied with DeepCopyList, so the clone's lists and the two record
            // dictionaries can change without touching this object.
            RsDBFriend cloneObj = (RsDBFriend)this.MemberwiseClone();
            cloneObj.FriendIDList = RsNetFunction.DeepCopyList<string>(this.FriendIDList);
            cloneObj.FavoriteFriendIDList = RsNetFunction.DeepCopyList<string>(this.FavoriteFriendIDList);
            cloneObj.BlockFriendIDList = RsNetFunction.DeepCopyList<string>(this.BlockFriendIDList);
            cloneObj.BlockMeFriendIDList = RsNetFunction.DeepCopyList<string>(this.BlockMeFriendIDList);
            cloneObj.RecommandFriendIDList = RsNetFunction.DeepCopyList<string>(this.RecommandFriendIDList);
            cloneObj.VisitFriendIDList = RsNetFunction.DeepCopyList<string>(this.VisitFriendIDList);

            Dictionary<string, List<long>> HeartInfo = new Dictionary<string, List<long>>();
            if( HeartAcquireInfoDic != null )
            {
                foreach( var keyValue in this.HeartAcquireInfoDic )
                {
                    HeartInfo.Add( keyValue.Key, RsNetFunction.DeepCopyList<long>( keyValue.Value ) );
                }
            }
            // A null HeartAcquireInfoDic in the source becomes an empty dictionary in the clone.
            cloneObj.HeartAcquireInfoDic = HeartInfo;

            Dictionary<string, List<long>> FoodInfo = new Dictionary<string, List<long>>();
            if (FoodInfo != null)
            {
                foreach (var keyValue in this.EatFoodInfoDic)
                {
                    FoodInfo.Add(keyValue.Key, RsNetFunction.DeepCopyList<long>(keyValue.Value));
                }
            }
            cloneObj.EatFoodInfoDic = FoodInfo;
            return cloneObj;
        }

        public bool CheckRecommandUpdateTime()
        {
            // True once the scheduled time has been reached or passed.
            return RecommandUpdateTime <= RsTimeSystem.UtcNow ? true : false;
        }

        public bool CheckVisitUpdateTime()
        {
            return VisitUpdateTime <= RsTimeSystem.UtcNow ? true : false;
        }

        //	추천 지인 갱신 시간을 설정합니다.
        public void SetNextRecommandUpdateTime()
        {
            // Example with DAILY_RESET_TIME 5: at 03:40 UTC the next update is today at 05:00; at
            // 05:00 or later it is tomorrow at 05:00.
            if (RsTimeSystem.UtcNow.Hour < RsServerConstants.Get.DAILY_RESET_TIME)
            {
                RecommandUpdateTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
            }
            else
            {
                DateTime Now = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
                Now = Now.AddDays(1);
                RecommandUpdateTime = Now;
            }
        }

        // 오늘 방문 친구 갱신 시간을 설정합니다.
        public void SetNextVisitUpdateTime()
        {
            // Same rule as SetNextRecommandUpdateTime, applied to the visit list.
            if (RsTimeSystem.UtcNow.Hour < RsServerConstants.Get.DAILY_RESET_TIME)
            {
                VisitUpdateTime = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
            }
            else
            {
                DateTime Now = new DateTime(RsTimeSystem.UtcNow.Year, RsTimeSystem.UtcNow.Month, RsTimeSystem.UtcNow.Day, RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
                Now = Now.AddDays(1);
                VisitUpdateTime = Now;
            }
        }

        //	즐겨찾기 친구?
        public bool IsFavoriteFriend(string FriendId)
        {
            return FavoriteFriendIDList.Contains(FriendId);
        }

        //	팔로우 하고 있는 유저?
        public bool IsFollowFriend(string FriendId)
        {
            return FriendIDList.Contains(FriendId);
        }
        //	차단하고 있는 유저?
        public bool IsBlockFriend(string FriendId)
        {
            return BlockFriendIDList.Contains(FriendId);
        }

        //	나를 차단한 유저?
        public bool IsBlockMeFriend(string FriendId)
        {
            return BlockMeFriendIDList.Contains(FriendId);
        }

        //
        //	내 리스트에서 움직임들의 결과물은 2가지 형태로 제공됨.
        //		1. 기존 리스트에 있던 놈들이 이 형태로 되냐? - 성공 / 실패
        //		2. 새로 추가된 놈이 생겨서 어찌어찌 되냐? - 추가된 유저, 가능하면 유저 데이타
        //
        public bool AddFriend(string AddFriendId)
        {
            // A user already followed returns false and changes nothing.
            if (FriendIDList.Contains(AddFriendId))
                return false;

            //	추천 리스트에서 나갔으니 삭제해 줌...
            if (RecommandFriendIDList.Contains(AddFriendId))
            {
                RecommandFriendIDList.Remove(AddFriendId);
            }

            FriendIDList.Add( AddFriendId );
            return true;
        }

        /// <summary>
        /// The Add methods keep each list free of duplicates, so one Remove call takes the id out
        /// completely.
        /// </summary>
        public bool RemoveFriend(string RemoveFriendId)
        {
            //	리스트에 있으면 성공
            if (FriendIDList.Contains(RemoveFriendId))
            {
                FriendIDList.Remove(RemoveFriendId);
                return true;
            }

            return false;
        }

        public bool AddFavoriteFriend(string AddFriendId)
        {
            if (FavoriteFriendIDList.Contains(AddFriendId))
                return false;

            FavoriteFriendIDList.Add(AddFriendId);
            return true;
        }

        public bool RemoveFavoriteFriend(string RemoveFriendId)
        {
            //	리스트에 있으면 성공
            if (FavoriteFriendIDList.Contains(RemoveFriendId))
            {
                FavoriteFriendIDList.Remove(RemoveFriendId);
                return true;
            }

            return false;
        }

        public bool AddBlockFriend(string AddFriendId)
        {
            if (BlockFriendIDList.Contains(AddFriendId))
                return false;

            BlockFriendIDList.Add(AddFriendId);
            return true;
        }

        public bool RemoveBlockFriend(string RemoveFriendId)
        {
            //	리스트에 있으면 성공
            if (BlockFriendIDList.Contains(RemoveFriendId))
            {
                BlockFriendIDList.Remove(RemoveFriendId);
                return true;
            }

            return false;
        }

        public bool AddBlockMeFriend(string AddFriendId)
        {
            if (BlockMeFriendIDList.Contains(AddFriendId))
                return false;

            BlockMeFriendIDList.Add(AddFriendId);
            return true;
        }

        public bool RemoveBlockMeFriend(string RemoveFriendId)
        {
            //	리스트에 있으면 성공
            if (BlockMeFriendIDList.Contains(RemoveFriendId))
            {
                BlockMeFriendIDList.Remove(RemoveFriendId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Goes through GetVisitIDList so a list from an earlier day is cleared before the new
        /// visitor is added; repeat visits are stored once.
        /// </summary>
        public void AddVisitUser(string VisitUserId)
        {
            List<string> ids = GetVisitIDList();
            if (!ids.Contains(VisitUserId)) {
                ids.Add(VisitUserId);
            }
        }

        //	유저가 상대방과의 관계를 수정함.
        public bool EditFriend(RsDBUser dbUser, string FriendId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, ref RES_PROFILE_EDIT_FRIEND sendData)
        {
            //	차단을 처리하는데
            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
            {
                //	리스트에 없었으면 실패
                if (!AddBlockFriend(FriendId))
                    return false;

                //	팔로우 에서 지워졌으면
                bool IsRemoveFollow = false;
                // SetBlockFriend sets this through ref when the blocked user was following this
                // user, so this user's follower count is lowered.
                bool IsRemoveFollower = false;

                // Blocking also unfollows, and the following count is lowered only if the user
                // really was in the follow list.
                IsRemoveFollow = RemoveFriend(FriendId);
                if (IsRemoveFollow) { 
                    //	팔로우 1명 감소
                    dbUser.Profile.SubFollowing();
                }

                //	ReadDB 보정
                if (!RsNetFunction.SetBlockFriend(dbUser.Profile.UserID, FriendId, IsRemoveFollow, ref IsRemoveFollower)) {
                    return false;
                }
                //	팔로워 수 업데이트?
                if (IsRemoveFollower)
                {
                    //	팔로워 1명 감소
                    dbUser.Profile.SubFollowers();
                }
            }
            //	차단을 제거
            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
            {
                //	리스트에 없었으면 실패
                if (!RemoveBlockFriend(FriendId))
                    return false;

                // The block-release step has no count changes, only the local list and the ReadDB
                // side.
                if (!RsNetFunction.ReleaseBlockFriend(dbUser.Profile.UserID, FriendId)) {
                    return false;
                }
            }

            //	팔로우가 쇼킹이 되냐?
            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
            {
                //	없었으면
                if (!AddFriend(FriendId))
                {
                    //	차단 제거가 있었으면 이미 팔로우 리스트에 있을 수 있음. 가공된 정보내려줌.
                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                    {
                        // Unblocking and following in one request is not treated as a failure when
                        // the user is already followed; the response carries IsSuccess false and
                        // the call goes on.
                        sendData.IsSuccess = false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    //	추가됨.
                    //	팔로우 카운트 추가
                    dbUser.Profile.AddFollowing();
                    // This user's following count is raised before the friend's follower count is
                    // updated, and a false result leaves the local changes applied.
                    if (!RsNetFunction.AddFriendFollowers(FriendId)) {
                        return false;
                    }

                    //	팔로우 결과 회신 정보 가져옴.
                    sendData.AddFriendInfo = RsNetFunction.GetFriendInfo(dbUser, FriendId, false);
                    if (sendData.AddFriendInfo == null) {
                        return false;
                    }
                }
            }
            //	팔로우 제거됨
            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
            {
                //	리스트에 없었으면 실패
                if (!RemoveFriend(FriendId))
                    return false;

                //	팔로우 카운트 제거
                dbUser.Profile.SubFollowing();
                // The local follow removal and the count decrease stay in place even if updating
                // the friend's follower count fails.
                if (!RsNetFunction.SubFriendFollowers(FriendId)) {
                    return false;
                }
            }

            //	즐겨찾기 추가?
            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
            {
                // A favorite that already exists fails the whole call, even though the earlier
                // block and follow steps have already run.
                if (!AddFavoriteFriend(FriendId))
                    return false;
            }
            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
            {
                if (!RemoveFavoriteFriend(FriendId))
                    return false;
            }

            // Returned when every requested flag group (block, follow, favorite) succeeded. In
            // each group, Add is checked before Remove, so a request with both flags set only
            // adds.
            return true;
        }

        public void InitByServer(string userid, RsDBUser dbUser)
        {
        }

        /// <summary>
        /// Called only by GetAcquireHeartInfo and GetEatFoodInfo. For example, with ToDay at 23:00
        /// yesterday and the clock now at 00:30, both records are cleared and ToDay becomes now.
        /// </summary>
        public void CheckDailyInit() 
        {
            // The daily heart and food records are cleared once ToDay falls on an earlier calendar
            // day, measured in local time, unlike the UTC-based visit reset.
            if (ToDay.Date < DateTime.Now.Date)
            {
                if(HeartAcquireInfoDic != null)
                    HeartAcquireInfoDic.Clear();

                if (EatFoodInfoDic != null)
                    EatFoodInfoDic.Clear();

                ToDay = DateTime.Now;
            }
                
            
        }

        /// <summary>
        /// Does not call CheckDailyInit, so it reads the records as they are; it scans this
        /// friend's keys in a straight line.
        /// </summary>
        public bool IsAcquireHeartObj(string FriendID, long FieldObject_UniqueKey) 
        {
            if (HeartAcquireInfoDic == null)
                return false;

            List<long> Info = null;
            if( HeartAcquireInfoDic.TryGetValue( FriendID, out Info ) )
            {
                foreach( var item in Info )
                {
                    if( item == FieldObject_UniqueKey )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gives null when no records exist or this friend has none. Otherwise it returns the
        /// stored list itself, not a copy.
        /// </summary>
        public List<long> GetAcquireHeartInfo(string FriendID)
        {
            CheckDailyInit();

            if (HeartAcquireInfoDic == null)
                return null;

            List<long> Info = null;
            HeartAcquireInfoDic.TryGetValue(FriendID, out Info);
            return Info;
        }


        //	방문 정보 가져오기 (당일자 비우고 반환 비우기 포함)
        public List<string> GetVisitIDList()
        {
            // Before the reset time, the current list is returned as is. Once the time is reached,
            // the list is cleared and the next reset is scheduled. The stored list is returned, so
            // changes callers make to it are kept.
            if( !CheckVisitUpdateTime() )
            {
                return this.VisitFriendIDList;
            }

            this.VisitFriendIDList.Clear();
            SetNextVisitUpdateTime();

            return this.VisitFriendIDList;
        }

        /// <summary>
        /// Creates the dictionary on first use. A key already recorded for this friend returns
        /// false and leaves the ref list unchanged. Otherwise the key is added, and the ref list
        /// points at this friend's stored list.
        /// </summary>
        public bool AddAcquireHeartInfo( string FriendID, long FieldObject_UniqueKey, ref List<long> AcquireObjectUniqueKeyList )
        {
            List<long> Info = null;

            if( HeartAcquireInfoDic == null )
            {
                HeartAcquireInfoDic = new Dictionary<string, List<long>>();
            }

            if( HeartAcquireInfoDic.TryGetValue( FriendID, out Info ) )
            {
                for( int i = 0; i < Info.Count; ++i )
                {
                    if( FieldObject_UniqueKey == Info[i] )
                    {
                        return false;
                    }
                }
                Info.Add( FieldObject_UniqueKey );
            }
            else
            {
                Info = new List<long>();
                Info.Add( FieldObject_UniqueKey );
                HeartAcquireInfoDic.Add( FriendID, Info );

                AcquireObjectUniqueKeyList = Info;
            }

            AcquireObjectUniqueKeyList = Info;

            return true;
        }

        /// <summary>
        /// Returns 0 for a friend with no records; it does not run the daily check first.
        /// </summary>
        public int GetEatFoodCount(string FriendID)
        {
            List<long> Info = null;
            if (EatFoodInfoDic.TryGetValue(FriendID, out Info))
            {
                return Info.Count;
            }

            return 0;
        }
        // 해당 우호도 이벤트를 먹었는지 체크한다.
        public bool IsAlreadyEatFood(string FriendID, long FieldObject_UniqueKey)
        {
            List<long> Info = null;
            if (EatFoodInfoDic.TryGetValue(FriendID, out Info))
            {
                for (int i = 0; i < Info.Count; ++i)
                {
                    if (FieldObject_UniqueKey == Info[i])
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        public enum eEatFoodResult : int 
        {
            Success = 0,
            AlreadyEat,         // 이미 먹었음
        }

        // 해당 우호도 이벤트 먹었는지 정보 추가
        public eEatFoodResult AddEatFoodInfo(string FriendID, long FieldObject_UniqueKey)
        {
            List<long> Info = null;

            // A friend without an entry gets an empty list first, so the duplicate check below
            // always has a list to scan.
            if (EatFoodInfoDic.TryGetValue(FriendID, out Info) == false)
            {
                Info = new List<long>();
                EatFoodInfoDic.Add(FriendID, Info);
            }

            for (int i = 0; i < Info.Count; ++i)
            {
                if (FieldObject_UniqueKey == Info[i])
                {
                    return eEatFoodResult.AlreadyEat;
                }
            }
            Info.Add(FieldObject_UniqueKey);

            return eEatFoodResult.Success;
        }

        //	수정되지 않는 유저 데이타가 목적이며, 다른 정보에 결합해서 내려갈 수 있음으로 + 방문한 당일에만 내려주는 정보
        public List<long> GetEatFoodInfo(string FriendID)
        {
            // Runs the daily clear first, so records from an earlier day are never returned; the
            // stored list is given back, or null when there is none.
            CheckDailyInit();

            if (EatFoodInfoDic == null)
                return null;

            List<long> Info = null;
            EatFoodInfoDic.TryGetValue(FriendID, out Info);
            return Info;
        }
    }
}
