/*
 * Declares the int-backed enumerations that name the program's numeric codes: server and SDK
 * result codes, UI string and message-box ids, item, price and reward kinds, push kinds and quest
 * or achievement step kinds. The types hold only constants, so their numbers are the contract, and
 * any code that stores, sends or looks up one of these values relies on each member keeping its
 * number. Most members take the previous value plus one, so inserting or reordering members
 * silently renumbers those that follow. Every enum has a Max member, and in each except
 * Ref_PushData it is one above every other value in that enum.
 */
namespace ZenteDex.GameData
{
	#region RefDefine
	/// <summary>
	/// Result codes from the game server and the Valrinor SDK share one int range, grouped into bands.
	/// 100-109 are client-side failures, 200 is success, 400-9999 mirror Valrinor SDK codes, and
	/// values of 100004 and up come from the game server. Members without an explicit value take
	/// the previous value plus one, so CONNECT_ERROR is 101 and GAME_DATA_FIND_FAILED is 109. A new
	/// member inserted inside an implicit run shifts every later value in that run.
	/// </summary>
	public enum Ref_CmdResult			// test Enum을 RefDefine에서 생성
	{
		SERVER_TIMEOUT = 100, // server timeout
		CONNECT_ERROR, // 접속 실패 (Exception으로 내려옴)
		UNDEFINED_REQUEST, // URL 없음
		SERVER_CONNECT_FAILED, // sstp 서버에 연결 실패
		NOT_ENOUGH_STORAGE, // 저장공간 부족
		DB_USER_FIND_FAILED, // DB의 user 조회 실패
		DB_FIELD_FIND_FALED, // DB의 field 조회 실패
		DB_FIELD_OBJECT_FIND_FAILED, // DB의 field_Object 조회 실패
		DB_ITEM_FIND_FAILED, // DB의 item 조회 실패
		GAME_DATA_FIND_FAILED, // c# static class 조회 실패

		/// <summary>
		/// SUCCESS is the only member at 200, and the client-side run ends at 109, so 110 to 199
		/// and 201 to 399 have no member.
		/// </summary>
		SUCCESS = 200,

		/// <summary>
		/// The members from here to VALRINOR_FAILURE use explicit numbers that match the SDK's own
		/// codes. Renumbering any of them stops it matching what the SDK returns.
		/// </summary>
		VALRINOR_BADREQUEST = 400,
		VALRINOR_AUTHFAILURE = 401,
		VALRINOR_FORBIDDEN = 403,
		VALRINOR_NOTFOUND = 404,
		VALRINOR_NOTEXISTDATA = 406,
		VALRINOR_CONFLICTDATA = 409,
		VALRINOR_PLAYERPUNISHMENT = 461,
		VALRINOR_INTERNALERROR = 500,
		VALRINOR_NETWORKFAILURE = 1001,
		VALRINOR_SERVERTIMEOUT = 2001,
		VALRINOR_SERVERCONNECTIONFAILED = 2004,
		VALRINOR_INITIALIZATIONFAILED = 3000,
		VALRINOR_NOTINITIALIZED = 3001,
		VALRINOR_NOTAUTHORIZED = 3002,
		VALRINOR_INVALIDPARAMETER = 4000,
		VALRINOR_CLIENTEXCEPTION = 4001,
		VALRINOR_IDPAUTHFAILURE = 4010,
		VALRINOR_USERCANCELED = 9001,
		VALRINOR_APPTERMINATE = 9900,
		VALRINOR_FAILURE = 9999,

		/// <summary>
		/// Implicit run: INVALID_GENDER is 100005 and each later member adds one, ending with
		/// NICKNAME_BANNED_WORD_WHOLE at 100012; nothing is named between that and 300001.
		/// </summary>
		INVALID_NICKNAME = 100004,
		INVALID_GENDER,
		ALREADY_EXISTED_USER,
		UNKNOWN_PROFILE,
		REFRESHED_GAME_DATA,
		DUP_USER_NICKNAME,
		LEAVED_PLAYER,
		NICKNAME_BANNED_WORD_PARTIAL,
		NICKNAME_BANNED_WORD_WHOLE,

		/// <summary>
		/// From here almost every member has its own explicit value, so adding one with an explicit
		/// number moves nothing else; the gaps between groups, such as 300007 to 301000, hold no
		/// member.
		/// </summary>
		INTERNAL_SERVER_ERROR = 300001,
		DB_ERROR = 300002,
		INVALID_MESSAGE = 300003, // Unkown message, Dup packet, Null packet, Unkown property

		INVALID_MASTER = 300004,
		INVALID_GM_DATA = 300005,
		INVALID_SESSION_USER_ID = 300006,
		INVALID_PARAM = 301001, // param null 등

		UNKNOWN_USER = 301101, // 유저 정보 없음, 유저ID
		OPEN_CONDITION_FAIL = 301102, // 오픈 조건을 만족하지 않음, 만족 조건(ZoneID, ItemID, FarmingRule)
		UNKNOWN_OPEN_DATA = 301103, // open 구조체에서 ID를 못찾음
		UNKNOWN_PRICE_TYPE = 301104, // 현재 제공하지 않는 형태의 PriceType
		UNKNOWN_BUFF_TYPE = 301105, // 현재 제공하지 않는 형태의 버프 Type
		INVALID_MARKET = 301106, //Market 관련한 예외 발생

		TARGET_OBJECT_EMPTY = 302000, // GM 수정 불가
		NOT_FOUND_USER = 302001,
		INVALID_USER_ID = 302002, // 유저 우편함 접근불가
		INVALID_USER_LEVEL = 302003,
		NOT_ENOUGH_PRICE = 302004,
		MAX_COUNT_OVER = 302005,
		NOT_EQUAL_ASSET = 302006,
		NOT_FOUND_USERGF = 302101,
		INVALID_CHAR_PART = 302102,
		ALREADY_EXIST_EQUIPPED_ITEM = 302103,

		UNKNOWN_FIELD = 303001,
		INVALID_FIELD = 303002,
		UNKNOWN_ZONE = 303050,
		INVALID_ZONE = 303051,
		ALREADY_OPENED_ZONE = 303052,
		INVALID_DECO_POINT = 303070,
		UNKNOWN_FIELD_OBJECT = 303101,
		INVALID_FIELD_OBJECT = 303102,
		NOT_HAVE_FIELD_OBJECT = 303103,
		NOT_REMAINED_COUNT = 303104,
		UNKNOWN_FARMING_RULE = 303201,
		CANNOT_FARMING_SELECT = 303202,
		NOT_FARMING_SELECT = 303203,
		NOT_YET_HARVEST_TIME = 303204,

		NOT_FOUND_FOOD = 303501,
		ALREADY_EAT_FOOD = 303502,
		NO_RAMAINED_FOOD = 303503,

		NOT_YET_UPGRADE_DATE = 303601,

		ALREADY_HARVEST_HEART = 303701,
		FRIEND_NO_MORE_HEART = 303702,
		HARVEST_HEART_INVALID_FARMDATA = 303703,

		UNKNOWN_ITEM = 304001,
		NOT_ENOUGH_ITEM = 304002,
		INVALID_ITEM = 304003,
		OVER_MAX_SLOT_SIZE = 304004,
		INVALID_STOCKTIME = 304005,
		NO_HAVE_ITME = 304006,
		CHANGED_ITEM_DISCOUNT_RATE = 304007,

		NOT_FOUND_CRAFTING_DATA = 304501,
		CRAFTING_INVALID_USER_LEVEL = 304502,
		CRAFTING_INVALID_OBJ_LEVEL = 304503,
		NOT_FOUND_INVENTORY_INFO = 305201,

		SHOP_CANNOT_PASS = 305501,

		/// <summary>
		/// NOT_FOUND_QUESTSTEP and CANNOT_PASS_QUESTSTEP take 306002 and 306003 from this member,
		/// so a member inserted between them would push CANNOT_PASS_QUESTSTEP to 306004.
		/// </summary>
		NOT_FOUND_QUEST = 306001,
		NOT_FOUND_QUESTSTEP,
		CANNOT_PASS_QUESTSTEP,

		NOT_FOUND_ACHIEVE = 306101,

		NOT_FOUND_NPCREQ = 307001,
		UNKNOWN_NPCREQ_REWARDTYPE = 307002,
		INVALID_NPCREQ_ID = 307003,
		INVALID_NPCREQ_NEED_NUM = 307004,
		NOT_YET_FINISHED_PENALTY_TIME = 307005,

		UNKNOWN_TUTORIAL = 308001,
		ALREADY_COMPLETED_ALL_TUTORIAL = 308002,
		ALREADY_COMPLETED_TUTORIAL = 308003,
		NOT_YET_COMPLETED_TUTORIAL = 308004,
		UNKNOWN_TUTORIAL_REWARD = 308005,

		INVALID_DEVELOPER_PAYLOD = 309001,
		INVALID_CASHSHOP_CASH_ID = 309002,
		FAILED_VERIFY_ORDER = 309003,
		
		/// <summary>
		/// Implicit runs follow: SOCIAL_TIMEOUT to SOCIAL_NOT_FOUND_FRIEND are 500001 to 500004,
		/// and the REQUEST_ and MARKET_ groups below are 510001 to 510003 and 520001 to 520003.
		/// </summary>
		SOCIAL_TIMEOUT = 500001,
		SOCIAL_FAIL_SET_RELATION,
		SOCIAL_ALREADY_FRIEND,
		SOCIAL_NOT_FOUND_FRIEND,
		
		REQUEST_INVALID_CONTENTS = 510001,
		REQUEST_NOT_FOUND_DEMAND,
		REQUEST_INVALID_DEMAND,
		
		MARKET_INVALID_RESPONSE = 520001,
		MARKET_NOT_FOUND_CONTENTS,
		MARKET_INVALID_CONTENTS,

		/// <summary>
		/// The next member jumps to 590010, so 590001 to 590009 are unnamed, and the implicit run
		/// after it ends with SOCIAL_ALREADY_COMPLETE_SALE at 590014.
		/// </summary>
		SOCIAL_BACKEND_ERROR_BASE = 590000,
		SOCIAL_ALREADY_COMPLETE_REQUEST = 590010,
		SOCIAL_OVER_MAX_SLOT_SIZE,
		SOCIAL_NOT_FOUND_NEW_REQUEST,
		SOCIAL_INVALID_REQUEST_ITEM_PRICE,
		SOCIAL_ALREADY_COMPLETE_SALE,

		/// <summary>
		/// Max sits one above MAX_ERROR and above every other member. A cast of a server int with
		/// no member here still succeeds in C#, and ToString on such a value gives its digits
		/// instead of a name.
		/// </summary>
		MAX_ERROR = 999999,
		Max = 1000000,
	}
	/// <summary>
	/// Counts up from WOODENCRAFTING at 1 to ALCHEMY at 7, so Max is 8 and not the count of seven
	/// kinds; the default value 0 of an unset field matches no member.
	/// </summary>
	public enum Ref_CraftType			// test Enum을 RefDefine에서 생성
	{
		WOODENCRAFTING = 1,
		METALWORKING,
		LEATHERCRAFTING,
		SEWING,
		POTTERY,
		COOKING,
		ALCHEMY,
		Max,
	}
	/// <summary>
	/// These strings are addressed by numeric id in bands: 100 and up for generic UI, 1000 and up
	/// for Valrinor SDK auth, 2000 for game-server errors, and 7000 and up for settings messages. Max
	/// follows Option_Deactivate_Success and is 7002.
	/// </summary>
	public enum Ref_FreeBundleString
	{
		/// <summary>
		/// Implicit run from 100: Button_Cancel is 101 and Patch_Failed is 109. Names shared with
		/// other enums carry other numbers, for example NOT_ENOUGH_STORAGE is 108 here but 104 in
		/// Ref_CmdResult, so an int cast between the enums does not keep the name.
		/// </summary>
		Button_Ok = 100,
		Button_Cancel,
		Button_Yes,
		Button_No,

		Loading_Download,
		Loading_Unzip,
		Loading_Opening,

		Game_Quit_Ask,
		NOT_ENOUGH_STORAGE,
		Patch_Failed,

		// 1000~
		NZApplication_Start_Failed = 1000,
		NZAuth_Login_Failed,
		NZAuth_Login_IdpAccount_Is_Null,
		NZAuth_Logout_Failed,
		NZAuth_Resume_Failed,
		NZAuth_Connect_Failed,
		NZApplication_Start_Retry,
		NZAuth_Login_Retry,
		NZGameServer_Error = 2000,

		// 7000~ 설정창 확인 메세지
		Option_Logout_Success = 7000,
		Option_Deactivate_Success,

		Max,
	}
	/// <summary>
	/// LEVELUP is 1 and FORTUNE is 13, so Max is 14; 0 is unnamed and is what an unset field holds.
	/// </summary>
	public enum Ref_GameFeed
	{
		LEVELUP = 1,
		ZONEOPEN,
		UPGRADE,
		CRAFT,
		DYE,
		REQUEST,
		MARKET,
		ACHIEVEMENT,
		AVATAR,
		FIELD,
		FOOD,
		SHARE,
		FORTUNE,
		Max,
	}
	/// <summary>
	/// Every member but Shop_Limit_Deco has an explicit value; Shop_Limit_Deco takes 1019 from the
	/// member before it, which fits the 1020 that follows. Max is written as 1122, one above
	/// Btn_Timeline_Share, so it stays one above the last string only if it is raised by hand when
	/// a member is appended.
	/// </summary>
	public enum Ref_GameString
	{
		Item_Sent_Inventory_All = 1000,
		Item_Sent_MessageBox_Part = 1001,
		Item_Sent_MessageBox_All = 1002,
		Level_Up_Minigame = 1003,
		Level_Up_Craft = 1004,
		Level_Up_User = 1005,
		State_Locked = 1006,
		State_Open_Now = 1007,
		Zone_Open_Success = 1008,
		Item_Get_Failed_Nowhere = 1009,
		Time_Day = 1010,
		Time_Hour = 1011,
		Time_Minute = 1012,
		Time_Second = 1013,
		Time_Month = 1014,
		Time_Year = 1015,
		Room_Name = 1016,
		Farming_Pass_Free = 1017,
		Shop_Limit_Count = 1018,
		Shop_Limit_Deco,
		Dressroom_ChangeChar_Desc = 1020,
		Dressroom_ChangeBody_Desc = 1021,
		Dye_Desc = 1022,
		Dye_Ask = 1023,
		Dye_Select = 1024,
		Dye_No_Item = 1025,
		Zone_Open_Success_Title = 1026,
		ItemLink_MoveToMarket = 1027,
		ItemLink_MoveToMarket_UniqueItem = 1028,
		ItemLink_Farming_Locked = 1029,
		ItemLink_MoveToMarket_Farming_Locked = 1030,
		ItemLink_MoveToMarket_Farming_Full = 1031,
		ItemLink_Crafting_Locked = 1032,
		ItemLink_MoveToMarket_Crafting_Locked = 1033,
		ItemLink_FarmRareItem = 1034,
		ItemLink_MoveToMarket_FarmRareItem = 1035,
		ItemLink_CraftRareItem = 1036,
		ItemLink_MoveToMarket_CraftRareItem = 1037,
		Time_Last = 1038,
		Guestbook_Reply_Default = 1039,
		Guestbook_Write_Default = 1040,
		Timeline_Write_Default = 1041,
		Timeline_Reply_Default = 1042,
		Timeline_Search_Default = 1043,
		Timeline_Search_No_Result = 1044,
		Expand_Inventory_Ask = 1045,
		Expand_Dressroom_Ask = 1046,
		Alarm_Timeline_Agree = 1047,
		Alarm_Timeline_Agree_Combined = 1048,
		Alarm_Timeline_Reply_Agree = 1049,
		Alarm_Timeline_Reply_Agree_Combined = 1050,
		Alarm_Timeline_Reply_To_Writer = 1051,
		Alarm_Timeline_Reply_To_Writer_Combined = 1052,
		Alarm_Guestbook_Reply = 1053,
		Alarm_Guestbook_Add_Follower = 1054,
		Alarm_Guestbook_Friend_Birthday = 1055,
		GameFeed_User_Levelup = 1056,
		GameFeed_Open_Zone = 1057,
		GameFeed_Upgrade_Item = 1058,
		GameFeed_Finish_Craft = 1059,
		GameFeed_Finish_Dye = 1060,
		GameFeed_Upload_Request = 1061,
		GameFeed_Upload_Market = 1062,
		GameFeed_Finish_Achievement = 1063,
		GameFeed_Dressup_Avatar = 1064,
		GameFeed_Capture_Myhome = 1065,
		Timeline_Cannot_Show = 1066,
		Alarm_Timeline_Notice = 1067,
		Time_Expired = 1068,
		Timeline_Alarm_Empty = 1069,
		Market_SellList_Commision = 1070,
		Market_Sell_Item_Select = 1071,
		Market_Sell_Item_Adjust = 1072,
		Market_Sell_Item_Cancel = 1073,
		Market_BuyList_Keyword = 1074,
		Market_BuyList_Noname = 1075,
		Market_BuyList_NotInMarket = 1076,
		Make_Account_Desc_Avartar = 1077,
		Make_Account_Desc_Tree = 1078,
		Make_Account_Desc_Nick = 1079,
		Make_Account_Default_Nick = 1080,
		Contents_Open_Desc = 1081,
		Expand_Market_Ask = 1082,
		Timeline_Avatar_Load_Failed = 1083,
		Login_Maintenance_Desc = 1084,
		Login_Maintenance_Time = 1085,
		Friend_Search_Desc = 1086,
		Friend_Search_Failed_Desc = 1087,
		Btn_Kakao_Logout = 1088,
		Btn_Kakao_Login = 1089,
		Market_Sell_Item_Cancel_Fail_SoldOut = 1090,
		Shop_Limit_Level = 1091,
		Time_Second_Ago = 1092,
		Time_Minute_Ago = 1093,
		Time_Hour_Ago = 1094,
		Time_Written_Day = 1095,
		Btn_Timeline_Post = 1096,
		Btn_Timeline_Ad = 1097,
		Profile_No_Title = 1098, 
		Synopsis01_String01 = 1099,
		Synopsis01_String02 = 1100,
		Synopsis01_String03 = 1101,
		Synopsis01_String04 = 1102,
		Synopsis01_String05 = 1103,
		Synopsis01_String06 = 1104,
		Synopsis01_String07 = 1105,
		Synopsis01_String08 = 1106,
		Synopsis01_String09 = 1107,
		Synopsis01_String10 = 1108,
		Synopsis01_String11 = 1109,
		Synopsis01_String12 = 1110,
		Friend_Invite_Message = 1111,
		Friend_Invite_Message_Btn = 1112,
		Title_DailyReward_Result = 1113,
		Deco_Tooltip_Bonus = 1114,
		Capture_Copyright = 1115,
		Default_Npc_Name = 1116,
		Dsc_friend_none = 1117,
		Dsc_visitor_none = 1118,
		Store_Failed_Add_Space = 1119,
		Store_Failed_Add_Dressroom = 1120,
		Btn_Timeline_Share = 1121,

		Max = 1122,
	}
	/// <summary>
	/// NONE is 0 and also the default value; BUCKET is 5, so Max is 6.
	/// </summary>
	public enum Ref_GatherUIType
	{
		NONE = 0,
		SCYTHE,
		HOE,
		BASKET,
		AXE,
		BUCKET,
		
		Max,
	}
	/// <summary>
	/// NONE is 0, so an unset tag reads as NONE; PREMIUM is 5 and Max is 6.
	/// </summary>
	public enum Ref_IconTagType
	{
		NONE = 0,
		NEW,
		SALE,
		HOT,
		EVENT,
		PREMIUM,

		Max,
	}
	/// <summary>
	/// Values are not contiguous: 4 and 6 to 99 have no member, and the GET kinds sit at 100 to 104
	/// under Max 105, so a loop from 0 to Max visits many unnamed values.
	/// </summary>
	public enum Ref_ItemType
	{
		MATERIALITEM = 0,
		USEITEM = 1,
		PLACEITEM = 2,
		CLOTHITEM = 3,
		MONEYITEM = 5,
		GETGOLDITEM = 100,
		GETCASHITEM = 101,
		GETHEARTITEM = 102,
		GETEXPITEM = 103,
		GETGFITEM = 104,
		Max = 105,
		/// <summary>
		/// MATERIAL is an alias with value 0, so MATERIAL and MATERIALITEM compare equal, and
		/// Enum.ToString on 0 may return either name.
		/// </summary>
		MATERIAL = MATERIALITEM,  // other name the callers use
	}
	/// <summary>
	/// Starts at 3, leaving 0 to 2 unnamed; Mailbox_IapItem is 12 and Max is 13.
	/// </summary>
	public enum Ref_MailBox
	{
		Mailbox_Request = 3,
		Mailbox_Inven_Fail = 4,
		Mailbox_Dressroom_Fail = 5,
		Mailbox_Regular_Get = 6,
		Mailbox_DailyReward = 7,
		Mailbox_FriendInvite = 8,
		Mailbox_dDay = 9,
		Mailbox_FriendPresent_Get = 10,
		Mailbox_FriendPresent_Bonus_Get = 11,
		Mailbox_IapItem = 12,
		Max = 13,
	}
	public enum Ref_MessageBox
	{
		/// <summary>
		/// Members up to Minigame_Pause_Quit run 7000 to 7005, the last three implicit, and
		/// NotEnough_Energy restates 7006, so the implicit and explicit values agree.
		/// </summary>
		Room_EditMode_Revert = 7000,
		Item_Storage_Failed_Inventory_Is_Full = 7001,
		Item_Sell_Ask = 7002,
		Item_Change_Failed_Inventory_IsFull,
		TakeWall_Move_Failed,
		Minigame_Pause_Quit,
		NotEnough_Energy = 7006,
		NotEnough_Cash = 7007,
		NotEnough_Gold = 7008,
		NotEnough_Heart = 7009,
		Cash_Pay_Ask = 7010,
		Item_Storage_Ask_Buff_Start = 7011,
		Help_Finish = 7012,
		Open_Crafting_Category = 7013,
		Open_World_Map = 7014,
		Item_Make_Failed_Possession_Limit = 7015,
		Item_Get_Failed_Locked = 7016,
		NotEnough_GameMoney = 7017,
		Sell_Room_Sent_Inventory_All = 7018,
		Sell_Room_Sent_MessageBox_Part = 7019,
		Sell_Room_Sent_MessageBox_All = 7020,
		Item_Use_Ask = 7021,
		Game_Quit_Ask = 7022,
		Item_Make_Failed_Locked = 7023,
		Item_Change_Success = 7024,
		Item_Change_Storage_Success = 7025,
		Item_Change_Sell_Success = 7026,
		Item_No_Skin = 7027,
		SkinItem_Change_Failed_Inventory_IsFull = 7028,
		SkinItem_Change_Failed_BodyType_NG = 7029,
		Esthetic_Change_Success = 7030,
		SkinItem_Change_Success = 7031,
		SkinItem_Reset_Success = 7032,
		ItemUpgrade_Failed = 7033,
		Shop_Set_Timeover = 7034,
		Shop_Buy_Inven_Success = 7035,
		Shop_Buy_Edit_Deco_Failed = 7036,
		Shop_Buy_Edit_Limit_Failed = 7037,
		Shop_Buy_Failed = 7038,
		Shop_Cash_Buy_Failed = 7039,
		Shop_Money_Buy_Success = 7040,
		Farming_Ample_Use_Failed = 7041,
		Farming_Edit_Store_Ask = 7042,
		Farming_Edit_Sell_Ask = 7043,
		Dressroom_Revert = 7044,
		Dressroom_Exit_Confirm = 7045,
		Dressroom_Change_Exit_Confirm = 7046,
		Craft_Failed_No_Space = 7047,
		Store_Failed_Add_Space = 7048,
		Farming_Failed_No_Space = 7049,
		MailBox_Failed_Possession_Limit = 7050,
		MailBox_Failed_No_Space = 7051,
		MailBox_ConfirmAll_Failed = 7052,
		MailBox_Get_New = 7053,
		Store_Failed_SendTo_Mailbox = 7054,
		Request_Cancel_Ask = 7055,
		Request_GiveUp_Ask = 7056,
		Request_Failed_Possession_Limit = 7057,
		Request_Failed_Already_Done = 7058,
		Zone_Open_Failed = 7059,
		ItemLink_Cannot_Trade = 7060,
		ItemLink_Cannot_Trade_UniqueItem = 7061,
		ItemLink_Cannot_Trade_Farming_Full = 7062,
		Shop_Cannot_Pass = 7063,
		ItemUpgrade_Max = 7064,
		Guestbook_Delete_Ask = 7065,
		Guestbook_Delete_Include_Reply_Ask = 7066,
		Guestbook_Delete_Confirm = 7067,
		Guestbook_Report_Ask = 7068,
		Guestbook_Hide_Ask = 7069,
		Guestbook_Hide_Confirm = 7070,
		Guestbook_Reply_Failed = 7071,
		Guestbook_Close_Ask = 7072,
		Guestbook_Notice_Ask = 7073,
		Guestbook_Notice_Change_Ask = 7074,
		Guestbook_Write_Success = 7075,
		Guestbook_Write_Failed = 7076,
		Item_Store_Success = 7077,
		Timeline_Close_Ask = 7078,
		Timeline_Write_Success = 7079,
		Timeline_Write_Failed = 7080,
		Timeline_Reply_Failed = 7081,
		Timeline_Delete_Ask = 7082,
		Timeline_Delete_Include_Reply_Ask = 7083,
		Timeline_Delete_Confirm = 7084,
		Timeline_Report_Ask = 7085,
		Timeline_Hide_After_Report_Ask = 7086,
		Timeline_Hide_Confirm = 7087,
		Timeline_Hide_Ask = 7088,
		Timeline_Hide_Today_Ask = 7089,
		Timeline_Hide_Today_Confirm = 7090,
		Item_Upgrade_Deco_Failed = 7091,
		Item_Put_Deco_Failed = 7092,
		Market_Buy_Failed_Sold_Out = 7093,
		Food_Eat_Failed = 7094,
		Make_Account_Confirm_Tree = 7095,
		Make_Account_Failed_Nick_Letter = 7096,
		Make_Account_Failed_Nick_Blank = 7097,
		Make_Account_Failed_Nick_Occupied = 7098,
		Make_Account_Failed_Nick_Equal = 7099,
		Make_Account_Failed_Nick_Included = 7100,
		Make_Account_Confirm_Nick = 7101,
		Make_Account_Failed_Error = 7102,
		Dressroom_Exit_Move_To_Dye = 7103,
		Profile_Image_Change = 7104,
		Profile_Image_Delete = 7105,
		Profile_Birthday_Error = 7106,
		Friend_Cannot_Visit = 7107,
		Friend_Unfollow_Ask = 7108,
		Friend_Unfollow_Success = 7109,
		Friend_Cannot_Follow = 7110,
		Friend_Cannot_Follow_Blocked = 7111,
		Friend_Unblock_And_Add_Ask = 7112,
		Friend_Follow_Success = 7113,
		Friend_Unfavorite_Success = 7114,
		Friend_Favorite_Success = 7115,
		Friend_Cannot_Block = 7116,
		Friend_Block_Ask = 7117,
		Friend_Block_Success = 7118,
		Request_Failed_Not_Enough = 7119,
		Move_To_Friend_Request = 7120,
		Move_To_Friend_Market = 7121,
		Guest_User_Level_Max = 7122,
		Guest_User_Cannot_Open = 7123,
		Guest_User_Login_Ask = 7124,
		Login_Agree_Download_Failed = 7125,
		Login_Agree_Not_All_Check = 7126,
		Login_Update_Must = 7127,
		Login_Update_Or_Not = 7128,
		Login_Download_Failed_Retry = 7129,
		Request_Add_Ask = 7130,
		Friend_Invite_Success = 7131,
		Friend_Invite_Failed_Waiting = 7132,
		Friend_Search_Failed_Short = 7133,
		Option_Logout_Ask = 7134,
		Option_Logout_Success = 7135,
		Option_Deactivate_Ask = 7136,
		Option_Deactivate_Success = 7137,
		Block_User_Visit_Failed = 7138,
		Blocked_User_Visit_Failed = 7139,
		Block_User_Profile_Failed = 7140,
		User_Profile_Cannot_Open = 7141,
		Blocked_User_Timeline_Reply_Failed = 7142,
		Blocked_User_Timeline_Reply_Like_Failed = 7143,
		Blocked_User_Guestbook_Reply_Failed = 7144,
		Blocked_User_Market_Failed = 7145,
		Block_User_Unblock_Ask = 7146,
		Block_User_Unblock_Success = 7147,
		Block_User_Unblock_Add_Friend_Failed = 7148,
		Request_Pass_Failed = 7149,
		Dressroom_Exit_Move_To_Dye_Failed = 7150,
		Friend_Invite_Failed_DailyLimit = 7151,
		Item_Sell_Success = 7152,
		Shortcut_Failed_No_Object = 7153,
		Guestbook_Delete_Reply_Ask = 7154,
		Friend_Cannot_Follow_Deactivated = 7155,
		Friend_Invite_Ask = 7156,
		Friend_Invite_Failed = 7157,
		Request_Daily_Reset = 7158,
		Npc_Field_Visit_Ask = 7159,
		MailBox_Failed_Asset_Limit = 7160,
		Shortcut_Failed_No_Btn = 7161,
		Guestbook_Alram_Cannot_Read = 7162,
		Move_To_Friend_Eat = 7163,
		Guestuser_Kakao_Connect_Failed = 7164,
		Guestuser_Kakao_Connect_Success = 7165,
		Capture_Success = 7166,
		Capture_Failure = 7167,
		Profile_Upload_Failure = 7168,
		Network_Unstable_Retry = 7169,
		Farming_Failed_No_Dressroom = 7170,
		Friend_Search_Failed_Desc = 7171,
		Timeline_Hide_After_Report = 7172,
		Coupon_Success = 7173,
		Craft_Failed = 7174,
		Request_Gamefeed_Faliled = 7175,
		Market_SellingGold_Receipt = 7176,
		Profile_Message_Failure = 7177,
		Zone_Open_Failed_No_Item = 7178,
		Room_Edit_Failed = 7179,
		No_More_Eat_Food = 7180,
		No_More_Get_Heart = 7181,
		Cannot_Change = 7182,
		Network_Unstable = 7183,
		Kakao_Invite_Failed_OS = 7184,
		Shop_Sale_Rate_Change = 7185,
		Back_To_Login = 7186,
		Login_Conflict = 7187,
		PresentShop_Buy_Failed = 7188,
		PresentShop_Buy_Success = 7189,
		Device_Picture_Auth_Failed = 7190,
		CBT_Notice = 7191,
		Food_Clear_Ask = 7192,
		CashPromotion_Close_Ask = 7193,
		Npcshop_Refresh_Ask = 7194,
		MailBox_Failed_No_Dressroom = 7195,
		Cannot_Write_Ngword = 7196,

		/// <summary>
		/// Max follows Cannot_Write_Ngword implicitly, so it is 7197 and moves up by itself when a
		/// member is appended above it.
		/// </summary>
		Max,
	}

	/// <summary>
	/// SS is 0 and D is 5 in declared order, so an unset grade reads as SS and Max is 6.
	/// </summary>
	public enum Ref_MinigameResultGrade
	{
		SS,
		S,
		A,
		B,
		C,
		D,
		
		Max,
	}

	/// <summary>
	/// OPENCONDITION is 1 and BUYCONDITION 3, so Max is 4 and 0 is unnamed.
	/// </summary>
	public enum Ref_OpenTooltipType
	{
		OPENCONDITION = 1,
		UPGRADECONDITION,
		BUYCONDITION,

		Max,
	}
	/// <summary>
	/// USERLEVEL is 1 and TOTALDECO 11, so Max is 12.
	/// </summary>
	public enum Ref_OpenType
	{
		USERLEVEL = 1,
		HAVEROOM,
		WORLDLEVELALL,
		CRAFTINGLEVELALL,
		WORLDLEVEL,
		CRAFTINGLEVEL,
		HAVEITEM,
		HAVEITEMGRADE,
		ZONEOPEN,
		QUESTCLEAR,
		TOTALDECO,

		Max,
	}
	/// <summary>
	/// GOLD is 0 and is the default value, not DEFAULT; REALCASH at 98 and DEFAULT at 99 leave 4 to
	/// 97 unnamed, and Max follows at 100.
	/// </summary>
	public enum Ref_PriceType
	{
		GOLD = 0,
		CASH,
		HEART,
		ACTIONPOINT,
		REALCASH = 98,
		DEFAULT = 99,
		Max,
	}
	/// <summary>
	/// FARMING_PUSH is 1 and UNBLOCKED_NOTICE 20, so Max is 21.
	/// </summary>
	public enum Ref_PushData
	{
		FARMING_PUSH = 1,
		UPGRADE_PUSH,
		NPCSHOP_PUSH,
		COMEBACK_PUSH,
		FOOD_PUSH_NOTICE,
		MARKET_PUSH_NOTICE,
		POSTBOX_PUSH_NOTICE,
		GUESTBOOK_NEW_PUSH_NOTICE,
		GUESTBOOK_NEW_NOTICE,
		GUESTBOOK_REPLY_NOTICE,
		GUESTBOOK_REPLY_DELETE_NOTICE,
		GUESTBOOK_FOLLOWER_NOTICE,
		TIMELINE_NEW_NOTICE,
		TIMELINE_REPLY_NOTICE,
		TIMELINE_LIKE_NOTICE,
		TIMELINE_REPLYLIKE_NOTICE,
		REQUEST_FINISH_NOTICE,
		FOOD_NOTICE,
		BLOCKED_NOTICE,
		UNBLOCKED_NOTICE,

		Max,
		/// <summary>
		/// These six members take 22 to 27, all above Max, so a bound check of value &lt; Max or a
		/// loop up to Max leaves them out; 21 itself names only Max.
		/// </summary>
		GUESTBOOK_ARTICLE_NOTICE = 22, POST_NOTICE, TIMELINE_COMMENT_NOTICE, TIMELINE_DISLIKE_NOTICE, TIMELINE_SHARE_NOTICE, TIMELINE_FORWARD_NOTICE,  // live notices RsOnlinePush handles
	}
	/// <summary>
	/// NONE is 0 and the default; ZONE is 7 and Max is 8.
	/// </summary>
	public enum Ref_RewardType
	{
		NONE = 0,
		EXP,
		GOLD,
		HEART,
		CASH,
		ITEM,
		GOODFEELING,
		ZONE,

		Max,
	}
	
	/// <summary>
	/// MOVE_ITEM is 0 and the list runs in declared order to TOTALDECOPOINT at 59, so Max is 60.
	/// STORE_ITEM through WRITE_GUESTBOOK appear in the same order as in Ref_StepTypeParam and
	/// carry the same values there, 1 to 41.
	/// </summary>
	public enum Ref_StepType
	{
		MOVE_ITEM = 0,
		STORE_ITEM,
		PUT_ITEM,
		GET_ITEM_FROM_FARMING,
		GET_ITEM_FROM_CRAFTING,
		HAVE_ITEM,
		SELL_ITEM,
		USE_ITEM,
		WARE_ITEM,
		BUY_ITEM,
		BUY_CURRENCY_ITEM,
		BUY_NPC_ITEM,
		LEVELUP,
		DECOPOINT,
		UPGRADE_ITEM,
		EXPAND_ZONE,
		EXPAND_INVENTORY,
		EXPAND_DRESSROOM,
		CHANGE_CHAR,
		REQUEST_FINISH,
		REQUEST_FINISH_NPC,
		REQUEST_FINISH_FRIEND,
		REQUEST_ASK,
		REQUEST_ASK_ITEM,
		MARKET_BUY,
		MARKET_BUY_ITEM,
		MARKET_SELL,
		MARKET_SELL_ITEM,
		NPC_VISIT,
		FINISH_QUEST,
		SHOW_CUTSCENE,
		OPEN_LINK,
		ADD_FRIEND,
		VISIT_FRIEND,
		GET_HEART,
		GET_ITEM_FROM_LIST,
		GET_ITEM_FROM_FRIEND,
		WRITE_TIMELINE,
		CHANGE_PHOTO,
		CHANGE_GREETING,
		START_FARMING,
		WRITE_GUESTBOOK,
		/// <summary>
		/// From FARMINGTYPE_COUNT at 42 on, members have no counterpart in Ref_StepTypeParam, whose
		/// Max is also 42.
		/// </summary>
		FARMINGTYPE_COUNT,
		GET_RAREITEM_FROM_FARMING,
		CRAFTINGTYPE_COUNT,
		CRAFTING_COUNT,
		UPGRADE_COUNT,
		REQUEST_ASK_FINISH,
		MARKET_SELL_FINISH,
		GOLD_SAVE,
		FRIEND_COUNT,
		FOLLOWER_COUNT,
		GFPOINT,
		QUEST_FINISH,
		ACHIEVE_FINISH,
		EAT_FOOD,
		Clean_FOOD,
		WRITE_TIMELINE_GAMEFEED,
		GIVE_ITEM,
		TOTALDECOPOINT,
		Max,
	}

	
	/// <summary>
	/// Starting at 1 keeps each name equal in value to the same name in Ref_StepType, so an int
	/// cast between the two keeps STORE_ITEM as STORE_ITEM; inserting, removing or reordering a
	/// member in only one of them breaks that match.
	/// </summary>
	public enum Ref_StepTypeParam
	{
		STORE_ITEM = 1,
		PUT_ITEM,
		GET_ITEM_FROM_FARMING,
		GET_ITEM_FROM_CRAFTING,
		HAVE_ITEM,
		SELL_ITEM,
		USE_ITEM,
		WARE_ITEM,
		BUY_ITEM,
		BUY_CURRENCY_ITEM,
		BUY_NPC_ITEM,
		LEVELUP,
		DECOPOINT,
		UPGRADE_ITEM,
		EXPAND_ZONE,
		EXPAND_INVENTORY,
		EXPAND_DRESSROOM,
		CHANGE_CHAR,
		REQUEST_FINISH,
		REQUEST_FINISH_NPC,
		REQUEST_FINISH_FRIEND,
		REQUEST_ASK,
		REQUEST_ASK_ITEM,
		MARKET_BUY,
		MARKET_BUY_ITEM,
		MARKET_SELL,
		MARKET_SELL_ITEM,
		NPC_VISIT,
		FINISH_QUEST,
		SHOW_CUTSCENE,
		OPEN_LINK,
		ADD_FRIEND,
		VISIT_FRIEND,
		GET_HEART,
		GET_ITEM_FROM_LIST,
		GET_ITEM_FROM_FRIEND,
		WRITE_TIMELINE,
		CHANGE_PHOTO,
		CHANGE_GREETING,
		START_FARMING,
		WRITE_GUESTBOOK,

		/// <summary>
		/// Max is 42, one above WRITE_GUESTBOOK at 41.
		/// </summary>
		Max,
	}
	#endregion
}
