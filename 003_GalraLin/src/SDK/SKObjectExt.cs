/*
 * Typed reads from an NZObject that fall back to a caller-given default. Enum targets go to
 * GetEnumValueOrDefault, which reads the value as a string and matches it case-insensitively
 * against the enum's member names. Int64 and Int32 targets go through Convert, so other numeric
 * types fit. Any other type needs an exact cast, and a missing key or failed cast is logged and
 * returns the default.
 */
using System;
using GalraLin.Common;

namespace GalraLin.SDK
{
    public static class SKObjectExt
    {
        public static TReturn GetValueOrDefault<TKey, TReturn>(this NZObject<TKey, object> dictionary,
            TKey key, TReturn defaultValue)
        {
            // Checked first, because an enum value is stored as its name string and would not pass
            // the exact cast below.
            if (typeof(TReturn).IsEnum)
                return dictionary.GetEnumValueOrDefault<TKey, TReturn>(key, defaultValue);

            object value;
            if (dictionary.TryGetValue(key, out value))
            {
                try
                {
                    TReturn ret;
                    if (typeof(TReturn) == typeof(Int64))
                    {
                        // Convert accepts numbers that arrive as another numeric type; for
                        // example, a stored Int64 7 read as Int32 returns 7 instead of failing the
                        // cast.
                        ret = (TReturn)(object)Convert.ToInt64(value);
                    }
                    else if (typeof(TReturn) == typeof(Int32))
                    {
                        ret = (TReturn)(object)Convert.ToInt32(value);
                    }
                    else
                    {
                        // Other types must match exactly. A mismatch logs and returns
                        // defaultValue; a null value stored for a value type also returns defaultValue.
                        if (value == null && default(TReturn) != null)
                            return defaultValue;
                        ret = (TReturn)value;
                    }
                    return ret;
                }
                catch (InvalidCastException)
                {
                    NZDebug.Debug("InvalidCasting : " + key + " / " + value + " / " +
                    value.GetType().Name + " -> " + typeof(TReturn).Name);
                }
            }
            else
            {
                NZDebug.Debug("KeyNotFound : " + key);
            }
            return defaultValue;
        }

        /// <summary>
        /// The value is read as a string. A missing key or a non-string value gives an empty
        /// string, which matches no member name, so defaultValue is returned. For example, a stored
        /// "red" or "RED" both yield a member named Red.
        /// </summary>
        public static TReturn GetEnumValueOrDefault<TKey, TReturn>(this NZObject<TKey, object> dictionary,
            TKey key, TReturn defaultValue)
        {
            string str = dictionary.GetValueOrDefault<TKey, string>(key, string.Empty);

            foreach (TReturn m in Enum.GetValues(typeof(TReturn)))
            {
                if (str != null && m.ToString().ToLower() == str.ToLower())
                    return m;
            }


            return defaultValue;
        }
    }
}
