/*
 * Keeps the sorting layer and order of renderers in step with an NGUI panel's or widget's render
 * queue. The renderers are those under this object, or under the object returned by
 * GetUpdateRendererTarget. Each LateUpdate recomputes the order and writes it only when the order
 * changed, the layer differs, or the dirty flag is set. When anything subscribes to
 * OnChangeSortingOrder, the values go to the subscriber and the collected renderers are left
 * untouched. UpdateRenderer must run again when renderers below the target change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RsUIRenderQueueSetting의 정렬 순서(sortingOrder)판: 자식 렌더러(스파인, tk2d, 파티클)를
/// 패널이나 위젯의 바로 앞/뒤 순서에 놓는다. OnlyValue는 m_OnlyValueSortingOrder를 그대로 쓴다.
/// 렌더러를 직접 바꾸는 대신 OnChangeSortingOrder를 받는 쪽(RsObjectHandler)이 있으면 그쪽에 맡긴다.
/// </summary>
public class RsUISortingOrderSetting : MonoBehaviour
{
    public enum eSettingType
    {
        None,
        OnlyValue,
        Panel_Back,
        Panel_Front,
        Widget_Back,
        Widget_Front,
    }

    public eSettingType m_SettingType = eSettingType.Panel_Front;
    public UIPanel m_Panel = null;
    public UIWidget m_Widget = null;
    /// <summary>
    /// Used for OnlyValue, and also as the fallback when a widget has no draw call yet.
    /// </summary>
    public int m_OnlyValueSortingOrder = 20000;

    public event Action<string, int> OnChangeSortingOrder = null;
    /// <summary>
    /// With several subscribers, only the last one's result is used.
    /// </summary>
    public event Func<GameObject> GetUpdateRendererTarget = null;

    private List<Renderer> m_ChildRendererList = new List<Renderer>();
    /// <summary>
    /// Starts true so the first LateUpdate always applies the order.
    /// </summary>
    private bool m_IsDirty = true;

    public string Current_SortingLayerName { get; private set; }
    public int Current_SortingOrder { get; private set; }

    public bool IsHaveChildRenderer { get { return m_ChildRendererList.Count > 0; } }

    /// <summary>
    /// OnlyValue is always valid; the panel settings need m_Panel and the widget settings need
    /// m_Widget.
    /// </summary>
    public bool IsValid
    {
        get
        {
            switch (m_SettingType)
            {
                case eSettingType.None: return false;
                case eSettingType.Panel_Back:
                case eSettingType.Panel_Front: return m_Panel != null;
                case eSettingType.Widget_Back:
                case eSettingType.Widget_Front: return m_Widget != null;
            }
            return true;
        }
    }

    void Awake()
    {
        // An empty widget is looked up from this object upward, so the widget settings work
        // without an assignment.
        if (m_Widget == null)
            m_Widget = NGUITools.FindInParents<UIWidget>(gameObject);
        UpdateRenderer();
    }

    /// <summary>
    /// 렌더러 목록을 다시 모은다. GetUpdateRendererTarget이 있으면 그 대상의 렌더러를 모은다.
    /// </summary>
    public void UpdateRenderer()
    {
        // The target is read at call time, so a subscriber added after Awake only takes effect
        // once UpdateRenderer runs again.
        GameObject target = (GetUpdateRendererTarget != null) ? GetUpdateRendererTarget() : gameObject;

        m_ChildRendererList.Clear();
        if (target != null)
            m_ChildRendererList.AddRange(target.GetComponentsInChildren<Renderer>(true));
        m_IsDirty = true;
    }

    public void SortingOrderReSet(bool isUpdateRenderer)
    {
        if (isUpdateRenderer)
            UpdateRenderer();
        m_IsDirty = true;
        // LateUpdate is called directly to apply the order now instead of waiting for the end of
        // the frame.
        LateUpdate();
    }

    public void LateUpdate()
    {
        if (!IsValid)
            return;

        int order = CalculateSortingOrder();
        // The layer check also covers the first run, while the layer name is still null.
        if (!m_IsDirty && order == Current_SortingOrder && Current_SortingLayerName == RsSortingLayer.UI)
            return;

        m_IsDirty = false;
        Current_SortingLayerName = RsSortingLayer.UI;
        Current_SortingOrder = order;

        if (OnChangeSortingOrder != null)
        {
            // With a subscriber present, the renderers are never written, even if some were
            // collected.
            OnChangeSortingOrder(Current_SortingLayerName, Current_SortingOrder);
            return;
        }

        foreach (Renderer ren in m_ChildRendererList)
        {
            if (ren == null)
                continue;
            ren.sortingLayerName = Current_SortingLayerName;
            ren.sortingOrder = Current_SortingOrder;
        }
    }

    /// <summary>
    /// RsUIRenderQueueSetting과 같은 기준: 위젯은 자기 드로우콜의 앞/뒤, 패널은 모든 드로우콜의 앞/시작 바로 뒤.
    /// </summary>
    private int CalculateSortingOrder()
    {
        switch (m_SettingType)
        {
            case eSettingType.Widget_Back:
            case eSettingType.Widget_Front:
                if (m_Widget.drawCall != null)
                    return m_Widget.drawCall.finalRenderQueue + (m_SettingType == eSettingType.Widget_Front ? 1 : -1);
                // With no draw call, control falls through to m_OnlyValueSortingOrder.
                break;

            case eSettingType.Panel_Front:
                // Places the order after every draw call of the panel. Example: with a gap of 2,
                // start 3000 and 4 draw calls give 3009.
                return m_Panel.startingRenderQueue + (m_Panel.drawCalls.Count * UIPanel.renderQueueGapByDrawCall) + 1;

            case eSettingType.Panel_Back:
                // Places the order just below the panel's first queue, behind all of its widgets.
                return m_Panel.startingRenderQueue - 1;
        }
        return m_OnlyValueSortingOrder;
    }
}
