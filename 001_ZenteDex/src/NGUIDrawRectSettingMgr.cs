/*
 * Keeps editor-mode previews of RsFieldDepthChecker objects. Register clones each one under the
 * child camera on the manager's layer. Update keeps each clone's NGUI draw-rect info equal to its
 * original's and repositions the clone against the selected preview entry's UIRect. SetPreviewData
 * picks that entry from PreviewDataList by kind, prefers the ratio entry nearest the requested
 * ratio, and shows only the camera panel that holds its target. Pairs live in CloneDic, keyed by
 * the original's instance ID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RsNGUIDrawRectPreviewData
{
    /// <summary>
    /// Kind is stored by name and converted through RsEnum on each read; the default is the name of
    /// eNGUIRectKind.Max, which the manager treats as no kind and skips.
    /// </summary>
    public string KindName = eNGUIRectKind.Max.ToString();

    public UIRect TargetRect;

    /// <summary>
    /// When UseRatio is set, SetPreviewData ranks this entry by its distance from the requested
    /// ratio; otherwise it matches on kind alone.
    /// </summary>
    public bool UseRatio = false;
    public float xRatio = 0;
    public float yRatio = 0;

    public eNGUIRectKind Kind
    {
        get
        {
            return RsEnum.eNGUIRectKind_GetValue(KindName);
        }
    }
}

/// <summary>
/// 에디터 모드에서 RsNGUIDrawRect 를 에디터 화면에 미리보기를 위한 조작
/// </summary>
[ExecuteInEditMode]
public class NGUIDrawRectSettingMgr : MonoBehaviour
{
    // 싱글턴
    private static NGUIDrawRectSettingMgr Instance = null;
    /// <summary>
    /// Holds the last instance to run Awake or Update, and is null before either has run.
    /// </summary>
    public static NGUIDrawRectSettingMgr Get
    {
        get
        {
            return Instance;
        }
    }

    /// <summary>
    /// Found by GetComponentInChildren, which also checks this object; clones are parented to it,
    /// and its direct child UIPanels are the ones AutoPanelToggle switches.
    /// </summary>
    protected Camera MyCamera;

    #region 에디터 전용
    [HideInInspector]
    public List<RsNGUIDrawRectPreviewData> PreviewDataList = new List<RsNGUIDrawRectPreviewData>();
    #endregion 에디터 전용

    void Awake()
    {
        Instance = this;

        MyCamera = GetComponentInChildren<Camera>();
    }

    /// <summary>
    /// Pairs a registered original with its preview clone; the original and the current preview
    /// entry are held only through WeakReference, while the clone is a strong field.
    /// </summary>
    public class ObjectPair
    {
        protected System.WeakReference mWeakOriginal;
        protected System.WeakReference mWeakCurrentPreviewData;

        public RsFieldDepthChecker Clone;

        /// <summary>
        /// Builds the clone in a fixed order: instantiate it, set the layer on the whole hierarchy,
        /// parent it under the camera, put its sprites at depth 20000 on the UI sorting layer, and
        /// position it only when a preview entry with a real kind was given.
        /// </summary>
        public ObjectPair(RsFieldDepthChecker orig, int layer, Transform parent, RsNGUIDrawRectPreviewData previewData)
        {
            Original = orig;

            GameObject _clone = GameObject.Instantiate(orig.gameObject) as GameObject;
            Clone = _clone.GetComponent<RsFieldDepthChecker>() as RsFieldDepthChecker;
            RsUtil.SetLayerRecursively(_clone, layer);
            _clone.transform.parent = parent;

            // sorting 은 20000 으로 강제설정
            int currentDepth = 20000;
            Clone.SetSpriteDepth(eRsSortingLayer.UI.ToString(), ref currentDepth);

            CurrentPreviewData = previewData;
            if (CurrentPreviewData != null && CurrentPreviewData.Kind != eNGUIRectKind.Max)
            {
                Clone.SetTransformByNGUIRect(CurrentPreviewData.Kind, CurrentPreviewData.TargetRect, true);
            }
        }

        public RsFieldDepthChecker Original
        {
            set
            {

                if (value != null)
                {
                    // A new WeakReference is made only when none exists or it points at another
                    // object; assigning null drops it, so the getter then returns null.
                    if (mWeakOriginal == null || mWeakOriginal.Target != value)
                    {
                        mWeakOriginal = new System.WeakReference(value);
                    }
                    else
                    {
                        RsFieldDepthChecker _checker = mWeakOriginal.Target as RsFieldDepthChecker;
                        if (_checker != value)
                        {
                            mWeakOriginal = new System.WeakReference(value);
                        }
                    }
                }
                else
                {
                    mWeakOriginal = null;
                }
            }

            get
            {
                if (mWeakOriginal != null && mWeakOriginal.Target != null)
                {
                    RsFieldDepthChecker _checker = mWeakOriginal.Target as RsFieldDepthChecker;
                    return _checker;
                }
                return null;
            }
        }

        public RsNGUIDrawRectPreviewData CurrentPreviewData
        {
            set
            {
                if (value != null)
                {
                    if (mWeakCurrentPreviewData == null || mWeakCurrentPreviewData.Target != value)
                    {
                        mWeakCurrentPreviewData = new System.WeakReference(value);
                    }
                    else
                    {
                        RsNGUIDrawRectPreviewData _previewData = mWeakCurrentPreviewData.Target as RsNGUIDrawRectPreviewData;
                        if (_previewData != value)
                        {
                            mWeakCurrentPreviewData = new System.WeakReference(value);
                        }
                    }
                }
                else
                {
                    mWeakCurrentPreviewData = null;
                }
            }

            get
            {
                if (mWeakCurrentPreviewData != null && mWeakCurrentPreviewData.Target != null)
                {
                    RsNGUIDrawRectPreviewData _previewData = mWeakCurrentPreviewData.Target as RsNGUIDrawRectPreviewData;
                    return _previewData;
                }
                return null;
            }
        }

        /// <summary>
        /// Copies the original's draw-rect info for the current kind into the clone's and
        /// repositions the clone. It does nothing when any of the three is missing or the kind is
        /// Max. The clone's info is requested with true only when the original has info for that
        /// kind.
        /// </summary>
        public void UpdateRect()
        {
            if (Original == null || Clone == null || CurrentPreviewData == null)
                return;
            if (CurrentPreviewData == null || CurrentPreviewData.Kind == eNGUIRectKind.Max)
                return;

            RsNGUIDrawRectInfo _origInfo = Original.GetNGUIDrawRectInfo(CurrentPreviewData.Kind, false);
            RsNGUIDrawRectInfo _temp = Clone.GetNGUIDrawRectInfo(CurrentPreviewData.Kind, _origInfo != null ? true : false);
            if (_origInfo != null && _temp != null)
            {
                _temp.CopyValue(_origInfo);
                Clone.SetTransformByNGUIRect(CurrentPreviewData.Kind, CurrentPreviewData.TargetRect, true);
            }
        }
    }

    /// <summary>
    /// 현재 카메라에 나타내줄 타겟 설정
    /// </summary>
    public static bool IsRegisterDoing = false;
    /// <summary>
    /// Returns early on null input, while another Register is running, or when there is no camera.
    /// Only one pair is made per instance ID, so registering the same object twice does nothing; a
    /// new pair starts with the first PreviewDataList entry, or with none if the list is empty.
    /// </summary>
    public void Register(RsFieldDepthChecker fieldDepthChecker)
    {
        if(fieldDepthChecker == null)
            return;
        if (IsRegisterDoing)
            return;

        if (MyCamera == null)
        {
            RsDebug.LogError(eRsDebug.Editor, "NGUIDrawRectSettingMgr.Register failed. [ camera is null.]");
            return;
        }

        
        // The static flag stays set for the whole construction, so a Register call made while the
        // clone is being built returns instead of adding another pair.
        IsRegisterDoing = true;
        RsNGUIDrawRectPreviewData _previewData = (PreviewDataList.Count > 0) ? PreviewDataList[0] : null;
        if (!CloneDic.ContainsKey(fieldDepthChecker.GetInstanceID()))
            CloneDic[fieldDepthChecker.GetInstanceID()] = new ObjectPair(fieldDepthChecker, gameObject.layer, MyCamera.transform, _previewData);
        IsRegisterDoing = false;
    }

    /// <summary>
    /// Rect 정보 설정
    /// </summary>
    public bool SetPreviewData(RsFieldDepthChecker checker, eNGUIRectKind kind, float xRatio, float yRatio)
    {
        // Only the pair whose original is checker is handled. The last matching non-ratio entry is
        // the fallback, but any ratio entry beats it, because the distance test starts at
        // float.MaxValue. For example, a request of (1.5, 1) against entries (1.33, 1) and (1.78,
        // 1) gives squared distances 0.0289 and 0.0784, so the first entry wins.
        foreach (KeyValuePair<int, ObjectPair> _item in CloneDic)
        {
            ObjectPair _objPair = _item.Value;
            if (_objPair.Original != null && _objPair.Original == checker)
            {
                RsNGUIDrawRectPreviewData current = null;

                List<RsNGUIDrawRectPreviewData> ratioList = new List<RsNGUIDrawRectPreviewData>();
                foreach(var item in PreviewDataList)
                {
                    if (item.Kind == kind)
                    {
                        if (item.UseRatio)
                        {
                            ratioList.Add(item);
                        }
                        else
                        {
                            current = item;
                        }
                    }
                }

                


                // With no match this stores null, so Update stops syncing this clone until a later
                // call sets an entry.
                _objPair.CurrentPreviewData = current;

                if (ratioList.Count > 0)
                {
                    float tt = float.MaxValue;

                    // 가장 비슷한 ratio에서 보여주게 해준다.
                    foreach(var item in ratioList)
                    {
                        Vector2 _cur = new Vector2(xRatio, yRatio) - new Vector2(item.xRatio, item.yRatio);
                        if (_cur.sqrMagnitude < tt)
                        {
                            _objPair.CurrentPreviewData = item;
                            tt = _cur.sqrMagnitude;
                        }
                    }
                }

                if (_objPair.CurrentPreviewData != null)
                {
                    // Makes the target's panel the only active camera panel before the clone is
                    // repositioned.
                    AutoPanelToggle(_objPair.CurrentPreviewData.TargetRect);
                    _objPair.UpdateRect();
                    return true;
                }

                return false;
            }
        }

        return false;
    }

    Dictionary<int, ObjectPair> CloneDic = new Dictionary<int, ObjectPair>();

    /// <summary>
    /// Also runs in edit mode. Changes are gathered into lists first because CloneDic cannot be
    /// altered while it is being enumerated. A pair whose original is gone is dropped; a pair whose
    /// clone is gone is dropped and its original registered again. Otherwise the clone is resynced
    /// only when its info no longer Equals the original's.
    /// </summary>
    public void Update()
    {
        if (Instance == null)
            Instance = this;

        List<int> _removedList = new List<int>();
        List<RsFieldDepthChecker> _addedList = new List<RsFieldDepthChecker>();
        foreach (KeyValuePair<int, ObjectPair> item in CloneDic)
        {
            int key = item.Key;
            ObjectPair pairItem = item.Value;

            if (pairItem.Original == null)
            {
                // 원본 삭제 되었음.
                _removedList.Add(key);
            }
            else if (pairItem.Clone == null)
            {
                // 클론 삭제 되었음.
                _removedList.Add(key);
                _addedList.Add(pairItem.Original);
            }
            else
            {
                RsNGUIDrawRectPreviewData currentData = pairItem.CurrentPreviewData;

                if (currentData != null && currentData.Kind != eNGUIRectKind.Max && currentData.TargetRect != null)
                {
                    RsNGUIDrawRectInfo _origInfo = pairItem.Original.GetNGUIDrawRectInfo(currentData.Kind, false);
                    RsNGUIDrawRectInfo _temp = pairItem.Clone.GetNGUIDrawRectInfo(currentData.Kind, false);
                    if (_origInfo != null && _temp != null && _temp.Equals(_origInfo) == false)
                    {
                        _temp.CopyValue(_origInfo);
                        pairItem.Clone.SetTransformByNGUIRect(currentData.Kind, currentData.TargetRect, true);
                    }
                }
            }
        }
        // A clone that is still alive is destroyed before its pair is removed, so no preview is
        // left under the camera without a pair.
        foreach (int key in _removedList)
        {
            ObjectPair objPair = null;
            if(CloneDic.TryGetValue(key, out objPair))
            {
                if(objPair.Clone != null)
                    RsUtil.DestroyObject(objPair.Clone.gameObject);
            }
            CloneDic.Remove(key);
        }

        // Runs after removal so the instance ID is free and Register builds a new clone; the new
        // pair starts from PreviewDataList[0], not from the entry the old pair had.
        foreach (var item in _addedList)
            Register(item);
    }

    /// <summary>
    /// 현재 FieldObject 을 최상단으로
    /// </summary>
    /// <param name="currentTargetRect"></param>
    private void AutoPanelToggle(UIRect currentTargetRect)
    {
        if (currentTargetRect == null)
            return;
        List<UIPanel> panelList = new List<UIPanel>();

        for (int i = 0; i < MyCamera.transform.childCount; ++i)
        {
            Transform t = MyCamera.transform.GetChild(i);
            UIPanel panel = t.gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                panelList.Add(panel);
            }
        }

        UIPanel tPanel = null;
        List<UIPanel> parentList = RsUtil.FindInParentsAll<UIPanel>(currentTargetRect.gameObject);
        foreach (UIPanel p in parentList)
        {
            foreach (UIPanel item in panelList)
            {
                if (p == item)
                {
                    tPanel = item;
                    break;
                }
            }
        }

        foreach (UIPanel item in panelList)
        {
            item.gameObject.SetActive(item == tPanel ? true : false);
        }
    }

    #region OnGUI (에디터 실행을 위한 메시지)

    void OnGUI()
    {
    }

    void OnGUI_SplitText(string title, string text, ref Rect rect, float space)
    {
    }

    #endregion OnGUI
}
