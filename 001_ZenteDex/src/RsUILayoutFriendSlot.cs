using UnityEngine;

using ZenteDex.Network;
using ZenteDex.GameContext;

/// <summary>
/// List slot for one friend entry, filled from either of two friend data shapes carried by
/// FriendSlotData.
/// </summary>
public class RsUILayoutFriendSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Only one of friendInfo or zinnyfriendInfo is expected to be set; the spawn and click code
    /// checks friendInfo first.
    /// </summary>
    public class FriendSlotData : RsUILayoutItem.DrawData
    {
        public RsFriendInfo friendInfo; //< 친구 정보
        public ValrinorFriendInfo zinnyfriendInfo;

        public FriendSlotData()
        {
        }

        public FriendSlotData(RsFriendInfo friendInfo)
        {
            this.friendInfo = friendInfo;
        }

        public FriendSlotData(ValrinorFriendInfo zinnyfriendInfo)
        {
            this.zinnyfriendInfo = zinnyfriendInfo;
        }
    }
    public UILabel m_FriendNickNameLabel;     //!< 친구 닉네임
    public UILabel m_FriendLevelLabel;        //!< 친구 레벨
    public UIWidget m_RecommandWidget;
    public UIWidget m_FavoriteWidget;         //!< 좋아하는 친구 표시
    public UIWidget m_BothFollowWidget;       //!< 맞 팔로우 표시
    public UIWidget m_CanGetHeartWidget;      //!< 하트 수거 표시
    public UIWidget m_VisitLatelyWidget;      //!< 최근 방문 친구
    public UILabel m_TodayMessageLabel;       //!< 오늘 한마디
    public RsUIUrlImageLoader m_UrlLoader;    //!< URL 이미지 로더
    public UISprite m_DefaultProfileSprite;   //!< 기본 프로필 스프라이트
    public UISprite m_NpcProfileSprite;
    /**
     * @brief 해당 UI Unit 에 데이터가 변경되었을 때 갱신을 시작 할 때 호출 됨
     *
     * 반환 값: 특별한 리턴값 없음(eRsLayoutSpawnResult.None), 성공적으로 갱신됨
     */
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // With no draw data, or data of another type, the labels and widgets keep what a previous
        // use of this pooled slot left.
        if (owner.mDrawData != null)
        {
            FriendSlotData slotData = owner.mDrawData as FriendSlotData;
            // An RsFriendInfo entry takes priority over a ValrinorFriendInfo entry.
            if (slotData != null && slotData.friendInfo != null)
            {
                RsUtil.SetLabelText(m_FriendLevelLabel, slotData.friendInfo.Level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, slotData.friendInfo.NickName); //!< 친구 닉네임

                RsUtil.SetActive(m_RecommandWidget, slotData.friendInfo.IsRecommand); //!< 추천친구 정보
                // A recommended friend never shows the favorite or heart marks, even when those
                // flags are set.
                RsUtil.SetActive(m_FavoriteWidget, !slotData.friendInfo.IsRecommand && slotData.friendInfo.IsFavorite); //!< 좋아하는 친구 정보
                RsUtil.SetActive(m_BothFollowWidget, slotData.friendInfo.FollowState == RsFriendInfo.eFollowState.Both_Follow); //!< 맞팔로우 정보
                RsUtil.SetActive(m_CanGetHeartWidget, !slotData.friendInfo.IsRecommand && slotData.friendInfo.IsCanGetHeart); //!< 하트수거 정보
                // The recent-visit widget is active when IsLatelyVisit is false, the reverse of
                // the other marks.
                RsUtil.SetActive(m_VisitLatelyWidget, !slotData.friendInfo.IsLatelyVisit); //!< 최근방문 정보

                string friendMsg = slotData.friendInfo.TodayMessage;
                // Messages over 24 characters are cut to 24 plus "...", so a 30-character message
                // shows 27 characters. TodayMessage must not be null here.
                if (friendMsg.Length > 24)
                    friendMsg = friendMsg.Substring(0, 24) + "...";
                RsUtil.SetLabelText(m_TodayMessageLabel, friendMsg); //!< 오늘한마디

                RsUtil.SetProfileImage(slotData.friendInfo, m_UrlLoader, m_DefaultProfileSprite, m_NpcProfileSprite, true);
            }
            else if (slotData != null && slotData.zinnyfriendInfo != null && slotData.zinnyfriendInfo.briefProfile != null)
            {
                RsUtil.SetLabelText(m_FriendLevelLabel, slotData.zinnyfriendInfo.briefProfile.level.ToString());
                RsUtil.SetLabelText(m_FriendNickNameLabel, slotData.zinnyfriendInfo.briefProfile.nickname); //!< 친구 닉네임

                RsUtil.SetActive(m_RecommandWidget, slotData.zinnyfriendInfo.IsRecommand); //!< 추천친구 정보
                // With no socialInfo the favorite widget is left untouched, keeping its state from
                // the slot's previous use.
                if (slotData.zinnyfriendInfo.socialInfo != null)
                    RsUtil.SetActive(m_FavoriteWidget, !slotData.zinnyfriendInfo.IsRecommand && slotData.zinnyfriendInfo.socialInfo.contents != null ? slotData.zinnyfriendInfo.socialInfo.contents.favorite : false); //!< 좋아하는 친구 정보
                RsUtil.SetActive(m_BothFollowWidget,slotData.zinnyfriendInfo.IsBothFollow); //!< 맞팔로우 정보
                RsUtil.SetActive(m_CanGetHeartWidget, !slotData.zinnyfriendInfo.IsRecommand && slotData.zinnyfriendInfo.IsCanHarvestHeart); //!< 하트수거 정보
                RsUtil.SetActive(m_VisitLatelyWidget, !slotData.zinnyfriendInfo.IsLatelyVisit); //!< 최근방문 정보

                // A null todayWord becomes an empty string so the length check cannot throw.
                string friendMsg = string.IsNullOrEmpty(slotData.zinnyfriendInfo.briefProfile.todayWord) ? string.Empty : slotData.zinnyfriendInfo.briefProfile.todayWord;
                if (friendMsg.Length > 24)
                    friendMsg = friendMsg.Substring(0, 24) + "...";
                RsUtil.SetLabelText(m_TodayMessageLabel, friendMsg); //!< 오늘한마디

                RsUtil.SetProfileImage(slotData.zinnyfriendInfo.briefProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite, true, true);
            }
        }

        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }
    /**
        * @brief 해당 UI Unit 이 반환될 때 호출 됨
        */
    public override void OnDespawnedDrawItem() { base.OnDespawnedDrawItem(); }
    /**
        * @brief 해당 UI Unit 이 클릭된 경우 실행됨
        */
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            FriendSlotData slotData = OwnerDrawData as FriendSlotData;
            if (slotData != null && slotData.friendInfo != null)
            {
                // 친구 프로필창으로 이동
                RsUIMode.WindowFriendProfile.ShowFriendProfileWindow(slotData.friendInfo);
            }
            else if (slotData != null && slotData.zinnyfriendInfo != null && slotData.zinnyfriendInfo.briefProfile != null)
            {
                // Entries without an RsFriendInfo request the profile from the server by player id
                // and nickname instead of opening the window directly.
                RsTask.Get.Request(
                    RsRequest._GetUserProfile(slotData.zinnyfriendInfo.briefProfile.playerId, slotData.zinnyfriendInfo.briefProfile.nickname),
                    100, 0
                    );
            }
        }
    }
}
