/*
 * Shows a bound collection through a fixed set of child items found at Awake, with no new items
 * created. Bind looks up the collection at Path, subscribes to insert, remove and clear events,
 * and fills the items. Every event refills all slots through OnItemChanged: slot i gets collection
 * item i and is shown, extra slots are cleared and hidden, then the container realigns. Unbind
 * unsubscribes and drops the collection.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIOpenConditionRoot : NguiBinding
{
    public RsUIChildWidgetAlign OpenConditionItemAlign;
    protected Collection _collection;

    // 내부에 아이템
    protected RsUIOpenConditionItem[] Items;

    public override void Awake()
    {
        // The true argument includes inactive children, so slots hidden earlier are still found.
        Items = gameObject.GetComponentsInChildren<RsUIOpenConditionItem>(true);

        if (OpenConditionItemAlign == null)
        {
            if (Items != null && Items.Length > 0)
            {
                // With no align set, the parent align of the first item is used.
                OpenConditionItemAlign = Items[0].gameObject.GetComponentInParent<RsUIChildWidgetAlign>();
            }
        }
    }

    protected override void Unbind()
    {
        base.Unbind();

        if (_collection != null)
        {
            _collection.OnItemInsert -= OnItemInsert;
            _collection.OnItemRemove -= OnItemRemove;
            _collection.OnItemsClear -= OnItemClear;
            _collection = null;

            // _collection is already null here, so the refill loop is skipped and only the realign
            // runs; the items keep their last contexts.
            OnItemClear();
        }
    }

    protected override void Bind()
    {
        base.Bind();

        NguiDataContext context = GetContextByType(Path, EditorSelectContextType, EditorSelectDataContext);

        // With no context or no collection, nothing is subscribed and the slots keep their current
        // state.
        if (context == null)
            return;

        _collection = context.FindCollection(Path, this);

        if (_collection == null)
            return;

        _collection.OnItemInsert += OnItemInsert;
        _collection.OnItemRemove += OnItemRemove;
        _collection.OnItemsClear += OnItemClear;

        // Initial fill, so items are shown without waiting for a collection event.
        OnItemChanged();
    }

    protected virtual void OnItemChanged()
    {
        // 아이템을 업데이트 한다..
        if (_collection != null)
        {
            // Only as many collection items as slots are shown. With 5 items and 3 slots, items 3
            // and 4 do not appear.
            for (int i = 0; i < Items.Length; i++)
            {
                // 데이터가 있으면.. 
                if (i < _collection.ItemsCount)
                {
                    RsUtil.SetActive(Items[i], true);
                    Items[i].SetContext(_collection.GetBaseItem(i));
                }
                // 데이터가 없으면
                else
                {
                    // The context is cleared before the slot is hidden.
                    Items[i].SetContext(null);
                    RsUtil.SetActive(Items[i], false);
                }
            }
        }

        // 컨테이너를 다시 정렬시킴
        if (OpenConditionItemAlign != null)
        {
            OpenConditionItemAlign.ReAlign();
        }
    }

    /// <summary>
    /// The position argument is ignored; each change refreshes every slot.
    /// </summary>
    protected virtual void OnItemInsert(int position, Context itemContext)
    {
        OnItemChanged();
    }

    protected virtual void OnItemRemove(int position)
    {
        OnItemChanged();
    }

    protected virtual void OnItemClear()
    {
        OnItemChanged();
    }

}
