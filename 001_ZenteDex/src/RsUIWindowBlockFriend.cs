/*
 * Shows the player's blocked users in a scroll list with an "n/max" count and an empty-state
 * widget. Opening the window requests the list through RsTask. The reply fills the list through
 * one of two SetBlockFriendList overloads: one takes RsFriendInfo entries, the other takes
 * UserBriefProfile entries, which are sorted, recorded in CDFriend and wrapped as
 * ValrinorFriendInfo. UpdateBlockFriendList removes one entry by id after an unblock, and every
 * change ends in UpdateLayoutScrollView.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

/// <summary>
/// Shows the blocked-user list; slots come from either the Client friend info or the Valrinor
/// profiles.
/// </summary>
public class RsUIWindowBlockFriend : RsUIWindow
{
    #region Inspector
    public RsUILayoutScrollView     BlockFriendLayoutScrollView;
    public UIWidget                 m_EmptyBlockFriendWidget;
    public UILabel                  m_BlockFriendCountLabel;
    #endregion // Inspector



    #region Fields
    /// <summary>
    /// Slot data shown in the list. Every overload clears it before refilling it.
    /// </summary>
    List<RsUILayoutItem.DrawData> BlockFriendItemDatas = new List<RsUILayoutItem.DrawData>();
    #endregion // Fields

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        // The list is requested again on every show, so it reflects the latest block state.
        _Get_Block_Friend_List();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    #region Methods
    public void _Get_Block_Friend_List()
    {
        RsTask.Get.Request(RsRequest._Get_BlockFriend_List(), 100, 0);
    }

    public void ShowBlockFriendWindow(List<RsFriendInfo> BlockFriendList)
    {
        SetBlockFriendList(BlockFriendList);
    }

    public void SetBlockFriendList(List<RsFriendInfo> friendList)
    {
        BlockFriendItemDatas.Clear();
        // The entries are used in the order given, with no sorting.
        foreach (RsFriendInfo info in friendList)
        {
            BlockFriendItemDatas.Add(new RsUILayoutBlockFriendSlot.FriendSlotData(info));
        }
        UpdateLayoutScrollView();
    }

    public void SetBlockFriendList(List<UserBriefProfile> friendList)
    {
        // 위험한 코드...-_-+
        List<String> playerIds = new List<string>();
        if (friendList != null)
        {
            // The list is sorted in place, so the caller's list is reordered as well.
            friendList = SortBlockFriend(friendList);

            foreach (UserBriefProfile profile in friendList)
            {
                playerIds.Add(profile.playerId);
            }

            // CDFriend gets the player ids in sorted order before the slots are built.
            CDFriend.Get.SetBlockValrinorPlayerIds(playerIds);
        }

        BlockFriendItemDatas.Clear();
        // A null list leaves the window empty, and CDFriend is not updated.
        if (friendList != null)
        {
            List<ValrinorFriendInfo> friendInfos = new List<ValrinorFriendInfo>();
            foreach (UserBriefProfile item in friendList)
            {
                // Each profile is wrapped with the BLOCK relation so the slot shows it as blocked.
                ValrinorFriendInfo info = new ValrinorFriendInfo(item, false, ValrinorSocialEntity.RelationType.BLOCK, false);
                friendInfos.Add(info);
            }

            foreach (ValrinorFriendInfo info in friendInfos)
            {
                BlockFriendItemDatas.Add(new RsUILayoutBlockFriendSlot.FriendSlotData(info));
            }
        }

        UpdateLayoutScrollView();
    }

    List<UserBriefProfile> SortBlockFriend(List<UserBriefProfile> blockFriendList)
    {
        if (blockFriendList == null)
            return null;

        // Higher level comes first. Ties sort by playerId with String.Compare, which is
        // culture-sensitive and case-aware.
        blockFriendList.Sort((left, right) =>
        {
            int numL = left.level;
            int numR = right.level;

            if (numL < numR)
            {
                return 1;
            }
            else if (numL > numR)
            {
                return -1;
            }

            string s1 = left == null ? String.Empty : left.playerId;
            string s2 = right == null ? String.Empty : right.playerId;
            int ret = String.Compare(s1, s2);
            return ret;
        });

        return blockFriendList;
    }

    public void UpdateLayoutScrollView()
    {
        if (BlockFriendLayoutScrollView != null)
        {
            // Shows count over the server limit. For example, 3 blocked users with a limit of 50
            // reads "3/50".
            RsUtil.SetLabelText(m_BlockFriendCountLabel, String.Format("{0}/{1}", BlockFriendItemDatas.Count, RsServerConstants.Get.USER_BLOCK_MAX));
            // The empty widget shows when the list has no entries.
            RsUtil.SetActive(m_EmptyBlockFriendWidget, BlockFriendItemDatas.Count <= 0);
            
            BlockFriendLayoutScrollView.AutoSettingLayout(false, BlockFriendItemDatas.Count, BlockFriendItemDatas);
        }
    }

    public void UpdateBlockFriendList(string FriendId)
    {
        RsUILayoutItem.DrawData removeData = null;
        foreach (RsUILayoutItem.DrawData drawData in BlockFriendItemDatas)
        {
            // Entries that are not FriendSlotData are skipped by the null checks.
            RsUILayoutBlockFriendSlot.FriendSlotData _Slot_Data = drawData as RsUILayoutBlockFriendSlot.FriendSlotData;
            // A slot holds either Client info (UserId) or a Valrinor profile (playerId); both are
            // matched against FriendId.
            if (_Slot_Data != null && _Slot_Data.friendInfo != null) // NetWork
            {
                if (_Slot_Data.friendInfo.UserId == FriendId)
                {
                    removeData = drawData;
                    break;
                }
            }
            else if (_Slot_Data != null && _Slot_Data.valrinorFriendInfo != null && _Slot_Data.valrinorFriendInfo.briefProfile != null)
            {
                if (_Slot_Data.valrinorFriendInfo.briefProfile.playerId == FriendId)
                {
                    removeData = drawData;
                    break;
                }
            }
        }

        // Only the first match is removed. If nothing matches, the view is still refreshed.
        if (removeData != null)
        {
            BlockFriendItemDatas.Remove(removeData);
        }

        UpdateLayoutScrollView();
    }

    #endregion // Methods
}
