using System.Collections.Generic;

namespace Valrinor.Base
{
    /// <summary>
    /// Key/value object over a dictionary. A dictionary passed in is shared, not copied; null gives
    /// an empty one.
    /// </summary>
    [System.Serializable]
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

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public Dictionary<TKey, TValue> AsDictionary()
        {
            return _dictionary;
        }

        public virtual string AsJson(bool detailed = true)
        {
            return NZJson.ObjectToJson(_dictionary);
        }

        /// <summary>
        /// Same conversions as NZObjectExt.GetValueOrDefault (enums by name, numbers widened).
        /// </summary>
        public T GetValueOrDefault<T>(TKey key, T defaultValue)
        {
            var self = this as NZObject<TKey, object>;
            return self == null ? defaultValue : Valrinor.SDK.NZObjectExt.GetValueOrDefault(self, key, defaultValue);
        }
    }
}
