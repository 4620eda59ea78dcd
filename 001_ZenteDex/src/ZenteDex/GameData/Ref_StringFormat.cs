using UnityEngine;

namespace ZenteDex.GameData
{
    // 클라이언트 내부 코드
    public enum Ref_StringFormat
    {
        /// <summary>
        /// Starts at 1000, the same range Ref_UIString uses, so a bare int does not show which enum
        /// it came from. Later members count up by one, to _EAYO = 1009.
        /// </summary>
        _UR = 1000,                         // 밑줄
        _EG,                                // 줄바꿈
        _PM,                                // +, -
        _PMP,                               // +, -, %
        _ICDC,                              // 아이템 카운트, 배분, 도움말
        _ICDCP,                             // 아이템 카운트, 배분, 도움말, 퍼센트
        _NICK,                              // 애칭 처리 < 처리중 >
        _UN,                                // 언더라인
        _URR,
        _EAYO,                              // "에서요"
        Max
    }

    // 클라이언트 내부 코드
    public enum Ref_UiLinkType
    {
        /// <summary>
        /// NONE is 0, which is also the value of an unset field. Max is 15, and that count includes
        /// NONE.
        /// </summary>
        NONE,                               // 연결 없음.
        MAILBOX,                            // 우편함.
        REQUESTBOARD,                       // 부탁 게시판.
        WARDROBE,                           // 드레스룸.
        MARKET,                             // 시장.
        NPCSHOP,                            // NPC 상점.
        INVENTORY,                          // 인벤토리.
        FRIEND,                             // 친구.
        PROFILE,                            // 프로필.
        TIMELINE,                           // 타임라인.
        ROOMEDIT,                           // 방 편집.
        ZONEOPEN,                           // 영역 오픈.
        SCREENSHOT,                         // 스크린샷.
        CASHSHOP,                           // 캐릭터, 장신구 상점 (현금상점)
        SHOP,                               // 나무, 가축, 가구, 직조기 상점.
        Max
    }

    // 클라이언트 내부 코드
    public enum Ref_ValueFormatType
    {
        NONE,                               // 없음. 기본 타입
        TIME,                               // 시간.
        PERCENT,                            // 퍼센트(%).
        COUNT,                              // 개수(개).
        Max
    }

    // 클라이언트 내부 코드
    public enum Ref_UserGender
    {
        /// <summary>
        /// Starts at 1, so default(Ref_UserGender), which is 0, matches none of these names. NONE
        /// is the explicit 3.
        /// </summary>
        FEMALE = 1,                         // 여. 캐릭터 성별.
        MALE = 2,                           // 남. 캐릭터 성별.
        NONE = 3,                           // 없음. 캐릭터 성별.
        Max
    }

    // 클라이언트 내부 코드
    public enum Ref_UserEmotion
    {
        HAPPY = 1,                          // 기쁨.
        ANGRY = 2,                          // 분노.
        SAD = 3,                            // 슬픔.
        SHY = 4,                            // 부끄러움.
        SHOCK = 5,                          // 놀람.
        THINK = 6,                          // 사랑에 빠짐.
        HI = 7,                             // 인사.
        EXCITING = 8,                       // 신남.
        /// <summary>
        /// NOTHING jumps to 100, so Max is 101. Max is therefore not a count, and 9 to 99 have no
        /// name.
        /// </summary>
        NOTHING = 100,                      // 없음.
        Max
    }
}
