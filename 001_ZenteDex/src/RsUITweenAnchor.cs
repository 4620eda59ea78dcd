/*
 * Animates a UIWidget's four anchor offsets, packed into a Vector4 as left, right, top and bottom.
 * posType chooses whether the tween drives the anchors' absolute pixel offsets, written as whole
 * numbers, or their relative fractions. UITweener supplies the eased factor to OnUpdate, which
 * lerps from 'from' to 'to' and writes the result through the value property. On first use, that
 * property finds the widget on this object or else on a child. Begin starts a tween from the
 * widget's current anchors, and Set writes a goal at once on an existing component.
 */
using UnityEngine;

/// <summary>
/// Tween the widget's anchored values.
/// </summary>

public class RsUITweenAnchor : UITweener
{
    public enum ePosType
    {
        absolute = 0,
        relative,
    }

    Vector4 currentValue;

    public Vector4 from;
    public Vector4 to;

    bool mCached = false;
    UIWidget mWidget;
    public ePosType posType = ePosType.absolute;

    /// <summary>
    /// Runs once: if no widget is found here or in a child, mCached still becomes true, so later
    /// reads return zero and writes are ignored without searching again.
    /// </summary>
    void Cache ()
    {
        mCached = true;
        mWidget = GetComponent<UIWidget>();
        
        if(mWidget == null)
            mWidget = GetComponentInChildren<UIWidget>();
    }

    /// <summary>
    /// The anchor values used by the tween. Auto-cached for speed.
    /// </summary>

    public Vector4 value
    {
        get 
        {
            if (!mCached) Cache();

            if (mWidget != null)
			{
                if(posType == ePosType.absolute)
                {
                    currentValue.x = mWidget.leftAnchor.absolute;
                    currentValue.y = mWidget.rightAnchor.absolute;
                    currentValue.z = mWidget.topAnchor.absolute;
                    currentValue.w = mWidget.bottomAnchor.absolute;
                }
                else
                {
                    currentValue.x = mWidget.leftAnchor.relative;
                    currentValue.y = mWidget.rightAnchor.relative;
                    currentValue.z = mWidget.topAnchor.relative;
                    currentValue.w = mWidget.bottomAnchor.relative;
                }
                return currentValue;
			}
			return Vector4.zero;
        }
        set 
        {
            if (!mCached) Cache();

            if (mWidget != null)
			{
                if(posType == ePosType.absolute)
                {
                    // Absolute offsets are ints and are floored, so 12.7 becomes 12 and -0.5
                    // becomes -1; currentValue keeps the unfloored value and can differ from what
                    // the anchors hold.
                    mWidget.leftAnchor.absolute = Mathf.FloorToInt(value.x);
                    mWidget.rightAnchor.absolute = Mathf.FloorToInt(value.y);
                    mWidget.topAnchor.absolute = Mathf.FloorToInt(value.z);
                    mWidget.bottomAnchor.absolute = Mathf.FloorToInt(value.w);
                }
                else
                {
                    mWidget.leftAnchor.relative = value.x;
                    mWidget.rightAnchor.relative = value.y;
                    mWidget.topAnchor.relative = value.z;
                    mWidget.bottomAnchor.relative = value.w;
                }
                currentValue = value;
			}
        }
    }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    protected override void OnUpdate (float factor, bool isFinished) { value = Vector4.Lerp(from, to, factor); }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>


    static public RsUITweenAnchor Begin (GameObject go, float duration, Vector4 goal, AnimationCurve curve = null, ePosType pType = ePosType.absolute)
    {        
        RsUITweenAnchor comp = UITweener.Begin<RsUITweenAnchor>(go, duration);
        // posType is set before value is read, because the getter reads either absolute or
        // relative anchors depending on it.
        comp.posType = pType;
		comp.from = comp.value;
		comp.to = goal;
        comp.animationCurve = curve;

        // A zero or negative duration applies the goal immediately and disables the component so
        // it does not keep updating.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>
    /// Set the anchors immediately.
    /// </summary>

    static public RsUITweenAnchor Set (GameObject go, Vector4 goal, ePosType pType = ePosType.absolute)
    {
        // Works only on an object that already has this component; otherwise nothing changes and
        // null is returned.
        RsUITweenAnchor comp = go.GetComponent<RsUITweenAnchor>();
        if (comp != null)
        {
            comp.posType = pType;
            comp.value = goal;
        }
        return comp;
    }

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = value; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = value; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () { value = from; }

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { value = to; }
}
