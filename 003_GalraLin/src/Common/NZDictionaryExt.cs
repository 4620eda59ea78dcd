/*
 * Each public getter hands a converter to TryGet, which does the lookup and catches conversion
 * errors. The scalar getters then pass the result through Assign, so the ref target changes only
 * on success. The array and dictionary getters return through out and leave null on failure.
 */
using System;
using System.Collections.Generic;

namespace GalraLin.Common
{
    /// <summary>
    /// Typed reads from parsed JSON (numbers arrive as long or double, arrays as List of object).
    /// Each returns false and leaves the target alone (ref) or default (out) when the key is
    /// missing or the value does not convert.
    /// </summary>
    public static class NZDictionaryExt
    {
        /// <summary>
        /// A null dictionary, null key, missing key or stored null returns false before convert
        /// runs. Any exception convert throws, such as InvalidCastException, FormatException or
        /// OverflowException, also returns false with value at default.
        /// </summary>
        static bool TryGet<T>(Dictionary<string, object> dic, string key, Func<object, T> convert, out T value)
        {
            value = default(T);
            object raw;
            if (dic == null || key == null || !dic.TryGetValue(key, out raw) || raw == null)
                return false;
            try
            {
                value = convert(raw);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static bool Assign<T>(bool ok, T got, ref T target)
        {
            if (ok)
                target = got;
            return ok;
        }

        public static bool GetAsInt32(this Dictionary<string, object> dic, string key, ref int value)
        {
            int v;
            // Convert.ToInt32 rounds a double to the nearest even number on ties, so 3.7 gives 4
            // and 2.5 gives 2. A long above int.MaxValue overflows and returns false.
            return Assign(TryGet(dic, key, Convert.ToInt32, out v), v, ref value);
        }

        public static bool GetAsLong(this Dictionary<string, object> dic, string key, ref long value)
        {
            long v;
            return Assign(TryGet(dic, key, Convert.ToInt64, out v), v, ref value);
        }

        public static bool GetAsFloat(this Dictionary<string, object> dic, string key, ref float value)
        {
            float v;
            return Assign(TryGet(dic, key, Convert.ToSingle, out v), v, ref value);
        }

        public static bool GetAsDouble(this Dictionary<string, object> dic, string key, ref double value)
        {
            double v;
            return Assign(TryGet(dic, key, Convert.ToDouble, out v), v, ref value);
        }

        public static bool GetAsString(this Dictionary<string, object> dic, string key, ref string value)
        {
            string v;
            // A plain cast, so a number stored under the key fails and returns false, leaving
            // value as it was.
            return Assign(TryGet(dic, key, o => (string)o, out v), v, ref value);
        }

        public static bool GetAsIntArray(this Dictionary<string, object> dic, string key, out int[] value)
        {
            // One element that does not convert fails the whole array, so value stays null.
            return TryGet(dic, key, o => ((IList<object>)o).ConvertAll(Convert.ToInt32), out value);
        }

        public static bool GetAsStringArray(this Dictionary<string, object> dic, string key, out string[] value)
        {
            return TryGet(dic, key, o => ((IList<object>)o).ConvertAll(x => (string)x), out value);
        }

        public static bool GetAsDictionary(this Dictionary<string, object> dic, string key, out Dictionary<string, object> value)
        {
            return TryGet(dic, key, o => (Dictionary<string, object>)o, out value);
        }

        public static bool GetAsArrDictionary(this Dictionary<string, object> dic, string key, out Dictionary<string, object>[] value)
        {
            return TryGet(dic, key, o => ((IList<object>)o).ConvertAll(x => (Dictionary<string, object>)x), out value);
        }

        /// <summary>
        /// Own helper for IList&lt;object&gt;, which has no ConvertAll; it fills an array of the
        /// same length in index order.
        /// </summary>
        static T[] ConvertAll<T>(this IList<object> list, Func<object, T> convert)
        {
            var result = new T[list.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = convert(list[i]);
            return result;
        }
    }
}
