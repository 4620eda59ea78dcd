/*
 * Draws one article as a slot in a timeline list and handles the taps made on it. When the layout
 * system spawns the slot with an ArticleSlotData, OnSpawnedDrawItem checks the network kind. For
 * Valrinor it calls UpdateSlotInfo_Valrinor with a Network.Article; otherwise it calls
 * UpdateSlotInfo with a GameFeedArticle. Each fill first calls Init to hide every optional widget,
 * then builds the header, the feedback bar and any share frame, then passes the game feed to a
 * per-type filler that turns on its own sub-widget. ClippingRect and ContentInfoList are set
 * during a fill and read later by icons, tooltips and popups, while the click handlers read
 * OwnerDrawData back as ArticleSlotData to open windows or send requests.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

public class RsUILayoutTimelineArticleSlot : RsUILayoutDrawItem
{
	/// <summary>
	/// Per-item draw data held by the layout item, in one of two shapes. The GameFeedArticle shape
	/// is read by UpdateSlotInfo, and the Network.Article shape with a window type is read by the
	/// Valrinor path. Whichever constructor is used decides which fields are filled; the rest keep
	/// their defaults.
	/// </summary>
	public class ArticleSlotData : RsUILayoutItem.DrawData
	{
		public GameFeedArticle ArticleInfo;
		/// <summary>
		/// Clipping rect handed to the slot on every redraw; exposed read-only through Rect, so
		/// only a constructor sets it.
		/// </summary>
		UIRect mRect;
		public ZenteDex.Network.Article mArticle;
		public eRsWindowType mWindowType;


		public ArticleSlotData() : base()
		{

		}
		/// <summary>
		/// Builds the GameFeedArticle shape. mArticle stays null and mWindowType keeps its default,
		/// so the handlers that read slotData.mArticle need data made by the other constructor.
		/// </summary>
		public ArticleSlotData(GameFeedArticle Article, UIRect uRect, bool bOpen)
		{
			ArticleInfo = Article;
			mRect = uRect;
		}

		/// <summary>
		/// Builds the Valrinor shape; UpdateArtice later replaces mArticle in place while keeping
		/// the rect and window type.
		/// </summary>
		public ArticleSlotData(ZenteDex.Network.Article atc, UIRect uRect, eRsWindowType WindowType) : base()
		{
			mArticle = atc;
			mRect = uRect;
			mWindowType = WindowType; 
		}


		public UIRect Rect
		{
			get { return mRect; }
		}
	}

	//--- Common
	public RsUIUrlImageLoader photo = null;

	/// <summary>
	/// Container for the type-specific feed body; UpdateSlotInfo_Valrinor scales it to 0.95 for
	/// shared articles and back to one for all others.
	/// </summary>
	public GameObject GameFeedObj = null;

	public UILabel UserLevel = null;
	public UILabel UserName = null;
	public UILabel WriteDate = null;
	public UILabel Content = null;
	public UILabel Desc = null;
	public UILabel ItemName = null;
	public UILabel ItemDesc = null;
	public UISprite FriendIcon = null;

	public UILabel ReplyCount = null;
	public UILabel LikeCount = null;
	public UILabel ShareCount = null;

	public GameObject ReplyObj = null;
	public GameObject LikeObj = null;
	public GameObject ShareCountObj = null;
	public GameObject ShareBtnObj = null;
	public GameObject TopWidgetObj = null;

	public GameObject BottomWidgetObj = null;


	//--- GameFeed


	public GameObject GameFeedLineDot = null;

	public GameObject OpenContentObj = null;
	public GameObject OpenContentMoreObj = null;
	/// <summary>
	/// Three icons for unlocked contents; index i shows ContentInfoList[i] and answers
	/// OnClickOpenItem0, 1 and 2.
	/// </summary>
	public RsUIItemIcon[] ContentIcon = new RsUIItemIcon[3] { null, null, null};
	public RsUIItemIcon UILeftItemIcon = null;


	public GameObject RequestObj = null;
	public UILabel RequestStatus = null;
	public UILabel RequestGold = null;
	public RsUIItemIcon RequestItemIcon = null;

	public GameObject LevelUpObj = null;
	public UILabel LevelUpLevel = null;

	public GameObject LeftItemIconObj = null;

	public GameObject VisitObj = null;


	public GameObject UpgradeLevelObj = null;
	public UILabel UpgradeLevel = null;

	public GameObject DyeColorObj = null;
	public UILabel DyeColorName = null;
	public UISprite DyeColorIcon = null;

	public GameObject AchieveObj = null;
	public GameObject AchieveMedalObj = null;
	public UISprite AchieveIcon = null;
	public UILabel AchieveTitle = null;
	public UILabel AchieveDesc = null;
	public UILabel AchieveFeedDesc = null;


	public GameObject AvatarWidgetObj = null;
	public GameObject AvatarNoneObj = null;
	public RsObjectHandler AvatarObjectHandler = null;
	public UILabel AvatarDesc = null;

	public GameObject FieldCaptureObj = null;
	public UILabel FieldCaptureDesc = null;
	public RsUIUrlImageLoader FieldImageLoader = null;
	public UIWidget FieldWidget = null;
	public GameObject FieldNoneCaptureWidget = null;

	public GameObject MarketObj = null;
	public RsUIItemIcon MarketItemIcon = null;
	public UILabel MarketItemPrice = null;
	public UILabel MarketItemCount = null;

	public RsUIButton BtnTag = null;

	/// <summary>
	/// Like toggle; its sub-state is set On only when the article's preference is LOVE.
	/// </summary>
	public RsUISubStateHandler LoveToggle = null;

	public GameObject CommentObj = null;
	public GameObject PostFeedBack = null;
	public GameObject PostBottom = null;

	public UISprite npcIcon = null;
	public UISprite SlotBg = null;
	/// <summary>
	/// UpdateSlotInfo_Valrinor paints SlotBg with AdminBgColor when IsAdmin is true for the article
	/// type, and with DefaultSlotBgColor otherwise.
	/// </summary>
	public Color AdminBgColor;
	public Color DefaultSlotBgColor;

	/// <summary>
	/// Five tag labels; both UpdateTag overloads fill at most five of them and show BtnTag when the
	/// list is longer.
	/// </summary>
	public UILabel[] Tag = new UILabel[5] { null, null, null, null, null};

	// share
	public GameObject WidgetGameFeedObj = null;
	public GameObject ShareGameFeedNoneObj = null;
	public GameObject ShareLabel = null;
	public GameObject ShareUserInfo = null;
	public GameObject ShareUserText = null;
	public GameObject ShareBg = null;
	public GameObject ShareProfileNpc = null;
	public RsUIUrlImageLoader ShareUserProfile = null;
	public UILabel ShareNickName = null;
	public UILabel ShareLevel = null;
	public UILabel ShareTime = null;
	public UILabel ShareText = null;

	public UILabel ShareGameFeedText = null;
	public UILabel ShareGameFeedCount = null;

	/// <summary>
	/// Rect of the current fill, set right after Init and passed to item icons, the avatar handler
	/// and SetOpenContent.
	/// </summary>
	private UIRect ClippingRect = null;
	/// <summary>
	/// Open-content list from the last UpdateOpenContent; Init resets it to null, so
	/// ShowItemTooltip and OnClickOpenPopupItem only see data from the current article.
	/// </summary>
	private List<ContentInfo> ContentInfoList = null;

	/// <summary>
	/// Puts the slot back in its neutral state: optional feed widgets hidden, the top widget, line
	/// dot and feed widget shown, icons emptied, texts and textures cleared. Both fill methods call
	/// it first and OnDespawnedDrawItem calls it on despawn, so widgets from one article, such as a
	/// level-up panel, do not stay on the next article drawn in the same slot.
	/// </summary>
	private void Init()
	{
		OpenContentObj.SetActive(false);
		OpenContentMoreObj.SetActive(false);

		RequestObj.SetActive(false);
		LevelUpObj.SetActive(false);
		LeftItemIconObj.SetActive(false);
		UpgradeLevelObj.SetActive(false);
		DyeColorObj.SetActive(false);
		AchieveObj.SetActive(false);
		AchieveMedalObj.SetActive(false);
		VisitObj.SetActive(false);
		FieldCaptureObj.SetActive(false);
		MarketObj.SetActive(false);

		TopWidgetObj.SetActive(true);
		AvatarWidgetObj.SetActive(false);

		GameFeedLineDot.gameObject.SetActive(true);
		FieldNoneCaptureWidget.SetActive(false);
		FieldCaptureDesc.gameObject.SetActive(true);

		WidgetGameFeedObj.SetActive(true);
		ShareGameFeedNoneObj.SetActive(false);

		// Removes any avatar model spawned by an earlier cocktail-avatar feed.
		AvatarObjectHandler.DespawnObject(false);
		ContentIcon[0].EmptySlot();
		ContentIcon[1].EmptySlot();
		ContentIcon[2].EmptySlot();
		UILeftItemIcon.EmptySlot();

        Desc.text = string.Empty;
        ItemDesc.text = string.Empty;
        ItemName.text = string.Empty;

        AchieveIcon.spriteName = string.Empty;

        this.ContentInfoList = null;
		// Clearing these textures also matters to SlotItemReAlign, which hides the field
		// placeholder only once FieldImageLoader has a non-null texture.
		this.photo.m_UITexture.mainTexture = null;
        this.FieldImageLoader.m_UITexture.mainTexture = null;
	}

	/// <summary>
	/// 젠니의 타임라인 슬롯 업데이트
	/// </summary>
	/// <param name="ArticleInfo"></param>
	/// <param name="Rect"></param>
	public void UpdateSlotInfo_Valrinor(ZenteDex.Network.Article ArticleInfo, UIRect Rect, eRsWindowType WindowType)
	{
		// Init runs first, so each branch below only has to turn on what it uses.
		Init();
		ClippingRect = Rect;

		photo.gameObject.SetActive(false);

		// Header defaults taken from the article; the admin branch below may replace UserName with
		// an NPC name and Content with adminBody.
		UserName.text = ArticleInfo.nickname;
        UserLevel.text = ArticleInfo.level.ToString();
        WriteDate.text = RsUtil.GetTimelineWriteTime(ArticleInfo.regTime);
        Content.text = ArticleInfo.content;
        Desc.text = string.Empty;

		// Admin articles with no profileUrl take their name and icon from the NPC table by npcId.
		// If that lookup returns null, the nickname stays and npcIcon keeps whatever visibility it
		// had, because Init does not touch it.
		if (IsAdmin(ArticleInfo.type) == true)
		{
			// 운영자
			if (ArticleInfo.profileUrl == null || ArticleInfo.profileUrl.Length == 0)
			{
				ZenteDex.GameData.DBC_NpcData npcData = ZenteDex.GameData.DBC_NpcData.GetData(ArticleInfo.npcId);
				if (npcData != null)
				{
					UserName.text = npcData.NpcName;

					npcIcon.gameObject.SetActive(true);
					RsUtil.SetSpriteName(npcIcon, npcData.NpcIcon);
				}
			}
			else
			{
				npcIcon.gameObject.SetActive(false);
				RsUtil.SetProfileImage(ArticleInfo.profileUrl, photo, null, true, true);
			}

			// In the post window an admin article shows adminBody; in every other window it shows
			// content.
			if (WindowType == eRsWindowType.TimeLine_post)
				Content.text = ArticleInfo.adminBody;
			else
				Content.text = ArticleInfo.content;
		}
		else
		{
			npcIcon.gameObject.SetActive(false);
			RsUtil.SetProfileImage(ArticleInfo.profileUrl, photo, null, true, true);
		}

		if (IsAdmin(ArticleInfo.type) == true)
			SlotBg.color = AdminBgColor;
		else
			SlotBg.color = DefaultSlotBgColor;

		// With both comments and likes off, the feedback and bottom bars are hidden, and
		// CDTimeline.IsShowWriteComment is cleared only when the window is TimeLine_post. When
		// either is on, the else branch sets the flag to true whatever the window.
		if (ArticleInfo.canComment == false && ArticleInfo.canLove == false)
		{
			PostFeedBack.SetActive(false);
			PostBottom.SetActive(false);

			if (WindowType == eRsWindowType.TimeLine_post)
			{
				ZenteDex.GameContext.CDTimeline.Get.IsShowWriteComment = false;
			}
		}
		else
		{
			ZenteDex.GameContext.CDTimeline.Get.IsShowWriteComment = true;

			PostFeedBack.SetActive(true);
			PostBottom.SetActive(true);

            // Comment and like parts are toggled on their own, so an article may show only one of
            // them.
            CommentObj.SetActive(ArticleInfo.canComment);
            ReplyObj.SetActive(ArticleInfo.canComment);
            LikeObj.SetActive(ArticleInfo.canLove);
			LoveToggle.gameObject.SetActive(ArticleInfo.canLove);

			// Counts are written only for the parts that are shown; the love toggle is set with
			// instant = true, while OnClickLike goes through the default of false.
			if (ArticleInfo.canComment == true)
				UpdateCommentCount(ArticleInfo.commentCount);
			if (ArticleInfo.canLove == true)
				UpdateLoveCount(ArticleInfo.loveCount, ArticleInfo.preferenceType, true);
			ShareCount.text = ArticleInfo.shareCount.ToString();

			// 글 공개레벨 : 원본 = 0, 공유 = 1, 친추 = 2
			if (ArticleInfo.openLevel == 0)
            {
				// 글 종류 : 게임피드 = 0, 일반 글 = 1, 운영자 글 = 10, 유저 이미지 공유 = 11
				if (ArticleInfo.type == ZenteDex.Network.Article.Type.GAME_FEED ||
				   (ArticleInfo.gameFeed != null && ArticleInfo.gameFeed.type != 12 ))
				{
					// The share button needs openLevel 0 plus either a GAME_FEED article or a game
					// feed whose type is not 12. For example, a plain text article with no
					// gameFeed at openLevel 0 gets no share button.
					ShareBtnObj.SetActive(true);
				}
                else
				{
					ShareBtnObj.SetActive(false);
				}
                    

			}
            else
			{
				ShareBtnObj.SetActive(false);
			}

            // 게임피드 있으면
			if (ArticleInfo.gameFeed != null && ArticleInfo.gameFeed.type != 12 && ArticleInfo.openLevel != 2)
           	{
				// The share count shows when a game feed exists, its type is not 12 and openLevel
				// is not 2; the share branch below hides it again.
				ShareCountObj.SetActive(true);
           	}
			else
           	{
				ShareCountObj.SetActive(false);
           	}
                
        }

        // 글 공개레벨
        if (ArticleInfo.openLevel == 2)
        {
			FriendIcon.gameObject.SetActive(true);
        }
        else
        {
			FriendIcon.gameObject.SetActive(false);
        }


        // A shared article is a GAME_FEED whose feed type is SHARE. Its own text goes into
        // ShareText, and the original is looked up through the main timeline window by
        // gameFeed.value1. If the original is not found, the feed widget is swapped for
        // ShareGameFeedNoneObj.
        if(IsShareArticle(ArticleInfo) == true)
        {
			ShareText.text = ArticleInfo.content;
			GameFeedObj.transform.localScale = new Vector3(.95f, .95f, .95f);
			ShareLabel.SetActive(true);
			ShareUserInfo.SetActive(true);
			ShareUserText.SetActive(true);
			ShareBg.SetActive(true);
			Content.gameObject.SetActive(false);
			ShareCountObj.SetActive(false);

			// GetShareArticle returns null when the original is not available there, which selects
			// the placeholder branch.
			ZenteDex.Network.Article shareArticle = RsUIMode.WindowTimelineMain.GetShareArticle(ArticleInfo.gameFeed.value1);
			if (shareArticle != null)
            {
				RsUtil.SetProfileImage(shareArticle.profileUrl, ShareUserProfile, null, true, true);
				ShareProfileNpc.SetActive(false);
				ShareNickName.text = shareArticle.nickname;
				ShareLevel.text = shareArticle.level.ToString();
				// The shared original's time is converted from a Unix timestamp here, while the
				// slot's own WriteDate uses GetTimelineWriteTime.
				ShareTime.text = RsUtil.GetTimeToString(RsUtil.UnixTimeStampToDateTime(shareArticle.regTime));
				ShareGameFeedText.text = shareArticle.content;
				ShareGameFeedCount.text = shareArticle.shareCount.ToString();

        		// For example, the nickname followed by the localized Dsc_Timeline_share_title
        		// string, with nothing between them.
        		UserName.text = string.Format("{0}{1}", ArticleInfo.nickname, RsString.Get(ZenteDex.GameData.Ref_UIString.Dsc_Timeline_share_title));
        		// The feed body is drawn from the original article, so the type dispatch in
        		// UpdateGameFeed runs on the original's gameFeed and not on the share wrapper's.
        		UpdateGameFeed(shareArticle, WindowType);
            }

			else
			{
				WidgetGameFeedObj.SetActive(false);
				ShareGameFeedNoneObj.SetActive(true);
			}

        }
        else
        {
			// Init does not touch the scale, so this reset undoes the 0.95 shrink when a slot that
			// last drew a shared article is reused.
			GameFeedObj.transform.localScale = Vector3.one;
			ShareLabel.SetActive(false);
			ShareUserInfo.SetActive(false);
			ShareUserText.SetActive(false);
			ShareBg.SetActive(false);
			Content.gameObject.SetActive(true);

        	UpdateGameFeed(ArticleInfo, WindowType);
        }
        
    }

	/// <summary>
	/// Chooses what the feed area shows: a typed game feed for GAME_FEED articles that carry a
	/// gameFeed, an image banner for admin articles in the post window, and nothing in all other
	/// cases.
	/// </summary>
	private void UpdateGameFeed(ZenteDex.Network.Article ArticleInfo, eRsWindowType WindowType)
    {
		if (ArticleInfo.type == ZenteDex.Network.Article.Type.GAME_FEED &&
		    ArticleInfo.gameFeed != null) {
			GameFeedObj.SetActive (true);

			//업데이트
			string[] tags = ArticleInfo.gameFeed.tags.Split (',');
			UpdateTag (tags);
			// The shared description runs before the per-type filler, so Desc or AchieveFeedDesc
			// is already set when the type widget appears.
			UpdateMainDesc (ArticleInfo.gameFeed.type);

			//타입에 따른 업데이트 분리
			switch (ArticleInfo.gameFeed.type) {
			case (int)Ref_GameFeedType.REQUEST_DONE:
				UpdateGameFeed_Request_Valrinor (ArticleInfo.gameFeed, ArticleInfo.authorId);
				break;
			case (int)Ref_GameFeedType.LEVEL_UP:
				UpdateGameFeed_LevelUp_Valrinor (ArticleInfo.gameFeed);
				break;
			case (int)Ref_GameFeedType.ZONE_OPEN:
				UpdateGameFeed_ZoneOpen_Valrinor (ArticleInfo.gameFeed);
				break;
			case (int)Ref_GameFeedType.ZIPCHE_UPGRADE:	//조합, 완료하신
				UpdateGameFeed_Craft_Valrinor (ArticleInfo.gameFeed);
				break;
			case (int)Ref_GameFeedType.ITEM_UPGRADE:	//강화 완료하신
				UpdateGameFeed_Upgrade_Valrinor (ArticleInfo.gameFeed);
				break;
			case (int)Ref_GameFeedType.NEW_COLOR:		//염색하신
				UpdateGameFeed_Dye_Valrinor (ArticleInfo.gameFeed);
				break;
			case (int)Ref_GameFeedType.ACHIEVEMENT:
				UpdateGameFeed_Achieve_Valrinor (ArticleInfo.gameFeed);
				break;
			case (int)Ref_GameFeedType.COCKTAIL_AVATAR:
				UpdateGameFeed_Avatar_Valrinor (ArticleInfo.gameFeed);
				break;
			case (int)Ref_GameFeedType.SALE:
				UpdateGameFeed_Market_Valrinor (ArticleInfo.gameFeed, ArticleInfo.authorId);
				break;
			case (int)Ref_GameFeedType.FIELD_CAPTURE:
				UpdateGameFeed_Field_Valrinor (ArticleInfo.gameFeed, ArticleInfo.imageUrl);
				break;
			case (int)Ref_GameFeedType.EAT:
				UpdateGameFeed_Food_Valrinor (ArticleInfo.gameFeed, ArticleInfo.authorId);
				break;
			default:
				break;
			}
		} else if (IsAdmin(ArticleInfo.type) == true && WindowType == eRsWindowType.TimeLine_post){
			// An admin article in the post window shows the feed area only when it has a non-empty
			// banner URL.
			if (ArticleInfo.adminBodyImageUrl != null && ArticleInfo.adminBodyImageUrl.Length > 0)
			{
				GameFeedObj.SetActive (true);
				UpdateAdminBanner (ArticleInfo.adminBodyImageUrl);
			} else {
				GameFeedObj.SetActive (false);
			}
		}
		else
		{
			GameFeedObj.SetActive (false);
		}
	}

	/// <summary>
	/// True for the three admin article types; this decides the background color, the NPC header
	/// and the adminBody text.
	/// </summary>
	public bool IsAdmin(ZenteDex.Network.Article.Type type)
    {
		if (type == ZenteDex.Network.Article.Type.ADMIN_TEXT ||
			type == ZenteDex.Network.Article.Type.ADMIN_IMAGE ||
			type == ZenteDex.Network.Article.Type.ADMIN_TARGET)
			return true;

		return false;
    }


	/// <summary>
	/// True only for a GAME_FEED article whose feed type is SHARE; gameFeed is read only after the
	/// type check passes.
	/// </summary>
	private bool IsShareArticle(ZenteDex.Network.Article article)
    {
		if (article.type == ZenteDex.Network.Article.Type.GAME_FEED && article.gameFeed.type == (int)Ref_GameFeedType.SHARE)
			return true;

		return false;
    }

	/// <summary>
	/// Toggles the same share widgets as UpdateSlotInfo_Valrinor, but it does not change the scale
	/// or look up the original article. It returns whether the article is a share.
	/// </summary>
	private bool SetShareArticle(ZenteDex.Network.Article article)
	{
		if (article.type != ZenteDex.Network.Article.Type.GAME_FEED || article.gameFeed.type != (int)Ref_GameFeedType.SHARE)
		{
			ShareLabel.SetActive(false);
			ShareUserInfo.SetActive(false);
			ShareUserText.SetActive(false);
			ShareBg.SetActive(false);
			Content.gameObject.SetActive(true);

			return false;
		}

		ShareLabel.SetActive(true);
		ShareUserInfo.SetActive(true);
		ShareUserText.SetActive(true);
		ShareBg.SetActive(true);
		Content.gameObject.SetActive(false);

		return true;
	}

	/// <summary>
	/// 일부 아이템 교체용
	/// </summary>
	/// <param name="article"></param>	
	public void UpdateArtice(ZenteDex.Network.Article article)
    {
		if (OwnerDrawData != null)
        {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;
			if (slotData != null)
            {
				slotData.mArticle = article;
				UpdateSlotInfo_Valrinor(article, slotData.Rect, slotData.mWindowType);
			}
				

        }
    }

	/// <summary>
	/// Writes the new URL into the stored article, so a later redraw from slotData keeps the new
	/// picture instead of the old one.
	/// </summary>
	public void UpdateMyProfileUrl(string ProfileUrl)
    {
		if (OwnerDrawData != null)
		{
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;
			if (slotData != null)
			{
				slotData.mArticle.profileUrl = ProfileUrl;
				RsUtil.SetProfileImage(slotData.mArticle.profileUrl, photo, null, true, true);
			}
		}
	}

	public void UpdateCommentCount(int CommentCount)
    {
		ReplyCount.text = CommentCount.ToString();
    }

	public void UpdateLoveCount(int loveCount)
    {
        LikeCount.text = loveCount.ToString();
    }

	/// <summary>
	/// The same value goes to both the slot's own share count and the share count of the shared
	/// original.
	/// </summary>
	public void UpdateShareCount(int CurShareCount)
    {
		ShareCount.text = CurShareCount.ToString();
        ShareGameFeedCount.text = CurShareCount.ToString();
    }

	/// <summary>
	/// Writes the count and sets the toggle On for LOVE and Off for any other preference; instant
	/// is passed on to SetState.
	/// </summary>
	public void UpdateLoveCount(int loveCount, ZenteDex.Network.ReadingHistory.PreferenceType preferenceType, bool instant = false)
    {
		LikeCount.text = loveCount.ToString();

        // 좋아요 표시 업데이트
        if (LoveToggle != null && preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.LOVE)
		{
			LoveToggle.SubState.SetState(eRsUISubState.Toggle_On, instant);
		}
		else
		{
			LoveToggle.SubState.SetState(eRsUISubState.Toggle_Off, instant);
		}
    }

	/// <summary>
	/// Tag 업데이트
	/// </summary>
	private void UpdateTag(string[] tags)
	{
		if (tags == null) return;
		BottomWidgetObj.SetActive (true);

		//클리어
		for (int i = 0; i < 5; ++i) {
			Tag [i].gameObject.SetActive (false);
		}
			
		for (int i = 0; i < tags.Length && i < 5; ++i) {
			string tag = tags [i];
			// A tag holding "[c]" gets its "#" after a bracketed block that opens at index 3 and
			// closes at index 10. For example, "[c][ff0000]cake" becomes "[c][ff0000]#cake"; any
			// other shape gets the "#" at the front.
			if (tag.IndexOf ("[c]", 0) != -1) {
				int nCustomUpperCaseIndex = tag.IndexOf ("[", 3);
				int nCustomLowerCaseIndex = tag.IndexOf ("]", 3);

				if(nCustomUpperCaseIndex == 3 && nCustomLowerCaseIndex == 10)
                {
					tag = tag.Insert(11, "#");
				}
                else
                {
					tag = tag.Insert(0, "#");
				}

			} else {
				tag = tag.Insert (0, "#");	
			}
			Tag [i].text = tag;
			Tag [i].gameObject.SetActive (true);
		}

		// BtnTag opens the full list through OnClickOpenPopupTag.
		if (tags.Length > 5) {
			BtnTag.gameObject.SetActive (true);
		} else {
			BtnTag.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// 공통 설명 업데이트
	/// </summary>
	/// <param name="type">게임피드 type</param>
	private void UpdateMainDesc(int type)
	{
		// Looks up the feed table row by type. Only the listed types use its Desc; all other types
		// leave the description fields as Init left them.
		ZenteDex.GameData.DBC_GameFeed dbGameFeed = ZenteDex.GameData.DBC_GameFeed.GetData (type);
		switch (type) {
            case (int)Ref_GameFeedType.LEVEL_UP:
            case (int)Ref_GameFeedType.ZONE_OPEN:
            case (int)Ref_GameFeedType.ZIPCHE_UPGRADE:       //조합, 완료하신
            case (int)Ref_GameFeedType.ITEM_UPGRADE: //강화 완료하신
            case (int)Ref_GameFeedType.NEW_COLOR:    //염색하신
            case (int)Ref_GameFeedType.EAT:
            Desc.text = dbGameFeed.Desc;
			    break;
		    // Achievements write their description to AchieveFeedDesc, while the other listed
		    // types share Desc.
		    case (int)Ref_GameFeedType.ACHIEVEMENT:
			    AchieveFeedDesc.text = dbGameFeed.Desc;
			    break;
            default:
			    break;
		}			
	}

	//열리는 콘텐츠
	private void UpdateOpenContent(string Value)
	{
		// A null value leaves ContentInfoList null, as Init set it, and keeps OpenContentObj
		// hidden.
		if (Value == null)
			return;

		GameFeed_OpenContent GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_OpenContent> (Value);
		ContentInfoList = GameFeedValue2.ContentInfoList;
		if (ContentInfoList == null || ContentInfoList.Count == 0) {
			OpenContentObj.SetActive (false);
			return;
		}
		OpenContentObj.SetActive (true);

		for (int i = 0; i < GameFeedValue2.ContentInfoList.Count; ++i) {
			if (i < 3) {
				SetOpenContent (ContentIcon [i], GameFeedValue2.ContentInfoList [i].Type, GameFeedValue2.ContentInfoList [i].ID);
			} else {
				break;
			}
		}

		OpenContentMoreObj.SetActive ((GameFeedValue2.ContentInfoList.Count > 3));

	}

	/// <summary>
	/// Zone and farm IDs are drawn through their own icon data types without a clipping rect; every
	/// other type is treated as an item ID and clipped to ClippingRect.
	/// </summary>
	private void SetOpenContent(RsUIItemIcon ItemIcon, Ref_OpenContentType ContentType, int ID)
	{
		if (ContentType == Ref_OpenContentType.ZONEOPEN) {
			ItemIcon.SetItem (ID, Ref_IconDataType.ZONE, null);
		} else if (ContentType == Ref_OpenContentType.FARM) {
			ItemIcon.SetItem (ID, Ref_IconDataType.FARM, null);
		} else {
			ItemIcon.SetItem (ID, ClippingRect);
		}
	}
		
	/// <summary>
	/// req
	/// </summary>
	/// <param name="gameFeed"></param>
	/// <param name="authorId"></param>
	private void UpdateGameFeed_Request_Valrinor(ZenteDex.Network.GameFeed gameFeed, string authorId)
	{
		RequestObj.SetActive (true);
		GameFeed_Request GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Request> (gameFeed.value2);

		int MyCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount (GameFeedValue2.ItemID);

		RequestStatus.text = string.Format("{0}/{1}", MyCount.ToString(), GameFeedValue2.ItemCount.ToString());
		RequestGold.text = string.Format ("{0:#,0}", GameFeedValue2.ItemPrictValue);
		ZenteDex.GameData.DBC_ItemData dbData = ZenteDex.GameData.DBC_ItemData.GetData (GameFeedValue2.ItemID);
		RequestItemIcon.SetItem (dbData, 0, 0, ClippingRect);
		ItemName.text = dbData.Name;

		ZenteDex.GameData.DBC_GameFeed dbGameFeed = ZenteDex.GameData.DBC_GameFeed.GetData (gameFeed.type);

		ItemDesc.text = dbGameFeed != null ? dbGameFeed.Desc : string.Empty;

		// The visit button is hidden on the local player's own articles, matched by UserID.
		if (RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(authorId))
			VisitObj.SetActive (false);
		else
			VisitObj.SetActive (true);
	}

	/// <summary>
	/// 2015-05-15
	/// </summary>
	/// <param name="gameFeed"></param>
	/// <param name="authorId"></param>
	private void UpdateGameFeed_Food_Valrinor(ZenteDex.Network.GameFeed gameFeed, string authorId)
    {
		// value1 is the item ID as text; Convert.ToInt32 gives 0 for a null string and throws
		// FormatException for non-numeric text, as it does in the other fillers.
		UILeftItemIcon.SetItem(System.Convert.ToInt32(gameFeed.value1), ClippingRect);

		if (RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(authorId))
			VisitObj.SetActive(false);
		else
			VisitObj.SetActive(true);
	}

	/// <summary>
	/// levelup
	/// </summary>
	/// <param name="gameFeed"></param>
	private void UpdateGameFeed_LevelUp_Valrinor(ZenteDex.Network.GameFeed gameFeed)
	{
		LevelUpObj.SetActive (true);
		// The level is shown as the raw value1 string, with no parsing.
		LevelUpLevel.text = gameFeed.value1;

		UpdateOpenContent (gameFeed.value2);
	}

	/// <summary>
	/// 지역을 오픈하셨습니다
	/// </summary>
	/// <param name="gameFeed"></param>
	private void UpdateGameFeed_ZoneOpen_Valrinor(ZenteDex.Network.GameFeed gameFeed)
	{
		LeftItemIconObj.SetActive (true);
		// value1 is a zone ID here, drawn through the ZONE icon type.
		UILeftItemIcon.SetItem (System.Convert.ToInt32(gameFeed.value1), Ref_IconDataType.ZONE, null);
		UpdateOpenContent (gameFeed.value2);
	}

	/// <summary>
	/// 조합을 완료하셨습니다
	/// </summary>
	/// <param name="gameFeed"></param>
	private void UpdateGameFeed_Craft_Valrinor(ZenteDex.Network.GameFeed gameFeed)
	{
		LeftItemIconObj.SetActive (true);
		UILeftItemIcon.SetItem (System.Convert.ToInt32(gameFeed.value1), ClippingRect);
		UpdateOpenContent (gameFeed.value2);
	}

	/// <summary>
	/// 성장 강화를 완료하셨습니다
	/// </summary>
	/// <param name="gameFeed"></param>
	private void UpdateGameFeed_Upgrade_Valrinor(ZenteDex.Network.GameFeed gameFeed)
	{
		LeftItemIconObj.SetActive (true);
		UpgradeLevelObj.SetActive (true);
		// The grade comes from the item table for that ID, not from the feed data.
		int itemId = System.Convert.ToInt32(gameFeed.value1);
		UILeftItemIcon.SetItem (itemId, ClippingRect);
		ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData (itemId);
		UpgradeLevel.text = itemData.Grade.ToString ();
		UpdateOpenContent (gameFeed.value2);
	}

	/// <summary>
	/// 은신처 의상을 의상을 염색하셨습니다
	/// </summary>
	/// <param name="gameFeed"></param>
	private void UpdateGameFeed_Dye_Valrinor(ZenteDex.Network.GameFeed gameFeed)
	{
		LeftItemIconObj.SetActive (true);
		DyeColorObj.SetActive (true);
		// value2 holds the two skin color IDs used to tint the icon, plus the dye's ColorId, which
		// picks both the color name and the swatch color.
		GameFeed_DyeColor GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_DyeColor>(gameFeed.value2);
		
		int itemId = System.Convert.ToInt32(gameFeed.value1);
		UILeftItemIcon.SetItem (itemId, GameFeedValue2.SkinColorAId, GameFeedValue2.SkinColorBId);
		ZenteDex.GameData.DBC_ColorListData ColorData = ZenteDex.GameData.DBC_ColorListData.GetData (GameFeedValue2.ColorId);
		DyeColorName.text = ColorData.Name;
		RsUtil.SetWidgetColor (DyeColorIcon, RsUtil.GetColorById (GameFeedValue2.ColorId));
	}

	private void UpdateGameFeed_Achieve_Valrinor(ZenteDex.Network.GameFeed gameFeed)
	{
		AchieveObj.SetActive (true);
		AchieveMedalObj.SetActive (true);

		//ATTAINMENT_ID
		int achieveId = System.Convert.ToInt32(gameFeed.value1);
		ZenteDex.GameData.DBC_AchieveInfoTable achieveData = ZenteDex.GameData.DBC_AchieveInfoTable.GetData (achieveId);
		AchieveTitle.text = achieveData.TitleName;
		AchieveDesc.text = achieveData.AchieveDescription;


		AchieveIcon.spriteName = achieveData.IconId;
	}

	/// <summary>
	/// 칵 테일 아바타
	/// </summary>
	/// <param name="gameFeed"></param>
	private void UpdateGameFeed_Avatar_Valrinor(ZenteDex.Network.GameFeed gameFeed)
	{
		// The avatar feed replaces the top widget. When value2 is null the avatar widget is still
		// shown, and AvatarNoneObj stays hidden.
		TopWidgetObj.SetActive (false);
		AvatarWidgetObj.SetActive (true);
		AvatarNoneObj.SetActive (false);
		ZenteDex.GameData.DBC_GameFeed dbGameFeed = ZenteDex.GameData.DBC_GameFeed.GetData (gameFeed.type);
		AvatarDesc.text = dbGameFeed.Desc;

		if (gameFeed.value2 != null) {
			GameFeed_Avatar GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Avatar>(gameFeed.value2);

			// The character is built with the local player's Char_ID and then filled from the
			// feed's saved look through SetByDB.
			ZenteDex.GameContext.CDChar cdChar = new ZenteDex.GameContext.CDChar();
			cdChar.Char_ID = RsGlobalUserMgr.Get.MyData.Char.Char_ID;
			cdChar.SetByDB (GameFeedValue2);

			// The clip rect is assigned before InitCustomObject is called. The stand01 animation
			// set up after it is paused at once, so the model stays in one pose.
			AvatarObjectHandler.ClippingRectFirst = ClippingRect;
			AvatarObjectHandler.InitCustomObject (cdChar);
			AvatarObjectHandler.SettingStartAnimInfo(global::ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, false);
			if (AvatarObjectHandler.SkelAnimControl != null)
				AvatarObjectHandler.SkelAnimControl.SetPause(true);
		}			
	}

	/// <summary>
	/// 거래소
	/// </summary>
	/// <param name="gameFeed"></param>
	/// <param name="authorId"></param>
	private void UpdateGameFeed_Market_Valrinor(ZenteDex.Network.GameFeed gameFeed, string authorId)
	{
		// Prices use "{0:#,0}" and counts an "x" prefix; for example, 1500 and 3 show as "1,500"
		// and "x3". With a null value2 the market widget is shown with the contents Init left.
		MarketObj.SetActive (true);
		if (gameFeed.value2 != null) {
			GameFeed_Market GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Market>(gameFeed.value2);
			ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData (GameFeedValue2.ItemID);
			MarketItemIcon.SetItem (data, GameFeedValue2.SkinColorAId, GameFeedValue2.SkinColorBId, ClippingRect);
			MarketItemPrice.text = string.Format ("{0:#,0}", GameFeedValue2.ItemPrictValue);
			MarketItemCount.text = string.Format ("x{0}", GameFeedValue2.ItemCount);
			
			ItemName.text = data.Name;
            ZenteDex.GameData.DBC_GameFeed gameFeedData = ZenteDex.GameData.DBC_GameFeed.GetData(gameFeed.type);
			ItemDesc.text = gameFeedData != null ? gameFeedData.Desc : string.Empty;

			if (RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(authorId))
				VisitObj.SetActive (false);
			else
				VisitObj.SetActive (true);
		}
	}


	/// <summary>
	/// 필드 사진 
	/// 이미지 다운로드 필요
	/// </summary>
	/// <param name="gameFeed"></param>
	/// <param name="FieldImageUrl"></param>
	private void UpdateGameFeed_Field_Valrinor(ZenteDex.Network.GameFeed gameFeed, string FieldImageUrl)
    {
		// GameFeed의 사진찍기일 경우에도 이미지가 없으므로 여기서 판단
		TopWidgetObj.SetActive(false);

		// The placeholder is shown first and only hidden by SlotItemReAlign once a texture has
		// loaded.
		FieldCaptureObj.SetActive(true);

		ZenteDex.GameData.DBC_GameFeed gameFeedData = ZenteDex.GameData.DBC_GameFeed.GetData(gameFeed.type);
		FieldCaptureDesc.text = gameFeedData.Desc;
		FieldNoneCaptureWidget.SetActive(true);

		// With no image URL the placeholder stays. Otherwise the loader calls SlotItemReAlign when
		// done, and the post window passes false as the fourth argument to SetTimelineFieldImage
		// where other windows pass true.
		if (FieldImageUrl != null && FieldImageUrl.Length > 0)
		{
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;
			if(slotData.mWindowType == eRsWindowType.TimeLine_post)
			{
				FieldImageLoader.OnReAlign = SlotItemReAlign;
				RsUtil.SetTimelineFieldImage(FieldImageUrl, FieldImageLoader, null, false, true);
			}
            else
			{
				FieldImageLoader.OnReAlign = SlotItemReAlign;
				RsUtil.SetTimelineFieldImage(FieldImageUrl, FieldImageLoader, null, true, true);
			}	
		}
	}

	/// <summary>
	/// Reuses the field-capture widget as a banner without its description, hiding the top and
	/// bottom widgets; the image loads only when the slot's window type is TimeLine_post, the same
	/// condition its caller checks.
	/// </summary>
	private void UpdateAdminBanner(string ImageUrl)
    {
		// GameFeed의 사진찍기일 경우에도 이미지가 없으므로 여기서 판단
		TopWidgetObj.SetActive(false);
		BottomWidgetObj.SetActive(false);

		FieldCaptureObj.SetActive(true);
		FieldCaptureDesc.gameObject.SetActive(false);
		GameFeedLineDot.gameObject.SetActive(true);
		

		ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;
		if (slotData.mWindowType == eRsWindowType.TimeLine_post)
		{
			FieldImageLoader.OnReAlign = SlotItemReAlign;
			RsUtil.SetTimelineFieldImage(ImageUrl, FieldImageLoader, null, false, true);
		}
	}

	/// <summary>
	/// Runs when the field image finishes. It hides the placeholder if a texture arrived, marks the
	/// owner's view rect dirty, and refreshes the scroll view of the window that holds the slot, so
	/// that list is computed again with the changed slot.
	/// </summary>
	public void SlotItemReAlign()
	{
		if (FieldImageLoader.m_UITexture.mainTexture != null)
		{
			FieldNoneCaptureWidget.SetActive(false);
		}

		EventExecuteUpdateInfo();

		ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;
		if (slotData != null)
		{
			OwnerItem.IsDirtyViewRect = true;

			if (slotData.mWindowType == eRsWindowType.TimeLine_post) {
				RsUIMode.WindowTimelinePost.LayoutScrollView.RefreshScrollView (true);
			} else {
				RsUIMode.WindowTimelineMain.ArticleScrollView.RefreshScrollView(true);
			}
		}
	}

	public void OnClickOpenItem0()
	{
		ShowItemTooltip (0);
	}

	public void OnClickOpenItem1()
	{
		ShowItemTooltip (1);
	}

	public void OnClickOpenItem2()
	{
		ShowItemTooltip (2);
	}

	/// <summary>
	/// Looks the content ID up in the item table only. When the ID has no item-table entry nothing
	/// is shown; the tooltip is anchored to the matching icon.
	/// </summary>
	private void ShowItemTooltip(int index)
	{
		ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData (ContentInfoList [index].ID);
		if (data != null) {
			RsUIMode.WindowTooltipString.ShowTooltip (data.Name, ContentIcon [index].transform.position, ContentIcon [index].transform, UIWidget.Pivot.Top, true);
		}
	}

	/// <summary>
	/// Sends every tag, with no "#" prefix and no cap of five, to the hashtag popup; for a type 12
	/// feed the tags come from the shared original.
	/// </summary>
	public void OnClickOpenPopupTag()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

			if(slotData != null && RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
				ZenteDex.Network.Article article = null;

				if (slotData.mArticle.gameFeed.type != 12)
					article = slotData.mArticle;
				else
					article = RsUIMode.WindowTimelineMain.GetShareArticle(slotData.mArticle.gameFeed.value1);


				if (article != null)
                {
					string[] tags = article.gameFeed.tags.Split(',');

					List<string> tagList = new List<string>();

					foreach (string tag in tags)
                    {
						tagList.Add(tag);
                    }

					RsUIMode.WindowTimelinePopupHashTag.SetTagList(tagList);
                }
            }
		}
	}

	/// <summary>
	/// Passes ContentInfoList from the last fill, which is null when the article had no open
	/// contents.
	/// </summary>
	public void OnClickOpenPopupItem()
	{
		if (OwnerDrawData != null) {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

			if(slotData != null)
            {
				RsUIMode.WindowTimelinePopupItem.SetItemList (ContentInfoList);
			}			
		}
	}

	/// <summary>
	/// Opens the local profile window for the player's own articles; otherwise it requests the
	/// author's profile by ID and nickname.
	/// </summary>
	public void OnCkickOpenProfile()
	{
		if (OwnerDrawData != null) {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;
            if (slotData != null)
            {
	            if (slotData.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
	            {
	                RsUIWindow.ShowWindow (RsUIMode.WindowProfile); //내가 쓴 게시글
	            }
	            else
	            {
	                RsTask.Get.Request(RsRequest._GetUserProfile(slotData.mArticle.authorId, slotData.mArticle.nickname), 100);    //유저 프로필을 따야함
	            }
            }
        }
	}

	/// <summary>
	/// Toggles the like for this article and updates the slot before any reply comes back.
	/// </summary>
	public void OnClickLike(RsUISubStateHandler Handler)
	{
		if(OwnerDrawData != null)
        {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

            if(slotData != null)
            {
				// A Client article has no reading state: the like is sent, and the count comes with the next read.
				if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
				{
					RsTask.Get.Request(RsRequest._Timeline_PreferArticle(slotData.ArticleInfo.articleId, true));
					return;
				}

				// A like is sent whenever the current preference is anything other than LOVE; a
				// LOVE preference sends an unlike.
				bool _isLike = slotData.mArticle.preferenceType == ZenteDex.Network.ReadingHistory.PreferenceType.LOVE ? false : true;

                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
					// 차단 여부
					if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(slotData.mArticle.authorId))
					{
						// 차단 업데이트
						RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Blocked_User_Timeline_Reply_Like_Failed);

						if (RsUIMode.WindowTimelineMain.IsShowWindow == true)
							RsUIMode.WindowTimelineMain.RefreshBlockUser(slotData.mArticle.authorId);
						if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow == true)
							RsUIMode.WindowTimelineHashTagResult.RefreshBlockUser(slotData.mArticle.authorId);

						return;
					}

					if (_isLike == true)
                    {
						// The summary log is written only for likes, not for unlikes.
						RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.timeline_feelTheSame, slotData.mArticle.authorId);
					}
					RsTask.Get.Request (RsRequest._Timeline_PreferArticle (slotData.mArticle.articleId, _isLike));

					if (_isLike == true)
                    {
						// Local state changes at once. For example, 4 likes with no preference
						// becomes 5 with LOVE, and a second tap brings it back to 4 with NONE.
						slotData.mArticle.loveCount++;
						slotData.mArticle.preferenceType = ZenteDex.Network.ReadingHistory.PreferenceType.LOVE;
					}
					else
					{
						slotData.mArticle.loveCount--;
						slotData.mArticle.preferenceType = ZenteDex.Network.ReadingHistory.PreferenceType.NONE;
					}
						

                    LikeCount.text = slotData.mArticle.loveCount.ToString();
					UpdateLoveCount(slotData.mArticle.loveCount, slotData.mArticle.preferenceType);

                    // 카운트 바꼈으니 업데이트
                    if(slotData.mWindowType != eRsWindowType.TimeLine_main)
                        RsUIMode.WindowTimelineMain.UpdateLoveCount(slotData.mArticle.articleId, slotData.mArticle.loveCount, slotData.mArticle.preferenceType);
                }
            }
        }        
    }

	// 좋아요한 유저 리스트
	public  void OnClickGetLoveUser() 
	{
		// The liker list opens only for Valrinor articles with at least one like.
		ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
			if (slotData != null && slotData.mArticle.loveCount > 0)
			{
				RsUIMode.WindowTimelineSympathyList.Open(slotData.mArticle.articleId);
			}
		}
	}

	public void OnClickCommentAdd()
	{
		if(OwnerDrawData != null)
        {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

            if(slotData != null)
            {
				// From any window except the post window, a tap opens the post window; Valrinor
				// passes the network article and other kinds pass the GameFeedArticle.
				if (slotData.mWindowType != eRsWindowType.TimeLine_post)
                {
					if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
					{
						RsUIMode.WindowTimelinePost.Open(slotData.mArticle);
					}
					else
					{
						RsUIMode.WindowTimelinePost.Open(slotData.ArticleInfo);
					}
					
				}
			}
        }
	}

	public void OnClickPostOpen()
	{
        if(OwnerDrawData != null)
        {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

            if(slotData != null)
            {
                // Opens the post only from the main timeline or a hashtag result, and only if the
                // author is not blocked.
                if(slotData.mWindowType == eRsWindowType.TimeLine_main || slotData.mWindowType == eRsWindowType.TimeLine_HashTagResult )
                {
					// 차단 여부
					if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(slotData.mArticle.authorId))
					{
						// 차단 업데이트
						RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.User_Profile_Cannot_Open);

						if (RsUIMode.WindowTimelineMain.IsShowWindow == true)
							RsUIMode.WindowTimelineMain.RefreshBlockUser(slotData.mArticle.authorId);
						if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow == true)
							RsUIMode.WindowTimelineHashTagResult.RefreshBlockUser(slotData.mArticle.authorId);

						return;
					}

					RsUIMode.WindowTimelinePost.Open(slotData.mArticle);
				}
            }
        }
	}

	public void OnClickGetHashTagArticle(UILabel label)
	{
		// The label text includes the "#" prefix added by UpdateTag, so the search opens with that
		// text.
		RsUIMode.WindowTimelineHashTagResult.Open(label.text);
	}

	public void OnClickShare()
	{
		if(OwnerDrawData != null)
        {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

            if(slotData != null)
            {
				ZenteDex.Network.Article article = null;

				// Shares the original when this slot is itself a type 12 share; a field-capture
				// article also passes the texture already loaded into FieldImageLoader.
				if (slotData.mArticle.gameFeed.type != 12)
					article = slotData.mArticle;
				else
					article = RsUIMode.WindowTimelineMain.GetShareArticle(slotData.mArticle.gameFeed.value1);

                if (article != null)
                {
	                if(article.gameFeed.type == (int)Ref_GameFeedType.FIELD_CAPTURE)
	                {
		                RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Share(Ref_GameFeed.SHARE, article, FieldImageLoader.m_UITexture.mainTexture);
	                }
	                else
	                {
		                RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Share(Ref_GameFeed.SHARE, article, null);
	                }

                }                    
            }
        }
	}

	public void OnClickShareUserView()
	{
		ArticleSlotData Data = OwnerDrawData as ArticleSlotData;

		if (Data != null && RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			// For a type 12 share, the sharer list of the original opens only when its shareCount
			// is above zero; for any other article the list opens with no count check.
			if (Data.mArticle.gameFeed != null && Data.mArticle.gameFeed.type == 12)
			{
				ZenteDex.Network.Article shareArticle = RsUIMode.WindowTimelineMain.GetShareArticle(Data.mArticle.gameFeed.value1);
				if (shareArticle != null && shareArticle.shareCount > 0)
				{
					RsUIMode.WindowTimelineSympathyList.OpenShare(shareArticle.articleId);
				}
			}
			else
			{
				RsUIMode.WindowTimelineSympathyList.OpenShare(Data.mArticle.articleId);
			}
		}
	}

	/// <summary>
	/// Same own-or-other profile choice as OnCkickOpenProfile, but for the author of the shared
	/// original when the feed type is 12.
	/// </summary>
	public void OnCkickShareUserProfile()
	{
		if(OwnerDrawData != null)
        {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

            if(slotData != null)
            {
				ZenteDex.Network.Article article = null;

				if (slotData.mArticle.gameFeed.type != 12)
					article = slotData.mArticle;
				else
					article = RsUIMode.WindowTimelineMain.GetShareArticle(slotData.mArticle.gameFeed.value1);

				if (article == null)
					return;

				if (article.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
                {
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);  //내가 쓴 게시글
				}
                else
                {
					RsTask.Get.Request(RsRequest._GetUserProfile(article.authorId, article.nickname), 100);    //유저 프로필을 따야함
				}
					
            }
        }
	}

	/// <summary>
	/// Opens the post window for the shared original, or for this article, after the same
	/// blocked-author check as OnClickPostOpen.
	/// </summary>
	public void OnClickSharePostOpen()
	{
		if(OwnerDrawData != null)
        {
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

            if(slotData != null)
            {
				ZenteDex.Network.Article article = null;

				if (slotData.mArticle.gameFeed.type != 12)
					article = slotData.mArticle;
				else
					article = RsUIMode.WindowTimelineMain.GetShareArticle(slotData.mArticle.gameFeed.value1);

				if (article != null)
                {
					// 차단 여부
					if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(article.authorId))
					{
						// 차단 업데이트
						RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.User_Profile_Cannot_Open);

						if (RsUIMode.WindowTimelineMain.IsShowWindow == true)
							RsUIMode.WindowTimelineMain.RefreshBlockUser(article.authorId);
						if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow == true)
							RsUIMode.WindowTimelineHashTagResult.RefreshBlockUser(article.authorId);

						return;
					}

					RsUIMode.WindowTimelinePost.Open(article);
                }
					
            }
        }
	}

	public void OnCkickSetting()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData slotData = OwnerDrawData as ArticleSlotData;

			if (slotData != null)
			{
				RsUIMode.WindowTimelineSetting.Open(slotData.mArticle, slotData.mWindowType);
			}
		}
	}

	/// <summary>
	/// Picks the confirmation text by feed type, using Ref_MessageBox.Max for types with no case.
	/// On Yes it asks to visit the author, with the nickname filled into the message.
	/// </summary>
	public void OnClickVisitToOtherHome()
	{
		ArticleSlotData Data = OwnerDrawData as ArticleSlotData;

		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			if (Data != null)
			{
                ZenteDex.GameData.Ref_MessageBox message = ZenteDex.GameData.Ref_MessageBox.Max;

                switch (Data.mArticle.gameFeed.type)
                {
                    case (int)ZenteDex.GameData.Ref_GameFeedType.REQUEST_DONE:
                        message = ZenteDex.GameData.Ref_MessageBox.Move_To_Friend_Request;
                        break;
                    case (int)ZenteDex.GameData.Ref_GameFeedType.SALE:
                        message = ZenteDex.GameData.Ref_MessageBox.Move_To_Friend_Market;
                        break;
                    case (int)ZenteDex.GameData.Ref_GameFeedType.EAT:
                        message = ZenteDex.GameData.Ref_MessageBox.Move_To_Friend_Eat;
                        break;
					default :
						message = ZenteDex.GameData.Ref_MessageBox.Max;
						break;
                }
				
				RsString.MsgBox(message, (msgBox, result) => {
					if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
					{
						RsTask.Get.Request(RsRequest._User_Visit(Data.mArticle.authorId));
					}
				}, Data.mArticle.nickname);
			}
		}
	}



    /// <summary>
    /// Calls the base first, then fills the slot by network kind, and returns UpdateRect to the
    /// layout.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            ArticleSlotData ArticleSlot = owner.mDrawData as ArticleSlotData;
            if (ArticleSlot != null)
            {
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
					UpdateSlotInfo_Valrinor(ArticleSlot.mArticle, ArticleSlot.Rect, ArticleSlot.mWindowType);
		        }
		        else
				{
					UpdateSlotInfo(ArticleSlot.ArticleInfo, ArticleSlot.Rect);
		        }

	            EventExecuteUpdateInfo();
	            EventExecuteUpdateInfo();
	        }
        }

        return eRsLayoutSpawnResult.UpdateRect;
    }

    /// <summary>
    /// Resets the slot on despawn, so the next article drawn in it starts from the neutral state.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        Init();
    }


    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            ArticleSlotData drawData = OwnerDrawData as ArticleSlotData;
            if (drawData != null)
            {
            }
        }
    }

	/// <summary>
	/// Fills a slot from a GameFeedArticle. UserName shows authorId, the reply and like widgets
	/// show only for counts above zero, tags are drawn only when present, and the dispatch runs on
	/// the article's own type, which has no FIELD_CAPTURE case.
	/// </summary>
	public void UpdateSlotInfo(GameFeedArticle ArticleInfo, UIRect Rect)
	{
		Init();
		ClippingRect = Rect;

		UserName.text = ArticleInfo.authorId;
		UserLevel.text = ArticleInfo.level.ToString ();
		WriteDate.text = RsUtil.GetTimelineWriteTime (ArticleInfo.regDate);
		Content.text = ArticleInfo.content;
		Desc.text = string.Empty;
		
		ReplyCount.text = ArticleInfo.commentCount.ToString ();
		LikeCount.text = ArticleInfo.loveCount.ToString ();

		// For example, 0 comments and 2 likes hides ReplyObj and shows LikeObj with "2".
		ReplyObj.SetActive (ArticleInfo.commentCount > 0);
		LikeObj.SetActive (ArticleInfo.loveCount > 0);

		if (ArticleInfo.openLevel == (int)Ref_GameFeedOpenType.FRIEND) {
			FriendIcon.gameObject.SetActive (true);
		} else {
			FriendIcon.gameObject.SetActive (false);
		}			

		//Tag
		if (ArticleInfo.tag != null) {
			string[] tags = ArticleInfo.tag.Split (',');
			UpdateTag (tags);
		}

		//업데이트
		UpdateMainDesc(ArticleInfo.type);
		//타입에 따른 업데이트 분리
		switch (ArticleInfo.type) {
		case (int)Ref_GameFeedType.REQUEST_DONE:
			UpdateGameFeed_Request (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.LEVEL_UP:
			UpdateGameFeed_LevelUp (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.ZONE_OPEN:
			UpdateGameFeed_ZoneOpen (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.ZIPCHE_UPGRADE:	//연성, 제조
			UpdateGameFeed_Craft (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.ITEM_UPGRADE:	//성장 강화를
			UpdateGameFeed_Upgrade (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.NEW_COLOR:		//은신처 의상을 염색
			UpdateGameFeed_Dye (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.ACHIEVEMENT:
			UpdateGameFeed_Achieve (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.COCKTAIL_AVATAR:
			UpdateGameFeed_Avatar (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.SALE:
			UpdateGameFeed_Market (ArticleInfo);
			break;
		case (int)Ref_GameFeedType.EAT:
			UpdateGameFeed_Food (ArticleInfo);
			break;
		default:
			break;
		}

	}


	/// <summary>
	/// req
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_Request(GameFeedArticle ArticleInfo)
	{
		// Unlike the Valrinor version, this shows only the required count and the gold with no
		// grouping; for example, 10 and 12345 show as "10" and "12345".
		RequestObj.SetActive (true);
		GameFeed_Request GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Request>(ArticleInfo.value2);
		RequestStatus.text = GameFeedValue2.ItemCount.ToString ();
		RequestGold.text = GameFeedValue2.ItemPrictValue.ToString ();
		ZenteDex.GameData.DBC_ItemData dbData = ZenteDex.GameData.DBC_ItemData.GetData (GameFeedValue2.ItemID);
		RequestItemIcon.SetItem (dbData, 0, 0, ClippingRect);
		ItemName.text = dbData.Name;

		ZenteDex.GameData.DBC_GameFeed dbGameFeed = ZenteDex.GameData.DBC_GameFeed.GetData (ArticleInfo.type);

		ItemDesc.text = dbGameFeed != null ? dbGameFeed.Desc : string.Empty;

		if (RsGlobalUserMgr.Get.MyData.Profile.NickName.Equals(ArticleInfo.authorId))
			VisitObj.SetActive (false);
		else
			VisitObj.SetActive (true);
	}

	/// <summary>
	/// 2015-05-15
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_Food(GameFeedArticle ArticleInfo)
	{
		UILeftItemIcon.SetItem(System.Convert.ToInt32(ArticleInfo.value1), ClippingRect);

		if (RsGlobalUserMgr.Get.MyData.Profile.NickName.Equals(ArticleInfo.authorId))
			VisitObj.SetActive(false);
		else
			VisitObj.SetActive(true);
	}

	/// <summary>
	/// levelup
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_LevelUp(GameFeedArticle ArticleInfo)
	{
		LevelUpObj.SetActive (true);
		LevelUpLevel.text = ArticleInfo.value1;

		UpdateOpenContent (ArticleInfo.value2);
	}

	/// <summary>
	/// 지역을 오픈하셨습니다
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_ZoneOpen(GameFeedArticle ArticleInfo)
	{
		LeftItemIconObj.SetActive (true);
		UILeftItemIcon.SetItem (System.Convert.ToInt32(ArticleInfo.value1), Ref_IconDataType.ZONE, null);
		UpdateOpenContent (ArticleInfo.value2);
	}

	/// <summary>
	/// 조합을 완료하셨습니다
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_Craft(GameFeedArticle ArticleInfo)
	{
		LeftItemIconObj.SetActive (true);
		UILeftItemIcon.SetItem (System.Convert.ToInt32(ArticleInfo.value1), ClippingRect);
		UpdateOpenContent (ArticleInfo.value2);
	}

	/// <summary>
	/// 성장 강화를 완료하셨습니다
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_Upgrade(GameFeedArticle ArticleInfo)
	{
		LeftItemIconObj.SetActive (true);
		UpgradeLevelObj.SetActive (true);
		int itemId = System.Convert.ToInt32(ArticleInfo.value1);
		UILeftItemIcon.SetItem (itemId, ClippingRect);
		ZenteDex.GameData.DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData (itemId);
		UpgradeLevel.text = itemData.Grade.ToString ();
		UpdateOpenContent (ArticleInfo.value2);
	}

	/// <summary>
	/// 은신처 의상을 의상을 염색하셨습니다
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_Dye(GameFeedArticle ArticleInfo)
	{
		LeftItemIconObj.SetActive (true);
		DyeColorObj.SetActive (true);
		GameFeed_DyeColor GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_DyeColor>(ArticleInfo.value2);
		
		int itemId = System.Convert.ToInt32(ArticleInfo.value1);
		UILeftItemIcon.SetItem (itemId, GameFeedValue2.SkinColorAId, GameFeedValue2.SkinColorBId);
		ZenteDex.GameData.DBC_ColorListData ColorData = ZenteDex.GameData.DBC_ColorListData.GetData (GameFeedValue2.ColorId);
		DyeColorName.text = ColorData.Name;
		RsUtil.SetWidgetColor (DyeColorIcon, RsUtil.GetColorById (GameFeedValue2.ColorId));
	}

	private void UpdateGameFeed_Achieve(GameFeedArticle ArticleInfo)
	{
		AchieveObj.SetActive (true);
		AchieveMedalObj.SetActive (true);

		//ATTAINMENT_ID
		int achieveId = System.Convert.ToInt32(ArticleInfo.value1);
		ZenteDex.GameData.DBC_AchieveInfoTable achieveData = global::ZenteDex.GameData.DBC_AchieveInfoTable.GetData (achieveId);
		AchieveTitle.text = achieveData.TitleName;
		AchieveDesc.text = achieveData.AchieveDescription;


		AchieveIcon.spriteName = achieveData.IconId;
	}

	/// <summary>
	/// 칵 테일 아바타
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_Avatar(GameFeedArticle ArticleInfo)
	{
		// Builds the avatar as in the Valrinor path, but sets no start animation and no
		// description text.
		TopWidgetObj.SetActive (false);
		AvatarWidgetObj.SetActive (true);
		AvatarNoneObj.SetActive (false);

		if (ArticleInfo.value2 != null) {
			GameFeed_Avatar GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Avatar>(ArticleInfo.value2);
			ZenteDex.GameContext.CDChar cdChar = new ZenteDex.GameContext.CDChar();
			cdChar.Char_ID = RsGlobalUserMgr.Get.MyData.Char.Char_ID;
			cdChar.SetByDB (GameFeedValue2);

			AvatarObjectHandler.ClippingRectFirst = ClippingRect;
			AvatarObjectHandler.InitCustomObject (cdChar);
		}			
	}

	/// <summary>
	/// 거래소
	/// </summary>
	/// <param name="ArticleInfo"></param>
	private void UpdateGameFeed_Market(GameFeedArticle ArticleInfo)
	{
		// Price and count are plain numbers here, with no grouping and no "x" prefix.
		MarketObj.SetActive (true);
		if (ArticleInfo.value2 != null) {
			GameFeed_Market GameFeedValue2 = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Market>(ArticleInfo.value2);
			ZenteDex.GameData.DBC_ItemData data = ZenteDex.GameData.DBC_ItemData.GetData (GameFeedValue2.ItemID);
			MarketItemIcon.SetItem (data, GameFeedValue2.SkinColorAId, GameFeedValue2.SkinColorBId, ClippingRect);
			MarketItemPrice.text = GameFeedValue2.ItemPrictValue.ToString ();
			MarketItemCount.text = GameFeedValue2.ItemCount.ToString ();

			ItemName.text = data.Name;
            ZenteDex.GameData.DBC_GameFeed gameFeedData = ZenteDex.GameData.DBC_GameFeed.GetData(ArticleInfo.type);
			ItemDesc.text = gameFeedData != null ? gameFeedData.Desc : string.Empty;

			if (RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(ArticleInfo.authorId))
				VisitObj.SetActive (false);
			else
				VisitObj.SetActive (true);
			
		}
	}

	/// <summary>
	/// Tag 업데이트
	/// </summary>
	private void UpdateTag(List<string> tags)
	{
		if (tags == null) return;
			

		//클리어
		for (int i = 0; i < 5; ++i) {
			Tag [i].gameObject.SetActive (false);
		}

		for (int i = 0; i < tags.Count && i < 5; ++i) {
			Tag [i].text = tags [i];
			Tag [i].gameObject.SetActive (true);
		}

		if (tags.Count > 5) {
			BtnTag.gameObject.SetActive (true);
		} else {
			BtnTag.gameObject.SetActive (false);
		}
	}



}
