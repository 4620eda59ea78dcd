/*
 * Holds per-window setup data and drives creating, showing, hiding and toggling one UI window
 * instance. It also defines a serializable wrapper that stores a UI mode by its enum name. Show
 * and Toggle create the window on first use through MakeInst, which loads the prefab from the UI
 * bundle, attaches it to the given camera and copies the window type and limit option onto it.
 * After that the cached instance is reused. eRsUIModeSelect resolves its stored name lazily on
 * first read, while GetEnumByName does a one-off lookup with a fallback.
 */
using System;
using UnityEngine;

[Serializable]
public class RsUIWindowData
{
    public string WindowName = "None";
    public eRsWindowType WindowType;

    
    public string PrefabName;


    public string GroupName = "None";
    public eRsWindowGroup GroupType;
    public RsUIWindow Inst
    {
        get { return Instance; }
    }
    RsUIWindow Instance;

    public eRsUILimitOption LimitOptionOr; // RsUILimitOption

    [NonSerialized]
    public GameObject PrefabForEditor;

    public void ReSettingInstance(RsUIWindow win)
    {
        Instance = win;
    }
    bool bMakeProcess = false;
    /// <summary>
    /// The guard flag is cleared on every return path, and a nested call while it is set logs and
    /// yields null. Example of the load path: Assets/Resources/UI/Shop.prefab becomes UI/Shop.
    /// </summary>
    public T MakeInst<T>(Camera targetCamera) where T : RsUIWindow
    {
        if (bMakeProcess) // 재진입 방지.
        {
            RsDebug.LogError(eRsDebug.Critical, "RsUIWindowManaget MakeInst function recursive called !!! ");
            return null;
        }
        bMakeProcess = true;

        if (PrefabName != null && PrefabName.Length > 0)
        {
            GameObject gameObj = null;

            string loadPath = PrefabName.Replace("Assets/Resources/", string.Empty);
            loadPath = loadPath.Replace(".prefab", string.Empty);

            gameObj = RsUtil.PrefabToGameObject(loadPath, eBundleNameType.UI, true);

            if (gameObj == null)
            {
                bMakeProcess = false;
                return null;
            }

            T uiWindow = gameObj.GetComponent<T>();

            // When the prefab lacks T, the spawned object is still parented under the camera with
            // a reset transform. However, Instance keeps its previous value and null is returned.
            if (uiWindow == null)
            {
                if (targetCamera != null)
                {
                    gameObj.transform.parent = targetCamera.transform;
                    gameObj.transform.localPosition = Vector3.zero;
                    gameObj.transform.localScale = Vector3.one;
                    gameObj.transform.localRotation = Quaternion.identity;
                }
                bMakeProcess = false;
                return null;
            }

            Instance = uiWindow;
            Instance.AttachToCamera(targetCamera);

            Instance.MyWindowType     = WindowType;
            Instance.MyLimitOption    = LimitOptionOr;
            bMakeProcess = false;
            return uiWindow as T;
        }
        bMakeProcess = false;
        return null;
    }

    public void Show(bool show, string customSubState, string customSubStateByUIMode, Camera targetCamera)
    {
        if (show)
        {
            if (Inst == null)
            {
                MakeInst<RsUIWindow>(targetCamera);
                if (Inst != null)
                {
                    // Runs only on first creation and puts the new window into its hidden root
                    // state before ShowWindow.
                    Inst.HideForAccess(); //init rootState
                }
            }

            if (Inst != null)
            {
                // Null, empty and the literal None all clear the sub state, so a value from an
                // earlier Show never carries over.
                if (!string.IsNullOrEmpty(customSubState) && customSubState != "None")
                    Inst.CustomSubState = customSubState;
                else
                    Inst.CustomSubState = string.Empty;

                if (!string.IsNullOrEmpty(customSubStateByUIMode) && customSubStateByUIMode != "None")
                    Inst.CustomSubStateByUIMode = customSubStateByUIMode;
                else
                    Inst.CustomSubStateByUIMode = string.Empty;

                RsUIWindow.ShowWindow(Inst);
            }
        }
        else // Hide
        {
            if (Inst != null)
            {
                RsUIWindow.CloseWindow(Inst);
            }
        }
    }

    public void Toggle(string customSubState, string customSubStateByUIMode, Camera targetCamera)
    {
        // A missing instance counts as hidden, so the first Toggle creates and shows the window.
        if ((Inst == null) || (!Inst.IsShowWindow))
        {
            Show(true, customSubState, customSubStateByUIMode, targetCamera);
        }
        else
        {
            Show(false, customSubState, customSubStateByUIMode, targetCamera);
        }
    }
}

[System.Serializable]
public class eRsUIModeSelect
{
    /// <summary>
    /// The name is the stored form, and enumValue is resolved from it on demand.
    /// </summary>
    public string enumName;

    protected eRsUIMode enumValue;

    protected bool init;

    public eRsUIModeSelect(eRsUIMode createValue)
    {
        enumName = createValue.ToString();
        enumValue = createValue;
    }
    
    public eRsUIModeSelect()
    {
    }

    public eRsUIMode Get
    {
        get
        {
            // init is set before parsing, so a bad name is parsed and logged only once. Later
            // reads return enumValue unchanged, which is either the constructor's value or the
            // enum's zero value.
            if (init == false)
            {
                init = true;
                try
                {
                    enumValue = ((eRsUIMode)Enum.Parse(typeof(eRsUIMode), enumName));
                }
                catch
                {
                    RsDebug.LogError("{0} enum parsing error!!! findName={1}", typeof(eRsUIMode), enumName);
                }
            }
            return enumValue;
        }
    }


    public static eRsUIMode GetEnumByName(string findName, eRsUIMode defaultValue)
    {
        // GetNames and GetValues list members in the same order, so index i pairs a name with its
        // value. Matching is exact and case sensitive, and an unknown name returns defaultValue
        // instead of throwing.
        string[] names = Enum.GetNames(typeof(eRsUIMode));
        Array values = Enum.GetValues(typeof(eRsUIMode));

        for (int i = 0; i < names.Length; i++)
        {
            if (names[i] == findName)
                return (eRsUIMode)values.GetValue(i);
        }

        return defaultValue;
    }
}
