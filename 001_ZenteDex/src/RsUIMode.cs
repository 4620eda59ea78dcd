/*
 * Keeps a stack of UI modes whose top is the active mode, and drives the global window manager to
 * show each mode's windows as modes are entered and left. Begin pushes a mode, but first unwinds
 * the stack when that mode is already in it, and steps back instead when the mode sits just below
 * the top. End pops the top mode, and both paths hand off to SetMode, which runs SetModeImmediate
 * at once or queues it as a task. Before a new mode covers the previous one, SetModeImmediate
 * records in the covered mode's window infos which of its windows were visible, and when the
 * covering mode ends it reopens exactly those windows. BeginList and EndList wrap several Begin or
 * End calls in one named show/hide batch, Init sets the default mode that End falls back to, and
 * the window properties fetch windows from the same manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;

/// <summary>
/// UI 모드 스택 관리자
/// </summary>
public static class RsUIMode
{
	/// <summary>
	/// Bit flags, so values combine with |. The code tests useModeTask and useWindowTask with a
	/// bitwise AND. BeginList and EndList clear useModeTask before passing the option to each Begin
	/// or End, so the per-mode window updates run at once inside their shared batch.
	/// </summary>
	[System.Flags]
	public enum eOption
	{
		None					= 0,
		useModeTask				= (1 << 0),		// 모든 ui창이 사라진 후에 ShowMode 가 실행되도록 Task 를 이용해서 처리
		useWindowTask			= (1 << 1),		// UI창이 완료된 후에 다음 UI창이 실행되도록 Task를 이용해서 처리
		PopRequest				= (1 << 2),		// only marks the caller; EndList handles it like None
	};

	// 열려있던 모드에서 자러간 모드
	public static eRsUIMode EndMode;

	// UI Stack
	private static Stack<eRsUIMode> m_ModeStack = new Stack<eRsUIMode>();
	/// <summary>
	/// End returns to this mode when the stack empties, and SecondMode places it below the
	/// requested mode. It stays None until Init sets it, and Init also empties the stack.
	/// </summary>
	private static eRsUIMode m_DefaultMode = eRsUIMode.None;

	// 임시 변수
	private static System.Text.StringBuilder msTempBuilder = new System.Text.StringBuilder();

	// 자주 참조해야 할 window

	// 게임 화면
	public static RsUIWindowRoomTop WindowRoomTop
	{
		// Each of these properties asks RsUIGlobalWindowMgr for the window of one eRsWindowType on
		// every access. Nothing is cached here, so the result is whatever the manager returns at
		// that moment.
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomTop>(eRsWindowType.Room_Hud_Top); }
	}

	// 준비 화면
	public static RsUIWindowMainMenu WindowMainMenu
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMainMenu>(eRsWindowType.Room_Hud_Menu); }
	}

	// 인벤토리
	public static RsUIWindowInventory WindowInventory
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowInventory>(eRsWindowType.Inventory_main); }
	}
	public static RsUIWindowPopupExtend WindowPopupExtend
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupExtend>(eRsWindowType.invenroty_popup_expand); }
	}

	//	조합
	public static RsUIWindowCraftingDetail WindowCraftingDetail
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingDetail>(eRsWindowType.Craft_Select); }
	}
	public static RsUIWindowCraftingMake WindowCraftingMake
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingMake>(eRsWindowType.Craft_Ready); }
	}
	public static RsUIWindowCraftingResult WindowCraftingResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingResult>(eRsWindowType.Craft_Result); }
	}
	public static RsUIWindowCraftingLoading WindowCraftingLoading
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCraftingLoading>(eRsWindowType.Craft_Loading); }
	}

	//	진화
	public static RsUIWindowItemUpgrade WindowItemUpgrade
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemUpgrade>(eRsWindowType.Item_Upgrade_popup); }
	}
	public static RsUIWindowItemUpgradeResult WindowItemUpgradeResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemUpgradeResult>(eRsWindowType.Item_Upgrade_Result_popup); }
	}

	//	상점
	public static RsUIWindowShop WindowShop
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShop>(eRsWindowType.Shop_Main); }
	}
	public static RsUIWindowShopNpc WindowShopNpc
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopNpc>(eRsWindowType.Shop_Npc); }
	}
	public static RsUIWindowShopCash WindowShopCash
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopCash>(eRsWindowType.Shop_Cash); }
	}

	//	상점(세트)
	public static RsUIWindowShopSetBuyInfo WindowShopSetBuyInfo
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopSetBuyInfo>(eRsWindowType.Shop_SetItem_Purchase); }
	}
	public static RsUIWindowShopSetPreview WindowShopSetPreview
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopSetPreview>(eRsWindowType.Shop_SetItem_Preview); }
	}

	//	상점(꾸미기)
	public static RsUIWindowShopEditCircle WindowShopEditCircle
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopEditCircle>(eRsWindowType.Menu_Focus_Edit_4B); }
	}
	public static RsUIWindowShopEditBottom WindowShopEditBottom
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopEditBottom>(eRsWindowType.Shop_Edit_Bottom); }
	}

	//	요청 하기
	public static RsUIWindowRequest WindowRequestMain
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequest>(eRsWindowType.Request_main); }
	}
	public static RsUIWindowRequestInfo WindowRequestInfo
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequestInfo>(eRsWindowType.Request_Info); }
	}
	public static RsUIWindowRequestSelect WindowRequestSelect
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequestSelect>(eRsWindowType.Request_Select); }
	}
	public static RsUIWindowRequestReady WindowRequestReady
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRequestReady>(eRsWindowType.Request_Ready); }
	}

	//	장터
	public static RsUIWindowMarket WindowMarketMain
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarket>(eRsWindowType.Market_Main); }
	}
	public static RsUIWindowMarketSelect WindowMarketSelect
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketSelect>(eRsWindowType.Market_Select); }
	}
	public static RsUIWindowMarketReady WindowMarketReady
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketReady>(eRsWindowType.Market_Ready); }
	}
	public static RsUIWindowMarketProductDetail WindowMarketProductDetail
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketProductDetail>(eRsWindowType.Market_Info); }
	}
	public static RsUIWindowMarketSearch WindowMarketSearch	//장터 판매자
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketSearch>(eRsWindowType.Market_Sale_Info); }
	}
	public static RsUIWindowMarketSearchDetail WindowMarketSearchDetail
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketSearchDetail>(eRsWindowType.popup_Market_Sale_Info); }
	}
    public static RsUIWindowMarketFriend WindowMarketFriend
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMarketFriend>(eRsWindowType.Market_Friend); }
    }

	// 레벨 업
	public static RsUIWindowLevelUpResult WindowLevelUpResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLevelUpResult>(eRsWindowType.CHR_LevelUP_Result); }
	}

	// 상세 보기
	public static RsUIWindowItemPreview WindowItemPreview
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemPreview>(eRsWindowType.Inventory_Info_Preview); }
	}

	// 친구
	public static RsUIWindowFriend WindowFriend
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFriend>(eRsWindowType.Friends_main); }
	}
	public static RsUIWindowFriendAdd WindowFriendAdd
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFriendAdd>(eRsWindowType.Friends_Add); }
	}
	public static RsUIWindowBlockFriend WindowBlockFriend
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowBlockFriend>(eRsWindowType.Setting_block_list); }
	}

	// 프로필
	public static RsUIWindowPopupProfile WindowProfile
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupProfile>(eRsWindowType.Profile_Main); }
	}
	public static RsUIWindowPopupEdit WindowProfileEdit
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupEdit>(eRsWindowType.Profile_Edit); }
	}
	public static RsUIWindowPopupEditMessage WindowProfileEditMessage
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupEditMessage>(eRsWindowType.Profile_Message); }
	}
	public static RsUIWindowPopupPhotoSelect WindowPhotoSelect
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupPhotoSelect>(eRsWindowType.Profile_Select); }
	}
	public static RsUIWindowPopupImageCrop WindowImageCrop
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupImageCrop>(eRsWindowType.Profile_ImageCrop); }
	}
	public static RsUIWindowPopupPhotoPreview WindowPhotoPreview
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupPhotoPreview>(eRsWindowType.Profile_Photo_Preview); }
	}
	public static RsUIWindowPopupFriendProfile WindowFriendProfile
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupFriendProfile>(eRsWindowType.Profile_Friend); }
	}

	// 친구의 방
	public static RsUIWindowFriendRoomTop WindowFriendRoomTop
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFriendRoomTop>(eRsWindowType.Friend_home_main); }
	}

	// 염색단지 색 상세 보기
	public static RsUIWindowPopupColorInfo WindowColorInfo
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupColorInfo>(eRsWindowType.popup_color_info); }
	}

	// 아이템 상세 보기
	public static RsUIWindowItemInfo WindowItemInfo
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowItemInfo>(eRsWindowType.invenroty_popup_info); }
	}
	public static RsUIWindowPopupItemSell WindowItemSell
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupItemSell>(eRsWindowType.invenroty_popup_sell); }
	}

	// 전체 계속 유지 되는 타이머 UI
	public static RsUIWindowTimerHold WindowTimerHold
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimerHold>(eRsWindowType.Room_Timer_Hold); }
	}

	// 오브젝트 상단 오브젝트 관련 메뉴
	public static RsUIWindowObjectCircleUI WindowCircleUI
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowObjectCircleUI>(eRsWindowType.Room_Menu_Focus_Edit); }
	}

	// 꾸미기 하단 ui
	public static RsUIWindowRoomBottomEdit WindowRoomBottomEdit
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomBottomEdit>(eRsWindowType.Room_Hud_BottomEdit); }
	}

	// 획득 조건 tooltip
	public static RsUIWindowOpenCondition WindowOpenCondition
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowOpenCondition>(eRsWindowType.Tooltip_open_Condition); }
	}

	// 치트 콘솔
	public static RsUIWindowCheatConsole WindowCheatConsole
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCheatConsole>(eRsWindowType.popup_CheatConsole); }
	}
	public static RsUIWindowConsoleLog WindowConsoleLog
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowConsoleLog>(eRsWindowType.Console_Log); }
	}

	// 드레스룸
	public static RsUIWindowDressRoom WindowDressRoom
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDressRoom>(eRsWindowType.Dressroom_main); }
	}

	// 염색
	public static RsUIWindowDyeMain WindowDyeMain
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDyeMain>(eRsWindowType.Dye_Main); }
	}
	public static RsUIWindowDyeReady WindowDyeReady
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDyeReady>(eRsWindowType.Dye_Ready); }
	}
	public static RsUIWindowDyeResult WindowDyeResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowDyeResult>(eRsWindowType.Dye_Result); }
	}

	// 우편함
	public static RsUIWindowPostBox WindowPostBox
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPostBox>(eRsWindowType.Postbox_main); }
	}

	// 타임라인
	public static RsUIWindowTimelineMain WindowTimelineMain
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineMain>(eRsWindowType.TimeLine_main); }
	}
	public static RsUIWindowTimelineWrite WindowTimelineWrite
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineWrite>(eRsWindowType.TimeLine_Write); }
	}
	public static RsUIWindowTimelinePopupHashTag WindowTimelinePopupHashTag
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelinePopupHashTag>(eRsWindowType.Timeline_Popup_HashTag); }
	}
	public static RsUIWindowTimelinePopupItem WindowTimelinePopupItem
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelinePopupItem>(eRsWindowType.Timeline_Popup_Item); }
	}
	public static RsUIWindowTimelineSetting WindowTimelineSetting
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineSetting>(eRsWindowType.TimeLine_Setting); }
	}
	public static RsUIWindowTimelinePost WindowTimelinePost
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelinePost>(eRsWindowType.TimeLine_post); }
	}
	public static RsUIWindowTimelineHashTagList WindowTimelineHashTagList
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineHashTagList>(eRsWindowType.TimeLine_HashTagList); }
	}
	public static RsUIWindowTimelineHashTagResult WindowTimelineHashTagResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineHashTagResult>(eRsWindowType.TimeLine_HashTagResult); }
	}
	public static RsUIWindowTimelineSympathyList WindowTimelineSympathyList
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineSympathyList>(eRsWindowType.TimeLine_SympathyList); }
	}
	public static RsUIWindowTimelineActivity WindowTimelineActivity
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTimelineActivity>(eRsWindowType.TimeLine_Activity); }
	}
	/// <summary>
	/// Uses the same window class as WindowShopSetPreview but looks it up with the
	/// Timeline_Capture_preview window type, so the two properties fetch by different keys.
	/// </summary>
	public static RsUIWindowShopSetPreview WindowTimelineCapturePreview
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowShopSetPreview>(eRsWindowType.Timeline_Capture_preview); }
	}

	// 방명록
	public static RsUIWindowGuestBookMain WindowGuestBookMain
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookMain>(eRsWindowType.Guestbook_main); }
	}
	public static RsUIWindowGuestBookWrite WindowGuestBookWrite
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookWrite>(eRsWindowType.Guestbook_user_write); }
	}
	public static RsUIWindowGuestBookFriendWrite WindowGuestBookFriendWrite
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookFriendWrite>(eRsWindowType.Guestbook_friend_write); }
	}
	public static RsUIWindowGuestBookActivity WindowGuestBookActivity
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookActivity>(eRsWindowType.Guestbook_Activity); }
	}
	public static RsUIWindowGuestBookSetting WindowGuestBookSetting
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGuestBookSetting>(eRsWindowType.Guestbook_Setting); }
	}


	// 퀘스트
	public static RsUIWindowRoomQuest WindowRoomQuest
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowRoomQuest>(eRsWindowType.Room_Hud_Quest); }
	}
	public static RsUIWindowQuestMain WindowQuestMain
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestMain>(eRsWindowType.Quest_main); }
	}
	public static RsUIWindowQuestResult WindowQuestResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestResult>(eRsWindowType.Quest_Result); }
	}
	public static RsUIWindowQuestCutScene WindowQuestCutScene
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestCutScene>(eRsWindowType.Cut_Scene_main); }
	}
	public static RsUIWindowQuestStepShortcut WindowQuestStepShortcut
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowQuestStepShortcut>(eRsWindowType.Quest_Step_ShortCut); }
	}

	// 구매
	public static RsUIWindowPopupPurchase WindowPopupPurchase
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupPurchase>(eRsWindowType.popup_Purchase); }
	}

	// 농사
	public static RsUIWindowFarmingProgress WindowFarmingProgress
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingProgress>(eRsWindowType.Farming_Progress); }
	}
	public static RsUIWindowFarmingBottomList WindowFarmingBottomList
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingBottomList>(eRsWindowType.Farming_Bottom_List); }
	}
	public static RsUIWindowFarmingInfo WindowFarmingInfo
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingInfo>(eRsWindowType.Farming_Info); }
	}
	public static RsUIWindowFarmingOpenCondition WindowFarmingOpenCondition
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingOpenCondition>(eRsWindowType.Farming_OpenCondition); }
	}
	public static RsUIWindowFarmingDragGuide WindowFarmingDragGuide
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowFarmingDragGuide>(eRsWindowType.Farming_DragGuide); }
	}
	
	// 툴팁
	public static RsUIWindowTooltipString WindowTooltipString
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTooltipString>(eRsWindowType.ToolTip_String); }
	}
	public static RsUIWindowTooltipDyeColor WindowTooltipDyeColor
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTooltipDyeColor>(eRsWindowType.ToolTip_DyeColor); }
	}

	// 지역 해금
	public static RsUIWindowZoneOpenReady WindowZoneOpenReady
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowZoneOpenReady>(eRsWindowType.ZoneOpen_ready); }
	}
	public static RsUIWindowZoneOpenResult WindowZoneOpenResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowZoneOpenResult>(eRsWindowType.ZoneOpen_result); }
	}

	//	NPC 대화
	public static RsUIWindowNPCTalk WindowPopupNPCTalk
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowNPCTalk>(eRsWindowType.Popup_NPC_Talk); }
	}

	//	계정 생성
	public static RsUIWindowAccountCreate WindowAccountCreate
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAccountCreate>(eRsWindowType.Account_Create); }
	}

	//	업적
	public static RsUIWindowAchievement WindowAchievementMain
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAchievement>(eRsWindowType.Achievement_main); }
	}
	public static RsUIWindowAchieveCompletePopup WindowAchievementResult
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAchieveCompletePopup>(eRsWindowType.Achievement_result); }
	}
	public static RsUIWindowAchieveObtainPopup WindowAchieveObtainPopup
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowAchieveObtainPopup>(eRsWindowType.Achievement_obtain); }
	}

	//	설정
	public static RsUIWindowGameOption WindowGameOption
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowGameOption>(eRsWindowType.Setting_main); }
	}

	//	채집
	public static RsUIWindowMenuGatherTool WindowMenuGatherTool
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowMenuGatherTool>(eRsWindowType.Farming_GatherTool); }
	}

	//	튜토리얼
	public static RsUIWindowTutorialComment WindowTutorialComment
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTutorialComment>(eRsWindowType.Popup_NPC_Comment); }
	}
	public static RsUIWindowTutorialReward WindowTutorialReward
	{
		get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowTutorialReward>(eRsWindowType.Tutorial_Result); }
	}

    // 로그인 보상
    public static RsUIWindowLoginBonusWeekly WindowLoginBonusWeekly
    {
        get { return RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLoginBonusWeekly>(eRsWindowType.LoginBonus_Weekly); }
    }

	// 현재 UI MODE
	public static eRsUIMode Current
	{
		get
		{
			// An empty stack reports None. Begin rejects None as a target, and End can only match
			// None when the stack is empty.
			if (m_ModeStack.Count > 0)
			{
				return m_ModeStack.Peek();
			}

			return eRsUIMode.None;
		}
	}

	// 디폴트 UI MODE
	public static eRsUIMode Default
	{
		get { return m_DefaultMode; }
	}

	// Stack Array
	public static eRsUIMode[] Array
	{
		// Stack<T>.ToArray returns elements in pop order, so index 0 is the current mode and the
		// last index is the bottom of the stack. Begin relies on this order.
		get { return m_ModeStack.ToArray(); }
	}

    /// <summary>
    /// Sets the fallback mode and discards the whole stack without running End, so no window infos
    /// are cleared and no mode's windows are shown. After this call Current is None until Begin
    /// pushes something.
    /// </summary>
    public static void Init(eRsUIMode defaultMode)
    {
        m_DefaultMode = defaultMode;
        m_ModeStack.Clear();        

        // 창 숨김은 모두 즉시 처리 한다.
        RsUIGlobalWindowMgr gwm = RsUIGlobalWindowMgr.Get;

        gwm.HideWindows(true);
    }

	public static eRsUIMode NameToMode(string keyName)
    {
		eRsUIMode mode = eRsUIMode.None;
		
		try
		{
			// Enum.Parse is case-sensitive here. A null, empty or unknown name throws and becomes
			// None, so Begin(string) returns false and End(string) only proceeds when the stack is
			// empty. A string of digits parses to that numeric value even if no member has it.
			mode = (eRsUIMode) System.Enum.Parse(typeof(eRsUIMode), keyName);
		}
		catch
		{
			mode = eRsUIMode.None;	
		}

		return mode;
    }

	/// <summary>
	/// Runs the same limit-option test as Begin without touching the stack. It does not check None,
	/// the current mode or duplicates, so true does not guarantee that Begin will change anything.
	/// </summary>
	public static bool IsCanBegin(eRsUIMode mode)
	{
		// UI창 오픈
		RsUIGlobalWindowMgr gwm = RsUIGlobalWindowMgr.Get;

		// 우선 UI 모드 값의 LimitOption을 확인한다. 
		if (gwm.IsCheckLimitOption(mode))
		{
			RsUIModeData md = gwm.GetModeData(mode, false);
			RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.IsCanBegin [ checked limitOption ] mode = {0}, modeLimitOption = {1}, buildLimitOption = {2}", 
																mode, md.LimitOptionOr, RsUIGlobalWindowMgr.BuildLimitOption));
			return false;
		}

		return true;
	}

	/// <summary>
	/// Resolves the name through NameToMode; an unknown name becomes None and the overload below
	/// returns false.
	/// </summary>
	public static bool Begin(string modeName, eOption option = eOption.useWindowTask)
	{
		return Begin(NameToMode(modeName), option);
	}
	
    /// <summary>
    /// Returns false only for None or for a mode blocked by its limit option. Every other path
    /// returns true, including the no-op when the mode is already current and the step-back case
    /// that ends the top mode instead of pushing.
    /// </summary>
    public static bool Begin(eRsUIMode mode, eOption option = eOption.useWindowTask)
    {
        if (mode == eRsUIMode.None)
        {
            return false;
        }

        // 현재 UI창 종류와 들어오는 모드가 같은 경우는 그대로 유지 시킨다.
        if (Current == mode)
            return true;

        // UI창 오픈
        RsUIGlobalWindowMgr gwm = RsUIGlobalWindowMgr.Get;

        // 우선 UI 모드 값의 LimitOption을 확인한다. 
        if (gwm.IsCheckLimitOption(mode))
        {
            // Mode data is fetched only to log its limit option next to the build's, showing why
            // the mode was refused.
            RsUIModeData md = gwm.GetModeData(mode, false);
            RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.Begin [ checked limitOption ] mode = {0}, modeLimitOption = {1}, buildLimitOption = {2}",
                                                                mode, md.LimitOptionOr, RsUIGlobalWindowMgr.BuildLimitOption));
            return false;
        }

		RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.Begin [ mode = {0}, option = {1} ]", mode, option));

        // 이전에 들어가자 마자 나온게 아니라면
        eRsUIMode[] arr = m_ModeStack.ToArray();

        // 만약에 진입한 mode가 두번째에서 왔다갔다 하는 경우 ( Market_Ready가 Market_Select로 가는 경우)
        if (m_ModeStack.Count >= 2 && arr[1] == mode)
        {
			// The requested mode sits just below the top, so this is treated as stepping back:
			// ending the top mode makes it current again instead of pushing a second copy.
			// Example: with Market_Ready on top of Market_Select, Begin(Market_Select) calls
			// End(Market_Ready), leaving Market_Select current with its recorded windows restored.
			RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.Auto. Begin({0}) -> End({1})", mode, arr[0]));
			
			End(arr[0], option);
            
            return true;
        }

		// stack 에 이미 존재 하는지 검사 	( 두번 중첩 되는 경우 필터링 ex: ModeIntro 에서 로그인 실패시 )
		bool bDuplication = false;
        // Index 0 cannot match, because Current == mode already returned, and index 1 was handled
        // above. Any match found here therefore lies two or more entries down.
        for (int i = 0; i < arr.Length; ++i )
        {
            if (arr[i] == mode)
            {
                bDuplication = true;
                break;
            }
        }

        // 이미 이전에 동일한 mode가 존재 하였다면, 지난 mode 들은 모두 table 처리
        if (bDuplication)
        {
            // Pops from the top down through the earlier copy, in array order so each Remove finds
            // its mode on top. Example: with stack C, B, A, D (top first), Begin(A) removes C, B
            // and A, leaves D, and then pushes A above it. Remove shows no windows, so D is only
            // touched by the SetMode call below.
            for (int i = 0; i < arr.Length; ++i)
            {
                Remove(arr[i], option);
				RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.DuplicationMode. remove = {0}", arr[i]));

                if (arr[i] == mode)
                    break;
            }
        }

        // 스택에 넣는 방식으로 처리
		eRsUIMode prevMode = eRsUIMode.None;
		// This is the mode being covered, read after any removals. SetModeImmediate records its
		// window visibility so the windows can be restored when the new mode ends.
		if (m_ModeStack.Count > 0)
		{
			prevMode = m_ModeStack.Peek();	
		}

        // The stack changes before SetMode runs, so with useModeTask Current already reports the
        // new mode while its windows are still queued.
        m_ModeStack.Push(mode);

		// prevMode는 처음 들어간 시점에서 몇가지 열린 창을 유지할때 필요하다.
		SetMode(mode, eRsUIMode.None, prevMode, option);

        return true;
    }

	/// <summary>
	/// progress bar가 표시된 상태에서 다음 UI창을 표시 하는 방식을 위함
	/// modes의 처음값은 진입 하기 전의 값이 위치해야 한다.
	/// modes 의 마지막 값이 들어가야 할 모드이다.
	/// </summary>
	public static bool BeginList(eOption option, params eRsUIMode[] modes)
	{
		// A null or empty list returns false. The first loop checks every mode's limit option
		// before any Begin runs, so a blocked mode anywhere in the list returns false with the
		// stack unchanged.
		if (modes == null || modes.Length <= 0)
			return false;

		RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.BeginList [ mode = {0}, option = {1} ]", modes, option));

		// UI창 오픈
		RsUIGlobalWindowMgr gwm = RsUIGlobalWindowMgr.Get;

		// batch processing 이름 만들기
		string batchProcessingName = string.Format("RsUIMode.EndList<");
		// The batch name is the fixed prefix followed by each mode's name from
		// RsUIUtils.eRsUIMode_GetName, comma separated and closed with '>'.
		for (int i = 0; i < modes.Length; ++i)
		{
			// batch processing 이름 만들기용
			batchProcessingName += RsUIUtils.eRsUIMode_GetName(modes[i]);
			if (i < modes.Length - 1)
			{
				batchProcessingName += ",";
			}
			else
			{
				batchProcessingName += ">";
			}

			// UI창 오픈
			// 우선 UI 모드 값의 LimitOption을 확인한다. 
			if (gwm.IsCheckLimitOption(modes[i]))
			{
				RsUIModeData md = gwm.GetModeData(modes[i], false);
				RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.BeginList [ checked limitOption ] mode = {0}, modeLimitOption = {1}, buildLimitOption = {2}",
					modes[i], md.LimitOptionOr, RsUIGlobalWindowMgr.BuildLimitOption));
				return false;
			}
		}

        eRsUIMode lastMode = eRsUIMode.None;

		gwm.BeginShowHideBatchProcessing(batchProcessingName);
		for (int i = 0; i < modes.Length; ++i )
		{
            // Each Begin runs with useModeTask cleared, so its SetModeImmediate happens now inside
            // the batch opened above, and its return value is ignored. Modes apply in list order,
            // so the first entry acts as the base. If the first entry is already current it does
            // nothing, and if it lies just below the top it ends the top mode.
            Begin(modes[i], option & ~eOption.useModeTask);
            lastMode = modes[i];
		}

        // The batch result names the last listed mode as current with no ended mode, even if that
        // mode's Begin did nothing. The third argument is true only when useWindowTask is set.
        gwm.EndShowHideBatchProcessing(batchProcessingName, new RsUIModeArgs(lastMode, eRsUIMode.None), ((option & eOption.useWindowTask) == eOption.useWindowTask) ? true : false);

		return true;
	}


	/// <summary>
	/// Builds the list (default mode, mode) for BeginList. Example: with X on top of the default
	/// mode, Begin(default) finds the default at index 1 and ends X, then Begin(mode) pushes mode
	/// above the default. If the default is already current, the first step does nothing. If the
	/// default is still None, that first Begin returns false and only mode is pushed.
	/// </summary>
	public static bool SecondMode(eRsUIMode mode, eOption option = eOption.useWindowTask)
	{
		eRsUIMode[] modes = new eRsUIMode[2];
		modes[0] = m_DefaultMode;
		modes[1] = mode;

		return BeginList(option, modes);
	}

	/// <summary>
	/// Passes Current, so the top-of-stack check in End always matches. With an empty stack Current
	/// is None, End takes its error path and shows the default mode, and EndMode becomes None.
	/// </summary>
	public static void ForceEnd()
	{
		End(Current, eOption.useWindowTask);
	}

    /// <summary>
    /// Unknown names become None, which matches Current only on an empty stack.
    /// </summary>
    public static void End(string modeName, eOption option = eOption.useWindowTask)
    {
        End(NameToMode(modeName), option);
    }

	/// <summary>
	/// Only the top mode can be ended; a mismatch logs an error and returns with the stack and
	/// EndMode unchanged. After the pop, the new top is shown with the ended mode passed as
	/// endMode, or the default mode once the stack is empty. Its windows then reopen as they were
	/// recorded when the ended mode began.
	/// </summary>
	public static void End(eRsUIMode mode, eOption option = eOption.useWindowTask)
    {
        // 스택에 제일 위에 subMode 여야 한다.
        eRsUIMode peekMode = Current;

        if (peekMode != mode)
        {
			RsDebug.LogError(eRsDebug.UIWindow, string.Format("RsUIMode::End Error !!! MissMatch EndMode = {0}, PeekMode = {1}", mode, peekMode));
            return;
        }
		
		RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.End [ mode = {0}, option = {1} ]", mode, option));

        // start, inven-change
        if (m_ModeStack.Count > 0)
        {
            // 개발용 임시 코드, 설정창 메모리릭 
            if (m_ModeStack.Count == 1 && m_ModeStack.Peek() == m_DefaultMode)
            {
            }
            else
            {
                // This runs unless the stack holds only the default mode. End never pops that
                // single default entry, so ending it changes no windows yet still sets EndMode.
                m_ModeStack.Pop();

                // 스택에 다음 MODE
                if (m_ModeStack.Count > 0)
                {
                    // 스택을 유지 하는 동안의 mode 갱신
                    SetMode(m_ModeStack.Peek(), mode, eRsUIMode.None, option);
                }
                else
                {
                    // 디폴트 모드
                    SetMode(m_DefaultMode, mode, eRsUIMode.None, option);
                }
            }
        }
        else
        {
            // 에러 처리 , 디폴트 자리에 기본 모드가 Peek 되어 있지 않으면 에러
			RsDebug.LogError(eRsDebug.UIWindow, string.Format("RsUIMode::End Error !!! Stack Count is zero EndMode = {0}", mode));
            // This is only reachable when mode is None, since an empty stack makes Current None.
            // The default mode is then shown as a fresh entry with no ended mode.
            SetMode(m_DefaultMode, eRsUIMode.None, eRsUIMode.None, option);
        }

        // 무슨 MODE 가 닫혔는지를 저장한다.
        EndMode = mode;
    }

	/// <summary>
	/// Modes must be listed top first, because each End only succeeds when its mode is current. An
	/// out-of-order entry is logged and skipped, and later entries still run. Example: with stack
	/// C, B, A (top first), EndList(opt, C, B) ends C and then B, leaving A current.
	/// </summary>
	public static void EndList(eOption option, params eRsUIMode[] modes)
	{
		if (modes == null || modes.Length <= 0)
			return;

		// The joined list of names is built only when UIWindow logging is drawn, so the string
		// work is skipped otherwise.
		if (RsDebug.IsDraw(eRsDebug.UIWindow))
		{
			string txt = string.Empty;
			for (int i = 0; i < modes.Length; ++i)
			{
				if (txt.Length > 0)
					txt += ",";

				txt += modes[i].ToString();
			}
			RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.EndList [ mode = {0}, option = {1} ]", txt, option));
		}

		// UI창 닫기
		RsUIGlobalWindowMgr gwm = RsUIGlobalWindowMgr.Get;

		// batch processing 이름 만들기
		msTempBuilder.Remove(0, msTempBuilder.Length);
		// The shared builder is emptied first, then filled in the same prefix-and-names format
		// BeginList uses. It is read twice below and nothing writes to it in between, so both
		// reads give the same batch name.
		msTempBuilder.Append("RsUIMode.EndList<");

		for (int i = 0; i < modes.Length; ++i)
		{
			// batch processing 이름 만들기용
			msTempBuilder.Append(RsUIUtils.eRsUIMode_GetName(modes[i]));
			if (i < modes.Length - 1)
			{
				msTempBuilder.Append(",");
			}
			else
			{
				msTempBuilder.Append(">");
			}
		}

        eRsUIMode lastMode = eRsUIMode.None;

        gwm.BeginShowHideBatchProcessing(msTempBuilder.ToString());
		for (int i = 0; i < modes.Length; ++i)
		{
            // Running End with useModeTask cleared keeps each SetModeImmediate inside this batch
            // instead of deferring it.
            End(modes[i], option & ~eOption.useModeTask);
            lastMode = modes[i];
		}

        // Current is read after all the End calls, so the result pairs the mode now on top with
        // the last listed mode, even if that last End was skipped for a mismatch.
        gwm.EndShowHideBatchProcessing(msTempBuilder.ToString(), new RsUIModeArgs(Current, lastMode), ((option & eOption.useWindowTask) == eOption.useWindowTask) ? true : false);
	}

    /// <summary>
    /// Pops the top mode like End, but shows no windows, and unlike End it can pop the last entry,
    /// including the default mode. It returns false only on a top-of-stack mismatch. Begin uses it
    /// to unwind the stack and ignores the result.
    /// </summary>
    private static bool Remove(eRsUIMode mode, eOption option)
    {
        // 스택에 제일 위에 subMode 여야 한다.
        eRsUIMode peekMode = Current;

		if (peekMode != mode)
		{
			RsDebug.LogError(eRsDebug.UIWindow, string.Format("RsUIMode::End Error !!! MissMatch EndMode = {0}, PeekMode = {1}", mode, peekMode));
			return false;
		}

		RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIMode.Remove [ mode = {0}, option = {1} ]", mode, option));

		// start, inven-change
		if (m_ModeStack.Count > 0)
		{
			m_ModeStack.Pop();

            RsUIGlobalWindowMgr gwm = RsUIGlobalWindowMgr.Get;
            RsUIModeData md = gwm.GetModeData(mode, false);

            // When mode data is missing or has no window types, nothing is cleared and only the
            // pop takes effect.
            if (md != null && md.HaveWindowType)
            {
                // 모드가 사라지므로, 다음 모드 표시상태 변경에 영향 주지 않도록
                // 프리뷰 모드 표시 상태 제거
                for (int i = 0; i < md.ShowWindowInfos.Length; ++i)
                {
                    RsUIModeWindowInfo item = md.ShowWindowInfos[i];
                    if (item.WindowType == eRsWindowType.None)
                        continue;

                    item.ClearPrevModeShow();
                }
            }
            
        }
		else
		{
			// 에러 처리 , 디폴트 자리에 기본 모드가 Peek 되어 있지 않으면 에러
			RsDebug.LogError(eRsDebug.UIWindow, string.Format("RsUIMode::End Error !!! Stack Count is zero EndMode = {0}", mode));
            // Empty-stack fallback, as in End. Begin's calls do not get here because Begin only
            // removes modes it has just read from the stack.
            SetMode(m_DefaultMode, eRsUIMode.None, eRsUIMode.None, option);
		}

        return true;
    }

    /// <summary>
    /// Chooses between running the window update now and queuing it. The caller has already changed
    /// the stack either way, so only the show/hide work is deferred.
    /// </summary>
    private static void SetMode(eRsUIMode curMode, eRsUIMode endMode, eRsUIMode saveMode, eOption option)
    {
		// Task 를 사용할 것인가
        RsDebug.Log(eRsDebug.UIWindow, string.Format("RsUIMode.SetMode [ curMode = {0}, endMode = {1}, saveMode = {2}, option = {3}", curMode, endMode, saveMode, option));

        
		// _SetMode is an iterator, so none of its body runs until the task first advances it; its
		// arguments are captured here at call time.
		if ((option & eOption.useModeTask) == eOption.useModeTask)
		{
			// 모든 ui창이 사라지는 것이 완료되어야 다음 ui창이 열리도록 완료되기를 기다렸다가 실행한다.
			RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_SetMode(curMode, endMode, saveMode, option), 100, 0));
		}
		else
		{
			SetModeImmediate(curMode, endMode, saveMode, option);
		}        
    }

    /// <summary>
    /// Calls SetModeImmediate on the task's first step, then yields once, so the enumeration ends
    /// on the following step.
    /// </summary>
    private static IEnumerator _SetMode(eRsUIMode curMode, eRsUIMode endMode, eRsUIMode saveMode, eOption option)
    {
        SetModeImmediate(curMode, endMode, saveMode, option);
        yield return null;
    }

	/// <summary>
	/// Works in two stages. First it records, in the covered mode's window infos, which windows
	/// should come back when curMode ends. Then it shows curMode's windows in one batch. saveMode
	/// turns on the recording stage and endMode the restore path; None turns either off.
	/// </summary>
	private static void SetModeImmediate(eRsUIMode curMode, eRsUIMode endMode, eRsUIMode saveMode, eOption option)
    {
        RsDebug.Log(eRsDebug.UIWindow, string.Format("RsUIMode.SetModeImmediate [ curMode = {0}, endMode = {1}, saveMode = {2}, option = {3}", curMode, endMode, saveMode, option));

        // UI창 처리
        RsUIGlobalWindowMgr gwm = RsUIGlobalWindowMgr.Get;

        // batchProcessing 이름
        string batchProcessingName = RsUIUtils.eRsUIMode_GetName(curMode);

		// 현재 현혹되는 modeData가 아닌 다음 이동할 mode에서 현재 모드에 표시할 창 목록
		// 예를 들어 
		// 1. 준비화면에서 UI숨김후 인벤 왔는지, 
		// 2. 끝나고 준비화면 상태면 true
		// 3. 준비화면에서 끝나고 밖으로 나간 경우 false

		// 우선 next mode 에 -> 현재 mode를 표시할 UI창을 다 숨긴다.
        RsUIModeData nextModeData = null;
		// Runs only when a mode is being covered: Begin passes the previous top, while End passes
		// None. Each window of the covered mode stores, keyed by curMode, whether it should
		// reopen.
		if (saveMode != eRsUIMode.None)
		{
			nextModeData = gwm.GetModeData(saveMode, false);
			if (nextModeData != null)
			{
				for (int i = 0; i < nextModeData.ShowWindowInfos.Length; ++i)
				{
					RsUIModeWindowInfo item = nextModeData.ShowWindowInfos[i];
					if (item.WindowType == eRsWindowType.None)
						continue;
					
					// Default windows always record true, so they return when curMode ends.
					if (item.IsDefaultShow)
					{
                        item.SetPrevModeShow(curMode, true);
					}
					else
					{
                        // Non-default windows keep their state from the moment of covering. A
                        // window the user had opened reappears later, and one that was closed
                        // stays closed.
                        item.SetPrevModeShow(curMode, gwm.IsShowWindowWithBatchProcessing(item.WindowType));
					}
				}
			}
		}

        // The variable is reused for curMode's own data. When curMode has no mode data, the else
        // branch below hides windows instead.
        nextModeData = gwm.GetModeData(curMode, false);
		// 현재 mode에서 일지 끝내고 나가는 mode 에서 표시하는 창들 
        if (nextModeData != null)
        {
			// 현재 mode에 해당하는 UI창들을 열어 준다.
			List<eRsWindowType> showWindowTypes = new List<eRsWindowType>();
            // The two lists stay index-aligned: each window type added is paired with its
            // sub-state at the same position for ShowWindowsByUIMode.
            List<string> showCustomSubStates = new List<string>();
			if (nextModeData.HaveWindowType)
			{
				for (int i = 0; i < nextModeData.ShowWindowInfos.Length; ++i)
				{
					RsUIModeWindowInfo item = nextModeData.ShowWindowInfos[i];
					if (item.WindowType == eRsWindowType.None)
						continue;

					// When returning from endMode, only windows recorded as shown for endMode
					// reopen, with their end-mode sub-state, and IsDefaultShow is ignored.
					// Example: Room has a default Top and a user-opened Menu, and Inventory covers
					// it, so both are recorded as shown and End(Inventory) reopens both. Had Menu
					// been closed, only Top would return.
					if (endMode != eRsUIMode.None && item.IsPrevModeShow(endMode))
					{
						showWindowTypes.Add(item.WindowType);
                        showCustomSubStates.Add(item.CustomSubStateByEndMode);
					}
					else if (endMode == eRsUIMode.None && item.IsDefaultShow)
					{
						// On a fresh entry, when endMode is None, the default windows open with
						// their normal sub-state.
						showWindowTypes.Add(item.WindowType);
                        showCustomSubStates.Add(item.CustomSubState);
                    }
				}
			}

            // The batch is named after curMode and its result carries (curMode, endMode). The
            // third argument is true only when useWindowTask is set.
            gwm.BeginShowHideBatchProcessing(batchProcessingName);
            gwm.ShowWindowsByUIMode(showWindowTypes.ToArray(), showCustomSubStates.ToArray());
			gwm.EndShowHideBatchProcessing(batchProcessingName, new RsUIModeArgs(curMode, endMode), ((option & eOption.useWindowTask) == eOption.useWindowTask) ? true : false);
        }
        else
        {
            // 새로 뛰어 든 곳이라면, 스트를 클리어 해 준다.
			if (curMode == eRsUIMode.None)
            {
                // With no mode data, a target of None also wipes the stack, so the next Begin
                // starts from an empty stack.
                m_ModeStack.Clear();
            }

            // 기본 모드
            gwm.BeginShowHideBatchProcessing(batchProcessingName);
            // Hides windows with false for the immediate flag, the opposite of Init's immediate
            // hide, inside the batch.
            gwm.HideWindows(false);
            gwm.EndShowHideBatchProcessing(batchProcessingName, new RsUIModeArgs(curMode, endMode), ((option & eOption.useWindowTask) == eOption.useWindowTask) ? true : false);
        }
    }
}
