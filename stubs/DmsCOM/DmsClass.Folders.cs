// Stand-in for the DMS server's sync API (DmsClass): folders (NRFolderEx), folder contents, the user's favorites and
// "my matters" folders, the items the user marked for offline use and the user's sync preference, over the file store
// of the DMS type library stand-in (stubs/weldaVo). Folder edit times, which the store does not keep, are noted beside
// it (<data dir>/<server>/<database>.folder-times).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.WorkSite.DmsCOM
{
    public partial class DmsClass
    {
        // ------------------------------------------------------------------ folders

        static int TreeId(StoreData data, StoreFolder f)
        {
            var top = f;
            for (int guard = 0; top.ParentId != 0 && guard < 1000; guard++)
            {
                var p = data.Folders.FirstOrDefault(x => x.Id == top.ParentId);
                if (p == null) break;
                top = p;
            }
            return top.Id;
        }

        /// <summary>Nested-set visit numbers of the folder tree (left before the children, right after).</summary>
        static Dictionary<int, int[]> Visits(StoreData data)
        {
            var result = new Dictionary<int, int[]>();
            int counter = 0;
            Action<StoreFolder> walk = null;
            walk = f =>
            {
                var v = new int[2];
                v[0] = ++counter;
                result[f.Id] = v;
                foreach (var c in data.Folders.Where(x => x.ParentId == f.Id && x.Id != f.Id).OrderBy(x => x.Id)) walk(c);
                v[1] = ++counter;
            };
            foreach (var root in data.Folders.Where(x => x.ParentId == 0 || !data.Folders.Any(p => p.Id == x.ParentId)).OrderBy(x => x.Id)) walk(root);
            return result;
        }

        /// <summary>The folder's type as the sync client reads it: 1 workspace, 0 every other folder.</summary>
        static string Kind(StoreFolder f)
        {
            return f.Kind == "workspace" ? "1" : "0";
        }

        /// <summary>The folder's subtype: "S" the user's subscription ("my matters") folder, "F" favorites, "Q" a tab, "work" a
        /// workspace; a plain
        /// folder, search folder or shortcut has none (the client tells those apart by the saved-search and reference values).</summary>
        static string SubKind(StoreFolder f)
        {
            switch (f.Kind) { case "mymatters": return "S"; case "favorites": return "F"; case "tab": return "Q"; case "workspace": return "work"; default: return ""; }
        }

        NRFolderEx Folder(string database, StoreData data, StoreFolder f, Dictionary<int, int[]> visits)
        {
            var x = new NRFolderExClass();
            Action<NRFolderExValueEnum, string> put = (k, v) => x.Values[(int)k] = v ?? "";
            int[] visit;
            visits.TryGetValue(f.Id, out visit);
            var target = f.Kind == "shortcut" ? data.Folders.FirstOrDefault(t => t.Id == f.TargetId) : null;
            put(NRFolderExValueEnum.const_FLDR_SID, f.Id.ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_PARENT_SID, f.ParentId.ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_NAME, f.Name);
            put(NRFolderExValueEnum.const_FLDR_DESCRIPTION, f.Description);
            put(NRFolderExValueEnum.const_FLDR_OWNER, f.Owner);
            put(NRFolderExValueEnum.const_FLDR_TYPE, Kind(f));
            put(NRFolderExValueEnum.const_FLDR_SUBTYPE, SubKind(f));
            put(NRFolderExValueEnum.const_FLDR_DEFAULT_SECURITY, SecurityLetter(f.DefaultSecurity));
            put(NRFolderExValueEnum.const_FLDR_IS_SECURED, f.Acls.Count > 0 ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_HAS_SECURITY, f.Acls.Count > 0 ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_INHERITS_SECURITY, f.InheritSecurity ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_EFFECTIVE_SECURITY, Access(f.Acls, f.DefaultSecurity, database, f.Owner).ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_LOCATION, string.Join("\\", Ancestors(data, f).Select(a => a.Name)));
            put(NRFolderExValueEnum.const_FLDR_CUSTOM1, Attr(f, imProfileAttributeID.imProfileCustom1));
            put(NRFolderExValueEnum.const_FLDR_CUSTOM2, Attr(f, imProfileAttributeID.imProfileCustom2));
            put(NRFolderExValueEnum.const_FLDR_CUSTOM3, Attr(f, imProfileAttributeID.imProfileCustom3));
            put(NRFolderExValueEnum.const_FLDR_HAS_SUBFOLDERS, data.Folders.Any(c => c.ParentId == f.Id) ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_HAS_DOCUMENTS, f.DocRefs.Count > 0 ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_LEFT_VISIT, visit == null ? "" : visit[0].ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_RIGHT_VISIT, visit == null ? "" : visit[1].ToString(CultureInfo.InvariantCulture));
            int tree = TreeId(data, f);
            var root = data.Folders.FirstOrDefault(r => r.Id == tree) ?? f;
            put(NRFolderExValueEnum.const_FLDR_TREE_ID, tree.ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_ROOT_FOLDER_SID, tree.ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_ROOT_FOLDER_TYPE, Kind(root));
            put(NRFolderExValueEnum.const_FLDR_IS_CNTNT_SVD_SRCH, f.Kind == "search" ? "Y" : "N");
            // a search folder keeps its parameters itself: its own id stands for the saved search
            if (f.Kind == "search") put(NRFolderExValueEnum.const_FLDR_VERSION, f.Id.ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_IS_CNTNR_SVD_SRCH, "N");
            put(NRFolderExValueEnum.const_FLDR_IS_EXTERNAL, "N");
            put(NRFolderExValueEnum.const_FLDR_EXTERNAL_AS_NORMAL, "N");
            put(NRFolderExValueEnum.const_FLDR_IS_HIDDEN, f.Hidden ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_DATABASE, database.ToUpperInvariant());
            put(NRFolderExValueEnum.const_FLDR_PITEM_ITEMID, f.Id.ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_EMAIL, "F" + f.Id + "@" + database);
            // the same facts under the names the sync engine's seeding reads (logical type, physical kind, the "my matters" root)
            Action<NRFolderExValue, string> put2 = (k, v) => x.Values[(int)k] = v ?? "";
            put2(NRFolderExValue.kwsNRFolderExLogicalFolderType, Kind(f));
            put2(NRFolderExValue.kwsNRFolderExPhysicalFolderName, SubKind(f));
            put2(NRFolderExValue.kwsNRFolderExSearchFolder, f.Kind == "search" ? "Y" : "N");
            put2(NRFolderExValue.kwsNRFolderExWebFolder, "N");
            put2(NRFolderExValue.NRFOLDEREX_SEARCHABLE, f.Hidden ? "N" : "Y");
            put2(NRFolderExValue.kwsNRFolderExMyMatters, root.Kind == "mymatters" ? root.Id.ToString(CultureInfo.InvariantCulture) : "");
            if (target != null)
            {
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_DATABASE, database.ToUpperInvariant());
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_PRJ_ID, target.Id.ToString(CultureInfo.InvariantCulture));
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_TYPE, Kind(target));
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_SUBTYPE, SubKind(target));
            }
            put(NRFolderExValueEnum.const_FLDR_EDITWHEN, FolderEditWhen(database, f).ToString("MM/dd/yyyy HH:mm:ss", s_Culture));
            return x;
        }

        // The store keeps no edit time for folders: the sync API notes when it first saw each folder in its present state
        // (name, description, place, security, ...) in <data dir>/<server>/<database>.folder-times ("id<TAB>digest<TAB>ticks").
        static readonly Dictionary<string, Dictionary<int, KeyValuePair<string, DateTime>>> s_FolderTimes = new Dictionary<string, Dictionary<int, KeyValuePair<string, DateTime>>>(StringComparer.OrdinalIgnoreCase);

        internal static string FolderStamp(StoreFolder f)
        {
            return f.ParentId + "|" + f.Name + "|" + f.Description + "|" + f.Hidden + "|" + f.Kind + "|" + f.Owner + "|" + f.TargetId + "|" + f.DefaultSecurity + "|" + f.InheritSecurity + "|" +
                   string.Join(";", f.Attrs.OrderBy(a => a.Id).Select(a => a.Id + "=" + a.Value)) + "|" +
                   string.Join(";", f.Acls.Select(a => (a.IsGroup ? "G:" : "U:") + a.Name + "=" + a.Right));
        }

        DateTime FolderEditWhen(string database, StoreFolder f)
        {
            DateTime stored;
            if (TryDate(f.Props.Where(p => p.Name == "EditWhen").Select(p => p.Value).FirstOrDefault(), out stored)) return stored;
            string file = Path.Combine(DmsStore.DataDir, Sanitize(ServerName), Sanitize(database) + ".folder-times");
            string digest = Digest(FolderStamp(f));
            lock (s_FolderTimes)
            {
                Dictionary<int, KeyValuePair<string, DateTime>> times;
                if (!s_FolderTimes.TryGetValue(file, out times))
                {
                    times = new Dictionary<int, KeyValuePair<string, DateTime>>();
                    if (File.Exists(file))
                        foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(x => x.Length == 3))
                            times[int.Parse(parts[0], CultureInfo.InvariantCulture)] = new KeyValuePair<string, DateTime>(parts[1], new DateTime(long.Parse(parts[2], CultureInfo.InvariantCulture)));
                    s_FolderTimes[file] = times;
                }
                KeyValuePair<string, DateTime> seen;
                if (times.TryGetValue(f.Id, out seen) && seen.Key == digest) return seen.Value;
                var now = DateTime.Now;
                now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
                times[f.Id] = new KeyValuePair<string, DateTime>(digest, now);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, times.Select(t => t.Key.ToString(CultureInfo.InvariantCulture) + "\t" + t.Value.Key + "\t" + t.Value.Value.Ticks.ToString(CultureInfo.InvariantCulture)));
                return now;
            }
        }

        static IEnumerable<StoreFolder> Ancestors(StoreData data, StoreFolder f)
        {
            var list = new List<StoreFolder>();
            for (var p = f; p != null && list.Count < 1000; p = p.ParentId == 0 ? null : data.Folders.FirstOrDefault(x => x.Id == p.ParentId)) list.Insert(0, p);
            return list;
        }

        StoreFolder FindFolder(string database, int folderId)
        {
            var f = Data(database).Folders.FirstOrDefault(x => x.Id == folderId);
            if (f == null || Access(f.Acls, f.DefaultSecurity, database, f.Owner) < 1) throw new COMException("Folder " + folderId + " not found.", ErrorNotFound);
            return f;
        }

        public void SelectFolderEx(string database, int folderId, out NRFolderEx folder)
        {
            var f = FindFolder(database, folderId);
            var data = Data(database);
            folder = Folder(database, data, f, Visits(data));
        }

        public void GetSubFolders(string database, int folderId, out NRFolderExList subfolders)
        {
            FindFolder(database, folderId);
            var data = Data(database);
            var visits = Visits(data);
            subfolders = new NRFolderExListImpl(data.Folders.Where(f => f.ParentId == folderId && Access(f.Acls, f.DefaultSecurity, database, f.Owner) > 0)
                .OrderBy(f => f.Id).Select(f => Folder(database, data, f, visits)).ToList());
        }

        /// <summary>Every folder below the given root folders (the roots included) changed since the given time.</summary>
        public void SelectDeltaFolderTreeFolderList(string database, NRLongList rootFolderIds, DateTime since, out NRFolderExList folders)
        {
            var data = Data(database);
            var visits = Visits(data);
            var roots = new HashSet<int>(rootFolderIds.Select(r => r.Value));
            folders = new NRFolderExListImpl(data.Folders.Where(f => Ancestors(data, f).Any(a => roots.Contains(a.Id)) && Access(f.Acls, f.DefaultSecurity, database, f.Owner) > 0)
                .Where(f => FolderEditWhen(database, f) >= since)
                .OrderBy(f => f.Id).Select(f => Folder(database, data, f, visits)).ToList());
        }

        /// <summary>The documents filed in a folder (for a search folder: what its parameters find), at most maxRows. Each row
        /// carries its place in the folder (DocumentSID, numbered from 1) and ItemName.</summary>
        public void GetFolderContents3C(string database, int folderId, ProfileColumnSelections selections, int maxRows, bool latestVersionOnly, bool includeSubfolders, out NRProfileExList list)
        {
            var f = FindFolder(database, folderId);
            var store = Store(database);
            List<StoreDoc> docs;
            if (f.Kind == "search")
            {
                var session = (IManSession)new ManDMSClass().Sessions.Add(ServerName);
                ((SessionImpl)session).Login(m_User, null);
                var folderObj = session.Databases.ItemByName(database).GetFolder(folderId);
                docs = folderObj.Contents.Cast<object>().OfType<IManDocument>().Select(doc => store.FindDoc(doc.Number, doc.Version)).Where(d => d != null).ToList();
            }
            else
            {
                docs = f.DocRefs.Select(r => r.Split(',')).Select(nv => store.FindDoc(int.Parse(nv[0], CultureInfo.InvariantCulture), int.Parse(nv[1], CultureInfo.InvariantCulture))).Where(d => d != null).ToList();
            }
            var rows = docs.Select((d, i) => new { d, sid = i + 1 });
            if (latestVersionOnly) rows = rows.Select(x => new { d = store.FindDoc(x.d.Number, 0) ?? x.d, x.sid }).GroupBy(x => x.d.Number + "," + x.d.Version).Select(g => g.First());
            rows = rows.Where(x => Access(x.d.Acls, x.d.DefaultSecurity, database, Attr(x.d, imProfileAttributeID.imProfileAuthor)) > 0);
            if (maxRows > 0) rows = rows.Take(maxRows);
            var sel = selections as ProfileColumnSelectionsClass;
            list = new NRProfileExListImpl(rows.Select(x =>
            {
                var p = (NRProfileExImpl)Profile(database, store, x.d, selections);
                if (sel == null || sel.IsSelected((int)NRProfileExValue.DocumentSID)) p.Values[(int)NRProfileExValue.DocumentSID] = x.sid.ToString(CultureInfo.InvariantCulture);
                return (NRProfileEx)p;
            }).ToList());
        }

        /// <summary>The user's access to a folder: 0 none, 1 read, 2 read-write, 3 all.</summary>
        public int GetFolderAccess(string database, int folderId)
        {
            var f = Data(database).Folders.FirstOrDefault(x => x.Id == folderId);
            return f == null ? 0 : Access(f.Acls, f.DefaultSecurity, database, f.Owner);
        }

        StoreFolder UserFolder(string database, string kind, string name)
        {
            var store = Store(database);
            var data = Data(database);
            var f = data.Folders.FirstOrDefault(x => x.Kind == kind && string.Equals(x.Owner, m_User, StringComparison.OrdinalIgnoreCase));
            if (f == null)
            {
                f = new StoreFolder { Id = data.NextFolder++, Kind = kind, Name = name, Description = m_User, Owner = m_User, InheritSecurity = true };
                data.Folders.Add(f);
                store.Save();
            }
            return f;
        }

        /// <summary>The user's favorites folder (made on first use, as the type library stand-in's work area makes it).</summary>
        public int GetMyFavoritesFolder(string database, out NRFolderEx folder)
        {
            var f = UserFolder(database, "favorites", "favorites");
            var data = Data(database);
            folder = Folder(database, data, f, Visits(data));
            return 0;
        }

        /// <summary>The user's "my matters" folder: the folder holding the workspaces the user keeps at hand (made on first use).</summary>
        public int GetMyMattersFolder(string database, out NRFolderEx folder)
        {
            var f = UserFolder(database, "mymatters", "mymatters");
            var data = Data(database);
            folder = Folder(database, data, f, Visits(data));
            return 0;
        }

        // ------------------------------------------------------------------ sync items and preferences

        StoreUser User(string database)
        {
            var data = Data(database);
            var u = data.Users.FirstOrDefault(x => string.Equals(x.Id, m_User, StringComparison.OrdinalIgnoreCase));
            if (u == null) { u = new StoreUser { Id = m_User, FullName = m_User }; data.Users.Add(u); Store(database).Save(); }
            return u;
        }

        int UserNum(string database) { return Data(database).Users.FindIndex(x => string.Equals(x.Id, m_User, StringComparison.OrdinalIgnoreCase)) + 1; }

        /// <summary>The items the user marked for offline use (StoreUser.SyncItems of the store).</summary>
        public void SelectSyncItemList(string database, out NRSyncItemList list)
        {
            var u = User(database);
            int num = UserNum(database);
            list = new NRSyncItemListImpl(u.SyncItems.Select((s, i) => (NRSyncItem)new NRSyncItemImpl
            {
                Sid = (i + 1).ToString(CultureInfo.InvariantCulture), UserNum = num, ItemType = (SyncItemType)s.Type, ItemId = s.ItemId,
                ItemVersion = s.Version, VersionHandling = s.Version > 0 ? (SyncItemVersionHandlingType)0 : SyncItemVersionHandlingType.LatestVersion,
                EditWhen = s.EditWhen == default(DateTime) ? "" : s.EditWhen.ToString("MM/dd/yyyy HH:mm:ss", s_Culture),
            }).ToList());
        }

        /// <summary>The user's sync preference: the sync filter the user saved (StoreUser.SyncFilter, written through the
        /// type library's IManSyncPrefs) as search items, under the saved-search id UserNum; no filter gives id 0 and no items.
        /// Edit / create date ranges become "start:end" day offsets (NRWSTemplateType items), the size limit an
        /// NRWS_SAVED_SEARCH_DOCNUM item with the text as saved ("&lt; bytes").</summary>
        public void GetUserSyncPreferenceList(string database, out NRSyncPref preference)
        {
            var u = User(database);
            var items = u.SyncFilter.Select(FilterItem).Where(i => i != null).ToList();
            preference = new NRSyncPrefImpl { lUserNum = UserNum(database), lSavedSearchId = items.Count > 0 ? UserNum(database) : 0, SearchItemList = new NRSearchItemListImpl(items) };
        }

        static readonly Dictionary<imProfileAttributeID, NRSearchItemType> s_FilterItems = FilterItems();

        static Dictionary<imProfileAttributeID, NRSearchItemType> FilterItems()
        {
            var m = new Dictionary<imProfileAttributeID, NRSearchItemType>();
            m[imProfileAttributeID.imProfileEditDate] = (NRSearchItemType)NRWSTemplateType.SavedSearchEditWhen;
            m[imProfileAttributeID.imProfileCreateDate] = (NRSearchItemType)NRWSTemplateType.SavedSearchCreationWhen;
            m[imProfileAttributeID.imProfileSize] = NRSearchItemType.NRWS_SAVED_SEARCH_DOCNUM;
            m[imProfileAttributeID.imProfileAuthor] = NRSearchItemType.NRSEARCH_AUTHOR;
            m[imProfileAttributeID.imProfileOperator] = NRSearchItemType.NRSEARCH_OPERATOR;
            m[imProfileAttributeID.imProfileType] = NRSearchItemType.NRSEARCH_TYPE;
            m[imProfileAttributeID.imProfileClass] = NRSearchItemType.NRSEARCH_CLASS;
            m[imProfileAttributeID.imProfileSubClass] = NRSearchItemType.NRSEARCH_SUBCLASS;
            m[imProfileAttributeID.imProfileDescription] = NRSearchItemType.NRSEARCH_DESCR;
            m[imProfileAttributeID.imProfileComment] = NRSearchItemType.NRSEARCH_COMMENT;
            m[imProfileAttributeID.imProfileCustom1] = NRSearchItemType.NRSEARCH_CUSTOM1;
            m[imProfileAttributeID.imProfileCustom2] = NRSearchItemType.NRSEARCH_CUSTOM2;
            return m;
        }

        static NRSearchItem FilterItem(StoreAttr a)
        {
            NRSearchItemType type;
            if (!s_FilterItems.TryGetValue((imProfileAttributeID)a.Id, out type)) return null;
            string value = a.Value ?? "";
            if (type == (NRSearchItemType)NRWSTemplateType.SavedSearchEditWhen || type == (NRSearchItemType)NRWSTemplateType.SavedSearchCreationWhen)
            {
                int from, to;
                if (!RelativeRange(value, out from, out to)) return null;
                value = from.ToString(CultureInfo.InvariantCulture) + ":" + to.ToString(CultureInfo.InvariantCulture);
            }
            return new NRSearchItemClass { ID = type, data = value };
        }

        /// <summary>A date range as day offsets from today: relative ("-45 - 0", "-45:0") or absolute ("2024-01-01 - 2024-02-01").</summary>
        static bool RelativeRange(string value, out int from, out int to)
        {
            from = 0; to = 0;
            string[] parts = value.Contains(":") ? value.Split(':') : value.Split(new[] { " - " }, StringSplitOptions.None);
            if (parts.Length == 0) return false;
            Func<string, int?> day = s =>
            {
                s = s.Trim();
                int n; DateTime d;
                if (s.Length == 0) return 0;
                if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
                if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return (int)(d.Date - DateTime.Today).TotalDays;
                return null;
            };
            int? a = day(parts[0]), b = parts.Length > 1 ? day(parts[1]) : 0;
            if (a == null || b == null) return false;
            from = a.Value; to = b.Value;
            return true;
        }

        /// <summary>Whether a document passes the user's sync filter (the saved search savedSearchId names; 0 = no filter).</summary>
        bool PassesSyncFilter(string database, DmsStore store, StoreDoc d, int savedSearchId)
        {
            if (savedSearchId <= 0) return true;
            var u = User(database);
            if (savedSearchId != UserNum(database)) return true;
            foreach (var a in u.SyncFilter)
            {
                var id = (imProfileAttributeID)a.Id;
                string v = (a.Value ?? "").Trim();
                if (id == imProfileAttributeID.imProfileSize)
                {
                    string path = store.ContentPath(d);
                    long size = path != null && File.Exists(path) ? new FileInfo(path).Length : 0;
                    long n;
                    string num = v.TrimStart('<', '>', '=', ' ');
                    if (!long.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) continue;
                    if (v.StartsWith("<") && !(size < n)) return false;
                    if (v.StartsWith(">") && !(size > n)) return false;
                    if (!v.StartsWith("<") && !v.StartsWith(">") && size != n) return false;
                }
                else if (id == imProfileAttributeID.imProfileEditDate || id == imProfileAttributeID.imProfileCreateDate)
                {
                    int from, to; DateTime when;
                    if (!RelativeRange(v, out from, out to) || !TryDate(Attr(d, id), out when)) continue;
                    if (when.Date < DateTime.Today.AddDays(from) || when.Date > DateTime.Today.AddDays(to)) return false;
                }
                else if (s_FilterItems.ContainsKey(id))
                {
                    string have = Attr(d, id) ?? "";
                    if (!v.Split(',').Select(x => x.Trim()).Any(x => Like(have, x))) return false;
                }
            }
            return true;
        }

        static bool Like(string text, string pattern)
        {
            string rx = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(text ?? "", rx, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
    }
}
