// Stand-in for the DMS server's objects: the user's offline-sync settings (items marked for offline use, the sync
// filter), recent workspaces, content shortcuts, and smaller members the callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    // SyncItemType values of the sync API stand-in (stubs/DmsCOM) that the portable flags write
    static class SyncKinds
    {
        public const int PerspectiveFolder = 2, ExcludedFolder = 3, MyFavorites = 7, MyMatters = 8;
    }

    public partial class WorkAreaImpl : IManWorkArea2, IManWorkArea3
    {
        /// <summary>The user's recently used workspaces, most recent first.</summary>
        public IManWorkspaces RecentWorkspaces
        {
            get
            {
                var db = (DatabaseImpl)m_Session.PreferredDatabase;
                var user = db.Store.Load().Users.FirstOrDefault(u => string.Equals(u.Id, m_Session.UserID, StringComparison.OrdinalIgnoreCase));
                var ids = user == null ? new List<int>() : user.RecentWorkspaces;
                return new WorkspacesImpl(m_Session.ObjectID + "!recentworkspaces:", ids.Select(id => db.GetFolder(id)).Where(f => f != null));
            }
        }

        public IManSyncPrefs SyncPrefs { get { return new SyncPrefsImpl((DatabaseImpl)m_Session.PreferredDatabase, m_Session.UserID); } }

        /// <summary>The sync state is read from the store on every call; nothing to fetch.</summary>
        public void RefreshSyncInfo() { }

        /// <summary>The folders marked to be included in synchronization.</summary>
        public IManFolders SyncFolders
        {
            get
            {
                var db = (DatabaseImpl)m_Session.PreferredDatabase;
                var user = db.Store.Load().Users.FirstOrDefault(u => string.Equals(u.Id, m_Session.UserID, StringComparison.OrdinalIgnoreCase));
                return new FoldersImpl(user == null ? new IManFolder[0] : user.SyncItems.Where(i => i.Type == SyncKinds.PerspectiveFolder).Select(i => db.GetFolder(i.ItemId)).Where(f => f != null).ToList());
            }
        }
    }

    public partial class WorkspacesImpl : DmsList<IManFolder>, IManWorkspaces
    {
        readonly string m_Id;
        public WorkspacesImpl(string id, IEnumerable<IManFolder> items) : base(items, imObjectType.imTypeWorkspaces) { m_Id = id; }
        public override string ObjectID { get { return m_Id; } }
        public bool Contains(IManFolder folder) { return folder != null && m_Items.Any(f => f.ObjectID == folder.ObjectID); }
    }

    /// <summary>The user's sync preference: a profile filter saved in the store on every change.</summary>
    public partial class SyncPrefsImpl : DmsObject, IManSyncPrefs
    {
        readonly DatabaseImpl m_Db;
        readonly string m_User;
        ProfileSearchParametersImpl m_Filter;
        public SyncPrefsImpl(DatabaseImpl db, string user) { m_Db = db; m_User = user; Refresh(); }
        public override string ObjectID { get { return m_Db.ObjectID + "!syncprefs:" + m_User + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeSyncPrefs); } }
        public IManProfileSearchParameters Filter { get { return m_Filter; } }

        StoreUser User()
        {
            var data = m_Db.Store.Load();
            var u = data.Users.FirstOrDefault(x => string.Equals(x.Id, m_User, StringComparison.OrdinalIgnoreCase));
            if (u == null) { u = new StoreUser { Id = m_User, FullName = m_User }; data.Users.Add(u); }
            return u;
        }

        public void Refresh()
        {
            var u = User();
            m_Filter = ProfileSearchParametersImpl.From(u.SyncFilter);
            m_Filter.SearchEmail = (imSearchEmail)u.SyncFilterEmail;
            m_Filter.Changed = Save;
        }

        /// <summary>The filter is saved on every change; Update saves it once more.</summary>
        public void Update() { Save(); }

        void Save()
        {
            var u = User();
            u.SyncFilter = m_Filter.Cast<SearchParameterImpl>().Select(p => new StoreAttr { Id = p.Id, Value = p.Value }).ToList();
            u.SyncFilterEmail = (int)m_Filter.SearchEmail;
            m_Db.Store.Save();
        }
    }

    public partial class FolderImpl : IManPortableItem2, IManSubscriptionFolder
    {
        StoreUser SyncUser()
        {
            var data = m_Db.Store.Load();
            string id = m_Db.InternalSession.UserID;
            var u = data.Users.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.OrdinalIgnoreCase));
            if (u == null) { u = new StoreUser { Id = id, FullName = id }; data.Users.Add(u); }
            return u;
        }

        bool HasSyncItem(int kind) { return SyncUser().SyncItems.Any(i => i.Type == kind && i.ItemId == m_Rec.Id); }

        void SetSyncItem(int kind, bool on)
        {
            var u = SyncUser();
            u.SyncItems.RemoveAll(i => i.Type == kind && i.ItemId == m_Rec.Id);
            if (on) u.SyncItems.Add(new StoreSyncItem { Type = kind, ItemId = m_Rec.Id, EditWhen = DateTime.Now });
            m_Db.Store.Save();
        }

        int PortableKind { get { return m_Rec.Kind == "favorites" ? SyncKinds.MyFavorites : m_Rec.Kind == "mymatters" ? SyncKinds.MyMatters : SyncKinds.PerspectiveFolder; } }

        /// <summary>Whether the user's favorites / my-matters folder (or this folder) goes offline.</summary>
        public bool MarkedForPortable { get { return HasSyncItem(PortableKind); } set { SetSyncItem(PortableKind, value); } }
        public bool IncludeInSynchronization { get { return HasSyncItem(SyncKinds.PerspectiveFolder); } set { SetSyncItem(SyncKinds.PerspectiveFolder, value); } }
        public bool ExcludeFromSynchronization { get { return HasSyncItem(SyncKinds.ExcludedFolder); } set { SetSyncItem(SyncKinds.ExcludedFolder, value); } }
    }

    public partial class FolderContentsImpl : IManContentShortcuts
    {
        /// <summary>Files a reference to the document in the folder.</summary>
        public IManContentShortcut AddNewContentShortcut(IManProfiledContent target)
        {
            var doc = (IManDocument)target;
            AddDocumentReference(doc);
            return new ContentShortcutImpl(doc);
        }
    }

    public partial class ContentShortcutImpl : DmsObject, IManContentShortcut
    {
        readonly IManDocument m_Target;
        public ContentShortcutImpl(IManDocument target) { m_Target = target; }
        public override string ObjectID { get { return m_Target.ObjectID + "!shortcut:"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeContentShortcut); } }
        public string Description { get { return m_Target.Description; } }
        public bool Offline { get { return false; } }
        public IManContent Resolve() { return m_Target; }
        public string TargetDatabaseName { get { return m_Target.Database.Name; } }
        public IManDocumentType TargetDocumentType { get { return m_Target.Type; } }
        public int TargetNumber { get { return m_Target.Number; } }
        public int TargetVersion { get { return m_Target.Version; } }
    }

    public partial class ContentsImpl : IManSearchTermsContainer
    {
        /// <summary>Adding and removing are allowed on a folder's contents; a search result is read-only.</summary>
        public virtual bool IsOperationAllowed(imContentsOp op) { return false; }

        /// <summary>A search result's full-text words (empty when the search had none).</summary>
        internal List<string> m_SearchTerms;
        public ManStrings SearchTerms
        {
            get
            {
                var terms = new ManStringsClass();
                foreach (string t in m_SearchTerms ?? new List<string>()) terms.Add(t);
                return terms;
            }
        }
    }

    public partial class FolderContentsImpl
    {
        public override bool IsOperationAllowed(imContentsOp op) { return true; }
    }

    public partial class AclsImpl
    {
        void ClearMine() { m_Acls.RemoveAll(a => a.IsGroup == m_Groups); m_Save(); }
        void IManUserACLs.Clear() { ClearMine(); }
        void IManGroupACLs.Clear() { ClearMine(); }
    }

    public partial class AdditionalPropertiesImpl
    {
        /// <summary>The properties are the stored list itself; nothing to fetch again.</summary>
        public void Refresh() { }
    }

    public partial class GroupsImpl
    {
        public IManGroup ItemByName(string name) { return m_Items.FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)); }
    }

    public partial class DatabaseImpl
    {
        /// <summary>Users whose id or full name matches the criteria.</summary>
        public IManUsers SearchUsers(string criteria, imSearchAttributeType searchType, bool searchAtBegin)
        {
            return new UsersImpl(Store.Load().Users.Where(u => Matches(u.Id, criteria, searchAtBegin) || Matches(u.FullName ?? "", criteria, searchAtBegin))
                .Select(u => (IManUser)new UserImpl(this, u)).ToList());
        }
    }

    public partial class UsersImpl : DmsList<IManUser>, IManUsers
    {
        public UsersImpl(IEnumerable<IManUser> users) : base(users, imObjectType.imTypeUsers) { }
        public IManUser ItemByIndex(int index) { return At(index); }
    }
}

namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>The user's work-area preferences: which nodes are shown (all unless the user hid them) and their captions.</summary>
    public partial class UserPreferencesImpl : DmsObject, IManUserPreferences
    {
        readonly DatabaseImpl m_Db;
        readonly string m_User;
        public UserPreferencesImpl(DatabaseImpl db, string user) { m_Db = db; m_User = user; }
        public override string ObjectID { get { return m_Db.ObjectID + "!preferences:" + m_User + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeUserPreferences); } }

        StoreUser User()
        {
            var data = m_Db.Store.Load();
            var u = data.Users.FirstOrDefault(x => string.Equals(x.Id, m_User, StringComparison.OrdinalIgnoreCase));
            if (u == null) { u = new StoreUser { Id = m_User, FullName = m_User }; data.Users.Add(u); }
            return u;
        }

        public bool GetVisibleByID(imPreferenceType preftype)
        {
            var p = User().Preferences.FirstOrDefault(x => x.Name == preftype.ToString());
            return p == null || p.Value != "0";
        }

        public void SetVisibleByID(imPreferenceType preftype, bool visible)
        {
            var u = User();
            u.Preferences.RemoveAll(x => x.Name == preftype.ToString());
            u.Preferences.Add(new StoreProp { Name = preftype.ToString(), Value = visible ? "1" : "0" });
            m_Db.Store.Save();
        }

        /// <summary>The caption is the preference's name without its prefix.</summary>
        public string GetCaptionByID(imPreferenceType preftype)
        {
            string s = preftype.ToString();
            return s.StartsWith("im") ? s.Substring(2) : s;
        }
    }
}

namespace Com.Jaldenex.WorkSite.weldaVo.exceptions
{
    /// <summary>An error the DMS server reports (not logged in, document checked out by someone else, ...).</summary>
    public class DmsServerException : InvalidOperationException
    {
        public DmsServerException(string message) : base(message) { }
    }
}
