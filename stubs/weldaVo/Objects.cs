// Stand-in for the DMS server's objects (DMS, sessions, databases, documents, folders, workspaces, searches)
// as the DMS type library hands them to callers; they read and write the file-based store in Store.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public class ObjectTypeImpl : IManObjectType, IManObjectTypes
    {
        readonly imObjectType[] m_Types;
        public ObjectTypeImpl(params imObjectType[] types) { m_Types = types; }
        public imObjectType ObjectType { get { return m_Types[0]; } }
        public bool SupportsType(imObjectType t) { return m_Types.Contains(t); }
        public IManObjectTypes SupportedTypes { get { return this; } }
        public bool Contains(imObjectType t) { return m_Types.Contains(t); }
        public IEnumerator GetEnumerator() { return m_Types.GetEnumerator(); }
    }

    public abstract partial class DmsObject : IManObject
    {
        public abstract string ObjectID { get; }
        public abstract IManObjectType ObjectType { get; }
    }

    /// <summary>A one-based list of the objects of a search or a relation.</summary>
    public partial class DmsList<T> : DmsObject, IEnumerable
    {
        protected readonly List<T> m_Items;
        readonly imObjectType m_Type;
        public DmsList(IEnumerable<T> items, imObjectType type) { m_Items = items.ToList(); m_Type = type; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(m_Type); } }
        public int Count { get { return m_Items.Count; } }
        public bool Empty { get { return m_Items.Count == 0; } }
        public bool Overflow { get; set; }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
        protected T At(int oneBased)
        {
            if (oneBased < 1 || oneBased > m_Items.Count) throw new ArgumentOutOfRangeException("index");
            return m_Items[oneBased - 1];
        }
        public void Refresh() { }
    }

    public class StringsImpl : DmsList<string>, IManStrings
    {
        public StringsImpl() : base(new string[0], imObjectType.imTypeStrings) { }
        public void Add(string value) { m_Items.Add(value); }
        public void Clear() { m_Items.Clear(); }
        public string ItemByIndex(int index) { return At(index); }
        public bool Contains(string value) { return m_Items.Contains(value); }
        public void RemoveByString(string value) { m_Items.Remove(value); }
    }

    public partial class ManStringsClass : StringsImpl, ManStrings
    {
    }

    // ---------------------------------------------------------------- DMS and sessions

    public partial class ManDMSClass : DmsObject, ManDMS, IManDMS2
    {
        readonly SessionsImpl m_Sessions;
        public ManDMSClass() { m_Sessions = new SessionsImpl(this); }
        public override string ObjectID { get { return "!nrtdms:0:"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeDMS); } }
        public IManSessions Sessions { get { return m_Sessions; } }
        public bool PerformNotification { get; set; }
        public IManDateRange CreateDateRange() { return new DateRangeImpl(); }
        public IManFolderSearchParameters CreateFolderSearchParameters() { return new FolderSearchParametersImpl(); }
        public IManProfileSearchParameters CreateProfileSearchParameters() { return new ProfileSearchParametersImpl(); }
        public IManWorkspaceSearchParameters CreateWorkspaceSearchParameters() { return new FolderSearchParametersImpl(); }

        /// <summary>Resolves an object ID of the form !session:S:!database:D:!document:N,V: / !folder:ID: / !workspace:ID:.</summary>
        public object GetObjectByID(string objectId)
        {
            if (string.IsNullOrEmpty(objectId)) return null;
            var parts = ParseID(objectId);
            string server;
            if (!parts.TryGetValue("session", out server)) return null;
            SessionImpl s = (SessionImpl)m_Sessions.ItemByName(server) ?? (SessionImpl)m_Sessions.Add(server);
            string db;
            if (!parts.TryGetValue("database", out db)) return s;
            DatabaseImpl d = s.GetDatabase(db);
            if (d == null) return null;
            string v;
            if (parts.TryGetValue("document", out v))
            {
                string[] nv = v.Split(',');
                return d.GetDocument(int.Parse(nv[0]), nv.Length > 1 ? int.Parse(nv[1]) : 0);
            }
            if (parts.TryGetValue("folder", out v) || parts.TryGetValue("workspace", out v) || parts.TryGetValue("tab", out v) || parts.TryGetValue("shortcut", out v))
                return d.GetFolder(int.Parse(v));
            return d;
        }

        /// <summary>An object ID (as GetObjectByID), or the local file of a checked-out document (its checkout path, with '\\' or '/'),
        /// which names that document in the logged-in sessions' databases (050 WSRefreshObject passes the open file's name).</summary>
        public object GetObjectBySID(string sid)
        {
            object found = GetObjectByID(sid);
            if (found != null || string.IsNullOrEmpty(sid)) return found;
            string file = sid.Replace('\\', '/');
            foreach (SessionImpl s in m_Sessions.Cast<SessionImpl>().Where(x => x.Connected))
                foreach (DatabaseImpl d in s.Databases)
                {
                    var rec = d.Store.Load().Docs.FirstOrDefault(x => x.CheckoutPath != null && string.Equals(x.CheckoutPath.Replace('\\', '/'), file, StringComparison.OrdinalIgnoreCase));
                    if (rec != null) return new DocumentImpl(d, rec);
                }
            return null;
        }

        internal static Dictionary<string, string> ParseID(string id)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string piece in id.Split(new[] { '!' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int c = piece.IndexOf(':');
                if (c < 0) continue;
                result[piece.Substring(0, c)] = piece.Substring(c + 1).TrimEnd(':');
            }
            return result;
        }
    }

    public partial class SessionsImpl : DmsList<IManSession>, IManSessions
    {
        readonly ManDMSClass m_Dms;
        public SessionsImpl(ManDMSClass dms) : base(new IManSession[0], imObjectType.imTypeSessions) { m_Dms = dms; }
        public IManSession Add(string serverName)
        {
            var s = new SessionImpl(m_Dms, string.IsNullOrEmpty(serverName) ? DmsStore.DefaultServer : serverName);
            m_Items.Add(s);
            return s;
        }
        public IManSession get_ItemByIndex(int index) { return At(index); }
        public IManSession ItemByIndex(int index) { return At(index); }
        public IManSession ItemByName(string name) { return m_Items.FirstOrDefault(s => string.Equals(s.ServerName, name, StringComparison.OrdinalIgnoreCase)); }
        public void RemoveByName(string name) { m_Items.RemoveAll(s => string.Equals(s.ServerName, name, StringComparison.OrdinalIgnoreCase)); }
    }

    public partial class SessionImpl : DmsObject, IManSession
    {
        readonly ManDMSClass m_Dms;
        readonly string m_Server;
        string m_User;
        string m_Password;
        bool m_Connected;
        readonly List<DatabaseImpl> m_Databases = new List<DatabaseImpl>();

        public SessionImpl(ManDMSClass dms, string server) { m_Dms = dms; m_Server = server; MaxRowsForSearch = 500; MaxRowsNonSearch = 500; }
        public override string ObjectID { get { return "!session:" + m_Server + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeSession); } }
        public string ServerName { get { return m_Server; } }
        public string Alias { get { return m_Server; } }
        public IManDMS DMS { get { return m_Dms; } }
        public bool Connected { get { return m_Connected; } }
        public string UserID { get { return m_User; } }
        /// <summary>The password the session logged in with; empty for a trusted login.</summary>
        public string Password { get { return m_Password ?? string.Empty; } }
        public bool AllVersions { get; set; }
        public int MaxRowsForSearch { get; set; }
        public int MaxRowsNonSearch { get; set; }
        public bool SetOCRCompareFilter { get; set; }
        public int Timeout { get; set; }
        /// <summary>The server's configuration: "Name=Value" lines of &lt;data dir&gt;/&lt;server&gt;/server.ini (made with the
        /// default "Use System Dates=Y" when the server has none yet; the sync API stand-in reads the same file).</summary>
        public IManAdditionalProperties ConfigurationData
        {
            get
            {
                string file = DmsStore.ServerSettingsFile(m_Server);
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, "Use System Dates=Y" + Environment.NewLine);
                }
                return new AdditionalPropertiesImpl(File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith(";") && l.Contains("="))
                    .Select(l => new StoreProp { Name = l.Substring(0, l.IndexOf('=')).Trim(), Value = l.Substring(l.IndexOf('=') + 1).Trim() }).ToList(), null);
            }
        }

        /// <summary>Logs in as the user running this program.</summary>
        public void TrustedLogin() { Login(Environment.UserName, null); }

        public void Login(string user, string password)
        {
            m_User = string.IsNullOrEmpty(user) ? Environment.UserName : user;
            m_Password = password;
            m_Connected = true;
            m_Databases.Clear();
            foreach (string name in DmsStore.DatabaseNames)
            {
                var db = new DatabaseImpl(this, name);
                db.EnsureUser(m_User);
                m_Databases.Add(db);
            }
        }

        public void Logout() { m_Connected = false; m_Databases.Clear(); }

        void AssertConnected()
        {
            if (!m_Connected) throw new exceptions.DmsServerException("The session to " + m_Server + " is not logged in.");
        }

        public IManDatabases Databases { get { AssertConnected(); return new DatabasesImpl(m_Databases); } }
        public IManDatabase PreferredDatabase { get { AssertConnected(); return m_Databases.FirstOrDefault(); } }
        public IManWorkArea WorkArea { get { AssertConnected(); return new WorkAreaImpl(this); } }
        internal IEnumerable<DatabaseImpl> AllDatabases { get { return m_Databases; } }

        internal DatabaseImpl GetDatabase(string name)
        {
            if (!m_Connected) TrustedLogin();
            return m_Databases.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        IEnumerable<DatabaseImpl> Select(IEnumerable names)
        {
            if (names == null) return m_Databases;
            var wanted = names.Cast<object>().Select(o => o.ToString()).ToList();
            return m_Databases.Where(d => wanted.Any(w => string.Equals(w, d.Name, StringComparison.OrdinalIgnoreCase)));
        }

        public IManContents SearchDocuments(ManStrings dblist, IManProfileSearchParameters profparams, bool searchtree)
        {
            AssertConnected();
            return new ContentsImpl(Select(dblist).SelectMany(d => d.FindDocuments((ProfileSearchParametersImpl)profparams)).Take(MaxRowsForSearch))
                { m_SearchTerms = profparams == null ? null : ((ProfileSearchParametersImpl)profparams).SearchTerms() };
        }

        public IManFolders SearchWorkspaces(IManStrings databases, IManProfileSearchParameters profileParameters, IManWorkspaceSearchParameters workspaceParameters)
        {
            AssertConnected();
            return new FoldersImpl(Select(databases).SelectMany(d => d.FindFolders("workspace", profileParameters as ProfileSearchParametersImpl, workspaceParameters as FolderSearchParametersImpl)));
        }

        internal IManFolders SearchFolders(IEnumerable databases, IManProfileSearchParameters profileParameters, IManFolderSearchParameters folderParameters)
        {
            AssertConnected();
            return new FoldersImpl(Select(databases).SelectMany(d => d.FindFolders(null, profileParameters as ProfileSearchParametersImpl, folderParameters as FolderSearchParametersImpl)));
        }
    }

    public partial class DatabasesImpl : DmsList<IManDatabase>, IManDatabases
    {
        public DatabasesImpl(IEnumerable<IManDatabase> dbs) : base(dbs, imObjectType.imTypeDatabases) { }
        public IManDatabase get_ItemByIndex(int index) { return At(index); }
        public IManDatabase ItemByIndex(int index) { return At(index); }
        public IManDatabase ItemByName(string name) { return m_Items.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)); }
    }

    public partial class WorkAreaImpl : DmsObject, IManWorkArea
    {
        readonly SessionImpl m_Session;
        public WorkAreaImpl(SessionImpl s) { m_Session = s; }
        public override string ObjectID { get { return m_Session.ObjectID + "!workarea:"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeWorkArea); } }
        public IManContents CheckedOutList
        {
            get { return new ContentsImpl(m_Session.AllDatabases.SelectMany(d => d.CheckedOutBy(m_Session.UserID))); }
        }
        public IManContents SearchDocuments(ManStrings dblist, IManProfileSearchParameters profparams, bool searchtree) { return m_Session.SearchDocuments(dblist, profparams, searchtree); }
        public IManFolders SearchFolders(ManStrings dblist, IManFolderSearchParameters parameters) { return m_Session.SearchFolders(dblist, null, parameters); }
        public IManFolders SearchProfiledFolders(IManStrings databases, IManProfileSearchParameters profileParameters, IManFolderSearchParameters folderParameters) { return m_Session.SearchFolders(databases, profileParameters, folderParameters); }

        /// <summary>The documents this user worked on, most recent first.</summary>
        public IManContents Worklist
        {
            get
            {
                string user = m_Session.UserID;
                return new ContentsImpl(m_Session.AllDatabases.SelectMany(d => d.Store.Load().Docs
                    .Where(x => x.History.Any(h => string.Equals(h.User, user, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(x => x.History.Where(h => string.Equals(h.User, user, StringComparison.OrdinalIgnoreCase)).Max(h => h.When))
                    .Select(x => (IManContent)new DocumentImpl(d, x)).ToList()));
            }
        }

        /// <summary>The user's favorites folder in the preferred database (made on first use).</summary>
        public IManFavoritesFolder FavoritesFolder { get { return (IManFavoritesFolder)UserFolder("favorites"); } }
        /// <summary>The user's subscription ("my matters") folder in the preferred database (made on first use).</summary>
        public IManSubscriptionFolder SubscriptionFolder { get { return (IManSubscriptionFolder)UserFolder("mymatters"); } }
        public IManUserPreferences UserPreferences { get { return new UserPreferencesImpl((DatabaseImpl)m_Session.PreferredDatabase, m_Session.UserID); } }

        IManFolder UserFolder(string kind)
        {
            var db = (DatabaseImpl)m_Session.PreferredDatabase;
            var rec = db.Store.Load().Folders.FirstOrDefault(f => f.Kind == kind && string.Equals(f.Owner, m_Session.UserID, StringComparison.OrdinalIgnoreCase))
                      ?? db.NewFolder(kind, 0, kind, m_Session.UserID);
            return FolderImpl.Wrap(db, rec);
        }
    }

    // ---------------------------------------------------------------- databases

    public partial class DatabaseImpl : DmsObject, IManDatabase, IManDatabaseEM, IManDatabase2
    {
        readonly SessionImpl m_Session;
        readonly string m_Name;
        internal readonly DmsStore Store;

        public DatabaseImpl(SessionImpl session, string name)
        {
            m_Session = session;
            m_Name = name;
            Store = DmsStore.Get(session.ServerName, name);
        }

        public override string ObjectID { get { return m_Session.ObjectID + "!database:" + m_Name + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeDatabase, imObjectType.imDatabase); } }
        public string Name { get { return m_Name; } }
        public IManSession Session { get { return m_Session; } }
        internal SessionImpl InternalSession { get { return m_Session; } }
        /// <summary>The database's settings file (see Settings()); changes are kept for this object only.</summary>
        public IManAdditionalProperties ConfigurationData { get { return new AdditionalPropertiesImpl(Settings(), null); } }
        public IManAttributeDefinitions AttributeDefinitions { get { return new AttributeDefinitionsImpl(); } }
        /// <summary>Every database operation is open to a logged-in user (the stand-in has no database roles).</summary>
        public bool IsOperationAllowed(imDatabaseOperation op) { return m_Session.Connected; }

        internal void EnsureUser(string user)
        {
            var data = Store.Load();
            if (!data.Users.Any(u => string.Equals(u.Id, user, StringComparison.OrdinalIgnoreCase)))
            {
                data.Users.Add(new StoreUser { Id = user, FullName = user });
                Store.Save();
            }
        }

        public IManUser GetUser(string userName)
        {
            var u = Store.Load().Users.FirstOrDefault(x => string.Equals(x.Id, userName, StringComparison.OrdinalIgnoreCase));
            return u == null ? null : new UserImpl(this, u);
        }

        public IManDocument CreateDocument() { return new DocumentImpl(this, null); }

        public IManDocument GetDocument(int number, int version)
        {
            var d = Store.FindDoc(number, version);
            return d == null ? null : new DocumentImpl(this, d);
        }

        public bool DeleteDocument(int number, int version)
        {
            var d = Store.FindDoc(number, version);
            if (d == null) return false;
            if (d.CheckedOutBy != null) throw new exceptions.DmsServerException("Document " + number + " is checked out.");
            string path = Store.ContentPath(d);
            Store.Data.Docs.Remove(d);
            foreach (var f in Store.Data.Folders) f.DocRefs.Remove(d.Number + "," + d.Version);
            Store.Save();
            if (path != null && File.Exists(path)) File.Delete(path);
            return true;
        }

        public IManFolder GetFolder(int folderId)
        {
            var f = Store.FindFolder(folderId);
            return f == null ? null : FolderImpl.Wrap(this, f);
        }

        public IManDocumentType GetDocumentTypeFromPath(string path)
        {
            string ext = Path.GetExtension(path ?? "").TrimStart('.').ToUpperInvariant();
            return new DocumentTypeImpl(DocumentTypeImpl.TypeForExtension(ext), ext);
        }

        /// <summary>The types by extension (one per extension), then the other types of the database's documents (a type
        /// the server does not know is named by its file's extension); found by extension (imSearchForApplicationExtension) or name.</summary>
        public IManDocumentTypes SearchDocumentTypes(string criteria, imSearchAttributeType searchType, bool searchAtBegin)
        {
            var others = Store.Load().Docs.Select(d => Attr(d.Attrs, imProfileAttributeID.imProfileType)).Where(t => !string.IsNullOrEmpty(t) && !DocumentTypeImpl.ByExtension.ContainsValue(t)).Distinct();
            var types = DocumentTypeImpl.ByExtension.Select(e => new DocumentTypeImpl(e.Value, e.Key)).Concat(others.Select(t => new DocumentTypeImpl(t, t)))
                .Where(t => Matches(searchType == imSearchAttributeType.imSearchForApplicationExtension ? t.ApplicationExtension : t.Name, criteria, searchAtBegin));
            return new DocumentTypesImpl(types.Cast<IManDocumentType>());
        }

        public IManDocumentClasses SearchDocumentClasses(string criteria, imSearchAttributeType searchType, bool searchAtBegin)
        {
            var classes = Store.Load().Docs.Select(d => Attr(d.Attrs, imProfileAttributeID.imProfileClass)).Where(t => !string.IsNullOrEmpty(t)).Distinct()
                .Where(t => Matches(t, criteria, searchAtBegin)).Select(t => (IManDocumentClass)new DocumentClassImpl(this, t, null));
            return new DocumentClassesImpl(classes);
        }

        public IManCustomAttributes SearchCustomAttributes(string criteria, imProfileAttributeID tableType, imSearchAttributeType searchType, imSearchEnabledDisabled enabled, bool searchAtBegin)
        {
            var values = Store.Load().Docs.Select(d => d.Attrs).Concat(Store.Data.Folders.Select(f => f.Attrs))
                .Select(a => Attr(a, tableType)).Where(v => !string.IsNullOrEmpty(v)).Distinct().Where(v => Matches(v, criteria, searchAtBegin));
            return new CustomAttributesImpl(values.Select(v => (IManCustomAttribute)new CustomAttributeImpl(v, null, tableType, this)));
        }

        internal static bool Matches(string value, string criteria, bool atBegin)
        {
            if (string.IsNullOrEmpty(criteria)) return true;
            criteria = criteria.Trim('*');
            return atBegin ? value.StartsWith(criteria, StringComparison.OrdinalIgnoreCase) : value.IndexOf(criteria, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        internal static string Attr(List<StoreAttr> attrs, imProfileAttributeID id)
        {
            var a = attrs.FirstOrDefault(x => x.Id == (int)id);
            return a == null ? null : a.Value;
        }

        internal static void SetAttr(List<StoreAttr> attrs, imProfileAttributeID id, object value)
        {
            attrs.RemoveAll(x => x.Id == (int)id);
            if (value == null) return;
            // the server keeps dates to the second (as DmsCOM reports them, "MM/dd/yyyy HH:mm:ss")
            string s = value is DateTime ? ((DateTime)value).AddTicks(-(((DateTime)value).Ticks % TimeSpan.TicksPerSecond)).ToString("o") : value is IManObject ? NameOf(value) : value.ToString();
            attrs.Add(new StoreAttr { Id = (int)id, Value = s });
        }

        static string NameOf(object o)
        {
            if (o is IManUser) return ((IManUser)o).Name;
            if (o is IManDocumentClass) return ((IManDocumentClass)o).Name;
            if (o is IManDocumentType) return ((IManDocumentType)o).Name;
            if (o is IManCustomAttribute) return ((IManCustomAttribute)o).Name;
            if (o is IManDatabase) return ((IManDatabase)o).Name;
            return ((IManObject)o).ObjectID;
        }

        public IManContents SearchDocuments(IManProfileSearchParameters profparams, bool searchtree)
        {
            return new ContentsImpl(FindDocuments((ProfileSearchParametersImpl)profparams).Take(m_Session.MaxRowsForSearch))
                { m_SearchTerms = profparams == null ? null : ((ProfileSearchParametersImpl)profparams).SearchTerms() };
        }

        public IManFolders SearchWorkspaces(IManProfileSearchParameters profparams, IManWorkspaceSearchParameters parameters)
        {
            return new FoldersImpl(FindFolders("workspace", profparams as ProfileSearchParametersImpl, parameters as FolderSearchParametersImpl));
        }

        /// <summary>Documents whose profile matches every search parameter (latest versions unless AllVersions).</summary>
        internal IEnumerable<IManContent> FindDocuments(ProfileSearchParametersImpl p)
        {
            var docs = Store.Load().Docs.ToList();
            if (!m_Session.AllVersions)
                docs = docs.GroupBy(d => d.Number).Select(g => g.OrderByDescending(d => d.Version).First()).ToList();
            foreach (var d in docs.OrderBy(d => d.Number).ThenBy(d => d.Version))
                if (p == null || p.Match(d.Attrs, Store.ContentPath(d)))
                    yield return new DocumentImpl(this, d);
        }

        internal IEnumerable<IManFolder> FindFolders(string kind, ProfileSearchParametersImpl p, FolderSearchParametersImpl f)
        {
            foreach (var rec in Store.Load().Folders.ToList())
            {
                if (kind != null && rec.Kind != kind) continue;
                if (kind == null && rec.Kind == "shortcut") continue;
                if (p != null && !p.Match(rec.Attrs, null, new[] { rec.Name, rec.Description })) continue;
                if (f != null && !f.Match(rec)) continue;
                yield return FolderImpl.Wrap(this, rec);
            }
        }

        internal IEnumerable<IManContent> CheckedOutBy(string user)
        {
            return Store.Load().Docs.Where(d => string.Equals(d.CheckedOutBy, user, StringComparison.OrdinalIgnoreCase)).Select(d => (IManContent)new DocumentImpl(this, d)).ToList();
        }

        internal StoreFolder NewFolder(string kind, int parentId, string name, string description)
        {
            var data = Store.Load();
            var rec = new StoreFolder { Id = data.NextFolder++, ParentId = parentId, Kind = kind, Name = name, Description = description, Owner = m_Session.UserID, InheritSecurity = true };
            data.Folders.Add(rec);
            Store.Save();
            return rec;
        }

        /// <summary>Creates a workspace (a top-level folder with a profile).</summary>
        public IManWorkspace CreateWorkspace()
        {
            return (IManWorkspace)FolderImpl.Wrap(this, NewFolder("workspace", 0, "", ""));
        }

        // e-mail filing requests and folder mappings
        public IEMFilingRequest CreateFilingRequest() { return new FilingRecordImpl(this, new StoreRequest { IsMapping = false }); }
        public IEMFolderMapping CreateFolderMapping() { return new FilingRecordImpl(this, new StoreRequest { IsMapping = true, Enabled = true }); }
        IEnumerable<FilingRecordImpl> Records(bool mapping) { return Store.Load().Requests.Where(r => r.IsMapping == mapping).Select(r => new FilingRecordImpl(this, r)).ToList(); }
        public IEMFilingRequests EMFilingRequestsForUser(string userId) { return new FilingRecordsImpl(Records(false).Where(r => string.Equals(r.UserID, userId, StringComparison.OrdinalIgnoreCase))); }
        public IEMFolderMappings EMFolderMappings { get { return new FilingRecordsImpl(Records(true)); } }
        public IEMFolderMappings EMFolderMappingsForUser(string userId) { return new FilingRecordsImpl(Records(true).Where(r => string.Equals(r.UserID, userId, StringComparison.OrdinalIgnoreCase))); }
        public IEMFolderMapping EMFolderMappingForEMFolder(string emFolder) { return Records(true).FirstOrDefault(r => r.EMFolder == emFolder); }
        public void RemoveFolderMapping(IEMFolderMapping mapping)
        {
            var rec = mapping as FilingRecordImpl;
            if (rec == null) return;
            Store.Load().Requests.RemoveAll(r => r.Id == rec.Record.Id);
            Store.Save();
        }
    }

    // ---------------------------------------------------------------- documents

    public partial class DocumentImpl : DmsObject, IManDocument3
    {
        readonly DatabaseImpl m_Db;
        StoreDoc m_Rec;          // null until the new document is checked in
        readonly List<StoreAttr> m_Pending;
        readonly ProfileImpl m_Profile;

        public DocumentImpl(DatabaseImpl db, StoreDoc rec)
        {
            m_Db = db;
            m_Rec = rec;
            m_Pending = rec == null ? new List<StoreAttr>() : rec.Attrs.Select(a => new StoreAttr { Id = a.Id, Value = a.Value }).ToList();
            m_Profile = new ProfileImpl(m_Db, m_Pending);
        }

        internal StoreDoc Record { get { return m_Rec; } }
        public override string ObjectID { get { return m_Db.ObjectID + "!document:" + Number + "," + Version + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeDocument, imObjectType.imTypeContent); } }
        public int Number { get { return m_Rec == null ? m_VirtualNumber : m_Rec.Number; } }
        public int Version { get { return m_Rec == null ? m_VirtualVersion : m_Rec.Version; } }
        public IManDatabase Database { get { return m_Db; } }
        public IManProfile Profile { get { return m_Profile; } }
        public string Name { get { return m_Profile.Text(imProfileAttributeID.imProfileName); } }
        public string Description { get { return Get(imProfileAttributeID.imProfileDescription); } set { SetAttributeByID(imProfileAttributeID.imProfileDescription, value); } }
        public string Comment { get { return Get(imProfileAttributeID.imProfileComment); } set { SetAttributeByID(imProfileAttributeID.imProfileComment, value); } }
        public string Extension { get { return m_Rec == null || m_Rec.ContentFile == null ? PlannedExtension : Path.GetExtension(m_Rec.ContentFile).TrimStart('.'); } }
        public int Size { get { string p = m_Rec == null ? null : m_Db.Store.ContentPath(m_Rec); return p != null && File.Exists(p) ? (int)new FileInfo(p).Length : 0; } }
        public DateTime EditDate { get { return Date(imProfileAttributeID.imProfileEditDate); } }
        public DateTime AccessTime { get { return Date(imProfileAttributeID.imProfileAccessTime); } }
        public bool CheckedOut { get { return m_Rec != null && m_Rec.CheckedOutBy != null; } }
        public bool Locked { get { return CheckedOut; } }
        public string CheckoutComment { get { return m_Rec == null ? null : m_Rec.CheckoutComment; } }
        public string CheckoutLocation { get { return m_Rec == null ? null : m_Rec.CheckoutLocation; } }
        public string CheckoutPath { get { return m_Rec == null ? null : m_Rec.CheckoutPath; } set { if (m_Rec != null) { m_Rec.CheckoutPath = value; m_Db.Store.Save(); } } }
        public IManUser InUseBy { get { return CheckedOut ? m_Db.GetUser(m_Rec.CheckedOutBy) : null; } }
        public IManUser Author { get { return UserAttr(imProfileAttributeID.imProfileAuthor); } set { SetAttributeByID(imProfileAttributeID.imProfileAuthor, value); } }
        public IManUser LastUser { get { return UserAttr(imProfileAttributeID.imProfileLastUser); } }
        /// <summary>The profile's indexable field (set on a declared document); false when unset.</summary>
        public bool Indexable { get { string v = Get(imProfileAttributeID.imProfileIndexable); return v != null && (v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase) || v.Equals("Y", StringComparison.OrdinalIgnoreCase)); } }
        public int RetentionDays { get { int v; return int.TryParse(Get(imProfileAttributeID.imProfileRetainDays), out v) ? v : 0; } }
        /// <summary>The session user's access from the ACL and default security (the author has all rights).</summary>
        public imAccessRight EffectiveAccess
        {
            get { return m_Rec == null ? imAccessRight.imRightAll : (imAccessRight)DmsAccess.Level(m_Db.Store.Load(), m_Db.InternalSession.UserID, m_Rec.Acls, m_Rec.DefaultSecurity, DatabaseImpl.Attr(m_Rec.Attrs, imProfileAttributeID.imProfileAuthor)); }
        }
        public imDocumentSubType SubType { get { int v; return int.TryParse(Get(imProfileAttributeID.imProfileSubType), out v) ? (imDocumentSubType)v : default(imDocumentSubType); } set { SetAttributeByID(imProfileAttributeID.imProfileSubType, (int)value); } }
        public IManSecurity Security { get { return m_Rec == null ? new SecurityImpl(m_Db, new List<StoreAcl>(), null) : new SecurityImpl(m_Db, m_Rec.Acls, () => Save(), () => m_Rec.DefaultSecurity, v => m_Rec.DefaultSecurity = v); } }
        public IManAdditionalProperties AdditionalProperties { get { return new AdditionalPropertiesImpl(m_Rec == null ? new List<StoreProp>() : m_Rec.Props, () => Save()); } }
        public IManHistoryList HistoryList { get { return new HistoryListImpl(m_Rec == null ? new List<StoreHistory>() : m_Rec.History, m_Db, () => Save()); } }
        public IManDocumentClass Class
        {
            get { string c = Get(imProfileAttributeID.imProfileClass); return c == null ? null : new DocumentClassImpl(m_Db, c, null); }
            set { SetAttributeByID(imProfileAttributeID.imProfileClass, value == null ? null : value.Name); }
        }
        public IManDocumentClass SubClass
        {
            get { string c = Get(imProfileAttributeID.imProfileSubClass); return c == null ? null : new DocumentClassImpl(m_Db, c, null); }
            set { SetAttributeByID(imProfileAttributeID.imProfileSubClass, value == null ? null : value.Name); }
        }
        public IManDocumentType Type
        {
            get { string t = Get(imProfileAttributeID.imProfileType); return t == null ? null : new DocumentTypeImpl(t, Extension); }
            set { SetAttributeByID(imProfileAttributeID.imProfileType, value == null ? null : value.Name); }
        }

        string Get(imProfileAttributeID id) { return DatabaseImpl.Attr(m_Pending, id); }
        DateTime Date(imProfileAttributeID id) { DateTime d; return DateTime.TryParse(Get(id), null, System.Globalization.DateTimeStyles.RoundtripKind, out d) ? d : DateTime.MinValue; }
        IManUser UserAttr(imProfileAttributeID id) { return m_Profile.GetAttributeByID(id) as IManUser; }

        public object GetAttributeByID(imProfileAttributeID id) { object v; return Computed(id, out v) ? m_Profile.Typed(id, v) : m_Profile.GetAttributeByID(id); }
        public object GetAttributeValueByID(imProfileAttributeID id) { object v; return Computed(id, out v) ? v : m_Profile.GetAttributeValueByID(id); }

        /// <summary>Fields the server computes rather than stores: the check-out (lock) state.</summary>
        bool Computed(imProfileAttributeID id, out object value)
        {
            value = null;
            if (id == imProfileAttributeID.imProfileCheckedOut || id == imProfileAttributeID.imProfileDocLockState) { value = CheckedOut; return true; }
            if (id == imProfileAttributeID.imProfileCheckOutUserID) { value = CheckedOut ? m_Rec.CheckedOutBy : null; return true; }
            if (id == imProfileAttributeID.imProfileDocEditDate) { value = m_Profile.GetAttributeByID(imProfileAttributeID.imProfileEditDate); return true; }
            if (id == imProfileAttributeID.imProfileEditTime) { value = m_Profile.GetAttributeByID(imProfileAttributeID.imProfileEditDate); return true; }   // the edit date with its time of day
            if (id == imProfileAttributeID.imPACreationDateTime) { value = m_Profile.GetAttributeByID(imProfileAttributeID.imProfileCreateDate); return true; }
            if (id == imProfileAttributeID.imPASize && m_Profile.GetAttributeByID(id) == null)
            {
                // unset: the content file's length
                string path = m_Rec == null ? null : m_Db.Store.ContentPath(m_Rec);
                value = path != null && File.Exists(path) ? (int)new FileInfo(path).Length : 0;
                return true;
            }
            if (id == imProfileAttributeID.imPAFileDateTime || id == imProfileAttributeID.imPAFileEditDateTime)
            {
                // the content file's date
                string path = m_Rec == null ? null : m_Db.Store.ContentPath(m_Rec);
                value = path != null && File.Exists(path) ? (object)File.GetLastWriteTime(path) : null;
                return true;
            }
            return false;
        }
        public void SetAttributeByID(imProfileAttributeID id, object value) { DatabaseImpl.SetAttr(m_Pending, id, value); }

        public IManFolders Folders
        {
            get
            {
                string key = Number + "," + Version;
                return new FoldersImpl(m_Db.Store.Load().Folders.Where(f => f.DocRefs.Contains(key)).Select(f => FolderImpl.Wrap(m_Db, f)).ToList());
            }
        }

        public bool IsLatestVersion { get { return m_Rec == null || m_Db.Store.FindDoc(m_Rec.Number, 0) == m_Rec; } }
        public IManDocument LatestVersion { get { return m_Rec == null ? this : m_Db.GetDocument(m_Rec.Number, 0); } }
        /// <summary>Reading needs read access; changing the profile, checking in or saving needs read-write access and
        /// the document not checked out by someone else.</summary>
        public bool IsOperationAllowed(imDocumentOperation op)
        {
            int level = (int)EffectiveAccess;
            if (op == imDocumentOperation.imdocGetSecurity) return level >= 1;
            if (level < 2) return false;
            return !CheckedOut || string.Equals(m_Rec.CheckedOutBy, m_Db.InternalSession.UserID, StringComparison.OrdinalIgnoreCase);
        }

        public void Refresh()
        {
            if (m_Rec == null) return;
            var fresh = m_Db.Store.FindDoc(m_Rec.Number, m_Rec.Version);
            if (fresh == null) return;
            m_Rec = fresh;
            m_Pending.Clear();
            m_Pending.AddRange(fresh.Attrs.Select(a => new StoreAttr { Id = a.Id, Value = a.Value }));
        }

        void Save()
        {
            if (m_Rec == null) return;
            m_Db.Store.Save();
        }

        /// <summary>Writes the profile changes to the store.</summary>
        public void Update()
        {
            if (m_Rec == null) throw new exceptions.DmsServerException("The document has not been checked in yet.");
            var rec = m_Db.Store.FindDoc(m_Rec.Number, m_Rec.Version) ?? m_Rec;
            m_Rec = rec;
            rec.Attrs = m_Pending.Select(a => new StoreAttr { Id = a.Id, Value = a.Value }).ToList();
            DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileEditProfileTime, DateTime.Now);
            m_Db.Store.Save();
        }

        public IManProfileUpdateResult UpdateWithResults() { Update(); return new ProfileUpdateResultImpl(); }

        public void GetCopy(string path, imGetCopyOptions options)
        {
            string src = m_Rec == null ? null : m_Db.Store.ContentPath(m_Rec);
            if (src == null || !File.Exists(src)) throw new FileNotFoundException("The document has no content.", path);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.Copy(src, path, true);
            DatabaseImpl.SetAttr(m_Rec.Attrs, imProfileAttributeID.imProfileAccessTime, DateTime.Now);
            m_Db.Store.Save();
        }

        public void CheckOut(string path, imCheckOutOptions options, DateTime dueDate, string comment)
        {
            if (m_Rec == null) throw new exceptions.DmsServerException("The document has not been checked in yet.");
            if (CheckedOut && !string.Equals(m_Rec.CheckedOutBy, m_Db.InternalSession.UserID, StringComparison.OrdinalIgnoreCase))
                throw new exceptions.DmsServerException("Document " + Number + " is checked out by " + m_Rec.CheckedOutBy + ".");
            if (!string.IsNullOrEmpty(path)) GetCopy(path, default(imGetCopyOptions));
            m_Rec.CheckedOutBy = m_Db.InternalSession.UserID;
            m_Rec.CheckoutPath = path;
            m_Rec.CheckoutComment = comment;
            m_Rec.CheckoutLocation = Environment.MachineName;
            m_Rec.CheckoutWhen = DateTime.Now;
            DatabaseImpl.SetAttr(m_Rec.Attrs, imProfileAttributeID.imProfileCheckoutDueDate, dueDate == DateTime.MinValue || dueDate == default(DateTime) ? null : (object)dueDate);
            m_Db.Store.Save();
        }

        public bool UnlockContent()
        {
            if (m_Rec == null || m_Rec.CheckedOutBy == null) return false;
            m_Rec.CheckedOutBy = null; m_Rec.CheckoutPath = null; m_Rec.CheckoutComment = null; m_Rec.CheckoutLocation = null;
            m_Db.Store.Save();
            return true;
        }

        public IManDocument CheckIn(string filename, imCheckinDisposition action, imCheckinOptions options, ref object errorResults)
        {
            return CheckInEx(filename, action, options, imHistEvent.imHistEvCheckInNew, null, null, null, ref errorResults);
        }

        /// <summary>
        /// Stores the file: a new document (number), a new version of this one, or a replacement of this
        /// version, as the disposition says; the profile set so far goes with it.
        /// </summary>
        public IManDocument CheckInEx(string filename, imCheckinDisposition action, imCheckinOptions options, imHistEvent hevent, string application, string comment, string location, ref object errorResults)
        {
            var result = DoCheckIn(filename, action, options, null, hevent, application, comment, location);
            if (!result.Succeeded) { errorResults = result.ErrorList; return null; }
            return result.Result;
        }

        public IManDocument Sync(string path, imCheckinDisposition how, DateTime echoEditDate, ref object errorResults)
        {
            return CheckInEx(path, how, default(imCheckinOptions), imHistEvent.imHistEvCheckInNew, null, null, null, ref errorResults);
        }

        public IManCheckinResult CheckInExToFolderAsNewDocumentWithResults(string filename, imCheckinOptions options, IManFolder folder, imHistEvent hevent, string application, string comment, string location)
        {
            return DoCheckIn(filename, imCheckinDisposition.imCheckinNewDocument, options, folder, hevent, application, comment, location);
        }

        internal CheckinResultImpl DoCheckIn(string filename, imCheckinDisposition action, imCheckinOptions options, IManFolder folder, imHistEvent hevent, string application, string comment, string location)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                return new CheckinResultImpl(null, 2, "The file to check in does not exist: " + filename);
            var missing = new List<string>();
            if (DatabaseImpl.Attr(m_Pending, imProfileAttributeID.imProfileDescription) == null && DatabaseImpl.Attr(m_Pending, imProfileAttributeID.imProfileName) == null)
                missing.Add("Description");
            if (missing.Count > 0)
                return new CheckinResultImpl(null, 1, "Required profile fields are empty: " + string.Join(", ", missing));
            var data = m_Db.Store.Load();
            string user = m_Db.InternalSession.UserID;
            StoreDoc rec;
            bool replace = m_Rec != null && (action.ToString().IndexOf("Replace", StringComparison.OrdinalIgnoreCase) >= 0 || action.ToString().IndexOf("Overwrite", StringComparison.OrdinalIgnoreCase) >= 0);
            bool newVersion = m_Rec != null && !replace && action.ToString().IndexOf("Version", StringComparison.OrdinalIgnoreCase) >= 0;
            if (replace)
            {
                rec = m_Db.Store.FindDoc(m_Rec.Number, m_Rec.Version);
            }
            else
            {
                rec = new StoreDoc();
                if (newVersion)
                {
                    rec.Number = m_Rec.Number;
                    rec.Version = data.Docs.Where(d => d.Number == m_Rec.Number).Max(d => d.Version) + 1;
                }
                else
                {
                    // a virtual document keeps the number (and version) reserved for it
                    rec.Number = m_VirtualNumber > 0 ? m_VirtualNumber : data.NextDoc++;
                    rec.Version = m_VirtualNumber > 0 ? m_VirtualVersion : 1;
                }
                data.Docs.Add(rec);
            }
            rec.Attrs = m_Pending.Select(a => new StoreAttr { Id = a.Id, Value = a.Value }).ToList();
            DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileNum, rec.Number);
            DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileVersion, rec.Version);
            DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileDatabase, m_Db.Name);
            if (DatabaseImpl.Attr(rec.Attrs, imProfileAttributeID.imProfileAuthor) == null) DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileAuthor, user);
            if (DatabaseImpl.Attr(rec.Attrs, imProfileAttributeID.imProfileOperator) == null) DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileOperator, user);
            if (DatabaseImpl.Attr(rec.Attrs, imProfileAttributeID.imProfileType) == null)
                DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileType, DocumentTypeImpl.TypeForExtension(Path.GetExtension(filename).TrimStart('.').ToUpperInvariant()));
            DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileLastUser, user);
            DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileEditDate, DateTime.Now);
            DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileEditProfileTime, DateTime.Now);
            if (DatabaseImpl.Attr(rec.Attrs, imProfileAttributeID.imProfileCreateDate) == null) DatabaseImpl.SetAttr(rec.Attrs, imProfileAttributeID.imProfileCreateDate, DateTime.Now);
            rec.ContentFile = m_Db.Store.StoreContent(filename, rec.Number, rec.Version);
            bool keep = action.ToString().IndexOf("KeepCheckedOut", StringComparison.OrdinalIgnoreCase) >= 0
                        || options.ToString().IndexOf("KeepCheckedOut", StringComparison.OrdinalIgnoreCase) >= 0;
            if (m_Rec != null && (!keep || rec != m_Db.Store.FindDoc(m_Rec.Number, m_Rec.Version)))
            {
                var old = m_Db.Store.FindDoc(m_Rec.Number, m_Rec.Version);
                if (old != null && old != rec) { old.CheckedOutBy = null; old.CheckoutPath = null; old.CheckoutComment = null; }
            }
            if (keep)
            {
                // the stored version stays checked out to the user, from the file just checked in
                rec.CheckedOutBy = user; rec.CheckoutPath = filename; rec.CheckoutLocation = Environment.MachineName; rec.CheckoutWhen = DateTime.Now;
            }
            else if (rec.CheckedOutBy != null && string.Equals(rec.CheckedOutBy, user, StringComparison.OrdinalIgnoreCase))
            {
                rec.CheckedOutBy = null; rec.CheckoutPath = null; rec.CheckoutComment = null;
            }
            rec.History.Add(new StoreHistory { Activity = (int)hevent, When = DateTime.Now, User = user, Application = application, Comment = comment, Location = location });
            if (folder != null)
            {
                var f = m_Db.Store.FindFolder(folder.FolderID);
                if (f != null) f.DocRefs.Add(rec.Number + "," + rec.Version);
            }
            m_Db.Store.Save();
            if (m_Rec == null) { m_Rec = rec; }
            return new CheckinResultImpl(new DocumentImpl(m_Db, rec), 0, null);
        }
    }

    public partial class ProfileImpl : DmsObject, IManProfile
    {
        readonly DatabaseImpl m_Db;
        readonly List<StoreAttr> m_Attrs;
        public ProfileImpl(DatabaseImpl db, List<StoreAttr> attrs) { m_Db = db; m_Attrs = attrs; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeProfile); } }
        /// <summary>The users callers read from GetAttributeByID as IManUser (author, operator, typist, check-in user, ...).</summary>
        static readonly imProfileAttributeID[] s_Users =
        {
            imProfileAttributeID.imProfileAuthor, imProfileAttributeID.imProfileOperator, imProfileAttributeID.imProfileLastUser,
            imProfileAttributeID.imProfileInUseBy, imProfileAttributeID.imProfileCheckOutUserID, imProfileAttributeID.imPrAttrNrTypist,
            imProfileAttributeID.imPrAttrNrCheckInUser, imProfileAttributeID.imProfileOwner, imProfileAttributeID.imProfileAssignedTo,
        };
        /// <summary>The object: the users as IManUser and the class and subclass as IManDocumentClass; else as GetAttributeValueByID.</summary>
        public object GetAttributeByID(imProfileAttributeID id) { return Typed(id, GetAttributeValueByID(id)); }
        internal object Typed(imProfileAttributeID id, object value)
        {
            string s = value as string;
            if (s == null) return value;
            if (s_Users.Contains(id)) return m_Db.GetUser(s) ?? new UserImpl(m_Db, new StoreUser { Id = s, FullName = s });
            if (id == imProfileAttributeID.imProfileClass) return new DocumentClassImpl(m_Db, s, null);
            if (id == imProfileAttributeID.imProfileSubClass) return new DocumentClassImpl(m_Db, s, DatabaseImpl.Attr(m_Attrs, imProfileAttributeID.imProfileClass));
            return value;
        }
        /// <summary>The stored text (users by ID, classes by name); the name is the description when none is set.</summary>
        internal string Text(imProfileAttributeID id)
        {
            return DatabaseImpl.Attr(m_Attrs, id) ?? (id == imProfileAttributeID.imProfileName ? DatabaseImpl.Attr(m_Attrs, imProfileAttributeID.imProfileDescription) : null);
        }
        /// <summary>The value: the stored text, dates as DateTime, number, version and size as int, flags as bool.</summary>
        public object GetAttributeValueByID(imProfileAttributeID id)
        {
            string v = Text(id);
            bool b;
            if (IsFlag(id)) return bool.TryParse(v, out b) && b;   // the DMS gives false for an unset flag
            if (v == null) return null;
            DateTime d;
            int n;
            if (id == imProfileAttributeID.imPASize && int.TryParse(v, out n)) return n;
            if (v.Length >= 19 && v[4] == '-' && DateTime.TryParse(v, null, System.Globalization.DateTimeStyles.RoundtripKind, out d)) return d;
            if ((id == imProfileAttributeID.imProfileNum || id == imProfileAttributeID.imProfileVersion) && int.TryParse(v, out n)) return n;
            return v;
        }
        /// <summary>The boolean profile attributes callers unbox.</summary>
        static bool IsFlag(imProfileAttributeID id)
        {
            return id == imProfileAttributeID.imPACSBoolean1 || id == imProfileAttributeID.imPACSBoolean2 || id == imProfileAttributeID.imPACSBoolean3
                || id == imProfileAttributeID.imPACSBoolean4 || id == imProfileAttributeID.imPAIsExternal || id == imProfileAttributeID.imPAHasAttachment
                || id == imProfileAttributeID.imPAExternalAsNormal;
        }
        public void SetAttributeByID(imProfileAttributeID id, object value) { DatabaseImpl.SetAttr(m_Attrs, id, value); }
        public IManDatabase Database { get { return m_Db; } }
    }

    public partial class CheckinResultImpl : DmsObject, IManCheckinResult
    {
        readonly IManDocument m_Doc;
        readonly int m_Code;
        readonly string m_Message;
        public CheckinResultImpl(IManDocument doc, int code, string message) { m_Doc = doc; m_Code = code; m_Message = message; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeCheckinResult); } }
        public bool Succeeded { get { return m_Code == 0; } }
        public int ErrorCode { get { return m_Code; } }
        public string ErrorMessage { get { return m_Message; } }
        public IManDocument Result { get { return m_Doc; } }
        public IManProfileErrors ErrorList { get { return new ProfileErrorsImpl(m_Code == 0 ? new IManProfileError[0] : new IManProfileError[] { new ProfileErrorImpl(m_Message) }); } }
    }

    public partial class ProfileErrorsImpl : DmsList<IManProfileError>, IManProfileErrors
    {
        public ProfileErrorsImpl(IEnumerable<IManProfileError> e) : base(e, imObjectType.imTypeProfileErrors) { }
        public IManProfileError get_ItemByIndex(int index) { return At(index); }
    }

    public partial class ProfileErrorImpl : DmsObject, IManProfileError
    {
        readonly string m_Description;
        readonly imProfileAttributeID m_Attr;
        public ProfileErrorImpl(string d) : this(d, default(imProfileAttributeID)) { }
        public ProfileErrorImpl(string d, imProfileAttributeID attr) { m_Description = d; m_Attr = attr; }
        public string Description { get { return m_Description; } }
        /// <summary>The profile field the error is about.</summary>
        public imProfileAttributeID AttribID { get { return m_Attr; } }
        public imProfileErrorCode ErrorCode { get { return default(imProfileErrorCode); } }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeProfileError); } }
    }

    public partial class ProfileUpdateResultImpl : DmsObject, IManProfileUpdateResult
    {
        public bool Succeeded { get { return true; } }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeProfileUpdateResult); } }
    }

    public partial class ContentsImpl : DmsList<IManContent>, IManDocuments
    {
        public ContentsImpl(IEnumerable<IManContent> items) : base(items, imObjectType.imTypeContents) { }
        public IManContent get_ItemByIndex(int index) { return At(index); }
        public IManContent ItemByIndex(int index) { return At(index); }
        public bool Contains(IManContent c) { return c != null && m_Items.Any(x => x.ObjectID == c.ObjectID); }
        public void RemoveByObject(IManContent c) { m_Items.RemoveAll(x => c != null && x.ObjectID == c.ObjectID); }
        public virtual IManContent AddDocumentReference(IManDocument target) { m_Items.Add(target); return target; }
    }

    public partial class DocumentTypeImpl : DmsObject, IManDocumentType
    {
        readonly string m_Name, m_Ext;
        public DocumentTypeImpl(string name, string ext) { m_Name = name; m_Ext = ext; }
        public override string ObjectID { get { return "!doctype:" + m_Name + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeDocumentType); } }
        public string Name { get { return m_Name; } }
        public string Description { get { return m_Name; } }
        public string ApplicationExtension { get { return m_Ext; } }
        /// <summary>The server's document types by file extension.</summary>
        internal static readonly Dictionary<string, string> ByExtension = new Dictionary<string, string>
        {
            // the earlier binary formats and the XML formats of Office 2007 on are types of their own
            { "DOC", "WORD" }, { "DOT", "WORD" }, { "RTF", "WORD" },
            { "DOCX", "WORDX" }, { "DOTX", "WORDX" }, { "DOCM", "WORDX" }, { "DOTM", "WORDX" },
            { "XLS", "EXCEL" }, { "XLSX", "EXCELX" }, { "XLSM", "EXCELX" },
            { "PPT", "PPT" }, { "PPTX", "PPTX" },
            { "MSG", "MIME" }, { "EML", "MIME" },
            { "PDF", "ACROBAT" }, { "TXT", "ANSI" },
        };
        internal static string TypeForExtension(string ext)
        {
            string type;
            return ByExtension.TryGetValue(ext ?? "", out type) ? type : string.IsNullOrEmpty(ext) ? "ANSI" : ext;
        }
    }

    public partial class DocumentTypesImpl : DmsList<IManDocumentType>, IManDocumentTypes
    {
        public DocumentTypesImpl(IEnumerable<IManDocumentType> t) : base(t, imObjectType.imTypeDocumentTypes) { }
        public IManDocumentType Item(object index)
        {
            if (index is int) return At((int)index);
            return m_Items.FirstOrDefault(t => string.Equals(t.Name, Convert.ToString(index), StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class DocumentClassImpl : DmsObject, IManDocumentClass
    {
        readonly DatabaseImpl m_Db;
        readonly string m_Name, m_Parent;
        public DocumentClassImpl(DatabaseImpl db, string name, string parent) { m_Db = db; m_Name = name; m_Parent = parent; }
        public override string ObjectID { get { return "!docclass:" + m_Name + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeDocumentClass); } }
        public string Name { get { return m_Name; } }
        public string Description { get { return m_Name; } }
        public imSecurityType DefaultSecurity { get { return default(imSecurityType); } }
        public bool SubClassRequired { get { return false; } }
        public IManDocumentClasses GetSubClasses(string criteria, imSearchAttributeType searchType, bool atBegin)
        {
            var subs = m_Db.Store.Load().Docs.Where(d => DatabaseImpl.Attr(d.Attrs, imProfileAttributeID.imProfileClass) == m_Name)
                .Select(d => DatabaseImpl.Attr(d.Attrs, imProfileAttributeID.imProfileSubClass)).Where(s => !string.IsNullOrEmpty(s)).Distinct()
                .Where(s => DatabaseImpl.Matches(s, criteria, atBegin)).Select(s => (IManDocumentClass)new DocumentClassImpl(m_Db, s, m_Name));
            return new DocumentClassesImpl(subs);
        }
    }

    public partial class DocumentClassesImpl : DmsList<IManDocumentClass>, IManDocumentClasses
    {
        public DocumentClassesImpl(IEnumerable<IManDocumentClass> c) : base(c, imObjectType.imTypeDocumentClasses) { }
        public IManDocumentClass get_ItemByIndex(int index) { return At(index); }
        public IManDocumentClass ItemByName(string name) { return m_Items.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }
    }

    public partial class CustomAttributeImpl : DmsObject, IManCustomAttribute
    {
        readonly string m_Name;
        readonly IManCustomAttribute m_Parent;
        readonly imProfileAttributeID m_Type;
        public CustomAttributeImpl(string name, IManCustomAttribute parent) : this(name, parent, default(imProfileAttributeID)) { }
        readonly DatabaseImpl m_Db;
        public CustomAttributeImpl(string name, IManCustomAttribute parent, imProfileAttributeID type) : this(name, parent, type, null) { }
        public CustomAttributeImpl(string name, IManCustomAttribute parent, imProfileAttributeID type, DatabaseImpl db) { m_Name = name; m_Parent = parent; m_Type = type; m_Db = db; }
        /// <summary>The profile field whose lookup table holds this value.</summary>
        public imProfileAttributeID Type { get { return m_Type; } }
        public override string ObjectID { get { return "!customattr:" + m_Name + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeCustomAttribute); } }
        public string Name { get { return m_Name; } }
        public string Description { get { return m_Name; } }
        public IManCustomAttribute Parent { get { return m_Parent; } }
        /// <summary>The values of the dependent field (custom2 under custom1, custom30 under custom29) stored together with this value.</summary>
        public IManCustomAttributes GetChildList(string criteria, imSearchAttributeType t, imSearchEnabledDisabled e, bool atBegin)
        {
            imProfileAttributeID child = m_Type == imProfileAttributeID.imProfileCustom1 ? imProfileAttributeID.imProfileCustom2
                                       : m_Type == imProfileAttributeID.imProfileCustom29 ? imProfileAttributeID.imProfileCustom30 : m_Type;
            if (m_Db == null || child == m_Type) return new CustomAttributesImpl(new IManCustomAttribute[0]);
            var data = m_Db.Store.Load();
            var values = data.Docs.Select(d => d.Attrs).Concat(data.Folders.Select(f => f.Attrs))
                .Where(a => DatabaseImpl.Attr(a, m_Type) == m_Name).Select(a => DatabaseImpl.Attr(a, child))
                .Where(v => !string.IsNullOrEmpty(v)).Distinct().Where(v => DatabaseImpl.Matches(v, criteria, atBegin));
            return new CustomAttributesImpl(values.Select(v => (IManCustomAttribute)new CustomAttributeImpl(v, this, child, m_Db)).ToList());
        }
    }

    public partial class CustomAttributesImpl : DmsList<IManCustomAttribute>, IManCustomAttributes
    {
        public CustomAttributesImpl(IEnumerable<IManCustomAttribute> c) : base(c, imObjectType.imTypeCustomAttributes) { }
        public IManCustomAttribute ItemByIndex(int index) { return At(index); }
    }

    public partial class AttributeDefinitionsImpl : DmsList<IManAttributeDefinition>, IManAttributeDefinitions
    {
        public AttributeDefinitionsImpl() : base(new IManAttributeDefinition[0], imObjectType.imTypeAttributeDefinitions) { }
        public IManAttributeDefinition ItemByID(imProfileAttributeID id) { return new AttributeDefinitionImpl(id); }
    }

    public partial class AttributeDefinitionImpl : DmsObject, IManAttributeDefinition
    {
        readonly imProfileAttributeID m_Id;
        public AttributeDefinitionImpl(imProfileAttributeID id) { m_Id = id; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeAttributeDefinition); } }
        /// <summary>The server's caption of the attribute: the words of the shortest of its names that start with
        /// "imProfile", without that prefix (imProfileEditDate: "Edit Date"); an attribute without such a name is
        /// captioned by its name.</summary>
        public string Caption
        {
            get
            {
                string s = Enum.GetNames(typeof(imProfileAttributeID)).Where(n => n.StartsWith("imProfile") && Enum.Parse(typeof(imProfileAttributeID), n).Equals(m_Id))
                    .OrderBy(n => n.Length).FirstOrDefault();
                return s == null ? m_Id.ToString() : System.Text.RegularExpressions.Regex.Replace(s.Substring(9), "(?<=[a-z0-9])(?=[A-Z])|(?<=[a-z])(?=[0-9])", " ");
            }
        }
    }

    // ---------------------------------------------------------------- users and security

    public partial class UserImpl : DmsObject, IManUser
    {
        readonly DatabaseImpl m_Db;
        readonly StoreUser m_Rec;
        public UserImpl(DatabaseImpl db, StoreUser rec) { m_Db = db; m_Rec = rec; }
        public override string ObjectID { get { return m_Db.ObjectID + "!user:" + m_Rec.Id + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeUser); } }
        public string Name { get { return m_Rec.Id; } }
        public string FullName { get { return m_Rec.FullName ?? m_Rec.Id; } }
        public bool LoginEnabled { get { return true; } }
        public IManGroups Groups { get { return new GroupsImpl(m_Rec.Groups.Select(g => (IManGroup)new GroupImpl(g))); } }
        public IManSecurityTemplate DefaultSecurityTemplate { get { return new SecurityTemplateImpl(new SecurityImpl(m_Db, new List<StoreAcl>(), null)); } }
        /// <summary>The user's role: the stand-in's users have one that restricts no search field.</summary>
        public IManRole Role { get { return new RoleImpl(); } }
    }

    public partial class RoleImpl : DmsObject, IManRole
    {
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeUser); } }
        public IManRoleSearchProfiles SearchValues { get { return new RoleSearchProfilesImpl(); } }
    }

    public partial class RoleSearchProfilesImpl : DmsList<IManRoleSearchProfile>, IManRoleSearchProfiles
    {
        public RoleSearchProfilesImpl() : base(new IManRoleSearchProfile[0], imObjectType.imTypeUser) { }
    }

    public partial class GroupImpl : DmsObject, IManGroup
    {
        readonly string m_Name;
        public GroupImpl(string name) { m_Name = name; }
        public override string ObjectID { get { return "!group:" + m_Name + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeGroup); } }
        public string Name { get { return m_Name; } }
    }

    public partial class GroupsImpl : DmsList<IManGroup>, IManGroups
    {
        public GroupsImpl(IEnumerable<IManGroup> g) : base(g, imObjectType.imTypeGroups) { }
    }

    public partial class SecurityTemplateImpl : DmsObject, IManSecurityTemplate
    {
        readonly IManSecurity m_Security;
        public SecurityTemplateImpl(IManSecurity s) { m_Security = s; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeSecurityTemplate); } }
        public IManSecurity Security { get { return m_Security; } }
    }

    public partial class SecurityImpl : DmsObject, IManSecurity
    {
        readonly DatabaseImpl m_Db;
        readonly List<StoreAcl> m_Acls;
        readonly Action m_Save;
        readonly Func<int> m_GetDefault;
        readonly Action<int> m_SetDefault;
        int m_Default;
        public SecurityImpl(DatabaseImpl db, List<StoreAcl> acls, Action save) : this(db, acls, save, null, null) { }
        public SecurityImpl(DatabaseImpl db, List<StoreAcl> acls, Action save, Func<int> getDefault, Action<int> setDefault)
        {
            m_Db = db; m_Acls = acls; m_Save = save ?? (() => { });
            m_GetDefault = getDefault ?? (() => m_Default);
            m_SetDefault = setDefault ?? (v => m_Default = v);
        }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeSecurity); } }
        /// <summary>Who may see the object when no ACL entry names the user: public, private (owner only), view-only.</summary>
        public imSecurityType DefaultVisibility { get { return (imSecurityType)m_GetDefault(); } set { m_SetDefault((int)value); m_Save(); } }
        public bool Inherited { get; set; }
        public IManUserACLs UserACLs { get { return new AclsImpl(m_Db, m_Acls, false, m_Save); } }
        public IManGroupACLs GroupACLs { get { return new AclsImpl(m_Db, m_Acls, true, m_Save); } }
    }

    public partial class AclsImpl : DmsObject, IManUserACLs, IManGroupACLs
    {
        readonly DatabaseImpl m_Db;
        readonly List<StoreAcl> m_Acls;
        readonly bool m_Groups;
        readonly Action m_Save;
        public AclsImpl(DatabaseImpl db, List<StoreAcl> acls, bool groups, Action save) { m_Db = db; m_Acls = acls; m_Groups = groups; m_Save = save; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeACLs); } }
        List<StoreAcl> Mine { get { return m_Acls.Where(a => a.IsGroup == m_Groups).ToList(); } }
        public int Count { get { return Mine.Count; } }
        public IEnumerator GetEnumerator() { return Mine.Select(a => new AclImpl(m_Db, a, m_Save)).GetEnumerator(); }
        StoreAcl Put(string name, imAccessRight right)
        {
            var a = m_Acls.FirstOrDefault(x => x.IsGroup == m_Groups && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (a == null) { a = new StoreAcl { Name = name, IsGroup = m_Groups }; m_Acls.Add(a); }
            a.Right = (int)right;
            m_Save();
            return a;
        }
        IManUserACL IManUserACLs.Add(string name, imAccessRight right) { return new AclImpl(m_Db, Put(name, right), m_Save); }
        IManGroupACL IManGroupACLs.Add(string name, imAccessRight right) { return new AclImpl(m_Db, Put(name, right), m_Save); }
        IManUserACL IManUserACLs.ItemByIndex(int index) { return new AclImpl(m_Db, Mine[index - 1], m_Save); }
        IManGroupACL IManGroupACLs.ItemByIndex(int index) { return new AclImpl(m_Db, Mine[index - 1], m_Save); }
    }

    public partial class AclImpl : DmsObject, IManUserACL, IManGroupACL
    {
        readonly DatabaseImpl m_Db;
        readonly StoreAcl m_Rec;
        readonly Action m_Save;
        public AclImpl(DatabaseImpl db, StoreAcl rec, Action save) { m_Db = db; m_Rec = rec; m_Save = save; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeACL); } }
        public imAccessRight Right { get { return (imAccessRight)m_Rec.Right; } set { m_Rec.Right = (int)value; m_Save(); } }
        public IManUser User { get { return m_Db.GetUser(m_Rec.Name) ?? new UserImpl(m_Db, new StoreUser { Id = m_Rec.Name }); } }
        public IManGroup Group { get { return new GroupImpl(m_Rec.Name); } }
    }

    public partial class AdditionalPropertiesImpl : DmsObject, IManAdditionalProperties
    {
        readonly List<StoreProp> m_Props;
        readonly Action m_Save;
        public AdditionalPropertiesImpl(List<StoreProp> props, Action save) { m_Props = props; m_Save = save ?? (() => { }); }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeAdditionalProperties); } }
        public int Count { get { return m_Props.Count; } }
        public IEnumerator GetEnumerator() { return m_Props.Select(p => new AdditionalPropertyImpl(p)).GetEnumerator(); }
        public IManAdditionalProperty Add(string name, string value)
        {
            var p = m_Props.FirstOrDefault(x => x.Name == name);
            if (p == null) { p = new StoreProp { Name = name }; m_Props.Add(p); }
            p.Value = value;
            m_Save();
            return new AdditionalPropertyImpl(p);
        }
        public IManAdditionalProperty ItemByIndex(int index) { return new AdditionalPropertyImpl(m_Props[index - 1]); }
        public IManAdditionalProperty get_ItemByIndex(int index) { return ItemByIndex(index); }
        public IManAdditionalProperty ItemByName(string name) { var p = m_Props.FirstOrDefault(x => x.Name == name); return p == null ? null : new AdditionalPropertyImpl(p); }
    }

    public partial class AdditionalPropertyImpl : DmsObject, IManAdditionalProperty
    {
        readonly StoreProp m_Rec;
        public AdditionalPropertyImpl(StoreProp p) { m_Rec = p; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeAdditionalProperty); } }
        public string Name { get { return m_Rec.Name; } }
        public string Value { get { return m_Rec.Value; } }
    }

    public partial class HistoryListImpl : DmsObject, IManHistoryList
    {
        readonly List<StoreHistory> m_List;
        readonly DatabaseImpl m_Db;
        readonly Action m_Save;
        public HistoryListImpl(List<StoreHistory> list, DatabaseImpl db, Action save) { m_List = list; m_Db = db; m_Save = save; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeHistoryList); } }
        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
        public void Add(imHistEvent activity, int duration, int pagesPrinted, string application, string comment, string location, string s1, string s2, object n1, object n2, object n3)
        {
            m_List.Add(new StoreHistory { Activity = (int)activity, When = DateTime.Now, User = m_Db.InternalSession.UserID, PagesPrinted = pagesPrinted, Application = application, Comment = comment, Location = location });
            m_Save();
        }
    }
}
