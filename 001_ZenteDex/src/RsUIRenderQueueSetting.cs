/*
 * Sets the render queue on every material of the Renderers under this object, so they draw just in
 * front of or behind an NGUI panel or widget, or at a fixed value. Update runs each frame, in edit
 * mode too, and compares the wanted mode, panel and widget with what was last applied. When a
 * different queue is due, it calls OnDrawCallChanged, which computes the value and writes it to
 * the cached renderers' materials. In widget modes the component also listens to the widget's
 * onDrawCallChanged. Renderers are collected in Awake and again only when IsUpdateRenderer is set.
 */
using UnityEngine;
using System.Collections.Generic;



[ExecuteInEditMode]
public class RsUIRenderQueueSetting : MonoBehaviour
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
    /// <summary>
    /// Public fields hold the wanted setup; the m_Current_ fields below hold what was last applied,
    /// and Update compares the two.
    /// </summary>
    public eSettingType                   m_SettingType       = eSettingType.Panel_Front;
	
    public UIPanel              m_Panel             = null;
    public UIWidget             m_Widget            = null;
	public int					m_OnlyValueRenderQueue = 20000;

    /// <summary>
    /// Weak references let renderers that are destroyed later be skipped instead of kept alive by
    /// this list.
    /// </summary>
    protected List<System.WeakReference> m_ChildRendererList = new List<System.WeakReference>();

    #region Data Field

    private eSettingType                   m_Current_SettingType;
    /// <summary>
    /// 0 marks that nothing is applied yet. Awake and RenderQueueReSet set it to 0 so the next pass
    /// always writes the materials.
    /// </summary>
    private int                  m_Current_RenderQueue;

    private UIPanel                     m_Current_Panel = null;
    private System.WeakReference        m_Current_Widget = null;

    //위젯 프로퍼티
    private UIWidget Current_Widget
    {
        // Setting a different widget removes OnDrawCallChanged from the old widget's
        // onDrawCallChanged before adding it to the new one. Setting null only drops the
        // reference.
        get
        {
            if (m_Current_Widget != null && m_Current_Widget.Target != null)
            {
                return m_Current_Widget.Target as UIWidget;
            }
            return null;
        }
        set
        {
            if (value != null) 
            {
                if (m_Current_Widget == null || (m_Current_Widget.Target as UIWidget) != value)
                {
                    //예전에 설정된 애들을 없애야합니다.
                    UIWidget oldVal = Current_Widget;
					if(oldVal != null)
					{
						EventDelegate.Remove(oldVal.onDrawCallChanged, OnDrawCallChanged);
					}

                    m_Current_Widget = new System.WeakReference(value);
                    EventDelegate.Add(value.onDrawCallChanged, OnDrawCallChanged);
                }
            }
            else
            {
                UIWidget oldVal = Current_Widget;

                m_Current_Widget = null;
            }
        }
    }

    public bool IsUpdateRenderer { get; set; }
	public bool IsValid
	{
		get
		{
			if(m_SettingType == eSettingType.None)
			    return false;

			if(m_SettingType == eSettingType.Panel_Back || m_SettingType == eSettingType.Panel_Front)
			{
				if(m_Panel == null)			    
					return false;
			}
			
			if(m_SettingType == eSettingType.Widget_Back || m_SettingType == eSettingType.Widget_Front)
			{
				if(m_Widget == null)
					return false;
			}

			return true;
		}
	}

    #endregion


    void Awake()
    {
        m_Current_RenderQueue = 0;
        // Renderers are collected before anything else, because OnDrawCallChanged returns early on
        // an empty list.
        UpdateRenderer();

        if(m_Widget == null)
        {
            // With no widget assigned, one is looked for on this object first and then on its
            // parents.
            FindWidget();
        }
    }


    void OnEnable()
    {
        // Calling Update directly applies the queue right away instead of waiting for the next
        // frame.
        Update();
    }

    void OnDisable()
    {
        // With the widget dropped, the next Update in a widget mode links it again and forces a
        // reapply.
        Current_Widget = null;
    }
    void OnDestroy()
    {
        Current_Widget = null;
    }


	// Use this for initialization
	void Start ()
    {
        Update();
	}

    void FindWidget()
    {
        m_Widget = gameObject.GetComponent<UIWidget>();
        if (m_Widget == null)
        {
            m_Widget = NGUITools.FindInParents<UIWidget>(gameObject);
        }
    }


    [ContextMenu("Execute RenderQueue")]
    void ResettingRenderQueue()
    {
		// Inspector context-menu action that recollects renderers and rewrites the queue
		// unconditionally.
		IsUpdateRenderer = true;
        OnDrawCallChanged();
    }

    public virtual void UpdateRenderer()
    {
        CollectingRenderers(gameObject);
    }


    public void CollectingRenderers(GameObject target)
    {
        // The list is rebuilt from scratch, so renderers no longer under target are forgotten.
        // GetComponentsInChildren without includeInactive skips inactive ones.
        m_ChildRendererList.Clear();

        if(target != null)
        {
            Renderer[] childRenderers = target.GetComponentsInChildren<Renderer>();

            if(childRenderers != null)
            {
                foreach (Renderer child in childRenderers)
                {
                    m_ChildRendererList.Add(new System.WeakReference(child));
                }
            }
        }
    }

    public void RenderQueueReSet()
    {
        m_Current_RenderQueue = 0;
        OnDrawCallChanged();
    }


	//====================================================================================
	public void OnDrawCallChanged()
	{
        // A recollect request gathers renderers again and resets the last applied value to 0, so
        // the write below happens even if the computed queue is unchanged.
        if (IsUpdateRenderer == true)
        {
            UpdateRenderer();
            m_Current_RenderQueue = 0;
            IsUpdateRenderer = false;
        }

		if(m_ChildRendererList == null || m_ChildRendererList.Count <= 0)
			return;
		
		// This starting value is also the fallback when a widget or panel mode has no usable
		// target.
		int renderQueue = m_OnlyValueRenderQueue;
		
		if(m_Current_SettingType == eSettingType.None)
            return;


        switch (m_Current_SettingType)
        {
            case eSettingType.OnlyValue:
                renderQueue = m_OnlyValueRenderQueue;
                break;

            case eSettingType.Widget_Back:
            case eSettingType.Widget_Front:
                {
                    UIWidget _tempWidget = Current_Widget;

                    if (_tempWidget != null)
                    {
                        if (_tempWidget.drawCall != null)
                        {
                            if (m_Current_SettingType == eSettingType.Widget_Front)
                            {
                                // Example: a widget draw call with finalRenderQueue 3005 gives
                                // 3006 for Widget_Front and 3004 for Widget_Back.
                                renderQueue = _tempWidget.drawCall.finalRenderQueue + 1;
                            }
                            else
                            {
                                renderQueue = _tempWidget.drawCall.finalRenderQueue - 1;
                            }
                        }
                        else
                        {
                            // A widget without a draw call is dropped. Update links it again once
                            // it has one, which forces a reapply.
                            Current_Widget = null;
                        }
                    }
                }
                break;

            case eSettingType.Panel_Back:
            case eSettingType.Panel_Front:
                {
                    if (m_Current_Panel != null)
                    {
                        if (m_Current_SettingType == eSettingType.Panel_Front)
                        {
                            // Front is placed past all of the panel's draw calls. For example,
                            // startingRenderQueue 3000 with 3 draw calls and gap G gives 3000 + 3G
                            // + 1, while Back gives 2999.
                            renderQueue = m_Current_Panel.startingRenderQueue + (m_Current_Panel.drawCalls.Count * UIPanel.renderQueueGapByDrawCall) + 1;
                        }
                        else
                        {
                            renderQueue = m_Current_Panel.startingRenderQueue - 1;
                        }
                    }
                }
                break;
        }
        
        
		// Materials are written only when the computed queue differs from the last applied value.
		if(renderQueue != m_Current_RenderQueue)
		{
            foreach (System.WeakReference weakRen in m_ChildRendererList)
            {
                if (weakRen == null || weakRen.Target == null)
                    continue;

                Renderer ren = weakRen.Target as Renderer;

                if (ren == null)
                    continue;

                List<Material> materials = RsUtil.GetMaterials(ren);
                foreach (Material mat in materials)
                {
                    if (mat != null)
                    {
                        mat.renderQueue = renderQueue;
                    }
                }
            }

			
			m_Current_RenderQueue = renderQueue;
		}
		
	}

    public void Update()
    {
        // Each mode branch recomputes the queue it expects and compares it with
        // m_Current_RenderQueue. These formulas mirror those in OnDrawCallChanged and must be
        // changed together with them.
        bool isNeedRenderUpdate = false;

        //값이 변경되었다면.
        UIWidget targetWidget = null;
		UIPanel targetPanel = null;

        if(m_Current_SettingType != m_SettingType)
        {
            m_Current_SettingType = m_SettingType;
            isNeedRenderUpdate = true;
        }

        switch (m_Current_SettingType)
        {
            case eSettingType.Widget_Back:
            case eSettingType.Widget_Front:
                targetWidget = m_Widget;
                // Widget modes do nothing until the widget has a draw call to measure against.
                if (targetWidget != null && targetWidget.drawCall != null)
                {
                    switch (m_Current_SettingType)
                    {
                        case eSettingType.Widget_Back:
                            isNeedRenderUpdate = !((targetWidget.drawCall.finalRenderQueue - 1) == m_Current_RenderQueue);
                            break;

                        case eSettingType.Widget_Front:
                            isNeedRenderUpdate = !((targetWidget.drawCall.finalRenderQueue + 1) == m_Current_RenderQueue);
                            break;
                    }

                    if (targetWidget != Current_Widget)
                    {
                        Current_Widget = targetWidget;
                        isNeedRenderUpdate = true;
                    }
                }
                break;

            case eSettingType.Panel_Back:
            case eSettingType.Panel_Front:
                targetPanel = m_Panel;
                // A panel reference swap always forces a reapply. Otherwise a change in the
                // panel's starting queue or draw-call count does.
                if (targetPanel != m_Current_Panel)
                {
					m_Current_Panel = targetPanel;
                    isNeedRenderUpdate = true;
                }
                else if (m_Current_Panel != null)
                {

                    if(m_Current_SettingType == eSettingType.Panel_Front && m_Current_RenderQueue != (m_Current_Panel.startingRenderQueue + (m_Current_Panel.drawCalls.Count * UIPanel.renderQueueGapByDrawCall) + 1))
                    {
                        isNeedRenderUpdate = true;
                    }
                    else if(m_Current_SettingType == eSettingType.Panel_Back && m_Current_RenderQueue != (m_Current_Panel.startingRenderQueue - 1))
                    {
                        isNeedRenderUpdate = true;
                    }
                }
                break;


            case eSettingType.OnlyValue:

                if(m_OnlyValueRenderQueue != m_Current_RenderQueue)
                {
                    isNeedRenderUpdate = true;
                }
                break;

        }
        


        // IsUpdateRenderer also forces a pass, which is how a recollect request gets served on the
        // next frame.
        if(isNeedRenderUpdate == true || IsUpdateRenderer == true)
        {
            OnDrawCallChanged();
        }
    }
}
