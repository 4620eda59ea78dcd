using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsTutorialManager : MonoBehaviour
{
    public const int MainTutorialBaseID = 1;

    private static RsTutorialManager m_instance = null;

    public Dictionary<int, RsTutorialData> TutorialDict = new Dictionary<int, RsTutorialData>();
    public Dictionary<int, string> TutorialStrings = new Dictionary<int, string>();
    public Dictionary<int, string> RewardDics = new Dictionary<int, string>();

    public List<DBC_TutorialData> TutorialDBCDatas = new List<DBC_TutorialData>();
    public Dictionary<string, DBC_TutorialSavePoint> SavePointIdDic = new Dictionary<string, DBC_TutorialSavePoint>();
    private List<int> UsingSavePointIds = new List<int>();
    public Dictionary<int, RsNPCAICtrl> TutorialNPCList = new Dictionary<int, RsNPCAICtrl>();

    public List<TileCoord> Field_FarmCoords = new List<TileCoord>();

    private RsTaskGroup TutorialTaskGroup = null;
    public int PlayTutorialID = 0;
    public int PlayTutorialStepID = 0;
#if UNITY_EDITOR
    public int LastTutorialID = 0;
    public int LastTutorialStepID = 0;
#endif

    public int TouchedItemId = 0;
    public int LongTouchedItemId = 0; // 특정 아이템 롱탭
    public int BuyItemId = 0;
    public int SellItemId = 0;
    public int Farm_ItemId = 0;   //경작(파종) 한 종자 Id
    public int HarvestOne_ItemId = 0;   //수확(1회) 한 작물 Id
    public int Harvest_Now_ItemId = 0;   //즉시 수확(1Cash) 작물 Id
    public int BuyFarmCount = 0;//농지구입갯수
    public int Crops_Plants_Count = 0;// 파종갯수
    public int Harvest_Item_Count = 0; // 수확하기 갯수
    public string Click_Button_Name = string.Empty; // 버튼 타입 Arrow로 넘어준 버튼 이름(Click_Button_Name)
    public int Drop_TargetId = 0; // DragType 도착지 타겟
    public string Click_Target_Button_Name = string.Empty; // 특정 타겟(아이템)
    public TileCoord TargetTileCoord; // 화살표 타겟 좌표
    public int TargetItemId;  // 화살표 출력 할 타겟 아이템

    public string Market_SearchKeyword = string.Empty; // 검색어(판매중)
    public bool LockItemDrag = false; // 특정 아이템 드래그 잠금
    public bool Lock_UI_Open = false; // UI 오픈 잠금
    public bool OnCameraMoving = false; //카메라 씬이동 체크
    public bool CharSeat_Complete = false;  //캐릭터 착석체크
    public bool IsSaveComplete = false;   //보상세이브 완료체크

    public GameObject Indicator_Arrow_Prefab = null;
    public RsUIIndicator Indicator_Drag = null;
    public RsUIIndicator Indicator_Touch = null;
    public RsUIIndicator Indicator_Hold = null;

    public Dictionary<string, GameObject> ArrowObjectList = new Dictionary<string, GameObject>();
    public Dictionary<string, UIWidget> ArrowUIWidgetList = new Dictionary<string, UIWidget>();

    public bool IsStopClick = false;

    public GameObject Tab_Target = null;

    public bool IsTutorialReady = false;
    public bool IsAutoStart = false;

    public bool SetComplete_MainRoom = false; // 튜토리얼 데이터 초기화

    #region Tutorial Condition

    public Dictionary<int, TutorialOpenCondition> TutorialConditions = new Dictionary<int, TutorialOpenCondition>();

    [HideInInspector]
    public string TutorialConditions_Data = string.Empty;

    public List<TutorialOpenCondition> TutorialCondition_OpenScene = new List<TutorialOpenCondition>();
    public Dictionary<string, TutorialOpenCondition> TutorialCondition_OpenUI = new Dictionary<string, TutorialOpenCondition>();

    #endregion

    private bool InitTutorial_Completed = false;

    public int BaseId_Friend_home_main = 0;

    public bool CheckFarms = false;
    public bool SetFarmsComplete = false;

    public bool ignoreUntilNextSavePoint = false;


    public List<RsUIButton> disabledButtons = new List<RsUIButton>();
    public TCompleteType CurrentCompleteType = TCompleteType.None;

    private string lastWindowType = string.Empty;
    private bool isShowTalkButton = false;

    #region 싱글톤
    private static bool m_IsAllowMake = true;

    public static bool IsInstancing { get { return m_instance != null ? true : false; } }

    public static RsTutorialManager GET
    {
        get
        {
            if (m_instance == null)
            {
                GameObject existObj = GameObject.Find("TutorialManager");
                if (existObj)
                {
                    m_instance = existObj.GetComponent<RsTutorialManager>();
                }
                else if (Application.isPlaying && (null == m_instance) && m_IsAllowMake && RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter )
                {
                    GameObject LinkPrefab = (GameObject)RsUtil.ResourcesLoad(Constants.PREFABS + "TutorialManager", eBundleNameType.Singleton_TutorialManager);
                    GameObject newObj = Instantiate(LinkPrefab) as GameObject;
                    m_instance = newObj.GetComponent<RsTutorialManager>();
                }
            }
            return m_instance;
        }
    }

    void OnEnable()
    {
        m_instance = this;
    }

    #endregion
    


    private bool CheckAutoStart()
    {
        // 무조건 실행, Debug용에 쓰임
        if (IsAutoStart)
        {
            return true;
        }

        //튜토리얼이 완료된 상태이면 바로 return false
        if (RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial || RsGlobalGameStatusMgr.Get.IsStartFromLogin == false)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void Awake()
    {
        m_instance = this;

        RsUIWindow.OnWindowStateChanged += OnWindowStateChanged;

        Init();
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;

            RsUIWindow.OnWindowStateChanged -= OnWindowStateChanged;
        }
    }

    void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        m_instance = this;
        if (m_instance)
        {
            m_instance = null;
            RsUIWindow.OnWindowStateChanged -= OnWindowStateChanged;
        }
    }

#region Init

    /// <summary>
    /// MainScene Start()에서 호출된다.
    /// </summary>
    public void InitTutorial()
    {
        if (CheckAutoStart() == false)
        {
            return;
        }

        if (SetComplete_MainRoom)
        {
            RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom = true;
        }

        if (InitTutorial_Completed)
        {
            return;
        }
        InitTutorial_Completed = true;

        // 튜토리얼 체크
        if (CheckSavedTutorial() == false && TutorialCondition_OpenScene.Count > 0)
        {
            CheckTutorial_OpenScene(Application.loadedLevelName);
        }
    }

    // Scene 넘어가기 전에 Init을 호출해야 합니다.
    public bool Init()
    {
        TutorialDict.Clear();

        RsTutorialData[] dataComps = gameObject.GetComponentsInChildren<RsTutorialData>();
        if (dataComps.Length > 0)
        {
            for (int i = 0; i < dataComps.Length; i++)
            {
                if (!TutorialDict.ContainsKey(dataComps[i].tutorialID))
                {
                    dataComps[i].Load();
                    TutorialDict.Add(dataComps[i].tutorialID, dataComps[i]);
                }
            }
        }
           
        // 튜토리얼 캡션
        if (TutorialStrings.Count < 1)
        {
            List<DBC_TutorialString> DBCInfoList = DBC_TutorialString.GetAll();
            if (DBCInfoList != null)
            {
                foreach (DBC_TutorialString DBCInfo in DBCInfoList)
                {
                    TutorialStrings.Add(DBCInfo.TutorialStringId, DBCInfo.Name);
                }
            }
            else
            {
                RsDebug.LogWarning(eRsDebug.ByTed, "DBC_TutorialString is null");
            }
        }

        // 튜토리얼 보상
        if (RewardDics.Count < 1)
        {
            List<DBC_TutorialReward> DBCInfoList = DBC_TutorialReward.GetAll();
            if (DBCInfoList != null)
            {
                foreach (DBC_TutorialReward DBCInfo in DBCInfoList)
                {
                    string name = "보상아이디 " + DBCInfo.TutorialRewardId;
                    RewardDics.Add(DBCInfo.TutorialRewardId, name);
                }
            }
            else
            {
                RsDebug.LogWarning(eRsDebug.ByTed, "DBC_TutorialReward is null");
            }
        }

        // 세이브 포인트
        // 실서버에서 저장되어 있는 SavePointID를 중복체크 해서 꼬이는 문제 발생하여 한번에 세이브내면 체크를 건너뛰도록 수정
        // SavePointIdDic이 캐시가 되면서 Scene 넘어가기 전에 Init을 호출해야 함
        if (SavePointIdDic.Count < 1)
        {
            List<DBC_TutorialSavePoint> DBCInfoList = DBC_TutorialSavePoint.GetAll();
            if (DBCInfoList != null)
            {
                for (int i = 0; i < DBCInfoList.Count; i++)
                {
                    SavePointIdDic.Add(DBCInfoList[i].SavePointId + string.Empty, DBCInfoList[i]);
                }
            }
            else
            {
                RsDebug.LogWarning(eRsDebug.ByTed, "DBC_TutorialSavePoint is null");
            }
        }

        // 튜토리얼 오픈 조건
        if (LoadTutorialCondition())
        {
            InitTutorialConditions();
        }

        RsDebug.Log(eRsDebug.ByTed, "TutorialDict {0} / TutorialStrings {1} / RewardDics {2} / SavePointIdDic {3}",
                                                TutorialDict.Count, TutorialStrings.Count, RewardDics.Count, SavePointIdDic.Count);
        return true;
    }

    public void InitTutorialConditions()
    {
        // DB Data
        foreach (DBC_TutorialData dbc in TutorialDBCDatas)
        {
            TutorialOpenCondition condition = new TutorialOpenCondition();
            condition.SetByDB(dbc);
            if (!TutorialConditions.ContainsKey(dbc.TutorialId))
            {
                TutorialConditions.Add(dbc.TutorialId, condition);
            }
        }

        TutorialCondition_OpenScene.Clear();
        TutorialCondition_OpenUI.Clear();

        foreach (TutorialOpenCondition info in TutorialConditions.Values)
        {
            // Scene Conditions
            if (info.openCondition == TOpenCondition.OPEN_SCENE)
            {
                if (!TutorialCondition_OpenScene.Contains(info))
                {
                    TutorialCondition_OpenScene.Add(info);
                }
            }
            // UI Conditions
            else if (info.openCondition == TOpenCondition.OPEN_UI)
            {
                if (!TutorialCondition_OpenUI.ContainsKey(info.UIWindowType))
                {
                    TutorialCondition_OpenUI.Add(info.UIWindowType, info);
                }

                if (info.UIWindowType.Equals("Friend_home_main"))
                {
                    BaseId_Friend_home_main = info.BaseTutorialID;
                }
            }
        }

        // 튜토리얼 BaseId 세팅

        foreach (RsTutorialData tuto in TutorialDict.Values)
        {
            // 튜토리얼 Step Data에 베이스 튜토리얼 저장
            tuto.baseTutorialID = GetBaseTutorialID(tuto);

            foreach (RsTask_TutorialStep task in tuto.TutorialStepDic.Values)
            {
                task.TutorialBaseId = tuto.baseTutorialID;
            }
        }
    }

    private int GetBaseTutorialID(RsTutorialData data)
    {
        foreach (TutorialOpenCondition con in TutorialConditions.Values)
        {
            if (data.tutorialID >= con.StartTutorialId && data.tutorialID <= con.EndTutorialId)
            {
                return con.BaseTutorialID;
            }
        }

        return 0;
    }

    // 이전에 튜토리얼을 중단한 곳으로 Start()에서 호출해서 사용
    public bool CheckSavedTutorial()
    {
        // SavePointID 마지막 번호를 확인
        int savePointID = IsCorrectSavePoint(RsGlobalUserMgr.Get.MyData.Tutorial.Saved_SavePointId);

        // SavePoint 리스트에 찾지 못한경우
        if (savePointID == 0)
        {
            return false;
        }
        // SavePointID가 없는 경우
        else if (savePointID != RsGlobalUserMgr.Get.MyData.Tutorial.Saved_SavePointId)
        {
            if (GetTutorialInfoBySavePointId(savePointID, out PlayTutorialID, out PlayTutorialStepID))
            {
                if (PlayTutorialID == 0)
                {
                    return false;
                }
                else if (CheckPlayNextStepPossible(PlayTutorialStepID))
                {
                    PlayTutorialTask();
                }
                return true;
            }
        }
        // SavePointID가 있는 경우
        else
        {
            if (GetTutorialInfoBySavePointId(savePointID, out PlayTutorialID, out PlayTutorialStepID))
            {
                if (PlayTutorialID == 0)
                {
                    return false;
                }

                int nextStepID = GetNextStepId(PlayTutorialStepID);

                //SavePoint가 Internet 다으므로 Process를 체크하여(TutorialId 됨) TaskId로 변환해야 한다.
                if (nextStepID - PlayTutorialID == 2)
                {
                    nextStepID -= 1;
                }

                if (CheckPlayNextStepPossible(nextStepID))
                {
                    PlayTutorialStepID = nextStepID;
                    PlayTutorialTask();
                }
                return true;
            }
        }
        return true;
    }

    public void CheckTutorial_OpenScene(string sceneName)
    {
        //메인은 저장된 값의 정보와 상관없이개도 튜토리얼 출력
        if (sceneName.Equals("MainRoom") && RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
        {
            return;
        }

        foreach (TutorialOpenCondition con in TutorialCondition_OpenScene)
        {
            if (con.SceneName.Equals(sceneName))
            {
                StartCoroutine(CheckStartTutorial(con.BaseTutorialID));
                break;
            }
        }
    }

    public void CheckTutorial_OpenUI(string type)
    {
        if (lastWindowType.Equals(type))
        {
            return;
        }
        else
        {
            lastWindowType = type;
        }

        if (TutorialCondition_OpenUI.ContainsKey(type))
        {
            TutorialOpenCondition condition;
            if (TutorialCondition_OpenUI.TryGetValue(type, out condition))
            {
                // 친구 공방일 경우와 정상 공방일 경우 구별

                bool isPossible = false;

                if (condition.isFriendTutorial)
                {
                    if (ObjectManager.instance.isFriendHome)
                    {
                        isPossible = true;
                    }
                    else
                    {
                        isPossible = false;
                    }
                }
                else
                {
                    if (ObjectManager.instance.isFriendHome)
                    {
                        isPossible = false;
                    }
                    else
                    {
                        isPossible = true;
                    }
                }

                if (isPossible)
                {
                    StartCoroutine(CheckStartTutorial_UI(condition.BaseTutorialID));
                }
            }
        }
    }

    private void OnWindowStateChanged(RsUIWindow window, eRsWindowType winType, RsUIWindow.UIState prevState, RsUIWindow.UIState newState)
    {
        if (newState == RsUIWindow.UIState.Show || newState == RsUIWindow.UIState.ShowAction)
        {
            if (!Constants.IsStartTutorial && RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom && !RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial)
            {
                // 이미 방명록 작성 팝업이 떠있으면 무시
                if (winType == eRsWindowType.Guestbook_user_write && RsUIMode.WindowGuestBookWrite.isComment)
                {
                    return;
                }
                // 퀘스트 도착에 화면에 튜토리얼이 넘어가 버림
                // cmdMiniQuestComplete to NPC
                // Request_main도 다른 챕터가 중복되서 돌고 있음
                else if (winType == eRsWindowType.Request_main || winType == eRsWindowType.Request_Ready)
                {
                    return;
                }

                CheckTutorial_OpenUI(winType.ToString());
            }
        }
    }

    #endregion

    #region Update

    void Update()
    {
        if (CheckFarms)
        {
            SetFarmsComplete = CheckPostion(farmsCoords);
        }
    }

    public bool CheckPostion(List<TileCoord> coords)
    {
        int count = 0;
        for (int i = 0; i < coords.Count; i++)
        {
            if (Field_FarmCoords.Contains(coords[i]))
            {
                count++;
            }
            if (count == coords.Count)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region TutorialData 등록/해지

    public void AddTutorialData()
    {
        int data_id = GetTutorialDataId();
        GameObject obj = new GameObject();
        RsTutorialData scr = obj.AddComponent<RsTutorialData>();
        scr.tutorialID = data_id;
        obj.transform.parent = this.transform;
        obj.name = "Tutorial_" + data_id;
        TutorialDict.Add(data_id, scr);
    }

    public List<RsTutorialData> GetTutorialDataList()
    {
        return new List<RsTutorialData>(TutorialDict.Values);
    }

    public int GetTutorialDataId()
    {
        int data_id = 1000;
        while (true)
        {
            if (!TutorialDict.ContainsKey(data_id))
            {
                return data_id;
            }
            data_id += 100;
        }
    }

    public int GetTutorialStepID(int tutorialID)
    {
        int stepID = 1;

        while (true)
        {
            int tmpStepID = tutorialID + stepID;
            if (!TutorialDict[tutorialID].TutorialStepDic.ContainsKey(tmpStepID))
            {
                return tmpStepID;
            }
            stepID++;
        }
    }

    #endregion

    #region PlayTutorial

    // 튜토리얼을 새로 실행
    public void PlayTutorialTask()
    {
        //튜토리얼 진행 시작
        StartTutorial();
        // 튜토리얼 진행 중에만 ClickMask
        if (!RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
        {
            ShowClickMask();
        }

        RsTutorialData TutorialData = null;

        TutorialTaskGroup = RsTaskGroup.MakeTaskGroup("Tutorial", null, true); 
        if (true == TutorialDict.Count > 0 && TutorialTaskGroup.Begin("Tutorial", null))
        {
            if (TutorialDict.TryGetValue(PlayTutorialID, out TutorialData))
            {
                foreach (RsTask_TutorialStep task in TutorialData.TutorialStepDic.Values)
                {
                    if (task.TutorialStepId >= PlayTutorialStepID)
                    {
                        TutorialTaskGroup.AddTaskAtNext(task);
                    }
                }
            }

            TutorialTaskGroup.Play("Tutorial");
        }
    }

    // Only one time
    public void SaveFinishSavePoint(int savePointId)
    {
        TutorialTaskGroup = RsTaskGroup.MakeTaskGroup("Tutorial", null, true);
        if (TutorialTaskGroup.Begin("Tutorial", null))
        {
            RsTask_TutorialStep_SavePoint savePoint = GetNextSavePointStep(savePointId);
            TutorialTaskGroup.AddTaskAtNext(savePoint);
        }

        TutorialTaskGroup.Play("Tutorial");
    }

    private void StartTutorial()
    {
        Constants.IsStartTutorial = true;

        RsInputManager.instance.SetStopTouch(true);
        Constants.TUTO_LOCK_CAMERADRAG = true;
        Constants.TUTO_LOCK_UISCROLL = true;
        RsUIMode.WindowCraftingMake.m_CountSlider.thumb.GetComponent<Collider2D>().enabled = false;

        IsStopClick = true;
        Lock_UI_Open = true;
        LockItemDrag = true;       
    }

    public void FinishTutorial()
    {
        Constants.IsStartTutorial = false;

        RsInputManager.instance.SetStopTouch(false);
        Constants.TUTO_LOCK_CAMERADRAG = false;
        Constants.TUTO_LOCK_UISCROLL = false;
        
        IsStopClick = false;
        Lock_UI_Open = false;
        LockItemDrag = false;

        RsUIMode.WindowCraftingMake.m_CountSlider.thumb.GetComponent<Collider2D>().enabled = true;

        if (RsUIAchieveAlarm.instance != null)
        {
            RsUIAchieveAlarm.instance.CheckAlarmAfterTutorial();
        }

        if (RsPanoramaManager.GET != null)
        {
            RsPanoramaManager.GET.StartPanorama = true;
        }

        TouchedItemId = 0;
        LongTouchedItemId = 0;
        BuyItemId = 0;
        SellItemId = 0;
        Farm_ItemId = 0;
        HarvestOne_ItemId = 0;
        Harvest_Now_ItemId = 0;
        BuyFarmCount = 0;
        Crops_Plants_Count = 0;
        Harvest_Item_Count = 0;
        Click_Button_Name = string.Empty;
        Drop_TargetId = 0;
        Click_Target_Button_Name = string.Empty;
        TargetTileCoord = new TileCoord();
        TargetItemId = 0;
        LockItemDrag = false;
        Lock_UI_Open = false;
        OnCameraMoving = false;
        CharSeat_Complete = false;

        RemoveClickMask();
        ResetButtons(); // 1001~ 버튼 잠금 초기화
    }

    public void ResetButtons()
    {
        try
        {
            if (disabledButtons != null)
            {
                foreach (RsUIButton button in disabledButtons)
                {
                    if (button != null)
                    {
                        button.isEnabled = true;
                    }
                }

                disabledButtons.Clear();
            }
        }
        catch (System.Exception ex)
        {
            RsDebug.LogError(ex.ToString());
        }
    }

    public GameObject ShowArrow(Vector3 pos, string name, TArrowType arrowType)
    {
        // Arrow Type별로 Prefab, targetParent 할당
        GameObject prefab = null;
        GameObject targetParent = CameraCtrl.instance.mUIRoot.gameObject;

        switch (arrowType)
        {
            case TArrowType.TAP:
                prefab = Indicator_Touch.gameObject;
                break;
            case TArrowType.HOLD:
                prefab = Indicator_Hold.gameObject;
                break;
            case TArrowType.ARROW:
                prefab = Indicator_Arrow_Prefab;
                targetParent = CameraCtrl.instance.mUIRoot.gameObject;
                break;
        }

        Vector3 newPos = RsUtil.CalcWorldToNgui(pos);

        GameObject obj = AddArrow(newPos, prefab, targetParent);

        ArrowObjectList.Add(name, obj);

        return obj;
    }

    public GameObject AddArrow(Vector3 pos, GameObject prefab, GameObject targetParent)
    {
        GameObject obj = NGUITools.AddChild(targetParent, prefab);
        obj.transform.position = pos;
        return obj;
    }

    public void ClearArrow(string name, TArrowTargetType arrowType)
    {
        try
        {
            switch (arrowType)
            {
                case TArrowTargetType.FIELD_COORD:
                case TArrowTargetType.FIELD_OBJECT:
                    GameObject obj;
                    if (ArrowObjectList.TryGetValue(name, out obj))
                    {
                        DestroyImmediate(obj);
                        ArrowObjectList.Remove(name);
                    }
                    break;
                case TArrowTargetType.UI_BUTTON_NAME:
                case TArrowTargetType.UI_ITEM:
                    UIWidget uiWidget = null;
                    if (ArrowUIWidgetList.TryGetValue(name, out uiWidget))
                    {
                        RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(uiWidget);
                    }

                    break;
            }
        }
        catch (System.Exception ex)
        {
            RsDebug.LogError(eRsDebug.ByTed, ex.ToString());
        }
    }

    public void ClearAllArrows()
    {
        List<string> key_list = new List<string>(ArrowObjectList.Keys);
        for (int i = 0; i < ArrowObjectList.Count; i++)
        {
            DestroyImmediate(ArrowObjectList[key_list[i]]);
        }
        ArrowObjectList.Clear();
    }

    public List<string> GetArrowKeys(int tutorialId)
    {
        List<string> keys = new List<string>();

        RsTutorialData tutorial;
        if (TutorialDict.TryGetValue(tutorialId, out tutorial))
        {
            foreach (RsTask_TutorialStep step in tutorial.TutorialStepDic.Values)
            {
                if (step.TutorialType.Equals("RsTask_TutorialStep_Arrow"))
                {
                    RsTask_TutorialStep_Arrow arrowStep = step as RsTask_TutorialStep_Arrow;
                    keys.Add(arrowStep.ArrowName);
                }
            }
        }

        return keys;
    }

    #endregion 

    #region CheckTutorial

    public void CheckTutorialItemSell(int id)
    {
        if (Constants.IsStartTutorial)
        {
            SellItemId = id;
        }
    }

    public void CheckTutorialItemBuy(int id)
    {
        if (Constants.IsStartTutorial)
        {
            BuyItemId = id;
        }
    }

    public void CheckTutorialItemFarming(int id)
    {
        if (Constants.IsStartTutorial)
        {
            Farm_ItemId = id;
            Crops_Plants_Count++;
        }
    }

    public void CheckTutorialItemHarvestOne(int id)
    {
        if (Constants.IsStartTutorial)
        {
            HarvestOne_ItemId = id;
            Harvest_Item_Count++;
        }
    }

    public void CheckTutorialItemHarvestNow(int id)
    {
        if (Constants.IsStartTutorial)
        {
            Harvest_Now_ItemId = id;
        }
    }

    public void CheckTutorial_ButtonClick(string name)
    {
        if (Constants.IsStartTutorial)
        {
            Click_Button_Name = name;
        }
    }

    #endregion

    #region DragGudie START
    private List<Vector3> mPosList = new List<Vector3>();

    public void MoveDragGuide(List<Vector3> posList, float duration, TDragGuideUIType guideUItype, int drag_TargetItemId)
    {
        GameObject mDrag_guide_obj = ShowDragGuide(posList[0], guideUItype, drag_TargetItemId);
        if (mDrag_guide_obj)
        {
            dragCoroutine = StartCoroutine(StartMove(posList, duration));
        }
    }
    #endregion DragGudie END

    #region Drag Guide
    RsUIIndicator mDrag_guide_obj = null;
    private Coroutine dragCoroutine = null;
    private bool mStartDrag = false;

    public GameObject ShowDragGuide(Vector3 pos, TDragGuideUIType guideUItype, int drag_TargetItemId)
    {
        GameObject prefab = Indicator_Drag.gameObject;

        mDrag_guide_obj = AddDragGuide(prefab, pos);
        RsDragIndicatorCtrl drag_spriteCtrl = mDrag_guide_obj.GetComponent<RsDragIndicatorCtrl>();
        if (drag_spriteCtrl != null)
        {
            if (guideUItype == TDragGuideUIType.ITEM && drag_TargetItemId != 0)
            {
                drag_spriteCtrl.SetItemSprite(drag_TargetItemId);
            }
            else
            {
                drag_spriteCtrl.SetHideSprite();
            }
        }
        return mDrag_guide_obj.gameObject;
    }

    // 튜토리얼 드래그 가이드 셋팅
    public RsUIIndicator AddDragGuide(GameObject obj, Vector3 pos)
    {
        GameObject drag_guide_obj = NGUITools.AddChild(CameraCtrl.instance.mUICamera.gameObject, obj);
        drag_guide_obj.transform.position = pos;
        mDrag_guide_obj = drag_guide_obj.GetComponent<RsUIIndicator>();
        mDrag_guide_obj.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable);
        return mDrag_guide_obj;
    }

    public void ClearDragGuide()
    {
        try
        {
            mStartDrag = false;

            if (dragCoroutine != null)
            {
                StopCoroutine(dragCoroutine);
            }

            if (mDrag_guide_obj != null && mDrag_guide_obj.gameObject != null)
            {
                DestroyImmediate(mDrag_guide_obj.gameObject);
            }
        }
        catch (System.Exception ex)
        {
            RsDebug.LogError(eRsDebug.ByTed, ex.ToString());
        }
    }

    // 드래그 하는 중
    private IEnumerator StartMove(List<Vector3> posList, float duration)
    {
        mPosList = posList;
        mStartDrag = true;
        float delay = duration;

        var particle = mDrag_guide_obj.gameObject.GetComponentsInChildren<ParticleSystem>();

        int count = 1;
        while (mStartDrag)
        {
            if (count == 1)
            {
                delay = duration;
                for (int i = 0; i < particle.Length; i++)
                {
                    particle[i].gameObject.SetActive(true);
                }
            }

            iTween.MoveTo(mDrag_guide_obj.gameObject, posList[count], delay);

            yield return new WaitForSeconds(duration);

            count++;

            if (count == posList.Count)
            {
                delay = 0.0f;
                count = 0;
                for (int i = 0; i < particle.Length; i++)
                {
                    particle[i].gameObject.SetActive(false);
                }
            }
        }

        yield return new WaitForEndOfFrame();
    }

    #endregion

    #region Click Mask
    public GameObject Prefab_ClickMask = null;
    private GameObject ClickMask = null;
    public void ShowClickMask()
    {
        if (ClickMask == null)
        {
            ClickMask = NGUITools.AddChild(CameraCtrl.instance.mUICamera.gameObject, Prefab_ClickMask);
        }
        ClickMask.SetActive(true);
    }

    public void HideClickMask()
    {
        if (ClickMask != null)
        {
            ClickMask.SetActive(false);
        }
    }

    public void RemoveClickMask()
    {
        if (ClickMask != null)
        {
            NGUITools.DestroyImmediate(ClickMask);
        }
    }

    #endregion

    #region 실행 조건 체크
    /// <summary>
    /// 튜토리얼 실행 조건 체크(타겟 종류)
    /// </summary>
    private IEnumerator CheckStartTutorial(int TutorialBaseID)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID) == false)
            {
                TutorialOpenCondition con;
                if (TutorialConditions.TryGetValue(TutorialBaseID, out con))
                {
                    PlayTutorialID = con.StartTutorialId;
                    PlayTutorialStepID = PlayTutorialID + 1;

                    if (TutorialBaseID == MainTutorialBaseID)
                    {
                        RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.TutorialStart);
                    }

                    PlayTutorialTask();
                }
            }
        }
        else
        {
            if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID) == false)
            {
                REQ_TutorialStartCheck info = new REQ_TutorialStartCheck();
                info.TutorialBaseID = TutorialBaseID;
                yield return RsNetwork.Get.Request<RES_TutorialStartCheck>(info, OnResCheckTutorial);
            }
        }

        yield return new WaitForFixedUpdate();
    }

    private IEnumerator CheckStartTutorial_UI(int TutorialBaseID)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID) == false)
            {
                bool isPossible = true;

                TutorialOpenCondition con;
                if (TutorialConditions.TryGetValue(TutorialBaseID, out con))
                {
                    PlayTutorialID = con.StartTutorialId;
                    PlayTutorialStepID = PlayTutorialID + 1;

                    int mySavePointId = 0;
                    RsTutorialData data;
                    if (TutorialDict.TryGetValue(PlayTutorialID, out data))
                    {
                        foreach (RsTask_TutorialStep step in data.TutorialStepDic.Values)
                        {
                            if (step.TutorialStepId == PlayTutorialStepID)
                            {
                                RsTask_TutorialStep_SavePoint spData = step as RsTask_TutorialStep_SavePoint;
                                if (spData != null)
                                {
                                    if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(spData.SavePointId))
                                    {
                                        isPossible = false;
                                        mySavePointId = spData.SavePointId;
                                    }
                                    else
                                    {
                                        isPossible = true;
                                    }
                                }
                            }
                        }
                    }

                    if (isPossible)
                    {
                        PlayTutorialTask();
                    }
                    else
                    {
                        SaveFinishSavePoint(mySavePointId);
                    }
                }
            }
        }
        else
        {
            if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckTutorialBaseComplete(TutorialBaseID) == false)
            {
                REQ_TutorialStartCheck info = new REQ_TutorialStartCheck();
                info.TutorialBaseID = TutorialBaseID;
                yield return RsNetwork.Get.Request<RES_TutorialStartCheck>(info, OnResCheckTutorial);
            }
        }

        yield return new WaitForFixedUpdate();
    }

    public eCommonResponse OnResCheckTutorial(Ref_CmdResult cmdResult, RES_TutorialStartCheck data, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            Debug.LogError(cmdResult);
            return eCommonResponse.NextExecute;
        }

        bool isPossible = true;

        TutorialOpenCondition con;
        if (TutorialConditions.TryGetValue(data.TutorialBaseID, out con))
        {
            PlayTutorialID = con.StartTutorialId;
            PlayTutorialStepID = PlayTutorialID + 1;

            int mySavePointId = 0;
            RsTutorialData tutoData;
            if (TutorialDict.TryGetValue(PlayTutorialID, out tutoData))
            {
                foreach (RsTask_TutorialStep step in tutoData.TutorialStepDic.Values)
                {
                    if (step.TutorialStepId == PlayTutorialStepID)
                    {
                        RsTask_TutorialStep_SavePoint spData = step as RsTask_TutorialStep_SavePoint;
                        if (spData != null)
                        {
                            if (RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(spData.SavePointId))
                            {
                                isPossible = false;
                                mySavePointId = spData.SavePointId;
                            }
                            else
                            {
                                isPossible = true;
                            }
                        }
                    }
                } 
            }

            if (isPossible)
            {
                PlayTutorialTask();
            }
            else
            {
                SaveFinishSavePoint(mySavePointId);
            }
        }

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region 진행 상황 체크

    public int IsCorrectSavePoint(int spid)
    {
        foreach (RsTutorialData tuto in TutorialDict.Values)
        {
            foreach (RsTask_TutorialStep task in tuto.TutorialStepDic.Values)
            {
                if (task.SavePointId == spid && task.IgnoreNextSteps)
                {
                    List<DBC_TutorialSavePoint> SavePoints = new List<DBC_TutorialSavePoint>(SavePointIdDic.Values);
                    SavePoints.Sort(delegate (DBC_TutorialSavePoint left, DBC_TutorialSavePoint right) {
                        if (left.SavePointId < right.SavePointId)
                        {
                            return -1;
                        }
                        else if (left.SavePointId > right.SavePointId)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    });

                    for (int j = 0; j < SavePoints.Count; j++)
                    {
                        if (SavePoints[j].SavePointId == spid)
                        {
                            return SavePoints[j + 1].SavePointId;
                        }
                    }
                }
            }
        }

        return spid;
    }

    public RsTask_TutorialStep_SavePoint GetNextSavePointStep(int spid)
    {
        //DB data -> savePointID는 2->3->4 순이고 RsTask -> nextStepID는 6->7->8 순이기에 savePointID로 하면 호환성이 떨어짐
        //호환성 때문에 찾아서 보내기

        foreach (RsTutorialData tuto in TutorialDict.Values)
        {
            int savePoint_spID = 0;
            foreach (RsTask_TutorialStep task in tuto.TutorialStepDic.Values)
            {
                if (task.SavePointId == spid)
                {
                    List<DBC_TutorialSavePoint> SavePoints = new List<DBC_TutorialSavePoint>(SavePointIdDic.Values);
                    SavePoints.Sort(delegate (DBC_TutorialSavePoint left, DBC_TutorialSavePoint right) {
                        if (left.SavePointId < right.SavePointId)
                        {
                            return -1;
                        }
                        else if (left.SavePointId > right.SavePointId)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    });

                    for (int j = 0; j < SavePoints.Count; j++)
                    {
                        if (SavePoints[j].SavePointId == spid)
                        {
                            savePoint_spID = SavePoints[j + 1].SavePointId;
                        }
                    }
                }
            }

            foreach (RsTask_TutorialStep task in tuto.TutorialStepDic.Values)
            {
                if (task.SavePointId == savePoint_spID)
                {
                    RsTask_TutorialStep_SavePoint savePoint = task as RsTask_TutorialStep_SavePoint;
                    if (savePoint != null)
                    {
                        return savePoint;
                    }
                }
            }
        }

        //Error
        return null;
    }

    private bool GetTutorialInfoBySavePointId(int savePointId, out int tutorialId, out int stepId)
    {
        foreach (RsTutorialData tuto in TutorialDict.Values)
        {
            //하드 코딩으로 MainTutorialBaseID == 1 사용
            if (tuto.baseTutorialID != MainTutorialBaseID)
            {
                break;
            }

            foreach (RsTask_TutorialStep task in tuto.TutorialStepDic.Values)
            {
                if (task.SavePointId == savePointId)
                {
                    tutorialId = task.TutorialId;
                    stepId = task.TutorialStepId;
                    return true;
                }
            }
        }

        tutorialId = 0;
        stepId = 0;
        return false;
    }

    #endregion

    #region Save

    public IEnumerator SaveTutorial(int Tutorial_Base_Id, int savePointId, bool isTutorialFinish)
    {
        REQ_TutorialInfo info = new REQ_TutorialInfo();
        info.Tutorial_Base_Id = Tutorial_Base_Id;
        info.LastPlay_SavePointID = savePointId;
        info.isTutorialFinish = isTutorialFinish;
        yield return RsNetwork.Get.Request<RES_TutorialInfo>(info, OnResSaveTutorial);
        yield return null;
    }

    public eCommonResponse OnResSaveTutorial(Ref_CmdResult cmdResult, RES_TutorialInfo data, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            Debug.LogError(cmdResult);
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Tutorial.SetByDB(data.Tutorial);

        if (data.isTutorialFinish)
        {
            RsGlobalUserMgr.Get.MyData.Tutorial.AddTutorialBaseComplete(data.Tutorial_Base_Id);
            CheckMainRoomComplete(data.Tutorial_Base_Id);
            FinishTutorial();
        }

        return eCommonResponse.PassThrough;
    }

    #endregion

    #region PlayNextStep

    public void PlayNextStep(int mStepId)
    {
        PlayTutorialID = (mStepId / 100) * 100;

        if (CheckPlayNextStepPossible(mStepId))
        {
            PlayTutorialStepID = mStepId;
            PlayTutorialTask();
        }
    }

    private bool CheckPlayNextStepPossible(int mStepID)
    {
        PlayTutorialID = (mStepID / 100) * 100;

        RsTutorialData TutorialData;
        if (TutorialDict.TryGetValue(PlayTutorialID, out TutorialData))
        {
            if (TutorialData.TutorialStepDic.ContainsKey(mStepID))
            {
                return true;
            }
        }

        return false;
    }

    private int GetNextStepId(int currentStepID)
    {
        int nextStepID = 0;

        int stepsID = (currentStepID / 100) * 100;

        RsTutorialData TutorialData;
        RsTask_TutorialStep TutorialStepData;

        if (TutorialDict.TryGetValue(stepsID, out TutorialData))
        {
            if (TutorialData.TutorialStepDic.TryGetValue(currentStepID, out TutorialStepData))
            {
                //삭제 예정인 DBC_TutorialSavePoint의 Internet = 2 체크
                RsTask_TutorialStep_SavePoint savePoint = TutorialStepData as RsTask_TutorialStep_SavePoint;
                if (savePoint != null)
                {
                    return nextStepID = savePoint.Next_StepId;
                }

                return nextStepID = currentStepID + 1;
            }
        }

        return nextStepID;
    }

    private int GetNextSavePoint(int spid)
    {
        int nextSavePoint = spid;

        List<DBC_TutorialSavePoint> SavePoints = new List<DBC_TutorialSavePoint>(SavePointIdDic.Values);
        if (SavePoints != null)
        {
            SavePoints.Sort(delegate (DBC_TutorialSavePoint left, DBC_TutorialSavePoint right) {
                if (left.SavePointId < right.SavePointId)
                {
                    return -1;
                }
                else if (left.SavePointId > right.SavePointId)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            });

            for (int j = 0; j < SavePoints.Count; j++)
            {
                if (SavePoints[j].SavePointId == spid)
                {
                    return nextSavePoint = SavePoints[j + 1].SavePointId;
                }
            }

            return nextSavePoint;
        }

        return nextSavePoint;
    }

    #endregion

#region AcquireReward
    [HideInInspector]
    public bool ShowResultPopup = true;
    public IEnumerator RequestRewardItem(int Reward_Id)
    {
        REQ_Tutorial_RequestItem data = new REQ_Tutorial_RequestItem();
        data.Reward_Id = Reward_Id;
        yield return RsNetwork.Get.Request<RES_Tutorial_RequestItem>(data, OnResRewardItem);
        yield return null;
    }

    public eCommonResponse OnResRewardItem(Ref_CmdResult cmdResult, RES_Tutorial_RequestItem data, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            Debug.LogError(cmdResult);
            return eCommonResponse.PassThrough;
        }

        RsGlobalUserMgr.Get.MyData.SetInventoryByDB(data.Inventory); //Optimized
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.Profile);

        // 보상 정보 팝업
        if (ShowResultPopup)
        {
            SaveTutorialRes res = new SaveTutorialRes();
            res.money = new UserMoney();
            res.money.gold = data.Reward_Gold;
            res.money.heart = data.Reward_Heart;
            res.money.cashFree = data.Reward_Cash;
            CDHudDisplay.SettingBegin(res.money, true);

            res.stackItemInventory = new ModifiedInfo<int, UserStackItem>();
            res.stackItemInventory.added = new Dictionary<int, UserStackItem>();
            res.dressroom = new List<UserDressroomItem>();

            foreach (int itemId in data.Reward_Items.Keys)
            {
                UserStackItem item = new UserStackItem();
                item.itemId = itemId;
                item.count = data.Reward_Items[itemId];
                res.stackItemInventory.added.Add(itemId, item);
            }

            RsUIMode.WindowTutorialReward.ShowTutorialRewardWindow(res);
        }

        return eCommonResponse.PassThrough;
    }

    public void Onres_RewaraItem_Valrinor(SaveTutorialRes data)
    {
        if (data.popUp)
        {
            SaveTutorialRes uiData = new SaveTutorialRes();
            uiData.money = new UserMoney();
            uiData.stackItemInventory = new ModifiedInfo<int, UserStackItem>();
            uiData.stackItemInventory.added = new Dictionary<int, UserStackItem>();
            uiData.stackItemInventory.updated = new Dictionary<int, UserStackItem>();
            uiData.stackItemInventory.removed = new List<int>();
            uiData.dressroom = new List<UserDressroomItem>();

            if (data.money.gold > RsGlobalUserMgr.Get.MyData.Profile.Gold)
            {
                uiData.money.gold = data.money.gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
            }

            if (data.money.heart > RsGlobalUserMgr.Get.MyData.Profile.Heart)
            {
                uiData.money.heart = data.money.heart - RsGlobalUserMgr.Get.MyData.Profile.Heart;
            }

            if (data.money.cashFree > RsGlobalUserMgr.Get.MyData.Profile.Cash_Free)
            {
                uiData.money.cashFree = data.money.cashFree - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
            }

            if (data.money.cashPay > RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay)
            {
                uiData.money.cashPay = data.money.cashPay - RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
            }

            CDHudDisplay.SettingBegin(uiData.money, true);
            uiData.stackItemInventory = data.stackItemInventory;
            uiData.dressroom = data.dressroom;

            RsUIMode.WindowTutorialReward.ShowTutorialRewardWindow(uiData);
        }
        
        // 튜토리얼 보상은 Zinny에서는 원격저장을 통해서 가져오지 않는다.
        // 그렇지만 잔존량 체크를 하고 있음 (하드 코딩 포함)
        // 모두 실행 해 주도록 변경 함.
        if (data.money != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);
        }
        if (data.stackItemInventory != null)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.stackItemInventory);
        }
        if (data.dressroom != null)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.dressroom, null, null);
        }

        IsSaveComplete = true;

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
    }
#endregion

    /// <summary>
    /// MainRoom Tutorial 완료 체크 후 세팅
    /// </summary>
    public void CheckMainRoomComplete(int baseId)
    {
        TutorialOpenCondition con;
        if (TutorialConditions.TryGetValue(baseId, out con))
        {
            if (con.SceneName == "MainRoom" && !RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
            {
                RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom = true;

                //튜토리얼 NPC CharTid로 찾아서 셋팅
                RsNPCManager.Get.initNpcDatas();

                if (RsPanoramaManager.GET != null)
                {
                    RsPanoramaManager.GET.StartPanorama = true;
                }
            }        
        }
    }

    #region Load & Save

    public bool LoadTutorialCondition()
    {
        TutorialDBCDatas = DBC_TutorialData.GetAll();

        if (!string.IsNullOrEmpty(TutorialConditions_Data))
        {
            TutorialConditions = RsNetFunction.ToObject<Dictionary<int, TutorialOpenCondition>>(TutorialConditions_Data);
        }
        
        return true;
    }

    /// <summary>
    /// 튜토리얼에 조건에 사용할 씬이나 UI 윈도우가 추가되면 탭이 아니라 Inspector 창에서 별도로 저장을 해야 합니다.
    /// </summary>
    public void SaveTutorialCondition()
    {
        TutorialConditions_Data = RsNetFunction.ToJson(TutorialConditions);
    }

#endregion

    #region 튜토리얼 호출 UI

    public System.Type CheckResType;

    public void SetResStatus(System.Type resType, Ref_CmdResult cmdResult)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            CheckResType = resType;
        }
        else
        {
            CheckResType = null;
        }
    }
#endregion

    #region 현재 궁금한 기능

    #region TutorialArea

    public GameObject Prefab_FlatTile;
    private FlatTileCtrl flatTile;
    private RsFieldAreaInfo AreaInfo;
    public Color FlatTileColor = Color.white;

    public void SetFlatTile(TileCoord startCoord, TileCoord endCoord)
    {
        // 추가되는 타일 색 가져오기
        FlatTileColor = new Color(1.0f, 216.0f / 255.0f, 48.0f / 255.0f, 140.0f / 255.0f);

        // Customizing Area Info
        AreaInfo = new RsFieldAreaInfo(eRsFieldAreaKind.Floor, startCoord, endCoord);

        if (flatTile == null)
        {
            GameObject flatTileObj = Instantiate(Prefab_FlatTile);
            flatTile = flatTileObj.GetComponentInChildren<FlatTileCtrl>();
        }

        if (flatTile != null)
        {
            flatTile.IsForTutorialArrow = true;
            flatTile.gameObject.transform.parent = gameObject.transform;
            flatTile.gameObject.transform.localPosition = RsFieldTileMgr.Get.GetWorldPosByTileCoord(startCoord);
            flatTile.furniture = null;
            flatTile.tile.SortingLayerName = RsSortingLayer.Field;
            flatTile.SetFlatTile(AreaInfo);
            flatTile.SetColor(FlatTileColor);
            flatTile.gameObject.SetActive(true);
        }
    }

    public void HideFlatTile()
    {
        if (flatTile != null)
        {
            flatTile.gameObject.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// //농지 포스트 확인용
    /// </summary>
    public List<TileCoord> farmsCoords = new List<TileCoord>();
    private void OnDrawGizmos()
    {
#if UNITY_EDITOR
        if (CheckFarms)
        {
            Gizmos.color = Color.red;
            for (int i = 0; i < farmsCoords.Count; i++)
            {
                Gizmos.DrawWireSphere(RsFieldTileMgr.Get.GetWorldPosByTileCoord(farmsCoords[i]), 0.2f);
            }
        }

        if (mStartDrag)
        {
            Gizmos.color = Color.red;
            for (int i = 0; i < mPosList.Count; i++)
            {
                Gizmos.DrawWireSphere(mPosList[i], 0.2f);
            }
        }
#endif
    }
    #endregion

    #region Using SavePoints

    public void AddSavePoint(int spID)
    {
        if (!UsingSavePointIds.Contains(spID))
        {
            UsingSavePointIds.Add(spID);
        }
    }

    public void RemoveSavePoint(int spID)
    {
        if (UsingSavePointIds.Contains(spID))
        {
            UsingSavePointIds.Remove(spID);
        }
    }

    public bool IsContains(int spID)
    {
        return UsingSavePointIds.Contains(spID);
    }

    public void SetDisableButtons()
    {
        RsUIButton[] allGo = NGUITools.FindActive<RsUIButton>();

        for (int i = 0; i < allGo.Length; i++)
        {
            allGo[i].isEnabled = false;

            if (!GET.disabledButtons.Contains(allGo[i]))
            {
                GET.disabledButtons.Add(allGo[i]);
            }
        }
    }

    public void ResetByReconnect()
    {
        ClearAllArrows();
        ClearDragGuide();
        HideFlatTile();
        RemoveClickMask();
    }

#endregion
}
