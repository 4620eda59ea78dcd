/*
 * Drives a set of Spine skeleton animations as one prologue scene, wrapping each SkeletonAnimation
 * in its own RsSkelAnimControl. Unity's Awake, OnEnable, OnDestroy and Update are forwarded to
 * every control. The controls are built once, in InitAnimControl, which Awake calls before
 * anything else, and the owner interface members report a fixed, non-caching setup. State changes,
 * tinting and sorting go to every control, while completion events and slot lookups use only the
 * first one.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class RsPrologueAnim : MonoBehaviour, ISkelAnimOwner
{
    public SkeletonAnimation[] SkelAnimList;
    /// <summary>
    /// Set once the control list is built, so later InitAnimControl calls keep the existing
    /// controls.
    /// </summary>
    bool m_isInit = false;

    List<RsSkelAnimControl> m_SkelAnimControlList = new List<RsSkelAnimControl>();

    public bool IsAllowWaitState { get { return true; } }

    public RsSkelAnimControl GetSkelAnimControl()
    {
        // The first control stands for the whole scene; the result is null when the skeleton array
        // was empty or null.
        return 0 < m_SkelAnimControlList.Count ? m_SkelAnimControlList[0] : null;
    }

    public GameObject MyObject()
    {
        return gameObject;
    }

    public MonoBehaviour MyMonoBehaviour()
    {
        return this;
    }

    public Vector3 GetLocalScale()
    {
        return gameObject.transform.localScale;
    }

    public void SetLocalScale(Vector3 scale)
    {
        gameObject.transform.localScale = scale;
    }

    #region ICashing
    public bool IsCashingMode { get { return false; } }

    public bool IsCashingClearAtReset { get { return false; } }

    public int CashingKind { get { return 0; } }

    public int CashingInstID { get { return 0; } }
    #endregion

    public void InitAnimControl()
    {
        if (m_isInit)
            return;

        m_SkelAnimControlList.Clear();

        if (SkelAnimList != null)
        {
            for (int index = 0; index < SkelAnimList.Length; ++index)
            {
                RsSkelAnimControl animControl = new RsSkelAnimControl();
                // This component is handed over as each control's owner.
                animControl.InitAnimControl(this, SkelAnimList[index], null);
                m_SkelAnimControlList.Add(animControl);
            }
        }

        m_isInit = true;
    }

    void Awake()
    {
        InitAnimControl();

        for (int index = 0; index < m_SkelAnimControlList.Count; ++index)
        {
            m_SkelAnimControlList[index].OnAwake();
        }

        // Renderers start at sorting order 1000 on the Field layer and number upward from there.
        int depth = 1000;
        SetSpriteDepth(RsSortingLayer.Field, ref depth);
    }

    void OnEnable()
    {
        for (int index = 0; index < m_SkelAnimControlList.Count; ++index)
        {
            m_SkelAnimControlList[index].OnEnable();
        }
    }

    void OnDestroy()
    {
        for (int index = 0; index < m_SkelAnimControlList.Count; ++index)
        {
            m_SkelAnimControlList[index].OnDestroy();
        }
    }

    void Start()
    {

    }

    void Update()
    {
        for (int index = 0; index < m_SkelAnimControlList.Count; ++index)
        {
            m_SkelAnimControlList[index].UpdateEffectTransform();
        }
    }

    public void SetAniState(string aniStateName)
    {
        for (int index = 0; index < m_SkelAnimControlList.Count; ++index)
        {
            // Every control switches to the same named state, with the play type left to
            // AutoSetting.
            m_SkelAnimControlList[index].SetAniState(aniStateName, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
    }

    public void SetEventAniComplete(RsSkelAnimControl._OnAniComplete fn)
    {
        RsSkelAnimControl animControl = GetSkelAnimControl();
        if (animControl != null)
        {
            // Only the first control's completion is subscribed, so with several skeletons the
            // callback follows that one alone.
            animControl.OnAniComplete += fn;
        }
    }

    public void RemoveEventAniComplete(RsSkelAnimControl._OnAniComplete fn)
    {
        RsSkelAnimControl animControl = GetSkelAnimControl();
        if (animControl != null)
        {
            animControl.OnAniComplete -= fn;
        }
    }

    public void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        // Inactive children are included. Each renderer takes the next sortingOrder, then each
        // control continues from the advanced counter: with two renderers and a depth of 1000 they
        // get 1000 and 1001, and the controls start at 1002.
        SkeletonRenderer[] skelList = GetComponentsInChildren<SkeletonRenderer>(true);
        for (var index = 0; index < skelList.Length; ++index)
        {
            Renderer[] renderers = skelList[index].GetComponents<Renderer>();
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].sortingLayerName = sortinglayerName;
                renderers[i].sortingOrder = depth++;
            }
        }

        for (int index = 0; index < m_SkelAnimControlList.Count; ++index)
        {
            m_SkelAnimControlList[index].SetSpriteDepth(sortinglayerName, ref depth);
        }
    }

    public void SetSpriteVisibleColor(Color newVisibleColor)
    {
        for (int index = 0; index < m_SkelAnimControlList.Count; ++index)
        {
            m_SkelAnimControlList[index].SetTintColor(newVisibleColor);
        }
    }

    #region ISkelAnimOwner
    public void OnSkelAnimEvent(eSkelAnimEvent animEvent, ZenteDex.GameData.Ref_AnimationLists prevState, ZenteDex.GameData.Ref_AnimationLists nextState)
    {
    }
    #endregion

    public Vector3 GetSlotPosition(string slotName, string aniName)
    {
        RsSkelAnimControl animControl = GetSkelAnimControl();
        if (animControl != null)
        {
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            if (animControl.GetEffectTransform(slotName, Spine.Event.eAttachType.Slot, ref position, ref rotation, aniName))
            {
                return position;
            }
        }

        // Falls back to the zero vector when there is no control or the slot lookup reports
        // failure.
        return Vector3.zero;
    }
}
