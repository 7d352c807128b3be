/*
 * A COM-visible, lightweight reference to a document that resolves the full IWDocument on demand.
 * The reference is identified by an ID or IWL string, a database, a server name, a document number
 * and a version. The Server property finds and caches a server, either by name or by asking the
 * server manager about this object. GetActualWDocument connects to that server and asks its REST
 * service for the latest version, caching what comes back. DocumentType is worked out from
 * database, number and version unless it was set explicitly.
 */
using System;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;
using System.Runtime.InteropServices;
using weldaVo.Work.Tools;

namespace weldaVo.iwObjects
{
    [ComVisible(true)]
    [ProgId("weldaVo.iwObjects.WPartialDocument"), Guid("64EED33E-3676-46CB-AB93-9B1035D6AA47")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WPartialDocument : WObjectBase, IWPartialDocument
    {
        #region Private fields
        /// <summary>
        /// Cached full document; once non-null, GetActualWDocument returns it without contacting
        /// the server again.
        /// </summary>
        private IWDocument _actualWDoc = null;
        private WSAccessRights _accessRights;
        private WSTypes _wsTypes;
        private string _iwl;
        private IWWeldaVoServer _server = null;
        private IWEnumDocumentType _docType;
        #endregion

        #region Public constructors
        public WPartialDocument() 
        {
            InitializeMembers();
        }
        /// <summary>
        /// Omitted db and strServerName are stored as null before the id is parsed.
        /// </summary>
        public WPartialDocument(string id, string db = null, string strServerName = null)
        {
            InitializeMembers();
            Initialize(id, db, strServerName);
        }
        #endregion Public constructors

        #region Public Methods
        /// <summary>
        /// Puts every field back to its unknown or empty default; both constructors run it before
        /// anything else.
        /// </summary>
        private void InitializeMembers()
        {
            _accessRights = WSAccessRights.wsacUnknown;
            _wsTypes = WSTypes.wstDocument;
            _actualWDoc = null;
            _iwl = string.Empty;
            _server = null;
            _docType = IWEnumDocumentType.IWEnumDocInvalidType;
        }
        #endregion Public Methods

        #region Public Properties

        public string ID
        {
            get
            {
                return ObjectID;
            }
            set
            {
                ObjectID = value;
            }
        }

        public string IWL
        {
            get
            {
                return _iwl;
            }
            set
            {
                // The raw string is kept even when ParsingIWL cannot parse it, because its result
                // is ignored here.
                _iwl = value;
                ParsingIWL(value);
            }
        }

        virtual public IWDocument GetWDocument
        {
            get
            {
                return GetActualWDocument();
            }
        }

        public WSTypes ObjectType
        {
            get
            {
                return _wsTypes;
            }
        }

        public WSAccessRights EffectiveRights
        {
            get
            {
                return _accessRights;
            }
            set
            {
                _accessRights = value;
            }
        }

        virtual public IWWeldaVoServer Server
        {
            get
            {
                // Resolved once and cached; a lookup that returns null leaves the cache empty, so
                // the next read tries again.
                if (_server == null)
                {
                    // While _server is still null, ServerName yields the stored base name, so that
                    // name picks the lookup.
                    if (!string.IsNullOrEmpty(ServerName))
                        _server = WServerMgr.Instance.GetServerByServerName(ServerName);
                    else
                        _server = WServerMgr.Instance.GetServer(this);
                }

                return _server;
            }
        }

        public new string ServerName
        {
            get
            {
                // After a server is resolved, its display name takes precedence over the name
                // stored on the base object.
                return _server?.Display_name ?? base.ServerName;
            }
            set
            {
                base.ServerName = value;
            }
        }

        /// <summary>
        /// The setter pins a type that CheckDocumentType then returns unchanged, skipping the
        /// database, number and version check.
        /// </summary>
        virtual public IWEnumDocumentType DocumentType
        {
            get
            {
                return CheckDocumentType();
            }
            set
            {
                _docType = value;
            }
        }

        #region Not supported properties of IWPartialDocument
        /// <summary>
        /// Plain storage with no link to the document's real parent.
        /// </summary>
        public IWObject ParentObject { get; set; }

        public string Parent_ID { get; set; }

        #endregion
        public long VersionNumber
        {
            get
            {
                return BaseVersion;
            }
            set
            {
                BaseVersion = value;
            }
        }

        public long DocNum
        {
            get
            {
                return BaseNumber;
            }
            set
            {
                BaseNumber = value;
            }
        }
        #endregion Public Properties

        #region Private methods
        /// <summary>
        /// An explicit type wins. Otherwise the document needs a non-empty Database and positive
        /// DocNum and VersionNumber. For example, a set database with DocNum 1234 and VersionNumber
        /// 1 yields an NRC document, and that result is cached. If any part is missing, the method
        /// returns invalid without caching it, so later calls check again.
        /// </summary>
        private IWEnumDocumentType CheckDocumentType()
        {
            if (_docType != IWEnumDocumentType.IWEnumDocInvalidType)
                return _docType;

            if (string.IsNullOrEmpty(Database) || DocNum <= 0 || VersionNumber <= 0)
                return IWEnumDocumentType.IWEnumDocInvalidType;

            _docType = IWEnumDocumentType.IWEnumNRCDocument;
            return _docType;
        }

        /// <summary>
        /// Returns null when the type is invalid, when ObjectID is empty or starts with "offline!",
        /// when no usable server exists, or when connecting fails. Otherwise it returns whatever
        /// the REST call placed in the cache.
        /// </summary>
        protected IWDocument GetActualWDocument()
        {
            if (_actualWDoc != null)
                return _actualWDoc;

            if (DocumentType == IWEnumDocumentType.IWEnumDocInvalidType || string.IsNullOrEmpty(ObjectID))
                return null;

            Log.TraceEnter();

            if (ObjectID.StartsWith("offline!"))
                return null;

            // Reading Server fills _server first; the rest of the test then skips servers that
            // were never reached or whose login was cancelled.
            if (Server != null && _server.LastReachableStatus != weldaVo.Work.Tools.ReachableStatus.None && !_server.LoginCanceled)
            {
                // SnapConnect receives _server by reference and may replace the cached server; the
                // connection must succeed and report Connected.
                if (WServerMgr.Instance.SnapConnect(_server.Display_name, ref _server) != INuGenErrorCode.NGE_SUCCESS || !_server.Connected)
                {
                    Log.TraceExit("return : null, reason : no connection.");
                    return null;
                }
                // Only the out document is used; if the call leaves it null, the next call
                // retries.
                _server.RestService.IsLatestVersion(this, out _actualWDoc);
            }

            Log.TraceExit();
            return _actualWDoc;
        }

        /// <summary>
        /// Server name and database are stored first; when id does not parse as an IWL, it is kept
        /// as the plain ID.
        /// </summary>
        private void Initialize(string id, string db = null, string strServerName = null)
        {
            ServerName = strServerName;
            Database = db;
            if (!ParsingIWL(id))
                ID = id;
        }
        #endregion
    }
}
