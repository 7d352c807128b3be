// Stand-in for the DMS server's objects under the type library's NRT* interfaces: the same session, database,
// document, folder and user objects as the IMan* ones (one object serves both interface families).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public partial class ManDMSClass : NRTDMS, NRTDMS3
    {
        public INRTUserParameters CreateUserParameters() { return new UserParametersImpl(); }
        NRTSessions INRTDMS.Sessions { get { return m_Sessions; } }
    }

    /// <summary>The NRT coclass of the DMS: the same object as ManDMSClass.</summary>
    public partial class NRTDMSClass : ManDMSClass
    {
    }

    public partial class SessionsImpl : NRTSessions
    {
        /// <summary>By one-based position or by server name.</summary>
        INRTSession INRTSessions.Item(object index)
        {
            if (index is int) return (INRTSession)At((int)index);
            return (INRTSession)ItemByName(Convert.ToString(index));
        }
        INRTSession INRTSessions.Add(string serverName, object before, object after) { return (INRTSession)Add(serverName); }
        public void Remove(string serverName) { RemoveByName(serverName); }
    }

    public partial class SessionImpl : NRTSession, NRTSession2
    {
        AttributeSelectionsImpl m_Selections;
        public INRTDMS NRTDMS { get { return m_Dms; } }
        /// <summary>The profile fields searches return (all when empty).</summary>
        public NRTAttributeSelections DefaultAttributeSelections { get { return m_Selections ?? (m_Selections = new AttributeSelectionsImpl()); } }
        NRTDatabases INRTSession.Databases { get { return (NRTDatabases)Databases; } }
        NRTDatabases INRTSession2.Databases { get { return (NRTDatabases)Databases; } }
        INRTDatabase INRTSession.PreferredDatabase { get { return (INRTDatabase)PreferredDatabase; } }
        INRTDatabase INRTSession2.PreferredDatabase { get { return (INRTDatabase)PreferredDatabase; } }
        NRTAdditionalProperties INRTSession2.ConfigurationData { get { return (NRTAdditionalProperties)ConfigurationData; } }
    }

    public partial class AttributeSelectionsImpl : DmsObject, NRTAttributeSelections, IManAttributeSelections, INRTAttributeSelections
    {
        readonly List<imProfileAttributeID> m_Ids = new List<imProfileAttributeID>();
        public override string ObjectID { get { return null; } }
        public override IManObjectType ObjectType { get { return new ObjectTypeImpl(imObjectType.imTypeAttributeSelections); } }
        public void Clear() { m_Ids.Clear(); }
        public void Add(imProfileAttributeID id) { if (!m_Ids.Contains(id)) m_Ids.Add(id); }
        public IEnumerator GetEnumerator() { return m_Ids.GetEnumerator(); }
    }

    public partial class DatabasesImpl : NRTDatabases
    {
        /// <summary>By one-based position or by name.</summary>
        public INRTDatabase Item(object index)
        {
            if (index is int) return (INRTDatabase)At((int)index);
            return (INRTDatabase)ItemByName(Convert.ToString(index));
        }
    }

    public partial class DatabaseImpl : NRTDatabase, INRTDatabase2
    {
        INRTSession INRTDatabase.Session { get { return m_Session; } }
        NRTAttributeDefinitions INRTDatabase.AttributeDefinitions { get { throw new NotSupportedException("NRT attribute definitions are not provided by the DMS stand-in."); } }
        NRTAttributeDefinitions INRTDatabase2.AttributeDefinitions { get { throw new NotSupportedException("NRT attribute definitions are not provided by the DMS stand-in."); } }
        NRTAdditionalProperties INRTDatabase2.ConfigurationData { get { return (NRTAdditionalProperties)ConfigurationData; } }
        NRTDocument INRTDatabase.GetDocument(int number, int version) { return (NRTDocument)GetDocument(number, version); }
        public IManUsers SearchUsersEx(string criteria, imSearchAttributeType searchType, bool searchAtBegin, imNOSType sVal) { return SearchUsers(criteria, searchType, searchAtBegin); }

        /// <summary>Users whose id or full name matches (the NRT spelling; pSearchStatus is set to false: no more rows).</summary>
        public NRTUsers SearchUsersEx(string criteria, SearchAttributeType searchType, bool searchAtBegin, NOSType sVal, ref object pSearchStatus)
        {
            pSearchStatus = false;
            return (NRTUsers)SearchUsers(criteria, default(imSearchAttributeType), searchAtBegin);
        }

        /// <summary>Users whose e-mail address is one of the parameters' values (case-insensitive).</summary>
        public NRTUsers FindUsers(NRTUserParameters criteria, ref object overflow)
        {
            var p = criteria as UserParametersImpl;
            var emails = p == null ? new List<string>() : p.Values(UserAttributeID.nrUserEmail);
            overflow = false;
            return new UsersImpl(Store.Load().Users.Where(u => !string.IsNullOrEmpty(u.Email) && emails.Any(e => string.Equals(e, u.Email, StringComparison.OrdinalIgnoreCase)))
                .Select(u => (IManUser)new UserImpl(this, u)).ToList());
        }

        /// <summary>Database settings: "Name=Value" lines of &lt;data dir&gt;/&lt;server&gt;/&lt;database&gt;.ini (the sync API stand-in reads the same file).</summary>
        internal List<StoreProp> Settings()
        {
            string file = Store.SettingsFile;
            if (!File.Exists(file)) return new List<StoreProp>();
            return File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith(";") && l.Contains("="))
                .Select(l => new StoreProp { Name = l.Substring(0, l.IndexOf('=')).Trim(), Value = l.Substring(l.IndexOf('=') + 1).Trim() }).ToList();
        }
    }

    public partial class UsersImpl : NRTUsers
    {
        public NRTUser Item(object index)
        {
            if (index is int) return (NRTUser)At((int)index);
            return (NRTUser)m_Items.FirstOrDefault(u => string.Equals(u.Name, Convert.ToString(index), StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class UserImpl : NRTUser
    {
        public string ID { get { return m_Rec.Id; } }
        public bool HasPreferredDatabase { get { return true; } }
        INRTDatabase NRTUser.PreferredDatabase { get { return m_Db; } }
    }

    public partial class UserParametersImpl : NRTUserParameters
    {
        readonly List<KeyValuePair<UserAttributeID, string>> m_Items = new List<KeyValuePair<UserAttributeID, string>>();
        public void Add(UserAttributeID attribute, string value) { m_Items.Add(new KeyValuePair<UserAttributeID, string>(attribute, value)); }
        internal List<string> Values(UserAttributeID attribute) { return m_Items.Where(i => i.Key == attribute).Select(i => i.Value).ToList(); }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public partial class AdditionalPropertiesImpl : NRTAdditionalProperties
    {
        /// <summary>By one-based position or by name.</summary>
        public NRTAdditionalProperty Item(object index)
        {
            if (index is int) return (NRTAdditionalProperty)ItemByIndex((int)index);
            return (NRTAdditionalProperty)ItemByName(Convert.ToString(index));
        }
    }

    public partial class AdditionalPropertyImpl : NRTAdditionalProperty
    {
    }

    public partial class SecurityImpl : INRTSecurity
    {
    }

    public partial class RulesImpl : DmsList<object>, IManRules, NRTRules
    {
        public RulesImpl() : base(new object[0], imObjectType.imTypeRules) { }
    }

    public partial class DocumentTypeImpl : NRTDocumentType
    {
    }

    public partial class HistoryListImpl : NRTHistoryList
    {
        public void Add(HistEvent activity, int duration, int pagesPrinted, string application, string comment, string location, string s1, string s2, object n1, object n2, object n3)
        {
            m_List.Add(new StoreHistory { Activity = (int)activity, When = DateTime.Now, User = m_Db.InternalSession.UserID, PagesPrinted = pagesPrinted, Application = application, Comment = comment, Location = location });
            m_Save();
        }
    }

    public partial class DocumentImpl : NRTDocument
    {
        public string ID { get { return ObjectID; } }
        INRTDatabase INRTDocument.Database { get { return m_Db; } }
        NRTUser INRTDocument.LastUser { get { return (NRTUser)LastUser; } }
        NRTDocument INRTDocument.LatestVersion { get { return (NRTDocument)LatestVersion; } }
        NRTUser NRTDocument.InUseBy { get { return (NRTUser)InUseBy; } }
        NRTHistoryList NRTDocument.HistoryList { get { return (NRTHistoryList)HistoryList; } }
        NRTDocumentType NRTDocument.Type { get { return (NRTDocumentType)Type; } }

        /// <summary>Records the relation in the document's properties ("RelatedDocument" = number, comment).</summary>
        public bool RelateDocument(int docnum, string comments)
        {
            if (m_Rec == null || m_Db.Store.FindDoc(docnum, 0) == null) return false;
            m_Rec.Props.Add(new StoreProp { Name = "RelatedDocument", Value = docnum + "," + comments });
            m_Db.Store.Save();
            return true;
        }

        /// <summary>The attribute of the same name in the profile (DOCAUTHOR is imProfileAuthor, CUSTOM1 is imProfileCustom1, ...).</summary>
        public void SetAttributeValueByID(AttributeID attribute, object value) { SetAttributeByID(ToProfileAttribute(attribute), value); }

        internal static imProfileAttributeID ToProfileAttribute(AttributeID attribute)
        {
            string name = attribute.ToString();
            foreach (string candidate in new[] { name, name.StartsWith("DOC") ? name.Substring(3) : name })
            {
                foreach (string n in Enum.GetNames(typeof(imProfileAttributeID)))
                    if (string.Equals(n, "imProfile" + candidate, StringComparison.OrdinalIgnoreCase)) return (imProfileAttributeID)Enum.Parse(typeof(imProfileAttributeID), n);
            }
            throw new ArgumentException("No profile field matches " + name + ".");
        }

        public void UpdateProfile(ref object errors) { Update(); errors = null; }

        /// <summary>The copy option of the same name (the default when there is none).</summary>
        public void GetCopy(string path, GetCopyOptions options)
        {
            imGetCopyOptions o;
            GetCopy(path, Enum.TryParse(options.ToString(), out o) ? o : default(imGetCopyOptions));
        }

        public bool IsOperationAllowed(DocumentOperation operation)
        {
            switch (operation)
            {
                case DocumentOperation.DocumentOperation_EditDocumentProfile: return IsOperationAllowed(imDocumentOperation.imdocModifyProfile);
                case DocumentOperation.opSave: return IsOperationAllowed(imDocumentOperation.imSaveOp);
                default: return IsOperationAllowed(imDocumentOperation.imdocCheckIn);
            }
        }

        /// <summary>AttributeID members have the values of the same profile fields in imProfileAttributeID.</summary>
        public object GetAttributeByID(AttributeID attribute) { return GetAttributeByID((imProfileAttributeID)(int)attribute); }

        /// <summary>Check-in under the NRT names of the disposition (same meaning as CheckInEx of IManDocument).</summary>
        public NRTDocument CheckInEx(string filename, CheckinDisposition action, CheckinOptions options, HistEvent recordedEvent, string application, string comment, string location, ref object errorResults)
        {
            string a = action.ToString().ToUpperInvariant();
            imCheckinDisposition disposition = a.Contains("VERSION") ? imCheckinDisposition.imCheckinNewVersion
                : a.Contains("NEW_DOCUMENT") || a.Contains("NEWDOCUMENT") || a.Contains("SAVE_AS") ? imCheckinDisposition.imCheckinNewDocument
                : a.Contains("KEEPCHECKEDOUT") ? imCheckinDisposition.imCheckinReplaceOriginal
                : imCheckinDisposition.imCheckinReplaceOriginal;
            bool keep = options.ToString().ToUpperInvariant().Contains("KEEPCHECKEDOUT") || a.Contains("KEEPCHECKEDOUT");
            var result = DoCheckIn(filename, disposition, keep ? imCheckinOptions.imCheckinKeepCheckedOut : default(imCheckinOptions), null, imHistEvent.imHistEvCheckInNew, application, comment, location);
            if (!result.Succeeded) { errorResults = result.ErrorList; return null; }
            return (NRTDocument)result.Result;
        }
    }

    public partial class FolderImpl : INRTFolder
    {
        /// <summary>Files the document in this folder.</summary>
        public void AddDocument(INRTDocument document) { AddReference((IManDocument)document); }
        INRTDatabase INRTFolder.Database { get { return m_Db; } }
        INRTFolder INRTFolder.Parent { get { return (INRTFolder)Parent; } }
        INRTSecurity INRTFolder.Security { get { return (INRTSecurity)Security; } }
        NRTAdditionalProperties INRTFolder.AdditionalProperties { get { return (NRTAdditionalProperties)AdditionalProperties; } }
        NRTRules INRTFolder.Rules { get { return new RulesImpl(); } }
        NRTUser INRTFolder.Owner { get { return (NRTUser)Owner; } }
    }
}
