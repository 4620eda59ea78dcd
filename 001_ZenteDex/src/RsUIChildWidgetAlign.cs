/*
 * Puts the active child widgets side by side from left to right, using each widget's width. It
 * then shifts the whole row so the horizontal pivot chosen by align sits on this object's origin.
 */
using UnityEngine;

/// <summary>
/// 켜져 있는 자식 위젯들을 가로로 spacing 간격으로 붙여 놓고, 그 줄 전체를 align의 가로 기준
/// (왼쪽/가운데/오른쪽)에 맞춰 이 오브젝트의 원점에 정렬한다.
/// </summary>
public class RsUIChildWidgetAlign : MonoBehaviour
{
    public UIWidget.Pivot align = UIWidget.Pivot.Center;
    public float spacing = 0f;

    public void ReAlign()
    {
        Transform trans = transform;
        float total = 0f;
        int count = 0;
        // The first pass adds up the widths of active children only. activeSelf ignores whether a
        // parent is inactive, and children without a UIWidget take no space.
        for (int i = 0; i < trans.childCount; ++i)
        {
            UIWidget widget = trans.GetChild(i).GetComponent<UIWidget>();
            if (widget == null || !widget.gameObject.activeSelf)
                continue;

            total += widget.width;
            count++;
        }
        if (count == 0)
            return;

        total += spacing * (count - 1);
        // The pivot offset x is 0 for left, 0.5 for center and 1 for right. So a 300-wide row with
        // Center starts its left edge at x = -150.
        float x = -NGUIMath.GetPivotOffset(align).x * total;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget == null || !widget.gameObject.activeSelf)
                continue;

            Vector3 pos = child.localPosition;
            // Adding the child's own pivot offset turns the row's running left edge into that
            // child's pivot position. Example: a centered 100-wide widget at x = -150 is placed at
            // -100.
            pos.x = x + widget.pivotOffset.x * widget.width;
            child.localPosition = pos;
            x += widget.width + spacing;
        }
    }
}
