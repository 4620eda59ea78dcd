/*
 * Pages a fixed set of child RsUIListViewItem objects over a larger data count. It keeps the data
 * index of the first child, mFirstIndex, and reassigns indices to every child whenever that index
 * changes. Setting RealItemCount, SetDragAmount, drags and wheel scrolling all lead into
 * MoveFirstIndex or UpdateItems. Press must come before Drag, because Drag does nothing unless
 * pressed.
 */
using UnityEngine;

/// <summary>
/// 가상 리스트: 자식 RsUIListViewItem 몇 개를 돌려 쓰며 RealItemCount개의 데이터를 보여준다.
/// 화면 첫 줄의 데이터 번호부터 차례로 각 아이템의 realIndex가 정해지고, 데이터가 없는 아이템은 OutRealIndex가 된다.
/// 드래그는 itemSize 만큼 움직일 때마다 한 줄씩 넘어간다.
/// </summary>
public class RsUIListView : MonoBehaviour
{
    public delegate void ListViewItemFunc(RsUIListViewItem item);

    public ListViewItemFunc onListViewItemClick = null;
    public ListViewItemFunc onListViewItemChanged = null;

    public bool vertical = true;
    public float itemSize = 100f;

    /// <summary>
    /// Collected once, in hierarchy order and including inactive children; children added later are
    /// not picked up.
    /// </summary>
    private RsUIListViewItem[] mItems = null;
    private int mRealItemCount = 0;
    private int mFirstIndex = 0;
    private bool mPressed = false;
    private Vector2 mLastTouchPos;
    private float mDragRemain = 0f;

    private RsUIListViewItem[] Items
    {
        get
        {
            if (mItems == null)
                mItems = gameObject.GetComponentsInChildren<RsUIListViewItem>(true);
            return mItems;
        }
    }

    /// <summary>
    /// This is the highest first index that still fills every child. Example: 10 data with 4 items
    /// gives 6. With fewer data than items it is 0.
    /// </summary>
    private int MaxFirstIndex { get { return Mathf.Max(0, mRealItemCount - Items.Length); } }

    public int RealItemCount
    {
        get { return mRealItemCount; }
        set
        {
            mRealItemCount = Mathf.Max(0, value);
            // Shrinking the count pulls the first index back so the list does not sit past the
            // end.
            mFirstIndex = Mathf.Clamp(mFirstIndex, 0, MaxFirstIndex);
            UpdateItems();
        }
    }

    /// <summary>
    /// 0이면 처음, 1이면 마지막 데이터가 보이도록 옮긴다.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        float amount = Mathf.Clamp01(vertical ? y : x);
        // Example: an amount of 0.5 with MaxFirstIndex 6 gives a first index of 3.
        mFirstIndex = Mathf.RoundToInt(amount * MaxFirstIndex);
        UpdateItems();
    }

    public void Press(bool pressed)
    {
        mPressed = pressed;
        mDragRemain = 0f;
        // The remainder and anchor reset on both press and release, so the next drag starts from
        // the touch point.
        mLastTouchPos = UICamera.currentTouch.pos;
    }

    public void Drag()
    {
        if (!mPressed)
            return;

        Vector2 pos = UICamera.currentTouch.pos;
        Vector2 delta = pos - mLastTouchPos;
        mLastTouchPos = pos;

        // Dragging up in a vertical list, or left in a horizontal one, moves forward in the data.
        mDragRemain += vertical ? delta.y : -delta.x;
        // The cast truncates toward zero. With itemSize 100, a remainder of 250 gives 2 steps and
        // carries 50; -250 gives -2 and carries -50.
        int steps = (itemSize > 0f) ? (int)(mDragRemain / itemSize) : 0;
        if (steps != 0)
        {
            // The used distance is removed even when the index is clamped at an end.
            mDragRemain -= steps * itemSize;
            MoveFirstIndex(steps);
        }
    }

    public void Scroll(float delta)
    {
        if (delta != 0f)
            MoveFirstIndex(delta > 0f ? -1 : 1);
    }

    public void Hover(bool isOver)
    {
        // 호버 연출이 없는 리스트.
    }

    public void OnListViewItemClick(RsUIListViewItem item)
    {
        if (onListViewItemClick != null)
            onListViewItemClick(item);
    }

    public void OnListViewItemChanged(RsUIListViewItem item)
    {
        if (onListViewItemChanged != null)
            onListViewItemChanged(item);
    }

    private void MoveFirstIndex(int steps)
    {
        int first = Mathf.Clamp(mFirstIndex + steps, 0, MaxFirstIndex);
        if (first != mFirstIndex)
        {
            mFirstIndex = first;
            UpdateItems();
        }
    }

    private void UpdateItems()
    {
        RsUIListViewItem[] items = Items;
        for (int i = 0; i < items.Length; ++i)
        {
            RsUIListViewItem item = items[i];
            if (item == null)
                continue;

            int realIndex = mFirstIndex + i;
            item.listIndex = i;
            // Children past the data become OutRealIndex but still receive their index. Example:
            // with 3 data and 4 items, child 3 gets index 3 in that state.
            item.CurrentState = (realIndex < mRealItemCount) ? RsUIListViewItem.eState.Normal : RsUIListViewItem.eState.OutRealIndex;
            item.forceRealIndex = realIndex;
        }
    }
}
