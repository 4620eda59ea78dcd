/*
 * Forwards NGUI press, drag and scroll events from a child object to the nearest RsUILayout above
 * it in the hierarchy. The layout is looked up on enable and on start unless one is already set.
 */
using UnityEngine;


public class RsUILayoutDrag : MonoBehaviour
{
    private Transform mTrans;
    public RsUILayout LayoutSystem;

    // Use this for initialization
    private void OnEnable()
    {
        mTrans = transform;

        FindLayoutSystem();
    }

    // Use this for initialization
    private void Start()
    {
        mTrans = transform;

        FindLayoutSystem();
    }

    private void FindLayoutSystem()
    {
        // The search runs only while the field is empty, so a layout assigned in the inspector is
        // kept.
        if (LayoutSystem == null)
        {
            LayoutSystem = NGUITools.FindInParents<RsUILayout>(mTrans);
        }
    }

    private void OnPress(bool pressed)
    {
        // A press is forwarded only while this component is enabled and its object is active.
        if (LayoutSystem && enabled && NGUITools.GetActive(gameObject))
        {
            LayoutSystem.OnPressLayoutItem(pressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (LayoutSystem && NGUITools.GetActive(this))
        {
            LayoutSystem.OnDragLayoutItem(delta);
        }
    }

    private void OnScroll(float delta)
    {
        if (LayoutSystem && NGUITools.GetActive(this))
        {
            LayoutSystem.OnScrollLayoutItem(delta);
        }
    }
}
