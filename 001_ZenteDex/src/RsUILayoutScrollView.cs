/*
 * Scrolls an RsUILayout inside a UIPanel's clip region. It keeps a show position, which is how far
 * the content is pushed up or left, and turns it into the offset passed to Refresh. Every change
 * goes through RefreshScrollView, whether it comes from SetShowPosition, focusing an item,
 * dragging or the wheel. RefreshScrollView ends the layout, clamps the position to the content
 * size and redraws. The Auto and Block builders open a layout with BeginLayoutScroll, add groups
 * and items, close it and force a recalculation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 패널의 클리핑 영역 안에서 스크롤되는 레이아웃.
/// ShowPosition은 내용이 밀려 올라간(세로) / 왼쪽으로 밀린(가로) 양이고, 클리핑 영역에 들어오는 항목만 생성된다.
/// StartPosition은 레이아웃을 다시 만들 때 되돌아갈 ShowPosition을 잠시 보관한다.
/// </summary>
public class RsUILayoutScrollView : RsUILayout
{
    /// <summary>
    /// When left empty, this is filled from the UIPanel on this object in OnAwakeLayout.
    /// </summary>
    public UIPanel mPanel;

    private Vector2 mShowPosition = Vector2.zero;
    private Vector2 mStartPosition = Vector2.zero;

    #region Clipping
    private bool IsPanelClipping
    {
        get { return mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None; }
    }

    public override eRsLayoutClippingKind LayoutClippingKind
    {
        get { return IsPanelClipping ? eRsLayoutClippingKind.Clipping : eRsLayoutClippingKind.None; }
    }

    public override Rect LayoutClipRealRect
    {
        get
        {
            if (!IsPanelClipping)
                return new Rect(-1000000f, -1000000f, 2000000f, 2000000f);

            Vector4 region = mPanel.baseClipRegion;
            // The clip offset moves as the panel scrolls, so the rect is in panel-local space.
            // Example: region (0, 0, 400, 300) with offset (0, -50) spans x from -200 to 200 and y
            // from -200 to 100.
            Vector2 center = new Vector2(region.x + mPanel.clipOffset.x, region.y + mPanel.clipOffset.y);
            return new Rect(center.x - region.z * 0.5f, center.y - region.w * 0.5f, region.z, region.w);
        }
    }

    /// <summary>
    /// 내용의 왼쪽 위 모서리가 놓이는 자리: 클리핑 영역의 왼쪽 위.
    /// </summary>
    public override Vector2 LayoutStartOffset
    {
        get
        {
            if (!IsPanelClipping)
                return Vector2.zero;

            Rect clip = LayoutClipRealRect;
            // yMax is used because y grows upward in local space, so the content's top edge lines
            // up with the clip's top.
            return new Vector2(clip.xMin, clip.yMax);
        }
    }

    private Vector2 ViewSize
    {
        get
        {
            if (!IsPanelClipping)
                return new Vector2(TotalWidth, TotalHeight);
            Rect clip = LayoutClipRealRect;
            return new Vector2(clip.width, clip.height);
        }
    }

    protected override void OnAwakeLayout()
    {
        if (mPanel == null)
            mPanel = gameObject.GetComponent<UIPanel>();
    }

    public bool IsInClippingRect(float worldX, float worldY)
    {
        // The point is moved into this transform's local space at the transform's own z before the
        // test, so the world point's depth does not matter.
        Vector3 local = mTrans.InverseTransformPoint(new Vector3(worldX, worldY, mTrans.position.z));
        return LayoutClipRealRect.Contains(new Vector2(local.x, local.y));
    }
    #endregion

    #region Show Position
    public Vector2 GetShowPosition()
    {
        return mShowPosition;
    }

    public void SetShowPosition(Vector2 pos)
    {
        mShowPosition = pos;
        // Before any layout exists, only the value is stored; it is applied and clamped by a later
        // RefreshScrollView.
        if (MainLayoutGroup != null)
            RefreshScrollView();
    }

    public void ShowPositionToStartPosition()
    {
        // Saves the current scroll so that ApplyStartPosition can return to it after the layout is
        // rebuilt, for example with clearShowPosition set.
        mStartPosition = mShowPosition;
    }

    public void ClearStartPosition()
    {
        mStartPosition = Vector2.zero;
    }

    public void ApplyStartPosition()
    {
        SetShowPosition(mStartPosition);
    }

    /// <summary>
    /// 항목이 보기 영역의 align 자리에 오도록 스크롤한다.
    /// </summary>
    public void FocusLayoutRect(RsUILayoutRect item, eRsLayoutAlign align, float time = 0f)
    {
        if (item == null || MainLayoutGroup == null)
            return;

        // The layout is ended first so the item rect read below comes from the finished layout.
        EndLayout();
        Vector2 view = ViewSize;
        Rect rect = item.mViewRect;
        Vector2 pos = mShowPosition;

        // This is the horizontal pass. Left alignments put the item's left edge at the view's
        // left, and right alignments put its right edge at the view's right. CenterY and Default
        // leave x alone, and every other value centres the item. Example: an item spanning x
        // 500..600 with a 400-wide view and Right gives pos.x = 200.
        switch (align)
        {
            case eRsLayoutAlign.Left:
            case eRsLayoutAlign.TopLeft:
            case eRsLayoutAlign.BottomLeft:
            case eRsLayoutAlign.MiddleLeft:
                pos.x = rect.x;
                break;
            case eRsLayoutAlign.Right:
            case eRsLayoutAlign.TopRight:
            case eRsLayoutAlign.BottomRight:
                pos.x = rect.xMax - view.x;
                break;
            case eRsLayoutAlign.CenterY:
            case eRsLayoutAlign.Default:
                break;
            default:
                pos.x = rect.center.x - view.x * 0.5f;
                break;
        }

        // The vertical pass treats rect.y as the item's top. Left, Right and Default snap to the
        // top only in a vertical layout and otherwise keep the current y. MiddleLeft and the
        // remaining values centre the item vertically.
        switch (align)
        {
            case eRsLayoutAlign.Top:
            case eRsLayoutAlign.TopLeft:
            case eRsLayoutAlign.TopRight:
                pos.y = rect.y;
                break;
            case eRsLayoutAlign.Bottom:
            case eRsLayoutAlign.BottomLeft:
            case eRsLayoutAlign.BottomRight:
                pos.y = rect.yMax - view.y;
                break;
            case eRsLayoutAlign.Left:
            case eRsLayoutAlign.Right:
            case eRsLayoutAlign.Default:
                pos.y = (AutoLayoutDirection == eRsLayoutDir.Vertical) ? rect.y : pos.y;
                break;
            default:
                pos.y = rect.center.y - view.y * 0.5f;
                break;
        }

        // A result out of range, such as for an item near the end, is pulled back by
        // ClampShowPosition inside the refresh.
        SetShowPosition(pos);
    }

    private void ClampShowPosition()
    {
        Vector2 view = ViewSize;
        // The range is 0 to content size minus view size, or just 0 when the content fits.
        // Example: content 1000 tall with a 300 view allows y from 0 to 700.
        mShowPosition.x = Mathf.Clamp(mShowPosition.x, 0f, Mathf.Max(0f, TotalWidth - view.x));
        mShowPosition.y = Mathf.Clamp(mShowPosition.y, 0f, Mathf.Max(0f, TotalHeight - view.y));
    }
    #endregion

    #region Layout
    /// <summary>
    /// clearShowPosition이면 새 레이아웃을 맨 처음 위치에서 보여준다.
    /// </summary>
    public RsUILayoutMain BeginLayoutScroll(eRsLayoutDir dir, bool clearShowPosition = false, Transform target = null)
    {
        // The reset happens before BeginLayout. With false, the old position is kept and clamped
        // against the new content on the next refresh.
        if (clearShowPosition)
            mShowPosition = Vector2.zero;
        return BeginLayout(dir, target);
    }

    public void EndLayoutScroll()
    {
        EndLayout();
    }

    /// <summary>
    /// 레이아웃을 다시 계산하고 현재 ShowPosition에서 보이는 항목을 생성/정리한다.
    /// </summary>
    public void RefreshScrollView(bool forceCalculate = false)
    {
        if (MainLayoutGroup == null)
            return;

        if (forceCalculate)
            IsRelativeDirty = true;

        EndLayout();
        ClampShowPosition();
        // x is negated because pushing the content left moves items toward negative x. y stays
        // positive because pushing the content up moves items up.
        Refresh(new Vector2(-mShowPosition.x, mShowPosition.y));
    }

    /// <summary>
    /// AutolayoutItemPrefabNum 프리팹으로 한 줄에 AutoLayoutItemCountForLine개씩 항목을 늘어놓는다.
    /// </summary>
    public List<RsUILayoutItem> AutoSettingLayout(bool keepShowPosition, int count, List<RsUILayoutItem.DrawData> datas)
    {
        return AutoSettingLayoutArray(keepShowPosition, count, (datas != null) ? datas.ToArray() : null);
    }

    public List<RsUILayoutItem> AutoSettingLayoutArray(bool keepShowPosition, int count, RsUILayoutItem.DrawData[] datas)
    {
        List<RsUILayoutItem> items = new List<RsUILayoutItem>();

        RsUILayoutBasePrefab basePrefab = GetBasePrefab(AutolayoutItemPrefabNum);
        Type prefabType = (basePrefab != null) ? basePrefab.PrefabType : null;
        // A line always holds at least one item, even if AutoLayoutItemCountForLine is zero or
        // negative.
        int countForLine = Mathf.Max(1, AutoLayoutItemCountForLine);
        bool vertical = (AutoLayoutDirection == eRsLayoutDir.Vertical);
        // count is capped at the data length. With null data, only the main spaces are laid out.
        if (datas != null)
            count = Mathf.Min(count, datas.Length);

        // When keepShowPosition is false, the scroll resets to the start.
        BeginLayoutScroll(AutoLayoutDirection, !keepShowPosition);
        AddMainSpace(vertical, true);

        // Each outer step opens one line across the scroll direction, so a vertical list gets
        // horizontal rows. Example: 7 items at 3 per line give rows of 3, 3 and 1. The loop does
        // not run at all when the base prefab is missing.
        for (int i = 0; prefabType != null && datas != null && i < count; i += countForLine)
        {
            if (vertical)
                BeginHorizontal("AutoLayout_Line", eRsLayoutAlign.TopLeft);
            else
                BeginVertical("AutoLayout_Line", eRsLayoutAlign.TopLeft);

            for (int n = i; n < count && n < i + countForLine; ++n)
            {
                RsUILayoutItem item = AddItem(prefabType, datas[n]);
                if (item != null)
                    items.Add(item);
            }

            if (vertical)
                EndHorizontal();
            else
                EndVertical();

            // Group spacing goes only between lines, never after the last one; the other dimension
            // of the space is 1.
            if (AutoLayoutGroupSpacing > 0 && i + countForLine < count)
                AddSpace(vertical ? 1 : AutoLayoutGroupSpacing, vertical ? AutoLayoutGroupSpacing : 1);
        }

        AddMainSpace(vertical, false);
        EndLayoutScroll();
        // The recalculation is forced so the new items are measured and the visible ones are
        // created right away.
        RefreshScrollView(true);
        return items;
    }

    /// <summary>
    /// 항목마다 DrawData의 wCount x hCount 칸을 차지하게 해서, 한 줄에 countForLine 칸씩 채운다.
    /// </summary>
    public List<RsUILayoutItem> SetBlockLayoutView<T>(Type prefabType, List<T> datas, int countForLine, eRsLayoutDir dir, eRsLayoutAlign align, int spacing) where T : RsUILayoutItem.DrawData
    {
        List<RsUILayoutItem> items = new List<RsUILayoutItem>();
        countForLine = Mathf.Max(1, countForLine);
        bool vertical = (dir == eRsLayoutDir.Vertical);

        BeginLayoutScroll(dir);
        AddMainSpace(vertical, true);
        // The main group is opened and closed at once; lines are attached to it afterwards through
        // AttachChild, not through Begin/End calls.
        RsUILayoutGroup main = vertical ? BeginVertical("BlockLayout", align) : BeginHorizontal("BlockLayout", align);
        EndLayoutGroup(vertical);

        RsUILayoutGroup line = null;
        // used starts full so the first item always opens a new line.
        int used = countForLine;
        for (int i = 0; datas != null && i < datas.Count; ++i)
        {
            T data = datas[i];
            int w = Mathf.Clamp(data.wCount, 1, countForLine);
            int h = Mathf.Max(1, data.hCount);
            // A new line starts when the item would overflow the current one. A vertical layout
            // counts widths and a horizontal one counts heights. Example with countForLine 4 in a
            // vertical layout: widths 2 and 2 share a line, but widths 2 and 3 put the second item
            // on a new line.
            if (used + (vertical ? w : h) > countForLine)
            {
                // Spacing is added only before a line that follows another line.
                if (line != null && spacing > 0)
                    AttachSpace(main, vertical ? 1 : spacing, vertical ? spacing : 1);
                line = new RsUILayoutGroup(this, vertical ? eRsLayoutDir.Horizontal : eRsLayoutDir.Vertical, "BlockLayout_Line", eRsLayoutAlign.TopLeft);
                main.AttachChild(line, -1);
                used = 0;
            }

            RsUILayoutItem item = AttachItem(line, prefabType, data, align, w, h);
            if (item != null)
                items.Add(item);
            used += vertical ? w : h;
        }

        AddMainSpace(vertical, false);
        EndLayoutScroll();
        RefreshScrollView(true);
        return items;
    }

    private void EndLayoutGroup(bool vertical)
    {
        if (vertical)
            EndVertical();
        else
            EndHorizontal();
    }

    private void AddMainSpace(bool vertical, bool first)
    {
        int space = vertical ? (first ? MainTopSpace : MainBottomSpace) : (first ? MainLeftSpace : MainRightSpace);
        if (space > 0)
            AddSpace(vertical ? 1 : space, vertical ? space : 1);
    }

    public List<T> FindDrawItems<T>() where T : RsUILayoutDrawItem
    {
        return FindDrawItems<T>(true, true);
    }

    /// <summary>
    /// 보기 영역의 가운데에 가장 가까운 생성된 항목.
    /// </summary>
    public RsUILayoutDrawItem GetCenterLayoutItem()
    {
        // With clipping, the centre is the clip rect's centre. Without clipping, it is the middle
        // of the content measured down and right from LayoutStartOffset.
        Vector2 center = LayoutClipRealRect.center;
        if (!IsPanelClipping)
            center = LayoutStartOffset + new Vector2(ViewSize.x * 0.5f, -ViewSize.y * 0.5f);

        RsUILayoutDrawItem best = null;
        float bestDistance = float.MaxValue;
        // Only items that have a created draw item are compared, by the squared distance between
        // centres. A tie keeps the earlier item, and the result is null when nothing is created.
        foreach (RsUILayoutItem item in GetLayoutItems())
        {
            RsUILayoutDrawItem drawItem = item.GetDrawItem();
            if (drawItem == null)
                continue;

            float distance = (item.mRealRect.center - center).sqrMagnitude;
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = drawItem;
            }
        }
        return best;
    }

    public void SetOverlaySubState(bool show)
    {
        if (OverlaySubState != null)
            OverlaySubState.SetState(show ? OverlaySubState_ShowName : OverlaySubState_HideName);
    }
    #endregion

    #region Input
    public override void OnDragLayoutItem(Vector2 delta)
    {
        // Dragging right by 10 lowers x by 10 so the content follows the finger, and dragging up
        // raises y.
        mShowPosition.x -= delta.x;
        mShowPosition.y += delta.y;
        RefreshScrollView();
    }

    public override void OnScrollLayoutItem(float delta)
    {
        if (AutoLayoutDirection == eRsLayoutDir.Vertical)
            mShowPosition.y -= delta * ViewSize.y * 0.25f;
        else
            mShowPosition.x -= delta * ViewSize.x * 0.25f;
        RefreshScrollView();
    }
    #endregion
}
