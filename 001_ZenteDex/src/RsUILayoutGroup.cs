/*
 * A layout node that lays its children out in one row or column. CalculateRelativeRect first lets
 * each child compute its own size. It then stacks the active children along mDir, adds their
 * extents into the group's view size, and gives every child a slot whose cross-axis size matches
 * the group's. When a draw item is attached, SettingItemPos stretches its widget to the group's
 * real rect minus the four spacings. With IsCalculateRect false, children keep their sizes and
 * positions and are only measured.
 */
using System;
using UnityEngine;


public class RsUILayoutGroup : RsUILayoutItem
{
    public eRsLayoutDir mDir = eRsLayoutDir.Vertical;
    public float ItemSpacingLeft;
    public float ItemSpacingRight;
    public float ItemSpacingTop;
    public float ItemSpacingBottom;

    public string mName = string.Empty;
    /// <summary>
    /// When false, children are neither recalculated nor repositioned; only their current view
    /// sizes are added up.
    /// </summary>
    public bool IsCalculateRect = true;


    public RsUILayoutGroup(RsUILayout layout, eRsLayoutDir dir, string name, eRsLayoutAlign align, Type baseItemType = null, DrawData drawData = null) :
        base(layout, baseItemType, drawData, align)
    {
        mDir = dir;
        mName = name;

        IsCalculateRect = true;
    }

    public override string ToString()
    {
        return mName;
    }

    public void SetSpacing(float left, float right, float top, float bottom)
    {
        ItemSpacingLeft = left;
        ItemSpacingRight = right;
        ItemSpacingTop = top;
        ItemSpacingBottom = bottom;
    }

    public override void CalculateRelativeRect()
    {
        // An inactive group keeps its previous size.
        if (Active == false)
            return;

        // Sheet번호 등으로 활성화 비활성화 가능

        mViewRect.width = 0;
        mViewRect.height = 0;
        // Running offset along the layout axis.
        float Pos = (float)0;
        if (IsCalculateRect == true)
        {
            foreach (var rect in mChildRect)
                rect.CalculateRelativeRect();
        }

        switch (mDir)
        {
            case eRsLayoutDir.Vertical:
                {
                    foreach (var rect in mChildRect)
                    {
                        // Inactive children take no space and do not move Pos forward.
                        if (rect.Active == false)
                            continue;

                        mViewRect.width = Mathf.Max(mViewRect.width, rect.mViewRect.width);
                        // Example: active children of 100x40 and 80x60 give a 100x100 group, with
                        // child y offsets of 0 and 40.
                        mViewRect.height += rect.mViewRect.height;
                        if (IsCalculateRect == true)
                        {
                            rect.mRelativeRect.x = 0;
                            rect.mRelativeRect.y = Pos;
                        }
                        Pos += rect.mViewRect.height;
                    }
                }
                break;
            case eRsLayoutDir.Horizontal:
                {
                    foreach (var rect in mChildRect)
                    {
                        if (rect.Active == false)
                            continue;

                        mViewRect.width += rect.mViewRect.width;
                        mViewRect.height = Mathf.Max(mViewRect.height, rect.mViewRect.height);
                        if (IsCalculateRect == true)
                        {
                            rect.mRelativeRect.x = Pos;
                            rect.mRelativeRect.y = 0;
                        }
                        Pos += rect.mViewRect.width;
                    }
                }
                break;
        }

        // Every child, active or not, gets a slot spanning the group's full cross size, so
        // CalculateViewPos can align a narrower child inside it. In the example above, the 80-wide
        // child gets a 100-wide slot.
        if (IsCalculateRect == true)
        {
            switch (mDir)
            {
                case eRsLayoutDir.Vertical:
                    {
                        foreach (var rect in mChildRect)
                        {
                            rect.mRelativeRect.width = mViewRect.width;
                            rect.mRelativeRect.height = rect.mViewRect.height;
                        }
                    }
                    break;
                case eRsLayoutDir.Horizontal:
                    {
                        foreach (var rect in mChildRect)
                        {
                            rect.mRelativeRect.width = rect.mViewRect.width;
                            rect.mRelativeRect.height = mViewRect.height;
                        }
                    }
                    break;
            }
        }
    }

    public override void SettingItemPos()
    {
        RsUILayoutDrawItem item = GetDrawItem();
        if (item != null)
        {
            if (item.mWidget != null)
            {
                // Sizes are floored to whole pixels after the spacing on each side is removed.
                item.mWidget.width = Mathf.FloorToInt(mRealRect.width - ItemSpacingLeft - ItemSpacingRight);
                item.mWidget.height = Mathf.FloorToInt(mRealRect.height - ItemSpacingTop - ItemSpacingBottom);

                Vector2 offset = item.mWidget.pivotOffset;
                float calc_x = -offset.x * item.mWidget.width - ItemSpacingLeft;
                // Example: a real rect at x 0, y -100, sized 200x100, with spacing of 10 left and
                // right and 5 top and bottom, gives a 180x90 widget. With a pivot offset of 0.5 on
                // both axes, calc is (-100, -50), so the item lands at (100, -50), the rect's
                // centre.
                float calc_y = -offset.y * item.mWidget.height - ItemSpacingTop;

                if (item.transform == item.mWidget.transform)
                {
                    item.transform.localPosition = new Vector3(mRealRect.x - calc_x, mRealRect.y - calc_y, 0f);
                }
                else
                {
                    // drawItem과 widget의 depth가 다르면 차이만큼 보정해 준다.
                    float gap_x = item.mWidget.transform.localPosition.x;
                    float gap_y = item.mWidget.transform.localPosition.y;

                    // The widget's local offset inside the draw item is subtracted, so the widget
                    // itself, not its parent object, lands on the computed spot.
                    item.transform.localPosition = new Vector3(mRealRect.x - calc_x - gap_x, mRealRect.y - calc_y - gap_y, 0f);
                }
            }
        }
    }
}
