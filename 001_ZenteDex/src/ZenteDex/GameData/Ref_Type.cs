using UnityEngine;

namespace ZenteDex.GameData
{
    // 클라이언트 내부 코드
    public enum Type_MakeType
    {
        /// <summary>
        /// Starts at 1, so 0 names no make type. Max is 9, one past GATHERING.
        /// </summary>
        CROP = 1,                           // 작물.
        TREE = 2,                           // 나무.
        TIMBER = 3,                         // 목재.
        LIVESTOCK = 4,                      // 가축.
        INSECT = 5,                         // 곤충.
        FISHING = 6,                        // 어류.
        MINING = 7,                         // 광석.
        GATHERING = 8,                      // 채집, 야생 나무.
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_BuffType
    {
        /// <summary>
        /// Starts at 1, and Max is 11. FARMTIME (5) and FARMTIME_PERCENTAGE (10) are separate
        /// members, not one value.
        /// </summary>
        FARMEXP = 1,                        // "농사 경험치"
        CRAFTEXP = 2,                       // "제작 경험치"
        FARMOUTPUT = 3,                     // "농사 실적 증가"
        CRAFTOUTPUT = 4,                    // "제작 실적 증가"
        FARMTIME = 5,                       // "농사 시간 단축"
        CRAFTTIME = 6,                      // "제작 시간 단축"
        RARERATE = 7,                       // "희귀 확률 증가"
        RAREOUTPUT = 8,                     // "희귀 실적 증가"
        DECOPENALTY = 9,                    // "컨디션 페널티 감소"
        FARMTIME_PERCENTAGE = 10,           // "농사 시간(%) 단축"        
        Max
    }
    
    // 클라이언트 내부 코드
    public enum Type_DayType
    {
        /// <summary>
        /// SUN = 0 through SAT = 6 follows the same order and values as System.DayOfWeek, so an int
        /// cast maps each day to the same day. Max, at 7, is the number of days.
        /// </summary>
        SUN,
        MON,
        TUE,
        WED,
        THU,
        FRI,
        SAT,
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_RegularType
    {
        WEEKLYMONEY,                        // 주간 머니 온라인 상점 최대 등록 수.
        MONTHLYMONEY,                       // 월간 머니 온라인 상점 최대 등록 수.
        SEASONMONEY,                        // 계절별 머니 온라인 상점 최대 등록 수.
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_WorldType
    {
        /// <summary>
        /// AVATAR is 0, the default for an unset field. COMINGSOON jumps to 100, so Max is 101 and
        /// is not a count.
        /// </summary>
        AVATAR,
        HOME,
        SHOP,
        FISHING,
        MINING,
        LOGGING,
        FARMING,
        COMINGSOON = 100,                   // "다른 지역 준비 중" 이라는 팝업에 표시되는 텍스트용 번호
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_TapType                // 데이터 형태 종류. (tb_Table_Map 의 Action_Num 참조.)
    {
        SHOPGOODSDATA,                      // 상점 구입 아이템 리스트
        ADMINTOOLDATA,                      // 관리자 지급 툴
        APPMARKETDATA,                      // 앱 마켓의 아이템 리스트
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_NgWordType             // 금지 닉네임 타입 종류 ( -> tb_Table_Ngword.Type )
    {
        CORRESPOND,                         // 일치 - 문자와 일치할 때 필터링. "부분일치"
        INCLUDE,                            // 포함 - 문자가 포함되어 있을 때 필터링. "이면포함 처리"
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_MessageBoxKind
    {
        /// <summary>
        /// None is 0, the default. Max is 6 and counts None as well.
        /// </summary>
        None,
        Ok,
        Cancel,
        OkCancel,
        YesNoCancel,
        InputOkCancel,
        Max
    }

    /// <summary>
    /// Ok and Yes share one member, so a result alone does not show which of the two labels was on
    /// the button.
    /// </summary>
    public enum Type_MessageBoxResult
    {
        /// <summary>
        /// OkYes is 0, so an unassigned result reads as Ok/Yes, not as Cancel.
        /// </summary>
        OkYes = 0,
        Cancel,
        No,
        Max,
        OK = OkYes, Ok = OkYes, Yes = OkYes, YES = OkYes, PositiveYes = OkYes, Confirm_Or_Yes = OkYes, ZenteDexButtonOk = OkYes, BTN1 = OkYes, BUTTON1 = OkYes, Result_OK = OkYes, CANCEL = Cancel,  // other names the callers use
    }

    // 클라이언트 내부 코드
    public enum Type_FriendScriptType       // 부정 간섭 메시지 종류. ( -> tb_Table_FriendScript.No )
    {
        /// <summary>
        /// Starts at 1, so 0 names no script. Max is 4.
        /// </summary>
        FSGETHEART = 1,                     // 커리스탈 획득
        FSEATFOOD = 2,                      // 밥 비우기
        FSSITCHAIR = 3,                     // 의자에 배치 튜토리얼용 말풍선 메시지 처리
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_AchieveGrade
    {
        BRONZE,                             // 브론즈 획득
        SILVER,                             // 실버 획득
        GOLD,                               // 골드 획득
        Max
    }

    /// <summary>
    /// CREATECHAR is 0, so an unset value means initial creation.
    /// </summary>
    public enum Type_CharChangeSetType          // 캐릭터 초기 생성 / 변경 구분
    {
        CREATECHAR,                             // 초기
        CHANGECHAR,                             // 변경        
        Max
    }

    /// <summary>
    /// The values do not line up with Type_ColorKindType. For example, BODYCOLOR is 4 here while
    /// BODY is 2 there, so a cast between the two enums gives the wrong member.
    /// </summary>
    public enum Type_CharPartType               // 캐릭터 색상 Key - [수신값] Key 가 일치하는 Val 을 찾아 들어옴.
    {
        EYECOLOR,                               // 눈동자 색
        HAIRSKIN,                               // 머리 스타일
        HAIRCOLOR,                              // 머리 색
        CLOTHESSKIN,                            // 옷 종류
        BODYCOLOR,                              // 몸 색
        FACESKIN,                               // 머리 형태
        BODYTYPE,                               // 몸 형태
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_MinigameObjType            // 미니게임 객체 3D Type.
    {
        /// <summary>
        /// Starts at 1, so 0 is no object type. Max is 3.
        /// </summary>
        SINGLE = 1,                             // 단품 객체 ( 클릭해서 젭을 얻는다거나, 아이템을 줍는다거나. )
        GROUP = 2,                              // 그룹 객체 ( 그룹을 투사체흘 특정 포인트에 쏜다거나. )
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ItemUseType
    {
        ALONE = 0,                              // 단독 사용 아이템.
        ROOMVISITOR,                            // 방문자 대상 아이템.
        FRIEND,                                 // 친구 대상 아이템.   
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ShortcutType
    {
        /// <summary>
        /// NONE is 0, the default. Max is 8 and counts NONE as well.
        /// </summary>
        NONE = 0,
        ITEMSHORTCUT,                           // -[아이템]을 바로가기 하기.
        OPENUI,                                 // -[UI]를 바로가기 하기.
        UPGRADESHORTCUT,                        // -[개척 테이블]을 바로가기 하기.
		ZONEOPENUI,                             // -[영역개척 UI]를 바로가기 하기.
        EXTERNALLINK,                           // -[링크]를 바로가기 하기. ( 구글 스토어 )
        FARMINNSHORTCUT,                        // - [농가를 바로가기] 하기
        GAMEFEEDUI,                             // -캐릭터 공유하기 Gamefeed 타임라인에 대한 UI
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ShopType               
    {
        /// <summary>
        /// Starts at 1, so 0 names no shop.
        /// </summary>
        NORMALSHOP = 1,                         // 일반 상점. ( 텍스트는 골드. 가축, 나무, 가공기, 제작대 ) 아이템상점 - N
        MONEYSHOP = 2,                          // 유료 상점. ( 텍스트는 젬. ) ( 의류 ) 캐시상점 - C
        NPCSHOP = 3,                            // 이벤트 상점. ( 텍스트는 큐리스탈. 연장권, 컨디션 포션 등등. ) 이벤트상점 - NPC
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ShopTapType               
    {
        /// <summary>
        /// The values are grouped by hundreds: 101 to 104 and 201 to 203. Max is 204, one past
        /// CASH, so it is no count, and 105 to 200 have no name.
        /// </summary>
        TREE = 101,                             // 나무 탭.
        LIVESTOCK = 102,                        // 가축 탭.
        CRAFT = 103,                            // 작업대 탭.
        SET = 104,                              // 세트 도체 탭.
        GOLD = 201,                             // 골드 탭.
        HEART = 202,                            // 커리스탈 탭.
        CASH = 203,                             // 유료 탭.
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ColorKindType              // 캐릭터 색상 Key - [수신값] Key 가 일치하는 Val 을 찾아 들어옴.
    {
        EYE = 0,                                // 눈동자 색
        HAIR = 1,                               // 머리 색
        BODY = 2,                               // 몸 색
        CLOTH = 3,                              // 면 천
        LEATHER = 4,                            // 가죽
        SILK = 5,                               // 실크
        METAL = 6,                              // 금속
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ItemCharSkinType           // 캐릭터 아이템 구분
    {
        /// <summary>
        /// 2 is skipped between HAIR and CLOTHES, and ALL is 100, so Max is 101 and the values are
        /// not a dense range.
        /// </summary>
        EYE = 0,                                // Face
        HAIR = 1,                               // Hair
        CLOTHES = 3,                            // Costume
        ALL = 100,                              // ALL
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ItemPlaceLocateType        // 아이템 배치 타입
    {
        FLOORTYPE = 0,                          // 바닥에 설치하는 오브젝트.
        WALLTYPE = 1,                           // 벽에 설치하는 오브젝트.
        Max,
        GROUNDTYPE = FLOORTYPE,  // other name the callers use
    }

    // 클라이언트 내부 코드
    public enum Type_ItemWallType               // 소스 키값
    {
        WALLSKIN = 0,
        WALLITEM = 1,
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ItemFloorType              // 바닥에 배치되는 Floor Type.
    {
        CARPET = 0,         		            // 카펫
        FUNITURE = 1,       		            // 가구
        PROPS = 2,          		            // 소도구
        PARTITION = 3,      		            // 칸막이
        Max,
        NORMALTYPE = FUNITURE, None = Max,  // other names the callers use; None: no floor type
    }

    // 클라이언트 내부 코드
    public enum Type_ItemGradeType              // 아이템 등급 Type.
    {
        /// <summary>
        /// NONE is 0. E to SS rise from 1 to 7, so comparing the numbers orders the grades E below
        /// D up to SS. Max is 8.
        /// </summary>
        NONE = 0,         		                // 없음
        E = 1,
        D = 2,
        C = 3,
        B = 4,
        A = 5,
        S = 6,
        SS = 7,
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ItemUseAloneType          // 단독으로 사용하는 키 값.
    {
        EAT = 0,         		                // 호감도 상승
        COLORPOTION = 1,                        // 컨디션 상승
        AMPLEPOTION = 2,                        // 기력 상승
        Max,
        None = Max,  // not a use-alone item
    }

    // 클라이언트 내부 코드
    public enum Type_ItemPlaceType              // 배치용 주요 구분
    {
        FUNITURETYPE = 0,                       // 객체 배치
        SKINTYPE = 1,                           // 스킨 변경
        PRODUCETYPE = 2,                        // 가공기, 작업대
        Max,
        FURNITURETYPE = FUNITURETYPE, FURNITURE = FUNITURETYPE, FORNITURE = FUNITURETYPE, NORMALTYPE = FUNITURETYPE, GENERALTYPE = FUNITURETYPE, BASICTYPE = FUNITURETYPE, NONE = FUNITURETYPE, NONETYPE = FUNITURETYPE, WALLTILETYPE = FUNITURETYPE, FIELD = FUNITURETYPE, FIELDOBJECT = FUNITURETYPE, FARM = FUNITURETYPE, EVENTITEM = FUNITURETYPE, BUILDINGTYPE = FUNITURETYPE, ITEMTYPE = FUNITURETYPE, NPC_FIELDCAPTURE = FUNITURETYPE,  // other names the callers use for placed objects
    }

    // 클라이언트 내부 코드
    public enum Type_ItemPlaceSkinType          // 배치용 스킨 구분
    {
        BACKGROUNDSKIN = 0,                     // 벽 객체
        FLOORSKIN = 1,                          // 바닥 스킨
        CEILINGSKIN = 2,                        // 천장 스킨
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ItemGetType                // 아이템 획득 구분.
    {
        /// <summary>
        /// FARMING is 0, so an unset value reads as FARMING, not as NONE, which is 99. Max is 100.
        /// </summary>
        FARMING = 0,                            // 기본획득,
        CRAFTING,
        FARMINGRARE,
        CRAFTINGRARE,
        SHOP,                                   // 상점 구매를 통한 획득
        UNIQUE,                                 // 고유 보상품 획득
        UPGRADE,                                // 업그레이드 보상 획득.
        NONE = 99,                              // 없음
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_AtlasType                  // Atlas 데이터 종류.
    {
        UIATLAS,
        ICONATLAS,
        INGAMEATLAS,
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_FlatColorType              // FlatColor System 영역
    {
        /// <summary>
        /// FCSYSTEM (0) and FCOBJECT (1) have the same values as CANPUT and CANNOTPUT in
        /// Type_FlatColorSystemType. The default variants start at 100, so Max is 103.
        /// </summary>
        FCSYSTEM,                               // 설치 가능 영역 Ex) 9
        FCOBJECT,                               // 설치 불가능 영역 Ex) 14
        FCSYSTEMDEFAULT = 100,                  // 설치 가능 영역 - [기본]
        FCOBJECTDEFAULT,                        // 설치 불가능 영역 - [기본]
        FCFIELDTILE,                            // 타일 칠하기 영역
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_FlatColorSystemType         // FlatColor System 영역
    {
        CANPUT,                                 // 설치 가능 영역 Ex) 9
        CANNOTPUT,                              // 설치 불가능 영역 Ex) 14
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_NpcScriptType
    {
        HELLO,                               // 인사 대사 텍스트 처리
        TALK,                                // 일반 대사 텍스트 처리
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_LoadingType
    {
        STARTAPP,                               // 앱 기동 시 로딩
        VISITFILED,                             // 타인의 농장 방문
        OPENING1,                               // OPENING #1
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_MarketType
    {
        APPLE ,                                 // 애플 앱마켓 reward_market
        GOOGLEPLAY,                             // 구글 플레이스토어 reward_market_G
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_NpcActionType              // tb_Table_Action_Map.No
    {
        IN,                                     // 들어온 객체
        TALK,                                   // 말 거는 객체
        OUT,                                    // 나간 객체
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_QuestType                  // tb_Table_Action_Map.Item_Code
                                                // 부탁 게시판 Type
    {
        MAINQUEST,                              // 메인 보드
        SUBQUEST,                               // 서브 보드
        EVENTQUEST,                             // 이벤트 보드
        DAILYQUEST,                             // DailyQuest 보드
        WEEKLYQUEST,                            // WeeklyQuest 보드
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_IngamePromoType
    {
        dDay,
        daily,
        inviteFriend,
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_cashPromotionType
    {
         /// <summary>
         /// Starts at 1, so 0 names no promotion. Max is 4.
         /// </summary>
         DISCOUNT = 1,                       // 할인  텍스트용 번호
         FIRSTBUY,                           // 최초 구매   텍스트용 번호
         REGULAR,                            // 정기      텍스트용 번호
         Max
    }

    // 클라이언트 내부 코드
    public enum Type_FarmType
    {
        /// <summary>
        /// NOFARMTYPE is 0, so an unset value means no farm type.
        /// </summary>
        NOFARMTYPE,                         // 없음.
        ONETOONETYPE,                       // 일대일.
        ONETOMULTITYPE,                     // 일대다.
        CONSUMETYPE,                        // 소모형.
        COLLECTTYPE,                        // 수거형.
        Max,
        NONE = NOFARMTYPE, NOT_FARM = NOFARMTYPE,  // other names the callers use
    }

    // 클라이언트 내부 코드
    public enum Type_GatherFarmType
    {
        /// <summary>
        /// Starts at 1, so 0 names no gather type. Max is 3.
        /// </summary>
        BEACHCOLLECT = 1,                   // 해변 수거
        FORESTCOLLECT = 2,                  // 숲 수거
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_ZinnylinkType
    {
        /// <summary>
        /// IAP is 0, so an unset value reads as IAP.
        /// </summary>
        IAP,                                // IAP 페이지 오픈 / valrinorLink 값 0
        SHOPOPEN,                           // 상점 오픈 / valrinorLink 값 : Table_Action_Shop.Num
        CASHSHOPOPEN,                             // 유료 상점 오픈 / valrinorLink 값 : Table_Action_Shop.Num
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_AITargetType
    {
        /// <summary>
        /// Starts at 1, so 0 names no AI target. Max is 4.
        /// </summary>
        NPCQUEST = 1,                       // NPC 부탁
        NPCVISIT = 2,                       // NPC 방문
        FRIENDGUESTBOOK = 3,                // 친구 방명록
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_BuyMethodType
    {
        BUYEDITMODE,                        // 편집모드 구매
        BUYINVENADD,                        // 인벤토리에 추가 구매
        BUYUSERADD,                         // 유저에게 추가 구매
        BUYIAP,                             // 인앱 결제 구매
        Max,
        NORMAL = BUYEDITMODE, BUYFIELDADD = BUYEDITMODE, BUYSHOP = BUYEDITMODE, MAX = Max,  // other names the callers use
        PAY_POINT_SATISFY_CONDITION = Max + 1,  // buyable only within the deco point range
    }

    // 클라이언트 내부 코드
    public enum Type_InvenTapType
    {
        /// <summary>
        /// NONE is 0, so an unset value means no tab.
        /// </summary>
        NONE,                               // 없음
        PRUDUCETAP,                         // 생산품 탭
        PLACETAP,                           // 배치 탭
        MATERIALTAP,                        // 재료 탭
        USETAP,                             // 소비 탭
        Max
    }

    // 클라이언트 내부 코드
    public enum Type_NPCAIType
    {
        /// <summary>
        /// None is 0, so an unset value means no AI behaviour.
        /// </summary>
        None,
        MoveToPoints,                       // 지점 이동
        MoveToTarget,                       // 대상 이동
        Talking,                            // 대화
        Max
    }
}
