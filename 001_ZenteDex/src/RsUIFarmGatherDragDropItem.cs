/*
 * Drag-and-drop item for icons in the gather tool menu. It keeps a link to the nearest
 * RsUIWindowMenuGatherTool above it and forwards drag start, move and end to that window, which
 * handles the icon's UI. The window is looked up in Awake from this object and again in OnClone
 * from the original, so a dragged clone reports to its source's window. The link is a
 * WeakReference, and each forward is skipped while the window is null or has been collected.
 */
using UnityEngine;
using System;

// UI drag and drop을 수행하는 곳에서, 선택한 icon image 등의 UI에 대한 처리의 일부를 수행함
public class RsUIFarmGatherDragDropItem : UIDragDropItem
{
    /// <summary>
    /// Weak link to the owning window. ParentWindow reads through it and returns null once the
    /// target is gone.
    /// </summary>
    protected System.WeakReference mWeakParentWindow;

    public RsUIWindowMenuGatherTool ParentWindow
    {
        get
        {
            if (mWeakParentWindow != null
                && mWeakParentWindow.Target != null)
            {
                return mWeakParentWindow.Target as RsUIWindowMenuGatherTool;
            }
            return null;
        }
        set
        {
            // Setting a window makes a new WeakReference only when the stored target differs, so
            // setting the same window again keeps the existing reference. Setting null drops the
            // link.
            if (value != null)
            {
                if (mWeakParentWindow == null
                    || mWeakParentWindow.Target != value)
                {
                    mWeakParentWindow = new System.WeakReference(value);
                }
                else
                {
                    RsUIWindowMenuGatherTool menuGather =
                    mWeakParentWindow.Target as RsUIWindowMenuGatherTool;

                    if (menuGather != value)
                    {
                        mWeakParentWindow = new System.WeakReference(value);
                    }
                }
            }
            else
            {
                mWeakParentWindow = null;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        ParentWindow = RsUtil.FindInParents<RsUIWindowMenuGatherTool>(this.gameObject);
    }

    protected override void OnClone(GameObject original)
    {
        base.OnClone(original);

        // Searches the original's parents, so the clone is linked to the window of the item it was
        // copied from.
        ParentWindow = RsUtil.FindInParents<RsUIWindowMenuGatherTool>(original);
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();

        if (null != ParentWindow)
        {
            ParentWindow.OnMenuIconDragStart(this);
        }
    }

    protected override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
        
        if (null != ParentWindow)
        {
            ParentWindow.OnMenuIconDragEnd();
        }
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        if (null != ParentWindow)
        {
            ParentWindow.OnMenuIconDragMove(delta);
        }
    }
}
