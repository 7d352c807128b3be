// Stand-in for the DMS server's full-text query (the index-server syntax the search library sends in the full-text
// string): words and "quoted phrases" must occur in some profile value or in the content file; NAME:(v1 OR v2 ...)
// tests the profile field NAME (the imProfileAttributeID member without "imProfile", any case; * is a wildcard);
// NAME_GE:("date") / NAME_LT:("date") compare a date field; NAME:("d1_d2") on a date field is d1 <= date < d2;
// FILE_TARGET:(...) tests a word of a folder's or workspace's name or description (a filing target; documents have none);
// AND, OR, NOT and parentheses combine terms, adjacent terms mean AND. An unknown field name matches nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    internal sealed class FullTextQuery
    {
        readonly List<string> m_Tokens = new List<string>();
        int m_Pos;
        readonly List<StoreAttr> m_Attrs;
        readonly string m_ContentPath;
        readonly string[] m_Target;   // a folder's name and description
        string m_Content;
        List<string> m_Terms;   // collects the free words and phrases (see Terms)
        int m_Negated;

        FullTextQuery(string query, List<StoreAttr> attrs, string contentPath, string[] target = null)
        {
            m_Attrs = attrs;
            m_ContentPath = contentPath;
            m_Target = target;
            Tokenize(query ?? "");
        }

        public static bool Matches(string query, List<StoreAttr> attrs, string contentPath, string[] target)
        {
            var q = new FullTextQuery(query, attrs, contentPath, target);
            if (q.m_Tokens.Count == 0) return true;
            return q.Or(null);
        }

        /// <summary>The free words and phrases of a query, the terms a viewer highlights (field tests and NOT terms left out).</summary>
        public static List<string> Terms(string query)
        {
            var q = new FullTextQuery(query, new List<StoreAttr>(), null) { m_Terms = new List<string>() };
            if (q.m_Tokens.Count > 0) q.Or(null);
            return q.m_Terms;
        }

        void Tokenize(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '(' || c == ')') { m_Tokens.Add(c.ToString()); i++; continue; }
                if (c == '"')
                {
                    int end = s.IndexOf('"', i + 1);
                    if (end < 0) end = s.Length;
                    m_Tokens.Add("\"" + s.Substring(i + 1, end - i - 1));
                    i = end + 1;
                    continue;
                }
                var sb = new StringBuilder();
                while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '(' && s[i] != ')' && s[i] != '"')
                {
                    sb.Append(s[i]);
                    i++;
                    if (sb[sb.Length - 1] == ':') break;      // NAME: starts a field test
                }
                m_Tokens.Add(sb.ToString());
            }
        }

        string Peek { get { return m_Pos < m_Tokens.Count ? m_Tokens[m_Pos] : null; } }
        static bool Is(string token, string word) { return string.Equals(token, word, StringComparison.Ordinal); }

        bool Or(Field field)
        {
            bool result = And(field);
            while (Is(Peek, "OR")) { m_Pos++; bool r = And(field); result = result || r; }
            return result;
        }

        bool And(Field field)
        {
            bool result = Not(field);
            while (Peek != null && !Is(Peek, ")") && !Is(Peek, "OR"))
            {
                if (Is(Peek, "AND")) m_Pos++;
                bool r = Not(field);
                result = result && r;
            }
            return result;
        }

        bool Not(Field field)
        {
            if (Is(Peek, "NOT")) { m_Pos++; m_Negated++; bool r = !Not(field); m_Negated--; return r; }
            return Primary(field);
        }

        bool Primary(Field field)
        {
            string t = Peek;
            if (t == null) return true;
            m_Pos++;
            if (t == "(")
            {
                bool r = Or(field);
                if (Is(Peek, ")")) m_Pos++;
                return r;
            }
            if (t.EndsWith(":") && t.Length > 1)
            {
                var f = Field.Parse(t.Substring(0, t.Length - 1));
                if (Is(Peek, "(")) { m_Pos++; bool r = Or(f); if (Is(Peek, ")")) m_Pos++; return r; }
                return Primary(f);
            }
            string value = t.StartsWith("\"") ? t.Substring(1) : t;
            return field == null ? Anywhere(value) : field.Test(m_Attrs, m_Target, value);
        }

        bool Anywhere(string value)
        {
            string v = value.Trim('*');
            if (v.Length == 0) return true;
            if (m_Terms != null && m_Negated % 2 == 0 && !m_Terms.Contains(v)) m_Terms.Add(v);
            if (m_Attrs.Any(a => a.Value != null && a.Value.IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0)) return true;
            if (m_Content == null) m_Content = m_ContentPath != null && File.Exists(m_ContentPath) ? File.ReadAllText(m_ContentPath) : "";
            return m_Content.IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        sealed class Field
        {
            int? m_Id;
            bool m_FileTarget;
            string m_Compare;   // null, "GE" or "LT"

            public static Field Parse(string name)
            {
                var f = new Field { m_FileTarget = string.Equals(name, "FILE_TARGET", StringComparison.OrdinalIgnoreCase) };
                string n = name;
                if (n.EndsWith("_GE", StringComparison.OrdinalIgnoreCase)) { f.m_Compare = "GE"; n = n.Substring(0, n.Length - 3); }
                else if (n.EndsWith("_LT", StringComparison.OrdinalIgnoreCase)) { f.m_Compare = "LT"; n = n.Substring(0, n.Length - 3); }
                string member = Enum.GetNames(typeof(imProfileAttributeID)).FirstOrDefault(x => string.Equals(x, "imProfile" + n, StringComparison.OrdinalIgnoreCase));
                if (member != null) f.m_Id = (int)(imProfileAttributeID)Enum.Parse(typeof(imProfileAttributeID), member);
                return f;
            }

            static bool TryDate(string s, out DateTime d)
            {
                return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d)
                    || DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d);
            }

            public bool Test(List<StoreAttr> attrs, string[] target, string value)
            {
                if (m_FileTarget) return target != null && target.Any(t => Words(t, value));
                if (m_Id == null) return false;
                var a = attrs.FirstOrDefault(x => x.Id == m_Id.Value);
                if (a == null || a.Value == null) return false;
                DateTime stored, q1, q2;
                if (m_Compare != null)
                    return TryDate(a.Value, out stored) && TryDate(value, out q1) && (m_Compare == "GE" ? stored >= q1 : stored < q1);
                int us = value.IndexOf('_');
                if (us > 0 && TryDate(a.Value, out stored) && TryDate(value.Substring(0, us), out q1) && TryDate(value.Substring(us + 1), out q2))
                    return stored >= q1 && stored < q2;
                return Words(a.Value, value);
            }

            /// <summary>The whole text is like the value, or one of its words is the value.</summary>
            static bool Words(string text, string value)
            {
                if (text == null) return false;
                if (ProfileSearchParametersImpl.Like(text, value)) return true;
                string v = value.Trim('*');
                return v.Length > 0 && text.Split(new[] { ' ', ',', ';', '.', '-', '_', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries)
                    .Any(w => string.Equals(w, v, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
