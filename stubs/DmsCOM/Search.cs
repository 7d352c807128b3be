// Stand-in for the DMS server sync API library (Com.Jaldenex.WorkSite.DmsCOM): search item lists. ParseEntries /
// ParseFolderEntries turn the items into the SQL condition the offline copy runs on its own tables (document
// profiles: DOCMASTER.<column>, folders: PROJECTS.<column>). Values: "a,b" = either; * = any characters; text
// compares without regard to case; dates (MM/dd/yyyy, en-US) bound the range from below (the *_UP items from
// above); relative dates are "N[:M]" followed by d, w, m, q or y (see Relative).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Com.Jaldenex.WorkSite.DmsCOM
{
    public class NRSearchItemListResultImpl : INRSearchItemListResult
    {
        public NRSearchItemListResultImpl(string clause) { Clause = clause; }
        public string Clause { get; private set; }
    }

    public class NRSearchItemListClass : NRListBase<NRSearchItem>, INRSearchItemList2
    {
        enum K { Text, Number, DateFrom, DateTo, DateRel, Flag, Size }

        static readonly CultureInfo s_Culture = new CultureInfo("en-US");

        static readonly Dictionary<NRSearchItemType, KeyValuePair<string, K>> s_Doc = BuildDoc();
        static readonly Dictionary<NRSearchItemType, KeyValuePair<string, K>> s_Folder = BuildFolder();

        static KeyValuePair<string, K> C(string column, K kind) { return new KeyValuePair<string, K>(column, kind); }

        static Dictionary<NRSearchItemType, KeyValuePair<string, K>> BuildDoc()
        {
            var m = new Dictionary<NRSearchItemType, KeyValuePair<string, K>>();
            m[NRSearchItemType.NRSEARCH_DOCNUM] = C("DOCNUM", K.Number);
            m[NRSearchItemType.NRSEARCH_VERSION] = C("VERSION", K.Number);
            m[NRSearchItemType.NRSEARCH_DESCR] = C("DOCNAME", K.Text);
            m[NRSearchItemType.NRSEARCH_AUTHOR] = C("AUTHOR", K.Text);
            m[NRSearchItemType.NRSEARCH_OPERATOR] = C("OPERATOR", K.Text);
            m[NRSearchItemType.NRSEARCH_LAST_USER] = C("LASTUSER", K.Text);
            m[NRSearchItemType.NRSEARCH_IN_USE] = C("INUSEBY", K.Text);
            m[NRSearchItemType.NRSEARCH_TYPE] = C("T_ALIAS", K.Text);
            m[NRSearchItemType.NRSEARCH_CLASS] = C("C_ALIAS", K.Text);
            m[NRSearchItemType.NRSEARCH_SUBCLASS] = C("SUBCLASS_ALIAS", K.Text);
            m[NRSearchItemType.NRSEARCH_COMMENT] = C("COMMENTS", K.Text);
            m[NRSearchItemType.NRSEARCH_CHECKED_OUT] = C("CHECKEDOUT", K.Flag);
            m[NRSearchItemType.NRSEARCH_ARCHIVED] = C("ARCHIVED", K.Flag);
            m[NRSearchItemType.NRSEARCH_DEFAULT_SECURITY] = C("DEFAULT_SECURITY", K.Text);
            m[NRSearchItemType.NRSEARCH_APP_DATE] = C("ENTRYWHEN", K.DateFrom);
            m[NRSearchItemType.NRSEARCH_APP_DATE_UP] = C("ENTRYWHEN", K.DateTo);
            m[NRSearchItemType.NRSEARCH_APP_DATE_REL] = C("ENTRYWHEN", K.DateRel);
            m[NRSearchItemType.NRSEARCH_EDITED_DATE] = C("EDITWHEN", K.DateFrom);
            m[NRSearchItemType.NRSEARCH_EDITED_DATE_UP] = C("EDITWHEN", K.DateTo);
            m[NRSearchItemType.NRSEARCH_EDITED_DATE_REL] = C("EDITWHEN", K.DateRel);
            m[NRSearchItemType.NRSEARCH_EDIT_PROFILE_DATE] = C("EDITPROFILEWHEN", K.DateFrom);
            // the items of a sync preference (GetUserSyncPreferenceList): a size limit "< bytes" and day ranges "N:M"
            m[NRSearchItemType.NRWS_SAVED_SEARCH_DOCNUM] = C("DOCSIZE", K.Size);
            m[(NRSearchItemType)NRWSTemplateType.SavedSearchCreationWhen] = C("ENTRYWHEN", K.DateRel);
            m[(NRSearchItemType)NRWSTemplateType.SavedSearchEditWhen] = C("EDITWHEN", K.DateRel);
            m[(NRSearchItemType)NRWSTemplateType.SavedSearchDocFileCreateWhen] = C("FILEENTRYWHEN", K.DateRel);
            m[(NRSearchItemType)NRWSTemplateType.SavedSearchDocFileEditWhen] = C("FILEEDITWHEN", K.DateRel);
            for (int i = 1; i <= 16; i++) m[T("NRSEARCH_CUSTOM" + i)] = C("C" + i + "ALIAS", K.Text);
            for (int i = 17; i <= 20; i++) m[T("NRSEARCH_CUSTOM" + i)] = C("CDBL" + (i - 16), K.Number);
            for (int i = 21; i <= 24; i++)
            {
                m[T("NRSEARCH_CUSTOM" + i)] = C("CDATE" + (i - 20), K.DateFrom);
                m[T("NRSEARCH_CUSTOM" + i + "_UP")] = C("CDATE" + (i - 20), K.DateTo);
                m[T("NRSEARCH_CUSTOM" + i + "_DATE_REL")] = C("CDATE" + (i - 20), K.DateRel);
            }
            for (int i = 25; i <= 28; i++) m[T("NRSEARCH_CUSTOM" + i)] = C("CBOOL" + (i - 24), K.Flag);
            m[NRSearchItemType.NRSEARCH_CUSTOM29] = C("C29ALIAS", K.Text);
            m[NRSearchItemType.NRSEARCH_CUSTOM30] = C("C30ALIAS", K.Text);
            // the index-server item numbers (cSI_*) of workspace searches
            m[NRSearchItemType.cSI_NAME] = C("DOCNAME", K.Text);
            m[NRSearchItemType.cSI_DESCRIPTION] = C("DOCNAME", K.Text);
            m[NRSearchItemType.cSI_ABSTRACT] = C("DOCNAME", K.Text);
            m[NRSearchItemType.cSI_SUBJECT] = C("DOCNAME", K.Text);
            m[NRSearchItemType.cSI_DOCNUM] = C("DOCNUM", K.Number);
            m[NRSearchItemType.cSI_VERSION] = C("VERSION", K.Number);
            m[NRSearchItemType.cSI_AUTHOR] = C("AUTHOR", K.Text);
            m[NRSearchItemType.cSI_AUTH] = C("AUTHOR", K.Text);
            m[NRSearchItemType.cSI_FILE_AUTH] = C("AUTHOR", K.Text);
            m[NRSearchItemType.cSI_OPERATOR] = C("OPERATOR", K.Text);
            m[NRSearchItemType.cSI_TYPIST] = C("OPERATOR", K.Text);
            m[NRSearchItemType.cSI_COMMENT] = C("COMMENTS", K.Text);
            m[NRSearchItemType.cSI_CLIENT] = C("C1ALIAS", K.Text);
            m[NRSearchItemType.cSI_CUSTOM1] = C("C1ALIAS", K.Text);
            m[NRSearchItemType.cSI_MATTER] = C("C2ALIAS", K.Text);
            m[NRSearchItemType.cSI_CUSTOM2] = C("C2ALIAS", K.Text);
            m[NRSearchItemType.cSI_FILE_TYPE] = C("T_ALIAS", K.Text);
            m[NRSearchItemType.cSI_FILE_APPLICATION] = C("APP_EXTENSION", K.Text);
            m[NRSearchItemType.cSI_CREATION_DATE] = C("ENTRYWHEN", K.DateFrom);
            m[NRSearchItemType.cSI_FILE_CREATED] = C("FILEENTRYWHEN", K.DateFrom);
            m[NRSearchItemType.cSI_CHECK_IN_DATE] = C("ENTRYWHEN", K.DateFrom);
            m[NRSearchItemType.cSI_MODIFIED] = C("EDITWHEN", K.DateFrom);
            m[NRSearchItemType.cSI_OUT] = C("CHECKEDOUT", K.Flag);
            return m;
        }

        static Dictionary<NRSearchItemType, KeyValuePair<string, K>> BuildFolder()
        {
            var m = new Dictionary<NRSearchItemType, KeyValuePair<string, K>>();
            m[NRSearchItemType.NRSEARCH_PROJ_NAME] = C("PRJ_NAME", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_DESC] = C("PRJ_DESCRIPT", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_OWNER] = C("PRJ_OWNER", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_NUM] = C("PRJ_ID", K.Number);
            m[NRSearchItemType.NRSEARCH_PROJ_PARENT] = C("PRJ_PID", K.Number);
            m[NRSearchItemType.NRSEARCH_PROJ_CUSTOM1] = C("CUSTOM1", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_CLIENT] = C("CUSTOM1", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_CLIENT_NAME] = C("CUSTOM1", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_CUSTOM2] = C("CUSTOM2", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_MATTER] = C("CUSTOM2", K.Text);
            m[NRSearchItemType.NRSEARCH_PROJ_MATTER_DESC] = C("CUSTOM2", K.Text);
            // the offline folders keep no creation time: their edit time stands for it
            m[NRSearchItemType.NRSEARCH_PROJ_CREATE] = C("EDITWHEN", K.DateFrom);
            m[NRSearchItemType.NRSEARCH_PROJ_MODIFY] = C("EDITWHEN", K.DateFrom);
            return m;
        }

        static NRSearchItemType T(string name) { return (NRSearchItemType)Enum.Parse(typeof(NRSearchItemType), name); }

        static string Quote(string s) { return "'" + (s ?? "").Replace("'", "''") + "'"; }

        static string Condition(string table, string column, K kind, string data)
        {
            string col = table + "." + column;
            data = (data ?? "").Trim();
            var values = data.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            switch (kind)
            {
                case K.Number:
                {
                    var nums = values.Select(v => { double d; return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d.ToString(CultureInfo.InvariantCulture) : null; }).ToList();
                    if (nums.Count == 0 || nums.Contains(null)) return "1=0";
                    return nums.Count == 1 ? col + " = " + nums[0] : col + " IN (" + string.Join(", ", nums) + ")";
                }
                case K.Size:
                {
                    var sm = System.Text.RegularExpressions.Regex.Match(data, @"^(<=|>=|<|>|=)?\s*(\d+)$");
                    if (!sm.Success) return "1=0";
                    return col + " " + (sm.Groups[1].Success && sm.Groups[1].Value.Length > 0 ? sm.Groups[1].Value : "=") + " " + sm.Groups[2].Value;
                }
                case K.Flag:
                {
                    bool yes = values.Count == 0 || "Y".Equals(values[0], StringComparison.OrdinalIgnoreCase) || "1".Equals(values[0]) || "TRUE".Equals(values[0], StringComparison.OrdinalIgnoreCase);
                    return yes ? "UPPER(" + col + ") = 'Y'" : "(" + col + " IS NULL OR UPPER(" + col + ") <> 'Y')";
                }
                case K.DateFrom:
                case K.DateTo:
                {
                    DateTime d;
                    if (!DateTime.TryParse(data, s_Culture, DateTimeStyles.None, out d)) return "1=0";
                    return kind == K.DateFrom ? col + " >= " + Quote(d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture))
                                              : col + " < " + Quote(d.Date.AddDays(d.TimeOfDay == TimeSpan.Zero ? 1 : 0).Add(d.TimeOfDay).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                }
                case K.DateRel:
                {
                    DateTime from, to;
                    if (!Relative(data, out from, out to)) return "1=0";
                    return "(" + col + " >= " + Quote(from.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) + " AND " +
                           col + " < " + Quote(to.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) + ")";
                }
                default:
                {
                    if (values.Count == 0) return col + " IS NULL";
                    var parts = values.Select(v => v.IndexOf('*') >= 0 || v.IndexOf('?') >= 0
                        ? "UPPER(" + col + ") LIKE " + Quote(v.ToUpperInvariant().Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace('*', '%').Replace('?', '_')) + " ESCAPE '\\'"
                        : "UPPER(" + col + ") = " + Quote(v.ToUpperInvariant())).ToList();
                    return parts.Count == 1 ? parts[0] : "(" + string.Join(" OR ", parts) + ")";
                }
            }
        }

        /// <summary>A relative date "N[:M]unit" (unit d, w, m, q or y, days when left out; N and M signed, M = 0 when left out): the days from
        /// today + N units to today + M units, both whole days included ("-30d" = the last 30 days up to today).</summary>
        static bool Relative(string data, out DateTime from, out DateTime to)
        {
            from = to = DateTime.Today;
            var m = System.Text.RegularExpressions.Regex.Match(data.Trim(), @"^(-?\d+)(?::(-?\d+))?([dDqQwWmMyY]?)$");
            if (!m.Success) return false;
            int a, b = 0;
            if (!int.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out a)) return false;
            if (m.Groups[2].Success && !int.TryParse(m.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out b)) return false;
            Func<int, DateTime> at = n =>
            {
                switch (m.Groups[3].Value.Length == 0 ? 'd' : char.ToLowerInvariant(m.Groups[3].Value[0]))
                {
                    case 'w': return DateTime.Today.AddDays(7 * n);
                    case 'm': return DateTime.Today.AddMonths(n);
                    case 'q': return DateTime.Today.AddMonths(3 * n);
                    case 'y': return DateTime.Today.AddYears(n);
                    default: return DateTime.Today.AddDays(n);
                }
            };
            DateTime x = at(a), y = at(b);
            from = x < y ? x : y;
            to = (x < y ? y : x).AddDays(1);
            return true;
        }

        string Build(string table, Dictionary<NRSearchItemType, KeyValuePair<string, K>> map, NRSearchItemType fallback, string always)
        {
            var parts = new List<string>();
            foreach (var item in m_Items)
            {
                KeyValuePair<string, K> c;
                if (item.ID == NRSearchItemType.NRSEARCH_EMAIL_INCLUDE_ATTACH || item.ID == NRSearchItemType.NRSEARCH_EMAIL_EXCLUDE_ATTACH) continue;
                if (!map.TryGetValue(item.ID, out c) && !map.TryGetValue(fallback, out c)) continue;
                parts.Add(Condition(table, c.Key, c.Value, item.data));
            }
            if (parts.Count == 0) parts.Add(always);
            return string.Join(" AND ", parts.Select(p => "(" + p + ")"));
        }

        /// <summary>The condition on the offline document profiles (DOCMASTER columns); every item must hold.</summary>
        public INRSearchItemListResult ParseEntries(string userId, int database, string emailTypes, int flags, bool latestVersionOnly, bool caseSensitive, NRProfileSearchExType searchType)
        {
            return new NRSearchItemListResultImpl(Build("DOCMASTER", s_Doc, NRSearchItemType.cSI_NAME, "DOCMASTER.DOCNUM IS NOT NULL"));
        }

        /// <summary>The condition on the offline folders (PROJECTS columns); every item must hold.</summary>
        public INRSearchItemListResult ParseFolderEntries(string userId, int database, string emailTypes, int flags, bool caseInsensitive)
        {
            return new NRSearchItemListResultImpl(Build("PROJECTS", s_Folder, NRSearchItemType.NRSEARCH_PROJ_NAME, "PROJECTS.PRJ_ID IS NOT NULL"));
        }
    }
}
