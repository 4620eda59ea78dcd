/*
 * Extends NGUI's UIDragDropItem so that every drag stage is also reported to the
 * RsUILayoutDrawItem on the same object. With cloneOnDrag off, this object itself is dragged. With
 * it on, the draw item builds a copy, which becomes its own RsUIDragDropItem marked as a clone.
 * The copy receives all the moves while this original only forwards them, and the copy is
 * destroyed when the drag stops. On release, the draw item is told whether the object that was
 * dropped was a clone.
 */
using UnityEngine;

/// <summary>
/// 레이아웃 항목(RsUILayoutDrawItem)을 끌어다 놓는 NGUI 드래그 항목. 드래그 단계마다 항목의 OnDragDrop* 함수를 부른다.
/// cloneOnDrag면 항목이 만든 복제본을 끌고, 놓으면 복제본을 지운다.
/// </summary>
public class RsUIDragDropItem : UIDragDropItem
{
    public bool cloneOnDrag = false;

    /// <summary>
    /// Filled on the first access to LayoutDrawItem; GetComponent runs again each time while it
    /// stays null.
    /// </summary>
    private RsUILayoutDrawItem mLayoutDrawItem = null;
    private RsUIDragDropItem mClone = null;
    private bool mIsClone = false;

    public RsUILayoutDrawItem LayoutDrawItem
    {
        get
        {
            if (mLayoutDrawItem == null)
                mLayoutDrawItem = GetComponent<RsUILayoutDrawItem>();
            return mLayoutDrawItem;
        }
    }

    void OnDragStart()
    {
        // A new drag is ignored while one is already running, either on this object or through a
        // live clone. It is also ignored when the draw item refuses dragging.
        if (!enabled || mDragging || mClone != null || LayoutDrawItem == null || !LayoutDrawItem.IsCanDragDrop())
            return;

        if (!cloneOnDrag)
        {
            OnDragDropStart();
            return;
        }

        // The clone goes under the drag-drop root when one exists, otherwise beside the original
        // under the same parent.
        GameObject parent = (UIDragDropRoot.root != null) ? UIDragDropRoot.root.gameObject : transform.parent.gameObject;
        GameObject clone = LayoutDrawItem.MakeDraggingCloneObject(parent, gameObject);
        if (clone == null)
            return;

        mClone = clone.GetComponent<RsUIDragDropItem>();
        // A clone that lacks the component gets one added, so the forwarding below always has a
        // target.
        if (mClone == null)
            mClone = clone.AddComponent<RsUIDragDropItem>();
        // The flag is set before OnClone and OnDragDropStart so that the clone's later release
        // reports isClone as true.
        mClone.mIsClone = true;
        mClone.OnClone(gameObject);
        mClone.OnDragDropStart();
    }

    void OnDrag(Vector2 delta)
    {
        if (mClone != null)
            mClone.OnDragDropMove(delta);
        else if (mDragging)
            OnDragDropMove(delta);
    }

    void OnDragEnd()
    {
        StopDragging(null);
    }

    public override void StopDragging(GameObject surface = null)
    {
        if (mClone != null)
        {
            // mClone is cleared first so later drag events go back to this object. The original
            // skips its own base StopDragging, because only the clone was being dragged.
            RsUIDragDropItem clone = mClone;
            mClone = null;
            clone.StopDragging(surface);
            Destroy(clone.gameObject);
            return;
        }
        base.StopDragging(surface);
    }

    protected override void OnClone(GameObject original)
    {
        base.OnClone(original);
        if (LayoutDrawItem != null)
            LayoutDrawItem.OnDragDropClone(original);
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        if (LayoutDrawItem != null)
            LayoutDrawItem.OnDragDropStart();
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);
        if (LayoutDrawItem != null)
            LayoutDrawItem.OnDragDropMove(delta);
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        if (LayoutDrawItem != null)
            LayoutDrawItem.OnDragDropRelease(surface, mIsClone);
    }

    protected override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
        if (LayoutDrawItem != null)
            LayoutDrawItem.OnDragDropEnd();
    }
}
