// Stand-in for the DMS server's sync API (DmsClass of Com.Jaldenex.WorkSite.DmsCOM). It works on the same file
// store as the DMS type library stand-in (stubs/weldaVo, DmsStore), so what is filed there is what a sync sees.
// Server names, data folder and databases come from the same settings (DMS_STANDIN_DIR, DMS_STANDIN_SERVER,
// DMS_STANDIN_DATABASES). Sign-in agents are not called: an agent or trusted logon signs in as the user running
// this program; a password logon as the user it names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.WorkSite.DmsCOM
{
    public partial class DmsClass : IDms2
    {
        /// <summary>Returned by the server when the object does not exist or the user may not see it.</summary>
        public const int ErrorNotFound = unchecked((int)0x800401CA);   // -2147221302

        public string Server { get; set; }
        public short Port { get; set; }
        public int Timeout { get; set; }
        public string AppName { get; set; }

        string m_User;
        SessionType m_SessionType;
        EncryptionClass m_Encryption;

        static readonly CultureInfo s_Culture = new CultureInfo("en-US");

        string ServerName { get { return string.IsNullOrEmpty(Server) ? DmsStore.DefaultServer : Server; } }

        // ------------------------------------------------------------------ logon

        LogonResults Logon(string user)
        {
            m_User = string.IsNullOrEmpty(user) ? Environment.UserName : user;
            var names = DmsStore.DatabaseNames;
            foreach (string db in names)
            {
                var data = Store(db).Load();
                if (!data.Users.Any(u => string.Equals(u.Id, m_User, StringComparison.OrdinalIgnoreCase)))
                {
                    data.Users.Add(new StoreUser { Id = m_User, FullName = m_User });
                    Store(db).Save();
                }
            }
            return new LogonResultsImpl
            {
                LogonID = m_User,
                DefaultDatabaseName = names.FirstOrDefault() ?? "",
                Databases = new DatabaseListImpl(names.Select((n, i) => (Database)new LogonDatabase { Name = n, Primary = i == 0 })),
            };
        }

        public LogonResults LogonWithAgent(object agent, string host, bool wantTimeZone, int lcid, ProfileColumnSelections selections) { return Logon(null); }
        public LogonResults TrustedLogonNoTimeZone(string host, bool wantTimeZone, int lcid, ProfileColumnSelections selections) { return Logon(null); }
        public LogonResults LogonEncryptedPasswordNoTimeZone(string user, string encryptedPassword, string host, bool wantTimeZone, int lcid, ProfileColumnSelections selections) { return Logon(user); }
        public void Logoff() { m_User = null; }
        public void SetSessionType(SessionType type) { m_SessionType = type; }
        public string GetProtocolVersion() { return s_Culture.Name; }

        public void ConfigureStorageEncryption(string derivationKey, EncryptionMode mode, short keySize)
        {
            m_Encryption = new EncryptionClass { DerivationKey = derivationKey, EncryptionMode = mode, KeySize = keySize };
        }

        void AssertLoggedOn()
        {
            if (m_User == null) throw new COMException("Not logged on to " + ServerName + ".", unchecked((int)0x80040154));
        }

        DmsStore Store(string database)
        {
            string name = DmsStore.DatabaseNames.FirstOrDefault(n => string.Equals(n, database, StringComparison.OrdinalIgnoreCase));
            if (name == null) throw new COMException("No database " + database + " on " + ServerName + ".", ErrorNotFound);
            return DmsStore.Get(ServerName, name);
        }

        StoreData Data(string database) { AssertLoggedOn(); return Store(database).Load(); }

        // ------------------------------------------------------------------ configuration

        public void GetServerConfiguration(out NRServerConfiguration configuration)
        {
            AssertLoggedOn();
            configuration = new NRServerConfigurationImpl
            {
                ServerName = ServerName,
                ServerRegistryKeyList = new NRNameValuePairListImpl(ReadSettings(DmsStore.ServerSettingsFile(ServerName)).Concat(ServerDefaults)
                    .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase).Select(g => g.First())),
                DatabaseConfigurationList = new NRDatabaseConfigurationListImpl(DmsStore.DatabaseNames.Select(n => (NRDatabaseConfiguration)new NRDatabaseConfigurationImpl
                {
                    DatabaseName = n,
                    DatabaseRegistryKeyList = new NRNameValuePairListImpl(ReadSettings(Store(n).SettingsFile)),
                })),
            };
        }

        /// <summary>Server settings a server always answers, with the value it has when server.ini leaves them out
        /// (e-mail is the stand-in's document type MIME).</summary>
        static readonly NRNameValuePair[] ServerDefaults = { new NRNameValuePairImpl("Email Types", "MIME") };

        /// <summary>Server and database registry keys: "Name=Value" lines in &lt;data dir&gt;/&lt;server&gt;/server.ini and &lt;database&gt;.ini.</summary>
        static IEnumerable<NRNameValuePair> ReadSettings(string file)
        {
            if (!File.Exists(file)) return new NRNameValuePair[0];
            return File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith(";") && l.Contains("="))
                .Select(l => (NRNameValuePair)new NRNameValuePairImpl(l.Substring(0, l.IndexOf('=')).Trim(), l.Substring(l.IndexOf('=') + 1).Trim())).ToList();
        }

        static string Sanitize(string s)
        {
            foreach (char c in Path.GetInvalidFileNameChars()) s = s.Replace(c, '_');
            return s;
        }

        /// <summary>A GUID that stays the same for the same server and database.</summary>
        public void SelectDatabaseGuid(string database, out string guid)
        {
            Store(database);
            using (var md5 = MD5.Create())
                guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(ServerName.ToUpperInvariant() + "\\" + database.ToUpperInvariant()))).ToString("B").ToUpperInvariant();
        }

        public void GetSystemPreferenceList(string database, out NRPreferenceList list)
        {
            Data(database);
            list = new NRPreferenceListImpl(Enum.GetValues(typeof(NRPreferenceNodesType)).Cast<NRPreferenceNodesType>()
                .Select(t => (NRPreference)new NRPreferenceImpl { Sid = (int)t, IsEnabled = 1, Alias = t.ToString() }));
        }

        /// <summary>Captions of the preference pages (numbers 500 to 507: the work area, then its nodes).</summary>
        public void getFormCaptions(string database, int formType, out NRFormCaptionList list)
        {
            Data(database);
            string[] captions = { "My WorkSite", "My Checked-Out Documents", "My Worklist", "My Recent Searches", "My Recent Workspaces", "My Subscriptions", "My Workspace Folder", "Explorer" };
            list = new NRFormCaptionListImpl(captions.Select((c, i) => (NRFormCaption)new NRFormCaptionImpl { Number = 500 + i, Caption = c }));
        }

        public void GetTypeMapList(out NRTypeMapList list)
        {
            AssertLoggedOn();
            var types = DmsStore.DatabaseNames.SelectMany(db => Store(db).Load().Docs).Select(d => new { t = Attr(d, imProfileAttributeID.imProfileType), e = Path.GetExtension(d.ContentFile ?? "").TrimStart('.').ToUpperInvariant() })
                .Where(x => !string.IsNullOrEmpty(x.t) && x.e.Length > 0).GroupBy(x => x.e).Select(g => g.First());
            // detected by file extension: DetectType holds the extension, DetectValue the order of the checks
            list = new NRTypeMapListImpl(types.Select((x, i) => (NRTypeMap)new NRTypeMapImpl { TypeAlias = x.t, Description = x.t, DetectType = x.e, DetectValue = i + 1 }).ToList());
        }

        /// <summary>The document types the database's documents use.</summary>
        public void GetDocTypes(string database, out NRDocType2List list)
        {
            var docs = Data(database).Docs;
            list = new NRDocType2ListImpl(docs.GroupBy(d => Attr(d, imProfileAttributeID.imProfileType)).Where(g => !string.IsNullOrEmpty(g.Key))
                .Select(g => { string ext = Path.GetExtension(g.First().ContentFile ?? "").TrimStart('.').ToUpperInvariant();
                               return (NRDocType2)new NRDocType2Impl { Alias = g.Key, Description = g.Key, AppExtension = ext, DmsExtension = ext, AutoDetect = true, Indexable = true }; }).ToList());
        }

        /// <summary>One application per document type the database's documents use (the type's alias, its extension in the
        /// description); the stand-in server registers no launch paths or DDE commands.</summary>
        public void GetApps(string database, out NRApplicationList list)
        {
            var docs = Data(database).Docs;
            list = new NRApplicationListImpl(docs.GroupBy(d => Attr(d, imProfileAttributeID.imProfileType)).Where(g => !string.IsNullOrEmpty(g.Key)).OrderBy(g => g.Key)
                .Select(g => (NRApplication)new NRApplicationImpl
                {
                    Alias = g.Key, Description = g.Key + " (" + Path.GetExtension(g.First().ContentFile ?? "").TrimStart('.').ToUpperInvariant() + ")", Path = "", PrimaryApp = true, dde = false,
                    ddeName = "", ddeOpen = "", ddeOpenRead = "", ddePrint1 = "", ddePrint2 = "", ddeTopic = "", odma = "",
                }).ToList());
        }

        // ------------------------------------------------------------------ documents

        internal static string Attr(StoreDoc d, imProfileAttributeID id) { var a = d.Attrs.FirstOrDefault(x => x.Id == (int)id); return a == null ? null : a.Value; }
        static string Attr(StoreFolder f, imProfileAttributeID id) { var a = f.Attrs.FirstOrDefault(x => x.Id == (int)id); return a == null ? null : a.Value; }

        internal static string DateText(string stored) { DateTime d; return TryDate(stored, out d) ? d.ToString("MM/dd/yyyy HH:mm:ss", s_Culture) : ""; }
        static bool TryDate(string stored, out DateTime d) { return DateTime.TryParse(stored ?? "", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d); }

        NRProfileEx Profile(string database, DmsStore store, StoreDoc d, ProfileColumnSelections selections)
        {
            var p = new NRProfileExImpl();
            Action<NRProfileExValue, string> put = (k, v) => p.Values[(int)k] = v ?? "";
            string path = store.ContentPath(d);
            var file = path != null && File.Exists(path) ? new FileInfo(path) : null;
            DateTime edit; TryDate(Attr(d, imProfileAttributeID.imProfileEditDate), out edit);
            put(NRProfileExValue.DmsDocNumber, d.Number.ToString(CultureInfo.InvariantCulture));
            put(NRProfileExValue.DmsDocVersion, d.Version.ToString(CultureInfo.InvariantCulture));
            put(NRProfileExValue.DatabaseName, database.ToUpperInvariant());
            put(NRProfileExValue.DocumentName, Attr(d, imProfileAttributeID.imProfileDescription) ?? Attr(d, imProfileAttributeID.imProfileName));
            put(NRProfileExValue.Author, Attr(d, imProfileAttributeID.imProfileAuthor));
            put(NRProfileExValue.LastUser, Attr(d, imProfileAttributeID.imProfileLastUser));
            put(NRProfileExValue.InUseBy, d.CheckedOutBy);
            put(NRProfileExValue.DocumentInUse, d.CheckedOutBy != null ? "Y" : "N");
            put(NRProfileExValue.Comment, Attr(d, imProfileAttributeID.imProfileComment));
            put(NRProfileExValue.Type, Attr(d, imProfileAttributeID.imProfileType));
            put(NRProfileExValue.TypeAlias, Attr(d, imProfileAttributeID.imProfileType));
            put(NRProfileExValue.ClassAlias, Attr(d, imProfileAttributeID.imProfileClass));
            put(NRProfileExValue.SubclassAlias, Attr(d, imProfileAttributeID.imProfileSubClass));
            put(NRProfileExValue.DocAppExtension, Path.GetExtension(d.ContentFile ?? "").TrimStart('.').ToUpperInvariant());
            put(NRProfileExValue.DocumentSize, file == null ? "0" : file.Length.ToString(CultureInfo.InvariantCulture));
            put(NRProfileExValue.DeclareWhen, edit == default(DateTime) ? "" : edit.ToString("MM/dd/yyyy", s_Culture));
            put(NRProfileExValue.EditWhen, edit == default(DateTime) ? "" : edit.ToString("HH:mm:ss", s_Culture));
            put(NRProfileExValue.EntryWhen, DateText(Attr(d, imProfileAttributeID.imProfileCreateDate)));
            put(NRProfileExValue.ProfileEditWhen, DateText(Attr(d, imProfileAttributeID.imProfileEditProfileTime) ?? Attr(d, imProfileAttributeID.imProfileEditDate)));
            put(NRProfileExValue.DocFileEditWhen, file == null ? "" : file.LastWriteTime.ToString("MM/dd/yyyy HH:mm:ss", s_Culture));
            put(NRProfileExValue.DocFileEntryWhen, file == null ? "" : file.CreationTime.ToString("MM/dd/yyyy HH:mm:ss", s_Culture));
            put(NRProfileExValue.CheckedOut, d.CheckedOutBy != null ? "Y" : "N");
            put(NRProfileExValue.CheckoutComment, d.CheckoutComment);
            put(NRProfileExValue.CheckoutDirectory, d.CheckoutPath);
            put(NRProfileExValue.CheckoutWhen, d.CheckoutWhen == default(DateTime) ? "" : d.CheckoutWhen.ToString("MM/dd/yyyy HH:mm:ss", s_Culture));
            put(NRProfileExValue.CheckoutDueWhen, DateText(Attr(d, imProfileAttributeID.imProfileCheckoutDueDate)));
            put(NRProfileExValue.Archived, "N");
            put(NRProfileExValue.DefaultSecurity, SecurityLetter(d.DefaultSecurity));
            put(NRProfileExValue.EffectiveSecuity, Access(d.Acls, d.DefaultSecurity, database, Attr(d, imProfileAttributeID.imProfileAuthor)).ToString(CultureInfo.InvariantCulture));
            put(NRProfileExValue.DocumentIndexable, YesNo(Attr(d, imProfileAttributeID.imProfileIndexable)));
            put(NRProfileExValue.DocumentOperatorWhenOOD, Attr(d, imProfileAttributeID.imProfileOperator));
            put(NRProfileExValue.EmailId, Attr(d, imProfileAttributeID.imProfileMessageID));
            int retain;
            put(NRProfileExValue.RetentionFlag, int.TryParse(Attr(d, imProfileAttributeID.imProfileRetainDays) ?? "", NumberStyles.Integer, CultureInfo.InvariantCulture, out retain) ? retain.ToString(CultureInfo.InvariantCulture) : "");
            put(NRProfileExValue.DocumentLocation, d.ContentFile);
            put(NRProfileExValue.IsDocumentExternal, "N");
            put(NRProfileExValue.DocumentExternalAsNormal, "N");
            put(NRProfileExValue.IsRelatedDocument, "N");
            put(NRProfileExValue.HasEmailAttachments, "N");
            put(NRProfileExValue.ItemName, Attr(d, imProfileAttributeID.imProfileDescription) ?? Attr(d, imProfileAttributeID.imProfileName));
            for (int i = 1; i <= 16; i++) put((NRProfileExValue)Enum.Parse(typeof(NRProfileExValue), "CustomField" + i + "Alias"), Attr(d, Custom(i)));
            foreach (int i in new[] { 29, 30, 31 }) put((NRProfileExValue)Enum.Parse(typeof(NRProfileExValue), "CustomField" + i + "Alias"), Attr(d, Custom(i)));
            for (int i = 1; i <= 4; i++)
            {
                put((NRProfileExValue)Enum.Parse(typeof(NRProfileExValue), "CustomField" + i + "Double"), Attr(d, Custom(16 + i)));
                put((NRProfileExValue)Enum.Parse(typeof(NRProfileExValue), "CustomField" + i + "Date"), DateText(Attr(d, Custom(20 + i))));
                put((NRProfileExValue)Enum.Parse(typeof(NRProfileExValue), "CustomField" + i + "Boolean"), YesNo(Attr(d, Custom(24 + i))));
            }
            var sel = selections as ProfileColumnSelectionsClass;
            // a row always carries its identity (number, version, database); the other values as selected
            var identity = new[] { (int)NRProfileExValue.DmsDocNumber, (int)NRProfileExValue.DmsDocVersion, (int)NRProfileExValue.DatabaseName };
            if (sel != null) foreach (int k in p.Values.Keys.ToList()) if (!sel.IsSelected(k) && !identity.Contains(k)) p.Values.Remove(k);
            return p;
        }

        /// <summary>A stored flag as "Y" / "N"; nothing stored gives "".</summary>
        static string YesNo(string b)
        {
            return string.IsNullOrEmpty(b) ? "" : (b == "1" || b.Equals("true", StringComparison.OrdinalIgnoreCase) || b.Equals("Y", StringComparison.OrdinalIgnoreCase) ? "Y" : "N");
        }

        static imProfileAttributeID Custom(int n) { return (imProfileAttributeID)Enum.Parse(typeof(imProfileAttributeID), "imProfileCustom" + n); }

        static string SecurityLetter(int defaultSecurity)
        {
            // imSecurityType order of the type library stand-in: public, private, view
            switch (defaultSecurity) { case 1: return "X"; case 2: return "V"; default: return "P"; }
        }

        /// <summary>The user's access (0 none, 1 read, 2 read-write, 3 all), as the type library stand-in computes it.</summary>
        int Access(List<StoreAcl> acls, int defaultSecurity, string database, string owner)
        {
            return DmsAccess.Level(Store(database).Load(), m_User, acls, defaultSecurity, owner);
        }

        StoreDoc Doc(string database, string number, string version)
        {
            int n = int.Parse(number, CultureInfo.InvariantCulture), v = string.IsNullOrEmpty(version) ? 0 : int.Parse(version, CultureInfo.InvariantCulture);
            Data(database);
            var d = Store(database).FindDoc(n, v);
            if (d == null || Access(d.Acls, d.DefaultSecurity, database, Attr(d, imProfileAttributeID.imProfileAuthor)) < 1) throw new COMException("Document " + number + "," + version + " not found.", ErrorNotFound);
            return d;
        }

        public NRProfileEx getProfileEx2(string database, string number, string version, ProfileColumnSelections selections)
        {
            return Profile(database, Store(database), Doc(database, number, version), selections);
        }

        public int GetLatestVersionNumber(string database, string number)
        {
            var docs = Data(database).Docs.Where(d => d.Number.ToString(CultureInfo.InvariantCulture) == number.Trim()).ToList();
            return docs.Count == 0 ? 0 : docs.Max(d => d.Version);
        }

        public void GetCheckoutInfo(string database, string number, string version, out NRCheckout2 checkout)
        {
            var d = Doc(database, number, version);
            if (d.CheckedOutBy == null) throw new COMException("Document " + number + " is not checked out.", ErrorNotFound);
            checkout = new NRCheckout2Class
            {
                Database = database, DocNumber = number, Version = version, Author = d.CheckedOutBy, CheckoutPath = d.CheckoutPath,
                Comments = d.CheckoutComment, Location = d.CheckoutLocation, Portable = "N", Alias = "", AppName = "", Description = "",
                CheckoutDate = d.CheckoutWhen == default(DateTime) ? "" : d.CheckoutWhen.ToString("MM/dd/yyyy HH:mm:ss", s_Culture),
                DueDate = DateText(Attr(d, imProfileAttributeID.imProfileCheckoutDueDate)),
            };
        }

        /// <summary>The user's access to a version: 0 none, 1 read, 2 read-write, 3 all.</summary>
        public uint GetTrueDocumentAccess(string database, uint number, uint version)
        {
            Data(database);
            var d = Store(database).FindDoc((int)number, (int)version);
            return d == null ? 0u : (uint)Access(d.Acls, d.DefaultSecurity, database, Attr(d, imProfileAttributeID.imProfileAuthor));
        }

        /// <summary>0 when the version's content can be fetched (size in bytes), otherwise the not-found error code.</summary>
        public int GetDocumentPort(string database, string number, string version, out int port, out int size, out int cookie)
        {
            port = -1; size = 0; cookie = -1;
            StoreDoc d;
            try { d = Doc(database, number, version); } catch (COMException e) { return e.ErrorCode; }
            string path = Store(database).ContentPath(d);
            if (path == null || !File.Exists(path)) return ErrorNotFound;
            port = Port; size = (int)new FileInfo(path).Length; cookie = d.Number ^ (d.Version << 20);
            return 0;
        }

        /// <summary>Writes the version's content to path (encrypted when storage encryption is configured); 0 on success.</summary>
        public int GetDocumentCopy(string database, string number, string version, string path)
        {
            StoreDoc d;
            try { d = Doc(database, number, version); } catch (COMException e) { return e.ErrorCode; }
            string src = Store(database).ContentPath(d);
            if (src == null || !File.Exists(src)) return ErrorNotFound;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            if (m_Encryption != null) new EncryptTransform(m_Encryption, true).Transform(src, path);
            else File.Copy(src, path, true);
            return 0;
        }

        public void getCheckoutListB(string database, int savedSearchId, string user, out NRProfileExList list)
        {
            string who = string.IsNullOrEmpty(user) ? m_User : user;
            var store = Store(database);
            list = new NRProfileExListImpl(Data(database).Docs.Where(d => string.Equals(d.CheckedOutBy, who, StringComparison.OrdinalIgnoreCase) && PassesSyncFilter(database, store, d, savedSearchId))
                .OrderBy(d => d.Number).ThenBy(d => d.Version).Select(d => Profile(database, store, d, null)).ToList());
        }

        /// <summary>The documents the user worked on (the store's history names the user), most recent first, latest versions
        /// only when asked, through the user's sync filter when savedSearchId names it; AddToQuickRetrieveWhen = the user's last activity.</summary>
        public void GetWorklistB(string database, int savedSearchId, bool latestVersionOnly, out NRProfileExList list)
        {
            var store = Store(database);
            var docs = Data(database).Docs.Where(d => d.History.Any(h => string.Equals(h.User, m_User, StringComparison.OrdinalIgnoreCase)) && PassesSyncFilter(database, store, d, savedSearchId));
            if (latestVersionOnly) docs = docs.GroupBy(d => d.Number).Select(g => g.OrderByDescending(d => d.Version).First());
            Func<StoreDoc, DateTime> last = d => d.History.Where(h => string.Equals(h.User, m_User, StringComparison.OrdinalIgnoreCase)).Max(h => h.When);
            list = new NRProfileExListImpl(docs.OrderByDescending(last).Select(d =>
            {
                var p = (NRProfileExImpl)Profile(database, store, d, null);
                p.Values[(int)NRProfileExValue.AddToQuickRetrieveWhen] = last(d).ToString("MM/dd/yyyy HH:mm:ss", s_Culture);
                return (NRProfileEx)p;
            }).ToList());
        }

        public void SelectDeltaFolderTreeProfileLookup(string database, NRDocIDList ids, out NRProfileExList list)
        {
            var store = Store(database);
            var data = Data(database);
            list = new NRProfileExListImpl(ids.Select(id => store.FindDoc(id.DocNum, id.Version)).Where(d => d != null && Access(d.Acls, d.DefaultSecurity, database, Attr(d, imProfileAttributeID.imProfileAuthor)) > 0)
                .Select(d => Profile(database, store, d, null)).ToList());
        }
    }
}
