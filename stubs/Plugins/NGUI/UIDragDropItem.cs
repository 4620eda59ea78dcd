// A small replacement of NGUI written for this project: the drag-and-drop hooks the project's items
// override, the drag messages that drive them (UICamera.Drag), and the drop root.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    protected bool mDragging;

    protected virtual void Awake() { }

    // NGUI's drag messages (see UICamera.Drag)
    protected virtual void OnDragStart() { if (enabled && !mDragging) OnDragDropStart(); }
    protected virtual void OnDrag(Vector2 delta) { if (mDragging) OnDragDropMove(delta); }
    protected virtual void OnDragEnd() { StopDragging(UICamera.hoveredObject); }
    protected virtual void OnClone(GameObject original) { }
    protected virtual void OnDragDropStart() { mDragging = true; }
    protected virtual void OnDragDropMove(Vector2 delta) { transform.localPosition += new Vector3(delta.x, delta.y, 0f); }
    protected virtual void OnDragDropRelease(GameObject surface) { }
    protected virtual void OnDragDropEnd() { mDragging = false; }

    public virtual void StopDragging(GameObject surface = null)
    {
        if (!mDragging) return;
        OnDragDropRelease(surface);
        OnDragDropEnd();
    }
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    void OnEnable() { root = transform; }
    void OnDisable() { if (root == transform) root = null; }
}

public class UIDragObject : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }
}
