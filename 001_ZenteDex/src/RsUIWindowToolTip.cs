/*
 * Base for tooltip windows placed at a target transform. SetFollowTrans stores the option flags,
 * toggles an attached RsUITouchHider and places the window once. With Follow set it keeps the
 * target, and OnUpdateUI repositions the window on each UI update; hiding clears the target, so
 * following stops. Placement uses the target's position, or with Pivot the point on its widget
 * bounds chosen by the pivot, and can then be kept inside the camera.
 */
using UnityEngine;

/// <summary>
/// 추적 툴팁창의 기초 클래스.
/// </summary>
public class RsUIWindowToolTip : RsUIWindow
{
    protected Transform TargetTrans = null;

    protected eRsUITooltipOption CurrentOption;

    protected UIWidget.Pivot AttachPivot = UIWidget.Pivot.Center;

    /// <summary>
    /// Each test needs its bit set in CurrentOption; callers combine the flags with |.
    /// </summary>
    public bool IsFollow { get { return (CurrentOption & eRsUITooltipOption.Follow) == eRsUITooltipOption.Follow; } }
    public bool IsTouchHider { get { return (CurrentOption & eRsUITooltipOption.TouchHider) == eRsUITooltipOption.TouchHider; } }
    public bool UsePivot { get { return (CurrentOption & eRsUITooltipOption.Pivot) == eRsUITooltipOption.Pivot; } }
    public bool IsRestrictInCamera { get { return (CurrentOption & eRsUITooltipOption.RestrictInCamera) == eRsUITooltipOption.RestrictInCamera; } }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        TargetTrans = null;
    }

    public void SetFollowTrans(Transform targetTrans, eRsUITooltipOption option, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
    {
        CurrentOption = option;

        RsUITouchHider touchHider = gameObject.GetComponent<RsUITouchHider>();
        if (touchHider != null) touchHider.enabled = IsTouchHider;

        // Without Follow the target is dropped, so the window stays where this call placed it.
        TargetTrans = IsFollow ? targetTrans : null;
        AttachPivot = pivot;

        // Uses the passed transform, not TargetTrans, so a tooltip that does not follow still gets
        // its first position.
        UpdateTransform(targetTrans, pivot);
    }

    private void UpdateTransform(Transform targetTrans, UIWidget.Pivot pivot)
    {
        float x = targetTrans.position.x;
        float y = targetTrans.position.y;
        if (UsePivot)
        {
            var bound = NGUIMath.CalculateAbsoluteWidgetBounds(targetTrans);
            var offset = NGUIMath.GetPivotOffset(pivot);

            // The pivot offset runs from 0 to 1 on each axis. For example, Bottom gives about
            // (0.5, 0), so x lands at the centre of the bounds and y at their bottom edge.
            x = Mathf.Lerp(bound.min.x, bound.max.x, offset.x);
            y = Mathf.Lerp(bound.min.y, bound.max.y, offset.y);
        }

        // Keeps the window's own z, so only x and y track the target.
        transform.position = new Vector3(x, y, transform.position.z);

        if (IsRestrictInCamera == true)
        {
            SetRestrictInCamera();
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if (IsFollow && TargetTrans != null)
        {
            UpdateTransform(TargetTrans, AttachPivot);
        }
    }
}
