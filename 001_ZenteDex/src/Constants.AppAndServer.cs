/*
 * Holds the program-wide constants: region and phone settings, camera and stand sizes, local
 * database and exception-log file names, and server, storage and token settings. Members declared
 * `const` are fixed at compile time, while the `static` fields below can be reassigned while the
 * game runs.
 */
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.Network;

/**
 * @brief 전역 상수값들.
*/
public partial class Constants
{
    /// <summary>
    /// Zalrozo and Albeto are plain string constants that nothing in this class reads.
    /// </summary>
    public const string Zalrozo = "zalrozo";
    public const string Albeto = "albeto";

    public const string AreaCode = "KOR";
    public const string AreaName = "South Korea";
    public const short AreaTimeCode = 9;
    public const string PhoneCode = "+82";

    public const bool IsAppLock = false;

    /// <summary>
    /// 1024 by 576 gives a 16:9 ratio (1024 / 576 = 1.777…). The stand size below uses the same
    /// numbers.
    /// </summary>
    public const int CameraWidth = 1024;
    public const int CameraHeight = 576;

    public const int StandWidth = 1024;
    public const int StandHeight = 576;

    public const int PositionMax = 8;

    /// <summary>
    /// These are the current local and game data file names. The `_OLD` pair further down keeps the
    /// same base names with a `.db` extension instead of `.dat`.
    /// </summary>
    public const string FILE_LOCALDATA = "sqlite3_local.dat";
    public const string FILE_ZINBDATA = "sqlite3_gamedata.dat";

    public const string FILE_LOCALDATA_OLD = "sqlite3_local.db";
    public const string FILE_ZINBDATA_OLD = "sqlite3_gamedata.db";

    public const string FILE_ASSETBUNDLE_INFO_NEW = "/Android/FileVersionInfo_new.xml";
    public const string FILE_ASSETBUNDLE_INFO_CACHE = "/Android/FileVersionInfo_cache.xml";

    /// <summary>
    /// Meant for `string.Format`: argument 0 fills the middle part and argument 1 must be a
    /// `DateTime`. In the .NET format, `hh` is the 12-hour clock, so two times twelve hours apart
    /// on the same day produce the same name.
    /// </summary>
    public const string FILE_EXCEPTION_FORMAT = "Ex_{0}_{1:yyyyMMdd_hhmmss}.xml";
    /// <summary>
    /// This wildcard and the bare prefix below match any file named by the format above. Both start
    /// with the same `Ex_` text.
    /// </summary>
    public const string FILE_EXCEPTION_FORMAT_ex = "Ex_*";
    public const string FILE_EXCEPTION_ = "Ex_";


    public const float DefaultFieldHalfSize = 30.0f;
    public const float DefaultFieldSizeGrid = 6.0f;

    public const string Version_Valrinor = "5.1.9";

    public const string PromotionBrowserURL_VALRINOR = "http://drm-web.example/AR-Web/client/accounts/";


    public const string BuildInfo_IP_VALRINOR = "203.0.113.10";
    public const int BuildInfo_WebPort_VALRINOR = 80;
    public const int BuildInfo_ServerPort_VALRINOR = 14000;
    public const int AWS_Network_File_Version_VALRINOR = 1;
    public const string AWS_FOLDER_NAME_route = "zinnystorage-30";
    public const string AWS_FOLDER_NAME = "drm2";  
    public const string AWS_FOLDER_NAME1 = "drm2";
    public const string AWS_FOLDER_NAME2 = "zinnystorage-30";
    public const string AWS_FOLDER_NAME3 = "AWS_FOLDER_NAME3";

    // 저장소 폴더
    public const string REAL_STORAGE_DIR = "";
    /// <summary>
    /// From here on the fields are `static` rather than `const`, so code can change the storage
    /// folder and paths at run time.
    /// </summary>
    public static string STORAGE_DIR = "zinnystorage-30";
    public static string STORAGE_DIR_FILE_INFO = "/patch/drm2/Android/FileVersionInfo.xml";
    public static string STORAGE_DIR_ASSETBUNDLE_INFO = "/patch/drm2/Android";

    public static string FILE_ASSETBUNDLE_INFO = "/FileVersionInfo.xml";

    public static string DownLoadCdnUrlPath = "https://cdn.example/";
    
    public static int TargetFrameRate = 30;


    // 토큰정보 가져오기 위한 클라우드 프론트 정보
    public static string verificationToken_FolderName = "playerdata";
    public static string verificationToken_KeyName = "DRM-2";

    //플레이어가 보내준 토큰정보 , 플레이어 아이디 , 플레이어 패스워드를 적는 링크
    public static string TokenTest_GameServerIP = "http://drm-admin.example/drm/joinmemberCheck.action";
    public static int TokenTest_GameServerPort=80;

    /// <summary>
    /// Does a case-sensitive substring test for "unity" in the given identifier. A null argument
    /// throws `NullReferenceException`, because `Contains` is called on it.
    /// </summary>
    public static bool IsUnityExist(string applicationIdentifier)
    {
        return applicationIdentifier.Contains("unity");
    }
}
