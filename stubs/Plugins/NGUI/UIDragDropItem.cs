// A small replacement of NGUI written for this project: the drag-and-drop hooks the project's items
// override, and the drop root. No pointer drags here; StopDragging ends a drag that is under way.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    protected bool mDragging;

    protected virtual void Awake() { }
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
