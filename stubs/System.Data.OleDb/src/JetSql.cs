// Stand-in for the Jet OLE DB provider: turns the Jet SQL that the program sends into SQLite SQL,
// and gives SQLite the Jet functions it lacks.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class JetSql
    {
        private class Tok
        {
            public string ws, text;
            public char kind; // 'i' name, 's' text literal, 'n' number, 'o' operator or punctuation
            public Tok(string ws, string text, char kind) { this.ws = ws; this.text = text; this.kind = kind; }
        }

        private static readonly string[] renamed = { "isnull", "year", "month", "day", "datevalue", "format", "len" };

        public static string Translate(string sql)
        {
            List<Tok> t = tokenize(sql ?? "");
            for (int i = 0; i < t.Count; i++)
            {
                Tok k = t[i];
                if (k.kind == 'i' && i + 1 < t.Count && t[i + 1].text == "(" && Array.IndexOf(renamed, k.text.ToLowerInvariant()) >= 0)
                    k.text = "jet_" + k.text.ToLowerInvariant();
                else if (k.kind == 'i' && k.text.ToUpperInvariant() == "@@IDENTITY")
                    k.text = "last_insert_rowid()";
                else if (k.text == ";" && (i + 1 == t.Count || t[i + 1].text == ")"))
                    t.RemoveAt(i--);
            }
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].text == "&")
                {
                    // Jet joins any two values as text, Null as "".
                    int r = rightEnd(t, i + 1);
                    t.Insert(r + 1, new Tok("", ")", 'o'));
                    t.Insert(i + 1, new Tok(" ", "jet_str(", 'o'));
                    t[i].text = "||";
                    int l = leftStart(t, i - 1);
                    t.Insert(i, new Tok("", ")", 'o'));
                    t.Insert(l, new Tok(t[l].ws, "jet_str(", 'o'));
                    t[l + 1].ws = "";
                    i += 3;
                }
                else if (t[i].text == "+" && (t[leftStart(t, i - 1)].kind == 's' || t[i + 1].kind == 's'))
                    t[i].text = "||";
            }
            StringBuilder sb = new StringBuilder();
            foreach (Tok k in t) sb.Append(k.ws).Append(k.text);
            return sb.ToString();
        }

        /// <summary>Index of the first token of the operand that ends at index j.</summary>
        private static int leftStart(List<Tok> t, int j)
        {
            if (t[j].text == ")")
            {
                for (int depth = 0; j >= 0; j--)
                {
                    if (t[j].text == ")" || t[j].text == "jet_str(") depth += t[j].text == ")" ? 1 : -1;
                    else if (t[j].text == "(") depth--;
                    if (depth == 0) break;
                }
                if (t[j].text == "(" && j > 0 && t[j - 1].kind == 'i' && t[j].ws == "") j--;
                return j;
            }
            while (j >= 2 && t[j - 1].text == "." && t[j - 2].kind == 'i') j -= 2;
            return j;
        }

        /// <summary>Index of the last token of the operand that starts at index i.</summary>
        private static int rightEnd(List<Tok> t, int i)
        {
            if (t[i].kind == 'i')
            {
                while (i + 2 < t.Count && t[i + 1].text == "." && t[i + 2].kind == 'i') i += 2;
                if (i + 1 < t.Count && t[i + 1].text == "(" && t[i + 1].ws == "") i++;
                else return i;
            }
            if (t[i].text == "(")
                for (int depth = 0; i < t.Count; i++)
                {
                    if (t[i].text == "(") depth++;
                    else if (t[i].text == ")" && --depth == 0) break;
                }
            return i;
        }

        private static List<Tok> tokenize(string s)
        {
            List<Tok> t = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                int w = i;
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                string ws = s.Substring(w, i - w);
                if (i >= s.Length) break;
                char c = s[i];
                int b = i;
                if (c == '\'' || c == '"')
                {
                    StringBuilder v = new StringBuilder();
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] == c && i + 1 < s.Length && s[i + 1] == c) { v.Append(c); i++; }
                        else if (s[i] == c) { i++; break; }
                        else v.Append(s[i]);
                    }
                    t.Add(new Tok(ws, "'" + v.ToString().Replace("'", "''") + "'", 's'));
                    continue;
                }
                if (c == '[')
                {
                    while (i < s.Length && s[i] != ']') i++;
                    i++;
                    t.Add(new Tok(ws, s.Substring(b, Math.Min(i, s.Length) - b), 'i'));
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '@' || c == '$')
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '$')) i++;
                    t.Add(new Tok(ws, s.Substring(b, i - b), 'i'));
                    continue;
                }
                if (char.IsDigit(c))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    t.Add(new Tok(ws, s.Substring(b, i - b), 'n'));
                    continue;
                }
                i++;
                if (i < s.Length && ((c == '<' && (s[i] == '>' || s[i] == '=')) || (c == '>' && s[i] == '=') || (c == '|' && s[i] == '|'))) i++;
                t.Add(new Tok(ws, s.Substring(b, i - b), 'o'));
            }
            return t;
        }

        private static bool registered;

        public static void RegisterFunctions()
        {
            if (registered) return;
            registered = true;
            foreach (Type f in new Type[] { typeof(IsNull), typeof(Year), typeof(Month), typeof(Day), typeof(DateValue), typeof(Format), typeof(Len), typeof(Str) })
                SqliteFunction.RegisterFunction(f);
        }

        private static bool isNull(object v) { return v == null || v is DBNull; }

        private static DateTime date(object v)
        {
            // Text is parsed with the invariant culture, so only forms that culture accepts work.
            return v is DateTime ? (DateTime)v : DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        [SqliteFunction(Name = "jet_isnull", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class IsNull : SqliteFunction
        {
            /// <summary>
            /// Gives 1 or 0, where Jet's IsNull gives True, which Jet holds as -1.
            /// </summary>
            public override object Invoke(object[] a) { return isNull(a[0]) ? 1 : 0; }
        }

        [SqliteFunction(Name = "jet_year", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class Year : SqliteFunction
        {
            public override object Invoke(object[] a) { return isNull(a[0]) ? DBNull.Value : (object)date(a[0]).Year; }
        }

        [SqliteFunction(Name = "jet_month", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class Month : SqliteFunction
        {
            public override object Invoke(object[] a) { return isNull(a[0]) ? DBNull.Value : (object)date(a[0]).Month; }
        }

        [SqliteFunction(Name = "jet_day", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class Day : SqliteFunction
        {
            public override object Invoke(object[] a) { return isNull(a[0]) ? DBNull.Value : (object)date(a[0]).Day; }
        }

        /// <summary>The date without its time, in the form dates are stored.</summary>
        [SqliteFunction(Name = "jet_datevalue", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class DateValue : SqliteFunction
        {
            /// <summary>
            /// Returns text, where Jet's DateValue returns a Date value.
            /// </summary>
            public override object Invoke(object[] a) { return isNull(a[0]) ? DBNull.Value : (object)date(a[0]).ToString("yyyy-MM-dd 00:00:00", CultureInfo.InvariantCulture); }
        }

        /// <summary>Format(number, "#000000"): the number with the digit pattern.</summary>
        [SqliteFunction(Name = "jet_format", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class Format : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (isNull(a[0])) return DBNull.Value;
                // Only .NET numeric patterns work here: a date or text first argument throws.
                // Jet's Format also accepts dates and text, and named formats such as "Short
                // Date".
                return Convert.ToDouble(a[0], CultureInfo.InvariantCulture).ToString(Convert.ToString(a[1]), CultureInfo.InvariantCulture);
            }
        }

        [SqliteFunction(Name = "jet_len", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class Len : SqliteFunction
        {
            public override object Invoke(object[] a) { return isNull(a[0]) ? DBNull.Value : (object)Convert.ToString(a[0], CultureInfo.InvariantCulture).Length; }
        }

        /// <summary>A value as the text that Jet's &amp; joins: Null as "", 3.0 as "3".</summary>
        [SqliteFunction(Name = "jet_str", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class Str : SqliteFunction
        {
            public override object Invoke(object[] a) { return isNull(a[0]) ? "" : Convert.ToString(a[0], CultureInfo.InvariantCulture); }
        }
    }
}
