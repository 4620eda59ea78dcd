// Part of the JsonFx stand-in (see JsonReader.cs): turns a value read from JSON into the requested
// type (arrays, lists and dictionaries element by element, enums by name, numbers converted).
using System;
using System.Collections;
using System.Globalization;

namespace Valrinor.Base.Pathfinding.Serialization.JsonFx
{
    public class TypeCoercionUtility
    {
        public object CoerceType(Type targetType, object value)
        {
            if (value == null || targetType.IsInstanceOfType(value))
                return value;
            if (targetType.IsArray && value is IList)
            {
                var source = (IList)value;
                var array = Array.CreateInstance(targetType.GetElementType(), source.Count);
                for (int i = 0; i < source.Count; i++) array.SetValue(CoerceType(targetType.GetElementType(), source[i]), i);
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(targetType) && value is IDictionary)
            {
                var result = (IDictionary)Activator.CreateInstance(targetType);
                var valueType = targetType.IsGenericType ? targetType.GetGenericArguments()[1] : typeof(object);
                foreach (DictionaryEntry entry in (IDictionary)value) result[entry.Key] = CoerceType(valueType, entry.Value);
                return result;
            }
            if (typeof(IList).IsAssignableFrom(targetType) && value is IList)
            {
                var result = (IList)Activator.CreateInstance(targetType);
                var itemType = targetType.IsGenericType ? targetType.GetGenericArguments()[0] : typeof(object);
                foreach (var item in (IList)value) result.Add(CoerceType(itemType, item));
                return result;
            }
            if (targetType.IsEnum)
                return Enum.Parse(targetType, value.ToString(), true);
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(targetType) ?? targetType, CultureInfo.InvariantCulture);
        }
    }
}
