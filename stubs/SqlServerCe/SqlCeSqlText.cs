// Stands in for Microsoft SQL Server Compact (System.Data.SqlServerCe), handing on to SQLite.
// Turns the SQL Server Compact dialect the callers write into SQLite's: IDENTITY columns,
// TOP (n), WITH (NOLOCK), SET IDENTITY_INSERT and the case-insensitive text collation.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal enum SqlCeStatementKind
    {
        Query,      // returns rows
        Dml,        // INSERT / UPDATE / DELETE: ExecuteNonQuery gives the rows affected
        Other,      // DDL and the rest: ExecuteNonQuery gives -1
        NoOp        // nothing to run on SQLite (SET IDENTITY_INSERT)
    }

    internal sealed class SqlCeSqlText
    {
        internal string Sql;
        internal SqlCeStatementKind Kind;
        internal readonly List<string> After = new List<string>();

        private const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex IdentityInsert = new Regex(@"^SET\s+IDENTITY_INSERT\s+\[?\w+\]?\s+(ON|OFF)$", Opt);
        private static readonly Regex NoLock = new Regex(@"\bWITH\s*\(\s*NOLOCK\s*\)", Opt);
        private static readonly Regex Top = new Regex(@"\b(SELECT\s+(?:DISTINCT\s+)?)TOP\s*(?:\(\s*(\d+)\s*\)|(\d+))\s*", Opt);
        // LINQ to SQL's "OUTER APPLY (subquery) AS [t]" (First() inside a Where); SQLite has no APPLY
        private static readonly Regex Apply = new Regex(@"\b(OUTER|CROSS)\s+APPLY\s*\(", Opt);
        private static readonly Regex AliasAfter = new Regex(@"^\s*AS\s+\[?\w+\]?", Opt);
        // LINQ to SQL's casts: "CONVERT(Int,[t0].[PRJ_ID])", "CONVERT(NVarChar(10), x)"
        private static readonly Regex Convert = new Regex(@"\bCONVERT\s*\(\s*(\w+)(?:\s*\(\s*\w+\s*\))?\s*,", Opt);
        // LINQ to SQL's String.Length
        private static readonly Regex Len = new Regex(@"\bLEN\s*\(", Opt);
        private static readonly Regex CreateTable = new Regex(@"^CREATE\s+TABLE\s+\[?(\w+)\]?", Opt);
        private static readonly Regex AlterTable = new Regex(@"^ALTER\s+TABLE\s", Opt);
        // a column "name int|bigint ... IDENTITY(seed, step) ..." up to the next comma or closing parenthesis
        private static readonly Regex IdentityColumn = new Regex(@"(\w+)\s+(?:int|bigint|integer)\b([^,()]*?)\bIDENTITY\s*\(\s*(\d+)\s*,\s*(\d+)\s*\)([^,()]*)", Opt);
        // LINQ to SQL's CreateDatabase form: "[name] Int NOT NULL IDENTITY, ... CONSTRAINT [PK_t] PRIMARY KEY ([name])"
        private static readonly Regex BareIdentityColumn = new Regex(@"\[(\w+)\]\s+(?:int|bigint|integer)\b([^,()]*?)\bIDENTITY\b([^,()]*)", Opt);
        private static readonly Regex KeyConstraint = new Regex(@",\s*CONSTRAINT\s+\[?\w+\]?\s+PRIMARY\s+KEY\s*\(\s*\[?(\w+)\]?\s*\)", Opt);
        // LINQ to SQL reads the new identity with "SELECT CONVERT(Int,@@IDENTITY) AS [value]"
        // "CREATE [UNIQUE] NONCLUSTERED INDEX [n] ON [t] (...) WITH (option = value, ...) [ON [PRIMARY]]"
        private static readonly Regex IndexKind = new Regex(@"^CREATE\s+(UNIQUE\s+)?(?:NON)?CLUSTERED\s+INDEX\b", Opt);
        private static readonly Regex IndexOptions = new Regex(@"\)\s*WITH\s*\((?:[^()]*)\)(\s*ON\s*\[?PRIMARY\]?)?\s*$", Opt);
        private static readonly Regex AtAtIdentity = new Regex(@"CONVERT\s*\(\s*\w+\s*,\s*@@IDENTITY\s*\)|@@IDENTITY", Opt);
        private static readonly Regex PrimaryKey = new Regex(@"\bPRIMARY\s+KEY\b", Opt);
        private static readonly Regex UnicodeText = new Regex(@"\[?\b(nvarchar|nchar|ntext)\b\]?(\s*\(\s*\d+\s*\))?", Opt);
        // "DELETE [t] WHERE ..." (FROM left out, as SQL Server allows)
        private static readonly Regex DeleteNoFrom = new Regex(@"^DELETE\s+(?!FROM\b)", Opt);

        /// <summary>
        /// "SELECT TOP (n) ..." becomes "SELECT ... LIMIT n", also in a subquery "(SELECT TOP (n) ...)"
        /// (LINQ to SQL writes First() inside a query that way): LIMIT goes before the closing parenthesis.
        /// </summary>
        private static string MoveTopToLimit(string s)
        {
            Match top;
            while ((top = Top.Match(s)).Success)
            {
                string n = top.Groups[2].Success ? top.Groups[2].Value : top.Groups[3].Value;
                int start = top.Index;
                s = s.Substring(0, start) + top.Groups[1].Value + s.Substring(top.Index + top.Length);
                int depth = 0, end = s.Length;
                bool inString = false;
                for (int i = start; i < s.Length; i++)
                {
                    char c = s[i];
                    if (c == '\'') inString = !inString;
                    if (inString) continue;
                    if (c == '(') depth++;
                    else if (c == ')')
                    {
                        if (depth == 0) { end = i; break; }
                        depth--;
                    }
                }
                s = s.Substring(0, end).TrimEnd() + " LIMIT " + n + (end < s.Length ? s.Substring(end) : string.Empty);
            }
            return s;
        }

        /// <summary>
        /// "OUTER APPLY (q) AS [t]" becomes "LEFT JOIN (q) AS [t] ON 1=1" (CROSS: "JOIN"). Right for a
        /// subquery that does not refer to the outer row, as LINQ to SQL writes for First() on a
        /// separate table; SQLite refuses a correlated one.
        /// </summary>
        private static string ApplyToJoin(string s)
        {
            Match m;
            while ((m = Apply.Match(s)).Success)
            {
                int depth = 0, close = -1;
                for (int i = m.Index + m.Length - 1; i < s.Length; i++)
                {
                    if (s[i] == '(') depth++;
                    else if (s[i] == ')' && --depth == 0) { close = i; break; }
                }
                if (close < 0) break;
                Match alias = AliasAfter.Match(s.Substring(close + 1));
                int after = close + 1 + (alias.Success ? alias.Length : 0);
                string join = m.Groups[1].Value.ToUpperInvariant() == "OUTER" ? "LEFT JOIN (" : "JOIN (";
                s = s.Substring(0, m.Index) + join + s.Substring(m.Index + m.Length, after - m.Index - m.Length) + " ON 1=1" + s.Substring(after);
            }
            return s;
        }

        /// <summary>"CONVERT(type, expr)" becomes "CAST(expr AS INTEGER|REAL|TEXT)" by the type's affinity.</summary>
        private static string ConvertToCast(string s)
        {
            Match m;
            int from = 0;
            while ((m = Convert.Match(s, from)).Success)
            {
                int depth = 1, close = -1;
                for (int i = m.Index + m.Length; i < s.Length; i++)
                {
                    if (s[i] == '(') depth++;
                    else if (s[i] == ')' && --depth == 0) { close = i; break; }
                }
                if (close < 0) break;
                string type = m.Groups[1].Value.ToUpperInvariant();
                string affinity = type.Contains("INT") || type == "BIT" ? "INTEGER"
                                : type == "FLOAT" || type == "REAL" || type == "DECIMAL" || type == "NUMERIC" || type == "MONEY" ? "REAL"
                                : "TEXT";
                string expr = s.Substring(m.Index + m.Length, close - m.Index - m.Length);
                string cast = "CAST(" + expr + " AS " + affinity + ")";
                s = s.Substring(0, m.Index) + cast + s.Substring(close + 1);
                from = m.Index + 5;
            }
            return s;
        }

        internal static SqlCeSqlText Translate(string sql)
        {
            var t = new SqlCeSqlText();
            string s = (sql ?? string.Empty).Trim();
            while (s.EndsWith(";")) s = s.Substring(0, s.Length - 1).TrimEnd();

            if (IdentityInsert.IsMatch(s))
            {
                t.Kind = SqlCeStatementKind.NoOp;
                t.Sql = s;
                return t;
            }

            s = NoLock.Replace(s, string.Empty);
            s = AtAtIdentity.Replace(s, "last_insert_rowid()");
            s = DeleteNoFrom.Replace(s, "DELETE FROM ");

            if (IndexKind.IsMatch(s))
            {
                s = IndexKind.Replace(s, m => "CREATE " + m.Groups[1].Value + "INDEX");
                s = IndexOptions.Replace(s, ")");
            }

            s = ApplyToJoin(s);
            s = ConvertToCast(s);
            s = MoveTopToLimit(s);
            s = Len.Replace(s, "LENGTH(");

            Match create = CreateTable.Match(s);
            if (create.Success)
            {
                string table = create.Groups[1].Value;
                s = IdentityColumn.Replace(s, m =>
                {
                    string rest = m.Groups[2].Value + m.Groups[5].Value;
                    rest = PrimaryKey.Replace(rest, "PRIMARY KEY AUTOINCREMENT", 1);
                    long seed = long.Parse(m.Groups[3].Value);
                    if (seed != 1)
                        t.After.Add("INSERT INTO sqlite_sequence(name, seq) VALUES ('" + table + "', " + (seed - 1) + ")");
                    return m.Groups[1].Value + " INTEGER " + rest.Trim();
                });
                Match bare = BareIdentityColumn.Match(s);
                if (bare.Success)
                {
                    string col = bare.Groups[1].Value;
                    string rest = bare.Groups[2].Value + bare.Groups[3].Value;
                    Match key = KeyConstraint.Match(s);
                    bool keyed = key.Success && string.Equals(key.Groups[1].Value, col, StringComparison.OrdinalIgnoreCase);
                    if (keyed)
                        s = s.Remove(key.Index, key.Length);
                    s = BareIdentityColumn.Replace(s, "[" + col + "] INTEGER" + (keyed ? " PRIMARY KEY AUTOINCREMENT " : " ") + rest.Trim(), 1);
                }
            }
            if (create.Success || AlterTable.IsMatch(s))
                s = UnicodeText.Replace(s, m => m.Groups[1].Value + m.Groups[2].Value + " COLLATE NOCASE");

            string first = s.Length == 0 ? string.Empty : s.Split(new[] { ' ', '\t', '\r', '\n', '(' }, StringSplitOptions.RemoveEmptyEntries)[0].ToUpperInvariant();
            if (first == "SELECT" || first == "PRAGMA")
                t.Kind = SqlCeStatementKind.Query;
            else if (first == "INSERT" || first == "UPDATE" || first == "DELETE")
                t.Kind = SqlCeStatementKind.Dml;
            else
                t.Kind = SqlCeStatementKind.Other;
            t.Sql = s;
            return t;
        }
    }
}
