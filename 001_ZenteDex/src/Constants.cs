using UnityEngine;

public partial class Constants {
	// Prefab
	public static string PREFABS = "Prefabs/";
	/// <summary>
	/// Relative to PREFABS, so each sub-folder keeps the "Prefabs/" prefix and a trailing slash for
	/// joining names.
	/// </summary>
	public static string PREFABS_FIELD = "Prefabs/Field/";
	public static string PREFABS_CHARACTER = "Prefabs/Character/";
	public static string PREFABS_NPC = "Prefabs/NPC/";

	/// Depth관련 상수들.
	public static int TILE_DEPTH_GAP = 10;
	// 가구.
	public static int FURNITURE_BASE_DEPTH = 20000;					    // 새로깔린 가구의 기본 Depth값.
	/// <summary>
	/// Sits 1000 above FURNITURE_BASE_DEPTH so a dragged piece draws over placed furniture.
	/// </summary>
	public static int FURNITURE_ONDRAG_DEPTH = 21000;				    // 편집으로 드래그중인 가구의 Depth값.
	public static int FURNITURE_WALL_BASE_DEPTH = 10000;				// 새로깔린 벽지의 기본 Depth값.
	public static int FURNITURE_CARPET_DEPTH = 10000;	    			// 새로깔린 깔개의 기본 Depth값.
	// 편집 바닥.
	public static int EDITAREA_BASIC_DEPTH = 11000;					    // 편집 바닥의 기본 Depth값.
	/// <summary>
	/// Below EDITAREA_BASIC_DEPTH (11000) and the carpet depth (10000), so the carpet edit area
	/// draws under both.
	/// </summary>
	public static int EDITAREA_CARPET_DEPTH = 9000;	    				// 새로깔린 깔개의 기본 Depth값.
	/// <summary>
	/// Lowest of the edit-area depths, under the floor edit area at 11000 and the carpet edit area
	/// at 9000.
	/// </summary>
	public static int EDITAREA_WALL_DEPTH = 5000;						// 편집 벽의 기본 Depth값.

	/// Sorting Order 관련 상수들.
	public static float FURNITURE_NOMARL_Z = -25f;
	public static float FURNITURE_CARPET_Z = -15f;
	public static float FURNITURE_ONEDIT_Z = -55f;

    /// <summary>
    /// The z of -25 matches FURNITURE_NOMARL_Z, so a newly placed piece starts on the normal
    /// furniture plane; keep the two in step.
    /// </summary>
    public static Vector3 FURNITURE_DEFAULT_POSITION = new Vector3(0f, 6f, -25f);
    /// <summary>
    /// The z of -15 matches FURNITURE_CARPET_Z, keeping carpets behind furniture at -25 and edited
    /// items at -55.
    /// </summary>
    public static Vector3 CARPET_DEFAULT_POSITION = new Vector3(0f, 6f, -15f);

    public static int ROOM_DEPTH_PRIORITY_GAP = 10;					    // 방들의 Depth값 차이.
	public static int DEFAULT_FLOOR_ID = 403502;						// 기본 바닥 아이템 ID.
	public static int DEFAULT_WALL_ID = 403302;							// 기본 벽지 아이템 ID.
	public static int DEFAULT_BACKGROUND_ID = -1;

	public static int FIELD_DEPTH_START = 1000;							// 필드 Depth 시작값.

	/// <summary>
	/// Equal to FURNITURE_BASE_DEPTH.
	/// </summary>
	public static int ROOM_OUT_DEPTH = 20000;

	/// 타일 사이즈 상수들.
	public static float TILE_SIZE_X = 0.73f;
	public static float TILE_SIZE_Y = 0.73f;

	/// 레이아웃 관련 상수들.
	public static int FIELD_OBJECT_SPRITE_DEPTH_GAP = 10;				// 레이아웃 이미지간의 Depth값 차이.
	public static float FIELD_OBJECT_LONG_TOUCH_DURATION = 1;			// 오브젝트 롱터치 유지시간.
	public static float FIELD_OBJECT_Z_VALUE = 0;						// 필드 오브젝트의 Z값.
	public static Vector3 ANGLE_FOR_FLOOR = new Vector3(60, 0, 45);		// ISO 좌표계 계산을 위한 각도 - Floor.
	public static Vector3 ANGLE_FOR_WALL_LEFT = new Vector3(20.70481f, 130.8934f, 67.79234f); // ISO 좌표계 계산을 위한 각도 - WallLeft.
	public static Vector3 ANGLE_FOR_WALL_RIGHT = new Vector3(-20.70483f, 49.10661f, 67.79235f); // ISO 좌표계 계산을 위한 각도 - WallRight.

	/// 기본 아이템 스킨.
	public static string DEFAULT_ICON_WALL = string.Empty;						// 벽지 기본 아이템 아이콘 명.
	public static string DEFAULT_SKIN_WALL = "pattern_wall";					// 벽지 기본 아이템 스킨 명.
	public static string DEFAULT_ICON_FLOOR = string.Empty;						// 바닥 기본 아이템 아이콘 명.
	public static string DEFAULT_SKIN_FLOOR = "pattern_floor";					// 바닥 기본 아이템 스킨 명.

    /// NPC에 대한 상수 값.
    public static Vector3 NPC_DEFAULT_POSITION = new Vector3(0, 6f, -25); // NPC의 Default값.
    public static int NPC_QUEST_AIGRPID = 9990;		    // NPC초기 Default값

    /// 튜토리얼 관련 상수값.
    public static bool IsStartTutorial = false;
	/// <summary>
	/// These are static and mutable, so they hold tutorial state for the whole app until reset.
	/// </summary>
	public static bool TUTO_LOCK_CAMERADRAG = false;
	public static bool TUTO_LOCK_TOUCH = false;
	public static bool TUTO_LOCK_LONGTOUCH = false;
	public static bool TUTO_LOCK_UISCROLL = false;
	public static int TUTO_TargetItemId = 0;
	public static string TUTO_Target_ButtonName = string.Empty;
	public static int TUTO_LongTouch_TargetItemId = 0;

    /// 디버그 관련 상수값
    public static int Farm_Id = 2100;

    /// 개인 정보 저장용 XML 파일 명
    public static string FILE_SHOPNPCLOCALINFO = "LocalShopNpcLocalInfo.xml";            // 상점 NPC 이름 보관함.
    public static string FILE_SHOPTAGCHECKINFO = "LocalShopTagCheckInfo.xml";            // 상점 각 획일 체크여부.
    public static string FILE_INVITEINFO = "LocalInviteInfo.xml";                        // 초대 리워드 수령 내역
    public static string FILE_GAMEOPTION = "LocalGameOption.xml";                        // 게임 옵션 설정
    public static string FILE_ALARMEDLIST = "LocalAlarmedList.xml";                      // 서버에서 알람받은 리스트 저장
    public static string FOLDER_IMAGECASHING = "CashingImages";                          // 이미지 캐싱 폴더명
    /// <summary>
    /// Built from FOLDER_IMAGECASHING, so the list file always lives inside the image cache folder,
    /// e.g. "CashingImages/LocalImageCahsingInfo.xml"; renaming the folder moves the list with it.
    /// </summary>
    public static string FILE_IMAGECASHING_LIST = FOLDER_IMAGECASHING + "/LocalImageCahsingInfo.xml"; // 이미지 캐싱 리스트
    public static string FILE_ARTICLE_INFO = "LocalArticleInfo.xml"; // 게시글 정보
}
