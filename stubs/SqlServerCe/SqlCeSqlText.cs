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
        private static readonly Regex Top = new Regex(@"^(SELECT\s+(?:DISTINCT\s+)?)TOP\s*(?:\(\s*(\d+)\s*\)|(\d+))\s*", Opt);
        private static readonly Regex CreateTable = new Regex(@"^CREATE\s+TABLE\s+\[?(\w+)\]?", Opt);
        private static readonly Regex AlterTable = new Regex(@"^ALTER\s+TABLE\s", Opt);
        // a column "name int|bigint ... IDENTITY(seed, step) ..." up to the next comma or closing parenthesis
        private static readonly Regex IdentityColumn = new Regex(@"(\w+)\s+(?:int|bigint|integer)\b([^,()]*?)\bIDENTITY\s*\(\s*(\d+)\s*,\s*(\d+)\s*\)([^,()]*)", Opt);
        private static readonly Regex PrimaryKey = new Regex(@"\bPRIMARY\s+KEY\b", Opt);
        private static readonly Regex UnicodeText = new Regex(@"\b(nvarchar|nchar|ntext)\b(\s*\(\s*\d+\s*\))?", Opt);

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

            Match top = Top.Match(s);
            if (top.Success)
            {
                string n = top.Groups[2].Success ? top.Groups[2].Value : top.Groups[3].Value;
                s = top.Groups[1].Value + s.Substring(top.Length) + " LIMIT " + n;
            }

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
            }
            if (create.Success || AlterTable.IsMatch(s))
                s = UnicodeText.Replace(s, m => m.Value + " COLLATE NOCASE");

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
