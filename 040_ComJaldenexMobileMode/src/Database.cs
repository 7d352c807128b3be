/*
 * Represents one named database of a session as a COM-visible object that serves several database
 * interfaces at once, with most explicit interface members routing to shared Internal members. The
 * private constructor is reached through GetFor, which builds a moniker from the session moniker
 * and the name and reuses a cached object for that moniker when one exists. A static table pairs
 * moniker fragments with handlers that resolve child objects such as documents, folders, forms and
 * users, and pass any remaining moniker on to them. Document lookup, searches and configuration go
 * through helper utilities, the session settings and the session's work area. InsertOffline writes
 * a document's profile and file into the local store and can place the result in a folder.
 */
using System;
using System.Linq;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Utilities;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.DBUtils;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Comparers;
using Com.Jaldenex.MobileMode.Network;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode;
using Interop.KVDetect;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>Mobility implementation of the Database COM class
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public partial class Database : IManObjectBase, INRTDatabase, IManDatabase, IManObject, IOSDatabase, INRTDatabase2
    {
        /// <summary>
        /// Runs once, before the type is first used, and fills the shared type descriptor and
        /// moniker table that every instance hands to the base constructor. Each handler reads
        /// values in the order of its pattern's groups: the Document handler takes values[0] as the
        /// number and values[1] as the version, so a fragment such as "!Document:12,3:" stands for
        /// document 12, version 3. Patterns without groups, such as "!Forms", give handlers nothing
        /// to read, and those handlers ignore values.
        /// </summary>
        static Database()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imTypeDatabase);
            s_OIDHelpers = new GetObjectByIDHelper[]
            {
                new GetObjectByIDHelper("!Document:(-?[0-9]*),(-?[0-9]*):", new PartialMonikerHandler(DocumentHandler)),
                new GetObjectByIDHelper("!AttributeDefinition:([0-9]*):", new PartialMonikerHandler(AttributeDefinitionHandler)),
                new GetObjectByIDHelper("!AttributeDefinitions", new PartialMonikerHandler(AttributeDefinitionsHandler)),
                new GetObjectByIDHelper("!control:([0-9]*):([0-9]*):", new PartialMonikerHandler(ControlHandler)),
                new GetObjectByIDHelper("!DatabaseAdditionalProperties", new PartialMonikerHandler(DatabaseAdditionalPropertiesHandler)),
                new GetObjectByIDHelper("!CustomAttribute:([0-9]*):([^:]*):", new PartialMonikerHandler(CustomAttributeHandler)),
                new GetObjectByIDHelper("!DocumentClass:([^:]*):", new PartialMonikerHandler(DocClassHandler)),
                new GetObjectByIDHelper("!DocumentType:([^:]*):", new PartialMonikerHandler(DocTypeHandler)),
                new GetObjectByIDHelper("!Form:([0-9]*):", new PartialMonikerHandler(FormHandler)),
                new GetObjectByIDHelper("!Forms", new PartialMonikerHandler(FormsHandler)),
                new GetObjectByIDHelper("!User:([^:]*):", new PartialMonikerHandler(UserHandler)),
                new GetObjectByIDHelper("!page:([^:]*):", new PartialMonikerHandler(WorkspaceHandler)),
                new GetObjectByIDHelper("!Folder:ordinary,([0-9]*):", new PartialMonikerHandler(DocumentFolderHandler)),
                new GetObjectByIDHelper("!SubscriptionFolder:([0-9]*):", new PartialMonikerHandler(SubscriptionFolderHandler)),
                new GetObjectByIDHelper("!Tab:([0-9]*):", new PartialMonikerHandler(TabHandler)),
                new GetObjectByIDHelper("!DocumentTypes", new PartialMonikerHandler(DocumentTypesHandler)),
                new GetObjectByIDHelper("!DocumentSearchFolder:([0-9]*):", new PartialMonikerHandler(DocumentSearchFolderHandler)),
                new GetObjectByIDHelper("!RootFavoritesFolder:([0-9]*):", new PartialMonikerHandler(RootFavoritesFolderHandler)),
                new GetObjectByIDHelper("!FavoritesFolder:([0-9]*):", new PartialMonikerHandler(FavoritesFolderHandler))
            };
        }

        /// <summary>Constructor
        /// </summary>
        /// <param name="session">The Session</param>
        /// <param name="name">Database name</param>
        /// <param name="mk">Database moniker</param>
        private Database(Session session, string name, string mk) : base(s_Type, mk, s_OIDHelpers)
        {
            // The object goes into the DMS cache under its moniker before anything else, so a
            // later GetFor with the same session and name finds this instance instead of building
            // a second one. It then joins the session's database list and is marked initialized
            // last, which the AssertInitialized checks in the public members depend on.
            m_Name = name;
            m_Session = new Sessioned(session);
            m_Session.DMS.Cache.Add(Moniker, this);
            // Clearing both the form cache and its flag makes the first InternalForms read fetch
            // the collection; the null attribute definitions likewise defer their lookup to the
            // first read.
            m_Forms = null;
            m_FormsSet = false; m_AttributeDefinitions = null;
            session.InternalDatabases.InternalAdd(this);
            SetInitialized();
        }
        #region Moniker Handlers
        /// <summary>
        /// Every handler has the same shape: cast thisobj to the owning Database, get the child
        /// object from the captured values, and return it when nothing follows in the moniker;
        /// otherwise the child parses the rest. For example, "!Document:12,3:" followed by more
        /// text resolves an object below document 12, version 3.
        /// </summary>
        internal static object DocumentHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // The pattern allows a leading minus on both numbers, so negative numbers or versions
            // reach Document.GetFor; an empty capture, which [0-9]* permits, makes Convert.ToInt32
            // throw FormatException.
            Document d = Document.GetFor((Database)thisobj, Convert.ToInt32(values[0]), Convert.ToInt32(values[1]));
            if (RemainingMoniker.Length == 0) return d; else return d.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object AttributeDefinitionHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // The captured number is cast to imProfileAttributeID by value and looked up in the
            // database's attribute definition collection; the item is cast to AttributeDefinition,
            // so a different concrete type from ItemByID would raise InvalidCastException.
            AttributeDefinition attr = (AttributeDefinition)Com.Jaldenex.MobileMode.AttributeDefinitions.GetFor((Database)thisobj).ItemByID((imProfileAttributeID)Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return attr; else return attr.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object AttributeDefinitionsHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            AttributeDefinitions attrs = Com.Jaldenex.MobileMode.AttributeDefinitions.GetFor((Database)thisobj);
            if (RemainingMoniker.Length == 0) return attrs; else return attrs.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object DocumentTypesHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            DocumentTypes doctypes = DocumentTypes.GetFor((Database)thisobj);
            if (RemainingMoniker.Length == 0) return doctypes; else return doctypes.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object ControlHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // Both captures are unsigned by pattern, so a control is named by two non-negative
            // integers, e.g. "!control:4:7:" gives 4 and 7.
            Control ctrl = Control.GetFor((Database)thisobj, Convert.ToInt32(values[0]), Convert.ToInt32(values[1]));
            if (RemainingMoniker.Length == 0) return ctrl; else return ctrl.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object DatabaseAdditionalPropertiesHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // Goes through the public ConfigurationData property, which asserts initialization and
            // reads this database's settings by session alias and database name before the result
            // is cast to the concrete properties type.
            DatabaseAdditionalProperties propset = (DatabaseAdditionalProperties)((Database)thisobj).ConfigurationData;
            if (RemainingMoniker.Length == 0) return propset; else return propset.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object CustomAttributeHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // The first capture is a numeric attribute ID and the second is any colon-free text
            // used as the value key, e.g. "!CustomAttribute:3:ABC:" passes ID 3 and "ABC".
            CustomAttribute ctattr = CustomAttribute.GetFor((Database)thisobj, (imProfileAttributeID)Convert.ToInt32(values[0]), values[1]);
            if (RemainingMoniker.Length == 0) return ctattr; else return ctattr.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object DocClassHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // The class name is passed as captured text, without conversion; an empty capture
            // passes an empty string.
            DocumentClass docclass = DocumentClass.GetFor((Database)thisobj, values[0]);
            if (RemainingMoniker.Length == 0) return docclass; else return docclass.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object DocTypeHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            DocumentType doctype = DocumentType.GetFor((Database)thisobj, values[0]);
            if (RemainingMoniker.Length == 0) return doctype; else return doctype.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object FormHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            Form frm = Form.GetFor((Database)thisobj, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return frm; else return frm.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object FormsHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // Uses the Forms property, which returns the lazily cached collection, so repeated
            // resolutions share one Forms object.
            Forms frms = (Forms)((Database)thisobj).Forms;
            if (RemainingMoniker.Length == 0) return frms; else return frms.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object UserHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            User user = User.GetFor((Database)thisobj, values[0]);
            if (RemainingMoniker.Length == 0) return user; else return user.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object WorkspaceHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // The page pattern accepts any colon-free text, but the value goes through
            // Convert.ToInt32, so only numeric IDs resolve; other text raises FormatException.
            WorkspaceCoclass ws = WorkspaceCoclass.GetFor((Database)thisobj, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return ws; else return ws.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object DocumentFolderHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            DocumentFolder ws = DocumentFolder.GetFor((Database)thisobj, false, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return ws; else return ws.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object DocumentSearchFolderHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // OSFolder.GetFor returns a general folder that is cast to the subclass named by the
            // moniker; an ID that belongs to another kind of folder makes the cast throw
            // InvalidCastException.
            DocumentSearchFolder f = (DocumentSearchFolder)OSFolder.GetFor((Database)thisobj, false, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return f; else return f.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object RootFavoritesFolderHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // Root favourites and plain favourites resolve the same way: the same lookup and the
            // same cast to FavoritesFolder.
            FavoritesFolder f = (FavoritesFolder)OSFolder.GetFor((Database)thisobj, false, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return f; else return f.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object FavoritesFolderHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            FavoritesFolder f = (FavoritesFolder)OSFolder.GetFor((Database)thisobj, false, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return f; else return f.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object TabHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            Tab f = Tab.GetFor((Database)thisobj, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return f; else return f.ParseRemainingMoniker(RemainingMoniker);
        }
        internal static object SubscriptionFolderHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            SubscriptionFolder f = (SubscriptionFolder)OSFolder.GetFor((Database)thisobj, false, Convert.ToInt32(values[0]));
            if (RemainingMoniker.Length == 0) return f; else return f.ParseRemainingMoniker(RemainingMoniker);
        }
        #endregion

        /// <summary>
        /// The boolean picks the primary (true) or non-primary (false) launch-method list; the two
        /// properties differ only in that flag.
        /// </summary>
        internal LaunchMethods InternalPrimaryApplications { get { return LaunchMethods.GetFor(this, true); } }
        internal LaunchMethods InternalNonPrimaryApplications { get { return LaunchMethods.GetFor(this, false); } }

        /// <summary>
        /// Exact-match user lookup. The database's Users collection is returned either way: when it
        /// already holds UserID it comes back as is, otherwise the user is fetched and added first.
        /// The result is that collection, not a new one that holds only the match.
        /// </summary>
        internal Users InternalSearchUsers(string UserID)
        {
            Users users = Users.GetFor(this);
            if (users.Contains(UserID))
            {
                return users;
            }
            User user = User.GetFor(this, UserID);
            users.InternalAdd(user);
            return users;
        }

        public Forms InternalForms
        {
            get
            {
                // A separate flag is used instead of a null check so that a null result from
                // Forms.GetFor is also cached and not requested again on every read.
                if (m_FormsSet == false)
                {
                    m_Forms = Com.Jaldenex.MobileMode.Forms.GetFor(this);
                    m_FormsSet = true;
                }
                return m_Forms;
            }
        }

        /// <summary>
        /// Builds the key used for both caching and moniker parsing; if session.Moniker is "S1" and
        /// Name is "DB1", the result is "S1!database:DB1:".
        /// </summary>
        public static string GetMonikerFor(Session session, string Name)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!database:{1}:", session.Moniker, Name);
            return sb.ToString();
        }

        /// <summary>
        /// Returns the cached database for this session and name when the DMS cache has one;
        /// otherwise the constructor both builds the object and registers it under the same
        /// moniker.
        /// </summary>
        public static Database GetFor(Session session, string Name)
        {
            string Moniker = GetMonikerFor(session, Name);
            Database db = (Database)session.InternalDMS.Cache.Request(Moniker);
            if (db == null)
            {
                db = new Database(session, Name, Moniker);
            }
            return db;
        }

        public Session InternalSession { get { return m_Session.Session; } }
        internal Sessioned Sessioned { get { return m_Session; } }
        public OSFolder InternalRoot { get { return OSFolder.GetFor(this); } }
        /// <summary>
        /// Each Session view asserts initialization and then returns the same underlying Session
        /// object, typed for the interface asked for.
        /// </summary>
        public INRTSession Session { get { AssertInitialized(); return InternalSession; } }
        IManSession IManDatabase.Session { get { AssertInitialized(); return InternalSession; } }
        IOSSession IOSDatabase.Session { get { AssertInitialized(); return InternalSession; } }

        internal Document InternalGetDocument(int num, int ver)
        {
            // GetFor reuses a cached document object for the number and version when one exists;
            // the public GetDocument variants assert again before calling here.
            AssertInitialized();
            return Document.GetFor(this, num, ver);
        }

        IManDocument IManDatabase.GetDocument(int Number, int vers)
        {
            AssertInitialized();
            return InternalGetDocument(Number, vers);
        }

        public NRTDocument GetDocument(int Number, int vers)
        {
            AssertInitialized();
            return InternalGetDocument(Number, vers);
        }

        internal Document InternalCreateDocument()
        {
            // The next document number comes back as a double and is converted through its string
            // form, so only whole values parse into the int.
            double d = ImanDbUtils.getNewDocNum(this.Name);
            int iDocNum = int.Parse(d.ToString());
            // Version -1 marks a document that has no stored version yet. BrandNew and full
            // effective access are set so that the new profile can be filled in and checked in.
            Document doc = new Document(this, iDocNum, -1);
            doc.InternalProfile.EffectiveAccess = EffectiveAccess.All;
            doc.BrandNew = true;
            return doc;
        }

        public NRTDocument CreateDocument()
        {
            AssertInitialized();
            return InternalCreateDocument();
        }
        IManDocument IManDatabase.CreateDocument()
        {
            AssertInitialized();
            return InternalCreateDocument();
        }
        IOSDocument IOSDatabase.CreateDocument()
        {
            AssertInitialized();
            return InternalCreateDocument();
        }

        internal AttributeDefinitions InternalAttributeDefinitions
        {
            get
            {
                // Fetched on first read and kept; unlike InternalForms, a null result is not
                // remembered and would be fetched again on the next read.
                if (m_AttributeDefinitions == null)
                    m_AttributeDefinitions = Com.Jaldenex.MobileMode.AttributeDefinitions.GetFor(this);
                return m_AttributeDefinitions;
            }
        }
        //
        // Summary:
        //     Retrieves an IOSAttributeDefinitions object that represents the IOSAttributeDefinitions
        //     object collection defined in the database the session is connected to.
        //
        // Returns:
        //     Returns an IOSAttributeDefinitions object that represents the collection of
        //     attributes that are defined in the database the session is connected to.
        public IOSAttributeDefinitions AttributeDefinitions
        {
            get { AssertInitialized(); return InternalAttributeDefinitions; }
        }
        NRTAttributeDefinitions INRTDatabase.AttributeDefinitions { get { AssertInitialized(); return InternalAttributeDefinitions; } }
        NRTAttributeDefinitions INRTDatabase2.AttributeDefinitions { get { AssertInitialized(); return InternalAttributeDefinitions; } }
        IManAttributeDefinitions IManDatabase.AttributeDefinitions { get { AssertInitialized(); return InternalAttributeDefinitions; } }

        internal bool AllowFlatspaceDocuments()
        {
            // Defaults to allowing flatspace documents: when the database has no such property, or
            // the settings lookup throws CollectionException (for example, no entry for this
            // database name), the answer stays true.
            bool blnReturn = true;
            try
            {
                SessionSettings settings = InternalSession.InternalConfigurationData;
                AdditionalPropertiesSettings sessionProperties = settings.AdditionalProperties;
                AdditionalPropertiesSettings databaseProperties = settings.Databases.ItemByName(Name).AdditionalProperties;
                AdditionalPropertySettings ls = databaseProperties.ItemByName("Allow Flatspace Documents");
                if (ls != null)
                {
                    // The value is upper-cased before the comparison, so "y" and "Y" allow
                    // flatspace documents, while "N", "yes" or an empty value deny them.
                    blnReturn = ls.Value.ToUpper() == "Y";
                }
            }
            catch (CollectionException) { }
            return blnReturn;
        }

        public bool IsOperationAllowed(DatabaseOperation TheOperation)
        {
            AssertInitialized();
            // Only read-only-offline is refused here; every other operation in this enum is
            // reported as allowed.
            if (TheOperation == DatabaseOperation.DBOP_READ_ONLY_OFFLINE)
            { return false; }
            return true;
        }

        public bool IsOperationAllowed(imDatabaseOperation TheOperation)
        {
            AssertInitialized();
            // Read-only-offline is always refused. Flatspace documents also depend on the
            // database's additional properties, and any other operation is allowed.
            if (TheOperation == imDatabaseOperation.imDBOP_READ_ONLY_OFFLINE)
            { return false; }
            if ((TheOperation == imDatabaseOperation.imDBOP_ALLOW_FLATSPACE_DOCS) && (!AllowFlatspaceDocuments()))
            {
                return false;
            }
            return true;
        }

        public NRTDocuments CheckedOutDocuments
        {
            get { throw new System.NotImplementedException(); }
        }

        public INRTPage CreatePage()
        {
            throw new System.NotImplementedException();
        }

        public bool DeleteDocument(int docNumber, int Version)
        {
            throw new System.NotImplementedException();
        }

        public void DeletePage(int PageID)
        {
            throw new System.NotImplementedException();
        }

        public string Description
        {
            get { throw new System.NotImplementedException(); }
        }

        public NRTEventHandlers EventHandlers
        {
            get { throw new System.NotImplementedException(); }
        }

        public NRTUsers FindUsers(NRTUserParameters SearchCriteria, ref object oflow)
        {
            throw new System.NotImplementedException();
        }

        public NRTForms Forms
        {
            get { return InternalForms; }
        }

        public DocumentType InternalGetDocumentTypeFromPath(string DocumentPath)
        {
            // A null path yields null before any format detection runs.
            if (DocumentPath == null)
                return null;
            IFileFormatInfo iformatInfo = (IFileFormatInfo)new FileFormatInfoClass();
            // The file-format detector reports a numeric format ID for the path, which is then
            // matched against the document types of the primary database.
            int docType = iformatInfo.GetFormatID(DocumentPath);

            DORVIZO_DOCTYPES dt = null;
            // The primary database name is looked up from the upper-cased name of this database;
            // when it comes back empty, no type lookup is made and the method returns null.
            string sdbname = OffSiteMainDbUtils.getPrimaryDatabaseName(m_Name.ToUpper());
            if (sdbname.Length > 0)
            {
                dt = ImanDbUtils.getDocTypeFromINSODetectValue(sdbname, docType);
            }
            if (dt != null)
            {
                // Wraps the matched type row in a DocumentType for this database; when no row
                // matches, the caller gets null, just as for a null path.
                return DocumentType.GetFor(this, dt);
            }
            return null;

        }
        IManDocumentType IManDatabase.GetDocumentTypeFromPath(string DocumentPath)
        {
            return InternalGetDocumentTypeFromPath(DocumentPath);
        }
        public NRTDocumentType GetDocumentTypeFromPath(string DocumentPath)
        {
            return InternalGetDocumentTypeFromPath(DocumentPath);
        }

        public NRTUser GetUser(string userName)
        {
            return User.GetFor(this, userName);
        }

        public string Name
        {
            get { return m_Name; }
        }

        public NRTLaunchMethods NonPrimaryApplications
        {
            get { return InternalNonPrimaryApplications; }
        }

        public NRTPages Pages
        {
            get { throw new System.NotImplementedException(); }
        }

        public NRTLaunchMethods PrimaryApplications
        {
            get { return InternalPrimaryApplications; }
        }

        public NRTRoles Roles
        {
            get { throw new System.NotImplementedException(); }
        }

        public INRTFolder Root
        {
            get { AssertInitialized(); return (INRTFolder)InternalRoot; }
        }

        public NRTRuleEventTypes RuleEventTypes
        {
            get { throw new System.NotImplementedException(); }
        }

        public NRTCustomAttributes SearchCustomAttributes(string SearchCriteria, AttributeID tableType, SearchAttributeType searchType, bool SearchAtBegin, ref object oflow)
        {
            throw new System.NotImplementedException();
        }

        public NRTMessages SearchDiscussions(NRTDiscussionParameters SearchCriteria, ref object oflow)
        {
            throw new System.NotImplementedException();
        }

        public NRTDocumentClasses SearchDocumentClasses(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, ref object oflow)
        {
            throw new System.NotImplementedException();
        }

        public NRTDocuments SearchDocuments(NRTSearchParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            throw new System.NotImplementedException();
        }

        public NRTEvents SearchEvents(NRTEventParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            throw new System.NotImplementedException();
        }

        public NRTGroups SearchGroups(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, ref object oflow)
        {
            throw new System.NotImplementedException();
        }

        public NRTGroups SearchGroupsEx(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, NOSType sVal, ref object oflow)
        {
            throw new System.NotImplementedException();
        }

        public INRTIssues SearchIssues(INRTIssueParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            throw new System.NotImplementedException();
        }

        public INRTLinks SearchLinks(INRTLinkParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            throw new System.NotImplementedException();
        }

        public NRTPages SearchPages(string Name, string desc, string Owner, string SubType, string Custom1, string Custom2, string Custom3, NRTSearchParameters parms, ref object Overflow)
        {
            throw new System.NotImplementedException();
        }

        public NRTTasks SearchTasks(NRTTaskParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            throw new System.NotImplementedException();
        }

        public NRTUsers SearchUsers(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, ref object oflow)
        {
            // Only equality searches are served, through InternalSearchUsers with SearchCriteria
            // as the user ID; any other search type throws NotImplementedException.
            if (searchType == SearchAttributeType.imSearchAttrEqual)
            {
                return InternalSearchUsers(SearchCriteria);
            }
            throw new System.NotImplementedException("Only exact match user searching is supported");
        }

        public NRTUsers SearchUsersEx(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, NOSType sVal, ref object oflow)
        {
            if (searchType == SearchAttributeType.imSearchAttrEqual)
            {
                return InternalSearchUsers(SearchCriteria);
            }
            throw new System.NotImplementedException("Only exact match user searching is supported");
        }

        public NRTDocuments Worklist
        {
            get { throw new System.NotImplementedException(); }
        }

        /// <summary>
        /// Walks the DMS registry settings: the session entry by the session's alias, then the
        /// database entry by Name, then its additional properties, wrapped as a COM object owned by
        /// this database. A missing entry surfaces from those ItemByName lookups.
        /// </summary>
        internal DatabaseAdditionalProperties InternalConfigurationData { get { AssertInitialized(); return m_Session.DMS.RegistrySettings.Sessions.ItemByName(m_Session.Session.Alias).Databases.ItemByName(Name).AdditionalProperties.GetCOMObject(this); } }
        public IManAdditionalProperties ConfigurationData { get { AssertInitialized(); return InternalConfigurationData; } }
        /// <summary>
        /// Asserts nothing itself, but the InternalConfigurationData it returns asserts
        /// initialization before reading the settings.
        /// </summary>
        NRTAdditionalProperties INRTDatabase2.ConfigurationData { get { return InternalConfigurationData; } }


        public IManContents CheckedOutList { get { throw new System.NotImplementedException(); } }
        public IManProfile CreateBlankProfile() { throw new System.NotImplementedException(); }
        public IManWorkspace CreateWorkspace() { throw new System.NotImplementedException(); }
        public void DeleteWorkspace(int WorkspaceID) { throw new System.NotImplementedException(); }
        public IManFolders FavoritesFolders { get { throw new System.NotImplementedException(); } }
        IManForms IManDatabase.Forms { get { return InternalForms; } }
        /// <summary>
        /// The folder from OSFolder.GetFor is cast to IManFolder.
        /// </summary>
        public IManFolder GetFolder(int FolderID) { return (IManFolder)OSFolder.GetFor(this, FolderID); }
        IManUser IManDatabase.GetUser(string userName) { return User.GetFor(this, userName); }
        IManLaunchMethods IManDatabase.NonPrimaryApplications { get { return InternalNonPrimaryApplications; } }
        IManLaunchMethods IManDatabase.PrimaryApplications { get { return InternalPrimaryApplications; } }
        IManRoles IManDatabase.Roles { get { throw new System.NotImplementedException(); } }
        IManFolder IManDatabase.Root { get { AssertInitialized(); return (IManFolder)InternalRoot; } }
        IManRuleEventTypes IManDatabase.RuleEventTypes { get { throw new System.NotImplementedException(); } }
        public IManRuleHandlers RuleHandlers { get { throw new System.NotImplementedException(); } }
        public IManCustomAttributes SearchCustomAttributes(string SearchCriteria, imProfileAttributeID tableType, imSearchAttributeType searchType, imSearchEnabledDisabled EnabledOrDisabled, bool SearchAtBegin) { throw new System.NotImplementedException(); }
        public IManDocumentClasses SearchDocumentClasses(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin) { throw new System.NotImplementedException(); }
        /// <summary>
        /// Delegates to DocumentTypes.GetForSearch with the criteria and match type.
        /// </summary>
        internal DocumentTypes InternalSearchDocumentTypes(string SearchCriteria, imSearchAttributeType searchType ) { return DocumentTypes.GetForSearch(this,SearchCriteria, searchType); }
        /// <summary>
        /// SearchAttributeType is cast to imSearchAttributeType by its numeric value, so both enums
        /// must number their members alike for the match type to carry over.
        /// </summary>
        public NRTDocumentTypes SearchDocumentTypes(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, ref object oflow) { return InternalSearchDocumentTypes(SearchCriteria, (imSearchAttributeType)searchType); }
        public IManDocumentTypes SearchDocumentTypes(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin) { return InternalSearchDocumentTypes(SearchCriteria, searchType); }
        /// <summary>
        /// Searches only this database: its name becomes the single entry of the database list. The
        /// profile parameters are turned into SearchParameters for the session's DMS, and the
        /// session's work area runs the search.
        /// </summary>
        public IManContents SearchDocuments(IManProfileSearchParameters profparams, bool searchtree)
        {
            AssertInitialized();
            Strings dbnames = new Strings();
            dbnames.Add(Name);
            SearchParameters sp = SearchParameters.GetFor(Sessioned.DMS, profparams);
            return (IManContents)m_Session.Session.InternalWorkArea.InternalSearchDocuments(dbnames, sp);
        }
        public IManEvents SearchEvents(IManEventSearchParameters profparams, bool searchtree) { throw new System.NotImplementedException(); }
        public IManGroups SearchGroups(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin) { throw new System.NotImplementedException(); }
        public IManGroups SearchGroupsEx(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin, imNOSType sVal) { throw new System.NotImplementedException(); }
        public IManMessages SearchMessages(IManMessageSearchParameters profparams, bool searchtree) { throw new System.NotImplementedException(); }
        public IManTasks SearchTasks(IManTaskSearchParameters profparams, bool searchtree) { throw new System.NotImplementedException(); }
        public IManUsers SearchUsers(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin)
        {
            // As in the other SearchUsers overloads, only an exact match is served and anything
            // else throws NotImplementedException.
            if (searchType == imSearchAttributeType.imSearchAttrEqual)
            {
                return InternalSearchUsers(SearchCriteria);
            }
            throw new System.NotImplementedException("Only exact match user searching is supported");
        }
        public IManUsers SearchUsersEx(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin, imNOSType sVal)
        {
            if (searchType == imSearchAttributeType.imSearchAttrEqual)
            {
                return InternalSearchUsers(SearchCriteria);
            }
            throw new System.NotImplementedException("Only exact match user searching is supported");
        }
        public IManFolders SearchWorkspaces(IManProfileSearchParameters profparams, IManWorkspaceSearchParameters @params)
        {
            if ((@params != null) && (@params.Empty == false))
            {
                throw new System.NotImplementedException("Only profile search parameters are supported");
            }
            AssertInitialized();
            Strings dbnames = new Strings();
            dbnames.Add(Name);
            SearchParameters sp = SearchParameters.GetFor(Sessioned.DMS, profparams);
            throw new System.NotImplementedException();
        }
        public IManFolders SubscriptionFolders { get { throw new System.NotImplementedException(); } }
        IManContents IManDatabase.Worklist { get { throw new System.NotImplementedException(); } }
        public IManWorkspaces Workspaces { get { throw new System.NotImplementedException(); } }

        void IOSDatabase.DeleteDocument(int number, int version)
        {
            throw new System.NotImplementedException();
        }
        IOSContents IOSDatabase.SearchDocuments(IOSProfileSearchParameters sps, bool SearchTree)
        {
            AssertInitialized();
            Strings dbnames = new Strings();
            dbnames.Add(Name);
            // Unlike the IManDatabase version, the parameters are not rebuilt but cast directly,
            // so they must already be a SearchParameters instance or the cast throws
            // InvalidCastException.
            SearchParameters sp = (SearchParameters)sps;
            return (IOSContents)m_Session.Session.InternalWorkArea.InternalSearchDocuments(dbnames, sp);
        }
        IOSContents IOSDatabase.CheckedOutList { get { throw new System.NotImplementedException(); } }
        IOSFolder IOSDatabase.Root { get { AssertInitialized(); return (IOSFolder)InternalRoot; } }
        IOSContents IOSDatabase.Worklist { get { throw new System.NotImplementedException(); } }
        public IOSFolders MyRootFolders { get { throw new System.NotImplementedException(); } }
        public IOSFolders OtherRootFolders { get { throw new System.NotImplementedException(); } }
        public IOSFolders MyWorkspaces { get { throw new System.NotImplementedException(); } }
        public IOSFolders OtherWorkspaces { get { throw new System.NotImplementedException(); } }
        /// <summary>
        /// Returns the same lazily cached Forms collection as the other Forms views.
        /// </summary>
        IOSForms IOSDatabase.Forms { get { return InternalForms; } }

        /// <summary>Inserts a doc from onlineOrOfflineDocument into the offline database. If the document already exists in offline mode, the offline profie is then over-written.
        /// </summary>
        /// <param name="onlineOrOfflineDocument">If the object is offline, retrieve data from that objects database/document number/version</param>
        /// <param name="fileLocation">file to insert into offline DMS data source</param>
        /// <param name="folderOrNull">folder to insert the document into, if any</param>
        /// <returns>the offline IOSDocument</returns>
        /// <exception cref="Exception">An exception will be thrown if another offline doc already has this docnum/vers or if the doc cannot be added for any reason.</exception>
        public IOSDocument InsertOffline(IManDocument onlineOrOfflineDocument, string fileLocation, IManFolder folderOrNull)
        {
            // Empty rows that Profile.SetOffsiteDocumentProfile fills in when the local store has
            // no profile yet; they go unused on the replace path.
            DORVIZO_DOCMASTER doc = new DORVIZO_DOCMASTER();
            DORVIZO_CHECKOUT co = new DORVIZO_CHECKOUT();

            // May be null when no document object exists yet for this number and version; the
            // insert branch replaces it with the document built from the new row.
            Document docToReturn = Document.GetIfExists(this, onlineOrOfflineDocument.Number, onlineOrOfflineDocument.Version);


            // The local store decides between the two branches: no profile row for the source's
            // number and version means a new row is checked in, and an existing row is
            // overwritten.
            if (ImanDbUtils.getProfile(Name, onlineOrOfflineDocument.Number, onlineOrOfflineDocument.Version) == null)
            {
                //create new document row
                Profile.SetOffsiteDocumentProfile(this, doc, co, onlineOrOfflineDocument);

                // The flag before Encryption is true when the source has a number or version below
                // 1, for example a brand-new document with version -1, which has no server
                // identity yet; a false return becomes an exception, so no document is returned.
                if (ImanDbUtils.checkinToNewProfile(Sessioned.DMS.SessionCookie, this.Name,
                                        doc, co, fileLocation,
                                        true, onlineOrOfflineDocument.Number < 1 || onlineOrOfflineDocument.Version < 1, Sessioned.DMS.Encryption) != true)
                    throw new Exception(MMR.UnableToCheckinDoc);

                // Builds or reuses the document object from the freshly written row, so its number
                // and version are those the row holds after check-in.
                docToReturn = Document.GetFor(this, doc);

            }
            else
            {
                //replace existing document row
                if(docToReturn.InternalProfile.InternalCheckoutInfo == null)
                    docToReturn.InternalProfile.InternalCheckoutInfo = Profile.getNewCheckoutInfo();


                Profile.SetOffsiteDocumentProfile(this, docToReturn.InternalProfile.InternalOffsiteDocument, docToReturn.InternalProfile.InternalCheckoutInfo, onlineOrOfflineDocument);

                // Overwrites the stored row and file at the existing number and version, with the
                // same encryption and new-document flag rules as the insert branch; a false return
                // raises an exception after the profile fields have been changed.
                if (ImanDbUtils.checkinReplace(Sessioned.DMS.SessionCookie, this.Name,
                        docToReturn.Number, docToReturn.Version, docToReturn.InternalProfile.InternalOffsiteDocument, docToReturn.InternalProfile.InternalCheckoutInfo, fileLocation,
                        true, onlineOrOfflineDocument.Number < 1 || onlineOrOfflineDocument.Version < 1, Sessioned.DMS.Encryption) != true)
                    throw new Exception(MMR.UnableToReplaceDoc);
            }
            
            if (folderOrNull != null)
            {
                // A folder that cannot be found raises CollectionException, which is swallowed.
                // The document stays stored and is returned, just not filed in that folder.
                try
                {
                    OSFolder f = OSFolder.GetFor(this, folderOrNull.FolderID);
                    if (f != null)
                    {
                        f.InternalAddDocument(docToReturn);
                    }
                }
                catch (CollectionException)
                {
                }

            }

            // Only documents with a positive number and version, such as 1234 version 2, have
            // their modified-offline flag cleared; a source with number 0 or version -1 leaves the
            // flags untouched.
            if (onlineOrOfflineDocument.Number > 0 && onlineOrOfflineDocument.Version > 0)
            {
                ImanDbUtils.UnsetDocumentModifiedOffline(Name, onlineOrOfflineDocument.Number, onlineOrOfflineDocument.Version);
            }
            return docToReturn;
        }

        /// <summary>
        /// Drops both cached special folders, so whatever assigns them next starts from empty.
        /// </summary>
        internal void ClearSubscriptionAndFavoritesFolder()
        {
            InternalSubscriptionFolder = null;
            InternalFavoritesFolder = null;
        }

        /// <summary>
        /// Plain cache slot for the subscription folder, read and written by code outside this
        /// class; nothing here fills it.
        /// </summary>
        internal SubscriptionFolder InternalSubscriptionFolder
        {
            get { return m_SubscriptionFolder; }
            set { m_SubscriptionFolder = value; }
        }




        internal FavoritesFolder InternalFavoritesFolder
        {
            get { return m_FavoritesFolder; }
            set { m_FavoritesFolder = value; }
        }
    }

}
