/*
 * Shows the friend list in a scroll view. Opening clears the list and queues a friend-list request
 * through RsTask; ShowFriendWindow then fills the list, binds the shared CDFriend context and
 * begins Friend UI mode. There are two data sources: RsFriendInfo entries, which are wrapped
 * directly, and FriendInfo entries, which are stored in CDFriend as Valrinor friends and rebuilt
 * from its NPC, recommended and friend lists. Profile edit results patch single entries, add or
 * remove slots, and every list change ends in UpdateLayoutScrollView.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.Network;

using ZenteDex.GameData;

[ContextLink(typeof(CDFriend))]
public class RsUIWindowFriend : RsUIWindow 
{
	public RsUILayoutScrollView FriendLayoutScrollView;
    public UIToggle m_HeartToggle;

    /// <summary>
    /// Slot data handed to the scroll view; every edit changes this list and then redraws.
    /// </summary>
    List<RsUILayoutItem.DrawData> FriendItemDatas = new List<RsUILayoutItem.DrawData>();
    
    /// <summary>
    /// False from OnShowBefore until ShowFriendWindow finishes; OnButton_SortByHeart ignores toggle
    /// changes while it is false.
    /// </summary>
    bool IsOpenDone;

    #region Override

    protected override void OnShowAfter()
    {

        base.OnShowAfter();

        _Get_Friend_List();

    }
    /// <summary>
    /// Clears and redraws so that entries from a previous opening are not shown until the new list
    /// is set.
    /// </summary>
    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        IsOpenDone = false;
        // Empty 처리
        FriendItemDatas.Clear();
        UpdateLayoutScrollView();
    }

    public void _Get_Friend_List()
    {
        RsTask.Get.Request(RsRequest._Get_Friend_List());
    }

    /// <summary>
    /// The heart toggle is cleared before IsOpenDone becomes true, so any handler call caused by
    /// that change is ignored.
    /// </summary>
    public void ShowFriendWindow(List<RsFriendInfo> friendList)
    {
        if(m_HeartToggle != null)
            m_HeartToggle.value = false; // 하트 토글 체크 해제
        // CDFriend sorts the list before it is wrapped, so the slots follow the returned order.
        SetFriendList(CDFriend.Get.SortFriend(friendList));
        SetContext(ZenteDex.GameContext.CDFriend.Get);
        // mode 처리.
        RsUIMode.Begin(eRsUIMode.Friend, RsUIMode.eOption.useWindowTask);

        IsOpenDone = true;
    }

    /// <summary>
    /// Replaces every entry; a null list leaves the view empty.
    /// </summary>
    public void SetFriendList(List<RsFriendInfo> friendList)
    {
        FriendItemDatas.Clear();
        if(friendList != null)
        {
            foreach( RsFriendInfo Fi in friendList)
            {
                FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(Fi));
            }
        }
        UpdateLayoutScrollView();
    }

    public void UpdateEditValrinorFriend(string FriendId,REQ_PROFILE_EDIT_FRIEND.eEditState EditState,FriendInfo AddFriendInfo)
    {
        RsUILayoutItem.DrawData removeData = null;
        // The new slot is built before the scan and appended after it, whether or not a matching
        // entry is found.
        var addData = AddFriendInfo != null ? new RsUILayoutFriendSlot.FriendSlotData(new ValrinorFriendInfo(AddFriendInfo)) : null;

        // The list is only read inside the loop; adding and removing wait until afterwards because
        // changing a List during foreach throws.
        foreach (RsUILayoutItem.DrawData dData in FriendItemDatas)
        {
            var FriendData = dData as RsUILayoutFriendSlot.FriendSlotData;

            if (FriendData != null)
            {
                if (FriendData.friendInfo != null)
                {
                    // Only the first entry with a matching id is edited, since the loop breaks
                    // right after it.
                    if (FriendData.friendInfo.UserId == FriendId)
                    {
                        // FriendData 값 변경
                        if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite ||
                            (EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
                        {
                            // Either favorite flag flips IsFavorite, so this path toggles the
                            // value rather than setting it.
                            FriendData.friendInfo.IsFavorite = !FriendData.friendInfo.IsFavorite;
                        }

                        // Adding a friend removes the matched slot only when it is a
                        // recommendation; for example, AddFriend with AddFriendInfo appends the
                        // new friend slot and drops the recommended one.
                        if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
                        {
                            if (FriendData.friendInfo.IsRecommand == true)
                            {
                                removeData = dData;
                            }
                        }
                        else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
                        {
                            removeData = dData;
                        }

                        // AddBlock always marks the slot for removal, overriding the friend checks
                        // above; RemoveBlock flips IsBlock instead.
                        if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
                        {
                            removeData = dData;
                        }
                        else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                        {
                            FriendData.friendInfo.IsBlock = !FriendData.friendInfo.IsBlock;
                        }

                        break;
                    }
                }

                // Entries carrying Valrinor data are matched by briefProfile.playerId rather than
                // by UserId.
                if(FriendData.zinnyfriendInfo != null)
                {
                    if(FriendData.zinnyfriendInfo.briefProfile != null)
                    {
                        if (FriendData.zinnyfriendInfo.briefProfile.playerId == FriendId)
                        {

                            if (FriendData.zinnyfriendInfo  == null)
                            {
                                RsDebug.LogError(string.Format("RsUIWindowFriend.UpdateEditValrinorFriend() ValrinorFriendInfo is Null playerId : {0}", FriendId));
                                return;
                            }

                            // Unlike the RsFriendInfo path, favorite is set explicitly, and the
                            // contents object is created first when it is missing.
                            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite)
                            {
                                if (FriendData.zinnyfriendInfo.socialInfo.contents == null)
                                {
                                    FriendData.zinnyfriendInfo.socialInfo.contents = new ValrinorSocialContents();
                                }

                                FriendData.zinnyfriendInfo.socialInfo.contents.favorite = true;
                            }
                            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
                            {
                                if (FriendData.zinnyfriendInfo.socialInfo.contents == null)
                                {
                                    FriendData.zinnyfriendInfo.socialInfo.contents = new ValrinorSocialContents();
                                }

                                FriendData.zinnyfriendInfo.socialInfo.contents.favorite = false;
                            }

                            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend)
                            {
                                if (FriendData.zinnyfriendInfo.IsRecommand == true)
                                {
                                    removeData = dData;
                                }
                            }
                            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend)
                            {
                                removeData = dData;
                            }

                            if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
                            {
                                removeData = dData;
                            }
                            else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                            {
                                // remove block내부에서 friend요청을 한다. relation Type에 따라 block 해지시 구분
                                if (FriendData.zinnyfriendInfo.socialInfo.contents == null)
                                {
                                    FriendData.zinnyfriendInfo.socialInfo.contents = new ValrinorSocialContents();
                                }

                                // Ending a block resets the relation type to NO_RELATION rather
                                // than flipping a flag.
                                FriendData.zinnyfriendInfo.socialInfo.relationType = ValrinorSocialEntity.RelationType.NO_RELATION;
                            }

                            break;
                        }
                    }
                }
            }
        }

        // At most one slot is added and one removed per call, and the addition happens before the
        // removal.
        if (addData != null)
        {
            FriendItemDatas.Add(addData);
        }

        if (removeData != null)
        {
            FriendItemDatas.Remove(removeData);
        }

        UpdateLayoutScrollView();
    }

    public void UpdateEditFriend(string FriendId,REQ_PROFILE_EDIT_FRIEND.eEditState EditState,RsFriendInfo AddFriendInfo)
    {
        RsUILayoutItem.DrawData removeData = null;
        // Same flow as UpdateEditValrinorFriend, but only RsFriendInfo data is compared, by
        // UserId.
        var addData = AddFriendInfo != null ? new RsUILayoutFriendSlot.FriendSlotData(AddFriendInfo) : null;

        foreach (RsUILayoutItem.DrawData dData in FriendItemDatas)
        {
            var FriendData = dData as RsUILayoutFriendSlot.FriendSlotData;

            if (FriendData != null)
            {
                // friendInfo is read without a null check here, so entries that only carry valrinor
                // data would throw.
                if (FriendData.friendInfo.UserId == FriendId)
                {
                    // FriendData 값 변경
                    if((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite )== REQ_PROFILE_EDIT_FRIEND.eEditState.AddFavorite ||
                        (EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFavorite)
                    {
                        // Favorite and block states are toggled, not set, so a duplicate edit
                        // result flips them back.
                        FriendData.friendInfo.IsFavorite = !FriendData.friendInfo.IsFavorite;
                    }

                    if( (EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend )
                    {
                        if (FriendData.friendInfo.IsRecommand == true)
                        {
                            removeData = dData;
                        }
                    }
                    else if( (EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveFriend )
                    {
                        removeData = dData;
                    }

                    if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.AddBlock)
                    {
                        removeData = dData;
                    }
                    else if ((EditState & REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock) == REQ_PROFILE_EDIT_FRIEND.eEditState.RemoveBlock)
                    {
                        FriendData.friendInfo.IsBlock = !FriendData.friendInfo.IsBlock;
                    }

                    break;
                }
            }
        }

        if( addData != null)
        {
            FriendItemDatas.Add(addData);
        }

        if (removeData != null)
        {
            FriendItemDatas.Remove(removeData);
        }

        UpdateLayoutScrollView();
    }

    /// <summary>
    /// Without a scroll view the refresh does nothing, while the list itself still changes.
    /// </summary>
    public void UpdateLayoutScrollView()
    {
        if ( FriendLayoutScrollView != null )
        {
            FriendLayoutScrollView.AutoSettingLayout(false,FriendItemDatas.Count,FriendItemDatas);
        }
    }

    public void ShowFriendWindow( List<FriendInfo> friendInfos )
    {
        if(m_HeartToggle != null)
            m_HeartToggle.value = false; // 하트 토글 체크 해제

        SetFriendList(friendInfos);

        SetContext(ZenteDex.GameContext.CDFriend.Get);
        // mode 처리.
        RsUIMode.Begin(eRsUIMode.Friend, RsUIMode.eOption.useWindowTask);

        IsOpenDone = true;
    }

    /// <summary>
    /// Stores the entries in CDFriend and rebuilds the slots from there with heart sorting off.
    /// </summary>
    public void SetFriendList(List<FriendInfo> friendInfos)
    {
        ZenteDex.GameContext.CDFriend.Get.SetValrinorFriend(friendInfos);
        SetFriendList(false);
    }

    public void SetFriendList(bool IsHeart)
    {
        // Only the Valrinor network rebuilds the list; on any other kind, the current entries are
        // kept and just redrawn.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // SortFriend is called with the heart flag before ValrinorFriends is read below.
            ZenteDex.GameContext.CDFriend.Get.SortFriend(ZenteDex.GameContext.CDFriend.Get.ValrinorFriends,IsHeart);
            FriendItemDatas.Clear();
            // The order is NPC friends, then recommendations that are not already friends, then
            // friends; for example, recommendations A and B with friends B and C give the NPCs,
            // then A, B, C.
            foreach (ValrinorFriendInfo Fi in ZenteDex.GameContext.CDFriend.Get.ValrinorNpcFriends)
            {
                FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(Fi));
            }
            foreach (ValrinorFriendInfo Fi in ZenteDex.GameContext.CDFriend.Get.ValrinorRecommendFriends)
            {
                bool bAdd = true;
                
                // The duplicate check compares playerId against every friend, so a recommendation
                // is skipped once it is also a friend.
                foreach (ValrinorFriendInfo Fi1 in ZenteDex.GameContext.CDFriend.Get.ValrinorFriends )
                {
                    // 중복된 놈이 있다면.
                    if (Fi1.briefProfile.playerId == Fi.briefProfile.playerId)
                    {
                        bAdd = false;
                        break;
                    }
                }
                if(bAdd)
                    FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(Fi));
            }
            foreach (ValrinorFriendInfo Fi in ZenteDex.GameContext.CDFriend.Get.ValrinorFriends)
            {
                FriendItemDatas.Add(new RsUILayoutFriendSlot.FriendSlotData(Fi));
            }
        }
        UpdateLayoutScrollView();
    }

    /// <summary>
    /// Called with the toggle's current value, so unchecking the heart toggle rebuilds with heart
    /// sorting off.
    /// </summary>
    public void OnButton_SortByHeart()
    {
        // 윈도우 open 됬을때 false 캔슬 실행 방지
        if (m_HeartToggle != null && IsOpenDone == true)
        {
            // if 문 안에 넣지 않으면 false가 실행됨 무조건
            SetFriendList(m_HeartToggle.value);
        }
    }
    #endregion
}
