using UnityEngine;

namespace ZenteDex.GameData
{
    // 유니티 스트링 파일 참조 ( DataClass에서는 해당 파일 참조하면 안 됨 )
    public enum Ref_UIString
    {
        /// <summary>
        /// Every value is written out, so moving a line leaves its ID unchanged. Changing a number
        /// changes which string entry that name refers to. This block starts at 1000, the same
        /// range Ref_StringFormat uses.
        /// </summary>
        Btn_Item_Use = 1000,             // 아이템 사용
        Btn_Item_Place = 1001,           // 아이템 배치
        Btn_Item_Sell = 1002,            // 아이템 판매
        Btn_Inven_Expand = 1003,         // 인벤토리 확장
        State_Locked = 1004,             // 잠김 ( 무게 단위 )
        State_Open_Now = 1005,           // 해금가능 ( 무게 단위 )
        State_Locked_short = 1006,       // 잠김 ( 짧은 무게 단위 )
        Btn_open = 1007,                 // 열기
        Btn_Select = 1008,               // 선택
        State_Open_Short = 1009,         // 열림
        Title_Size = 1010,               // 크기
        Title_Material = 1011,           // 재료
        Title_Buff = 1012,               // 버프 설명
        Title_Buff_info = 1013,          // 버프 정보 ( 아이템 설명에 표시 )
        Title_Craft_Count = 1014,        // 제작수
        Title_Count = 1015,              // 갯수
        Btn_Craft_Start = 1016,          // 제작 시작
        /// <summary>
        /// Tab_All and Tab_Available are the adjacent IDs 1017 and 1018.
        /// </summary>
        Tab_All = 1017,                  // 탭 - 전체
        Tab_Available = 1018,            // 탭 - 제작가능
        Title_Collect_Material = 1019,   // 필요한 재료
        Title_Inven_storage = 1020,      // 인벤토리 저장 공간
        Btn_Confirm = 1021,              // 확인
        Title_Game_GetItem = 1022,       // 획득 아이템
        Btn_Game_Help = 1023,            // 설명 - [Help]
        Btn_Start = 1024,                // 시작
        Title_Open_Condition = 1025,     // 개방 조건
        Title_Score = 1026,              // 점수
        Title_Time_Count = 1027,         // 남은시간
        Title_BGM = 1028,                // 배경음
        Title_Sound = 1029,              // 효과음
        /// <summary>
        /// State_ON and State_OFF are the adjacent IDs 1030 and 1031.
        /// </summary>
        State_ON = 1030,                 // ON
        State_OFF = 1031,                // OFF
        Btn_Back = 1032,                 // 뒤로 돌아가기
        Btn_Continue = 1033,             // 다음 단계
        Btn_Restart = 1034,              // 다시 도전
        Title_Game_Grade = 1035,         // 등급
        Title_Game_Getscore = 1036,      // 획득점수
        Title_Reward = 1037,             // 조사 보상
        Title_Random_Reward = 1038,      // 확률 보상
        Title_Notice = 1039,             // 안내
        /// <summary>
        /// Titler_Reward_1 to _3 are 1040 to 1042 in order, so reward n has the ID 1039 + n. For
        /// example, reward 2 is 1041.
        /// </summary>
        Titler_Reward_1 = 1040,          // 1번 보상
        Titler_Reward_2 = 1041,          // 2번 보상
        Titler_Reward_3 = 1042,          // 3번 보상
        Title_Ready = 1043,              // 준비
        Btn_Cancel = 1044,               // 취소
        Btn_Revert = 1045,               // 되돌리기
        Btn_Edit_Finish = 1046,          // 편집종료
        Title_space = 1047,              // 영역
        Title_NPC = 1048,                // NPC
        /// <summary>
        /// 1049 is skipped between Title_NPC (1048) and this entry, so no member has that value.
        /// </summary>
        Title_EXP = 1050,                // ( 텍스트가 경험치 게이지에 표기되는 형식 )
        Title_EXP_Full = 1051,           // 아이템 경험치 최대치 경고
        Title_nomal_view = 1052,         // 보통 시점 문구
        Title_carpet_view = 1053,        // 바닥시점 문구
        Title_flat_view = 1054,          // 비스듬한 시점 문구
        Title_floor = 1055,              // 바닥 타일 튜토리얼 타일칠하기 설명.
        Title_wall = 1056,               // 벽 튜토리얼 타일칠하기 타일 설명.
        Title_ground = 1057,             // 아무 타일에 장착 안됨 튜토리얼.
        Btn_Item_Keep = 1058,            // 드레스룸 보유장비 버튼.
        Title_color = 1059,              // 염색 탭.
        /// <summary>
        /// The two dye target titles are the consecutive IDs 1060 and 1061.
        /// </summary>
        Title_dye_parts_1 = 1060,        // 염색하기에 좌상단에 대상.
        Title_dye_parts_2 = 1061,        // 염색하기에 대상 2.
        Title_dye_color = 1062,          // 염색 색상 타이틀.
        Title_color_info = 1063,         // 염료 효능 안내.
        Btn_Item_Equip = 1064,           // 장비 버튼.
        Btn_Item_Dye = 1065,             // 염색하기.
        Btn_Item_Takeoff = 1066,         // 장비 해제.
        Btn_Item_Get = 1067,             // 아이템 얻기.
        Title_Level_short_01 = 1068,     // 짧은 레벨 텍스트.
        Title_Level_full = 1069,         // 레벨 원래 문구. 레벨 : %d / %d 는 레벨 구분.
        Title_Gold_full = 1070,          // 골드 원래 문구.
        Title_Heart_full = 1071,         // 큐리스탈 원래 문구.
        Title_Gem_full = 1072,           // 젬 원래 문구.
        /// <summary>
        /// The category titles run from 1073 (All) to 1083 (Lens) with no gap, in the order listed.
        /// </summary>
        Title_Category_All = 1073,       // 카테고리 - 전체
        Title_Category_Production = 1074,// 카테고리 - 생산품
        Title_Category_Furniture = 1075, // 카테고리 - 가구
        Title_Category_Material = 1076,  // 카테고리 - 재료
        Title_Category_Consume = 1077,   // 카테고리 - 소비품
        Title_Category_Tree = 1078,      // 카테고리 - 나무
        Title_Category_Animal = 1079,    // 카테고리 - 가축
        Title_Category_Set = 1080,       // 카테고리 - 세트
        Title_Category_Clothes = 1081,   // 카테고리 - 옷
        Title_Category_Hair = 1082,      // 카테고리 - 머리
        Title_Category_Lens = 1083,      // 카테고리 - 렌즈
        Btn_Character_Edit = 1084,       // 버튼 - 캐릭터 편집
        Btn_Equipment_Edit = 1085,       // 버튼 - 장비 변경
        Btn_Apply = 1086,                // 버튼 - 적용
        Dsc_NoBuff = 1087,               // 보유중인 버프 없음
        Dsc_Chr_Edit = 1088,             // 캐릭터 변경 도움말
        Dsc_Select_dye_Target = 1089,    // 염색 도움말 - 염색대상을 선택해주세요
        Dsc_dye_Random = 1090,           // 염색 도움말 - 선택 시 결과가 랜덤으로 결정
        Dsc_dye_progress = 1091,         // 염색 도움말 - 염색이 진행됩니다
        Btn_Receive_all = 1092,          // 일괄수령
        Btn_Edit_skin = 1093,            // 스킨편집
        Title_Set_price = 1094,          // 세트가격
        Btn_Buy_set = 1095,              // 세트구매
        Btn_Buy_apiece = 1096,           // 낱개구매
        Btn_Buy = 1097,                  // 상점 - 구매
        Dsc_zoom = 1098,                 // 장비, 캐릭터교체의 핀치줌 방법 도움말
        Title_Requst_Progress = 1099,    // 해뢰 진행 칸에 있는 "부탁 진행" 이라는 글.
        Dsc_Select_Request_item = 1100,  // 이카 부탁한 제작품을 제작해 주세요.
        Title_Quantity = 1101,           // 수량
        Title_Price = 1102,              // 가격
        Title_Unit = 1103,               // 개당
        Title_Request_reward = 1104,     // 보상
        Title_Commission = 1105,         // 수수료
        Dsc_Rquest_cancel_cost = 1106,   // 취소수수료
        Title_Cost = 1107,               // 비용
        Btn_Rquest_confirm = 1108,       // 부탁 확인 버튼.
        Btn_Giveup = 1109,               // 포기 버튼.
        Btn_Accept = 1110,               // 수락 버튼.
        Btn_Share = 1111,                // 타임라인 공유 버튼.
        Title_Request_commission = 1112, // 하고싶은 말을 입력해주세요. ( 수수료 입력 설명 )
        Btn_Skip = 1113,                 // 스킵 버튼.
        Btn_Replay = 1114,               // 다시 재생 버튼.
        Title_Complete_reward = 1115,    // 완료 보상.
        Btn_Receive_reward = 1116,       // 부탁 완료 보상수령.
        Title_Quest_success = 1117,      // 부탁 성공 타이틀.
        Title_Dye_success = 1118,        // 염색 성공 타이틀.
        Title_Craft_success = 1119,      // 제작 성공 타이틀.
        Title_Reward_item = 1120,        // 흭득 아이템 타이틀.
        Title_Inven_storage_short = 1121,// 인벤토리 저장 타이틀.
        Title_SALE = 1122,               // SALE 타이틀 (할인 타이틀.)
        Title_Object_upgrade = 1123,     // 개간 승급 타이틀
        Title_Upgrade_cost = 1124,       // 개간 승급 비용
        Btn_Upgrade = 1125,              // 개간 승급 버튼.
        Title_Upgrade_success = 1126,    // 승급 성공 타이틀
        Title_Open_item = 1127,          // 선물 열기
        Title_New = 1128,                // NEW 타이틀. ( 아이템 왼쪽상단 텍스트. )
        Title_Buy_Long = 1129,           // [구매] 텍스트. ( 버튼 )
        Dsc_NoNew_message = 1130,        // [읽지 않은 메시지가 없습니다] 텍스트. ( 회색 )
        Dsc_Postbox_Space_warning = 1131,// [우편함 용량 초과시 경고 문구]
        Title_Quantity_status = 1132,    // [수량 : ]
        Btn_open_Long = 1133,            // [OPEN] 버튼
        Btn_toggle_heart = 1134,         // [눈에 보이는 탭 - 하트]
        Btn_toggle_social = 1135,        // [눈에 보이는 탭 - 지인]
        Btn_toggle_search = 1136,        // [눈에 보이는 탭 - 검색]
        /// <summary>
        /// Btn_follow (1137) and Btn_Followed (1138) are separate IDs. The names differ only in
        /// their ending.
        /// </summary>
        Btn_follow = 1137,               // [팔로우 버튼 - 팔로우 상태]
        Btn_Followed = 1138,             // [팔로우 버튼 - 팔로우 상태.]
        Btn_Invite = 1139,               // [SNS 친구 초대하기]
        Dsc_friend_search = 1140,        // [친구검색 문구] - "검색창에 친구를 [밑줄 닉네임] 으로 검색해 주세요. 예) [밑줄 아이치카키]"
        Btn_unfollow = 1141,             // [언팔로우 버튼]
        Btn_search = 1142,               // [검색 버튼]
        Dsc_friend_none_message = 1143,  // [친구메시지가 현재 없을 때]
        /// <summary>
        /// 1144 is skipped, so an ID of 1144 matches no member here.
        /// </summary>
        Dsc_friend_recommend = 1145,     // [쪽지가 없을 때]
        Btn_friend_add = 1146,           // [팔로우]
        Title_Quantity_unit_01 = 1147,   // [수량, 개당]
        Title_Price_SELL = 1148,         // [판매가]
        Dsc_Item_Sell_Progress = 1149,   // [판매 보내기 설명서]
        Btn_Favorit = 1150,              // [즐겨찾기]
        Title_my_visitors = 1151,        // [내 방문자 리스트]
        Btn_home = 1152,                 // [집에 가기]
        Btn_max = 1153,                  // [최대]
        Dsc_friend_none = 1154,          // [친구] 없을 때

        /// <summary>
        /// This group runs from 1155 to 1198 with no gaps.
        /// </summary>
        Title_age = 1155,                // [연령]
        Title_Follower = 1156,           // [친구] 팔로우.
        Title_following = 1157,          // [팔로잉].
        Title_visitor = 1158,            // [방문] 횟수.
        Btn_friend_delete = 1159,        // [친구 끊기].
        Btn_block = 1160,                // [차단] 버튼.
        Btn_unblock = 1161,              // [차단 해제] 버튼.
        Btn_visiter = 1162,              // [방문자] 탭 선택 버튼.
        Btn_camera = 1163,               // [카메라] 버튼.
        Btn_album = 1164,                // [앨범]에서 사진 선택 버튼.
        Btn_my_profile_photo = 1165,     // [프로필 사진]에 사용하기 버튼.
        Btn_photo_change = 1166,         // [프로필 사진 변경] 버튼.
        Btn_photo_delete = 1167,         // [프로필 사진 지우기] 버튼.
        Title_gender = 1168,             // [성별].
        Title_birth = 1169,              // [생일].
        Btn_none = 1170,                 // [없음] 버튼.
        Dsc_today_message = 1171,        // [오늘의 한마디]
        Btn_register = 1172,             // [등록] 버튼.
        /// <summary>
        /// Dsc_search (1173) is a different ID from Dsc_friend_search (1140), even though both
        /// entries describe the same help text.
        /// </summary>
        Dsc_search = 1173,               // [검색] 도움말. "검색창에 친구를 [밑줄 닉네임] 으로 검색해 주세요. 예) [밑줄 아이치카키]"
        Title_food_empty_bonus = 1174,   // [밥 주기]. 밥 비우기에 비운 대상이 없을 때 보여지는 "예) 매일 친구 한명 비우기" 간단 타이틀
        Title_food_friend_list = 1175,   // [밥].
        Btn_food_empty = 1176,           // [밥 비우기]
        Btn_food_remove = 1177,          // [밥 지우기]
        Btn_food_gamefeed = 1178,        // [밥 주기]
        Btn_write_reply = 1179,          // [답글 쓰기]
        Btn_toggle_sympathy = 1180,      // [눈에 보이는 탭 - 공갂]
        Btn_cancel_sympathy = 1181,      // [공감을 취소 했을 때]
        Btn_reply = 1182,                // [답글]
        Btn_sympathy = 1183,             // [공감]
        Btn_all_post = 1184,             // [눈에 보이는 탭 - 전체 글 보기]
        Btn_my_post = 1185,              // [눈에 보이는 탭 - 내 글 보기]
        Btn_more = 1186,                 // [더 보기]
        Btn_more_reply = 1187,           // [답급 더보기]
        Dsc_write_reply = 1188,          // [답글 입력 도움말]
        Btn_send = 1189,                 // [보내기]
        Btn_follower_only = 1190,        // [팔로워 공개]
        Dsc_post_search = 1191,          // [검색]
        Dsc_search_none = 1192,          // [검색결과 없음]
        Btn_post_share = 1193,           // [공유하기]
        Btn_report = 1194,               // [신고]
        Btn_hide = 1195,                 // [숨기기]
        Btn_delete = 1196,               // [삭제]
        Dsc_avatar_none = 1197,          // [이카 없음]
        Dsc_post_none = 1198,            // [방명록 없음]

        /// <summary>
        /// This group runs from 1199 to 1332 with no gaps.
        /// </summary>
        Btn_release = 1199,              // "해제" 버튼
        Title_PushAlarm = 1200,          // "Push 신청"
        Title_PushAlarm_Night = 1201,    // "야간 수신 거부"
        Title_achievement_title = 1202,  // "업적 수행 알림"
        Title_User_UID = 1203,           // "사용자 UID" 설정
        Title_Version_Current = 1204,    // "버전 정보"
        Title_Version_Latest = 1205,     // "최신 버전"
        Btn_BlockList_manage = 1206,     // "차단 관리" 버튼
        Btn_notice = 1207,               // "공지사항" 버튼
        Btn_coupon = 1208,               // "쿠폰" 버튼
        Btn_CallCenter = 1209,           // "고객센터" 버튼
        Btn_logout = 1210,               // "로그아웃" 버튼
        Btn_Account_Revoke = 1211,       // "계정 탈퇴" 버튼
        Dsc_BlockList_Empty = 1212,      // "차단 관리" 목록이 비었을 때
        Title_Achievement_Progress = 1213,// "업적 수행" 탭
        Title_Achievement_Complete = 1214,// "업적 달성" 탭
        Dsc_Achievement_CompEmpty = 1215,// "달성한 업적이 없어요." 라는 텍스트
        Btn_Item_unuse = 1216,           // "처음으로" 버튼
        Title_Achievement_Obtain = 1217, // "New Achievement" 라는 타이틀
        Title_Achievement_Success = 1218,// "업적 완료" 라는 타이틀
        Title_Activity = 1219,           // "어떤 짓을 했는가" 라는 타이틀.
        Dsc_ActivityList_none = 1220,    // "활동내역 없음" 이라는 텍스트.
        Dsc_Guestbook_none = 1221,       // "방명록 없음" 이라는 텍스트.
        Btn_Secret_select = 1222,        // "비밀이에요" 라는 닉네임 선택 버튼.
        Btn_Notice_select = 1223,        // "QR코드 참조" 라는 닉네임 선택 버튼.
        Btn_Random_Select = 1224,        // "랜덤" 라는 닉네임 선택 버튼.
        Btn_Next = 1225,                 // "다음" 이라는 버튼.
        Btn_Prev = 1226,                 // "이전" 이라는 버튼.
        Btn_ChrCreate_Confirm = 1227,    // "이렇게 결정했어" 버튼.
        Dsc_Select_apearance = 1228,     // "겉모습을 골라주세요" 설명.
        Dsc_Select_StarTree = 1229,      // "스타트 나무를 골라주세요" 설명.
        Dsc_Input_MyName = 1230,         // "내 이름 말이냐?" 이카 설명.
        Dsc_ChrName_Rule = 1231,         // "이름 사용 규칙" 설명.
        Title_Item_Shortcut = 1232,      // [아이템 바로가기] 타이틀
        Btn_Shortcut_toInven = 1233,     // [가방으로] 버튼
        Btn_Shortcut_Farm = 1234,        // [넓은 밭으로] 버튼
        Btn_Shortcut_Craft = 1235,       // [작업대로] 버튼
        Btn_Shortcut_Shop = 1236,        // [상점으로] 버튼
        Btn_Shortcut_ShopNPC = 1237,     // [가렌의 상점으로] 버튼
        Btn_Shortcut_Market = 1238,      // [시장에서 판매등록] 버튼
        Btn_Shortcut_Request = 1239,     // [부탁 게시판으로] 버튼
        Btn_Shortcut_Friends = 1240,     // [친구 확장으로] 버튼
        Dsc_Congrat_Levelup = 1241,      // [축하합니다 레벨이 Up] 타이틀
        Dsc_Available_use = 1242,        // [이용 가능한 대상 없음] 설명
        Title_Levelup_Reward = 1243,     // [레벨업 보상] 타이틀
        Title_Achievement_Hidden = 1244, // [히든 업적] 타이틀
        Btn_Info = 1245,                 // [보유 정보] 버튼
        Btn_Screenshot = 1246,           // [스크린샷] 버튼
        Btn_Screenshot_Panorama = 1247,  // [파노라마] 버튼
        Btn_Screenshot_UI_Off = 1248,    // [숨기기] 버튼
        Btn_Screenshot_UI_ON = 1249,     // [나타내기] 버튼
        Btn_Timeline_Share = 1250,       // [사진 공유] 버튼
        Title_Price_SELL_Total = 1251,   // [전체가격-판매가]
        Btn_Register_cancel = 1252,      // [판매등록 취소]
        Dsc_Market_cancel_cost = 1253,   // [취소수수료]
        Btn_Dressroom_Share = 1254,      // [타임라인에 자랑하기] 버튼
        Btn_Shortcut_toField = 1255,     // [메인 화면으로] 버튼
        Btn_Shortcut_toDressroom = 1256, // [드레스룸으로] 버튼
        Title_my_friend = 1257,          // [나의 친구] 타이틀
        Title_Event = 1258,              // [이벤트] 타이틀
        Dsc_LoginBonus_Postbox = 1259,   // [출석체크 선물은 우편함에서 확인해 주세요]
        Title_Invite_Event = 1260,       // [친구 초대 이벤트]
        Title_HeadCount_Unit = 1261,     // [마리]
        Btn_Close = 1262,                // [닫기]
        Dsc_Inven_Empty = 1263,          // [보유한 물품이 없습니다]
        Dsc_Market_Notice = 1264,        // 나의 물건을 온라인 상점에서 판매할 수 있습니다. 온라인 상점에 판매하려면 먼저 보유 탭에 옮겨 주세요.
        Btn_Market_AddItem = 1265,       // 판매 제기 버튼
        Btn_Market_Tab_Buy = 1266,       // [판매중]
        Btn_Market_Tab_Sell = 1267,      // [보유]
        Dsc_Market_AddItem = 1268,       // [온라인 상점에 판매할 물건 선택]
        Dsc_Market_AddItem_Notice = 1269,// [온라인 상점에 판매를 하려면 보유탭에 물건을 옮겨 주세요.]
        Btn_Market_AddItem_Confirm = 1270,// 온라인 상점에 판매를 등록하는 버튼
        /// <summary>
        /// The tutorial texts from 1271 to 1315 are consecutive. Tutorial_Shop_NPC_01 (1287) and
        /// Tutorial_Shop_NPC (1332) are different IDs despite their similar names.
        /// </summary>
        Tutorial_Request_Main_01 = 1271, // 부탁 게시판 메인 화면에 대한 설명.
        Tutorial_Request_Main_02 = 1272, // 친구들의 부탁에 대한 설명. (자신의 부트값 제한에 대한 팁.)
        Tutorial_Request_Ready_01 = 1273,// 부탁 등록에 대한 설명.
        Tutorial_Request_Ready_02 = 1274,// 부탁 등록에 대한 주의 사항.
        Tutorial_Market_Sell_01 = 1275,  // 온라인 상점 판매 설명.
        Tutorial_Market_Sell_02 = 1276,  // 온라인 상점 판매 탭에서 아이템 관리(아이템을 클릭하면 상세 정보가 있다는 설명), 설정(아이템은 가방에서 장비 탭으로 옮기기 전까지는 판매 등록 버튼이 비활성화 되어있다는 설명)
        Tutorial_Market_Buy_01 = 1277,   // 온라인 상점 구매 설명.
        Tutorial_Market_Buy_02 = 1278,   // 온라인 상점 구매 탭에서 구매 가능한 아이템과 내 아이템 판매 상태(무게 단위 설명, 내 아이템이라는 설명) 설명.
        Tutorial_Market_Ready_01 = 1279, // 온라인 상점 판매 등록 탭 설명.
        Tutorial_Market_Ready_02 = 1280, // 온라인 상점 판매 등록 하는 방법에 대한 설명.
        Tutorial_Market_Info_01 = 1281,  // 온라인 상점 필요한 재료 및 판매가 부분 설명.(사는 사람은 제작 재료를 수급해야 함, 재화 단위는 별)
        Tutorial_Market_Info_02 = 1282,  // 판매자 전용 관리 버튼에 대한 설명.
        Tutorial_Achievement_01 = 1283,  // 업적 메인에 대한 설명.
        Tutorial_Achievement_02 = 1284,  // 업적 달성 버튼에 대한 설명.
        Tutorial_Title_01 = 1285,        // 칭호 변경에 대한 설명.
        Tutorial_Title_02 = 1286,        // 칭호 변경 현재 버전은 불가능하다는 설명.
        Tutorial_Shop_NPC_01 = 1287,     // NPC 상점.
        Tutorial_Timeline_main_01 = 1288,// 타임라인 메인에 대한 설명.
        Tutorial_Timeline_main_02 = 1289,// 전체 공개 영역에 대한 설명.
        Tutorial_Timeline_main_03 = 1290,// 비공개 영역에 대한 설명.
        Tutorial_Timeline_write_01 = 1291,// 글 올리기에 대한 설명.
        Tutorial_Timeline_write_02 = 1292,// 스크린샷에 대한 설명.
        Tutorial_Guestbook_main_01 = 1293,// 방명록 메인에 대한 설명.
        Tutorial_Guestbook_main_02 = 1294,// 내 방명록 메인에 대한 설명.
        Tutorial_Guestbook_write_01 = 1295,// 방명록 글 올리기에 대한 설명.
        Tutorial_Guestbook_write_02 = 1296,// 답글에 대한 설명.
        Tutorial_Guestbook_write_03 = 1297,// 작성 시 닉네임에 대한 설명.
        Tutorial_Friend_main_01 = 1298,  // 친구 리스트 메인 페이지.
        Tutorial_Friend_main_02 = 1299,  // 친구 리스트 메인 페이지 필터 기능 버튼.
        Tutorial_Friend_main_03 = 1300,  // 친구 리스트 메인 페이지 검색 버튼.
        Tutorial_Friend_add_01 = 1301,   // 친구 찾기.
        Tutorial_Friend_add_02 = 1302,   // 팔로우 버튼.
        Tutorial_Friend_add_03 = 1303,   // 상대방 팔로우 수.
        Tutorial_Friend_add_04 = 1304,   // 상대방 팔로잉 수.
        Tutorial_Profile_main_01 = 1305, // 프로필 메인(팔로워, 팔로잉 수).
        Tutorial_Profile_main_02 = 1306, // 프로필 메인(유저 포인트).
        Tutorial_Profile_main_03 = 1307, // 프로필 메인(유저 코인).
        Tutorial_Profile_main_04 = 1308, // 연령 표시.
        Tutorial_Profile_Friend_01 = 1309,// 친구의 프로필.
        Tutorial_Profile_Friend_02 = 1310,// 친구의 프로필 영역.
        Tutorial_Profile_Friend_03 = 1311,// 화면 메세지에 대한 설명.
        /// <summary>
        /// Tutorial_Friend_hud_01 to _04 are 1312 to 1315. Adding 4 to _01 gives 1316, which is
        /// Title_Tutorial_Complete, not _05.
        /// </summary>
        Tutorial_Friend_hud_01 = 1312,   // 친구 아바타에 마우스(터치)를 올려 놓게 되면 상태 명령이 표시된다. 현재 방문 중이면 집 나가기, 방문 중이 아니면 방문하기가 보인다. 또한 다른 유저가 방문한 친구아바타에는 자신이카가 있으면 보일 수 있는 기능.
        Tutorial_Friend_hud_02 = 1313,   // 화분에 마우스(터치)를 올려 놓게 되면 밥주기 명령이 표시된다.아이템이 있을 때만 명령이 보이는 기능.
        Tutorial_Friend_hud_03 = 1314,   // 빈화분에 마우스(터치)를 올리면 얻을 수 있는 아이템이 표시 된다.아이템을 가지고 있을 때만 보이는 기능.
        Tutorial_Friend_hud_04 = 1315,   // 그 외 명령이 없을 때 객체에 마우스(터치)를 올려 놓게 되면 현재 상태가 표시된다. (보유아이템)
        Title_Tutorial_Complete = 1316,  // [튜토리얼 완료]
        Dsc_InviteFriendReward_Postbox = 1317,// [친구 초대 보상은 우편함에서 확인해 주세요]
        Dsc_friend_empty = 1318,         // [친구를 찾고 있어요]
        Dsc_friend_sns_empty = 1319,     // [현재 즐겁게 플레이 중인 친구에게 추천해 보세요!]
        Title_Deco_Tooltip = 1320,       // [컨디션 표시 설명. 타이틀]
        Dsc_Deco_Tooltip_01 = 1321,      // [컨디션 표시 설명. 몇 ~ ~ 상태 인지 표시 설명.]
        Dsc_Deco_Tooltip_02 = 1322,      // [컨디션 표시 설명. 행운 설명.]
        Title_UserName_Show = 1323,      // [유저 닉네임]
        Btn_Delivery = 1324,             // [배송 규칙]
        Btn_Prepare = 1325,              // [준비 중입니다] 버튼.
        Title_LoginBonus_reward = 1326,  // [출석 체크 보상]
        Dsc_Select_Craft = 1327,         // [제작할 제품을 선택해 주세요] 도움말 문장.
        Deco_Tooltip_Lucky = 1328,       // [운에 따라 평소보다 농사 실적과 획득 아이템이 늘어납니다]
        Deco_Tooltip_Bonus = 1329,       // [컨디션 내부 문구. 각각 상태에 따른 버프 효과 설명.]
        Dsc_Deco_Tooltip_03 = 1330,      // [컨디션 표시 설명. 몇 ~ ~ 상태 인지 표시 설명.]
        Btn_Creators = 1331,             // [크레딧] 버튼
        Tutorial_Shop_NPC = 1332,        // [NPC 상점 아이템 설명과 재ical 설명]

        /// <summary>
        /// 1333 and 1334 are skipped before this entry.
        /// </summary>
        Title_Guestbook_Reply = 1335,    // [답글 달기 타이틀.]
        Btn_Rquest_Cancel = 1336,        // [부탁 취소 버튼]
        Title_Tutorial_Inventory = 1337, // [인벤토리 튜토리얼 : 타이틀]
        Title_Tutorial_Dressroom_01 = 1338,  // [드레스룸 튜토리얼 : 장비 타이틀]
        Title_Tutorial_Dressroom_02 = 1339,  // [드레스룸 튜토리얼 : 캐릭터 타이틀]
        Btn_Survey = 1340,                // "설문조사" 버튼
        Title_Today = 1341,               // "오늘"
        Dsc_Timeline_share_title = 1342,  // "공유해 보세요"
        Dsc_Timeline_share_none = 1343,   // "공유하신 게시물이 없어요"
        Btn_Rotation = 1344,              // "촬영 각도 돌리기" 버튼
        Dsc_Account_ChrCustom = 1345,     // "당신이카가 바뀌었습니다"
        Dsc_Account_TreeSelect = 1346,    // "선택하지 않은 스타트 나무입니다"
        Tutorial_Dye_01 = 1347,           // "염색 장비 효과에 대한 설명"
        Tutorial_Dye_02 = 1348,           // "염색 시 랜덤에 대한 설명"
        Tutorial_Dye_03 = 1349,           // "염색 대상 별 대표 색에 대한 설명"
        Tutorial_Dye_04 = 1350,           // "염색 테스트 패널에 대한 설명"
        Tutorial_Dye_05 = 1351,           // "염색 색상 리스트에 대한 설명"
        Tutorial_Dye_06 = 1352,           // "컬러풀 템플릿에 대한 설명"
        Tutorial_Dye_07 = 1353,           // "염색 도움말"
        /// <summary>
        /// Tutorial_Friend_hud_05 and _06 (1354, 1355) are not adjacent to _01 to _04, so they must
        /// be named directly.
        /// </summary>
        Tutorial_Friend_hud_05 = 1354,    // "친구아바타 상호작용1 - 노랑부표" 
        Tutorial_Friend_hud_06 = 1355,    // "친구아바타 상호작용2 - 빨강부표"
        Timeline_capture_none = 1356,     // "스크린샷을 첨부하지 않았어요 스크린샷을 첨부하지 않았어요"
        Dsc_Inven_Tooltip = 1357,         // [인벤토리 관련 툴팁 텍스트.]
        Dsc_Shortage_01 = 1358,           // [재료 부족 텍스트.]
        Title_viewmode_alarm = 1359,      // [시점 알림 타이틀]
        Dsc_normal_view = 1360,           // [보통 시점 알림 내용]
        Dsc_carpet_view = 1361,           // [바닥시점 알림 내용]
        Dsc_flat_view = 1362,             // [비스듬한 시점 알림 내용]
        /// <summary>
        /// The first block ends here at 1363. Btn_Inven_Expand (1003) is a separate ID. Nothing
        /// uses 1364 to 1999.
        /// </summary>
        Btn_Inven_Expand_Short = 1363,    // [인벤토리 확장] 짧게.

        // -------------------------------------- UIString End --------------------------------------
        Title_Craft = 2000,              // [제작] 타이틀
        /// <summary>
        /// Title_Craft, just above, opens the 2000 block. From there to Title_Social at 2042 there
        /// are no gaps.
        /// </summary>
        Title_Inventory = 2001,          // [가방]
        Title_Pause = 2002,              // [일시 정지] 타이틀
        Title_Game_Result = 2003,        // [미니게임 결과] 타이틀
        Title_Room_Edit = 2004,          // 방 편집 타이틀
        Title_Worldmap = 2005,           // [월드맵]
        Title_Room_trans = 2006,         // 방 이동 타이틀
        Title_User_Profile = 2007,       // 유저 프로필 타이틀
        Title_Quest = 2008,              // [부탁 게시판] 타이틀(월드맵_카네모 마을)
        Title_Chat = 2009,               // 채팅 타이틀
        Title_Friends_list = 2010,       // 친구 목록 타이틀
        Title_Dressroom = 2011,          // 드레스룸 타이틀
        Title_Setting = 2012,            // 설정 타이틀
        Title_Menu = 2013,               // 메뉴 타이틀
        Title_Guestbook_Other = 2014,    // [방명록] 타이틀
        Title_Guestbook_Me = 2015,       // [내 방명록] 타이틀
        Title_Timeline = 2016,           // [타임라인] 타이틀
        Title_Timeline_Search = 2017,    // [타임라인 검색] 타이틀
        Title_Shop_main = 2018,          // [악세서리 상점] 타이틀
        Title_Shop_npc = 2019,           // [도구 상점] 타이틀
        Title_Shop_cash = 2020,          // [캐시 상점] 타이틀
        Title_Achievement = 2021,        // [업적] 타이틀
        Title_Postbox = 2022,            // [우편함] 타이틀
        Title_Request_board = 2023,      // [부탁 게시판] 타이틀
        /// <summary>
        /// This Btn_ entry sits in the 2000 block, so a name prefix does not show which block an ID
        /// belongs to.
        /// </summary>
        Btn_Request_add =2024,          // [부탁 등록 버튼]
        Title_Dye = 2025,                // [염색 타이틀]
        Title_Dressroom_Expand = 2026,  // [장비 보관소 확장 타이틀]
        Title_Inventory_Expand = 2027,   // [인벤토리 확장 타이틀]
        Title_Zone_Open = 2028,        // [영역 확장 타이틀]
        Title_Timeline_Write = 2029,     // [타임라인 글쓰기 타이틀]
        Title_Friends_add = 2030,        // [친구 추가 타이틀]
        Title_Market_Expand = 2031,      // [시장 확장 타이틀]
        Title_Guestbook = 2032,          // [방명록 쓰기 타이틀]
        Title_Profile_Edit = 2033,       // [프로필 편집]
        Title_Today_Message = 2034,      // [오늘의 한마디]
        Title_Search = 2035,             // [검색]
        Title_Block_list = 2036,         // [차단목록]
        Dsc_Timeline_Gamefeed_Avartar = 2037,// [타임라인에 공유하기 도움말. "현재 당신이카이구나. 친구의 타임라인에 공유한다구." ]
        Dsc_Timeline_Gamefeed_Capture = 2038,// [타임라인에 추천하기 도움말. "어쩌구 저쩌구"]
        Title_LoginBonus = 2039,         // [출석 체크 타이틀]
        Title_Market = 2040,             // [온라인 상점 타이틀]
        Title_Market_AddItem = 2041,     // [상점에 판매 등록 타이틀]
        Title_Social = 2042,             // [SNS 함께하기 타이틀]

        /// <summary>
        /// Max is 2043, one past Title_Social. It is neither a member count nor a string ID. A loop
        /// from 0 to Max passes many more unnamed values than named ones.
        /// </summary>
        Max
    }
}
