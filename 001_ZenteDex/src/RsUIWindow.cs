/*
 * Base class for UI windows that runs a four-state show/hide cycle and plays the tweens of every
 * RsUITweenAnimPlayer beneath it. It waits in a coroutine for the longest of those tweens before
 * finishing. Every state change goes through ChangeState, which raises the static
 * OnWindowStateChanged event so outside code can track windows. While batch mode is on, ShowWindow
 * and CloseWindow only record requests in static dictionaries keyed by instance ID, and a later
 * request for the same window replaces the earlier one. Subclasses hook in through the protected
 * virtual methods and the inspector event lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 모든 UI 창의 기초 클래스.
/// 열기: OnShowBefore -> 활성화 -> ShowAction -> OnShowAfter -> (트윈 완료) Show -> OnShowActionFinish
/// 닫기: OnHideBefore -> HideAction -> OnHideActionStart -> (트윈 완료) 비활성화 -> Hide -> OnHideAfter
/// Begin/EndShowHideBatchProcessing 사이의 열기/닫기 요청은 모아 두었다가 RsUIGlobalWindowMgr가 한 번에 처리한다.
/// </summary>
public class RsUIWindow : NguiDataContext
{
    public enum UIState
    {
        Hide,
        ShowAction,
        Show,
        HideAction,
    }

    [Flags]
    public enum eRsWindowOptions
    {
        None = 0,
    }

    //***************************
    // static : 상태 변경 이벤트, 배치 처리
    //***************************
    public static event Action<RsUIWindow, eRsWindowType, UIState, UIState> OnWindowStateChanged = null;

    /// <summary>
    /// True between a successful Begin and the matching End; while set, show and close requests are
    /// only queued.
    /// </summary>
    public static bool mUseShowHideBatchProcessing = false;
    public static bool mUseShowHideBatchCoroutine = false;
    public static long mUIStartBatchingNumber = 1;
    public static long mUICompleteBatchingNumber = 0;
    /// <summary>
    /// Pending show requests keyed by GetInstanceID. A window is never in both this and
    /// mHideBatchWindows, because each request removes the window from the other dictionary.
    /// </summary>
    public static Dictionary<int, RsUIWindow> mShowBatchWindows = new Dictionary<int, RsUIWindow>();
    public static Dictionary<int, RsUIWindow> mHideBatchWindows = new Dictionary<int, RsUIWindow>();
    /// <summary>
    /// Name that opened the current batch, compared in EndShowHideBatchProcessing.
    /// </summary>
    private static string mBatchKeyName = null;

    /// <summary>
    /// 배치가 이미 열려 있으면 false: 바깥 배치가 안쪽 요청까지 모아서 처리한다.
    /// </summary>
    public static bool BeginShowHideBatchProcessing(string keyName)
    {
        if (mUseShowHideBatchProcessing)
            return false;

        mUseShowHideBatchProcessing = true;
        mBatchKeyName = keyName;
        return true;
    }

    /// <summary>
    /// 연 이름과 같은 이름으로만 닫힌다.
    /// </summary>
    public static bool EndShowHideBatchProcessing(string keyName)
    {
        // A mismatched name returns false and leaves the batch open, so a nested caller cannot end
        // the outer batch.
        if (!mUseShowHideBatchProcessing || mBatchKeyName != keyName)
            return false;

        mUseShowHideBatchProcessing = false;
        mBatchKeyName = null;
        return true;
    }

    public static void ShowWindow(RsUIWindow window)
    {
        if (window != null)
            window.ShowWindow();
    }

    public static void CloseWindow(RsUIWindow window)
    {
        if (window != null)
            window.CloseWindow();
    }

    /// <summary>
    /// 배치와 트윈 없이 즉시 닫는다.
    /// </summary>
    public static void ForceCloseWindow(RsUIWindow window)
    {
        if (window == null)
            return;

        // Drops any queued request so it cannot act on this window later.
        int id = window.GetInstanceID();
        mShowBatchWindows.Remove(id);
        mHideBatchWindows.Remove(id);

        // Stops a pending show or hide wait so it cannot finish after the forced close.
        window.StopAction();
        // A visible window still goes through the hide hooks and state changes, so subclasses see
        // a normal close without the tween delay.
        if (window.mUIState == UIState.Show || window.mUIState == UIState.ShowAction)
        {
            window.OnHideBefore();
            window.ChangeState(UIState.HideAction);
            window.OnHideActionStart();
        }

        if (window.mUIState == UIState.HideAction)
        {
            // Hide tweens jump to their end values, and the window then deactivates and runs its
            // hide-after hooks and events.
            window.OnTweenPlayHideAction(true);
            window.FinishHideAction();
        }
        else
        {
            // An already hidden window is only deactivated, and no hooks run.
            window.gameObject.SetActive(false);
        }
    }

    //***************************
    // 창 정보
    //***************************
    public eRsWindowType MyWindowType;
    public eRsUILimitOption MyLimitOption;

    [NonSerialized]
    public string CustomSubState = string.Empty;
    [NonSerialized]
    public string CustomSubStateByUIMode = string.Empty;

    public List<EventDelegate> eventUpdateInfo = new List<EventDelegate>();
    public List<EventDelegate> eventShowBefore = new List<EventDelegate>();
    public List<EventDelegate> eventHideAfter = new List<EventDelegate>();

    /// <summary>
    /// Starts as Hide and is changed only through ChangeState.
    /// </summary>
    private UIState mUIState = UIState.Hide;
    /// <summary>
    /// Set in Awake, so it tells whether this GameObject has ever been active.
    /// </summary>
    private bool mIsAwake = false;
    private Coroutine mActionCoroutine = null;
    private Camera mAttachCamera = null;
    private Transform mTransform = null;
    private UIPanel mBasePanel = null;
    /// <summary>
    /// Collected once, including inactive children, so players added later are not picked up.
    /// </summary>
    private RsUITweenAnimPlayer[] mTweenPlayers = null;

    public UIState CurUIState { get { return mUIState; } }

    public bool IsShowWindow { get { return mUIState == UIState.Show || mUIState == UIState.ShowAction; } }

    public bool IsShowState { get { return IsShowWindow; } }

    public Transform MyTransform
    {
        get
        {
            if (mTransform == null)
                mTransform = transform;
            return mTransform;
        }
    }

    public UIPanel basePanel
    {
        get
        {
            if (mBasePanel == null)
                mBasePanel = gameObject.GetComponent<UIPanel>();
            return mBasePanel;
        }
    }

    private RsUITweenAnimPlayer[] TweenPlayers
    {
        get
        {
            if (mTweenPlayers == null)
                mTweenPlayers = gameObject.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
            return mTweenPlayers;
        }
    }

    /// <summary>
    /// The window waits for its slowest player. For example, players of 0.3 and 0.5 seconds make
    /// the wait 0.5 seconds.
    /// </summary>
    public float WidgetShowActionTotalDuration
    {
        get
        {
            float duration = 0f;
            foreach (RsUITweenAnimPlayer player in TweenPlayers)
            {
                if (player != null)
                    duration = Mathf.Max(duration, player.WindowShowTotalDuration);
            }
            return duration;
        }
    }

    public float WidgetHideActionTotalDuration
    {
        get
        {
            float duration = 0f;
            foreach (RsUITweenAnimPlayer player in TweenPlayers)
            {
                if (player != null)
                    duration = Mathf.Max(duration, player.WindowHideTotalDuration);
            }
            return duration;
        }
    }

    //***************************
    // Unity
    //***************************
    void Awake()
    {
        mIsAwake = true;
        OnAwakeUI();
    }

    void Start()
    {
        OnStartUI();
    }

    void Update()
    {
        // Hidden windows skip OnUpdateUI, while opening, open and closing windows all update.
        if (mUIState != UIState.Hide)
            OnUpdateUI();
    }

    void OnDestroy()
    {
        // Removes queued requests so a destroyed window is never processed by a later batch.
        int id = GetInstanceID();
        mShowBatchWindows.Remove(id);
        mHideBatchWindows.Remove(id);
        OnDestroyUI();
    }

    //***************************
    // 재정의 함수
    //***************************
    protected virtual void OnAwakeUI() { }
    protected virtual void OnStartUI() { }
    protected virtual void OnShowBefore() { }
    protected virtual void OnShowAfter() { }
    protected virtual void OnShowActionFinish() { }
    protected virtual void OnHideBefore() { }
    protected virtual void OnHideActionStart() { }
    protected virtual void OnHideAfter() { }
    protected virtual void OnUpdateUI() { }
    protected virtual void OnDestroyUI() { }

    /// <summary>
    /// 배치 처리로 열린 창마다, 모든 창이 열린 뒤에 호출된다.
    /// </summary>
    public virtual void OnShowBatchProcessing(string keyName, RsUIModeArgs args) { }

    //***************************
    // 열기/닫기
    //***************************
    public void ShowWindow()
    {
        // A queued show cancels a queued close for the same window, so the last request in a batch
        // wins.
        if (mUseShowHideBatchProcessing)
        {
            int id = GetInstanceID();
            mHideBatchWindows.Remove(id);
            mShowBatchWindows[id] = this;
            return;
        }

        // Showing a window that is already open or opening does nothing, so the show hooks never
        // run twice.
        if (IsShowWindow)
            return;

        // A window that was never activated is woken through HideForAccess first, so OnAwakeUI
        // runs before OnShowBefore.
        if (!mIsAwake)
            HideForAccess();

        StopAction();
        OnShowBefore();
        EventDelegate.Execute(eventShowBefore);

        // Activation comes after OnShowBefore and the eventShowBefore delegates, so those run
        // while the object may still be inactive.
        gameObject.SetActive(true);
        ApplySubState(true);
        ChangeState(UIState.ShowAction);
        OnShowAfter();

        OnTweenPlayShowAction(false);
        float duration = WidgetShowActionTotalDuration;
        // If a parent is inactive the coroutine cannot start, so the show finishes at once. It
        // also finishes at once when there are no tweens.
        if (duration > 0f && gameObject.activeInHierarchy)
            mActionCoroutine = StartCoroutine(_WaitAction(duration, true));
        else
            FinishShowAction();
    }

    public void CloseWindow()
    {
        if (mUseShowHideBatchProcessing)
        {
            int id = GetInstanceID();
            mShowBatchWindows.Remove(id);
            mHideBatchWindows[id] = this;
            return;
        }

        // Closing a window that is hidden or already closing does nothing.
        if (!IsShowWindow)
            return;

        StopAction();
        OnHideBefore();

        ChangeState(UIState.HideAction);
        OnHideActionStart();
        // Sub states switch to their hidden form after OnHideActionStart has run.
        ApplySubState(false);

        OnTweenPlayHideAction(false);
        float duration = WidgetHideActionTotalDuration;
        if (duration > 0f && gameObject.activeInHierarchy)
            mActionCoroutine = StartCoroutine(_WaitAction(duration, false));
        else
            FinishHideAction();
    }

    /// <summary>
    /// 창을 한 번 깨워(OnAwakeUI) 접근할 수 있게 한 뒤 훅 없이 숨김 상태로 둔다.
    /// </summary>
    public void HideForAccess()
    {
        // Activating then deactivating triggers Awake once, while an already awake window is only
        // deactivated. No show or hide hooks run, but ChangeState may still raise
        // OnWindowStateChanged.
        StopAction();
        if (!mIsAwake)
            gameObject.SetActive(true);

        gameObject.SetActive(false);
        ChangeState(UIState.Hide);
    }

    public void AttachToCamera(Camera targetCamera)
    {
        mAttachCamera = targetCamera;
        if (targetCamera == null)
            return;

        // Reparents under the camera with an identity local transform and moves the whole
        // hierarchy to the camera's layer.
        MyTransform.parent = targetCamera.transform;
        MyTransform.localPosition = Vector3.zero;
        MyTransform.localRotation = Quaternion.identity;
        MyTransform.localScale = Vector3.one;
        RsUtil.SetLayerRecursively(gameObject, targetCamera.gameObject.layer);
    }

    public void EventExecuteUpdateInfo()
    {
        EventDelegate.Execute(eventUpdateInfo);
    }

    /// <summary>
    /// 창의 위젯 영역이 카메라 밖으로 나가면 안으로 밀어 넣는다.
    /// </summary>
    public void SetRestrictInCamera()
    {
        // Falls back to RsCamera.mHudCamera when no camera has been attached.
        Camera cam = (mAttachCamera != null) ? mAttachCamera : RsCamera.mHudCamera;
        if (cam == null)
            return;

        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(MyTransform);
        // Viewport corners (0,0) and (1,1) converted to world space give the visible rectangle
        // that the widget bounds are compared against.
        Vector3 min = cam.ViewportToWorldPoint(Vector3.zero);
        Vector3 max = cam.ViewportToWorldPoint(Vector3.one);

        Vector3 offset = Vector3.zero;
        // Each axis shifts by the overflow on one side only. For example, a bounds min.x of -1.2
        // against a limit of -1.0 shifts the window right by 0.2. When the bounds are wider than
        // the view, the min side is used.
        if (bounds.min.x < min.x) offset.x = min.x - bounds.min.x;
        else if (bounds.max.x > max.x) offset.x = max.x - bounds.max.x;
        if (bounds.min.y < min.y) offset.y = min.y - bounds.min.y;
        else if (bounds.max.y > max.y) offset.y = max.y - bounds.max.y;

        MyTransform.position += offset;
    }

    protected void OnTweenPlayShowAction(bool instant)
    {
        foreach (RsUITweenAnimPlayer player in TweenPlayers)
        {
            if (player != null)
                player.Play_Window_ShowAction(instant);
        }
    }

    protected void OnTweenPlayHideAction(bool instant)
    {
        foreach (RsUITweenAnimPlayer player in TweenPlayers)
        {
            if (player != null)
                player.Play_Window_HideAction(instant);
        }
    }

    //***************************
    // 내부
    //***************************
    private void ChangeState(UIState newState)
    {
        UIState prevState = mUIState;
        mUIState = newState;

        // The event fires only on real transitions, so setting the same state again is silent.
        if (prevState != newState && OnWindowStateChanged != null)
            OnWindowStateChanged(this, MyWindowType, prevState, newState);
    }

    private void StopAction()
    {
        if (mActionCoroutine != null)
        {
            StopCoroutine(mActionCoroutine);
            mActionCoroutine = null;
        }
    }

    private IEnumerator _WaitAction(float duration, bool show)
    {
        yield return new WaitForSeconds(duration);

        // Cleared first so a StopAction called from the finish hooks does not target this ending
        // coroutine.
        mActionCoroutine = null;
        if (show)
            FinishShowAction();
        else
            FinishHideAction();
    }

    private void FinishShowAction()
    {
        ChangeState(UIState.Show);
        OnShowActionFinish();
    }

    private void FinishHideAction()
    {
        // Deactivation happens before the Hide state change and hooks, so OnHideAfter and
        // eventHideAfter run on an inactive object.
        gameObject.SetActive(false);
        ChangeState(UIState.Hide);
        OnHideAfter();
        EventDelegate.Execute(eventHideAfter);
    }

    /// <summary>
    /// 창과 그 아래의 서브 상태를 창 열기/닫기 상태로 바꾼다. 창 자신의 서브 상태는 지정된 CustomSubState를 먼저 따른다.
    /// </summary>
    private void ApplySubState(bool show)
    {
        // CustomSubState takes priority, and CustomSubStateByUIMode is used only when
        // CustomSubState is empty.
        string custom = !string.IsNullOrEmpty(CustomSubState) ? CustomSubState : CustomSubStateByUIMode;

        RsUISubState[] subStates = gameObject.GetComponentsInChildren<RsUISubState>(true);
        foreach (RsUISubState subState in subStates)
        {
            if (subState == null || subState.IgnoreWindowShowHideAction)
                continue;

            // The custom name applies only to the window's own sub state, only on show, and only
            // if that sub state recognizes the name. Every other case follows the plain show or
            // hide rule.
            if (show && subState.gameObject == gameObject && !string.IsNullOrEmpty(custom) && subState.IsSubStateName(custom))
                subState.SetState(custom);
            else if (show)
                subState.SetStateByWindowShow();
            else
                subState.SetStateByWindowHide();
        }
    }
}
