/*
 * Draws one comment row of a timeline post from either a network Comment or an ArticleComment held
 * in its CommentSlotData. When the slot spawns, OnSpawnedDrawItem picks whichever source is set
 * and fills the labels, like toggle and photo. Later actions read the Comment back from
 * OwnerDrawData: like, likers list, profile and settings. The like handler changes that shared
 * Comment in place after queuing its request, so any later redraw from the same data shows the
 * local change.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;


public class RsUILayoutTimelineCommentSlot : RsUILayoutDrawItem
{
	public UILabel UserLevel;
	public UILabel UserName;
	public UILabel WriteDate;
	public UILabel Content;
	public UILabel LikeCount;
    public UISprite FriendIcon;
	public UIToggle ToggleLike;
	public RsUIUrlImageLoader photo;
	public RsUITweenTransform newTween;

	/// <summary>
	/// Holds one comment source plus a rect. The parameterless constructor leaves both sources
	/// null, and spawning such data then fills no labels.
	/// </summary>
	public class CommentSlotData : RsUILayoutItem.DrawData
	{
		private ZenteDex.Network.Comment mComment;
		private ArticleComment mArticleComment;
		private UIRect mRect;

		public CommentSlotData()
		{
		}

		public CommentSlotData(ZenteDex.Network.Comment com, UIRect uRect)
		{
			mComment = com;
			mRect = uRect;
		}

        /// <summary>
        /// The rect and the ArticleComment are stored here; Comment stays null for data built from an
        /// ArticleComment.
        /// </summary>
        public CommentSlotData(ArticleComment com, UIRect uRect)
        {
            mArticleComment = com;
            mRect = uRect;
        }

		public ArticleComment Article
		{
			get { return mArticleComment; }
		}

		public ZenteDex.Network.Comment Comment
		{
			get { return mComment; }
		}

		public UIRect Rect
		{
			get { return mRect; }
		}
	}

    /// <summary>
    /// The friend icon is hidden and every label is rewritten, so calling this again fully
    /// refreshes a reused row.
    /// </summary>
    public void UpdateSlotInfo(ZenteDex.Network.Comment com, UIRect Rect)
	{
        UserLevel.text = com.level.ToString();
        UserName.text = com.nickname;
        WriteDate.text = RsUtil.GetTimelineWriteTime(com.regTime);
        Content.text = com.content;
        FriendIcon.gameObject.SetActive(false);

        // The toggle reflects the viewer's own preference, not the count: it is on only when
        // preferenceType is LOVE.
        ToggleLike.Set(com.preferenceType == ReadingHistory.PreferenceType.LOVE);

        LikeCount.text = com.loveCount.ToString();
        RsUtil.SetProfileImage(com.profileUrl, photo, null, true, true, null, true);
	}

    /// <summary>
    /// Level is a fixed 1 and the name label shows commenterId. The toggle is on whenever loveCount
    /// is above zero, and no profile image is loaded in this variant.
    /// </summary>
    public void UpdateSlotInfo(ArticleComment Comment, UIRect Rect)
    {
        UserLevel.text = "1";
        UserName.text = Comment.commenterId;
        WriteDate.text = RsUtil.GetTimelineWriteTime(Comment.modDate);
        Content.text = Comment.content;
        FriendIcon.gameObject.SetActive(false);

        ToggleLike.Set(Comment.loveCount > 0);

        LikeCount.text = Comment.loveCount.ToString();
    }


    /// <summary>
    /// Expects the slot's data to carry a network Comment; it overwrites that count and redraws the
    /// whole row from it.
    /// </summary>
    public void UpdateLoveCount(int loveCount)
    {
        CommentSlotData Data = OwnerDrawData as CommentSlotData;
        if (Data != null)
        {
            Data.Comment.loveCount = loveCount;
            UpdateSlotInfo(Data.Comment, Data.Rect);
        }
    }

    /// <summary>
    /// Storing the URL on the comment keeps it for later redraws, while only the photo is reloaded
    /// now.
    /// </summary>
    public void UpdateMyProfileUrl(string ProfileUrl)
    {
        CommentSlotData Data = OwnerDrawData as CommentSlotData;
        if (Data != null)
        {
            Data.Comment.profileUrl = ProfileUrl;
            RsUtil.SetProfileImage(ProfileUrl, photo, null, true, true, null, true);
        }
    }

    /// <summary>
    /// Likes or unlikes at once: the request is queued, then the local count and preference flip
    /// and the row redraws without waiting for a reply. On any network kind other than Valrinor the
    /// click does nothing.
    /// </summary>
    public void OnClickLike(UIToggle toggle)
    {
        if (OwnerDrawData != null)
        {
            CommentSlotData Data = OwnerDrawData as CommentSlotData;
            if (Data != null)
            {
                // bLove is the new state. Example: preference NONE with loveCount 3 gives bLove
                // true, then count 4 and preference LOVE; pressing again gives count 3 and NONE.
                bool bLove = Data.Comment.preferenceType == ReadingHistory.PreferenceType.LOVE ? false : true;
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
                    // A blocked commenter stops the like before any request: a message shows, the
                    // post window closes and the main timeline refreshes for that player.
                    if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(Data.Comment.playerId) == true)
                    {
                        RsString.MsgBox(Ref_MessageBox.Blocked_User_Timeline_Reply_Like_Failed, null);
                        RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);
                        RsUIMode.WindowTimelineMain.RefreshBlockUser(Data.Comment.playerId);
                        return;
                    }
                    // The request receives the comment and bLove before the local fields below are
                    // changed.
                    RsTask.Get.Request(RsRequest._Timeline_LoveComment(Data.Comment, bLove), 100, 0);

                    if (bLove == true)
                    {
                        Data.Comment.loveCount++;
                        Data.Comment.preferenceType = ReadingHistory.PreferenceType.LOVE;
                    }
                    else
                    {
                        Data.Comment.loveCount--;
                        Data.Comment.preferenceType = ReadingHistory.PreferenceType.NONE;
                    }

                    UpdateSlotInfo(Data.Comment, Data.Rect);
                }
            }
        }
    }

    /// <summary>
    /// The likers list opens only on the Valrinor network and only when there is at least one like, so
    /// an empty list never opens.
    /// </summary>
    public void OnClickGetLoveUser()
    {
        CommentSlotData Data = OwnerDrawData as CommentSlotData;
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            // Only Comment data is read here; the doc comment's like check uses the stored count,
            // which OnClickLike keeps current.
            if (Data != null && Data.Comment.loveCount > 0)
            {
                RsUIMode.WindowTimelineSympathyList.Open(Data.Comment.articleId, Data.Comment.commentNo);
            }
        }
    }

    /// <summary>
    /// Own comments, matched by commenterId against the local UserID, open the local profile
    /// window; any other commenter's profile is requested with id and nickname.
    /// </summary>
    public void OnCkickOpenProfile()
    {
        if (OwnerDrawData != null)
        {
            CommentSlotData Data = OwnerDrawData as CommentSlotData;
            if (Data != null)
            {
                if (Data.Comment.commenterId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
                {
                    RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
                }
                else
                {
                    RsTask.Get.Request(RsRequest._GetUserProfile(Data.Comment.commenterId, Data.Comment.nickname), 100, 0);
                }
            }
        }
    }

    public void OnCkickSetting()
    {
        if (OwnerDrawData != null)
        {
            CommentSlotData Data = OwnerDrawData as CommentSlotData;
            if (Data != null)
            {
                // The settings window receives the same Comment object, not a copy made here.
                RsUIMode.WindowTimelineSetting.Open(Data.Comment);
            }
        }
    }

    public void ExecuteNewTween()
    {
        newTween.Play();
    }

	/// <summary>
	/// Comment is checked before Article, and EventExecuteUpdateInfo fires even when neither is
	/// set. UpdateRect is returned, unlike the tag, notice, item and liker slots, which return
	/// None.
	/// </summary>
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null)
		{
			CommentSlotData Data = owner.mDrawData as CommentSlotData;
            if (Data != null)
			{
                if (Data.Comment != null)
                    UpdateSlotInfo(Data.Comment, Data.Rect);
                else if (Data.Article != null)
                    UpdateSlotInfo(Data.Article, Data.Rect);

				EventExecuteUpdateInfo();
			}
		}

		return eRsLayoutSpawnResult.UpdateRect;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
            CommentSlotData Data = OwnerDrawData as CommentSlotData;
            if (Data != null)
			{
			}
		}
	}
}
