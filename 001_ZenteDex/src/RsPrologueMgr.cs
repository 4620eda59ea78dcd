using UnityEngine;
using System.Collections.Generic;

public class RsPrologueMgr : MonoBehaviour
{
    private static RsPrologueMgr m_instance;
    private static bool m_IsAllowMake = true;
    public static bool IsInstancing
    {
        get { return (null != m_instance) ? true : false; }
    }

    public static RsPrologueMgr Get
    {
        get
        {
            if (null == m_instance && m_IsAllowMake)
            {
                GameObject prefab = RsUtil.ResourcesLoad("Singleton/PrologueManager", eBundleNameType.Singleton_Prologue) as GameObject;
                var InstGameObj = GameObject.Instantiate(prefab) as GameObject;

                GameObject.DontDestroyOnLoad(InstGameObj);

#if UNITY_EDITOR
                InstGameObj.name = "_Singleton_PrologueManager";
#endif
                m_instance = InstGameObj.GetComponent<RsPrologueMgr>();
            }

            return m_instance;
        }
    }

    public static bool isPrologue
    {
        get
        {
            if (true == IsInstancing)
            {
                if (true == RsGlobalGameStatusMgr.IsInstancing)
                {
                    eRsGameStatus status = RsGlobalGameStatusMgr.Get.CurrentStatus;

                    return (status == eRsGameStatus.Prologue || status == eRsGameStatus.Prologue_AfterCreateAccount);
                }
            }

            return false;
        }
    }

    public static bool isPrologueLoadingWaiting = false;

    public Camera m_tk2dCamera;
    public Camera m_uiCamera;

    public RsUIWindowPrefab m_PrologueWindowPrefab;
    public int m_CreateAccountStepNumber;

    public string m_CharPosSlotName = string.Empty;
    public string m_NpcPosSlotName = string.Empty;
    public float m_SkipTimeScale = 2f;
    public string NickName { get; set; }

    public RsPrologueStep[] m_StepList;

    public bool m_UseSkip;

    private void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        SetSkip(false);
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    private void OnDestroy()
    {
        SetSkip(false);
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    private Dictionary<string, RsPrologueAnim> m_pool = new Dictionary<string, RsPrologueAnim>();

    private int m_nStep;
    private RsPrologueStep m_curStep;
    private RsPrologueAnim m_curAnim;
    private List<RsPrologueAnim> m_PrologueAnimList = new List<RsPrologueAnim>();
    private bool m_isAnimPlaying;

    private float m_fPlayTime;
    private bool m_isLoaded;

    private bool m_isTouchBlocked;

    private bool m_isSkip;
    private Vector3 m_posChar = Vector3.zero;
    private Vector3 m_posNpc = Vector3.zero;

    RsUIWindowPrologue m_PrologueWindow;
    public static RsUIWindowPrologue WindowPrologue
    {
        get
        {
            if (false == IsInstancing)
                return null;

            return Get.m_PrologueWindow;
        }
    }

    public void LoadPrologue()
    {
        if (m_isLoaded)
            return;

        m_PrologueAnimList.Clear();

        if (m_StepList != null)
        {
            for (int index = 0; index < m_StepList.Length; ++index)
            {
                if ( null != m_StepList[index] )
                {
                    if (null == m_StepList[index].m_PrologueAnim)
                    {
                        m_PrologueAnimList.Add(null);
                        continue;
                    }

                    GameObject spawnGO = GameObject.Instantiate(m_StepList[index].m_PrologueAnim.gameObject) as GameObject;

					Transform spawnTF = spawnGO.transform;
					spawnTF.parent = null != m_tk2dCamera ? m_tk2dCamera.transform : null;
					spawnTF.localPosition = Vector3.zero;
					spawnTF.localScale = Vector3.one;

                    RsPrologueAnim anim = spawnGO.GetComponent<RsPrologueAnim>();
                    m_PrologueAnimList.Add(anim);

					RsUtil.SetActive(spawnGO, false);
                }
            }
        }

        if (null != m_uiCamera && null != m_PrologueWindowPrefab)
        {
            m_PrologueWindow = m_PrologueWindowPrefab.GetWindow<RsUIWindowPrologue>(m_uiCamera);
        }

        m_isLoaded = true;
    }

    public static void SafeDestroy()
    {
        GameObject.Destroy(m_instance.gameObject);
    }

    void LateUpdate()
    {
        if (null == m_curStep)
            return;

        UpdateSkip();

        if (m_isTouchBlocked)
        {
            m_fPlayTime += Time.deltaTime;

            if (m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch))
            {
                switch (m_curStep.m_TouchBlockType)
                {
                    case RsPrologueStep.eTouchBlock.AnimationEnd:
                        if (false == m_isAnimPlaying)
                        {
                            m_isTouchBlocked = false;
                            UpdateTouchBlockUI();
                        }
                        break;
                    case RsPrologueStep.eTouchBlock.CustomTime:
                        if (m_curStep.m_CustomTouchBlockTime <= m_fPlayTime)
                        {
                            m_isTouchBlocked = false;
                            UpdateTouchBlockUI();
                        }
                        break;
                    default:
                        m_isTouchBlocked = false;
                        UpdateTouchBlockUI();
                        break;
                }
            }
        }

        if (false == m_isTouchBlocked)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch))
                {
                    PlayNextPrologueStep();
                }
            }
        }
    }

    public void PlayPrologue()
    {
        LoadPrologue();

        PlayPrologueStep(0);

        if (null != WindowPrologue)
        {
            WindowPrologue.ResetEventObject();
        }
    }

    public void PlayLoadingHome()
    {
        LoadPrologue();

        if (m_StepList == null)
            return;

        for (int index = 0; index < m_StepList.Length; index++)
        {
            if (m_StepList[index] != null)
            {
                if (m_StepList[index].m_isLoading)
                    PlayPrologueStep(index);
            }
        }
    }

    public void PlayNextPrologueStep()
    {
        if (m_nStep == m_CreateAccountStepNumber && RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Prologue)
        {
            if (null != m_tk2dCamera)
                m_tk2dCamera.enabled = false;

            HidePrologue();
            RsUIWindow.CloseWindow(WindowPrologue);
            RsUIMode.Init(eRsUIMode.AccountCreate);
            RsUIMode.Begin(eRsUIMode.AccountCreate, RsUIMode.eOption.useWindowTask);
        }
        else
        {
            PlayPrologueStep(m_nStep + 1);
        }
    }

    private void PlayPrologueStep(int stepNum)
    {
        bool isSkip = m_isSkip;

        HidePrologue();

        if (stepNum < 0 || m_StepList.Length <= stepNum)
        {
            // A step the prologue lacks (its art is not here) goes on to what the steps lead to: account creation, then the room.
            if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Prologue) { m_nStep = m_CreateAccountStepNumber; PlayNextPrologueStep(); }
            else if (null != WindowPrologue) WindowPrologue.BeginLoading(new RsPrologueStep(), m_posChar, m_posNpc);
            return;
        }

        if (null != m_tk2dCamera)
            m_tk2dCamera.enabled = true;

        m_nStep = stepNum;
        RsPrologueStep step = m_StepList[stepNum];
        RsPrologueAnim anim = m_PrologueAnimList[stepNum];

        if (step == null)
            return;

        m_curAnim = anim;
        m_fPlayTime = 0;
        if (null != m_curAnim)
        {
            RsUtil.SetActive(m_curAnim, true);

            m_isAnimPlaying = true;

            m_curAnim.InitAnimControl();
            m_curAnim.SetAniState(step.m_AnimName);
            m_curAnim.SetEventAniComplete(new RsSkelAnimControl._OnAniComplete(OnAniComplete));
        }

        if (step.m_isLoading)
        {
            if (null != m_curAnim)
            {
                m_posChar = m_curAnim.GetSlotPosition(m_CharPosSlotName, step.m_AnimName);
                m_posNpc = m_curAnim.GetSlotPosition(m_NpcPosSlotName, step.m_AnimName);
            }

            if (null != WindowPrologue)
            {
                WindowPrologue.BeginLoading(step, m_posChar, m_posNpc);
            }
        }

        if (step.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch))
        {
            m_isTouchBlocked = true;
        }

        SetSkip(isSkip);

        m_curStep = step;

        UpdateTouchBlockUI();
    }

    private void HidePrologue()
    {
        if (null != m_curAnim)
        {
            RsUtil.SetActive(m_curAnim, false);
            m_curAnim.RemoveEventAniComplete(new RsSkelAnimControl._OnAniComplete(OnAniComplete));
        }

        m_curAnim = null;
        m_curStep = null;
        m_isTouchBlocked = false;

        SetSkip(false);
        UpdateTouchBlockUI();
    }

    void UpdateTouchBlockUI()
    {
        if (null != WindowPrologue)
        {
            if (null == m_curStep || false == m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch))
            {
                WindowPrologue.SetActiveTouchObject(false);
            }
            else
            {
                WindowPrologue.SetActiveTouchObject(!m_isTouchBlocked);
            }
        }
    }

    void OnAniComplete()
    {
        if (m_isAnimPlaying)
        {
            m_isAnimPlaying = false;

            if (m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.AnimationEnd))
            {
                PlayNextPrologueStep();
            }
        }
    }

    private void SetSkip(bool state)
    {
        if (false == m_UseSkip)
        {
            Time.timeScale = 1f;
            RsDebug.Log("NoUseSkip : " + state);
            return;
        }

        if (m_isSkip != state)
        {
            Debug.Log("SetSkip : " + state);
        }
        m_isSkip = state;
        Time.timeScale = state ? m_SkipTimeScale : 1f;
    }

    bool m_pressed = false;
    float m_pressTime = 0;
    void UpdateSkip()
    {
        var skipConstPressState = true;

        if (m_curStep == null)
            return;

        if (m_curStep.m_isLoading)
            return;

        bool isPressed = skipConstPressState == Input.GetMouseButton(0);

        if (false == m_isSkip)
        {
            if (false == m_pressed)
            {
                if (isPressed)
                {
                    m_pressTime = Time.realtimeSinceStartup;
                    m_pressed = true;
                }
            }
            else
            {
                if (false == isPressed)
                {
                    m_pressed = false;
                }
                else
                {
                    if (false == m_isSkip && 0.15f < Time.realtimeSinceStartup - m_pressTime)
                    {
                        SetSkip(true);
                    }
                }
            }
        }
        else
        {
            if (false == isPressed)
            {
                m_pressed = false;
                SetSkip(false);
            }
            else
            {
                SetSkip(true);
            }
        }
    }
}
