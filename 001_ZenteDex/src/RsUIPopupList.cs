/*
 * Popup list bound to an EZData collection. Each collection item gets a pooled RsUIPopupListItem
 * under ItemAttachTarget, and the collection's insert, remove, clear and selection events keep
 * those instances in order and mark the selected one. Opening and closing go through animState.
 * Without tween players in ShowHideGroup, the group is simply switched between InActive and
 * Active. Otherwise the _ShowAction and _HideAction coroutines play the tweens and wait for the
 * longest one (Hide, ShowAction, Show, HideAction). Items call OnSelectionChange on click or
 * hover. A selection made while the popup is open is reported on close if it differs from the one
 * at opening.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RsUIPopupList : NguiBinding
{
    public enum Position
    {
        Auto,
        Above,
        Below,
    }

    public enum OpenOn
    {
        ClickOrTap,
        RightClick,
        DoubleClick,
        Manual
    }

    public enum eAnimState
    {
        ShowAction,
        Show,
        HideAction,
        Hide,
        Active,
        InActive,
    }

    public static RsUIPopupList current;

    public Position position = Position.Auto;

    public OpenOn openOn = OpenOn.ClickOrTap;

    public GameObject ShowHideGroup;

    public GameObject ItemPrefabObject;
    public GameObject ItemAttachTarget;

    /// <summary>
    /// Filled in Awake from ShowHideGroup. When it is null or empty, the popup uses the
    /// InActive/Active states without animation.
    /// </summary>
    private RsUITweenAnimPlayer[] ShowHideTweenAnimPlayers;

    public RsUIChildWidgetAlign ChildAlign;


    private RsUIPopupListItem mSelectedItem;

    protected int UseItemCount;

    protected EZData.Collection _collection;
    /// <summary>
    /// Set while OnSelectionChange is selecting in the collection, so a nested call during that
    /// selection is skipped.
    /// </summary>
    protected bool _isCollectionSelecting;
    /// <summary>
    /// The collection's selection when the popup last opened; Close compares against it.
    /// </summary>
    protected EZData.Context _openSelectedItem;

    public List<EventDelegate> onChange = new List<EventDelegate>();


    public delegate void ItemSelectDelegate(EZData.Context itemContext);
    public event ItemSelectDelegate OnPopupItemSelectChanged;
    public event ItemSelectDelegate OnPopupItemSelectChangedAtClose;


    RsUIPool ItemPool = new RsUIPool();

    protected List<RsUIPopupListItem> ItemInstances = new List<RsUIPopupListItem>();

    /// <summary>
    /// Prefab name, used as the prefix when instances are renamed to name_index.
    /// </summary>
    protected string mItemBaseName = string.Empty;

    /// <summary>
    /// Starts at Hide; Awake switches it to InActive when there are no tween players.
    /// </summary>
    eAnimState animState = eAnimState.Hide;

    public EZData.Context CurrentSelectedItem
    {
        get
        {
            if (_collection != null)
            {
                return _collection.SelectedContext;
            }
            return null;
        }
    }

    public override void Awake()
    {
        base.Awake();

        if (ChildAlign == null)
        {
            // Falls back to an aligner on this same object.
            ChildAlign = base.gameObject.GetComponent<RsUIChildWidgetAlign>();
        }

        if (ItemAttachTarget != null)
        {
            // Both active and returned pool items are parented under ItemAttachTarget.
            ItemPool.UseAttachNode = ItemAttachTarget.transform;
            ItemPool.UnUseAttachNode = ItemAttachTarget.transform;
        }
        else
        {
            RsDebug.LogError(eRsDebug.Editor, gameObject, "ItemAttachTarget is null");
        }

        if (ShowHideGroup == null)
        {
            // Without a group of its own, the item parent is what gets shown and hidden.
            ShowHideGroup = ItemAttachTarget;
        }

        if (ShowHideGroup != null)
        {
            ShowHideTweenAnimPlayers = ShowHideGroup.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
        }
        else
        {
            ShowHideTweenAnimPlayers = null;
        }

        // The group starts hidden whatever its active state in the scene.
        RsUtil.SetActive(ShowHideGroup, false);
        
        if (ShowHideTweenAnimPlayers == null || ShowHideTweenAnimPlayers.Length <= 0)
        {
            animState = eAnimState.InActive;
        }
        else
        {
            animState = eAnimState.Hide;
        }

        if (ItemPrefabObject != null)
        {
            mItemBaseName = ItemPrefabObject.name;
        }
    }

    void OnClick()
    {
        if (openOn == OpenOn.DoubleClick || openOn == OpenOn.Manual)
            return;

        // -2 is NGUI's touch id for the right mouse button, so in RightClick mode any other click
        // is ignored.
        if (openOn == OpenOn.RightClick && UICamera.currentTouchID != -2)
            return;

        Toggle();
    }

    public void Toggle()
    {
        if (ShowHideGroup != null)
        {
            // ShowAction and HideAction match neither branch, so a toggle during an animation does
            // nothing.
            if (animState == eAnimState.Active || animState == eAnimState.Show)
            {
                Close();
            }
            else if (animState == eAnimState.InActive || animState == eAnimState.Hide)
            {
                Show();
            }
        }
    }

    void Show()
    {
        // Path without animation: activate, refresh the bindings, remember the selection and
        // realign in one step.
        if (animState == eAnimState.InActive)
        {
            animState = eAnimState.Active;
            
            RsUtil.SetActive(ShowHideGroup, true);

            UpdateBinding();

            if (_collection != null)
            {
                _openSelectedItem = _collection.SelectedContext;
            }

            if (ChildAlign != null)
            {
                ChildAlign.ReAlign();
            }
        }
        else if (animState == eAnimState.Hide)
        {
            // Only from Hide. Both coroutines are stopped first, so show and hide never run
            // together.
            StopCoroutine("_HideAction");
            StopCoroutine("_ShowAction");

            StartCoroutine("_ShowAction");
        }
    }

    IEnumerator _ShowAction()
    {
        animState = eAnimState.ShowAction;

        ShowHideGroup.SetActive(true);

        // Snaps the children to their shown state, so the binding and alignment below work on the
        // final layout.
        RsUtil.SetActiveWithTweenPlayerInChildren(ShowHideGroup, true, true);

        UpdateBinding();

        if (_collection != null)
        {
            _openSelectedItem = _collection.SelectedContext;
        }

        if (ChildAlign != null)
        {
            ChildAlign.ReAlign();
        }

        // Then snaps back to hidden and plays the show tweens from that start.
        RsUtil.SetActiveWithTweenPlayerInChildren(ShowHideGroup, false, true);
        RsUtil.SetActiveWithTweenPlayerInChildren(ShowHideGroup, true, false);

        if (ShowHideTweenAnimPlayers == null || ShowHideTweenAnimPlayers.Length <= 0)
        {
            yield return null;
        }
        else
        {
            // Waits for the longest enable duration among the players, or one frame when that is
            // zero.
            float duration = 0;
            for (int i = 0; i < ShowHideTweenAnimPlayers.Length; ++i)
            {
                duration = Mathf.Max(duration, ShowHideTweenAnimPlayers[i].SelfEnableTotalDuration);
            }

            if (duration > 0)
            {
                yield return new WaitForSeconds(duration);
            }
            else
            {
                yield return null;
            }
        }

        // Show is reached only when the coroutine runs to the end; OnDisable handles the case
        // where it is stopped.
        animState = eAnimState.Show;
    }

    IEnumerator _HideAction()
    {
        animState = eAnimState.HideAction;

        // Plays the hide tweens; the group is deactivated only after they have finished.
        RsUtil.SetActiveWithTweenPlayerInChildren(ShowHideGroup, false, false);

        if (ShowHideTweenAnimPlayers == null || ShowHideTweenAnimPlayers.Length <= 0)
        {
            yield return null;
        }
        else
        {
            float duration = 0;
            for (int i = 0; i < ShowHideTweenAnimPlayers.Length; ++i)
            {
                duration = Mathf.Max(duration, ShowHideTweenAnimPlayers[i].SelfDisableTotalDuration);
            }

            if (duration > 0)
            {
                yield return new WaitForSeconds(duration);
            }
            else
            {
                yield return null;
            }
        }

        RsUtil.SetActive(ShowHideGroup, false);

        animState = eAnimState.Hide;
    }

    void OnDoubleClick()
    {
        // DoubleClick mode only opens the popup; closing goes through Toggle or Close.
        if (openOn == OpenOn.DoubleClick)
        {
            Show();
        }
    }

    void OnDisable()
    {
        if (animState == eAnimState.ShowAction)
        {
            // A popup stopped mid-show is treated as shown, so Close(true) below snaps it hidden.
            animState = eAnimState.Show;
        }
        Close(true);
        // Also stops a running _HideAction. A popup left in HideAction is then finished by hand
        // below, because Close returns early in that state.
        StopAllCoroutines();
        if (animState == eAnimState.HideAction)
        {
            RsUtil.SetActiveWithTweenPlayerInChildren(ShowHideGroup, false, true);
            RsUtil.SetActive(ShowHideGroup, false);
            animState = eAnimState.Hide;
        }
    }


    public void Close(bool instant = false)
    {
        if (animState == eAnimState.Active)
        {
            animState = eAnimState.InActive;
            RsUtil.SetActive(ShowHideGroup, false);
        }
        else if (animState == eAnimState.Show)
        {
            // The instant path snaps the tweens hidden without a coroutine, which OnDisable needs
            // because coroutines can't run then.
            if (instant)
            {
                RsUtil.SetActiveWithTweenPlayerInChildren(ShowHideGroup, false, true);
                RsUtil.SetActive(ShowHideGroup, false);

                animState = eAnimState.Hide;
            }
            else if (gameObject.activeInHierarchy)
            {
                // Keeps the group active while the hide coroutine plays its tweens.
                RsUtil.SetActive(ShowHideGroup, true);

                StopCoroutine("_ShowAction");
                StopCoroutine("_HideAction");

                StartCoroutine("_HideAction");
            }
        }
        else
        {
            // Hide, InActive or a transition state return here, before the selection report.
            return;
        }

        // OnPopupItemSelectChangedAtClose fires only when the selection differs from the one
        // stored at opening. For example, open on item 2, hover to item 4, then close: item 4 is
        // reported.
        if (_collection != null)
        {
            if (OnPopupItemSelectChangedAtClose != null)
            {
                if (_collection.SelectedContext != _openSelectedItem)
                {
                    OnPopupItemSelectChangedAtClose(_collection.SelectedContext);
                }
            }
        }
    }


    protected override void Unbind()
    {
        base.Unbind();

        // Every collection event is unhooked before the reference is dropped, then all item
        // instances go back to the pool.
        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection.OnItemRemove -= OnItemRemove;
            _collection.OnItemsClear -= OnItemsClear;
            _collection.OnSelectionChange -= OnCollectionSelectionChange;
            _collection = null;

            OnItemsClear();
        }
    }

    protected override void Bind()
    {
        base.Bind();

        NguiDataContext dataContext = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);

        if (dataContext == null)
        {
            return;
        }
        
        _collection = dataContext.FindCollection(Path, this);

        if (_collection == null)
        {
            return;
        }
        // Handlers are hooked first, then the existing items are replayed as inserts in order, so
        // the instances match the collection before the selection is marked.
        _collection.OnItemInsert += OnItemInsert;
        _collection.OnItemRemove += OnItemRemove;
        _collection.OnItemsClear += OnItemsClear;
        _collection.OnSelectionChange += OnCollectionSelectionChange;
        

        for (int i = 0; i < _collection.ItemsCount; ++i)
        {
            OnItemInsert(i, _collection.GetBaseItem(i));
        }

        OnCollectionSelectionChange();
    }

    private void RenameItemInstances()
    {
        int index = 0;
        foreach (RsUIPopupListItem item in ItemInstances)
        {
            // Names follow list order, e.g. base_0, base_1, so they are redone after each insert
            // or removal.
            item.name = string.Format("{0}_{1}", mItemBaseName, index);
            ++index;
        }
    }

    protected virtual void OnItemInsert(int position, EZData.Context itemContext)
    {
        // A pooled instance is inserted at the collection position, so ItemInstances keeps the
        // collection's order.
        RsUIPopupListItem itemObject = ItemPool.UseItem<RsUIPopupListItem>(ItemPrefabObject, Vector3.zero);

        if (itemObject != null)
        {
            itemObject.SetContext(itemContext);
            itemObject.SetIndex(position);
            ItemInstances.Insert(position, itemObject);

            RenameItemInstances();
        }

        if (ChildAlign != null)
        {
            ChildAlign.ReAlign();
        }
    }

    protected virtual void OnItemRemove(int position)
    {

        // A position outside the list removes nothing; only the realign runs.
        if (0 <= position && position < ItemInstances.Count)
        {
            RsUIPopupListItem itemBehaviour = ItemInstances[position];

            ItemPool.UnUseItem<RsUIPopupListItem>(itemBehaviour);
            ItemInstances.Remove(itemBehaviour);

            RenameItemInstances();
        }

        if (ChildAlign != null)
        {
            ChildAlign.ReAlign();
        }
    }

    protected virtual void OnItemsClear()
    {
        // Every instance goes back to the pool and the list is emptied at the same time.
        ItemPool.UnUseItemAll<RsUIPopupListItem>();

        ItemInstances.Clear();

        if (ChildAlign != null)
        {
            ChildAlign.ReAlign();
        }
    }

    public void OnSelectionChange(GameObject selectedObject, bool close)
    {
        // Selection from items counts only while the popup is open (Active or Show).
        if (animState == eAnimState.Active || animState == eAnimState.Show)
        {
            if (_collection != null && _isCollectionSelecting == false)
            {
                _isCollectionSelecting = true;

                EZData.Context oldItem = _collection.SelectedContext;

                // Index is the selected instance's position in ItemInstances, which follows the
                // collection order.
                int index = 0;
                foreach (RsUIPopupListItem item in ItemInstances)
                {
                    if (item.gameObject == selectedObject)
                    {
                        break;
                    }

                    ++index;
                }
                
                _collection.SelectItem(index);

                // OnPopupItemSelectChanged fires right away, for hover as well as click, and only
                // when the selected context actually changed.
                if (oldItem != _collection.SelectedContext)
                {
                    if (OnPopupItemSelectChanged != null)
                    {
                        OnPopupItemSelectChanged(_collection.SelectedContext);
                    }
                }

                _isCollectionSelecting = false;
            }

            // Clicks pass close as true and hovers pass false.
            if (close)
            {
                Close();
            }
        }
    }

    protected virtual void OnCollectionSelectionChange()
    {
        int index = 0;
        foreach (RsUIPopupListItem item in ItemInstances)
        {
            // Only the instance at SelectedIndex is marked selected; every other instance is
            // unmarked.
            item.SetSelected(_collection.SelectedIndex == index);

            ++index;
        }
    }
}
