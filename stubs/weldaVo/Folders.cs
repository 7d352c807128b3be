// Stand-in for the DMS server's folders, workspaces, tabs, search folders, shortcuts, search parameters and
// e-mail filing records, over the file-based store in Store.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public partial class FolderImpl : DmsObject, IManWorkspace, IManDocumentFolder, IManTab, IManDocumentSearchFolder, IManFavoritesFolder
    {
        protected readonly DatabaseImpl m_Db;
        protected StoreFolder m_Rec;

        protected FolderImpl(DatabaseImpl db, StoreFolder rec) { m_Db = db; m_Rec = rec; }

        internal static IManFolder Wrap(DatabaseImpl db, StoreFolder rec)
        {
            if (rec.Kind == "shortcut") return null;
            return new FolderImpl(db, rec);
        }

        internal StoreFolder Record { get { return m_Rec; } }
        public override string ObjectID { get { return m_Db.ObjectID + "!" + m_Rec.Kind + ":" + m_Rec.Id + ":"; } }
        public override IManObjectType ObjectType
        {
            get
            {
                switch (m_Rec.Kind)
                {
                    case "workspace": return new ObjectTypeImpl(imObjectType.imTypeWorkspace, imObjectType.imWorkspace, imObjectType.imTypeFolder, imObjectType.imFolder);
                    case "tab": return new ObjectTypeImpl(imObjectType.imTypeTab, imObjectType.imTypeFolder, imObjectType.imFolder);
                    case "search": return new ObjectTypeImpl(imObjectType.imTypeDocumentSearchFolder, imObjectType.imTypeFolder, imObjectType.imFolder);
                    default: return new ObjectTypeImpl(imObjectType.imTypeDocumentFolder, imObjectType.imDocumentFolder, imObjectType.imTypeFolder, imObjectType.imFolder);
                }
            }
        }

        public int FolderID { get { return m_Rec.Id; } }
        public string Name { get { return m_Rec.Name; } set { m_Rec.Name = value; } }
        public string Description { get { return m_Rec.Description; } set { m_Rec.Description = value; } }
        public bool Hidden { get { return m_Rec.Hidden; } set { m_Rec.Hidden = value; } }
        public IManDatabase Database { get { return m_Db; } }
        public bool IsRootLevelFolder { get { return m_Rec.ParentId == 0 || Store.FindFolder(m_Rec.ParentId) == null || Store.FindFolder(m_Rec.ParentId).Kind == "workspace"; } }
        /// <summary>The session user's access from the ACL and default security (the owner has all rights).</summary>
        public AccessRight EffectiveAccess { get { return (AccessRight)DmsAccess.Level(Store.Load(), m_Db.InternalSession.UserID, m_Rec.Acls, m_Rec.DefaultSecurity, m_Rec.Owner); } }
        public string FullEmail { get { return "F" + m_Rec.Id + "@" + m_Db.Name; } }
        public IManUser Owner { get { return m_Rec.Owner == null ? null : m_Db.GetUser(m_Rec.Owner); } set { m_Rec.Owner = value == null ? null : value.Name; } }
        DmsStore Store { get { return m_Db.Store; } }

        public IManFolder Parent
        {
            get { var p = Store.FindFolder(m_Rec.ParentId); return p == null ? null : Wrap(m_Db, p); }
        }

        public IManWorkspace Workspace
        {
            get
            {
                var f = m_Rec;
                while (f != null && f.Kind != "workspace") f = Store.FindFolder(f.ParentId);
                return f == null ? null : (IManWorkspace)Wrap(m_Db, f);
            }
        }

        /// <summary>The folders from the top down to this one.</summary>
        public IManFolders Path
        {
            get
            {
                var list = new List<IManFolder>();
                for (var f = m_Rec; f != null; f = Store.FindFolder(f.ParentId)) list.Insert(0, Wrap(m_Db, f));
                return new FoldersImpl(list);
            }
        }

        public IManSecurity Security { get { return new SecurityImpl(m_Db, m_Rec.Acls, () => Store.Save(), () => m_Rec.DefaultSecurity, v => m_Rec.DefaultSecurity = v); } }
        public IManAdditionalProperties AdditionalProperties { get { return new AdditionalPropertiesImpl(m_Rec.Props, null); } }
        public IManProfile Profile { get { return new ProfileImpl(m_Db, m_Rec.Attrs); } }
        public object GetAttributeByID(imProfileAttributeID id) { return Profile.GetAttributeByID(id); }
        public object GetAttributeValueByID(imProfileAttributeID id) { return Profile.GetAttributeValueByID(id); }

        public IManFolders SubFolders
        {
            get
            {
                return new DocumentFoldersImpl(m_Db, this, Store.Load().Folders.Where(f => f.ParentId == m_Rec.Id && f.Kind != "shortcut").Select(f => Wrap(m_Db, f)).ToList());
            }
        }

        /// <summary>Documents filed in the folder; for a search folder, the documents its parameters find.</summary>
        public IManContents Contents
        {
            get
            {
                if (m_Rec.Kind == "search")
                    return new ContentsImpl(m_Db.FindDocuments(ProfileSearchParametersImpl.From(m_Rec.SearchAttrs)));
                var docs = new List<IManContent>();
                foreach (string r in m_Rec.DocRefs)
                {
                    string[] nv = r.Split(',');
                    var d = Store.FindDoc(int.Parse(nv[0]), int.Parse(nv[1]));
                    if (d != null) docs.Add(new DocumentImpl(m_Db, d));
                }
                return new FolderContentsImpl(this, docs);
            }
        }

        internal void AddReference(IManDocument doc)
        {
            string key = doc.Number + "," + doc.Version;
            var rec = Store.FindFolder(m_Rec.Id) ?? m_Rec;
            if (!rec.DocRefs.Contains(key)) rec.DocRefs.Add(key);
            Store.Save();
        }

        internal void RemoveReference(IManContent c)
        {
            var doc = c as IManDocument;
            if (doc == null) return;
            var rec = Store.FindFolder(m_Rec.Id) ?? m_Rec;
            rec.DocRefs.Remove(doc.Number + "," + doc.Version);
            Store.Save();
        }

        internal IManDocumentFolder AddSubFolder(string kind, string name, string description, bool inherit)
        {
            var rec = m_Db.NewFolder(kind, m_Rec.Id, name, description);
            if (inherit)
            {
                rec.Acls = m_Rec.Acls.Select(a => new StoreAcl { Name = a.Name, IsGroup = a.IsGroup, Right = a.Right }).ToList();
                rec.Attrs = m_Rec.Attrs.Select(a => new StoreAttr { Id = a.Id, Value = a.Value }).ToList();
                Store.Save();
            }
            return (IManDocumentFolder)Wrap(m_Db, rec);
        }

        public ManStrings DatabaseNames { get { var s = new ManStringsClass(); s.Add(m_Db.Name); return s; } }
        public IManProfileSearchParameters ProfileSearchParameters { get { return ProfileSearchParametersImpl.From(m_Rec.SearchAttrs); } }

        /// <summary>Writes name, description, hidden flag, profile, properties and security to the store.</summary>
        public void Update()
        {
            var data = Store.Load();
            int i = data.Folders.FindIndex(f => f.Id == m_Rec.Id);
            if (i >= 0) data.Folders[i] = m_Rec; else data.Folders.Add(m_Rec);
            Store.Save();
        }

        public void Refresh()
        {
            var fresh = Store.FindFolder(m_Rec.Id);
            if (fresh != null) m_Rec = fresh;
        }

        public void MoveTo(IManFolders destination)
        {
            var target = destination as DocumentFoldersImpl;
            if (target == null || target.Owner == null) throw new ArgumentException("The destination is not a folder's sub-folder collection.");
            var rec = Store.FindFolder(m_Rec.Id) ?? m_Rec;
            rec.ParentId = target.Owner.FolderID;
            m_Rec = rec;
            Store.Save();
        }

        public void LogEvent(IManRuleEventType eventType, string customData) { throw new NotSupportedException("Rule events are not provided by the DMS stand-in."); }
        /// <summary>The stand-in server defines no rules: the list is empty.</summary>
        public IManRules Rules { get { return new RulesImpl(); } }

        public void AddToRecentWorkspaces()
        {
            var user = Store.Load().Users.FirstOrDefault(u => string.Equals(u.Id, m_Db.InternalSession.UserID, StringComparison.OrdinalIgnoreCase));
            if (user == null) return;
            user.RecentWorkspaces.Remove(m_Rec.Id);
            user.RecentWorkspaces.Insert(0, m_Rec.Id);
            Store.Save();
        }
    }

    public partial class FoldersImpl : DmsList<IManFolder>, IManFolders
    {
        public FoldersImpl(IEnumerable<IManFolder> f) : base(f.Where(x => x != null), imObjectType.imTypeFolders) { }
        public IManFolder ItemByIndex(int index) { return At(index); }
        public void Sort(IManObjectSort sorter)
        {
            m_Items.Sort((a, b) => sorter.Less(a, b) ? -1 : sorter.Less(b, a) ? 1 : 0);
        }
    }

    /// <summary>The sub-folders of a folder or workspace: adding one creates it in the store.</summary>
    public partial class DocumentFoldersImpl : FoldersImpl, IManDocumentFolders
    {
        internal readonly FolderImpl Owner;
        public DocumentFoldersImpl(DatabaseImpl db, FolderImpl owner, IEnumerable<IManFolder> f) : base(f) { Owner = owner; }
        public IManDocumentFolder AddNewDocumentFolder(string name, string description) { return Owner.AddSubFolder("folder", name, description, false); }
        public IManDocumentFolder AddNewDocumentFolderInheriting(string name, string description) { return Owner.AddSubFolder("folder", name, description, true); }
    }

    /// <summary>A folder's documents: adding a reference files the document in the folder.</summary>
    public partial class FolderContentsImpl : ContentsImpl
    {
        readonly FolderImpl m_Folder;
        public FolderContentsImpl(FolderImpl folder, IEnumerable<IManContent> docs) : base(docs) { m_Folder = folder; }
        public override IManContent AddDocumentReference(IManDocument target)
        {
            m_Folder.AddReference(target);
            return base.AddDocumentReference(target);
        }
        public new void RemoveByObject(IManContent c) { m_Folder.RemoveReference(c); base.RemoveByObject(c); }
    }

    // ---------------------------------------------------------------- search parameters

    public partial class SearchParameterImpl : DmsObject, IManProfileSearchParameter, IManFolderSearchParameter
    {
        readonly int m_Attr;
        readonly string m_Value;
        public SearchParameterImpl(int attr, string value) { m_Attr = attr; m_Value = value; }
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeSearchParameter); } }
        internal int Id { get { return m_Attr; } }
        public string Value { get { return m_Value; } }
        imProfileAttributeID IManProfileSearchParameter.Attribute { get { return (imProfileAttributeID)m_Attr; } }
        imFolderAttributeID IManFolderSearchParameter.Attribute { get { return (imFolderAttributeID)m_Attr; } }
    }

    /// <summary>Profile search parameters: every one must match (case-insensitive; * is a wildcard; full text looks in name, description, comment and the content file).</summary>
    public partial class ProfileSearchParametersImpl : DmsList<SearchParameterImpl>, IManProfileSearchParameters
    {
        readonly List<string> m_FullText = new List<string>();
        public ProfileSearchParametersImpl() : base(new SearchParameterImpl[0], imObjectType.imTypeProfileSearchParameters) { }
        /// <summary>Called after every change (the sync preference filter saves itself with it).</summary>
        internal Action Changed;
        void OnChanged() { if (Changed != null) Changed(); }
        imSearchEmail m_SearchEmail;
        public imSearchEmail SearchEmail { get { return m_SearchEmail; } set { m_SearchEmail = value; OnChanged(); } }

        internal static ProfileSearchParametersImpl From(List<StoreAttr> attrs)
        {
            var p = new ProfileSearchParametersImpl();
            foreach (var a in attrs)
            {
                p.m_Items.Add(new SearchParameterImpl(a.Id, a.Value));
                if (a.Id == (int)imProfileAttributeID.imProfileAttributeIDText) p.m_FullText.Add(a.Value);
            }
            return p;
        }

        public IManProfileSearchParameter Add(imProfileAttributeID attr, string value)
        {
            RemoveByAttribute(attr);
            if (attr == imProfileAttributeID.imProfileAttributeIDText || attr == imProfileAttributeID.imProfileFullText)
            {
                // the text attribute's value is the full-text query, as AddFullTextSearch gives it (replacing the one before)
                RemoveByAttribute(imProfileAttributeID.imProfileAttributeIDText);
                AddFullTextSearch(value, imFullTextSearchLocation.imFullTextSearchLocationAnywhere);
                return ItemByAttribute(imProfileAttributeID.imProfileAttributeIDText);
            }
            var p = new SearchParameterImpl((int)attr, value);
            m_Items.Add(p);
            OnChanged();
            return p;
        }
        /// <summary>The full-text criterion also counts as the parameter of the text attribute (imProfileAttributeIDText).</summary>
        public IManFullTextSearchParameter AddFullTextSearch(string value, imFullTextSearchLocation location)
        {
            m_FullText.Add(value);
            m_Items.RemoveAll(p => p.Id == (int)imProfileAttributeID.imProfileAttributeIDText);
            m_Items.Add(new SearchParameterImpl((int)imProfileAttributeID.imProfileAttributeIDText, string.Join(" AND ", m_FullText)));
            OnChanged();
            return null;
        }
        public void Clear() { m_Items.Clear(); m_FullText.Clear(); OnChanged(); }
        public bool Contains(imProfileAttributeID attr) { return m_Items.Any(p => p.Id == (int)attr); }
        public IManProfileSearchParameter ItemByAttribute(imProfileAttributeID attr) { return m_Items.FirstOrDefault(p => p.Id == (int)attr); }
        public IManProfileSearchParameter ItemByIndex(int index) { return At(index); }
        public void RemoveByAttribute(imProfileAttributeID attr) { m_Items.RemoveAll(p => p.Id == (int)attr); if (attr == imProfileAttributeID.imProfileAttributeIDText) m_FullText.Clear(); OnChanged(); }

        /// <summary>The words of the full-text criterion (a search result's SearchTerms).</summary>
        internal List<string> SearchTerms() { return m_FullText.SelectMany(FullTextQuery.Terms).Distinct().ToList(); }

        internal bool Match(List<StoreAttr> attrs, string contentPath, string[] target = null)
        {
            foreach (var p in m_Items)
            {
                if (string.IsNullOrEmpty(p.Value) || p.Id == (int)imProfileAttributeID.imProfileAttributeIDText) continue;   // tested as full text below
                var a = attrs.FirstOrDefault(x => x.Id == p.Id);
                if (a == null || !Like(a.Value, p.Value)) return false;
            }
            foreach (string t in m_FullText)
                if (!FullTextQuery.Matches(t, attrs, contentPath, target)) return false;
            return true;
        }

        internal static bool Like(string value, string pattern)
        {
            if (value == null) return false;
            foreach (string alt in pattern.Split(','))
            {
                string p = alt.Trim();
                if (p.Length == 0) continue;
                string rx = "^" + System.Text.RegularExpressions.Regex.Escape(p).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                if (System.Text.RegularExpressions.Regex.IsMatch(value, rx, System.Text.RegularExpressions.RegexOptions.IgnoreCase)) return true;
            }
            return false;
        }
    }

    /// <summary>Folder and workspace search parameters (name, description, owner, ...).</summary>
    public partial class FolderSearchParametersImpl : DmsList<SearchParameterImpl>, IManFolderSearchParameters, IManWorkspaceSearchParameters
    {
        public FolderSearchParametersImpl() : base(new SearchParameterImpl[0], imObjectType.imTypeFolderSearchParameters) { }
        public IManFolderSearchParameter Add(imFolderAttributeID attr, string value)
        {
            m_Items.RemoveAll(p => p.Id == (int)attr);
            var p = new SearchParameterImpl((int)attr, value);
            m_Items.Add(p);
            return p;
        }
        void IManWorkspaceSearchParameters.Add(imFolderAttributeID attr, string value) { Add(attr, value); }
        public void Clear() { m_Items.Clear(); }
        public bool Contains(imFolderAttributeID attr) { return m_Items.Any(p => p.Id == (int)attr); }
        public IManFolderSearchParameter ItemByIndex(int index) { return At(index); }

        internal bool Match(StoreFolder f)
        {
            foreach (var p in m_Items)
            {
                if (string.IsNullOrEmpty(p.Value)) continue;
                // every spelling of the attribute (FLDNAME, imFolderName, ... share a value)
                string name = string.Join(" ", Enum.GetNames(typeof(imFolderAttributeID)).Where(n => (int)Enum.Parse(typeof(imFolderAttributeID), n) == p.Id)).ToUpperInvariant() + " ";
                string value;
                if (name.Contains("DESCR")) value = f.Description;
                else if (name.Contains("OWNER")) value = f.Owner;
                else if (name.Contains("PARENT")) value = f.ParentId.ToString();
                else if (name.Contains("CUSTOM1") || name.Contains("CUST_1") || name.Contains("FLDCLIENT ")) value = DatabaseImpl.Attr(f.Attrs, imProfileAttributeID.imProfileCustom1);
                else if (name.Contains("CUSTOM2") || name.Contains("FLDMATTER ")) value = DatabaseImpl.Attr(f.Attrs, imProfileAttributeID.imProfileCustom2);
                else if (name.Contains("NAME")) value = f.Name;
                else continue;
                bool fullText = name.Contains("FULLTEXT");
                if (fullText ? (value == null || value.IndexOf(p.Value.Trim('*'), StringComparison.OrdinalIgnoreCase) < 0) : !ProfileSearchParametersImpl.Like(value, p.Value)) return false;
            }
            return true;
        }
    }

    public partial class DateImpl : DmsObject, IManDate
    {
        DateTime? m_Value;
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeDate); } }
        public bool IsSet { get { return m_Value.HasValue; } }
        public DateTime Value { get { return m_Value ?? DateTime.MinValue; } set { m_Value = value; } }
    }

    public partial class RelativeDateImpl : DmsObject, IManRelativeDate
    {
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeRelativeDate); } }
        int m_Value;
        public int Value { get { return m_Value; } set { m_Value = value; IsSet = true; } }
        public bool IsSet { get; set; }
    }

    /// <summary>A date range; Value is the form a profile search takes ("start - end" or relative "-n").</summary>
    public partial class DateRangeImpl : DmsObject, IManDateRange
    {
        readonly DateImpl m_Start = new DateImpl(), m_End = new DateImpl();
        readonly RelativeDateImpl m_RelStart = new RelativeDateImpl(), m_RelEnd = new RelativeDateImpl();
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeDateRange); } }
        public imDateRangeType DateRangeType { get; set; }
        public imGranularity RelativeGranularity { get; set; }
        public IManDate AbsoluteStartDate { get { return m_Start; } }
        public IManDate AbsoluteEndDate { get { return m_End; } }
        public IManRelativeDate RelativeStartDate { get { return m_RelStart; } }
        public IManRelativeDate RelativeEndDate { get { return m_RelEnd; } }
        public string Value
        {
            get
            {
                if (DateRangeType.ToString().IndexOf("Relative", StringComparison.OrdinalIgnoreCase) >= 0)
                    return m_RelStart.Value + " - " + m_RelEnd.Value;
                return (m_Start.IsSet ? m_Start.Value.ToString("yyyy-MM-dd") : "") + " - " + (m_End.IsSet ? m_End.Value.ToString("yyyy-MM-dd") : "");
            }
            set
            {
                // "start - end": two whole numbers are a relative range (days from today), otherwise dates
                string[] parts = (value ?? "").Split(new[] { " - " }, StringSplitOptions.None);
                string a = parts[0].Trim(), b = parts.Length > 1 ? parts[1].Trim() : "";
                int ra, rb;
                if (int.TryParse(a, out ra) && (b.Length == 0 || int.TryParse(b, out rb)))
                {
                    DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    m_RelStart.Value = ra;
                    if (b.Length > 0) m_RelEnd.Value = int.Parse(b);
                    return;
                }
                DateRangeType = imDateRangeType.imDateRangeTypeAbsoluteRange;
                DateTime d;
                if (a.Length > 0 && DateTime.TryParse(a, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d)) m_Start.Value = d;
                if (b.Length > 0 && DateTime.TryParse(b, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d)) m_End.Value = d;
            }
        }
    }

    // ---------------------------------------------------------------- e-mail filing requests and folder mappings

    public partial class FilingRecordImpl : DmsObject, IEMFilingRequest2, IEMFolderMapping2
    {
        readonly DatabaseImpl m_Db;
        internal readonly StoreRequest Record;
        readonly ManStringsClass m_Other = new ManStringsClass();
        public FilingRecordImpl(DatabaseImpl db, StoreRequest rec)
        {
            m_Db = db; Record = rec;
            foreach (string s in rec.Other) m_Other.Add(s);
        }
        public override string ObjectID { get { return m_Db.ObjectID + (Record.IsMapping ? "!foldermapping:" : "!filingrequest:") + Record.Id + ":"; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(Record.IsMapping ? imObjectType.imTypeFolderMapping : imObjectType.imTypeFilingRequest); } }
        public EMClientType ClientType { get { return (EMClientType)Record.ClientType; } set { Record.ClientType = (int)value; } }
        public string EMFolder { get { return Record.EMFolder; } set { Record.EMFolder = value; } }
        public string EMObjectID { get { return Record.EMObjectID; } set { Record.EMObjectID = value; } }
        public int FolderID { get { return Record.FolderID; } set { Record.FolderID = value; } }
        public IManFolder Folder { get { return m_Db.GetFolder(Record.FolderID); } }
        public string FolderName { get { var f = Folder; return f == null ? null : f.Name; } }
        public IManDatabase Database { get { return m_Db; } }
        public string Mailbox { get { return Record.Mailbox; } set { Record.Mailbox = value; } }
        public EMOperation Operation { get { return (EMOperation)Record.Operation; } set { Record.Operation = (int)value; } }
        public ManStrings OtherProperties { get { return m_Other; } }
        public IManProfile Profile { get { return new ProfileImpl(m_Db, Record.Attrs); } }
        public EMFilingRequestType RequestType { get { return (EMFilingRequestType)Record.RequestType; } set { Record.RequestType = (int)value; } }
        public int RetryCount { get { return Record.RetryCount; } set { Record.RetryCount = value; } }
        public EMRequestStatus StatusCode { get { return (EMRequestStatus)Record.StatusCode; } set { Record.StatusCode = (int)value; } }
        EMFolderMappingStatus IEMFolderMapping.StatusCode { get { return (EMFolderMappingStatus)Record.StatusCode; } set { Record.StatusCode = (int)value; } }
        public string UserID { get { return Record.UserID; } set { Record.UserID = value; } }
        public bool Enabled { get { return Record.Enabled; } set { Record.Enabled = value; } }
        public DateTime LastSync { get { return Record.LastSync; } }
        public string SyncState { get { return Record.SyncState; } set { Record.SyncState = value; } }
        public string Operator { get { return Record.Operator; } set { Record.Operator = value; } }
        public int ShareAccess { get { return Record.ShareAccess; } set { Record.ShareAccess = value; } }
        public int Frequency { get { return Record.Frequency; } set { Record.Frequency = value; } }
        public string EmailGUID { get { return Record.EmailGUID; } set { Record.EmailGUID = value; } }
        public string FolderGUID { get { return Record.EmailGUID; } set { Record.EmailGUID = value; } }
        public string FolderPath { get { return Record.FolderPath; } set { Record.FolderPath = value; } }

        /// <summary>Stores the request or mapping (new ones get an id).</summary>
        public void Update()
        {
            var data = m_Db.Store.Load();
            Record.Other = m_Other.Cast<string>().ToList();
            if (Record.IsMapping) Record.LastSync = DateTime.Now;
            int i = Record.Id == 0 ? -1 : data.Requests.FindIndex(r => r.Id == Record.Id);
            if (i < 0) { Record.Id = data.NextRequest++; data.Requests.Add(Record); } else data.Requests[i] = Record;
            m_Db.Store.Save();
        }
    }

    public partial class FilingRecordsImpl : DmsList<FilingRecordImpl>, IEMFilingRequests, IEMFolderMappings
    {
        public FilingRecordsImpl(IEnumerable<FilingRecordImpl> r) : base(r, imObjectType.imTypeFilingRequests) { }
        IEMFilingRequest IEMFilingRequests.ItemByIndex(int index) { return At(index); }
        IEMFolderMapping IEMFolderMappings.ItemByIndex(int index) { return At(index); }
        public bool ContainsEMFolder(string emFolder) { return m_Items.Any(r => r.EMFolder == emFolder); }
        public void Remove(IEMFolderMapping mapping) { m_Items.Remove(mapping as FilingRecordImpl); }
    }
}
