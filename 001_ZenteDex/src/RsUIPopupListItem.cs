/*
 * Pooled entry of RsUIPopupList. It finds its parent list in Update and forwards clicks (select
 * and close) and hovers (select only) to it. The list calls SetIndex when it inserts the entry and
 * SetSelected when the collection selection changes. SetSelected switches the selected and
 * unselected groups and copies the flag into the entry's CDUIPopupListItem context.
 */
using UnityEngine;

using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDUIPopupListItem))]
public class RsUIPopupListItem : NguiDataContext, IPoolObject
{
    public event System.Action OnSelectedChange;

    private bool _selected = false;
    public RsUIPopupList ParentList { get; private set; }
    public bool Selected
    {
        get { return _selected; }
        private set
        {
            // OnSelectedChange is raised only when the value actually changes, and only after the
            // new value has been stored.
            bool select_changed = (value != _selected) && OnSelectedChange != null;
            _selected = value;

            if (select_changed)
            {
                OnSelectedChange();
            }
        }
    }
    public int Index { get; private set; }

    public GameObject SelectGroup;
    public GameObject UnSelectGroup;

    void Update()
    {
        // The parent is searched each frame until it is found; clicks and hovers before that are
        // ignored.
        if (ParentList == null)
        {
            // 특정 callback 호출 과정 중에 parent reference를 찾는 경우 gameObject가 null 되는 현상..
            ParentList = gameObject.GetComponentInParent<RsUIPopupList>();
        }
    }

    void OnClick()
    {
        if (ParentList != null)
        {
            ParentList.OnSelectionChange(gameObject, true);
        }
    }

    void OnHover(bool isOver)
    {
        if (ParentList != null)
        {
            ParentList.OnSelectionChange(gameObject, false);
        }
    }
    
    public void SetSelected(bool selected)
    {
        Selected = selected;

        RsUtil.SetActive(SelectGroup, Selected);
        RsUtil.SetActive(UnSelectGroup, !Selected);

        CDUIPopupListItem context = GetContext<CDUIPopupListItem>();
        if (context != null)
        {
            context.IsSelected = selected;
        }
    }

    public void SetIndex(int index)
    {
        Index = index;
    }

    public void OnSpawned()
    {
    }


    public void OnDespawned()
    {
    }
}
