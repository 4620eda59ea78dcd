/*
 * The visible object a layout item gets from its layout through UseItem and gives back through
 * UnUseItem. It forwards NGUI click, press, drag and scroll input to its RsUILayout. On spawn it
 * resets its button visuals and takes its owner and real index, and on despawn it clears them. It
 * also runs a drag-and-drop cycle: MakeDraggingCloneObject or OnDragDropClone prepares the dragged
 * object, OnDragDropStart disables the layout, OnDragDropMove raises events when the dragged
 * position crosses the clipping or original rect, and OnDragDropRelease re-enables the layout.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RsUILayoutDrawItem : NguiDataContext
{
    /// <summary>
    /// Bit flags combined in DrawItemOption; each option is tested on its own with a bitwise AND.
    /// </summary>
    [System.Flags]
    public enum eOption
    {
        Dragging_SimpleClone = 1,       // 드래깅중 Clone Object를 만들지 않고 스스로 드래깅을 한다.
        Dragging_EventClipRect = 1 << 1,// 드래깅중 ClippingRect을 벗어나면 이벤트 발생.
        Dragging_EventOriginalRect = 1 << 2,  // 드래깅중 OriginalRect을 벗어나면 이벤트 발생.
    }

    /// <summary>
    /// Passed to OnDragDropEvent on each transition that OnDragDropMove detects.
    /// </summary>
    public enum eDragDropEvent
    {
        None = 0,
        ClipRectIn = 1,
        ClipRectOut,
        OriginalRectIn,
        OriginalRectOut,
    }

    [RsBitMask(typeof(eOption))]
    public eOption DrawItemOption = 0;
    /// <summary>
    /// EventExecuteUpdateInfo sets both statics to the item whose update delegates are running and
    /// clears them once the delegates have run.
    /// </summary>
    public static RsUILayoutDrawItem current = null;
    public static RsUILayoutDrawItem mCurrent = null;

    private UIWidget m_Widget = null;
    /// <summary>
    /// Held weakly so a pooled draw item does not keep its layout item alive.
    /// </summary>
    private WeakReference m_OwnerRef = null;
    /// <summary>
    /// -1 means there is no owner, or the owner's draw data supplies no real index.
    /// </summary>
    private int m_RealIndex = -1;
    /// <summary>
    /// World-space bounds of the original object, recorded by OnDragDropClone and tested in
    /// OnDragDropMove.
    /// </summary>
    protected Rect DraggingOriginalRect = new Rect();
    /// <summary>
    /// Records whether the dragged position was inside the clipping rect at the last check; each
    /// move compares against it so events fire only on a change.
    /// </summary>
    protected bool DragModeInClipRect { get; set; }
    protected bool DragModeInOriginalRect { get; set; }

    [HideInInspector]
    public List<EventDelegate> eventUpdateInfo = new List<EventDelegate>();

    public RsUILayout mLayoutSystem { get; set; }
    public UIWidget mWidget
    {
        get
        {
            // The search also checks this object itself. The result is cached after the first hit,
            // but while nothing is found the search repeats on every access.
            if (m_Widget == null)
            {
                m_Widget = gameObject.GetComponentInChildren<UIWidget>();
            }
            return m_Widget;
        }
    }

    /// <summary>
    /// Reports the widget's pixel size, or 0 without a widget; RsUILayoutItem adds the prefab's
    /// adjustment to this to size its view rect.
    /// </summary>
    public virtual float drawWidth
    {
        get
        {
            if (mWidget != null)
            {
                return mWidget.width;
            }

            return 0f;
        }
    }
    public virtual float drawHeight
    {
        get
        {
            if (mWidget != null)
            {
                return mWidget.height;
            }
            return 0;
        }
    }
    public int CreateIndex { get; set; }
    public int RealIndex
    {
        get
        {
            return m_RealIndex;
        }
    }

    public RsUILayoutItem OwnerItem
    {
        get { return (m_OwnerRef != null && m_OwnerRef.Target != null) ? (m_OwnerRef.Target as RsUILayoutItem) : null; }
        set
        {
            // The reference is replaced only when the target changes; assigning null stores a
            // reference to null, so the getter then returns null.
            if (m_OwnerRef == null || m_OwnerRef.Target != value)
            {
                m_OwnerRef = new WeakReference(value);
            }
        }
    }

    public RsUILayoutItem.DrawData OwnerDrawData
    {
        get { return (OwnerItem != null) ? OwnerItem.mDrawData : null; }
    }

    /// <summary>
    /// Returns null when there is no owner or its draw data is not a T.
    /// </summary>
    public T GetDrawData<T>() where T : RsUILayoutItem.DrawData
    {
        if (OwnerItem != null)
        {
            return OwnerItem.mDrawData as T;
        }

        return default(T);
    }

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Each input handler forwards only while the component is enabled, its object is active and a
    /// layout system is set.
    /// </summary>
    protected virtual void OnClick()
    {
        if (enabled && NGUITools.GetActive(gameObject) && mLayoutSystem != null)
        {
            mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.ClickDrawItem, OwnerItem, this);
        }
    }

    protected virtual void OnPress(bool pressed)
    {
        if (enabled && NGUITools.GetActive(gameObject) && mLayoutSystem != null)
        {
            mLayoutSystem.OnPressLayoutItem(pressed);
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && mLayoutSystem != null)
        {
            mLayoutSystem.OnDragLayoutItem(delta);
        }
    }

    protected virtual void OnScroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && mLayoutSystem != null)
        {
            mLayoutSystem.OnScrollLayoutItem(delta);
        }
    }

    public virtual void OnCreateDrawItem()
    {
    }
    public virtual eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem ownerItem)
    {
        // Only active children are reset. A reused instance may still show a pressed or hover look
        // from its last use, so button colours and scales are set back to normal first.
        UIButtonColor[] bc = GetComponentsInChildren<UIButtonColor>(false);
        for (int i = 0; i < bc.Length; ++i)
        {
            bc[i].SetState(UIButtonColor.State.Normal, true);
        }

        UIButtonScale[] bs = GetComponentsInChildren<UIButtonScale>(false);
        for (int i = 0; i < bs.Length; ++i)
        {
            bs[i].OnNormal();
        }

        OwnerItem = ownerItem;
        // With the base DrawData, RealIndex stays -1.
        if (OwnerItem != null && OwnerItem.mDrawData != null)
        {
            m_RealIndex = OwnerItem.mDrawData.RealIndex;
        }

        RsUtil.InvalidateUI(transform);
        return eRsLayoutSpawnResult.None;
    }

    public virtual void OnDespawnedDrawItem()
    {
        // Dropping the owner and index means a reused instance carries nothing over.
        OwnerItem = null;
        m_RealIndex = -1;
        RsUtil.InvalidateUI(transform);
    }

    public virtual void OnRemoveDrawItem()
    {
        OwnerItem = null;
    }

    public virtual void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    public virtual void OnClippingRectInDrawItem(RsUILayoutItem ownerItem, bool rectIn)
    {
    }

    public void EventExecuteUpdateInfo()
    {
        // The statics let the delegates in eventUpdateInfo find the item being updated; both are
        // null again once the delegates have run.
        current = mCurrent = this;
        EventDelegate.Execute(eventUpdateInfo);
        current = mCurrent = null;
    }

    public virtual bool IsCanDragDrop()
    {
        return true;
    }

    public virtual GameObject MakeDraggingCloneObject(GameObject parent, GameObject original)
    {
        // A clone is built here only under the SimpleClone option; otherwise null is returned.
        if ((DrawItemOption & eOption.Dragging_SimpleClone) == eOption.Dragging_SimpleClone)
        {
            // The clone is an empty object under parent with an identity local transform and the
            // parent's layer. It carries a bare draw item that shares this item's layout and
            // owner, plus an RsUIDragDropItem.
            GameObject clone = new GameObject();
            clone.transform.parent = parent.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localRotation = Quaternion.identity;
            clone.transform.localScale = Vector3.one;
            clone.layer = parent.layer;

            RsUILayoutDrawItem use = clone.AddComponent<RsUILayoutDrawItem>();
            use.mLayoutSystem = mLayoutSystem;
            use.OwnerItem = OwnerItem;

            clone.AddComponent<RsUIDragDropItem>();
            return clone;
        }

        return null;
    }

    public virtual void OnDragDropClone(GameObject original)
    {
        // A clone made by MakeDraggingCloneObject already has a layout; any other clone copies the
        // layout and owner from the original.
        if (mLayoutSystem == null)
        {
            RsUILayoutDrawItem org = original.GetComponent<RsUILayoutDrawItem>();
            if (org != null)
            {
                mLayoutSystem = org.mLayoutSystem;
                OwnerItem = org.OwnerItem;
            }
        }

        Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(original.transform);     // 부모를 기준으로, 회전과 스케일이 적용된 실제크기 및 위치계산)
        // Stores the bounds' minimum corner and size, so the Contains test in OnDragDropMove works
        // in world x and y.
        DraggingOriginalRect = new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
    }

    public virtual void OnDragDropStart()
    {
        if (mLayoutSystem != null)
        {
            // Both modes start true, so the first move that leaves either rect raises an Out
            // event.
            mLayoutSystem.enabled = false;
            DragModeInClipRect = true;
            DragModeInOriginalRect = true;
            mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingStart, OwnerItem, this);
        }
    }

    public virtual void OnDragDropMove(Vector2 delta)
    {
        // Both values start from the stored state, so a disabled option, or a layout that is not
        // an RsUILayoutScrollView, never counts as a change.
        bool newRectInClip = DragModeInClipRect;
        bool newRectInOriginal = DragModeInOriginalRect;

        if ((DrawItemOption & eOption.Dragging_EventClipRect) == eOption.Dragging_EventClipRect)
        {
            if (mLayoutSystem != null)
            {
                RsUILayoutScrollView scrollView = (mLayoutSystem as RsUILayoutScrollView);
                if (scrollView != null)
                {
                    // Only the transform's world x and y are tested, not the item's bounds.
                    newRectInClip = scrollView.IsInClippingRect(transform.position.x, transform.position.y);
                }
            }

            // Example: the stored state is true and the new position is outside, so ClipRectOut
            // and DraggingClipRectOut fire once; later moves outside fire nothing until the
            // position comes back in.
            if (newRectInClip != DragModeInClipRect)
            {
                DragModeInClipRect = newRectInClip;

                if (DragModeInClipRect == true)
                {
                    OnDragDropEvent(eDragDropEvent.ClipRectIn);
                    mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingClipRectIn, OwnerItem, this);
                }
                else
                {
                    OnDragDropEvent(eDragDropEvent.ClipRectOut);
                    mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingClipRectOut, OwnerItem, this);
                }
            }
        }

        if ((DrawItemOption & eOption.Dragging_EventOriginalRect) == eOption.Dragging_EventOriginalRect)
        {
            // Uses the same transition logic against the rect recorded by OnDragDropClone.
            newRectInOriginal = DraggingOriginalRect.Contains(new Vector2(transform.position.x, transform.position.y));

            if (newRectInOriginal != DragModeInOriginalRect)
            {
                DragModeInOriginalRect = newRectInOriginal;

                if (DragModeInOriginalRect == true)
                {
                    OnDragDropEvent(eDragDropEvent.OriginalRectIn);
                    mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingOriginalRectIn, OwnerItem, this);
                }
                else
                {
                    OnDragDropEvent(eDragDropEvent.OriginalRectOut);
                    mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingOriginalRectOut, OwnerItem, this);
                }
            }
        }
    }

    public virtual void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        if (mLayoutSystem != null)
        {
            // Without cloneOnDrag, re-enabling waits for the end of the frame through
            // EnableLayoutScrollView.
            if (cloneOnDrag == false)
            {
                StartCoroutine(EnableLayoutScrollView());
            }
            else
            {
                mLayoutSystem.enabled = true;   // 실제 움직이는게 Clone이 아닌 원본인경우
            }
        }
    }

    public virtual void OnDragDropEnd()
    {
        if (mLayoutSystem != null)
        {
            // DraggingEnd is reported only while a layout system is set.
            mLayoutSystem.OnLayoutEvent(eRsLayoutEvent.DraggingEnd, OwnerItem, this);
        }
    }

    protected IEnumerator EnableLayoutScrollView()
    {
        // It's necessary to wait until the end of the frame, otherwise we enable the component while it's still dragging it.
        yield return new WaitForEndOfFrame();
        // The layout is checked again because it may have been cleared during the wait.
        if (mLayoutSystem != null)
        {                // Do not disable this line since this code is executed after a frame
            mLayoutSystem.enabled = true;
        }
    }

    /// <summary>
    /// Hook for subclasses, called before the matching layout event on each transition.
    /// </summary>
    public virtual void OnDragDropEvent(eDragDropEvent evt)
    {

    }
}
