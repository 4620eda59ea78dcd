/*
 * Holds the invite-promotion state in one lazily created CDFriendAdd instance and sorts social
 * friend lists. SetPromotionRewardInfo stores the reward tiers, sorted by their numeric condition,
 * together with the current invite count. SetInviteRewardInfo then picks the next tier through
 * GetNextInviteData and fills the bound properties and the item info shown for it. Setting
 * CurrentInviteCount also updates IsShowPromotionUI. SortSocialFriendInfo orders friends by state,
 * then by the characters of each FirstWord via GetSortNumber, then by nickname.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZenteDex.GameContext
{
    public class CDFriendAdd : EZData.Context
    {
        /// <summary>
        /// Created on first read of Get and shared afterwards.
        /// </summary>
        private static CDFriendAdd m_instance = null;
        public static CDFriendAdd Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDFriendAdd();
                }
                return m_instance;
            }
        }

        private readonly PropertySafeInt _privateCurrentInviteCountProperty = new PropertySafeInt();

        private readonly Property<bool> _privateIsShowPromotionUIProperty = new Property<bool>();

        private readonly PropertySafeInt _privateMaxInviteCountProperty = new PropertySafeInt();

        private readonly PropertySafeInt _privateNextInviteCountProperty = new PropertySafeInt();

        private readonly Property<string> _privateRewardNameProperty = new Property<string>();

        private readonly Property<string> _privateNextRewardImageUrlProperty = new Property<string>();

        private readonly Property<bool> _privateIsShowUrlLoaderProperty = new Property<bool>();

        /// <summary>
        /// Both offsets are set back to 0 together by ResetOffSet.
        /// </summary>
        public int PlayUser_OffSet;

        public int InviteUser_OffSet;

        /// <summary>
        /// Reward tiers kept in ascending condition order by SetPromotionRewardInfo;
        /// GetNextInviteData depends on that order.
        /// </summary>
        public List<PromotionReward> InviteFriendRewardMaster;

        public long InvitingCount;

        public CDCommonItemInfo NextItemInfo;

        /// <summary>
        /// The three patterns are created on first use in GetSortNumber and reused for later calls.
        /// </summary>
        private Regex korRx;

        private Regex engRx;

        private Regex numRx;

        public PropertySafeInt CurrentInviteCountProperty
        {
            get
            {
                return this._privateCurrentInviteCountProperty;
            }
        }

        public int CurrentInviteCount
        {
            get
            {
                return this.CurrentInviteCountProperty.GetValue();
            }
            // Each assignment also recomputes IsShowPromotionUI. It is true while the count is
            // below the server's invite-event maximum and turns false once the count reaches it.
            set
            {
                this.CurrentInviteCountProperty.SetValue(value);
                this.IsShowPromotionUI = (this.CurrentInviteCountProperty.GetValue() < RsServerConstants.Get.KAKAO_INVITE_EVENT_MAX);
            }
        }

        public Property<bool> IsShowPromotionUIProperty
        {
            get
            {
                return this._privateIsShowPromotionUIProperty;
            }
        }

        public bool IsShowPromotionUI
        {
            get
            {
                return this.IsShowPromotionUIProperty.GetValue();
            }
            set
            {
                this.IsShowPromotionUIProperty.SetValue(value);
            }
        }

        public PropertySafeInt MaxInviteCountProperty
        {
            get
            {
                return this._privateMaxInviteCountProperty;
            }
        }

        public int MaxInviteCount
        {
            get
            {
                return this.MaxInviteCountProperty.GetValue();
            }
            set
            {
                this.MaxInviteCountProperty.SetValue(value);
            }
        }

        public PropertySafeInt NextInviteCountProperty
        {
            get
            {
                return this._privateNextInviteCountProperty;
            }
        }

        public int NextInviteCount
        {
            get
            {
                return this.NextInviteCountProperty.GetValue();
            }
            set
            {
                this.NextInviteCountProperty.SetValue(value);
            }
        }

        public Property<string> RewardNameProperty
        {
            get
            {
                return this._privateRewardNameProperty;
            }
        }

        public string RewardName
        {
            get
            {
                return this.RewardNameProperty.GetValue();
            }
            set
            {
                this.RewardNameProperty.SetValue(value);
            }
        }

        public Property<string> NextRewardImageUrlProperty
        {
            get
            {
                return this._privateNextRewardImageUrlProperty;
            }
        }

        public string NextRewardImageUrl
        {
            get
            {
                return this.NextRewardImageUrlProperty.GetValue();
            }
            set
            {
                this.NextRewardImageUrlProperty.SetValue(value);
            }
        }

        public Property<bool> IsShowUrlLoaderProperty
        {
            get
            {
                return this._privateIsShowUrlLoaderProperty;
            }
        }

        public bool IsShowUrlLoader
        {
            get
            {
                return this.IsShowUrlLoaderProperty.GetValue();
            }
            set
            {
                this.IsShowUrlLoaderProperty.SetValue(value);
            }
        }

        public void ResetOffSet()
        {
            this.PlayUser_OffSet = 0;
            this.InviteUser_OffSet = 0;
        }

        /// <summary>
        /// Sorts the caller's list in place and keeps that same list, so later changes to it show
        /// up here. A null list returns early and leaves the tiers and CurrentInviteCount
        /// unchanged.
        /// </summary>
        public void SetPromotionRewardInfo(List<PromotionReward> inviteFriendRewardMaster, long invitingCount)
        {
            if (inviteFriendRewardMaster == null)
            {
                return;
            }
            inviteFriendRewardMaster.Sort(delegate (PromotionReward a, PromotionReward b)
            {
                int leftCondition;
                // A condition that fails to parse becomes 0 and so sorts first.
                int.TryParse(a.rewardCondition, out leftCondition);
                int rightCondition;
                int.TryParse(b.rewardCondition, out rightCondition);
                return leftCondition.CompareTo(rightCondition);
            });
            this.InviteFriendRewardMaster = inviteFriendRewardMaster;
            this.CurrentInviteCount = (int)invitingCount;
        }

        /// <summary>
        /// Returns the first tier whose condition is above CurrentCount, which is the lowest such
        /// tier given the sorted list. Conditions 5, 10 and 20 with CurrentCount 7 give the 10
        /// tier. With 25 no tier is above, so the last tier, 20, is returned. Unparsable conditions
        /// are skipped, and an empty list gives null.
        /// </summary>
        public PromotionReward GetNextInviteData(int CurrentCount)
        {
            if (this.InviteFriendRewardMaster == null)
            {
                return null;
            }
            foreach (PromotionReward reward in this.InviteFriendRewardMaster)
            {
                int condition;
                if (int.TryParse(reward.rewardCondition, out condition))
                {
                    if (CurrentCount < condition)
                    {
                        return reward;
                    }
                }
            }
            return (this.InviteFriendRewardMaster.Count > 0) ? this.InviteFriendRewardMaster[this.InviteFriendRewardMaster.Count - 1] : null;
        }

        /// <summary>
        /// Needs InviteFriendRewardMaster and CurrentInviteCount to be set first. When no tier is
        /// found it returns after setting only MaxInviteCount, leaving the other properties from
        /// the previous call.
        /// </summary>
        public void SetInviteRewardInfo(RsUICommonItemInfo m_NextRewardDataInfo)
        {
            this.MaxInviteCount = RsServerConstants.Get.KAKAO_INVITE_EVENT_MAX;
            PromotionReward nextInviteData = this.GetNextInviteData(this.CurrentInviteCount);
            if (nextInviteData == null)
            {
                return;
            }
            int conditionCount = 0;
            // An unparsable condition leaves NextInviteCount at 0.
            int.TryParse(nextInviteData.rewardCondition, out conditionCount);
            this.NextInviteCount = ((nextInviteData != null) ? conditionCount : this.MaxInviteCount);
            if (nextInviteData != null)
            {
                DBC_ItemData itemData = null;
                string rewardName = string.Empty;
                // NextItemInfo is created once and reused by later calls.
                if (this.NextItemInfo == null)
                {
                    this.NextItemInfo = new CDCommonItemInfo();
                }
                // The name and icon come from item data when the tier names an item that can be
                // found; otherwise they come from reward type 5.
                if (nextInviteData.rewardItemId != 0)
                {
                    itemData = DBC_ItemData.GetData(nextInviteData.rewardItemId, true);
                    if (itemData != null)
                    {
                        rewardName = itemData.Name;
                        this.NextItemInfo.SetItemDataInfo(m_NextRewardDataInfo, itemData, 1);
                    }
                }
                if (string.IsNullOrEmpty(rewardName))
                {
                    DBC_RewardType rewardType = DBC_RewardType.GetData(5, true);
                    if (rewardType != null)
                    {
                        rewardName = rewardType.Name;
                        this.NextItemInfo.SetItemIcon(m_NextRewardDataInfo, rewardType.LargeIcon, rewardType.AtlasType);
                    }
                }
                this.IsShowUrlLoader = !string.IsNullOrEmpty(nextInviteData.imageUrl);
                // NextRewardImageUrl is overwritten only when the tier has a URL; otherwise the
                // old value stays while IsShowUrlLoader is false.
                if (!string.IsNullOrEmpty(nextInviteData.imageUrl))
                {
                    this.NextRewardImageUrl = nextInviteData.imageUrl;
                }
                // An amount above 1 is appended, as in "Name x3"; an amount of 1 or less shows the
                // bare name.
                this.RewardName = ((nextInviteData.rewardAmount > 1) ? string.Format("{0} x{1}", rewardName, nextInviteData.rewardAmount) : rewardName);
                m_NextRewardDataInfo.SetContext(this.NextItemInfo);
            }
        }

        /// <summary>
        /// Sorts in place and returns the same list; a null list returns null. Higher
        /// SocialFriendState values come first. Next come higher sort numbers from GetSortNumber
        /// (Hangul 3, Latin letters 2, digits 1, anything else 0). The last key is nickname,
        /// ascending and ignoring case.
        /// </summary>
        public List<SocialFriendInfo> SortSocialFriendInfo(List<SocialFriendInfo> friendList)
        {
            if (friendList == null)
            {
                return null;
            }
            friendList.Sort(delegate (SocialFriendInfo left, SocialFriendInfo right)
            {
                int leftState = (int)left.SocialFriendState;
                int rightState = (int)right.SocialFriendState;
                if (leftState < rightState)
                {
                    return 1;
                }
                if (leftState > rightState)
                {
                    return -1;
                }
                int leftSortNumber = this.GetSortNumber(left.FirstWord);
                int rightSortNumber = this.GetSortNumber(right.FirstWord);
                if (leftSortNumber < rightSortNumber)
                {
                    return 1;
                }
                if (leftSortNumber > rightSortNumber)
                {
                    return -1;
                }
                return string.Compare(left.SocialNickname, right.SocialNickname, true);
            });
            return friendList;
        }

        /// <summary>
        /// Classifies a word by whether it is made entirely of one kind of character. A mixed word
        /// such as "a1" matches no pattern and gets 0.
        /// </summary>
        private int GetSortNumber(string word)
        {
            if (this.korRx == null)
            {
                this.korRx = new Regex("^[가-힣]*$", RegexOptions.None);
            }
            if (this.engRx == null)
            {
                this.engRx = new Regex("^[a-zA-Z]*$", RegexOptions.None);
            }
            if (this.numRx == null)
            {
                this.numRx = new Regex("^[0-9]*$", RegexOptions.None);
            }
            // Each pattern ends in * and so matches an empty string; this check keeps an empty
            // word at 0 instead of 3.
            if (word != string.Empty)
            {
                if (this.korRx.IsMatch(word))
                {
                    return 3;
                }
                if (this.engRx.IsMatch(word))
                {
                    return 2;
                }
                if (this.numRx.IsMatch(word))
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
