// Stand-in for the DMS server's sync API (DmsClass): folders, sync items and change-event queues over the
// file store of the DMS type library stand-in (stubs/weldaVo).
using System;
using System.Collections.Generic;
using System.Globalization;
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

        static string Kind(StoreFolder f)
        {
            // folder type numbers of the sync API: 0 folder, 1 workspace, 2 search folder, 3 tab, 4 shortcut, 5 favorites
            switch (f.Kind) { case "workspace": return "1"; case "search": return "2"; case "tab": return "3"; case "shortcut": return "4"; case "favorites": return "5"; default: return "0"; }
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
            put(NRFolderExValueEnum.const_FLDR_SUBTYPE, f.Kind);
            put(NRFolderExValueEnum.const_FLDR_DEFAULT_SECURITY, SecurityLetter(f.DefaultSecurity));
            put(NRFolderExValueEnum.const_FLDR_IS_SECURED, f.Acls.Count > 0 ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_HAS_SECURITY, f.Acls.Count > 0 ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_INHERITS_SECURITY, f.InheritSecurity ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_EFFECTIVE_SECURITY, Access(f.Acls, f.DefaultSecurity, database).ToString(CultureInfo.InvariantCulture));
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
            put(NRFolderExValueEnum.const_FLDR_IS_CNTNR_SVD_SRCH, "N");
            put(NRFolderExValueEnum.const_FLDR_IS_EXTERNAL, "N");
            put(NRFolderExValueEnum.const_FLDR_EXTERNAL_AS_NORMAL, "N");
            put(NRFolderExValueEnum.const_FLDR_IS_HIDDEN, f.Hidden ? "Y" : "N");
            put(NRFolderExValueEnum.const_FLDR_DATABASE, database.ToUpperInvariant());
            put(NRFolderExValueEnum.const_FLDR_PITEM_ITEMID, f.Id.ToString(CultureInfo.InvariantCulture));
            put(NRFolderExValueEnum.const_FLDR_EMAIL, "F" + f.Id + "@" + database);
            if (target != null)
            {
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_DATABASE, database.ToUpperInvariant());
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_PRJ_ID, target.Id.ToString(CultureInfo.InvariantCulture));
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_TYPE, Kind(target));
                put(NRFolderExValueEnum.const_FLDR_REFERENCE_SUBTYPE, target.Kind);
            }
            string edit = f.Props.Where(p => p.Name == "EditWhen").Select(p => p.Value).FirstOrDefault();
            put(NRFolderExValueEnum.const_FLDR_EDITWHEN, DateText(edit));
            return x;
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
            if (f == null || Access(f.Acls, f.DefaultSecurity, database) < 1) throw new COMException("Folder " + folderId + " not found.", ErrorNotFound);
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
            subfolders = new NRFolderExListImpl(data.Folders.Where(f => f.ParentId == folderId && Access(f.Acls, f.DefaultSecurity, database) > 0)
                .OrderBy(f => f.Id).Select(f => Folder(database, data, f, visits)).ToList());
        }

        /// <summary>Every folder below the given root folders (the roots included) changed since the given time.</summary>
        public void SelectDeltaFolderTreeFolderList(string database, NRLongList rootFolderIds, DateTime since, out NRFolderExList folders)
        {
            var data = Data(database);
            var visits = Visits(data);
            var roots = new HashSet<int>(rootFolderIds.Select(r => r.Value));
            folders = new NRFolderExListImpl(data.Folders.Where(f => Ancestors(data, f).Any(a => roots.Contains(a.Id)) && Access(f.Acls, f.DefaultSecurity, database) > 0)
                .Where(f => { DateTime e; return !TryDate(f.Props.Where(p => p.Name == "EditWhen").Select(p => p.Value).FirstOrDefault(), out e) || e >= since; })
                .OrderBy(f => f.Id).Select(f => Folder(database, data, f, visits)).ToList());
        }

        /// <summary>The documents filed in a folder (for a search folder: what its parameters find), at most maxRows.</summary>
        public void GetFolderContents3C(string database, int folderId, ProfileColumnSelections selections, int maxRows, bool latestVersionOnly, bool includeSubfolders, out NRProfileExList list)
        {
            var f = FindFolder(database, folderId);
            var store = Store(database);
            IEnumerable<StoreDoc> docs;
            if (f.Kind == "search")
            {
                var session = (IManSession)new ManDMSClass().Sessions.Add(ServerName);
                ((SessionImpl)session).Login(m_User, null);
                var folderObj = session.Databases.ItemByName(database).GetFolder(folderId);
                docs = folderObj.Contents.Cast<IManDocument>().Select(doc => store.FindDoc(doc.Number, doc.Version)).Where(d => d != null).ToList();
            }
            else
            {
                docs = f.DocRefs.Select(r => r.Split(',')).Select(nv => store.FindDoc(int.Parse(nv[0]), int.Parse(nv[1]))).Where(d => d != null).ToList();
            }
            if (latestVersionOnly) docs = docs.Select(d => store.FindDoc(d.Number, 0) ?? d).GroupBy(d => d.Number + "," + d.Version).Select(g => g.First());
            docs = docs.Where(d => Access(d.Acls, d.DefaultSecurity, database) > 0);
            if (maxRows > 0) docs = docs.Take(maxRows);
            list = new NRProfileExListImpl(docs.Select(d => Profile(database, store, d, selections)).ToList());
        }

        /// <summary>The user's access to a folder: 0 none, 1 read, 2 read-write, 3 all.</summary>
        public int GetFolderAccess(string database, int folderId)
        {
            var f = Data(database).Folders.FirstOrDefault(x => x.Id == folderId);
            return f == null ? 0 : Access(f.Acls, f.DefaultSecurity, database);
        }

        StoreFolder UserFolder(string database, string kind, string name)
        {
            var store = Store(database);
            var data = Data(database);
            var f = data.Folders.FirstOrDefault(x => x.Kind == kind && string.Equals(x.Owner, m_User, StringComparison.OrdinalIgnoreCase));
            if (f == null)
            {
                f = new StoreFolder { Id = data.NextFolder++, Kind = kind, Name = name, Description = name, Owner = m_User, InheritSecurity = true };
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

        /// <summary>The user's sync preference: which documents besides the marked items go offline. The stand-in keeps
        /// no saved search for it, so the search item list is empty.</summary>
        public void GetUserSyncPreferenceList(string database, out NRSyncPref preference)
        {
            User(database);
            preference = new NRSyncPrefImpl { lUserNum = UserNum(database), lSavedSearchId = 0, SearchItemList = new NRSearchItemListImpl(new NRSearchItem[0]) };
        }
    }
}
