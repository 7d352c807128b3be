/*
 * Implements a COM-visible session object and the read-only collection that holds such sessions
 * for a DMS. Each Session exposes its databases, work area, configuration properties, user ID,
 * time-out and row limits through several session interfaces. Most members call AssertInitialized
 * before they touch state. Sessions are looked up in the DMS cache by moniker before a new one is
 * built. A static table maps moniker fragments to handlers, and each handler returns a sub-object
 * or passes the rest of the moniker on to it. Sessions stores its members both in order and in a
 * hash keyed by lower-cased alias, and answers name lookups for a separate portable session too.
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.Utilities.Diagnostics;
using Com.Jaldenex.WorkQueue;
using Com.Jaldenex.WorkSite.DeskTop.Iwd;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// An solleNix session.  This contains all of the functions accessible from an weldaVo
    /// Work session, and includes:
    ///     WorkAreas
    ///     Databases
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMember("ServerName")]
    [ComVisible(true)]
    [System.Serializable]
    public partial class Session : IManObjectBase, INRTSession, IOSSession, IOSSession2, IManSession, IManObject, INRTSession2, NRTSession
    {
        /// <summary>
        /// Table that pairs moniker fragment patterns with the handler that resolves each one; it
        /// is shared by all Session instances and built once in the static constructor.
        /// </summary>
        private static readonly GetObjectByIDHelper[] s_OIDHelpers;

        static Session()
        {
            s_Types = new IManObjectTypeClass(imObjectType.imSession);
            // Four fragments are recognised: the database collection, the work area, one database
            // named inside the fragment, and the session's additional properties. Only the
            // database pattern has a capture group, which takes the text up to the next colon.
            s_OIDHelpers = new[]
            {
                new GetObjectByIDHelper(@"!databases", DatabasesHandler),
                new GetObjectByIDHelper(@"!workarea:", WorkareaHandler),
                new GetObjectByIDHelper(@"!database:([^:]*):", DatabaseHandler),
                new GetObjectByIDHelper(@"!SessionAdditionalProperties", SessionAdditionalPropertiesHandler)
            };
        }

        /// <summary>
        /// Resolves the database collection fragment; when no moniker text remains the collection
        /// itself is the answer, otherwise the collection parses the rest.
        /// </summary>
        internal static object DatabasesHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            if (RemainingMoniker.Length == 0)
            {
                return ((Session) thisobj).InternalDatabases;
            }
            return ((Session) thisobj).InternalDatabases.ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object WorkareaHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // The work area comes from InternalWorkArea, which fetches it through WorkArea.GetFor
            // on each access, so this handler works without a stored work area field.
            WorkArea wa = ((Session) thisobj).InternalWorkArea;
            if (RemainingMoniker.Length == 0)
            {
                return wa;
            }
            return wa.ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object DatabaseHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // values[0] is taken as the database name and looked up in the session's own database
            // collection; the lookup happens before the empty-moniker check, so the name is
            // resolved even when the database itself is the result.
            Database newdb = ((Session) thisobj).InternalDatabases.InternalItemByName(values[0]);
            if (RemainingMoniker.Length == 0)
            {
                return newdb;
            }
            return newdb.ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object SessionAdditionalPropertiesHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // ConfigurationData returns an IManAdditionalProperties, and the cast to
            // SessionAdditionalProperties throws InvalidCastException if the object is of another
            // type.
            SessionAdditionalProperties sap = (SessionAdditionalProperties) ((Session) thisobj).ConfigurationData;
            if (RemainingMoniker.Length == 0)
            {
                return sap;
            }
            return sap.ParseRemainingMoniker(RemainingMoniker);
        }
       
        /// <summary>
        /// This function will return true if the passed in DB is a LinkSiteDB.  It will return
        /// false if the name is empty or if it is not a link site DB but one of the session's databases.
        /// </summary>
        /// <param name="dbName">DB name to query whether or not it is a LinkSiteDB</param>
        /// <returns>true if it is listed as a link site DB or is not one of the session's databases.</returns>
        public bool InternalIsLinkSiteDB(string dbName)
        {
            // An empty name is answered before the link-site list is loaded, so an empty query
            // never triggers a settings read.
            if (dbName.Length == 0)
            {
                return false;
            }
            //intenetionally populate it every time in case the LinkSiteDB-All does not exist.
            if (!m_bLinkSiteDBSet)
            {
                // The list is cleared before every load attempt so that a retry after a failed
                // load does not keep entries from an earlier attempt.
                m_LinkSiteDBs.Clear();
                AdditionalPropertiesSettings ads = InternalConfigurationData.AdditionalProperties;
                try {
                    // A lookup failure is caught below; if the property is simply absent (null),
                    // the list stays empty and the flag is still set, so that answer is cached.
                    AdditionalPropertySettings adps = ads.ItemByName("LinkSiteDBs-All");
                    if (null != adps)
                    {
                        // Commas and spaces both split, and empty pieces are dropped, so "DbA,
                        // DbB,,DbC" yields DbA, DbB and DbC.
                        char[] mydelim = { ',', ' ' };
                        foreach (string db in adps.Value.Split(mydelim, System.StringSplitOptions.RemoveEmptyEntries))
                        {
                            m_LinkSiteDBs.Add(db);
                        }
                    }
                    // The flag is set only after a lookup that did not throw, so the list is read
                    // once per session after the first success.
                    m_bLinkSiteDBSet = true;
                } catch (System.Exception) {
                    if(log.IsDebugEnabled)
                    log.Debug(@"Com.Jaldenex.MobileMode.Session.InternalIsLinkSiteDB - the LinkSiteDBs-All does not exist");
                    // Leaving the flag false makes the next call clear and reload the list instead
                    // of relying on a partial load.
                    m_bLinkSiteDBSet = false;
                }

            }

            // Names are compared ordinally and ignoring case, so a listed "SITEDB" matches a query
            // for "sitedb".
            foreach (string db in m_LinkSiteDBs)
            {
                if(0 == System.String.Compare(db, dbName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            // A name not on the link-site list but held by the session's databases is not a link
            // site. Any other name counts as one: with databases Main and Archive and no list,
            // "Main" gives false and "Other" gives true.
            if (m_Databases.Contains(dbName))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// The session's DMS is held through the m_DMS mixin and read from it on each access.
        /// </summary>
        internal DMS InternalDMS
        {
            get { return m_DMS.DMS; }
        }

        public Databases InternalDatabases
        {
            get { return m_Databases; }
        }


        private Workspaces InternalMyWorkspaces
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        private Workspaces InternalOthersWorkspaces
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        private WorkAreaCheckedOutListContents InternalCheckedOutDocuments
        {
            // Checked-out documents and the worklist both come from the current work area rather
            // than from state kept on the session.
            get { return InternalWorkArea.InternalCheckedOutList; }
        }

        private bool InternalConnected
        {
            get { return true; }
        }

        private string InternalServerName
        {
            get { return m_Name; }
        }

        private int InternalTimeout
        {
            get
            {
                AssertInitialized();
                return m_Timeout;
            }
            set
            {
                AssertInitialized();
                // The time-out is clamped to a minimum of 30, so a value of 10 is stored as 30
                // while 45 is stored unchanged.
                m_Timeout = value < 30 ? 30 : value;
            }
        }

        internal string InternalUserID
        {
            get
            {
                // The user name is fetched from the offline main database only while the field
                // holds the empty string. Once it holds anything else, including null, the stored
                // value is returned without another lookup.
                if (m_UserID == "")
                {
                    m_UserID = OffSiteMainDbUtils.getUsernameOfServer(m_Name);
                }
                if (m_UserID ==null ||  m_UserID.Length == 0)
                {
                    // A null or empty result is only logged at debug level and is still returned
                    // to the caller.
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(@"Session: the m_UserID being returned is null/blank");
                    }
                }
                return m_UserID;
            }
            set
            {
                m_UserID = value;
            }
        }

        internal ImanDbUtils.MyMattersMyFavoritesStatus InternalStatus
        {
            get
            {
                return m_Status;
            }
        }

        private WorkAreaWorklistContents InternalWorklist
        {
            get { return InternalWorkArea.InternalWorklist; }
        }

        public WorkArea InternalWorkArea
        {
            get
            {
                // No work area is cached here; every access asks WorkArea.GetFor for the one
                // belonging to this session.
                return MobileMode.WorkArea.GetFor(this);
            }
        }

        public static string GetMonikerFor(DMS dms, string sess)
        {
            // The session moniker extends the DMS moniker, so for a DMS moniker "M" and session
            // "S1" the result is "M!session:S1:".
            string moniker = dms.Monikered.Moniker + @"!session:";
            // The capacity is the prefix plus the name plus one for the trailing colon, which is
            // exactly the length of the finished moniker.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(moniker.Length + sess.Length + 1);
            sb.AppendFormat("{0}{1}:", moniker, sess);
            return sb.ToString();
        }

        public static Session GetFor(DMS dms, string name, IEnumerable<string> databasenames)
        {
            string moniker = GetMonikerFor(dms, name);
            // A cached session under the same moniker is reused, so repeated calls with the same
            // DMS and name give back the same object, and databasenames only matter when a new
            // session is built.
            Session rc = (Session) dms.Cache.Request(moniker);
            if (rc == null)
            {
                rc = new Session(dms, name, databasenames);
            }
            return rc;
        }

        internal SessionSettings InternalConfigurationData
        {
            get
            {
                AssertInitialized();
                // Settings are looked up by Alias, so the alias must name an entry in the DMS
                // registry session settings for this to find the session's configuration.
                return m_DMS.DMS.RegistrySettings.Sessions.ItemByName(Alias);
            }
        }

        public IManAdditionalProperties ConfigurationData
        {
            get
            {
                AssertInitialized();
                // The public and INRTSession2 versions of ConfigurationData return the same COM
                // wrapper of the additional-properties settings, created with this session as its
                // owner.
                return InternalConfigurationData.AdditionalProperties.GetCOMObject(this);
            }
        }

        NRTAdditionalProperties INRTSession2.ConfigurationData
        {
            get
            {
                AssertInitialized();
                return InternalConfigurationData.AdditionalProperties.GetCOMObject(this);
            }
        }

        internal Database InternalPreferredDatabase
        {
            set { m_PreferredDatabase = value; }
            get { return m_PreferredDatabase; }
        }

        public INRTDatabase PreferredDatabase
        {
            get
            {
                AssertInitialized();
                return m_PreferredDatabase;
            }
        }

        IManDatabase IManSession.PreferredDatabase
        {
            get
            {
                AssertInitialized();
                // All three PreferredDatabase views return the same field, which is assigned only
                // through the internal setter.
                return InternalPreferredDatabase;
            }
        }

        IOSDatabase IOSSession.PreferredDatabase
        {
            get
            {
                AssertInitialized();
                return InternalPreferredDatabase;
            }
        }

        public string Alias
        {
            get
            {
                AssertInitialized();
                // Alias is also the key Sessions uses for name lookups, lower-cased, and the key
                // for configuration lookups.
                return InternalAlias;
            }
            set
            {
                AssertInitialized();
                InternalAlias = value;
            }
        }

        private string InternalAlias
        {
            get { return m_Alias; }
            set { m_Alias = value; }
        }

        public bool AllVersions
        {
            get
            {
                AssertInitialized();
                return InternalAllVersions;
            }
            set
            {
                AssertInitialized();
                InternalAllVersions = value;
            }
        }

        private bool InternalAllVersions
        {
            get { return m_AllVersions; }
            set { m_AllVersions = value; }
        }

        private int InternalMaxRowsForSearch
        {
            get
            {
                AssertInitialized();
                return m_MaxRowsForSearch;
            }
            set
            {
                AssertInitialized();
                m_MaxRowsForSearch = value;
            }
        }

        private int InternalMaxRowsNonSearch
        {
            get
            {
                AssertInitialized();
                return m_MaxRowsNonSearch;
            }
            set
            {
                AssertInitialized();
                m_MaxRowsNonSearch = value;
            }
        }

        public int MaxRowsForSearch
        {
            get
            {
                AssertInitialized();
                return InternalMaxRowsForSearch;
            }
            set
            {
                AssertInitialized();
                InternalMaxRowsForSearch = value;
            }
        }

        public int MaxRows
        {
            get
            {
                AssertInitialized();
                // MaxRows and MaxRowsForSearch read and write the same field, so setting either
                // changes both; MaxRowsNonSearch is kept separately.
                return InternalMaxRowsForSearch;
            }
            set
            {
                AssertInitialized();
                InternalMaxRowsForSearch = value;
            }
        }

        public int MaxRowsNonSearch
        {
            get
            {
                AssertInitialized();
                return InternalMaxRowsNonSearch;
            }
            set
            {
                AssertInitialized();
                InternalMaxRowsNonSearch = value;
            }
        }

        

        public override string ToString()
        {
            // ToString goes through the public ServerName, so it passes the same AssertInitialized
            // check as every other public accessor.
            return ServerName;
        }

        public void ChangePassword(string oldpassword, string newpassword)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public NRTDocuments CheckedOutDocuments
        {
            get
            {
                AssertInitialized();
                return InternalCheckedOutDocuments;
            }
        }


        public bool Connected
        {
            get
            {
                AssertInitialized();
                return InternalConnected;
            }
        }

        public Databases Databases
        {
            // expose this as a subobject of a simple attribute -- can't get there otherwise 
            get
            {
                AssertInitialized();
                // The collection is exposed through several interfaces, and each getter returns
                // the same InternalDatabases object.
                return InternalDatabases;
            }
        }

        NRTDatabases INRTSession.Databases
        {
            // expose this as a subobject of a simple attribute -- can't get there otherwise 
            get
            {
                AssertInitialized();
                return InternalDatabases;
            }
        }

        NRTDatabases INRTSession2.Databases
        {
            // expose this as a subobject of a simple attribute -- can't get there otherwise 
            get
            {
                AssertInitialized();
                return InternalDatabases;
            }
        }

        public NRTAttributeSelections DefaultAttributeSelections
        {
            get
            {
                AssertInitialized();
                throw new System.NotImplementedException();
            }
        }

        public bool IsOperationAllowed(SessionOperation TheOperation)
        {
            AssertInitialized();
            return true;
        }

        public void Login(string UserID, string Password)
        {
            AssertInitialized();
            //NOP, since it's never called
        }

        public void Logout()
        {
            AssertInitialized();
            //Actually NOP, since it's never called, GC cleans it up
        }

        public INRTDMS NRTDMS
        {
            get
            {
                AssertInitialized();
                return InternalDMS;
            }
        }

        public string Password
        {
            get
            {
                AssertInitialized();
                throw new System.NotImplementedException();
            }
        }

        public bool PasswordExpired
        {
            get
            {
                AssertInitialized();
                return false;
            }
        }

        public NRTMessages SearchDiscussions(object ArrayOfDatabases, NRTDiscussionParameters SearchCriteria, ref object oflow)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public NRTDocuments SearchDocuments(object ArrayOfDatabases, NRTSearchParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public NRTEvents SearchEvents(object ArrayOfDatabases, NRTEventParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public INRTIssues SearchIssues(object ArrayOfDatabases, INRTIssueParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public INRTLinks SearchLinks(object ArrayOfDatabases, INRTLinkParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public NRTPages SearchPages(object ArrayOfDatabases, string Name, string desc, string Owner, string SubType, string Custom1, string Custom2, string Custom3, NRTSearchParameters parms, ref object Overflow)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public NRTTasks SearchTasks(object ArrayOfDatabases, NRTTaskParameters SearchCriteria, ref object oflow, bool vtSearchTree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public string ServerName
        {
            get
            {
                AssertInitialized();
                return InternalServerName;
            }
        }

        public int Timeout
        {
            get
            {
                AssertInitialized();
                return InternalTimeout;
            }
            set
            {
                AssertInitialized();
                InternalTimeout = value;
            }
        }

        public void TrustedLogin()
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public string UserID
        {
            get
            {
                AssertInitialized();
                return InternalUserID;
            }
        }

        string IManSession.UserID
        {
            get { return UserID; }
        }

        string INRTSession.UserID
        {
            get { return UserID; }
        }

        public NRTDatabases WebDatabases
        {
            get
            {
                AssertInitialized();
                throw new System.NotImplementedException();
            }
        }

        public NRTDocuments Worklist
        {
            get
            {
                AssertInitialized();
                return InternalWorklist;
            }
        }

        public IManDMS DMS
        {
            get
            {
                AssertInitialized();
                return InternalDMS;
            }
        }

        IManDatabases IManSession.Databases
        {
            get
            {
                AssertInitialized();
                return InternalDatabases;
            }
        }

        public void InvalidateDatabaseMembers()
        {
            AssertInitialized();
            //No worries, simple items are always updated.
        }

        public IManContents SearchDocuments(ManStrings dblist, IManProfileSearchParameters profparams, bool searchtree)
        {
            AssertInitialized();
            // The database list and profile parameters are converted into the internal Strings and
            // SearchParameters types, then the work area runs the search and its result is cast to
            // IManContents.
            Strings strings = Strings.GetFor(dblist);
            SearchParameters parms = SearchParameters.GetFor(m_DMS.DMS, profparams);
            return (IManContents) InternalWorkArea.InternalSearchDocuments(strings, parms);
        }

        public IManContents SearchDocumentsWithNotification(ManStrings dblist,
                                                            IManProfileSearchParameters profparams, bool searchtree,
                                                            IManCancel Canceller)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public IManEvents SearchEvents(ManStrings dblist, IManEventSearchParameters profparams, bool searchtree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public IManMessages SearchMessages(ManStrings dblist, IManMessageSearchParameters profparams, bool searchtree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public IManTasks SearchTasks(ManStrings dblist, IManTaskSearchParameters profparams, bool searchtree)
        {
            AssertInitialized();
            throw new System.NotImplementedException();
        }

        public IManFolders SearchWorkspaces(IManStrings dblist, IManProfileSearchParameters profparams,
                                            IManWorkspaceSearchParameters parameters)
        {
            // Workspace-specific parameters are rejected before the initialization check; null or
            // empty ones are accepted, and the search then runs on the profile parameters alone.
            if ((null != parameters) && !parameters.Empty)
            {
                throw new System.NotImplementedException("Only profile search parameters are supported");
            }
            AssertInitialized();
            Strings strings = Strings.GetFor(dblist);
            SearchParameters parms = SearchParameters.GetFor(m_DMS.DMS, profparams);
            return InternalSearchPages(strings, parms);
        }

        internal IManFolders InternalSearchPages(Strings dblist, SearchParameters profparams)
        {
            // The folder search is handed to Workspaces.GetForSearch with this session, the
            // converted database list and the converted parameters.
            return Workspaces.GetForSearch(this, dblist, profparams);
        }

        public bool SetOCRCompareFilter
        {
            get
            {
                AssertInitialized();
                // Say "Yes" if asked if you can set OCR Compare Filter but do nothing with it
                return true;
            }
            set
            {
                AssertInitialized();
                // no-op - leave the property alone
            }
            
        }

        public void TrustedLogin2(int AccessToken)
        {
            AssertInitialized();
            // no-op - ignore the access token
        }

        IManDatabases IManSession.WebDatabases
        {
            get
            {
                AssertInitialized();
                throw new System.NotImplementedException();
            }
        }

        public IManWorkArea WorkArea
        {
            get
            {
                AssertInitialized();
                // Each interface view of the work area resolves through InternalWorkArea, so all
                // of them return whatever WorkArea.GetFor gives for this session.
                return InternalWorkArea;
            }
        }

        IOSDatabases IOSSession.Databases
        {
            get
            {
                AssertInitialized();
                return InternalDatabases;
            }
        }

        IOSDMS IOSSession.DMS
        {
            get
            {
                AssertInitialized();
                return InternalDMS;
            }
        }

        public IOSWorkspaces MyWorkspaces
        {
            get
            {
                AssertInitialized();
                return InternalMyWorkspaces;
            }
        }

        public IOSWorkspaces OthersWorkspaces
        {
            get
            {
                AssertInitialized();
                return InternalOthersWorkspaces;
            }
        }

        IOSWorkArea IOSSession.WorkArea
        {
            get
            {
                AssertInitialized();
                return InternalWorkArea;
            }
        }

        public bool PreviouslySynced
        {
            get
            {
                // Only a true result is kept. While the server is not fully synced, every read
                // asks the offline main database again, and once it reports true no further
                // queries are made. This getter does not call AssertInitialized.
                if (!m_HasSynced)
                {
                    m_HasSynced = OffSiteMainDbUtils.isServerFullySynced(this.m_Name);
                }
                return m_HasSynced;
            }
        } 


    }

    /// <summary>
    /// The collection of solleNix sessions to the available DMS.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMember("Item")]
    [ComVisible(true)]
    [System.Serializable]
    public partial class Sessions : IManObjectBase, INRTSessions, System.Collections.IEnumerable, IManSessions, IManObject, NRTSessions, IOSSessions
    {
        static Sessions()
        {
            // Static constructor that builds the type descriptor shared by all Sessions instances.
            s_Types = new IManObjectTypeClass(imObjectType.imSessions);
        }

        internal DMS InternalDMS
        {
            get { return m_DMS.DMS; }
        }

        public void InternalClear()
        {
            // The ordered list and the name hash are cleared together so that lookups by index and
            // by name stay consistent.
            m_Sessions.Clear();
            m_SessionsHash.Clear();
        }

        internal void InternalAdd(Session s)
        {
			// Sessions are keyed by lower-cased alias. Hashtable.Add throws on a duplicate key
			// before the list is touched, so a second session with the alias "Main" and a first
			// one with "MAIN" cannot both be added.
			m_SessionsHash.Add(s.Alias.ToLower(), s);
            m_Sessions.Add(s);
        }

        static internal string GetMonikerFor(DMS dms)
        {
            return dms.Monikered.Moniker + @"!Sessions";
        }

        public bool InternalItemExistsByName(string sessionName)
        {
            string sessLower = sessionName.ToLower();
			// The Hashtable indexer gives null for a missing key, so this returns false instead of
			// throwing. Only the hash is checked, not the portable session.
			return null != (Session)m_SessionsHash[sessLower];
        }

        public Session InternalItemByName(string Index)
        {
            // The portable session is matched against ServerName, while ordinary sessions are
            // matched against the lower-cased Alias key. The name and ServerName are both
            // lower-cased here, so the portable session matches whatever the case of its
            // server name.
            Index = Index.ToLower();
            //Need to special case this, the portable session is not in the sessions collection
            if ((m_ConsolidatedSession != null) &&  (Index == (m_ConsolidatedSession.ServerName.ToLower())) )
            {
                return m_ConsolidatedSession;
            }

            // A name that matches neither the portable session nor a hashed alias raises
            // RangeException with IndexOutOfRange.
            Session s = (Session)m_SessionsHash[Index];
            if (null == s)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return s;
        }

        public Session InternalItemByIndex(int index)
        {
            // Indexes are one-based: with three sessions, 1 gives the first, 3 gives the third,
            // and 0 or 4 raise RangeException.
            if (index < 1 || index > m_Sessions.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }
            return (Session)m_Sessions[index - 1];
        }

        public Session InternalItem(object Index)
        {
            // The index is dispatched on its runtime type: strings are treated as names, and int
            // and short values as one-based positions.
            if (Index is string)
            {
                var indexStr = Index as string;
                return InternalItemByName(indexStr);
            }
            else if (Index is int)
            {
                var indexInt = (int)Index;
                return InternalItemByIndex(indexInt);
            }
            else if (Index is short)
            {
                // Handle long ints which have been typecast
                int temp = int.Parse(Index.ToString());
                // A boxed short is turned into an int by formatting and parsing it, so a short 2
                // selects the second session.
                return InternalItemByIndex(temp);
            }
            else
            {
                // Any other index type, such as a long or a double, raises RangeException with
                // IndexTypeUnknown.
                throw new RangeException(RangeException.RangeErrors.IndexTypeUnknown);
            }
        }

        internal Sessions(DMS dms)
            : base(s_Types, GetMonikerFor(dms))
        {
            // The list, the hash and a null portable session are set up before the collection is
            // registered in the DMS cache and marked initialized.
            m_DMS = new Mixins.DMSed(dms);
            m_Sessions = new System.Collections.ArrayList();
            m_ConsolidatedSession = null;
            //just create this once
            m_SessionsHash = new System.Collections.Hashtable();
            // Registering under the DMS-derived moniker "…!Sessions" lets later moniker lookups
            // find this instance in the cache.
            m_DMS.DMS.Cache.Add(Moniker, this);
            SetInitialized();
        }

        public bool Empty
        {
            get { return m_Sessions.Count == 0; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumeration and Count cover only the ordered list, so the portable session is never
            // enumerated or counted.
            return m_Sessions.GetEnumerator();
        }

        public IManSession ItemByName(string Index)
        {
            return InternalItemByName(Index);
        }

        public void Sort(IManObjectSort __MIDL_0036)
        {
            throw new System.NotImplementedException();
        }

        public int Count
        {
            get { return m_Sessions.Count; }
        }

        public void RemoveByName(string Index)
        {
            // Every public remove, clear and add entry point throws CollectionReadOnly; the
            // contents change only through InternalAdd and InternalClear.
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public void Clear()
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public void RemoveByObject(IManSession Index)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public void RemoveByIndex(int Index)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public IManSession Add(string ServerName)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public IManSession ItemByIndex(int Index)
        {
            return InternalItemByIndex(Index);
        }

        public INRTSession Item(object Index)
        {
            return InternalItem(Index);
        }

        public void Remove(object Index)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        INRTSession INRTSessions.Add(string ServerName, object Before, object After)
        {
            throw new CollectionException(CollectionException.CollectionErrors.CollectionReadOnly);
        }

        public INRTSession PortableSession
        {
            // Returns the portable session field as is, which is null until it has been assigned.
            get { return m_ConsolidatedSession; }
        }

        IOSSession IOSSessions.ItemByIndex(int OneBasedIndex)
        {
            // The IOSSessions lookups share the same one-based index and name rules as the other
            // interfaces, including the portable-session match by server name.
            return InternalItemByIndex(OneBasedIndex);
        }

        IOSSession IOSSessions.ItemByName(string SessionName)
        {
            return InternalItemByName(SessionName);
        }
    }
}
