// A small replacement of EZData (the NData view-model library) written for this project: a Property
// stores a value and raises OnChange when it changes, a Collection keeps context items and a selection
// and raises its item and selection events; Context is the base of the project's data contexts.
using System;
using System.Collections.Generic;

namespace EZData
{
    public class Context { }

    public abstract class Property
    {
        public event Action OnChange;
        protected bool _changing;

        internal abstract object BoxedValue { get; }
        internal abstract Type ValueType { get; }

        protected void OnValueChanged()
        {
            if (OnChange != null) OnChange();
        }

        public string GetValueToString()
        {
            object v = BoxedValue;
            return v != null ? v.ToString() : string.Empty;
        }
    }

    public class Property<T> : Property
    {
        T _value;

        public Property() { }
        public Property(T value) { _value = value; }

        internal override object BoxedValue { get { return GetValue(); } }
        internal override Type ValueType { get { return typeof(T); } }

        public virtual T GetValue() { return _value; }

        protected virtual bool IsValueDifferent(T value)
        {
            return !EqualityComparer<T>.Default.Equals(_value, value);
        }

        public virtual void SetValue(T value)
        {
            // A set made from inside this property's own OnChange handlers is dropped.
            if (_changing) return;
            _changing = true;
            try
            {
                if (IsValueDifferent(value))
                {
                    _value = value;
                    OnValueChanged();
                }
            }
            finally { _changing = false; }
        }
    }

    public delegate void ItemInsertDelegate(int position, Context insertedItem);
    public delegate void ItemRemoveDelegate(int position);

    public abstract class Collection
    {
        protected readonly List<Context> _items = new List<Context>();

        public event ItemInsertDelegate OnItemInsert;
        public ItemRemoveDelegate OnItemRemove;   // the game removes no single item, so nothing raises it
        public event Action OnItemsClear;
        public event Action OnSelectionChange;

        public int ItemsCount { get { return _items.Count; } }
        public int SelectedIndex { get; private set; } = -1;
        public Context SelectedContext { get { return SelectedIndex >= 0 ? _items[SelectedIndex] : null; } }

        public Context GetBaseItem(int index) { return _items[index]; }

        public void SelectItem(int index)
        {
            if (index < 0 || index >= _items.Count) index = -1;
            if (index == SelectedIndex) return;
            SelectedIndex = index;
            if (OnSelectionChange != null) OnSelectionChange();
        }

        protected void Insert(Context item)
        {
            _items.Add(item);
            if (OnItemInsert != null) OnItemInsert(_items.Count - 1, item);
        }

        public void Clear()
        {
            bool hadSelection = SelectedIndex >= 0;
            _items.Clear();
            SelectedIndex = -1;
            if (OnItemsClear != null) OnItemsClear();
            if (hadSelection && OnSelectionChange != null) OnSelectionChange();
        }
    }

    public class Collection<T> : Collection where T : Context
    {
        readonly bool _autoSelect;

        public Collection(bool autoSelect) { _autoSelect = autoSelect; }

        public IEnumerable<T> Items { get { foreach (Context item in _items) yield return (T)item; } }

        public void Add(T item)
        {
            Insert(item);
            if (_autoSelect && SelectedIndex < 0) SelectItem(0);
        }
    }
}
