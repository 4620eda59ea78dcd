/*
 * The root group, named LayoutMain and centred. Its slot always equals its own size, so alignment
 * adds no shift, and its view origin is pinned to 0,0 before positions spread to the children.
 */
using UnityEngine;


public class RsUILayoutMain : RsUILayoutGroup
{
    public RsUILayoutMain(RsUILayout layout, eRsLayoutDir dir)
        : base(layout, dir, "LayoutMain", eRsLayoutAlign.Center)
    {
    }

    public override void CalculateRelativeRect()
    {
        base.CalculateRelativeRect();

        mRelativeRect.width = mViewRect.width;
        mRelativeRect.height = mViewRect.height;
    }

    public override void CalculateViewPos()
    {
        mViewRect.x = 0;
        mViewRect.y = 0;
        base.CalculateViewPos();
    }
}
