using System;
using ZenteDex.Network;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

public static class RsNetConstants
{
    public const float PI = 3.1415927f;
    public const float ClientPacketWatingTime = 10.0f;             // 유니티에서 패킷전송 기다리는 최대 시간 : 단위:초
    public const int ACTIONPOINT_RECHARGE_MAX_COUNT = 5;            // 행동력 충전 최대 가능 회수
    /// <summary>
    /// At 900 seconds per charge, filling all 5 charges takes 4500 seconds, or 75 minutes.
    /// </summary>
    public const int ACTIONPOINT_RECHARGE_SECONDS = 900;            // 행동력 충전 가능 시간 ( 15분 )

    //------------------------------------------------------------
    // 요청 메시지
    public const string REQUEST_ACCEPT_RESULT_ANIMNAME = "happy01"; // 아이템 전달시 이미지(기존에는 happy03)

    /// <summary>
    /// These use the bracketed [RRGGBBAA] form, while the shop colours use the #RRGGBBAA form. The
    /// two forms are not interchangeable.
    /// </summary>
    public const string REQUEST_ITEMCOUNT_COLOR_ENOUGH = "[6c9231FF]";         // 요청 UI에 아이템 갯수별로 색상 변경-요청에 필요한 아이템수량 보유 개수보다 적을때
    public const string REQUEST_ITEMCOUNT_COLOR_NOT_ENOUGH_CURRENT = "[d46a64FF]"; // 요청 UI에 아이템 갯수별로 색상 변경-요청에 필요한 아이템 수량이 표시될때
    public const string REQUEST_ITEMCOUNT_COLOR_NOT_ENOUGH_REQUIRE = "[ad8b81FF]";         // 요청 UI에 아이템 갯수별로 색상 변경-플레이어 보유 아이템 수량이 표시될때

    //-----------------------------------------------------------------------------
    // 상점
    public const string SHOP_COLOR_BUY_IMPOSSIBLE = "#B2A6A5FF";

    public const string SHOP_LEVEL_COLOR_BUY_POSSIBLE = "#6b4d3eFF";
    public const string SHOP_DECO_COLOR_BUY_POSSIBLE_PLUS = "#E66767FF";
    public const string SHOP_DECO_COLOR_BUY_POSSIBLE_MINUS = "#3580acFF";

    public const string SHOP_COUNT_BG_COLOR_BUY_IMPOSSIBLE = "#ff524eFF";          // 상점 개수 표시 배경 색상 검정
    public const string SHOP_COUNT_BG_COLOR_BUY_POSSIBLE = "#744b41FF";            // 상점 개수 표시 배경 색상 주황

    //-------------------------------------------------------------------------
    // 마켓
    public const int MARKET_NORMAL = 1;                                             // 정상판매 ( 상품 판매 중 )
    public const int MARKET_TERMINATE = 2;                                          // 판매 완료

    public const string MARKET_PRICE_COLOR_PRODUCT_ALREADY_SELL = "[fff002FF]";    // 이미 팔림
    public const int Market_Search_Item_MaxCount = 20;

    public const int Visit_Request_Limit = 50;



    //----------------------------------------
    // FriendManagerPopup
    public const int FRIEND_LATELY_VISIT_DAYS_VALUE = 7;

    //------------------------------------------

    public const string FRIEND_BLOCK_RESULT_ANIMNAME = "sad01";
    public const string FRIEND_DEFAULT_ANIMNAME = "hi01";

    public const int FRIEND_FOLLOWERS_RECOMMAND_RATE = 20;
    public const int FRIEND_RANKER_RECOMMAND_RATE = 100;
    public const int FRIEND_RANKER_TOP_LEVEL_VALUE = 1000;

    public const int SocialFriend_Request_Limit = 390;

    public const int FISHING_SUCCESS_ZONE_TOTAL_RANGE = 100;        // 낚시 성공지점을 정할때 1부터 100까지의 구간중 몇까지의 영역을 차지할지
    public const int FISHING_SUCCESS_ZONE_MERGE_GAP = 1;        // 낚시 성공영역이 연속되어 정의되어 있을경우 인식시 얼마나 떨어진 영역이라도 연속된 영역으로 처리할지 (1로 정의되어 있을경우 1칸 떨어진 영역까지 연속된 영역으로 IsSuccessZone이 처리됨

    public const int DEFAULT_USER_LEVEL = 10;                       // 디폴트 유저의 레벨


    //----------------------------------------------------------------------

    public const int BUFF_RATE_MAX = 100;                           // 버프의 최대 효과는 base100(1.0) 값 
    // 예) 아이템 100% 효과는  100을 의미함

    public const int DECO_EMTPY_TILE_RATE_BASE = 100;
    public const int DECO_PENALTY_RATE_BASE = 100;
    public const int DECO_BONUS_RATE_BASE = 100;
    public const int FARMTIME_PERCENTAGE_BASE = 100;                // 자동결과 스케줄 확인에서 감소효과 백분율 값 구하기위한 기준치: (원래 FARMTIME_PERCENTAGE_MAX_VALUE) 

    //-----------------------------------

    // 별자리 아카시아 
    public const int StarTree_Base = 3099;                          // 줍줍처리(본삼촌에게 줍줍 가능여부 보내기전에 가공된 숫자)
    public const int StarTree_Red = 3000;
    public const int StarTree_Yellow = 3001;
    public const int StarTree_Blue = 3002;
    public const int StarTree_Green = 3003;

    //----------------------------------------------
    // (  기존에 와이캐릭터의 요청을 통해서 요청할수있는 보상 아이템 아이디 )
    // 기존 루비 보상 ID : -1000 -> -99
    public const int FRIEND_VISIT_REW_HEARTID = -99;

    //----------------------------------------------
    // 기존 골드 보상 ID : -100 -> -98

    public const int FRIEND_VISIT_REW_GOLDID = -98;

    // 기존 캐쉬 보상 ID : -1 -> -97
    public const int FRIEND_VISIT_REW_CASHID = -97;



    //----------------------------------------------------------------------
    public static bool CheckValidDateTime(DateTime time)
    {
        // The lower bound is exclusive and the upper bound inclusive, so a time equal to
        // RsTimeSystem.MinValue is rejected while RsTimeSystem.MaxValue is accepted.
        if (RsTimeSystem.MinValue < time && time <= RsTimeSystem.MaxValue) return true;
        else return false;
    }

    //-------------------------------------------------------

    public static T LoadXml<T>(string path) where T : new()
    {
        // Any failure, such as a missing file or malformed XML, is logged and swallowed. The
        // caller then gets default(T), which is null for reference types, so results must be
        // checked before use.
        try
        {
            XmlSerializer xmlser = new XmlSerializer(typeof(T));
            using (StreamReader reader = new StreamReader(path))
            {
                T data = (T)xmlser.Deserialize(reader);
                return data;
            }
        }
        catch (Exception e)
        {
            RsNetFunction.LogError("Xml Load Error" + e.ToString());
        }

        return default(T);
    }

    /// <summary>
    /// extraTypes lets the serializer handle derived types that typeof(T) alone does not declare.
    /// Pass the same list that was used when saving.
    /// </summary>
    public static T LoadXml<T>(string path, Type[] extraTypes) where T : new()
    {
        try
        {
            XmlSerializer xmlser = new XmlSerializer(typeof(T), extraTypes);
            using (StreamReader reader = new StreamReader(path))
            {
                T data = (T)xmlser.Deserialize(reader);
                return data;
            }
        }
        catch (Exception e)
        {
            RsNetFunction.LogError("Xml Load Error" + e.ToString());
        }

        return default(T);
    }

    /// <summary>
    /// Write errors are logged, not thrown, so the caller cannot tell whether the save succeeded.
    /// </summary>
    public static void SaveXml<T>(string fileName, T data) where T : new()
    {
        // A null value is logged and no file is written or touched.
        if (data == null)
        {
            RsNetFunction.LogError("SaveXml data is null");
            return ;
        }

        try
        {
            XmlSerializer xmlser = new XmlSerializer(typeof(T));
            // StreamWriter replaces any existing file at this path rather than appending to it.
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                xmlser.Serialize(writer, data);
            }
        }
        catch (Exception e)
        {
            RsNetFunction.LogError("XML Save Error : " + e.ToString());
        }         
    }


    public static void SaveXml<T>(string fileName, T data, Type[] extraTypes) where T : new()
    {
        if (data == null)
        {
            RsNetFunction.LogError("SaveXml data is null");
            return;
        }

        try
        {
            XmlSerializer xmlser = new XmlSerializer(typeof(T), extraTypes);
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                xmlser.Serialize(writer, data);
            }
        }
        catch (Exception e)
        {
            RsNetFunction.LogError("XML Save Error : " + e.ToString());
        }
    }

    public static int ARGBToInt32(int a, int r, int g, int b)
    {
        // Each channel keeps only its low 8 bits, so values above 255 wrap (r = 256 adds nothing).
        // Alpha goes to the top byte: a=255, r=16, g=32, b=64 gives 0xFF102040, which is negative
        // as an int.
        int color = (int)((a << 24) & 0xFF000000) |
                    ((r << 16) & 0xFF0000) |
                    ((g << 8) & 0xFF00) |
                    (b & 0xFF);

        return color;
    }
}
