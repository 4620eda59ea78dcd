/*
 * Speech balloon window handed out from a pool by RsUIGlobalDialogMgr. Init hides the name, title
 * and dialog parts. SetName and SetDialogText fill them in. SetDialogText also turns the colliders
 * on only when a click handler is given, and arms an optional timer that Update uses to hide the
 * dialog. Hiding the window clears the handler and returns the object to the manager.
 * SetPanelDepth lets the manager reorder balloons by depth.
 */
using System.Collections.Generic;
using UnityEngine;


public class RsUIWindowBalloonDialog : RsUIWindow
{
    #region Inspector
    public UILabel Label_Name;
    public UILabel Label_Title;
    public UILabel Label_Dialog;
    public RsUIChildWidgetAlign Align;

    public RsUITweenAnimPlayer Dialog_TweenPlayer;
    public RsUISubState Dialog_SubState;

    /// <summary>
    /// List Panel은 Depth Sorting을 위함...
    /// </summary>
    protected List<UIPanel> PanelList;

    /// <summary>
    /// float.MaxValue is the marker for no automatic hide.
    /// </summary>
    protected float AutoHideDialogDuration = float.MaxValue;
    protected bool AutoHideDialog = false;
    /// <summary>
    /// Seconds since the current message was set. Update counts it up only while AutoHideDialog is
    /// true.
    /// </summary>
    protected float ElapsedDailogSeconds = 0.0f;

    /// <summary>
    /// Collider 활성화 처리
    /// </summary>
    protected Collider[] MyColliders;
    protected Collider2D[] MyCollider2Ds;

    /// <summary>
    /// Set by Init. It tells the manager which prefab this instance came from.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public RsUIGlobalDialogMgr.ePrefabKind PrefabKind;
    #endregion // Inspector


    #region Properties
    public bool IsSpawned { get; set; }
    #endregion //Properties


    #region Methods
    protected override void OnAwakeUI()
    {
        // Inactive panels are collected too, so panels hidden at awake still take part in depth
        // reordering.
        UIPanel[] panelArr = base.gameObject.GetComponentsInChildren<UIPanel>(true);
        PanelList = new List<UIPanel>(panelArr);

        if (PanelList.Count > 1)
        {
            // Sorting by depth, lowest first, lets SetPanelDepth renumber the panels without
            // changing their relative order.
            PanelList.Sort
            (
                delegate (UIPanel left, UIPanel right)
                {
                    return left.depth.CompareTo(right.depth);
                }
            );
        }

        // Colliders are cached once here, so SettingCollider only covers the colliders present at
        // awake.
        MyColliders = base.GetComponentsInChildren<Collider>(true);
        MyCollider2Ds = base.GetComponentsInChildren<Collider2D>(true);
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // The click handler is dropped before despawning, so a reused balloon does not call an old
        // handler.
        OnClickFunc = null;
        // 숨기는 순간 무조건 Despawn
        if(RsUIGlobalDialogMgr.Get != null)
            RsUIGlobalDialogMgr.Get.Despawn_Dialog(this);
    }


    public void Init(RsUIGlobalDialogMgr.ePrefabKind kind)
    {
        PrefabKind = kind;

        // A balloon starts with no name, no title and no dialog until the Set methods are called.
        Label_Name.gameObject.SetActive(false);
        Label_Title.gameObject.SetActive(false);

        Dialog_TweenPlayer.gameObject.SetActive(false);
    }

    public void SetName(string charName, string title, bool withAlign = true)
    {
        // A label is shown only if its text is non-empty, the local DB exists and the Title_Show
        // game option is on. Otherwise it is blanked and hidden.
        if (string.IsNullOrEmpty(charName) == true ||
            RsGlobalLocalDBMgr.IsInstancing == false ||
            RsGlobalLocalDBMgr.Get.GameOption.Title_Show == false)
        {
            Label_Name.text = string.Empty;
            Label_Name.gameObject.SetActive(false);
        }
        else
        {
            Label_Name.gameObject.SetActive(true);
            Label_Name.text = charName;
        }

        if (string.IsNullOrEmpty(title) == true ||
            RsGlobalLocalDBMgr.IsInstancing == false ||
            RsGlobalLocalDBMgr.Get.GameOption.Title_Show == false)
        {
            Label_Title.text = string.Empty;
            Label_Title.gameObject.SetActive(false);
        }
        else
        {
            Label_Title.gameObject.SetActive(true);
            Label_Title.text = title;
        }

        // Callers that set the dialog text next can pass false and realign once later.
        if (withAlign)
            Align.ReAlign();
    }

    _Dialog_OnClick OnClickFunc;

    /// <summary>
    ///
    /// </summary>
    /// <param name="duration"> 이 값이 float.MaxValue 가 아니면 이 시간 후 자동으로 Hide 처리한다. </param>
    public void SetDialogText(eRsUISubState subState, string msg, float duration = float.MaxValue, _Dialog_OnClick onClick = null)
    {
        OnClickFunc = onClick;
        // With no click handler the colliders are turned off, so the balloon does not take clicks.
        SettingCollider(onClick == null ? false : true);

        if (Dialog_SubState != null)
        {
            Dialog_SubState.SetState(subState, false);
        }

        AutoHideDialogDuration = duration;
        // Any duration other than float.MaxValue arms the timer. For example, 3 hides the dialog
        // after about 3 seconds.
        if (AutoHideDialogDuration == float.MaxValue)
        {
            AutoHideDialog = false;
        }
        else
        {
            AutoHideDialog = true;
        }

        // hide -> 시간 체크 리셋
        ElapsedDailogSeconds = 0.0f;

        if (string.IsNullOrEmpty(msg))
        {
            // An empty or null message hides the dialog part and leaves the previous text in
            // place.
            Dialog_TweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable, false, false);
        }
        else
        {
            // show -> show animation
            Dialog_TweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable, true, true);

            // 새로운 메시지로 갱신
            Label_Dialog.text = msg;
            Align.ReAlign();

            // ReShow
            Dialog_TweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable, true, true);
            Dialog_TweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable, false, false);
        }
    }

    private void SettingCollider(bool enable)
    {
        for (int i = 0; i < MyColliders.Length; i++)
        {
            if (MyColliders[i] != null)
                MyColliders[i].enabled = enable;
        }

        for (int i = 0; i < MyCollider2Ds.Length; i++)
        {
            if (MyCollider2Ds[i] != null)
                MyCollider2Ds[i].enabled = enable;
        }
    }

    /// <summary>
    /// 외부에서 Depth를 재정렬 시켜줄때 사용
    /// </summary>
    public void SetPanelDepth(ref int depth)
    {
        // Gives the panels consecutive depths and moves the caller's counter past them. For
        // example, depth 10 with two panels sets 10 and 11 and leaves depth at 12.
        foreach (UIPanel panel in PanelList)
        {
            panel.depth = depth++;
        }
    }

    public void CloseBalloon(bool instant)
    {
        if (instant)
        {
            // The instant path runs the hide cleanup and despawn directly, without going through
            // RsUIWindow.CloseWindow.
            OnHideAfter();
        }
        else
        {
            RsUIWindow.CloseWindow(this);
        }
    }



    #endregion // Methods

    #region Unity Callbacks
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        if (AutoHideDialog)
        {
            ElapsedDailogSeconds += Time.deltaTime;
            // Only the dialog part is hidden when time runs out. The balloon window stays up, and
            // the timer stops until the next SetDialogText.
            if (ElapsedDailogSeconds > AutoHideDialogDuration)
            {
                // 시간 끝, 감춤
                Dialog_TweenPlayer.SetSelfTweenAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable, false, false);
                ElapsedDailogSeconds = 0.0f;
                AutoHideDialog = false;
            }
        }
    }

    /// <summary>
    /// LateUpdate is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void LateUpdate()
    {
    }

    #endregion // Unity Callbacks

    #region GameObjectPool Callbacks
    /// <summary>
    /// Pool callbacks. IsSpawned follows whether this instance is currently out of the pool.
    /// </summary>
    public void OnSpawned()
    {
        IsSpawned = true;
    }

    public void OnDespawned()
    {
        IsSpawned = false;
    }
    #endregion //GameObjectPool Callbacks

    
    public void OnClick_Dialog()
    {
        if(OnClickFunc != null)
            OnClickFunc();
    }

    public delegate void _Dialog_OnClick();
}
