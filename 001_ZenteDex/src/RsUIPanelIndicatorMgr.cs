/*
 * Keeps one NGUI panel that draws pointer indicators over widgets that sit on other panels.
 * Spawning takes an indicator from a pool and records it in a dictionary keyed by the target
 * widget's instance ID. It also copies the target panel's depth and clipping onto this panel, so
 * indicators sort above the target and clip like it. Each frame, Update keeps this panel placed
 * over the target panel and despawns entries that have lost their indicator or their target, or
 * whose target went inactive when that option is set. Any press despawns the entries flagged
 * DespawnByTouch, and every despawn path returns indicators to the pool.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class RsUIPanelIndicatorMgr : MonoBehaviour
{
    /// <summary>
    /// Set to the last instance to run Awake and exposed through Get; OnDestroy clears it only if
    /// it still points at this object.
    /// </summary>
    static RsUIPanelIndicatorMgr        m_instance = null;
    UIPanel MyPanel = null;
    UIPanel TargetPanel = null;

    /// <summary>
    /// The plain spawn takes items from kind slot 0, and tutorial spawns use the arrow type as the
    /// slot.
    /// </summary>
    RsUIPool                            IndicatorPool    = new RsUIPool();
    public RsUIIndicator                IndicatorDefault;
    public RsUIIndicator                IndicatorDefault_Shop;
    public RsUIIndicator                Indicator_Touch;
    public RsUIIndicator                Indicator_Hold;
    public RsUIIndicator                Indicator_Arrow;

    /// <summary>
    /// Keyed by the target widget's GetInstanceID, so a widget holds at most one indicator; Add
    /// throws on a duplicate key, which is why each spawn despawns before adding.
    /// </summary>
    Dictionary<int, RsUIIndicatorInfo>  CurrentIndicatorDic = new Dictionary<int, RsUIIndicatorInfo>();

    public static RsUIPanelIndicatorMgr Get
    {
        get
        {
            return m_instance;
        }
    }
    void Awake()
    {
        m_instance = this;
        MyPanel = gameObject.GetComponent<UIPanel>();

        // Used and unused pooled items are parented under separate child nodes, created if
        // missing, and the unused node is moved to RsUIPool.UnUsedItemWorldPos.
        IndicatorPool.UseAttachNode = RsUtil.FindChildOrMake(transform, "Indicator_Use", true);
        IndicatorPool.UnUseAttachNode = RsUtil.FindChildOrMake(transform, "Indicator_UnUse", true);
        IndicatorPool.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;
        if (MyPanel == null)
        {
            RsDebug.LogError(eRsDebug.UI, "RsUIPanelIndicatorMgr.Awake Failed !!! [ MyPanel is null ]");
        }
    }

    public void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled manager ignores touches;
        // removal works with new delegate instances because delegates to the same method and
        // target compare equal.
        UICamera.onClickEvent += new UICamera.VoidDelegate(UI_OnClick);
        UICamera.onPressEvent += new UICamera.BoolDelegate(UI_OnPress);
    }
    public void OnDisable()
    {
        UICamera.onClickEvent -= new UICamera.VoidDelegate(UI_OnClick);
        UICamera.onPressEvent -= new UICamera.BoolDelegate(UI_OnPress);
    }
    public void UI_OnClick(GameObject obj)
    {
    }
    /// <summary>
    /// A press on any UI object, not only on an indicator, removes the indicators whose option
    /// includes DespawnByTouch; a release does nothing.
    /// </summary>
    public void UI_OnPress(GameObject obj, bool pressed)
    {
        if (pressed == true)
        {
            DespawnByOption(eRsIndicatorOption.DespawnByTouch);
        }
    }
    public void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    /// <summary>
    /// One manager panel can mirror only one target's depth and clipping, so moving to a different
    /// panel first clears every indicator; passing the current target changes nothing.
    /// </summary>
    void SetTargetPanel(UIPanel target, eRsIndicatorOption option)
    {
        if (TargetPanel != null)
        {
            if (TargetPanel != target)
            {
                DespawnAll();
            }
        }
        if (TargetPanel != target)
        {
            TargetPanel = target;
            // Only a single clip region is copied below, so a target with nested clipping is
            // logged.
            if (TargetPanel.clipCount > 1)
            {
                RsDebug.LogError(eRsDebug.UI, "RsUIPanelIndicatorMgr.SetTargetPanel [ target's clipcount is {0} ].", TargetPanel.clipCount);
            }
            // Bit test that needs the flag set in option; for example
            // IgnorePanelClipping|DespawnByTouch passes.
            if ((option & eRsIndicatorOption.IgnorePanelClipping) == eRsIndicatorOption.IgnorePanelClipping)
            {
                MyPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
            }
            else
                MyPanel.clipping = TargetPanel.clipping;
            // One above the target so that indicators draw over its widgets.
            MyPanel.depth = TargetPanel.depth + 1;
            if (TargetPanel.hasClipping == true)
            {
                MyPanel.anchorOffset = TargetPanel.anchorOffset;
                MyPanel.softBorderPadding = TargetPanel.softBorderPadding;
                MyPanel.baseClipRegion = TargetPanel.baseClipRegion;
                MyPanel.clipSoftness = TargetPanel.clipSoftness;
                MyPanel.clipOffset = TargetPanel.clipOffset;
                MyPanel.clipTexture = TargetPanel.clipTexture;
                // Anchoring to the target with zero offsets on every side makes this panel follow
                // the target's rect on each update.
                MyPanel.updateAnchors = UIRect.AnchorUpdate.OnUpdate;

                MyPanel.SetAnchor(TargetPanel.gameObject, 0, 0, 0, 0);
                MyPanel.UpdateAnchors();
            }
        }
    }

    /// <summary>
    /// Replaces any indicator already on the widget, picks the shop variant when the widget's
    /// parent panel is one of the two shop panels, takes it from pool slot 0 and starts a looping
    /// tween. Returns null for a null widget, a missing default prefab or option None.
    /// </summary>
    public RsUIIndicator SpawnIndicator(UIWidget targetWidget, eRsIndicatorOption option)
    {
        if (targetWidget == null) { return null; }
        if (IndicatorDefault == null) { return null; }
        // The despawn runs before the None check, so calling with option None just removes this
        // widget's indicator.
        DeSpawnIndicator(targetWidget);

        if (option == eRsIndicatorOption.None)
            return null;

        SetTargetPanel(targetWidget.GetComponentInParent<UIPanel>(), option);

        GameObject indicatorObj = null;

        // The match is by the exact panel GameObject name.
        if (TargetPanel.name.Equals("Panel_Shop") || TargetPanel.name.Equals("Panel_Shop_NPC"))
        {
            indicatorObj = IndicatorDefault_Shop.gameObject;
        }
        else
        {
            indicatorObj = IndicatorDefault.gameObject;
        }

        RsUIIndicator newIndi = IndicatorPool.UseItem<RsUIIndicator>(indicatorObj, Vector3.zero, 0);
        if (newIndi != null)
        {
            CurrentIndicatorDic.Add(targetWidget.GetInstanceID(), new RsUIIndicatorInfo(targetWidget.GetInstanceID(), newIndi, option));
        }
        newIndi.Init(targetWidget, 0);
        newIndi.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Loop);
        return newIndi;
    }

    /// <summary>
    /// The arrow type chooses the prefab, the pool slot and indicatorKind. Unlike the default
    /// overload, this one clears every current indicator, so only one tutorial hint shows at a
    /// time. Arrow types not listed leave no prefab and return null.
    /// </summary>
    public RsUIIndicator SpawnIndicator(UIWidget targetWidget, eRsIndicatorOption option, TIndicatorOption tutoOption)
    {
        if (tutoOption == null) return null;
        RsUIIndicator mTargetIndicator = null;
        switch (tutoOption.ArrowType)
        {
            case TArrowType.TAP:
                mTargetIndicator = Indicator_Touch;
                break;
            case TArrowType.HOLD:
                mTargetIndicator = Indicator_Hold;
                break;
            case TArrowType.ARROW:
                mTargetIndicator = Indicator_Arrow;
                break;
            case TArrowType.UI_DEFAULT:
                mTargetIndicator = IndicatorDefault;
                break;
        }

        if (targetWidget == null || mTargetIndicator == null)
            return null;

        // DespawnAll also sets TargetPanel to null, so the SetTargetPanel call below always
        // reapplies depth and clipping.
        DespawnAll();
        if (option == eRsIndicatorOption.None)
            return null;

        SetTargetPanel(targetWidget.GetComponentInParent<UIPanel>(), option);

        Vector3 vec = Vector3.zero;
        if(tutoOption.ArrowOffset != Vector2.zero)
        {
            vec.x += tutoOption.ArrowOffset.x;
            vec.y += tutoOption.ArrowOffset.y;
        }
        RsUIIndicator newIndi = IndicatorPool.UseItem<RsUIIndicator>(mTargetIndicator.gameObject, Vector3.zero,(int)tutoOption.ArrowType);
        // Stored on the indicator so that despawning returns it under the same slot it was taken
        // from.
        newIndi.indicatorKind = (int)tutoOption.ArrowType;

        Vector3 scale = newIndi.transform.localScale;
        // RIGHT mirrors the indicator horizontally with x scale -1; every other direction uses 1.
        scale.x = (tutoOption.Arrowdirection == TArrowDirection.RIGHT) ? scale.x = -1.0f : scale.x =1.0f;
        newIndi.transform.localScale = scale;
        // Rotates about Z by ArrowAngle degrees.
        newIndi.SetRotation(Quaternion.Euler(0, 0, tutoOption.ArrowAngle));

        if (newIndi != null)
        {
            CurrentIndicatorDic.Add(targetWidget.GetInstanceID(), new RsUIIndicatorInfo(targetWidget.GetInstanceID(), newIndi, option));
        }
        newIndi.Init(targetWidget,0);
        newIndi.SetTweenSelfAnimation(tutoOption.AniState);
        return newIndi;
    }

    /// <summary>
    /// Waits half a second of scaled time before binding the indicator to its target.
    /// </summary>
    IEnumerator Init_Indicator(RsUIIndicator indi, UIWidget target)
    {
        yield return new WaitForSeconds(0.5f);
        indi.Init(target, 0);
    }


    public bool DeSpawnIndicator(UIWidget targetWidget)
    {
        if (targetWidget == null) { return false; }
        if (IndicatorDefault == null) { return false; }
        return DeSpawnIndicator(targetWidget.GetInstanceID());
    }
    /// <summary>
    /// Returns true only when the id had an entry; the entry is removed even if its indicator
    /// object is already gone.
    /// </summary>
    public bool DeSpawnIndicator(int id)
    {
        RsUIIndicatorInfo info;
        CurrentIndicatorDic.TryGetValue(id, out info);
        if (info != null)
        {
            if (info.mIndicator != null)
            {
                info.mIndicator.Clear();
                // Returned under its own kind, as in DespawnAll, so tutorial hints go back to their
                // own pool slot.
                IndicatorPool.UnUseItem(info.mIndicator, info.mIndicator.indicatorKind);
            }
            CurrentIndicatorDic.Remove(id);
			
            // Once the last entry goes, dropping the target panel stops Update from moving this
            // panel and lets the next spawn reapply depth and clipping.
            if ( CurrentIndicatorDic.Count <= 0 ) 
			{
				TargetPanel = null;
			}

            return true;
        }
        return false;
    }

    /// <summary>
    /// Reused across calls to avoid a new list each frame; ids are gathered first and removed after
    /// the loop because removing from a Dictionary during enumeration throws.
    /// </summary>
    List<int> removeList = new List<int>();
    public void DespawnByOption(eRsIndicatorOption option)
    {
        removeList.Clear();
        System.Collections.IDictionaryEnumerator renum = CurrentIndicatorDic.GetEnumerator();
        while (renum.MoveNext())
        {
            RsUIIndicatorInfo info = renum.Value as RsUIIndicatorInfo;
            if (info != null)
            {
                if (info.mIndicator == null)
                {
                    removeList.Add(info.mInstanceID);
                }
				else
				{
					// Every bit of option must be set on the entry; DespawnByTouch matches
					// DespawnByTouch|DespawnByTargetInActive, and None matches every entry.
					if ((info.mOption & option) == option)
					{
						removeList.Add(info.mInstanceID);
					}
				}
            }
        }
        if (removeList.Count > 0)
        {
            foreach (int id in removeList)
            {
                DeSpawnIndicator(id);
            }
        }
    }
    /// <summary>
    /// Pools every indicator inside the loop and clears the dictionary once afterwards, so nothing
    /// is removed while enumerating.
    /// </summary>
    public void DespawnAll()
    {
        System.Collections.IDictionaryEnumerator renum = CurrentIndicatorDic.GetEnumerator();
        while (renum.MoveNext())
        {
            RsUIIndicatorInfo info = renum.Value as RsUIIndicatorInfo;
            if (info != null)
            {
                if (info.mIndicator != null)
                {
                    info.mIndicator.Clear();
                    IndicatorPool.UnUseItem(info.mIndicator, info.mIndicator.indicatorKind);
                }
            }
        }
        CurrentIndicatorDic.Clear();
        TargetPanel = null;
    }

    /// <summary>
    /// The z value is taken from this panel, so only x and y follow the target.
    /// </summary>
    Vector3 panelPos = Vector3.zero;
    public void Update()
    {
        if (TargetPanel != null)
        {
            if (TargetPanel.hasClipping == true)
            {
                // Only an unanchored clipped target has its position, clip offset and base clip
                // region copied each frame; an anchored one is left to the anchor set in
                // SetTargetPanel.
                if (TargetPanel.isAnchored == false)
                {
                    panelPos = TargetPanel.transform.position;
                    panelPos.z = MyPanel.transform.position.z;

                    MyPanel.transform.position = panelPos;
                    MyPanel.clipOffset = TargetPanel.clipOffset;
                    MyPanel.baseClipRegion = TargetPanel.baseClipRegion;
                }
            }
            else
            {
                // A target without clipping is only followed in position.
                panelPos = TargetPanel.transform.position;
                panelPos.z = MyPanel.transform.position.z;

                MyPanel.transform.position = panelPos;
            }
        }
        removeList.Clear();
        System.Collections.IDictionaryEnumerator renum = CurrentIndicatorDic.GetEnumerator();
        while (renum.MoveNext())
        {
            RsUIIndicatorInfo info = renum.Value as RsUIIndicatorInfo;
            if (info != null)
            {
                if (info.mIndicator == null)
                {
                    removeList.Add(info.mInstanceID);
                }
                else
                {
                    // An inactive target removes the entry only when the option asks for it; a
                    // null target always removes it.
                    if (info.mIndicator.IsTargetActive == false && (info.mOption & eRsIndicatorOption.DespawnByTargetInActive) == eRsIndicatorOption.DespawnByTargetInActive)
                    {
                        removeList.Add(info.mInstanceID);
                    }
                    else if (info.mIndicator.IsTargetNull == true)
                    {
                        removeList.Add(info.mInstanceID);
                    }
                }
            }
        }
        if (removeList.Count > 0)
        {
            foreach (int id in removeList)
            {
                DeSpawnIndicator(id);
            }
        }

    }

}


/// <summary>
/// Dictionary entry that pairs the target widget's instance ID with its indicator and with the
/// options that decide when it is removed.
/// </summary>
public class RsUIIndicatorInfo
{
    public int mInstanceID = -1;
    public RsUIIndicator mIndicator;
    public eRsIndicatorOption mOption;

    public RsUIIndicatorInfo(int id ,RsUIIndicator indicator, eRsIndicatorOption option)
    {
        mInstanceID = id;
        mIndicator = indicator;
        mOption = option;
    }
}
