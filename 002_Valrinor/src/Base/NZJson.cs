/*
 * Wraps JsonFx conversions between JSON text, dictionaries and typed objects; JSON parse and write
 * failures are logged through NZDebug.Exception and become default values instead of being thrown.
 */
using System;
using System.Text;
using System.Collections.Generic;
using JsonFx = Valrinor.Base.Pathfinding.Serialization.JsonFx;

namespace Valrinor.Base
{
    public class NZJson
    {
        public NZJson()
        {
        }

        /// <summary>
        /// The generic parameter is named Type, so typeof(Type) here means the requested target
        /// type, not System.Type.
        /// </summary>
        public static Type MapObject<Type>(Dictionary<string, object> data)
        {
            var coercionUtil = new JsonFx.TypeCoercionUtility();
            return (Type) coercionUtil.CoerceType(typeof(Type), data);
        }
        public static Type JsonToObject<Type>(string json)
        {
            try
            {
                var jsonReader = new JsonFx.JsonReader(json);
                // A List<object> target is read as object[] and then copied into a new list
                // element by element.
                if (typeof(Type) == typeof(List<object>))
                {
                    object[] arr = JsonFx.JsonReader.Deserialize<object[]>(json);
                    var retList = new List<object>();
                    foreach (var o in arr)
                        retList.Add(o);
                    return (Type) (object) retList;
                }
                return JsonFx.JsonReader.Deserialize<Type>(json);
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
                // Any failure returns default(Type): null for reference types and zero values for
                // value types.
                return default(Type);
            }
        }

        public static string ObjectToJson(object obj)
        {
            return ObjectToJson(obj, false);
        }
        public static string ObjectToJson(object obj, bool pp)
        {
            try
            {
                var sb = new StringBuilder();
                var settings = new JsonFx.JsonWriterSettings();
                // pp turns on indented output; the one-argument overload passes false.
                settings.PrettyPrint = pp;
                var writer = new JsonFx.JsonWriter(sb, settings);
                writer.Write(obj);
                return sb.ToString();
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
                return null;
            }
        }
    }
}
