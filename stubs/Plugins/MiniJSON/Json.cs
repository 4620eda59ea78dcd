// Stand-in for the MiniJSON plug-in that GalraLin's NZJson reads server and settings JSON with:
// objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers
// double, plus bool, string and null. Text that is not JSON gives null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                int pos = 0;
                object value = ParseValue(json, ref pos);
                SkipSpace(json, ref pos);
                // Text after the first value makes the whole result null here; MiniJSON itself
                // returns the first value and ignores what follows.
                return pos == json.Length ? value : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        static object ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            char c = s[pos];
            if (c == '{')
                return ParseObject(s, ref pos);
            if (c == '[')
                return ParseArray(s, ref pos);
            if (c == '"')
                return ParseString(s, ref pos);
            if (c == '-' || char.IsDigit(c))
                return ParseNumber(s, ref pos);
            foreach (var word in new[] { "true", "false", "null" })
            {
                if (string.CompareOrdinal(s, pos, word, 0, word.Length) == 0)
                {
                    pos += word.Length;
                    return word == "null" ? null : (object)(word == "true");
                }
            }
            throw new FormatException("unexpected '" + c + "' at " + pos);
        }

        static Dictionary<string, object> ParseObject(string s, ref int pos)
        {
            var dic = new Dictionary<string, object>();
            pos++;
            SkipSpace(s, ref pos);
            if (s[pos] == '}')
            {
                pos++;
                return dic;
            }
            while (true)
            {
                SkipSpace(s, ref pos);
                if (s[pos] != '"')
                    throw new FormatException("key expected at " + pos);
                string key = ParseString(s, ref pos);
                SkipSpace(s, ref pos);
                Expect(s, ref pos, ':');
                dic[key] = ParseValue(s, ref pos);
                SkipSpace(s, ref pos);
                if (s[pos] == '}')
                {
                    pos++;
                    return dic;
                }
                Expect(s, ref pos, ',');
            }
        }

        static List<object> ParseArray(string s, ref int pos)
        {
            var list = new List<object>();
            pos++;
            SkipSpace(s, ref pos);
            if (s[pos] == ']')
            {
                pos++;
                return list;
            }
            while (true)
            {
                list.Add(ParseValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (s[pos] == ']')
                {
                    pos++;
                    return list;
                }
                Expect(s, ref pos, ',');
            }
        }

        static void Expect(string s, ref int pos, char c)
        {
            if (s[pos] != c)
                throw new FormatException("'" + c + "' expected at " + pos);
            pos++;
        }

        static string ParseString(string s, ref int pos)
        {
            var sb = new StringBuilder();
            pos++;
            while (true)
            {
                char c = s[pos++];
                if (c == '"')
                    return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                c = s[pos++];
                switch (c)
                {
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
                        pos += 4;
                        break;
                    default: sb.Append(c); break;
                }
            }
        }

        static object ParseNumber(string s, ref int pos)
        {
            int start = pos;
            while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0)
                pos++;
            string text = s.Substring(start, pos - start);
            long l;
            // A number with an exponent but no point, such as 1e5, becomes a double here; MiniJSON
            // itself parses any number without a '.' as a long, so 1e5 fails there and gives 0.
            if (text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
                return l;
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
