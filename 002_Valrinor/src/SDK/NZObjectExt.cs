/*
 * Typed reads with fallbacks from an NZObject dictionary. GetValueOrDefault sends enum types to
 * GetEnumValueOrDefault, which reads the entry as a string and matches it against the enum's names
 * ignoring case; other types are cast, with conversion to Int64 and narrowing of Int64 to Int32. A
 * missing key, a failed cast or a null for a value type yields defaultValue.
 */
using System;

using Valrinor.Base;

namespace Valrinor.SDK
{
    internal static class NZObjectExt
    {
        static public TReturn GetValueOrDefault<TKey, TReturn>(this Base.NZObject<TKey, object> dictionary, TKey key, TReturn defaultValue)
        {
            if (typeof(TReturn).IsEnum)
            {
                return GetEnumValueOrDefault<TKey, TReturn>(dictionary, key, defaultValue);
            }
            else
            {
                object val;
                if (dictionary.TryGetValue(key, out val))
                {
                    try
                    {
                        // HotFix : iOS / int64
                        if (typeof(TReturn) == typeof(Int64))
                        {
                            return (TReturn)(object)Convert.ToInt64(val);
                        }
                        // The desktop implementation reads every JSON integer as Int64
                        if (typeof(TReturn) == typeof(Int32) && val is Int64)
                        {
                            // Convert.ToInt32 throws OverflowException outside the Int32 range,
                            // and only InvalidCastException is caught below.
                            return (TReturn)(object)Convert.ToInt32(val);
                        }

                        // Unboxing null to a value type would throw, so a null stored for an int
                        // returns defaultValue, while reference types get null.
                        if (val == null && default(TReturn) != null)
                        {
                            return defaultValue;
                        }

                        return (TReturn)val;
                    }
                    catch (InvalidCastException)
                    {
                        NZDebug.Debug("InvalidCasting : "
                                + key + " / " + val + " / " + val.GetType().Name + " -> " + typeof(TReturn).Name);
                        return defaultValue;
                    }
                }

                NZDebug.Debug("KeyNotFound : " + key);

                return defaultValue;
            }
        }

        static public TReturn GetEnumValueOrDefault<TKey, TReturn>(this Base.NZObject<TKey, object> dictionary, TKey key, TReturn defaultValue)
        {
            // A stored "ACTIVE" matches a member Active; a non-string value fails the string cast,
            // so it, like any unmatched name, yields defaultValue.
            string enumValue = GetValueOrDefault(dictionary, key, string.Empty) ?? string.Empty;
            foreach (TReturn type in Enum.GetValues(typeof(TReturn)))
            {
                if (type.ToString().ToLower() == enumValue.ToLower())
                {
                    return type;
                }
            }

            return defaultValue;
        }
    }
}
