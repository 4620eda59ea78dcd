// Part of the JsonFx stand-in (see JsonReader.cs): writes dictionaries as objects, other
// collections as arrays, enums as their names, and other objects by their public properties.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Valrinor.Base.Pathfinding.Serialization.JsonFx
{
    public class JsonWriterSettings
    {
        public bool PrettyPrint { get; set; }
    }

    public class JsonWriter
    {
        private readonly StringBuilder output;
        private readonly JsonWriterSettings settings;
        private int depth;

        public JsonWriter(StringBuilder output, JsonWriterSettings settings)
        {
            this.output = output;
            this.settings = settings;
        }

        public void Write(object value)
        {
            if (value == null)
                output.Append("null");
            else if (value is bool)
                output.Append((bool)value ? "true" : "false");
            else if (value is string || value is char || value is Enum)
                WriteString(value.ToString());
            else if (value is DateTime)
                WriteString(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            else if (value is IConvertible)
                output.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (value is IDictionary)
            {
                var entries = ((IDictionary)value).GetEnumerator();
                WriteBlock('{', '}', () => entries.MoveNext(), () =>
                {
                    WriteString(entries.Key.ToString());
                    output.Append(settings.PrettyPrint ? ": " : ":");
                    Write(entries.Value);
                });
            }
            else if (value is IEnumerable)
            {
                var items = ((IEnumerable)value).GetEnumerator();
                WriteBlock('[', ']', () => items.MoveNext(), () => Write(items.Current));
            }
            else
            {
                var properties = value.GetType().GetProperties();
                int i = -1;
                Func<bool> next = () =>
                {
                    while (++i < properties.Length && (!properties[i].CanRead || properties[i].GetIndexParameters().Length > 0)) { }
                    return i < properties.Length;
                };
                WriteBlock('{', '}', next, () =>
                {
                    WriteString(properties[i].Name);
                    output.Append(settings.PrettyPrint ? ": " : ":");
                    Write(properties[i].GetValue(value, null));
                });
            }
        }

        private void WriteBlock(char open, char close, Func<bool> moveNext, Action writeItem)
        {
            output.Append(open);
            depth++;
            bool first = true;
            while (moveNext())
            {
                if (!first) output.Append(',');
                first = false;
                NewLine();
                writeItem();
            }
            depth--;
            if (!first) NewLine();
            output.Append(close);
        }

        private void NewLine()
        {
            if (settings.PrettyPrint) output.Append('\n').Append('\t', depth);
        }

        private void WriteString(string value)
        {
            output.Append('"');
            foreach (var c in value)
            {
                switch (c)
                {
                    case '"': output.Append("\\\""); break;
                    case '\\': output.Append("\\\\"); break;
                    case '\n': output.Append("\\n"); break;
                    case '\r': output.Append("\\r"); break;
                    case '\t': output.Append("\\t"); break;
                    default:
                        if (c < ' ') output.Append("\\u").Append(((int)c).ToString("x4"));
                        else output.Append(c);
                        break;
                }
            }
            output.Append('"');
        }
    }
}
