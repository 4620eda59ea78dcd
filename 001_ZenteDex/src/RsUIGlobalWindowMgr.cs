using UnityEngine;
using System;
using ZenteDex;
using GameContext = ZenteDex.GameContext;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[ContextLink(typeof(GameContext.ClientData))]
public class RsUIGlobalWindowMgr: MonoBehaviour
{
    //***************************
    // public
    //***************************
    public static event Action<string, RsUIModeArgs> OnEvent_ShowHideBatchProcessingBefore = null;
    public static event Action<string, RsUIModeArgs> OnEvent_ShowHideBatchProcessingAfter = null;
    public static event Action<eRsUILimitOption>     OnEvent_CheckedLimitOption = null;
    
    public static        bool IsInstancing { get { return m_Instance != null ? true : false; }}
    public static        string  PrefabPath = "Prefabs_UI/UI_Main";

    //***************************
    // Task 관련
    //***************************
    private RsTaskGroup m_UITaskGroup = null;
    public RsTaskGroup UITaskGroup
    {
        get {
            if(m_UITaskGroup == null)
            {
                m_UITaskGroup = RsTaskGroup.MakeTaskGroup("UITaskGroup", null, false); 
            }
            return m_UITaskGroup;
        }            
    }

    //***************************
    // Unity 구조
    //***************************
    private const float ShowHideBatchProcessing_MaxWaitSeconds = 3.0f;
    private static     RsUIGlobalWindowMgr m_Instance = null;
    private static     bool m_IsAllowMake = true;
    public static RsUIGlobalWindowMgr Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake == true)
            {
                float StartTime = Time.realtimeSinceStartup;
                GameObject go = RsUtil.ResourcesLoad("UI_Main", eBundleNameType.UI) as GameObject;
                float EndTime = Time.realtimeSinceStartup;
                RsDebug.Log(eRsDebug.UIWindow, "////////////////////////////////////////////////////////////////////////////////");
                RsDebug.Log(eRsDebug.UIWindow, string.Format("RsUIGlobalWindowMgr Load Seconds : {0}", EndTime - StartTime));
                RsDebug.Log(eRsDebug.UIWindow, "////////////////////////////////////////////////////////////////////////////////");
                if (go != null)
                {
                    GameObject inst = UnityEngine.Object.Instantiate(go) as GameObject;
                    m_Instance = inst.GetComponent<RsUIGlobalWindowMgr>();
                    if (m_Instance == null)
                    {
                    }
                    UnityEngine.Object.DontDestroyOnLoad(inst);
                }
                else
                {

                }
                RsUIGlobalDialogMgr.Get.Init();
            }

            return m_Instance;
        }
    }
    public void Init()
    {
        mInitBuildLimitOption = false;
    }
    void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        if (m_Instance == this)
            m_Instance = null;
    }

    void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }

    public void Clear()
    {

    }

    void Awake()
    {
        if(HudCamera == null)
        {
            HudCamera = gameObject.GetComponentInChildren<Camera>();
        }
        RsCamera.mHudCamera = HudCamera;
        RsCamera.mHudCamera.farClipPlane = 30.0f;

        ArrayToDic();

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if( panel != null)
        {
            RsDebug.LogError(eRsDebug.Critical, "RsUIGlobalWindowMgr have UIPanel !!!!" );
        }
    }

    //***************************
    // DataList, Class dictionary 관련
    //***************************
    private Dictionary<string, RsUIWindowData> NameToWindowData = new Dictionary<string, RsUIWindowData>();
    private Dictionary<string, RsUIModeData> NameToModeData = new Dictionary<string, RsUIModeData>();
    public Camera HudCamera;
    public RsUIWindowData[] WindowDatas;
    private bool IsDirty = false;
    public RsUIModeData[] ModeDatas;

    public bool  IsBatchProcessDoing = false;

    private static eRsUILimitOption mBuildLimitOption;
    private static bool mInitBuildLimitOption = false;

    public void ArrayToDic()
    {
        NameToWindowData.Clear();
        if(WindowDatas != null)
        {
            RsUIWindowData wd = null;
            for(int i = 0; i < WindowDatas.Length; ++i)
            {
                if(WindowDatas[i] != null)
                {
                    wd = WindowDatas[i] as RsUIWindowData;
                    string WindowName = RsUIUtils.eRsWindowType_GetName(wd.WindowType);
                    if( string.IsNullOrEmpty(wd.WindowName ) == true )
                    {
                        wd.WindowName = WindowName;
                    }

                    if(NameToWindowData.ContainsKey(wd.WindowName) == false)
                    {
                        NameToWindowData.Add(wd.WindowName, wd);
                    }
                }
            }
        }
        NameToModeData.Clear();
        if( ModeDatas != null)
        {
            RsUIModeData md = null;
            for(int i =0; i < ModeDatas.Length; ++i)
            {
                if( ModeDatas[i] != null)
                {
                    md = ModeDatas[i] as RsUIModeData;
                    string ModeName = RsUIUtils.eRsUIMode_GetName(md.ModeType);
                    if( string.IsNullOrEmpty(md.ModeName) == true)
                    {
                        md.ModeName = ModeName;
                    }

                    if(NameToModeData.ContainsKey(md.ModeName) == false)
                    {
                        NameToModeData.Add(md.ModeName, md);
                    }                       
                }
            }
        }
    }

    public bool  Mode_Have_WindowType_None()
    {
        IDictionaryEnumerator iter = NameToModeData.GetEnumerator();
        while (iter.MoveNext())
        {
            RsUIModeData md = iter.Value as RsUIModeData;
            if(md != null)
            {
                if(md.ShowWindowInfos != null)
                {
                    foreach(RsUIModeWindowInfo info in md.ShowWindowInfos)
                    {
                        if(info.WindowType == eRsWindowType.None)
                        {
                            return true;
                        }
                    }
                }                
            }
        }
        return false;
    }

    public RsUIModeData GetModeData(eRsUIMode modeType, bool bMakeByEditor = false)
    {

        RsUIModeData md = null;
        string modeName = RsUIUtils.eRsUIMode_GetName(modeType);
        if(NameToModeData.TryGetValue(modeName, out md) == true)
        {
            return md;
        }
 

        return null;
    }

    private string GetCustomSubStateByCurrentUIMode(eRsWindowType windowType)
    {
        // 현재 UI Mode 에 잡혀있는지 확인
        RsUIModeData uiMode = GetModeData(RsUIMode.Current);
        if (uiMode != null)
        {
            foreach (RsUIModeWindowInfo info in uiMode.ShowWindowInfos)
            {
                if (info.WindowType == windowType)
                {
                    return info.CustomSubState;
                }
            }
        }

        return null;
    }

    private string GetCustomSubStateByCurrentUIMode( string windowName )
    {
        // 현재 UI Mode 에 잡혀있는지 확인
        RsUIModeData uiMode = GetModeData(RsUIMode.Current);
        if (uiMode != null)
        {
            foreach (RsUIModeWindowInfo info in uiMode.ShowWindowInfos)
            {
                if (info.WindowName == windowName )
                {
                    return info.CustomSubState;
                }
            }
        }

        return null;
    }

    public void ShowWindow(eRsWindowType windowType, bool show = true, string customSubState = null)
    {
        RsUIWindowData wd = null;
        if(NameToWindowData.TryGetValue(RsUIUtils.eRsWindowType_GetName(windowType), out wd) == true)
        {
            wd.Show(show, customSubState, GetCustomSubStateByCurrentUIMode(windowType), HudCamera);
        }
    }

    public void ShowWindow(string windowName, bool show, string customSubState = null)
    {
        RsUIWindowData wd = null;
        if (NameToWindowData.TryGetValue(windowName, out wd) == true)
        {
            wd.Show(show, customSubState, GetCustomSubStateByCurrentUIMode(windowName),HudCamera);
        }
    }

    public void ToggleWindow(eRsWindowType windowType, string customSubState = null)
    {
        RsUIWindowData wd = null;
        if(NameToWindowData.TryGetValue(RsUIUtils.eRsWindowType_GetName(windowType), out wd) == true)
        {
            wd.Toggle(customSubState, GetCustomSubStateByCurrentUIMode(windowType),HudCamera);
        }
    }

    public void ToggleWindow(string windowName, string customSubState = null)
    {
        RsUIWindowData wd = null;
        if (NameToWindowData.TryGetValue(windowName, out wd) == true)
        {
            wd.Toggle(customSubState, GetCustomSubStateByCurrentUIMode(windowName),HudCamera);
        }
    }

    public void ShowWindowsByUIMode(eRsWindowType[] windowTypes, string[] customSubStatesByUIMode)
    {
        if(windowTypes == null || windowTypes.Length <= 0)
        {
            HideWindows();
            return;
        }

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext())
        {
            RsUIWindowData wd = iter.Value as RsUIWindowData;
            if(wd != null)
            {
                bool show = false;
                eRsWindowType windowType = eRsWindowType.None;
                string customSubState = string.Empty;

                for (int i = 0; i < windowTypes.Length; i++)
                {
                    windowType = windowTypes[i];
                    if (RsUIUtils.eRsWindowType_GetName(windowType) == wd.WindowName)
                    {
                        show = true;
                        customSubState = customSubStatesByUIMode[i];
                        break;
                    }
                }

                wd.Show(show, null, customSubState, HudCamera);
            }
        }
    }

    public void HideWindows(bool bForce = false)
    {
        if( NameToWindowData == null)
        {
            return;
        }

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext())
        {
            RsUIWindowData wd = iter.Value as RsUIWindowData;
            if( wd != null)
            {
                if(wd.Inst != null)
                {
                    // Mode뿐 아니라 Window별로 설정할 수 있게 처리한 부분
                    if (bForce == true)
                    {
                        RsUIWindow.ForceCloseWindow(wd.Inst);
                    }
                    else
                    {
                        RsUIWindow.CloseWindow(wd.Inst);
                    }
                }
            }
        }
    }

    public List<eRsWindowType> GetWindowTypeList(eRsWindowGroup group)
    {
        List<eRsWindowType> list = new List<eRsWindowType>();

        if (NameToWindowData == null)
        {
            return list;
        }

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext())
        {
            RsUIWindowData wd = iter.Value as RsUIWindowData;
            if (wd != null)
            {
                if(wd.GroupType == group)
                    list.Add(wd.WindowType);
            }
        }

        return list;
    }

    //해당 윈도우에 맞는 창 
    public void MakeWindow(eRsWindowType windowType)
    {
        if (NameToWindowData == null)
        {
            return;
        }

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext())
        {
            RsUIWindowData wd = iter.Value as RsUIWindowData;
            if (wd != null)
            {
                // 현재 타입만
                if (wd.WindowType == windowType)
                {
                    if (wd.Inst == null && wd.PrefabName != null && wd.PrefabName.Length > 0)
                    {
                        RsUIWindow instance = wd.MakeInst<RsUIWindow>(HudCamera);
                        if (instance != null)
                        {
                            instance.HideForAccess();
                        }
                        else
                        {

                        }
                    }
                }
            }
        }
    }

    // 숨기고 만들고 이런 짓거리를 할 수밖에 없는 부분이 에바
    protected T GetWindow<T>(RsUIWindowData windowData, eRsWindowType windowType) where T : RsUIWindow
    {
        if (windowData.Inst != null)
        {
            T comp1 = windowData.Inst.GetComponent<T>();
            if (comp1 != null)
            {
                return windowData.Inst as T;
            }
            else
            {
                RsDebug.LogError(eRsDebug.Critical, string.Format("RsUIGlobalWindowMgr.GetWindow(), GetComponent have not Component!!! windowType={0}, InstanceType={1}", windowType, typeof(T)));
            }
        }
        else
        {
            if (windowData.PrefabName != null && windowData.PrefabName.Length > 0)
            {
                T instance = windowData.MakeInst<T>(HudCamera);
                if (instance != null)
                {
                    instance.HideForAccess();
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Critical, string.Format("RsUIGlobalWindowMgr.GetWindow() MakeInst have not Component!!! windowType={0}, InstanceType={1}", windowType, typeof(T)));
                }
                return instance;
            }
            else
            {
                RsDebug.LogError(eRsDebug.Critical, string.Format("RsUIGlobalWindowMgr.GetWindow() prefab is null!!! windowType={0}, InstanceType={1}", windowType, typeof(T)));
            }
        }
        return null;
    }

    public T GetWindow<T>(eRsWindowType windowType) where T: RsUIWindow
    {
        RsUIWindowData wd = null;
        if (NameToWindowData.TryGetValue(RsUIUtils.eRsWindowType_GetName(windowType), out wd) == true)
        {
            return this.GetWindow<T>(wd, windowType);
        }

        return null;
    }

    public List<RsUIWindowData> GetWindowDatasByPrefabName(string prefabName )
    {
        List<RsUIWindowData> list = new List<RsUIWindowData>();

        IDictionaryEnumerator iter = NameToWindowData.GetEnumerator();
        while (iter.MoveNext())
        {
            RsUIWindowData wd = iter.Value as RsUIWindowData;
            if (wd != null)
            {
                if(wd.PrefabName != null && wd.PrefabName.Contains(prefabName))
                {
                    list.Add(wd);
                }                   
            }
        }

        return list;
    }

    public bool IsHaveWindow(eRsWindowType windowType)
    {
        if (WindowDatas != null)
        {
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i].WindowType == windowType )
                {
                    if (WindowDatas[i].Inst != null)
                    {
                        return true;
                    }

                }
            }
        }
        return false;
    }

    public bool IsShowWindow(eRsWindowType windowType)
    {
        if (WindowDatas != null)
        {
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i].WindowType == windowType)
                {
                    if (WindowDatas[i].Inst != null)
                    {
                        if (WindowDatas[i].Inst.IsShowWindow == true)
                            return true;
                    }
                }
            }
        }

        return false;
    }

    public List<eRsWindowType> GetShowWindowList()
    {
        List<eRsWindowType> list = new List<eRsWindowType>();
        if (WindowDatas != null)
        {
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i].Inst != null)
                {
                    if (WindowDatas[i].Inst.IsShowWindow == true)
                        list.Add(WindowDatas[i].WindowType);
                }
            }
        }
        return list;
    }

    public bool IsShowWindowWithBatchProcessing(eRsWindowType windowType)
    {
        if (WindowDatas != null)
        {
            for (int i = 0; i < WindowDatas.Length; ++i)
            {
                if (WindowDatas[i].WindowType == windowType)
                {
                    if (WindowDatas[i].Inst != null)
                    {
                        if(RsUIWindow.mShowBatchWindows.ContainsKey(WindowDatas[i].Inst.GetInstanceID()) == true)
                            return true;

                        if(RsUIWindow.mHideBatchWindows.ContainsKey(WindowDatas[i].Inst.GetInstanceID()) == true)
                            return false;
                    }

                    if (WindowDatas[i].Inst != null)
                    {
                        if (WindowDatas[i].Inst.IsShowWindow == true)
                            return true;
                    }
                }
            }
        }

        return false;
    }

    //***************************
    // Packet
    //***************************      
    // begin_* ~ end_* 사이와 Task 사이에 Add 로 추가된 윈도우는 처리되지 않는다
    public void BeginShowHideBatchProcessing( string keyName)
    {        
        if( RsUIWindow.BeginShowHideBatchProcessing( keyName ) == true )
        {
            RsDebug.Log(eRsDebug.UIWindow, "RsUIGlobalWindowMgr.BeginShowHideBatchProcessing. [ {0} ]. Success", keyName);
            IsBatchProcessDoing = true;
        }
        else
        {
            RsDebug.LogWarning(eRsDebug.UIWindow, "RsUIGlobalWindowMgr.BeginShowHideBatchProcessing. [ {0} ]. Failed", keyName);
        }
    }

    public void EndShowHideBatchProcessing(string keyName, RsUIModeArgs batchEventArgs, bool useTask)
    {
        // begin_* ~ end_* 사이에 추가된 윈도우는 처리되지 않는다
        if (RsUIWindow.EndShowHideBatchProcessing(keyName) == true)
        {
            RsDebug.Log(eRsDebug.UIWindow, "RsUIGlobalWindowMgr.EndShowHideBatchProcessing. [ {0} ]. Success", keyName);

            // Before Event 처리
            if (OnEvent_ShowHideBatchProcessingBefore != null)
                OnEvent_ShowHideBatchProcessingBefore(keyName, batchEventArgs);

            // 리스트 캐싱
            Dictionary<int, RsUIWindow> hideWindows = new Dictionary<int, RsUIWindow>(RsUIWindow.mHideBatchWindows);
            Dictionary<int, RsUIWindow> showWindows = new Dictionary<int, RsUIWindow>(RsUIWindow.mShowBatchWindows);
            RsUIWindow.mShowBatchWindows.Clear();
            RsUIWindow.mHideBatchWindows.Clear();
            IsBatchProcessDoing = false;

            //-------------------------------------------------
            // 코루틴을 Task Group에 넣어줘서 확실히 
            // 코루틴 실행 전에 OnShowHideBatchProcessBefore/After 처리 할 수 있게 처리
            // Coroutine
            long batchingNumber = RsUIWindow.mUIStartBatchingNumber;
            RsUIWindow.mUIStartBatchingNumber++;

            RsTask_Enumerator task = new RsTask_Enumerator(_ShowHideBatchProcessing(batchingNumber, keyName, batchEventArgs, hideWindows, showWindows), 100);
            // TaskGroup에 태스크를 달아준 직후 코루틴으로 들어갈때까지 
            // 위의 명령어를 처리 못하면 문제가 발생 할 수 있으니 UITaskGroup의 Task만 후처리로 들어간다
            if( useTask == true && RsTask.Get.CanAddTask == true)
                RsTask.Get.AddTaskAtNext(new RsTask_CheckUIBatchingNumber(batchingNumber) );
            AddTaskAtNext(task);
        }
        else
        {
            RsDebug.LogWarning(eRsDebug.UIWindow, "RsUIGlobalWindowMgr.EndShowHideBatchProcessing. [ {0} ]. Failed", keyName);
        }
    }

    private bool AddTaskAtNext(RsTask_Base task)
    {
        if (UITaskGroup.CanAddTask == true)
        {
            return UITaskGroup.AddTaskAtNext(task);
        }
        else
        {
            if (UITaskGroup.Begin("UITaskGroup", null) == true)
            {
                UITaskGroup.AddTaskAtLast(task);
                UITaskGroup.Play("UITaskGroup");
                return true;
            }
            else
            {

            }
        }

        return false;
    }

    private IEnumerator _ShowHideBatchProcessing(long batchingNumber, string keyName, RsUIModeArgs args, Dictionary<int, RsUIWindow> hideWindows, Dictionary<int, RsUIWindow> showWindows)
    {
        RsUIModeArgs currentArgs = args;
        RsUIWindow.mUseShowHideBatchCoroutine = true;

        bool bHaveHideAction = false;
        // Hide
        if (hideWindows.Count > 0)
        {
            foreach (KeyValuePair<int, RsUIWindow> pair in hideWindows)
            {
                RsUIWindow window = pair.Value;
                if (window != null)
                {
                    RsUIWindow.CloseWindow(window);
                    if (window.CurUIState == RsUIWindow.UIState.HideAction)
                    {
                        bHaveHideAction = true;
                    }         
                }
            }
            yield return new WaitForEndOfFrame();

            if (bHaveHideAction == true)
            {
                // Hide Action Check
                bool HideActionFinish = false;
                float fElapsedSeconds = 0.0f;
                while (HideActionFinish == false)
                {
                    yield return null;
                    fElapsedSeconds += Time.fixedDeltaTime;

                    HideActionFinish = true;
                    foreach (KeyValuePair<int, RsUIWindow> pair in hideWindows)
                    {
                        RsUIWindow window = pair.Value;
                        if (window != null)
                        {
                            if (window.CurUIState == RsUIWindow.UIState.HideAction)
                            {
                                HideActionFinish = false;
                            }
                        }
                    }


                    if (fElapsedSeconds >= ShowHideBatchProcessing_MaxWaitSeconds)
                    {
                        string timeOverWindowNames = string.Empty;
                        foreach (KeyValuePair<int, RsUIWindow> pair in hideWindows)
                        {
                            RsUIWindow window = pair.Value;
                            if (window != null)
                            {
                                if (window.CurUIState == RsUIWindow.UIState.HideAction)
                                {
                                    timeOverWindowNames += string.Format("[ {0} ]", window.name);
                                }
                            }
                        }
#if UNITY_EDITOR
                        RsDebug.LogWarning(eRsDebug.UIWindow, string.Format("RsUIGlobalWindowMgr session[{0}] time over [{1}]!!!!", keyName, timeOverWindowNames));
#endif
                        HideActionFinish = true;
                        break;
                    }
                }
            }
        }

        // show post processing
        {
            // 먼저 보여준다
            foreach (KeyValuePair<int, RsUIWindow> pair in showWindows)
            {
                RsUIWindow window = pair.Value;

                RsUIWindow.ShowWindow(window);
            }

            // 각 윈도우에 처리
            foreach (KeyValuePair<int, RsUIWindow> pair in showWindows)
            {
                RsUIWindow window = pair.Value;
                window.OnShowBatchProcessing(keyName, currentArgs );
            }

            // After Event 처리
            if (OnEvent_ShowHideBatchProcessingAfter != null)
                OnEvent_ShowHideBatchProcessingAfter(keyName, currentArgs);
        }

        yield return new WaitForEndOfFrame();
        RsUIWindow.mUseShowHideBatchCoroutine = false;
        if (RsUIWindow.mUICompleteBatchingNumber < batchingNumber)
            RsUIWindow.mUICompleteBatchingNumber = batchingNumber;
    }

    // Login 방식/ 플랫폼에 따라 UI 표기 여부 처리
    public static eRsUILimitOption BuildLimitOption
    {
        get
        {
            if (mInitBuildLimitOption == false)
            {
                mBuildLimitOption = 0;
                mBuildLimitOption |= eRsUILimitOption.AOS;

                if (RsPlatformMgr.Get.IsIdpDevice)
                {
                    mBuildLimitOption |= eRsUILimitOption.LoginDevice;
                }
                else if (RsPlatformMgr.Get.IsIdpKakao2)
                {
                    mBuildLimitOption |= eRsUILimitOption.LoginKakao;
                }
                else
                {
                    mBuildLimitOption |= eRsUILimitOption.Local;
                }

                mInitBuildLimitOption = true;
            }
            return mBuildLimitOption;
        }
    }

    public bool IsCheckLimitOption(eRsWindowType windowType)
    {
        RsUIWindowData wd = null;
        if (NameToWindowData.TryGetValue(RsUIUtils.eRsWindowType_GetName(windowType), out wd) == true)
        {
            return IsCheckLimitOption(wd.LimitOptionOr);
        }
        return false;
    }

    public bool IsCheckLimitOption(eRsUIMode modeType)
    {
        RsUIModeData md = null;
        if(NameToModeData.TryGetValue(RsUIUtils.eRsUIMode_GetName(modeType),out md)== true)
        {
            if (IsCheckLimitOption(md.LimitOptionOr))
            {
                return true;
            }

            foreach (RsUIModeWindowInfo windowInfo in md.ShowWindowInfos)
            {
                if (windowInfo.WindowType == eRsWindowType.None)
                    continue;

                if (windowInfo.IsDefaultShow == false)
                    continue;

                if (IsCheckLimitOption(windowInfo.WindowType))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool IsCheckLimitOption(eRsUILimitOption option)
    {

        if ((BuildLimitOption & option) != 0)
        {
            if (OnEvent_CheckedLimitOption != null)
                OnEvent_CheckedLimitOption(BuildLimitOption & option);

            return true;
        }
        return false;
    }
}
