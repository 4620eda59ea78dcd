/*
 * Forwards press, drag and scroll events on this object to an RsUIListView, set in the inspector
 * or found among the parents in Awake, so dragging a child scrolls the list. Events are ignored
 * while disabled, inactive or without a list view.
 */
using UnityEngine;

/// <summary>
/// 부모에 스크롤 뷰가 있을 경우 드래그 이벤트 받으로 Scroll 되게 하는 컴포넌트
/// </summary>
public class RsUIListViewDrag : MonoBehaviour
{
    public RsUIListView m_ListView;

    public RsUIListView ListView
    {
        get
        {
            return m_ListView;
        }
    }

    void Awake()
    {
		if( m_ListView == null )
		{
			m_ListView = RsUtil.FindInParents<RsUIListView>(gameObject);
		}
    }

	void OnPress (bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && ListView != null)
		{
			ListView.Press(pressed);			
		}
	}

	void OnDrag (Vector2 delta)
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
}
