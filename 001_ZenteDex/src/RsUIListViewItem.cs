using UnityEngine;

/// <summary>
/// 가상 스크롤 뷰에 들어가는 아이템 컨트롤 클래스 
/// 필요시 상속 받아서 사용
/// </summary>
public class RsUIListViewItem : NguiDataContext
{
    /// <summary>
    /// Normal shows the row; OutRealIndex and OutListArea both hide it; None leaves its active
    /// state untouched.
    /// </summary>
    public enum eState
    {
        None,
        Normal,
        OutRealIndex,
        OutListArea,
    }

    RsUIListView m_ListView;
    /// <summary>
    /// Starts at None so the first assignment of any other state counts as a change.
    /// </summary>
    eState m_ItemState = eState.None;

    /// <summary>
    /// 소속된 List View의 아이템 중 몇 번째 아이템 인지 
    /// </summary>
    int m_listIndex = -1;

    /// <summary>
    /// 화면에 보여질 때 뒤의 데이터 중 몇 번째 데이터를 보여줄 것인지
    /// </summary>
    int m_RealIndex = -1;

    /// <summary>
    /// 소속된 리스트 뷰를 반환 (캐싱해서 사용하는데 검색하여 반환)
    /// </summary>
    public RsUIListView ListView
    {
        get
        {
            if (m_ListView == null)
            {
                // Looked up lazily and cached. It stays null, and input is ignored, when no parent
                // list view exists.
                m_ListView = RsUtil.FindInParents<RsUIListView>(gameObject);
            }
            return m_ListView;
        }
    }

    public eState CurrentState
    {
        get { return m_ItemState; }
        // Setting OutListArea always reapplies and notifies, even when it is already the state.
        // Rows pushed out of the list area must still be reprocessed when the list is re-sorted
        // after returning to the lobby; otherwise their images do not show.
        set
        {
            // RsUIListViewItem.eState.OutListArea 상태는 강제로 값을 넣어서
			// 로비로 올라오면 다시 재정렬할 때 조건에 걸리지 않고 그대로 리턴되어
			// 타임라인에서 이미지만 안나오는 버그가 나온다
            if (m_ItemState != value || value == RsUIListViewItem.eState.OutListArea)                  
            {
                m_ItemState = value;
                OnListViewItemStateChanged();
            }
        }
    }

    /// <summary>
    /// 소속된 List의 아이템 중 몇 번째 아이템 인지 
    /// </summary>
    public int listIndex { get { return m_listIndex; } set { m_listIndex = value; } }
    
    /// <summary>
    /// 화면에 보여질 때 뒤의 데이터 중 몇 번째 데이터를 보여줄 것인지
    /// </summary>
    public int realIndex
    {
        get { return m_RealIndex; }
        // Notifies the list view only when the index actually changes. Assigning the same value
        // does not refresh the row.
        set
        {
            if (m_RealIndex != value)
            {
                m_RealIndex = value;
                OnListViewItemChanged();
            }
        }
    }

    /// <summary>
    /// Assigns and notifies even when the value is unchanged, so the row is re-bound to the same
    /// data index.
    /// </summary>
    public int forceRealIndex 
    { 
        set
        {
            m_RealIndex = value;
            OnListViewItemChanged();
        }
    }

    void Awake()
    {
        gameObject.GetComponents<UIWidget>();
        AwakeItem();
    }

    /// <summary>
    /// Override point for subclasses, run from Awake because Awake itself is private.
    /// </summary>
    protected virtual void AwakeItem()
    { }

    void OnPress(bool pressed)
    {
        if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
        {
            ListView.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
        {
            ListView.Drag();
        }
    }

    void OnScroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
        {
            ListView.Scroll(delta);
        }
    }

    void OnHover(bool isOver)
    {
        if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
        {
            ListView.Hover(isOver);
        }
    }

    public void OnClick()
    {
        OnListViewItemClick();
    }

    protected virtual void OnListViewItemClick()
    {
        if (ListView != null)
        {
            ListView.OnListViewItemClick(this);
        }
    }

    protected virtual void OnListViewItemChanged()
    {
        if (ListView != null)
        {
            ListView.OnListViewItemChanged(this);
        }
    }

    protected virtual void OnListViewItemStateChanged()
    {
        // The active state is changed before the list view is notified, so the list view sees the
        // row already shown or hidden.
        switch (m_ItemState)
        {
            case eState.None:
                break;
            case eState.Normal:
                gameObject.SetActive(true);
                break;
            case eState.OutListArea:
                gameObject.SetActive(false);
                break;
            case eState.OutRealIndex:
                gameObject.SetActive(false);
                break;
        }

        if (ListView != null)
        {
            ListView.OnListViewItemChanged(this);
        }
    }
}
