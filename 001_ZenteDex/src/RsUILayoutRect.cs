/*
 * Base node of the layout tree, with three rects per node. mRelativeRect is the slot a parent
 * assigns, both offset and size. mViewRect is the node's own size and its absolute position in
 * layout space, and mRealRect is that position in NGUI's upward y with an offset applied.
 * CalculateRelativeRect sizes nodes bottom-up, CalculateViewPos aligns each node in its slot and
 * places children top-down, and CalculateClipping tests real rects against the clip rect and
 * positions visible items; each pass reads what the previous one wrote. Visibility combines active
 * state and clipping, and subclasses are told when it changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public abstract class RsUILayoutRect
{
    public RsUILayout mLayout = null;
    public Rect mRealRect;      // 실제 눈에 출력이 되는 rect
    public Rect mViewRect;      // view상 값
    public Rect mRelativeRect;  // 자신이 속한 상대값 rect
    /// <summary>
    /// Children are held strongly; each child refers back to its parent only weakly.
    /// </summary>
    public List<RsUILayoutRect> mChildRect = new List<RsUILayoutRect>();

    private WeakReference mWeakParent = null;
    public int mDepth = 0;                                  // 보기용 depth
    public eRsLayoutAlign mAlign = eRsLayoutAlign.Center;

    /// <summary>
    /// Kept true only while every ancestor is active by itself, since AttachChild and the setters
    /// pass each parent's combined flags down.
    /// </summary>
    private bool m_bActiveByParent = true;
    private bool m_bActiveSelf = true;
    private bool m_bClipped = false;
    private bool m_bClippingRectIn = false;
    private bool m_bVisible = false;

    public abstract void CalculateRelativeRect();

    private Vector2 LastOffset = new Vector2();

    public RsUILayoutRect(RsUILayout layout, eRsLayoutAlign align)
    {
        mLayout = layout;
        mAlign = align;
    }

    public RsUILayoutRect mParent
    {
        set
        {
            if (value == null)
            {
                mWeakParent = null;
            }
            else
            {
                mWeakParent = new WeakReference(value);
            }
        }
        get { return ((mWeakParent != null) ? (mWeakParent.Target as RsUILayoutRect) : null); }
    }

    private bool mActiveByParent
    {
        set
        {
            // Children are updated only when the value changes, and each gets this value combined
            // with this node's own flag.
            if (m_bActiveByParent != value)
            {
                m_bActiveByParent = value;

                foreach (var rect in mChildRect)
                {
                    rect.mActiveByParent = value && this.m_bActiveSelf;
                }
            }
        }

        get { return m_bActiveByParent; }
    }

    private bool mActiveSelf
    {
        set
        {
            // On a change, children get this node's inherited flag combined with the new value.
            if (m_bActiveSelf != value)
            {
                m_bActiveSelf = value;

                foreach (var rect in mChildRect)
                {
                    rect.mActiveByParent = m_bActiveByParent && value;
                }
            }
        }

        get { return m_bActiveSelf; }
    }

    public bool Active
    {
        set
        {
            mActiveSelf = value;
            mVisible = m_bActiveSelf && this.m_bActiveByParent && !m_bClipped;     // idle상태에서 visible 갱신이 없으면 이줄이 필요
        }

        // Active ignores clipping; mVisible also needs the node to be unclipped.
        get { return (m_bActiveSelf && m_bActiveByParent); }
    }

    public bool mClippingRectIn
    {
        set
        {
            if (m_bClippingRectIn != value)
            {
                m_bClippingRectIn = value;
                // Subclasses are told only when the value changes.
                OnChangedClippingRectIn(value);
            }
        }

        get { return m_bClippingRectIn; }
    }

    public bool mClipped
    {
        set
        {
            if (m_bClipped != value)
            {
                m_bClipped = value;
            }
            // Visibility is recomputed on every assignment, even when the clipped flag is
            // unchanged, so active-state changes take effect on the next clipping pass.
            mVisible = (m_bActiveSelf && this.m_bActiveByParent && !m_bClipped);
        }

        get { return m_bClipped; }
    }

    public bool mVisible
    {
        set
        {
            if (m_bVisible != value)
            {
                if (mLayout != null)
                {
                    // Any change in visibility marks the layout's relative rects dirty before the
                    // subclass hook runs.
                    mLayout.IsRelativeDirty = true;
                }
                m_bVisible = value;
                OnChangedVisible(value);
            }
        }

        get { return m_bVisible; }
    }

    #region Child Control
    public bool IsInChildren(RsUILayoutRect findObj)
    {
        // Searches the whole subtree depth-first, not counting this node.
        if (mChildRect.Contains(findObj) == true)
        {
            return true;
        }

        foreach (var rect in mChildRect)
        {
            if (rect.IsInChildren(findObj) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Logs when the garbage collector finalizes the node.
    /// </summary>
    ~RsUILayoutRect()
    {
        RsDebug.Log(eRsDebug.UILayout, "RsUILayoutRect.Destroyed [ Type = {0} ]", this.ToString());
    }

    public virtual void AttachChild(RsUILayoutRect rect, int insertPosition)
    {
        if (rect != null)
        {
            if (rect.mParent != null)
            {
                // A node that already has a parent is detached from it first.
                rect.mParent.DetachChild(rect);
            }
            if (rect is RsUILayoutItem)
            {
                // Registered after detaching from any old parent, since DetachChild unregisters it.
                mLayout.RegisterLayoutItem(rect as RsUILayoutItem);
            }
            rect.mLayout = mLayout;
            if (mLayout != null)
            {
                mLayout.IsRelativeDirty = true;
            }
            rect.mParent = this;
            // The child inherits this node's combined active state and sits one depth level below
            // it.
            rect.mActiveByParent = m_bActiveByParent && m_bActiveSelf;
            rect.mDepth = mDepth + 1;

            // A negative insertPosition appends the child; otherwise it is inserted at that index,
            // which List.Insert rejects if it exceeds the child count.
            if (insertPosition < 0)
            {
                mChildRect.Add(rect);
            }
            else
            {
                mChildRect.Insert(insertPosition, rect);
            }
        }
    }

    // 활성화에 상관없이 그대로 자신의 하위에서 제거
    public virtual void DetachChild(RsUILayoutRect rect)
    {
        // Does nothing unless rect is a direct child.
        if (rect != null && mChildRect.Contains(rect))
        {
            mChildRect.Remove(rect);
            rect.mParent = null;
            if (mLayout != null)
            {
                mLayout.IsRelativeDirty = true;
            }

            if (rect is RsUILayoutItem)
            {
                mLayout.UnRegisterLayoutItem(rect as RsUILayoutItem);
            }
        }
    }

    // 부모에서 제거(활성화에 상관없이)
    public virtual void Detach()
    {
        if (mParent != null)
        {
            mParent.DetachChild(this);
            // Hiding the detached subtree lets each RsUILayoutItem react through OnChangedVisible.
            SetVisibleRecursively(false);
        }
    }

    // 모든 하위 객체에서 제거
    public virtual void DetachChildAll()
    {
        // Iterates over a copy because Detach removes entries from mChildRect. Each subtree is
        // emptied from the bottom up before its root is detached.
        List<RsUILayoutRect> child = new List<RsUILayoutRect>(mChildRect);

        foreach (var rect in child)
        {
            rect.DetachChildAll();
            rect.Detach();
        }
    }

    protected void SetVisibleRecursively(bool visible)
    {
        mVisible = visible;

        foreach (var rect in mChildRect)
        {
            rect.SetVisibleRecursively(visible);
        }
    }

    public virtual void CalculateViewPos()
    {
        // Alignment applies only when the node's size differs from its slot. Example: a 60-wide
        // node in a 100-wide slot with Center alignment moves right by 20. A node larger than its
        // slot gets a negative gap and shifts the other way.
        if (mViewRect.width != mRelativeRect.width || mViewRect.height != mRelativeRect.height)
        {
            float gapx = mRelativeRect.width - mViewRect.width;
            float gapy = mRelativeRect.height - mViewRect.height;

            switch (mAlign)
            {
                case eRsLayoutAlign.TopLeft:
                    break;

                case eRsLayoutAlign.Top:
                    mViewRect.x += gapx / 2;
                    break;

                case eRsLayoutAlign.TopRight:
                    mViewRect.x += gapx;
                    break;

                case eRsLayoutAlign.Left:
                    mViewRect.y += gapy / 2;
                    break;

                case eRsLayoutAlign.Center:
                    mViewRect.x += gapx / 2;
                    mViewRect.y += gapy / 2;
                    break;

                case eRsLayoutAlign.Right:
                    mViewRect.x += gapx;
                    mViewRect.y += gapy / 2;
                    break;

                case eRsLayoutAlign.BottomLeft:
                    mViewRect.y += gapy;
                    break;

                case eRsLayoutAlign.Bottom:
                    mViewRect.x += gapx / 2;
                    mViewRect.y += gapy;
                    break;

                case eRsLayoutAlign.BottomRight:
                    mViewRect.x += gapx;
                    mViewRect.y += gapy;
                    break;
            }

        }

        foreach (var rect in mChildRect)
        {
            // Children are placed from this node's aligned position, then align themselves within
            // their own slots.
            rect.mViewRect.x = mViewRect.x + rect.mRelativeRect.x;
            rect.mViewRect.y = mViewRect.y + rect.mRelativeRect.y;

            rect.CalculateViewPos();
        }
    }

    public virtual void CalculateRealRect(Vector2 offset)
    {
        mRealRect.x = mViewRect.x + offset.x;
        // Example: a view y of 50 and height of 30 with offset y 0 give a real y of -80, so the
        // rect spans -80 to -50.
        mRealRect.y = (-mViewRect.y - mViewRect.height) + offset.y;        // NGUI DrawCall은 Y축 반대이므로 -를 붙여준다.
        mRealRect.width = mViewRect.width;
        mRealRect.height = mViewRect.height;
    }

    public virtual void CalculateItemPos()
    {

    }

    public virtual void CalculateClipping(Vector2 offset, eRsLayoutClippingKind layerClippingKind, Rect clipRect, bool parentClippingRectOut = false)
    {
        LastOffset = offset;
        bool bClipped = false;
        // Below a node that fell outside the clip rect, children count as out without computing
        // their real rect, which keeps its last value.
        if (parentClippingRectOut == true)
        {
            bClipped = true;
        }
        else
        {
            // 객체의 실제 사이즈 계산
            CalculateRealRect(offset);

            // 실제 사이즈를 Culling 계산
            if (clipRect.Overlaps(mRealRect) == false)
            {
                bClipped = true;
            }
            else
            {
                bClipped = false;
            }
        }

        if (bClipped == true)
        {
            // With any clipping kind other than Clipping, a node outside the rect stays visible,
            // and only mClippingRectIn reports it as outside.
            mClipped = (layerClippingKind == eRsLayoutClippingKind.Clipping) ? true : false;
            mClippingRectIn = false;
        }
        else
        {
            mClipped = false;
            mClippingRectIn = true;
        }

        // 눈에 보이는 객체만 위치를 계산한다.
        if (!mClipped)
        {
            // Only unclipped nodes position their draw items.
            CalculateItemPos();
        }

        // 눈에 안보이더라도 자식들은 전부 체크한다.
        foreach (var rect in mChildRect)
        {
            // Children get this node's overlap result, not mClipped, so outside the clip rect the
            // whole subtree is marked out even when nothing is hidden.
            rect.CalculateClipping(offset, layerClippingKind, clipRect, bClipped);
        }
    }

    /// <summary>
    /// Hook that RsUILayoutItem overrides to pass the clip state on to its draw item.
    /// </summary>
    public virtual void OnChangedClippingRectIn(bool rectIn)
    {
    }

    /// <summary>
    /// Hook that RsUILayoutItem overrides to spawn or release its draw item.
    /// </summary>
    public virtual void OnChangedVisible(bool visible)
    {
    }

    public virtual void OutputDebug(int depth)
    {
        // Logs this node, then its subtree, passing depth plus one to each child.
        RsDebug.LogWarning(eRsDebug.Editor | eRsDebug.UILayout, "depth={0}, Clipped={1}, {2}, {3}, RealRect={4}, ViewRect={5}, RelativeRect={6}",
            depth, mClipped, GetType(), ToString(), mRealRect.ToString(), mViewRect.ToString(), mRelativeRect.ToString());
        foreach (var item in mChildRect)
        {
            item.OutputDebug(depth + 1);
        }
    }
    #endregion
}
