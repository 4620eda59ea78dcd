/*
 * Holds the client's shared friend state in one lazily created CDFriend instance, along with the
 * ValrinorFriendInfo wrapper it stores. Two parallel sets of data are kept. The first is plain
 * player-ID lists, loaded by SetByDB and edited by UpdateByEditFriend. The second is lists of
 * ValrinorFriendInfo plus block and blocker ID lists, filled by the Set methods and edited by
 * UpdateByEditValrinorFriend. Both edit methods read a flag set of add and remove bits and call
 * small Add and Remove helpers in a fixed order: favorite, then friend, then block. IsExistFriend
 * is recomputed from ValrinorFriends after a bulk replacement and after each Valrinor edit, and
 * the SortFriend overloads order lists in place.
 */
using System;
using System.Collections.Generic;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDFriend : EZData.Context
    {
        /// <summary>
        /// Created on first read of Get and reused afterwards, so every caller shares the same
        /// lists.
        /// </summary>
        private static CDFriend m_instance = null;
         public static CDFriend Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDFriend();

                }
                return m_instance;
            }
        }


        private readonly EZData.Property<bool> _privateIsExistFriendProperty = new EZData.Property<bool>();

        /// <summary>
        /// These ID lists are loaded by SetByDB. The Add helpers refuse duplicates, but SetByDB
        /// takes whatever the DB object holds.
        /// </summary>
        public List<string> FriendIDList = new List<string>();
        public List<string> FavoriteFriendIDList = new List<string>();
        public List<string> BlockFriendIDList = new List<string>();
        public List<string> BlockMeFriendIDList = new List<string>();

        /// <summary>
        /// The NPC and recommendation lists are cleared in place by their setters. ValrinorFriends
        /// is replaced with a new list by SetValrinorFriend.
        /// </summary>
        public List<ValrinorFriendInfo> ValrinorNpcFriends = new List<ValrinorFriendInfo>();
        public List<ValrinorFriendInfo> ValrinorRecommendFriends = new List<ValrinorFriendInfo>();
        public List<ValrinorFriendInfo> ValrinorFriends = new List<ValrinorFriendInfo>();
        /// <summary>
        /// Players this user has blocked; BlockerValrinorPlayerIds holds players who have blocked this
        /// user.
        /// </summary>
        public List<string> BlockValrinorPlayerIds = new List<string>();
        public List<string> BlockerValrinorPlayerIds = new List<string>();

        public CDUpdateTimer UpdateTimer = new CDUpdateTimer();

        private DateTime m_UpdateTime = new DateTime();

        public EZData.Property<bool> IsExistFriendProperty
        {
            get
            {
                return _privateIsExistFriendProperty;
            }
        }

        /// <summary>
        /// True when ValrinorFriends has at least one entry. SetValrinorFriend and
        /// UpdateByEditValrinorFriend keep it in step, but AddValrinorFriend and
        /// RemoveValrinorFriend do not when they are called directly.
        /// </summary>
        public bool IsExistFriend
        {
            get
            {
                return IsExistFriendProperty.GetValue();
            }

            set
            {
                IsExistFriendProperty.SetValue(value);
            }
        }

        public DateTime UpdateTime
        {
            get
            {
                return m_UpdateTime;
            }

            set
            {
                // Only a real change re-arms UpdateTimer; assigning the same time again leaves the
                // timer untouched.
                if (m_UpdateTime != value)
                {
                    m_UpdateTime = value;
                    if (UpdateTimer != null)
                    {
                        UpdateTimer.SetUpdateTimer(m_UpdateTime, RsUIMode.WindowFriend._Get_Friend_List);
                    }
                }
            }
        }
        /// <summary>
        /// Takes the list references from dbFriend rather than copies, so later AddFriend or
        /// RemoveFriend calls also change the lists inside dbFriend. Setting UpdateTime last passes
        /// the DB's RecommandUpdateTime to UpdateTimer when it differs.
        /// </summary>
        public void SetByDB(RsDBFriend dbFriend)
        {
            FriendIDList = dbFriend.FriendIDList;
            FavoriteFriendIDList = dbFriend.FavoriteFriendIDList;
            BlockFriendIDList = dbFriend.BlockFriendIDList;
            BlockMeFriendIDList = dbFriend.BlockMeFriendIDList;

            UpdateTime = dbFriend.RecommandUpdateTime;
        }

        /// <summary>
        /// Clears the NPC list and rebuilds it from npcs, wrapping each with IsRecommand false. A
        /// null npcs leaves the list empty.
        /// </summary>
        public void SetNpcFriends(List<FriendInfo> npcs)
        {
            if (ValrinorNpcFriends != null )
            {
                ValrinorNpcFriends.Clear();
                if (npcs != null)
                {
                    foreach (FriendInfo friend in npcs)
                    {
                        ValrinorFriendInfo newFriend = new ValrinorFriendInfo(friend, false);
                        ValrinorNpcFriends.Add(newFriend);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the recommendation list with at most one entry built from friendInfo. A null
        /// friendInfo or a missing briefProfile leaves it empty.
        /// </summary>
        public void SetRecommendFriends(FriendInfo friendInfo)
        {
            if (ValrinorRecommendFriends != null )
            {
                ValrinorRecommendFriends.Clear();
                if (friendInfo != null && friendInfo.briefProfile != null)
                {
                    var newFriend = new ValrinorFriendInfo(friendInfo, true);

                    // Skips the local user, anyone already a friend and anyone this user has
                    // blocked. Both checks read ValrinorFriends and BlockValrinorPlayerIds, so those
                    // should be filled before this is called.
                    if (RsNetwork.Get.UserID != newFriend.briefProfile.playerId &&
                        !IsValrinorFriend(newFriend.briefProfile.playerId) &&
                        !IsBlockValrinorFriend(newFriend.briefProfile.playerId))
                    {
                        ValrinorRecommendFriends.Add(newFriend);
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan by playerId; entries without a briefProfile never match.
        /// </summary>
        public bool IsRecommandFriend(string playerId)
        {
            foreach (var recommandfriend in ValrinorRecommendFriends)
            {
                if (recommandfriend.briefProfile != null )
                {
                    if ( recommandfriend.briefProfile.playerId == playerId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copies ids into the existing list instead of swapping in a new one, so code holding
        /// BlockValrinorPlayerIds sees the change. A null argument keeps the old contents, and
        /// repeated ids are copied as they come.
        /// </summary>
        public void SetBlockValrinorPlayerIds(List<string> BlockFriendIds)
        {
            if (BlockFriendIds != null)
            {
                BlockValrinorPlayerIds.Clear();
                foreach (var BlockValrinorPlayerId in BlockFriendIds)
                {
                    BlockValrinorPlayerIds.Add(BlockValrinorPlayerId);
                }
            }
        }

        /// <summary>
        /// Same rule as SetBlockValrinorPlayerIds: null is ignored and does not clear the list.
        /// </summary>
        public void SetBlockerValrinorPlayerIds(List<string> BlockerFriendIds)
        {
            if (BlockerFriendIds != null)
            {
                BlockerValrinorPlayerIds.Clear();
                foreach (var BlockerValrinorPlayerId in BlockerFriendIds)
                {
                    BlockerValrinorPlayerIds.Add(BlockerValrinorPlayerId);
                }
            }
        }

        /// <summary>
        /// Applies EditState in three pairs: favorite, friend, block. Within a pair the add bit
        /// wins, so a state carrying both AddFriend and RemoveFriend only adds. Every pair runs
        /// even after a failure, and the result is false if any attempted step failed. AddFavorite
        /// together with AddFriend for a new player fails, because the favorite step runs before
        /// the friend is in ValrinorFriends.
        /// </summary>
        public bool UpdateByEditValrinorFriend(string PlayerId, REQ_PROFILE_EDIT_FRIEND.eEditState EditState, FriendInfo AddFriendInfo = null)
        {
            bool bSuccess = true;

            if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
            {
                // AddFavoriteValrinorFriend only marks an entry already in ValrinorFriends; it
                // never adds the player.
                if (AddFavoriteValrinorFriend(PlayerId) == false)
                    bSuccess = false;
            }
            else if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
            {
                if (RemoveFavoriteValrinorFriend(PlayerId) == false)
                    bSuccess = false;
            }

            if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
            {
                // AddFriendInfo is only needed when the AddFriend bit is set. AddValrinorFriend
                // returns false for null.
                if(AddValrinorFriend(AddFriendInfo) == false)
                    bSuccess = false;
            }
            else if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
            {
                if (RemoveValrinorFriend(PlayerId) == false)
                    bSuccess = false;
            }

            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
            {
                // Blocking drops the player from ValrinorFriends first. That result is ignored, so
                // blocking someone who is not a friend still succeeds.
                RemoveValrinorFriend(PlayerId);               

                // The item info popup is refreshed only while it is shown, after the friend entry
                // has been removed.
                if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.invenroty_popup_info))
                {
                    RsUIMode.WindowItemInfo.RefreshFoodEaterInfo(PlayerId);
                }

                if (AddBlockValrinorFriend(PlayerId) == false)
                {
                    bSuccess = false;
                }
            }
            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
            {
                // Unblocking only removes the id from BlockValrinorPlayerIds; the player is not
                // added back to ValrinorFriends.
                if (RemoveBlockValrinorFriend(PlayerId) == false)
                {
                    bSuccess = false;
                }
            }

            // Recomputed here because the Add and Remove helpers called above do not update the
            // flag themselves.
            IsExistFriend = ValrinorFriends != null ? (ValrinorFriends.Count > 0) : false;

            return bSuccess;
        }

        /// <summary>
        /// Unlike UpdateByEditValrinorFriend, this stops at the first failed step. Earlier steps stay
        /// applied, so a false result can mean a partial edit.
        /// </summary>
        public bool UpdateByEditFriend( string FriendId , REQ_PROFILE_EDIT_FRIEND.eEditState EditState )
        {
            if( ( EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite ) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite )
            {
                if( AddFavoriteFriend( FriendId ) == false )
                    return false;
            }
            else if( ( EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite ) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite )
            {
                if( RemoveFavoriteFriend( FriendId ) == false )
                    return false;
            }

            if( ( EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend ) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend )
            {
                if( AddFriend( FriendId ) == false )
                    return false;
            }
            else if( ( EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend ) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend )
            {
                if( RemoveFriend( FriendId ) == false )
                    return false;
            }

            if( ( EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock ) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock )
            {
                if( AddBlockFriend( FriendId ) == false )
                    return false;
                // as on the server, blocking also ends following
                RemoveFriend( FriendId );
            }
            else if( ( EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock ) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock )
            {
                if( RemoveBlockFriend( FriendId ) == false )
                    return false;
            }

            return true;
        }

        public bool IsBlockFriend( string FriendId )
        {
            return BlockFriendIDList.Contains( FriendId );
        }

        public bool IsBlockMeFriend( string FriendId )
        {
            return BlockMeFriendIDList.Contains( FriendId );
        }

        /// <summary>
        /// True while there is room for one more. A list one short of USER_FOLLOW_MAX gives true,
        /// and a list at the maximum gives false.
        /// </summary>
        public bool IsEnoughFriendCount()
        {
            return FriendIDList.Count < RsServerConstants.Get.USER_FOLLOW_MAX;
        }

        public bool IsEnoughBlockFriendCount()
        {
            return BlockFriendIDList.Count < RsServerConstants.Get.USER_BLOCK_MAX;
        }

        /// <summary>
        /// Refuses a duplicate and returns false for it, so an id appears once when the list is
        /// filled only through this method.
        /// </summary>
        public bool AddFriend( string AddFriendId )
        {
            if( FriendIDList.Contains( AddFriendId ) )
                return false;

            FriendIDList.Add( AddFriendId );

            return true;
        }

        /// <summary>
        /// List.Remove drops only the first match, so an id that SetByDB loaded twice is still
        /// present after one call. FavoriteFriendIDList is not touched, so a removed friend can
        /// stay a favorite.
        /// </summary>
        public bool RemoveFriend( string RemoveFriendId )
        {
            if( FriendIDList.Contains( RemoveFriendId ) )
            {
                FriendIDList.Remove( RemoveFriendId );
                return true;
            }

            return false;
        }

        /// <summary>
        /// The favorite, block and block-me helpers below follow the same duplicate and missing-id
        /// rules as AddFriend and RemoveFriend.
        /// </summary>
        public bool AddFavoriteFriend( string AddFriendId )
        {
            if( FavoriteFriendIDList.Contains( AddFriendId ) )
                return false;

            FavoriteFriendIDList.Add( AddFriendId );

            return true;
        }

        public bool RemoveFavoriteFriend( string RemoveFriendId )
        {
            if( FavoriteFriendIDList.Contains( RemoveFriendId ) )
            {
                FavoriteFriendIDList.Remove( RemoveFriendId );
                return true;
            }

            return false;
        }

        public bool AddBlockFriend( string AddFriendId )
        {
            if( BlockFriendIDList.Contains( AddFriendId ) )
                return false;

            BlockFriendIDList.Add( AddFriendId );

            return true;
        }

        public bool RemoveBlockFriend( string RemoveFriendId )
        {
            if( BlockFriendIDList.Contains( RemoveFriendId ) )
            {
                BlockFriendIDList.Remove( RemoveFriendId );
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
            if (BlockMeFriendIDList.Contains(RemoveFriendId))
            {
                BlockMeFriendIDList.Remove(RemoveFriendId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives the same answer as FriendIDList.Contains, but a null list returns false instead of
        /// throwing.
        /// </summary>
        public bool IsFriend( string UserId )
        {
            if( FriendIDList != null )
            {
                foreach( string FriendId in FriendIDList )
                {
                    if( FriendId == UserId )
                        return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Builds a new list and swaps it in. Code still holding the old ValrinorFriends list keeps
        /// its old contents. A null argument results in an empty list.
        /// </summary>
        public void SetValrinorFriend( List<FriendInfo> friendInfos )
        {
            List<ValrinorFriendInfo> NewFriends = new List<ValrinorFriendInfo>();

            if (friendInfos != null)
            {
                foreach (FriendInfo Friend in friendInfos)
                {
                    ValrinorFriendInfo newFriend = new ValrinorFriendInfo(Friend);
                    NewFriends.Add(newFriend);
                }
            }

            ValrinorFriends = NewFriends;
            IsExistFriend = ValrinorFriends != null ? (ValrinorFriends.Count > 0) : false;
        }

        /// <summary>
        /// Matches on briefProfile.playerId, skipping entries that are null or lack a briefProfile.
        /// Returns false for a null list, a null AddFriendInfo or a player already present;
        /// otherwise it appends a new wrapper with IsRecommand false.
        /// </summary>
        public bool AddValrinorFriend(FriendInfo AddFriendInfo)
        {
            if( ValrinorFriends != null)
            {
                if(AddFriendInfo != null)
                {
                    foreach(ValrinorFriendInfo friend in ValrinorFriends)
                    {
                        if(friend != null)
                        {
                            if(friend.briefProfile != null)
                            {
                                if ( friend.briefProfile.playerId == AddFriendInfo.briefProfile.playerId)
                                {
                                    return false;
                                }
                            }
                        }

                    }

                    
                    ValrinorFriendInfo AddFriend = new ValrinorFriendInfo(AddFriendInfo);
                    ValrinorFriends.Add(AddFriend);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the entry first and removes it after the loop, because removing from a List inside
        /// foreach throws. Only the first match is removed.
        /// </summary>
        public bool RemoveValrinorFriend(string RemoveFriendId)
        {
            if( ValrinorFriends != null )
            {
                ValrinorFriendInfo RemoveFriend = null;
                foreach(ValrinorFriendInfo friend in ValrinorFriends)
                {
                    if (friend != null)
                    {
                        if (friend.briefProfile != null)
                        {
                            if (friend.briefProfile.playerId == RemoveFriendId)
                            {
                                RemoveFriend = friend;
                                break;
                            }
                        }
                    }
                }

                if(RemoveFriend != null)
                {
                    ValrinorFriends.Remove(RemoveFriend);
                    return true;
                }
                    
            }


            return false;
        }

        /// <summary>
        /// Sets favorite on the first entry with this playerId that has a socialInfo, creating
        /// contents when it is missing. Entries with a null socialInfo are passed over, so the call
        /// can return false even when the player is in the list.
        /// </summary>
        public bool AddFavoriteValrinorFriend(string AddFavoriteFriendId)
        {
            if (ValrinorFriends != null)
            {
                foreach (ValrinorFriendInfo friend in ValrinorFriends)
                {
                    if (friend != null)
                    {
                        if (friend.briefProfile != null)
                        {
                            if (friend.briefProfile.playerId == AddFavoriteFriendId)
                            {
                                if (friend.socialInfo != null)
                                {
                                    if (friend.socialInfo.contents == null)
                                    {
                                        friend.socialInfo.contents = new ValrinorSocialContents();
                                    }

                                    friend.socialInfo.contents.favorite = true;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors AddFavoriteValrinorFriend and returns true even when the flag was already false.
        /// </summary>
        public bool RemoveFavoriteValrinorFriend(string RemoveFavoriteFriendId)
        {
            if (ValrinorFriends != null)
            {
                foreach (ValrinorFriendInfo friend in ValrinorFriends)
                {
                    if (friend != null)
                    {
                        if (friend.briefProfile != null)
                        {
                            if (friend.briefProfile.playerId == RemoveFavoriteFriendId)
                            {
                                if (friend.socialInfo != null)
                                {
                                    if (friend.socialInfo.contents == null)
                                    {
                                        friend.socialInfo.contents = new ValrinorSocialContents();
                                    }

                                    friend.socialInfo.contents.favorite = false;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false for a duplicate id or a null list. The blocker variants below apply the
        /// same rules to BlockerValrinorPlayerIds.
        /// </summary>
        public bool AddBlockValrinorFriend(string AddBlockFriendId)
        {
            if (BlockValrinorPlayerIds != null)
            {
                foreach (string blockfriend in BlockValrinorPlayerIds)
                {
                    if (blockfriend == AddBlockFriendId)
                    {
                        return false;
                    }
                }

                BlockValrinorPlayerIds.Add(AddBlockFriendId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when the id is absent.
        /// </summary>
        public bool RemoveBlockValrinorFriend(string RemoveBlockFriendId)
        {
            string RemoveBlockFriend = null;
            if (BlockValrinorPlayerIds != null)
            {
                foreach (string friend in BlockValrinorPlayerIds)
                {
                    if (friend == RemoveBlockFriendId)
                    {
                        RemoveBlockFriend = friend;
                        break;
                    }
                }

                if (RemoveBlockFriend != null)
                {
                    BlockValrinorPlayerIds.Remove(RemoveBlockFriend);
                    return true;
                }
            }


            return false;
        }

        public bool AddBlockerValrinorFriend(string AddBlockFriendId)
        {
            if (BlockerValrinorPlayerIds != null)
            {
                foreach (string blockerfriend in BlockerValrinorPlayerIds)
                {
                    if (blockerfriend == AddBlockFriendId)
                    {
                        return false;
                    }
                }

                BlockerValrinorPlayerIds.Add(AddBlockFriendId);
                return true;
            }

            return false;
        }

        public bool RemoveBlockerValrinorFriend(string RemoveBlockFriendId)
        {
            string RemoveBlockFriend = null;
            if (BlockerValrinorPlayerIds != null)
            {
                foreach (string friend in BlockerValrinorPlayerIds)
                {
                    if (friend == RemoveBlockFriendId)
                    {
                        RemoveBlockFriend = friend;
                        break;
                    }
                }

                if (RemoveBlockFriend != null)
                {
                    BlockerValrinorPlayerIds.Remove(RemoveBlockFriend);
                    return true;
                }
            }


            return false;
        }

        public bool IsValrinorFriend(string playerId)
        {
            if (ValrinorFriends != null)
            {
                foreach (ValrinorFriendInfo friend in ValrinorFriends)
                {
                    if (friend != null)
                    {
                        if (friend.briefProfile != null)
                        {
                            if (friend.briefProfile.playerId == playerId)
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool IsBlockValrinorFriend(string playerId)
        {
            if (BlockValrinorPlayerIds != null)
            {
                foreach (string blockfriend in BlockValrinorPlayerIds)
                {
                    if (blockfriend == playerId)
                        return true;
                }
            }

            return false;
        }

        public bool IsBlockerValrinorFriend(string playerId)
        {
            if (BlockerValrinorPlayerIds != null)
            {
                foreach (string blockerfriend in BlockerValrinorPlayerIds)
                {
                    if (blockerfriend == playerId)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null ValrinorFriends counts as no room and returns false, while an empty list returns
        /// true.
        /// </summary>
        public bool IsEnoughValrinorFriendCount()
        {
            if (ValrinorFriends != null)
            {
                return ValrinorFriends.Count < RsServerConstants.Get.USER_FOLLOW_MAX;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored object itself, so changes made to it change the list entry. Returns
        /// null when no entry has this playerId.
        /// </summary>
        public ValrinorFriendInfo GetValrinorFriendInfo(string playerId)
        {
            if (ValrinorFriends != null)
            {
                foreach (ValrinorFriendInfo friend in ValrinorFriends)
                {
                    if (friend != null)
                    {
                        if (friend.briefProfile != null)
                        {
                            if (friend.briefProfile.playerId == playerId)
                            {
                                return friend;
                            }
                                
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sorts friendList in place and returns the same reference. With bHeart, friends with
        /// hearts left come first; then favorites; then higher Level. Ties return 0, and List.Sort
        /// is not stable, so tied friends may swap places between calls.
        /// </summary>
        public List<RsFriendInfo> SortFriend( List< RsFriendInfo > friendList, bool bHeart = false)
        {
            friendList.Sort( delegate ( RsFriendInfo left , RsFriendInfo right )
            {
                if (bHeart == true)
                {
                    if ( left.RemainHeartCount <= 0 && right.RemainHeartCount > 0 )
                        return 1;
                    else if ( left.RemainHeartCount > 0 && right.RemainHeartCount <= 0 )
                        return -1;
                }

                if( left.IsFavorite == false && right.IsFavorite == true )
                    return 1;
                else if( left.IsFavorite == true && right.IsFavorite == false )
                    return -1;

                if (left.Level < right.Level)
                    return 1;
                else if (left.Level > right.Level)
                    return -1;

                return 0;

            });

            return friendList;
        }

        /// <summary>
        /// Uses the same order as the RsFriendInfo overload, but ranks hearts by the count
        /// remaining and ends with a playerId comparison. A missing socialInfo or contents counts
        /// as the full daily allowance and not a favorite. A missing briefProfile counts as level 0
        /// with an empty id.
        /// </summary>
        public List<ValrinorFriendInfo> SortFriend(List<ValrinorFriendInfo> friendList , bool bHeart = false)
        {
            if (friendList == null)
                return null;

            friendList.Sort(delegate (ValrinorFriendInfo left, ValrinorFriendInfo right)
            {
                if (bHeart == true)
                {
                    int LeftRemainHeartCount;
                    if(left.socialInfo != null && left.socialInfo.contents != null)
                    {
                        LeftRemainHeartCount = RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND - left.socialInfo.contents.todayHeartCount;
                    }
                    else
                    {
                        LeftRemainHeartCount = RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND;
                    }


                    int RightRemainHeartCount;
                    if(right.socialInfo != null && right.socialInfo.contents != null)
                    {
                        RightRemainHeartCount = RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND - right.socialInfo.contents.todayHeartCount;
                    }
                    else
                    {
                        RightRemainHeartCount = RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND;
                    }


                    // Remaining hearts are the daily maximum minus todayHeartCount, so a friend
                    // with todayHeartCount 1 sorts ahead of one with 2.
                    if (LeftRemainHeartCount < RightRemainHeartCount)
                        return 1;
                    else if (LeftRemainHeartCount > RightRemainHeartCount)
                        return -1;
                }

                bool bLeftFavorite;
                if(left.socialInfo != null && left.socialInfo.contents != null)
                {
                    bLeftFavorite = left.socialInfo.contents.favorite;
                }
                else
                {
                    bLeftFavorite = false;
                }


                bool bRightFavorite;
                if(right.socialInfo != null && right.socialInfo.contents != null)
                {
                    bRightFavorite = right.socialInfo.contents.favorite;
                }
                else
                {
                    bRightFavorite = false;
                }

                // Favorites come ahead of non-favorites once the heart counts are equal or
                // ignored.
                if (bLeftFavorite == false && bRightFavorite == true)
                    return 1;
                else if (bLeftFavorite == true && bRightFavorite == false)
                    return -1;

                int LeftLevel;
                if (left.briefProfile != null)
                {
                    LeftLevel = left.briefProfile.level;
                }
                else
                {
                    LeftLevel = 0;
                }

                int RightLevel;
                if (right.briefProfile != null)
                {
                    RightLevel = right.briefProfile.level;
                }
                else
                {
                    RightLevel = 0;
                }

                // A higher level sorts earlier, so level 30 comes before level 12.
                if (LeftLevel < RightLevel)
                    return 1;
                else if (LeftLevel > RightLevel)
                    return -1;

                string LeftPlayerId;
                if (left.briefProfile != null)
                {
                    LeftPlayerId = left.briefProfile.playerId;
                }
                else
                {
                    LeftPlayerId = string.Empty;
                }

                string RightPlayerId;
                if (right.briefProfile != null)
                {
                    RightPlayerId = right.briefProfile.playerId;
                }
                else
                {
                    RightPlayerId = string.Empty;
                }
                // Culture-sensitive ascending comparison, so entries equal on hearts, favorite and
                // level fall in id order.
                int compare  = string.Compare(LeftPlayerId , RightPlayerId);

                return compare;

            });

            return friendList;
        }
    }

    /// <summary>
    /// Wraps a FriendInfo with two extra flags and read-only helpers over its socialInfo and
    /// briefProfile.
    /// </summary>
    public class ValrinorFriendInfo : FriendInfo
    {
        public bool IsRecommand;
        public bool IsNpc;

        /// <summary>
        /// Copies the profile, briefProfile and socialInfo references from friendInfo and takes
        /// IsNpc from its npc field.
        /// </summary>
        public ValrinorFriendInfo(FriendInfo friendInfo , bool IsRecommand = false )
        {
            this.profile = friendInfo.profile;
            this.briefProfile = friendInfo.briefProfile;
            this.socialInfo = friendInfo.socialInfo;
            this.IsRecommand = IsRecommand;
            this.IsNpc = friendInfo.npc;
        }

        /// <summary>
        /// Builds an entry from a brief profile alone, with a fresh social entity and contents
        /// holding the given relation and favorite flag. The profile stays unset and IsNpc is
        /// false.
        /// </summary>
        public ValrinorFriendInfo(UserBriefProfile briefProfile,bool IsRecommand = false , ValrinorSocialEntity.RelationType relationType = ValrinorSocialEntity.RelationType.NONE, bool Favorite = false)
        {
            this.briefProfile = briefProfile;

            this.socialInfo = new ValrinorSocialEntity();
            this.socialInfo.relationType = relationType;
            this.socialInfo.contents = new ValrinorSocialContents();
            this.socialInfo.contents.favorite = Favorite;

            this.IsRecommand = IsRecommand;
            this.IsNpc = false;
        }

        public bool IsFavorite
        {
            get
            {
                if(socialInfo != null)
                {
                    if(socialInfo.contents != null)
                    {
                        return socialInfo.contents.favorite;
                    }
                }

                return false;
            }
        }

        public bool IsBlocked
        {
            get
            {
                return socialInfo.relationType == ValrinorSocialEntity.RelationType.BLOCK ? true : false;
            }
        }

        /// <summary>
        /// With no socialInfo or contents, no hearts count as used and the result is true.
        /// Otherwise it is true while todayHeartCount is below the daily maximum.
        /// </summary>
        public bool IsCanHarvestHeart
        {
            get
            {
                if (socialInfo != null)
                {
                    if (socialInfo.contents != null)
                    {
                        return (RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_PER_FRIEND - socialInfo.contents.todayHeartCount) > 0;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Needs the FRIEND relation only, whereas IsFriend below also accepts FOLLOW.
        /// </summary>
        public bool IsBothFollow
        {
            get
            {
                return socialInfo != null ? (socialInfo.relationType == ValrinorSocialEntity.RelationType.FRIEND) : false;
            }
        }

        public bool IsFriend
        {
            get
            {
                return socialInfo != null ? (socialInfo.relationType == ValrinorSocialEntity.RelationType.FRIEND || socialInfo.relationType == ValrinorSocialEntity.RelationType.FOLLOW) : false;
            }
        }

        /// <summary>
        /// NPCs always count as recent. Others count while their last login plus 7 days is not
        /// earlier than RsTimeSystem.UtcNow: a login 6 days ago gives true, and one 8 days ago
        /// gives false.
        /// </summary>
        public bool IsLatelyVisit
        {
            get
            {
                if (IsNpc)
                {
                    return true;
                }
                if (briefProfile != null)
                {
                    return DateTime.Compare(RsUtil.UnixTimeStampToDateTime(briefProfile.lastLoginTime).AddDays(7), RsTimeSystem.UtcNow) >= 0;
                }
                return false;
            }
        }
    }
}
