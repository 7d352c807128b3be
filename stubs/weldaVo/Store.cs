// Stand-in for the DMS server: a file-based store on this machine behind the DMS type library's classes.
// Settings (environment variables):
//   DMS_STANDIN_DIR        folder that holds the data (default: <home>/.dms-standin, or <temp>/dms-standin)
//   DMS_STANDIN_SERVER     name of the server a new session logs in to when the caller names none (default 127.0.0.1)
//   DMS_STANDIN_DATABASES  comma-separated database names every server offers (default ACTIVE)
// Each database is one XML file <dir>/<server>/<database>.xml (documents, folders, workspaces, users,
// filing requests, folder mappings); content files lie beside it in <dir>/<server>/<database>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public class StoreAttr
    {
        [XmlAttribute] public int Id;
        [XmlText] public string Value;
    }

    public class StoreProp
    {
        [XmlAttribute] public string Name;
        [XmlText] public string Value;
    }

    public class StoreAcl
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public bool IsGroup;
        [XmlAttribute] public int Right;
    }

    public class StoreHistory
    {
        [XmlAttribute] public int Activity;
        [XmlAttribute] public DateTime When;
        [XmlAttribute] public string User;
        [XmlAttribute] public int PagesPrinted;
        public string Application;
        public string Comment;
        public string Location;
    }

    public class StoreDoc
    {
        [XmlAttribute] public int Number;
        [XmlAttribute] public int Version;
        public List<StoreAttr> Attrs = new List<StoreAttr>();
        public string ContentFile;
        public string CheckedOutBy;
        public string CheckoutPath;
        public string CheckoutComment;
        public string CheckoutLocation;
        public DateTime CheckoutWhen;
        public int DefaultSecurity;
        public List<StoreAcl> Acls = new List<StoreAcl>();
        public List<StoreProp> Props = new List<StoreProp>();
        public List<StoreHistory> History = new List<StoreHistory>();
    }

    public class StoreFolder
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public int ParentId;
        [XmlAttribute] public string Kind; // workspace, folder, tab, search, shortcut
        public string Name;
        public string Description;
        public string Owner;
        public bool Hidden;
        public int TargetId;
        public int DefaultSecurity;
        public bool InheritSecurity;
        public List<StoreAttr> Attrs = new List<StoreAttr>();
        public List<StoreProp> Props = new List<StoreProp>();
        public List<StoreAcl> Acls = new List<StoreAcl>();
        public List<string> DocRefs = new List<string>(); // "number,version"
        public List<StoreAttr> SearchAttrs = new List<StoreAttr>();
    }

    public class StoreUser
    {
        [XmlAttribute] public string Id;
        public string FullName;
        public string Email;
        public List<string> Groups = new List<string>();
        public List<int> RecentWorkspaces = new List<int>();
        public List<StoreSyncItem> SyncItems = new List<StoreSyncItem>();
        public List<StoreAttr> SyncFilter = new List<StoreAttr>();   // the user's sync preference filter (profile search parameters)
        public int SyncFilterEmail;
        public List<StoreProp> Preferences = new List<StoreProp>();  // work-area nodes the user hid: Name = imPreferenceType, Value = "0"/"1"
    }

    /// <summary>An item the user marked for offline use (read by the sync API stand-in, stubs/DmsCOM).</summary>
    public class StoreSyncItem
    {
        [XmlAttribute] public int Type;      // SyncItemType value of the sync API
        [XmlAttribute] public int ItemId;    // folder id or document number
        [XmlAttribute] public int Version;
        [XmlAttribute] public DateTime EditWhen;
    }

    /// <summary>A change-event queue of the sync API: the state last acknowledged, and the one handed out since.</summary>
    public class StoreQueue
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public long LatestId;
        [XmlAttribute] public long PendingId;
        public List<string> Snapshot = new List<string>();
        public List<string> Pending = new List<string>();
        public List<int> TreeFilter = new List<int>();
    }

    public class StoreRequest
    {
        [XmlAttribute] public int Id;
        public string UserID, Mailbox, EMFolder, EMObjectID, SyncState, Operator, EmailGUID, FolderPath;
        public int FolderID, RetryCount, ClientType, Operation, RequestType, StatusCode, ShareAccess, Frequency;
        public bool Enabled;
        public bool IsMapping;
        public DateTime LastSync;
        public List<StoreAttr> Attrs = new List<StoreAttr>();
        public List<string> Other = new List<string>();
    }

    [XmlRoot("Database")]
    public class StoreData
    {
        public int NextDoc = 1;
        public int NextFolder = 1;
        public int NextRequest = 1;
        public List<StoreDoc> Docs = new List<StoreDoc>();
        public List<StoreFolder> Folders = new List<StoreFolder>();
        public List<StoreUser> Users = new List<StoreUser>();
        public List<StoreRequest> Requests = new List<StoreRequest>();
        public List<StoreQueue> Queues = new List<StoreQueue>();
    }

    /// <summary>One database of the server stand-in: loads and saves its XML file.</summary>
    public class DmsStore
    {
        static readonly XmlSerializer s_Serializer = new XmlSerializer(typeof(StoreData));
        static readonly Dictionary<string, DmsStore> s_Stores = new Dictionary<string, DmsStore>(StringComparer.OrdinalIgnoreCase);

        public static string DataDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("DMS_STANDIN_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    dir = string.IsNullOrEmpty(home) ? Path.Combine(Path.GetTempPath(), "dms-standin") : Path.Combine(home, ".dms-standin");
                }
                return dir;
            }
        }

        public static string DefaultServer
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("DMS_STANDIN_SERVER");
                return string.IsNullOrEmpty(s) ? "127.0.0.1" : s;
            }
        }

        public static string[] DatabaseNames
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("DMS_STANDIN_DATABASES");
                if (string.IsNullOrEmpty(s)) s = "ACTIVE";
                return s.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
            }
        }

        public static DmsStore Get(string server, string database)
        {
            lock (s_Stores)
            {
                string key = DataDir + "|" + server + "\\" + database;   // a changed data folder gives new stores
                DmsStore st;
                if (!s_Stores.TryGetValue(key, out st))
                {
                    st = new DmsStore(server, database);
                    s_Stores[key] = st;
                }
                return st;
            }
        }

        readonly string m_File;
        public readonly string ContentDir;
        /// <summary>The database's settings: "Name=Value" lines in &lt;data dir&gt;/&lt;server&gt;/&lt;database&gt;.ini.</summary>
        public readonly string SettingsFile;
        public StoreData Data;
        DateTime m_Loaded = DateTime.MinValue;

        DmsStore(string server, string database)
        {
            string dir = Path.Combine(DataDir, Sanitize(server));
            m_File = Path.Combine(dir, Sanitize(database) + ".xml");
            ContentDir = Path.Combine(dir, Sanitize(database));
            SettingsFile = Path.Combine(dir, Sanitize(database) + ".ini");
        }

        /// <summary>The server's settings: "Name=Value" lines in &lt;data dir&gt;/&lt;server&gt;/server.ini.</summary>
        public static string ServerSettingsFile(string server) { return Path.Combine(DataDir, Sanitize(server), "server.ini"); }

        static string Sanitize(string s)
        {
            foreach (char c in Path.GetInvalidFileNameChars()) s = s.Replace(c, '_');
            return s;
        }

        /// <summary>Reads the file again if another process changed it.</summary>
        public StoreData Load()
        {
            lock (this)
            {
                if (File.Exists(m_File))
                {
                    DateTime t = File.GetLastWriteTimeUtc(m_File);
                    if (Data == null || t != m_Loaded)
                    {
                        for (int attempt = 0; ; attempt++)
                        {
                            try
                            {
                                using (var fs = new FileStream(m_File, FileMode.Open, FileAccess.Read, FileShare.Read))
                                    Data = (StoreData)s_Serializer.Deserialize(fs);
                                break;
                            }
                            catch (IOException) when (attempt < 20) { Thread.Sleep(50); }
                        }
                        m_Loaded = t;
                    }
                }
                else if (m_Loaded != DateTime.MinValue)
                {
                    // the file was deleted since it was read: start empty again
                    Data = null;
                    m_Loaded = DateTime.MinValue;
                }
                if (Data == null) Data = new StoreData();
                return Data;
            }
        }

        public void Save()
        {
            lock (this)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_File));
                string tmp = m_File + "." + Guid.NewGuid().ToString("N") + ".tmp";
                using (var fs = new FileStream(tmp, FileMode.Create, FileAccess.Write))
                    s_Serializer.Serialize(fs, Data);
                if (File.Exists(m_File)) File.Delete(m_File);
                File.Move(tmp, m_File);
                m_Loaded = File.GetLastWriteTimeUtc(m_File);
            }
        }

        public StoreDoc FindDoc(int number, int version)
        {
            var docs = Load().Docs.Where(d => d.Number == number).ToList();
            if (docs.Count == 0) return null;
            if (version <= 0) return docs.OrderByDescending(d => d.Version).First();
            return docs.FirstOrDefault(d => d.Version == version);
        }

        public StoreFolder FindFolder(int id)
        {
            return Load().Folders.FirstOrDefault(f => f.Id == id);
        }

        public string StoreContent(string sourceFile, int number, int version)
        {
            Directory.CreateDirectory(ContentDir);
            string name = number + "_" + version + Path.GetExtension(sourceFile);
            File.Copy(sourceFile, Path.Combine(ContentDir, name), true);
            return name;
        }

        public string ContentPath(StoreDoc d)
        {
            return d.ContentFile == null ? null : Path.Combine(ContentDir, d.ContentFile);
        }
    }
}

namespace Com.Jaldenex.WorkSite.weldaVo
{
    /// <summary>Access levels of the stand-in server: 0 none, 1 read, 2 read-write, 3 all.</summary>
    public static class DmsAccess
    {
        /// <summary>The owner has all rights; otherwise the highest ACL entry naming the user or one of the user's groups;
        /// without one, the default security decides (public: all, view: read, private: none).</summary>
        public static int Level(StoreData data, string user, List<StoreAcl> acls, int defaultSecurity, string owner)
        {
            if (!string.IsNullOrEmpty(owner) && string.Equals(owner, user, StringComparison.OrdinalIgnoreCase)) return 3;
            var u = data.Users.FirstOrDefault(x => string.Equals(x.Id, user, StringComparison.OrdinalIgnoreCase));
            var mine = acls.Where(a => (!a.IsGroup && string.Equals(a.Name, user, StringComparison.OrdinalIgnoreCase)) ||
                                       (a.IsGroup && u != null && u.Groups.Any(g => string.Equals(g, a.Name, StringComparison.OrdinalIgnoreCase)))).ToList();
            if (mine.Count > 0) return Math.Max(0, Math.Min(3, mine.Max(a => a.Right)));
            switch (defaultSecurity) { case 1: return 0; case 2: return 1; default: return 3; }
        }
    }
}
