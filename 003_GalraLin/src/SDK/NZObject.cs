using System;
using System.Collections.Generic;

namespace GalraLin.SDK
{
    /// <summary>
    /// Key/value object over a dictionary. A dictionary passed in is shared, not copied; null gives
    /// an empty one.
    /// </summary>
    [Serializable]
    public class NZObject<TKey, TValue>
    {
        protected Dictionary<TKey, TValue> _dictionary;

        public NZObject()
        {
            _dictionary = new Dictionary<TKey, TValue>();
        }

        public NZObject(Dictionary<TKey, TValue> dic)
        {
            _dictionary = dic ?? new Dictionary<TKey, TValue>();
        }

        public TValue this[TKey key]
        {
            get { return _dictionary[key]; }
            set { _dictionary[key] = value; }
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public virtual Dictionary<TKey, TValue> GetDictionary()
        {
            return _dictionary;
        }

        /// <summary>
        /// Same conversions as SKObjectExt.GetValueOrDefault (numbers converted, enums by name).
        /// </summary>
        public T GetValueOrDefault<T>(TKey key, T defaultValue)
        {
            var self = this as NZObject<TKey, object>;
            return self == null ? defaultValue : SKObjectExt.GetValueOrDefault(self, key, defaultValue);
        }
    }
}
