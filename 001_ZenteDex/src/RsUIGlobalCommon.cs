/*
 * Builds one persistent UI root from a Resources prefab the first time Get is read, and owns
 * screen-wide services: a keyed input lock, stacked message boxes, fade overlays, the
 * scene-loading sequence, a packet-wait window, pooled UI spawning, a notice bar and an
 * FPS/version readout. Message boxes come from a pool and are stored in a dictionary by depth key.
 * They can be found by table ID, by kind and text, or by free-bundle string, and the back button
 * goes to the box with the highest key. Loading builds an ordered task list (fade out, show
 * loading window, caller tasks, scene load, minimum wait, hide window, fade in) and hands it to
 * RsTask, and eLoadingStatus advances as those tasks run. Boxes built from the Ref_MessageBox,
 * Ref_GameString or Ref_CmdResult tables are refused until RsGlobalGameStatusMgr reports the
 * asset-bundle stage is past; free-bundle strings have no such gate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(ZenteDex.GameContext.ClientData))]
public class RsUIGlobalCommon : MonoBehaviour
{
    /// <summary>
    /// Backing field for Get; it stays null until the prefab has been loaded and instantiated, and
    /// OnApplicationQuit clears it again.
    /// </summary>
    private static RsUIGlobalCommon   m_instance;	
	/// <summary>
	/// Path passed to Resources.Load. The prefab there must carry an RsUIGlobalCommon component on
	/// its root object, because Get reads it with GetComponent and calls Init on the result.
	/// </summary>
	public static string PrefabPath = "Prefabs_UI_Common/UI_Common";
	/// <summary>
	/// Lazy singleton: the first access loads the prefab, instantiates it (which runs Awake on the
	/// new copy), calls Init and marks it DontDestroyOnLoad so it survives scene loads. If the
	/// prefab cannot be loaded, it logs a critical pop-up error and returns null, and every later
	/// access tries the load again.
	/// </summary>
	public static RsUIGlobalCommon Get
	{
		get
		{
            if (m_instance == null)
            {
                GameObject prefab = Resources.Load(PrefabPath) as GameObject;
                if (prefab != null)
                {
                    GameObject goInst = GameObject.Instantiate(prefab) as GameObject;
                    m_instance = goInst.GetComponent<RsUIGlobalCommon>();
                    m_instance.Init();
                    GameObject.DontDestroyOnLoad(goInst);
                }
                else
                {
                    string log = string.Format("UI_Common is null");
                    RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, log);
                }
            }
        	return m_instance;
		}
	}

    /// <summary>
    /// Clears the static reference on quit, so Get no longer hands out this object.
    /// </summary>
    public void OnApplicationQuit()
    {
        m_instance = null;
    }

    private Camera mMyCamera;

    /// <summary>
    /// On first use, finds the first Camera on this object or its children and caches it. Notify
    /// popups, loading windows, the packet-wait window and the notice bar are all fetched against
    /// this camera through GetWindow.
    /// </summary>
    public Camera MyCamera
    {
        get
        {
            if (mMyCamera == null)
            {
                mMyCamera = gameObject.GetComponentInChildren<Camera>();
            }
            return mMyCamera;
        }
    }

    #region  Global_Input_Lock

    /// <summary>
    /// Blocker panel shown while any input-lock key is held; if it is left unassigned, locks are
    /// still tracked.
    /// </summary>
    public UIPanel          m_GlobalInputLockPanel;

    /// <summary>
    /// Set of lock keys currently held; only the presence of a key matters, since every stored
    /// value is true.
    /// </summary>
    private Dictionary<string, bool> m_GlobalInputLockDic = new Dictionary<string, bool>();

    public bool IsGlobalInputLock
    {
        get { return m_GlobalInputLockDic.Count > 0 ? true : false; }
    }

    /// <summary>
    /// Locks or releases input under a caller-chosen key, so independent systems do not release
    /// each other's locks. Locking also clears every touch UICamera is tracking. Locking the same
    /// key twice stores it once, so a single release frees it. Releasing an unknown key changes
    /// nothing but still refreshes the panel. Example: lock "A", lock "B", release "A" keeps the
    /// panel up until "B" is released.
    /// </summary>
    public void GlobalInputLock(string key, bool islock)
    {
        if (islock)
        {
            UICamera.ClearAllTouch(UICamera.eClear.All);
            if (m_GlobalInputLockDic.ContainsKey(key) == false)
            {
                m_GlobalInputLockDic.Add(key, true);
            }
        }
        else if (m_GlobalInputLockDic.ContainsKey(key) == true)
        {
            m_GlobalInputLockDic.Remove(key);
        }

        UpdateGlobalInputLock();
    }

    /// <summary>
    /// Drops every key at once, whoever set it, and hides the blocker panel.
    /// </summary>
    public void GlobalInputLockClear()
    {
        m_GlobalInputLockDic.Clear();
        UpdateGlobalInputLock();
    }
    
    /// <summary>
    /// Mirrors the lock state onto the blocker panel when one is assigned.
    /// </summary>
    public void UpdateGlobalInputLock()
    {
        if (m_GlobalInputLockPanel != null)
        {
            m_GlobalInputLockPanel.gameObject.SetActive(IsGlobalInputLock);
        }
    }

    #endregion

    #region MessageBox

    /// <summary>
    /// Pool that message box instances are taken from and returned to.
    /// </summary>
    public PathologicalGames.SpawnPool  m_MessageBoxSpawnPool;
    /// <summary>
    /// Template handed to the pool; every MsgBox call that opens a box spawns a copy of it.
    /// </summary>
    public RsUIMessageBox               m_MessageBox;
    /// <summary>
    /// Depth key given to the first open box; later boxes get higher keys.
    /// </summary>
    public int                          m_MessageBoxPanelDepth;
    public RsUIWindowPrefab             m_Global_Notify_Window_Prefab;

    /// <summary>
    /// Open message boxes by depth key; ExecuteBackButton treats the highest key as the topmost
    /// box.
    /// </summary>
    private Dictionary<int, RsUIMessageBox>  m_MessageBoxDic = new Dictionary<int, RsUIMessageBox>();

    /// <summary>
    /// Linear scan for an open box opened from the given table ID. Max never matches, because boxes
    /// opened from raw text are shown with Ref_MessageBox.Max as their ID.
    /// </summary>
    public bool IsHaveMsgBox(Ref_MessageBox refMsgBox)
    {
        if (refMsgBox == Ref_MessageBox.Max) { return false; }

        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            RsUIMessageBox msgBox = dicEnumer.Value as RsUIMessageBox;

            if (msgBox != null && msgBox.CurrentMessageBoxID == refMsgBox)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Duplicate test used by the text-based MsgBox: a box counts as the same only if both its kind
    /// and its exact output string match.
    /// </summary>
    public bool IsHaveMsgBox(Type_MessageBoxKind messageBoxType, string outputString)
    {
        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            RsUIMessageBox msgBox = dicEnumer.Value as RsUIMessageBox;

            if (msgBox != null && msgBox.CurrentMessageBoxType == messageBoxType && msgBox.CurrentOutputString == outputString)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches the free-bundle string recorded on a box after MsgBox(Ref_FreeBundleString) opened
    /// it; Max never matches.
    /// </summary>
    public bool IsHaveMsgBox(Ref_FreeBundleString freeBundleString)
    {
        if (freeBundleString == Ref_FreeBundleString.Max) { return false; }

        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            RsUIMessageBox msgBox = dicEnumer.Value as RsUIMessageBox;

            if (msgBox != null && msgBox.CurrentFreeBundleString == freeBundleString)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reference check for whether the given instance is still registered.
    /// </summary>
    public bool IsHaveMsgBox(RsUIMessageBox targetMsgBox)
    {
        if (targetMsgBox == null) { return false; }

        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            RsUIMessageBox msgBox = dicEnumer.Value as RsUIMessageBox;

            if (msgBox != null && msgBox == targetMsgBox)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Registers a freshly shown box on top of the stack. The candidate key starts at
    /// m_MessageBoxPanelDepth and is raised past every existing key. The result is max(base,
    /// highest key + 1) whatever the enumeration order: with base 100 and keys 100 and 101 it
    /// becomes 102. The key actually stored is the one SetParent returns, and Dictionary.Add throws
    /// if that key is already present.
    /// </summary>
    public void AddMsgBox(RsUIMessageBox msgBox)
    {
        if (msgBox == null) { return; }

        int keyDepth = m_MessageBoxPanelDepth;

        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            if (keyDepth <= (int)dicEnumer.Key)
            {
                keyDepth = (int)dicEnumer.Key + 1;
            }
        }

        int resultKey = msgBox.SetParent(this, keyDepth);

        m_MessageBoxDic.Add(resultKey, msgBox);
    }

    /// <summary>
    /// Unregisters a box by its KeyDepth and returns it to the pool. If KeyDepth is not a stored
    /// key, the box is left alone and false is returned, so KeyDepth must equal the key AddMsgBox
    /// stored.
    /// </summary>
    public bool RemoveMsgBox(RsUIMessageBox msgBox)
    {
        if (m_MessageBoxDic.ContainsKey(msgBox.KeyDepth) == true)
        {
            m_MessageBoxDic.Remove(msgBox.KeyDepth);
            Despawn_MsgBox(msgBox);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the live dictionary itself, or null when no box is open, so callers must check for
    /// null and must not add or remove boxes while enumerating it.
    /// </summary>
    public Dictionary<int, RsUIMessageBox> GetMsgBox()
    {
        if (m_MessageBoxDic.Count > 0)
        {
            return m_MessageBoxDic;
        }
        return null;
    }

    /// <summary>
    /// Returns the first open box opened from this table ID, or null; Max never matches.
    /// </summary>
    public RsUIMessageBox GetMsgBox(Ref_MessageBox refMsgBox)
    {
        if (refMsgBox == Ref_MessageBox.Max) 
        { 
            return null; 
        }

        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            RsUIMessageBox msgBox = dicEnumer.Value as RsUIMessageBox;

            if (msgBox != null && msgBox.CurrentMessageBoxID == refMsgBox)
            {
                return msgBox;
            }
        }

        return null;
    }

    /// <summary>
    /// Same lookup, keyed by the free-bundle string recorded on the box.
    /// </summary>
    public RsUIMessageBox GetMsgBox(Ref_FreeBundleString freeBundleString)
    {
        if (freeBundleString == Ref_FreeBundleString.Max) { return null; }

        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            RsUIMessageBox msgBox = dicEnumer.Value as RsUIMessageBox;

            if (msgBox != null && msgBox.CurrentFreeBundleString == freeBundleString)
            {
                return msgBox;
            }
        }

        return null;
    }

    /// <summary>
    /// Takes an instance of the prefab from the pool and returns its RsUIMessageBox. Returns null
    /// when the prefab or pool is missing or the pool returns nothing.
    /// </summary>
    private RsUIMessageBox Spawn_MsgBox(GameObject prefab)
    {
        if (prefab != null && m_MessageBoxSpawnPool != null)
        {
            Transform messageboxTrans = m_MessageBoxSpawnPool.Spawn(prefab.gameObject);

            if (messageboxTrans != null)
            {
                RsUIMessageBox msgBox = messageboxTrans.gameObject.GetComponent<RsUIMessageBox>();

                if (msgBox == null)
                {
                    RsDebug.LogError(eRsDebug.Critical, string.Format("RsUIGlobalCommon.Spawn_MsgBox() RsUIMessageBox Component is Null !!!") );
                    Despawn_MsgBox(msgBox);
                }

                return msgBox;
            }
        }

        return null;
    }

    /// <summary>
    /// Hands the box's transform back to the pool rather than destroying it.
    /// </summary>
    private void Despawn_MsgBox(RsUIMessageBox msgBox)
    {
        if (m_MessageBoxSpawnPool != null)
        {
            m_MessageBoxSpawnPool.Despawn(msgBox.transform);
        }
    }

    /// <summary>
    /// Opens a box from literal text. If a box with the same kind and text is already open, it logs
    /// an error and returns null. Kind None opens no box: the text goes to the shared notify
    /// window, and null is returned even on success. Any other kind spawns a pooled box, shows it
    /// with Ref_MessageBox.Max as its ID (so ID lookups will not find it) and registers it.
    /// </summary>
    public RsUIMessageBox MsgBox(Type_MessageBoxKind messageBoxType, string outputString, bool ignoreBackButton = false, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        if (IsHaveMsgBox(messageBoxType, outputString) == false)
        {
            if (messageBoxType == Type_MessageBoxKind.None)
            {
                if (m_Global_Notify_Window_Prefab != null)
                {
                    RsUIWindowCommonNotify notifyWindow = m_Global_Notify_Window_Prefab.GetWindow<RsUIWindowCommonNotify>(MyCamera);

                    // Only the notify path formats the text here; the box path passes
                    // insertStrings on to Show instead.
                    if (insertStrings != null && insertStrings.Length > 0)
                    {
                        outputString = RsString.GetWithFormat(Ref_MessageBox.Max, outputString, insertStrings);
                    }

                    if (notifyWindow != null)
                    {
                        notifyWindow.ShowNotify(outputString);
                    }
                    else
                    {
                        RsDebug.LogWarning(eRsDebug.Editor, "RsUIGlobalCommon.RsUIWindowCommonNotify is null");
                    }
                }
                else
                {
                    RsDebug.LogWarning(eRsDebug.Editor, "RsUIGlobalCommon.m_Global_Notify_Window_Prefab is null");
                }
                return null;
            }
            else
            {
                RsUIMessageBox msgBox = Spawn_MsgBox(m_MessageBox.gameObject);

                if (msgBox != null)
                {
                    msgBox.Show(Ref_MessageBox.Max, messageBoxType, outputString, null, null, null, ignoreBackButton, ReceiveFun, insertStrings);
                    // Registration comes after Show, so the box is already filled in when it
                    // receives its depth key.
                    AddMsgBox(msgBox);
                    return msgBox;
                }
                else
                {
                    RsDebug.LogError(eRsDebug.UI, "RsUIGlobalCommon.MsgBox Failed!!! [ msgBox is null. messageBoxType = {0}, ouputString = {1}]", messageBoxType, outputString);
                }
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.UI, "RsUIGlobalCommon.MsgBox Failed!!! [ Duplication messageBoxType = {0}, ouputString = {1} ]", messageBoxType, outputString);
        }

        return null;
    }

    /// <summary>
    /// Sends the back button to the topmost box and returns its result. Returns false when no box
    /// is open, leaving the caller to handle the press.
    /// </summary>
    public bool ExecuteBackButton()
    {
        RsUIMessageBox topPriorityMsgBox = null;
        int topKeyDepth = int.MinValue;

        // This picks the non-null box with the highest key depth, which is the topmost one.
        IDictionaryEnumerator dicEnumer = m_MessageBoxDic.GetEnumerator();

        while (dicEnumer.MoveNext())
        {
            RsUIMessageBox msgBox = dicEnumer.Value as RsUIMessageBox;

            if (msgBox != null && (int)dicEnumer.Key >= topKeyDepth)
            {
                topPriorityMsgBox = msgBox;
                topKeyDepth = (int)dicEnumer.Key;
            }
        }

        if (topPriorityMsgBox != null)
        {
            return topPriorityMsgBox.ExecuteBackButton();
        }

        return false;
    }

    /// <summary>
    /// Opens a box defined in the DBC_MessageBox table. An ID that is already open returns null
    /// without a log, and the call is refused before the asset-bundle stage. A row of kind None is
    /// shown through the notify path with the row's Name and yields null. Other kinds spawn a box
    /// that Show fills from the row. A missing row also yields null.
    /// </summary>
    public RsUIMessageBox MsgBox(Ref_MessageBox stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        if (IsHaveMsgBox(stringID))
        {
            return null;
        }

        if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == true)
        {
            int refID = (int)stringID;
            DBC_MessageBox messageBoxData = DBC_MessageBox.GetData(refID, true);

            if (messageBoxData != null)
            {
                if (messageBoxData.MessageBoxKind == Type_MessageBoxKind.None)
                {
                    MsgBox(Type_MessageBoxKind.None, messageBoxData.Name, messageBoxData.IgnoreBackButton, ReceiveFun, insertStrings);
                }
                else
                {
                    RsUIMessageBox msgBox = Spawn_MsgBox(m_MessageBox.gameObject);
                    if (msgBox != null)
                    {
                        msgBox.Show(messageBoxData, ReceiveFun, insertStrings);
                        AddMsgBox(msgBox);
                        return msgBox;
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, string.Format("RsUIGlobalCommon.MsgBox(Ref_MessageBox={0}) MessageBox Spawn Failed !!!", stringID.ToString()));
                    }
                }
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, string.Format("RsUIGlobalCommon.MsgBox(Ref_MessageBox={0}) call before AssetBundleComplete !!!", stringID.ToString()));
        }
        return null;
    }

    /// <summary>
    /// Shows a game string as an Ok box that ignores the back button. Duplicates are caught by kind
    /// and text, not by ID.
    /// </summary>
    public RsUIMessageBox MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == true)
        {
            DBC_GameString data = DBC_GameString.GetData((int)stringID, true);

            if (data == null)
            {
                RsDebug.LogError(eRsDebug.UI, "RsUIGlobalCommon.MsgBox [ DBC_GameString is null. stringID = {0}", stringID);
                return null;
            }

            return MsgBox(Type_MessageBoxKind.Ok, data.Name, true, ReceiveFun, insertStrings);
        }
        else
        {
            RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, string.Format("RsUIGlobalCommon.MsgBox(Ref_GameString={0}) call before AssetBundleComplete !!!", stringID.ToString()));
        }
        return null;
    }

    /// <summary>
    /// Same as the game-string overload, but the text comes from the command-result table.
    /// </summary>
    public RsUIMessageBox MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == true)
        {
            DBC_CmdResult data = DBC_CmdResult.GetData((int)stringID, true);

            if (data == null)
            {
                RsDebug.LogError(eRsDebug.UI, "RsUIGlobalCommon.MsgBox [ DBC_CmdResult is null. stringID = {0}", stringID);
                return null;
            }

            return MsgBox(Type_MessageBoxKind.Ok, data.Name, true, ReceiveFun, insertStrings);
        }
        else
        {
            RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, string.Format("RsUIGlobalCommon.MsgBox(Ref_CmdResult={0}) call before AssetBundleComplete !!!", stringID.ToString()));
        }
        return null;
    }

    /// <summary>
    /// Opens a box from free-bundle string data without checking the asset-bundle stage. The
    /// free-bundle ID is recorded on the box only after the text-based MsgBox succeeds, which is
    /// what lets the free-bundle lookups find it. For kind None the notify path is used and null is
    /// returned.
    /// </summary>
    public RsUIMessageBox MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        DBC_FreeBundleString freeBundleData = RsFreeBundleDataManager.Get.GetStringData(stringID, false);

        if (freeBundleData != null)
        {
            if ((Type_MessageBoxKind)freeBundleData.MessageBoxType != Type_MessageBoxKind.None)
            {
                RsUIMessageBox msgBox = MsgBox((Type_MessageBoxKind)freeBundleData.MessageBoxType, freeBundleData.Name, freeBundleData.IgnoreBackButton, ReceiveFun, insertStrings);

                if (msgBox != null)
                {
                    msgBox.CurrentFreeBundleString = stringID;
                }

                return msgBox;
            }
            else
            {
                MsgBox(Type_MessageBoxKind.None, freeBundleData.Name, freeBundleData.IgnoreBackButton, ReceiveFun, insertStrings);
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, string.Format("RsUIGlobalCommon.MsgBox(Ref_FreeBundleString={0}) DBC_Ref_FreeBundleString find failed !!!", stringID.ToString()));
        }
        return null;
    }

    /// <summary>
    /// Coroutine form: opens the box, then yields each frame until its GameObject is deactivated,
    /// so a caller can yield on it to wait for the box to close. If no box was opened, it finishes
    /// at once.
    /// </summary>
    public IEnumerator _MsgBox(Ref_MessageBox stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);

        while (msgBox != null && msgBox.gameObject.activeSelf == true)
        {
            yield return null;
        }
    }

    public IEnumerator _MsgBox(Ref_GameString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);

        while (msgBox != null && msgBox.gameObject.activeSelf == true)
        {
            yield return null;
        }
    }

    public IEnumerator _MsgBox(Ref_CmdResult stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);

        while (msgBox != null && msgBox.gameObject.activeSelf == true)
        {
            yield return null;
        }
    }

    /// <summary>
    /// For a None-kind free-bundle string, MsgBox returns null, so this ends immediately instead of
    /// waiting for the notify.
    /// </summary>
    public IEnumerator _MsgBox(Ref_FreeBundleString stringID, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertStrings)
    {
        RsUIMessageBox msgBox = MsgBox(stringID, ReceiveFun, insertStrings);

        while (msgBox != null && msgBox.gameObject.activeSelf == true)
        {
            yield return null;
        }
    }

    #endregion

    #region Fps & Version

    /// <summary>
    /// The setter stores the flag and applies it to the version label straight away.
    /// </summary>
    public bool IsShowVersion
    {
        get { return m_IsShowVersion; }
        set
        {
            m_IsShowVersion = value;
            RsUtil.SetActive(m_VersionText, m_IsShowVersion);
        }
    }

    public bool IsShowFps
    {
        get { return m_IsShowFps; }
        set
        {
            m_IsShowFps = value;
            RsUtil.SetActive(m_FpsText, m_IsShowFps);
        }
    }

    /// <summary>
    /// Initial values; Start sets both to true again through the setters.
    /// </summary>
    protected bool m_IsShowVersion = true;
    protected bool m_IsShowFps = true;

    public UILabel m_VersionText;
    public UILabel m_FpsText;

    /// <summary>
    /// One-second frame window: timeA is the timeSinceLevelLoad at which the current window began,
    /// fps counts frames inside it, and lastFPS is the last finished count shown on the label.
    /// </summary>
    private float timeA = 0.0f;
    private int fps = 0;
    private int lastFPS = 0;

    private void InitFps()
    {
        timeA = Time.timeSinceLevelLoad;
        fps = 0;
        lastFPS = 0;
    }

    /// <summary>
    /// Unity calls this after a scene loads; restarting the window here keeps the count from
    /// spanning the load.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        InitFps();
    }
    /// <summary>
    /// Counts frames in one-second windows of Time.timeSinceLevelLoad. If the time has dropped
    /// below timeA, as after a level reload, the window restarts. The first frame past one second
    /// closes the window and also counts itself, so 59 frames inside plus this one show "FPS 60".
    /// The label text is written only while its object is active.
    /// </summary>
    private void UpdateFps()
    {
        if (timeA > Time.timeSinceLevelLoad)
        {
            InitFps();
        }

        if (Time.timeSinceLevelLoad - timeA <= 1.0f)
        {
            ++fps;
        }
        else
        {
            lastFPS = fps + 1;
            timeA = Time.timeSinceLevelLoad;
            fps = 0;
        }

        if (m_FpsText != null && m_FpsText.gameObject.activeSelf == true)
        {
            m_FpsText.text = string.Format("FPS {0}", lastFPS.ToString());
        }
    }

    /// <summary>
    /// Only activates the version label; its text is not set here.
    /// </summary>
    public void ShowGameSystemInfo()
    {
        RsUtil.SetActive(m_VersionText, true);
    }
    #endregion


    #region  Fade
    /// <summary>
    /// Full-screen fade overlay; the fades need the sprite, and the panel is toggled with it.
    /// </summary>
    public UIPanel      FadeInOut_Panel;
    public UISprite     FadeInOut_Image;
    /// <summary>
    /// Loading uses half of this for each of its fade-out and fade-in steps, 0.15 seconds with the
    /// default.
    /// </summary>
    public float        FadeInOut_DefaultDuration = 0.3f;

    /// <summary>
    /// Fades the overlay sprite from transparent to opaque in the given colour and waits for the
    /// duration. The overlay is left active and opaque, so a later _FadeIn has to remove it. A
    /// missing sprite or a duration of zero or less skips everything.
    /// </summary>
    public IEnumerator _FadeOut(float duration, Color color)
    {
        if (FadeInOut_Image == null || duration <= 0.0f)
        {
            yield break;
        }
        
        // Alpha is forced to 0 first, so the tween always starts fully clear whatever alpha was
        // passed in color.
        FadeInOut_Image.color = new Color(color.r, color.g, color.b, 0.0f);
        RsUtil.SetActive(FadeInOut_Image, true);
        RsUtil.SetActive(FadeInOut_Panel, true);
        TweenAlpha.Begin(FadeInOut_Image.gameObject, duration, 1.0f);
        yield return new WaitForSeconds(duration);
    }

    public Coroutine _FadeOutCoroutine(float duration, Color color)
    {
        return StartCoroutine(_FadeOut(duration, color));
    }

    /// <summary>
    /// Reverse of _FadeOut: tweens the sprite's current alpha to zero, waits, then deactivates both
    /// sprite and panel. With a zero duration or no sprite, the overlay stays as it was.
    /// </summary>
    public IEnumerator _FadeIn(float duration)
    {
        if (FadeInOut_Image == null || duration <= 0.0f)
        {
            yield break;
        }

        TweenAlpha.Begin(FadeInOut_Image.gameObject, duration, 0.0f);
        yield return new WaitForSeconds(duration);
        RsUtil.SetActive(FadeInOut_Image, false);
        RsUtil.SetActive(FadeInOut_Panel, false);
    }

    public Coroutine _FadeInCoroutine(float duration)
    {
        return StartCoroutine(_FadeIn(duration));
    }


    /// <summary>
    /// Splits the duration evenly: 1.0 second gives a 0.5 second fade to white followed by a 0.5
    /// second fade back.
    /// </summary>
    public IEnumerator ScreenShotFadeInOut(float duration)
    {
        yield return StartCoroutine(_FadeOut(duration / 2.0f, Color.white));
        yield return StartCoroutine(_FadeIn(duration / 2.0f));
    }

    #endregion

    #region Loading

    /// <summary>
    /// Start is set when Loading begins a fresh run, FadeIn and Doing by the window-show task, and
    /// FadeOut and Complete by the window-hide task. Both None and Complete count as idle for
    /// IsLoadingMode and Loading.
    /// </summary>
    public enum eLoadingStatus
    {
        None,
        Start,
        FadeIn,   
        Doing,
        FadeOut,
        Complete,
    }

    /// <summary>
    /// RealTime.time at the latest Loading call; _Waiting_MinSeconds measures from here.
    /// </summary>
    protected float                 LoadingStartTime;

    /// <summary>
    /// Window chosen by InitLoadingUI for the current run; cleared once the hide task finishes.
    /// </summary>
    protected RsUIWindowLoading     m_LoadingWindow;

    public RsUIWindowPrefab MainLoadingWindowPrefab = new RsUIWindowPrefab();

    public List<RsUIWindowPrefab> LoadingWindowPrefabs = new List<RsUIWindowPrefab>();

    /// <summary>
    /// Scene name for the loading task: the eRsSceneType value's name as text.
    /// </summary>
    protected string                m_LoadLevelName;

    protected eRsLoadingOption      m_LoadingOption;

    private RsProgressPrint         ProgressPrint;

    private eLoadingStatus          m_LoadingStatus = eLoadingStatus.None;
    public eLoadingStatus LoadingStatus
    {
        get { return m_LoadingStatus; }
        protected set { m_LoadingStatus = value; }
    }

    public bool IsLoadingMode
    {
        get { return (LoadingStatus == eLoadingStatus.None) || (LoadingStatus == eLoadingStatus.Complete) ? false : true; }
    }

    /// <summary>
    /// Read only when the MinSeconds loading option is set.
    /// </summary>
    public float LoadingMinSeconds = 2.0f;

    /// <summary>
    /// Progress callback given to RsProgressPrint. It forwards the value to the loading window and,
    /// with Tip_Priority set, lets the tip text follow progress.
    /// </summary>
    private void SetGaugeBarScale(float percentage)
    {
        if (m_LoadingWindow != null)
        {
            m_LoadingWindow.ProgressValue = percentage;
        }

        if ((m_LoadingOption & eRsLoadingOption.Tip_Priority) == eRsLoadingOption.Tip_Priority)
        {
            ZenteDex.GameContext.CDLoading.Get.SetTipStringByPriority(percentage);
        }
    }

    public void SetProgressPrintZero()
    {
        if (ProgressPrint != null)
        {
            ProgressPrint.Output(0.0f);
        }
    }

    public void SetProgressPrintMax()
    {
        if (ProgressPrint != null)
        {
            ProgressPrint.Output(1.0f);
        }
    }

    /// <summary>
    /// Releases assets that are no longer referenced; Loading does not call this itself.
    /// </summary>
    public void OnLoadingEnd()
    {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Builds and runs a loading sequence. The task order is: fade to black and wait for the
    /// loading window (fresh run only), prevTasks, the scene load, nextTasks, the minimum-time
    /// wait, then window hide and fade back in (fresh run only). A call made while a run is in
    /// progress adds only the middle tasks and relies on the first run's hide and fade. If a new
    /// task group can be begun, it is filled and played; otherwise the list goes to RsTask's next
    /// list and the progress printer is attached there.
    /// </summary>
    public void Loading(eRsSceneType sceneType, eRsLoadingOption loadingOption, List<RsTask_Base> prevTasks = null, List<RsTask_Base> nextTasks = null)
    {
        // The printer is created once and reused, with SetGaugeBarScale as its output.
        if (ProgressPrint == null)
        {
            ProgressPrint = new RsProgressPrint(SetGaugeBarScale);
        }

        m_LoadingOption = loadingOption;

        if ((loadingOption & eRsLoadingOption.Tip_Random) == eRsLoadingOption.Tip_Random)
        {
            ZenteDex.GameContext.CDLoading.Get.SetTipStringByRandom();
        }

        RsGlobalTimeMgr.Get.PauseBySystemMenu = false;

        if ((loadingOption & eRsLoadingOption.LoadLevel) == eRsLoadingOption.LoadLevel && sceneType != eRsSceneType.None)
        {
            m_LoadLevelName = sceneType.ToString();
        }        

        // Reset on every call, so the minimum time counts from the latest Loading call, not the
        // first.
        LoadingStartTime = RealTime.time;

        // A fresh run starts from None or Complete; only a fresh run adds the show, hide and fade
        // steps.
        bool isInitLoading = false;
        if ((LoadingStatus == eLoadingStatus.None) || (LoadingStatus == eLoadingStatus.Complete))
        {
            LoadingStatus = eLoadingStatus.Start;
            isInitLoading = true;
        }

        // Runs on every call, even mid-run, and replaces m_LoadingWindow whenever it finds a
        // window.
        InitLoadingUI(sceneType, loadingOption);

        List<RsTask_Base> taskList = new List<RsTask_Base>();

        if (isInitLoading == true)
        {
            SetProgressPrintZero();

            if ((loadingOption & eRsLoadingOption.FadeInOut) == eRsLoadingOption.FadeInOut)
            {
                taskList.Add(new RsTask_Enumerator(_FadeOut(FadeInOut_DefaultDuration / 2.0f, Color.black)));
            }

            taskList.Add(new RsTask_Enumerator(_Waiting_LoadingWindow_Show(), 10));                            //LoadingWindow 보여질때까지 대기
        }

        if (prevTasks != null)                                            //prevTask는 LoadingWindow를 보여준 상태에서 먼저 실행하고 LoadLevel한다.
        {
            foreach (RsTask_Base task in prevTasks)
            {
                taskList.Add(task);
            }
        }

        if ((loadingOption & eRsLoadingOption.LoadLevel) == eRsLoadingOption.LoadLevel && sceneType != eRsSceneType.None)
        {
             taskList.Add(new RsTask_LoadingScene(m_LoadLevelName, false, 1000, 10000));
        }

        if (nextTasks != null)
        {
            foreach (RsTask_Base task in nextTasks)
            {
                taskList.Add(task);
            }
        }

        if ( (loadingOption & eRsLoadingOption.MinSeconds) == eRsLoadingOption.MinSeconds )
        {
            taskList.Add(new RsTask_Enumerator(_Waiting_MinSeconds(), 100));       //MinSeconds 동안 대기 하고
        }

        if (isInitLoading == true)
        {                                       
            taskList.Add(new RsTask_Enumerator(_Waiting_LoadingWindow_Hide(), 0));            //LoadingWindow 사라질때까지 대기
            if ((loadingOption & eRsLoadingOption.FadeInOut) == eRsLoadingOption.FadeInOut)
            {
                taskList.Add(new RsTask_Enumerator(_FadeIn(FadeInOut_DefaultDuration/2.0f), 0));
            }
        }

        // The list is empty only for a call made mid-run with no caller tasks, no scene load and
        // no MinSeconds option.
        if (taskList.Count > 0)
        {
            if (RsTask.Get.BeginTaskGroup("RsUIGlobalCommon.LoadingScene", ProgressPrint) == true)
            {
                RsTask.Get.AddTaskAtLastList(taskList);
                RsTask.Get.PlayTaskGroup("RsUIGlobalCommon.LoadingScene");
            }
            else
            {
                RsTask.Get.AddTaskAtNextList(taskList);
                RsTask.Get.ApplyProgressPrint(ProgressPrint);
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.UI, "RsUIGlobalCommon.LoadingScene [ taskList is zero. ]");
        }
    }

    /// <summary>
    /// Chains tasks in call order. The first goes to RsTask's next list, each later one is inserted
    /// right after the previous one, and lastTask is advanced. Starting from null and calling for
    /// A, B and C queues them as A, B, C.
    /// </summary>
    public void AddTaskAtNext_Or_Insert(ref RsTask_Base lastTask, RsTask_Base currentTask)
    {
        if (lastTask == null)
        {
            RsTask.Get.AddTaskAtNext(currentTask);
        }
        else
        {
            RsTask.Get.InsertTaskAtNext(lastTask, currentTask);
        }

        lastTask = currentTask;
    }

    /// <summary>
    /// Picks the loading window: the main prefab when MainLoadingWindow is set, otherwise a random
    /// entry from LoadingWindowPrefabs. With Tip_Random set, the window is initialised as
    /// VISITFILED, otherwise as STARTAPP. If no window is found, the previous m_LoadingWindow is
    /// kept.
    /// </summary>
    public void InitLoadingUI(eRsSceneType sceneType, eRsLoadingOption loadingOption)
    {
        bool isMainLoading = ((loadingOption & eRsLoadingOption.MainLoadingWindow) == eRsLoadingOption.MainLoadingWindow) ? true : false;

        RsUIWindowLoading loadingWindow = null;

        if (isMainLoading == false)
        {
            if (LoadingWindowPrefabs != null && LoadingWindowPrefabs.Count > 0)
            {
                loadingWindow = LoadingWindowPrefabs[RsNetRandom.CreateRandomNumber(0, LoadingWindowPrefabs.Count)].GetWindow<RsUIWindowLoading>(MyCamera);
            }
        }
        else
        {
            loadingWindow = MainLoadingWindowPrefab.GetWindow<RsUIWindowLoading>(MyCamera);
        }

        if (loadingWindow != null)
        {
            m_LoadingWindow = loadingWindow;

            Type_LoadingType loadingType = Type_LoadingType.STARTAPP;
            if ((loadingOption & eRsLoadingOption.Tip_Random) != 0)
            {
                loadingType = Type_LoadingType.VISITFILED;
            }

            m_LoadingWindow.InitByLoadingScene(sceneType, loadingType);
        }
    }

    public void SettingLoadingImage()
    {
        if (m_LoadingWindow != null)
        {
            m_LoadingWindow.SettingLoadingImage();
        }
    }

    /// <summary>
    /// First task of a fresh run. It shows the window, waits two end-of-frames and then until the
    /// window reports Show, moving the status from FadeIn to Doing. With no window it goes straight
    /// to Doing.
    /// </summary>
    public IEnumerator _Waiting_LoadingWindow_Show()
    {
        LoadingStatus = eLoadingStatus.FadeIn;

        if (m_LoadingWindow != null)
        {
            RsUIWindow.ShowWindow(m_LoadingWindow);

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            while (m_LoadingWindow.CurUIState != RsUIWindow.UIState.Show)
            {
                yield return null;
            }
        }

        LoadingStatus = eLoadingStatus.Doing;
    }

    /// <summary>
    /// Example: with LoadingMinSeconds at 2 and the scene ready after 0.5 seconds, this holds the
    /// sequence for about 1.5 more seconds; if loading already took longer, it ends at once.
    /// </summary>
    public IEnumerator _Waiting_MinSeconds()
    {
        while (RealTime.time - LoadingStartTime < LoadingMinSeconds)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Last window step of a fresh run: closes the window, waits until it reports Hide, forgets it
    /// and marks the run Complete, so the next Loading call starts a fresh run.
    /// </summary>
    public IEnumerator _Waiting_LoadingWindow_Hide()
    {
        LoadingStatus = eLoadingStatus.FadeOut;

        if (m_LoadingWindow != null)
        {
            RsUIWindow.CloseWindow(m_LoadingWindow);

            while (m_LoadingWindow.CurUIState != RsUIWindow.UIState.Hide)
            {
                yield return null;
            }
        }

        m_LoadingWindow = null;

        LoadingStatus = eLoadingStatus.Complete;
    }

    #endregion

    #region PacketWaitWindow

    /// <summary>
    /// Window prefab shown while any packet-wait key is held.
    /// </summary>
    public RsUIWindowPrefab PacketWaitWindow;

    /// <summary>
    /// Uses one shared key, so nested default calls are not counted: a single false hides the
    /// window.
    /// </summary>
    public void SetActivePacketWaitWindow(bool active)
    {
        SetActivePacketWaitWindow("DefaultPacketWaitWindow", active);
    }

    /// <summary>
    /// Shows or hides the wait window under a key and locks or unlocks global input under the same
    /// key, keeping the two paired. Keys form a set, and the window stays up until every key has
    /// been released.
    /// </summary>
    public void SetActivePacketWaitWindow(string key, bool active)
    {
        GlobalInputLock(key, active);

        if (active)
        {
            if (m_PacketWaitWindowDic.ContainsKey(key) == false)
            {
                m_PacketWaitWindowDic.Add(key, true);                
            }            
        }
        else if (m_PacketWaitWindowDic.ContainsKey(key) == true)
        {
            m_PacketWaitWindowDic.Remove(key);
        }
        UpdatePacketWaitWindow();
    }
    private Dictionary<string, bool> m_PacketWaitWindowDic = new Dictionary<string, bool>();
    public bool IsShowPacketWaitWindow
    {
        get { return m_PacketWaitWindowDic.Count > 0 ? true : false; }      
    }

    public void ClearPacketWaitWindow()
    {
        m_GlobalInputLockDic.Clear();
        UpdateGlobalInputLock();
    }

    /// <summary>
    /// Fetches the window through GetWindow on every update and shows or closes it to match whether
    /// any key is held.
    /// </summary>
    public void UpdatePacketWaitWindow()
    {        
        if (PacketWaitWindow != null)
        {
            RsUIWindow packetWaitWindow = PacketWaitWindow.GetWindow<RsUIWindow>(MyCamera);

            if (packetWaitWindow != null)
            {
                if (IsShowPacketWaitWindow)
                {
                    RsUIWindow.ShowWindow(packetWaitWindow);
                }
                else
                {
                    RsUIWindow.CloseWindow(packetWaitWindow);
                }
            }
        }
    }

    #endregion

    #region COMMON UI

    /// <summary>
    /// Pool used by Spawn_UIPrefab and Despawn_UIPrefab.
    /// </summary>
    public PathologicalGames.SpawnPool m_UICommonPool;

    /// <summary>
    /// Spawns a pooled prefab under attachTrans and fits it into the panel order of the nearest
    /// UIPanel above attachTrans; without such a panel nothing is spawned and null is returned.
    /// After local position, rotation and scale are set, the prefab's panels are rebased: the
    /// lowest lands at parent depth plus addPanelDepth and the rest keep their gaps. With a parent
    /// at 10, addPanelDepth 2 and child panels at 5 and 7, they become 12 and 14.
    /// </summary>
    public T Spawn_UIPrefab<T>(GameObject prefab, Transform attachTrans, Vector3 pos, Vector3 angle, Vector3 scale, int addPanelDepth, bool applyFirstWidgetPivot, UIWidget.Pivot pivot) where T : Component
    {
        if (prefab != null && m_UICommonPool != null && attachTrans != null)
        {
            UIPanel parentPanel = attachTrans.GetComponentInParent<UIPanel>();

            if (parentPanel != null)
            {
                Transform instTrans = m_UICommonPool.Spawn(prefab.gameObject);

                T inst = instTrans.GetComponent<T>();

                if (inst == null)
                {
                    RsDebug.LogError("RsUIGlobalCommon.Spawn_UIPrefab< component is null!!! > {0}", typeof(T));
                    return null;
                }

                instTrans.parent = attachTrans;
                instTrans.localPosition = pos;
                instTrans.localEulerAngles = angle;
                instTrans.localScale = scale;

                // includeInactive is true, so panels on inactive children are rebased too.
                UIPanel[] instPanels = instTrans.GetComponentsInChildren<UIPanel>(true);

                if (instPanels.Length > 0)
                {
                    List<UIPanel> sortPanel = instPanels.ToList();
                    sortPanel.Sort((UIPanel left, UIPanel right) =>
                                    {
                                        return left.depth.CompareTo(right.depth);
                                    });

                    int firstPanelDepth = sortPanel[0].depth;

                    foreach (UIPanel child in sortPanel)
                    {
                        child.depth = parentPanel.depth + addPanelDepth + (child.depth - firstPanelDepth);
                    }
                }              

                if (applyFirstWidgetPivot)
                {
                    // GetComponentInChildren checks instTrans itself before its children and skips
                    // inactive objects; only this first widget gets the pivot, and any
                    // RsUIChildWidgetAlign on it is re-aligned to match.
                    UIWidget firstWidget = instTrans.GetComponentInChildren<UIWidget>();
                    if (firstWidget != null)
                    {
                        firstWidget.pivot = pivot;

                        RsUIChildWidgetAlign childWidgetAlign = firstWidget.GetComponent<RsUIChildWidgetAlign>();
                        if (childWidgetAlign != null)
                        {
                            childWidgetAlign.align = pivot;
                            childWidgetAlign.ReAlign();
                        }
                    }
                }
                
                return inst;
            }
            else
            {
                RsDebug.LogError("RsUIGlobalCommon.Spawn_UIPrefab< parentPanel is null!!! >");
            }
        }
        
        return null;        
    }

    /// <summary>
    /// Returns the instance to m_UICommonPool; pass the transform of the object Spawn_UIPrefab
    /// returned.
    /// </summary>
    public void Despawn_UIPrefab(Transform instTrans)
    {
        if (m_UICommonPool != null)
        {
            m_UICommonPool.Despawn(instTrans);
        }
    }

    #endregion

    #region NoticeBar

    public RsUIWindowPrefab m_NoticeBarWindowPrefab;

    private RsUIWindowNoticeBar m_WindowNoticeBar = null;

    /// <summary>
    /// Fetched from the prefab on first use and cached; stays null while no prefab is assigned.
    /// </summary>
    public RsUIWindowNoticeBar WindowNoticeBar
    {
        get 
        {
            if (null == m_WindowNoticeBar)
            {
                if (m_NoticeBarWindowPrefab != null)
                {
                    m_WindowNoticeBar = m_NoticeBarWindowPrefab.GetWindow<RsUIWindowNoticeBar>(MyCamera);
                }
            }
            return m_WindowNoticeBar;            
        }
    }

    #endregion

    #region  UnityOverrides

    /// <summary>
    /// Get calls this once, right after instantiation, after Awake has run.
    /// </summary>
    public void Init()
    {
        
    }
    
	/// <summary>
	/// Runs during Instantiate inside Get, before Init.
	/// </summary>
	void Awake()
    {
        ShowGameSystemInfo();
	}

	/// <summary>
	/// Sets the blocker panel from any locks taken before Start, then applies the FPS and version
	/// flags through their setters.
	/// </summary>
	void Start()
    {
        RsUtil.SetActive(m_GlobalInputLockPanel, IsGlobalInputLock);
        RsUtil.SetActive(m_FpsText, false);
        IsShowFps = true;
        IsShowVersion = true;
	}

    /// <summary>
    /// Only FPS counting runs every frame; everything else changes on calls.
    /// </summary>
    void Update()
    {
        UpdateFps();
    }

    #endregion
}
