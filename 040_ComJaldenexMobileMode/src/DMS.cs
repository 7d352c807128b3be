/*
 * Implements the offline (offsite) root document-management object exposed to COM. It answers the
 * same IManDMS and IOSDMS interfaces as its online counterpart, but reads everything from a local
 * store. Many members first call Configure. Under a lock and with up to five attempts, Configure
 * initializes the offsite repository, loads settings, registers the object in the cache, builds
 * sessions from the fully synced session names and creates the doc-type cache. It sets
 * m_PreConfigured after core setup and m_Configured only at the end. Session getters re-read
 * synced names at most every 15 seconds and add only new ones. Object IDs are served from the
 * cache or by matching moniker prefixes against a static handler table. NotifyClient passes a
 * document ID to client windows through global atoms and posted messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.Utility;
using Com.Jaldenex.WorkSite.DmsCOM;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Registry_Settings;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// Joined up weldaVo.INRTDMS, INRTDMS2, INRTDMS3 and INRTDMS4 into the one interface INRTDMS;
    /// Called this new interface IOSDMS (OffSite)
    /// </summary>
    [Guid("8D6CBF52-61C0-4659-A990-84E989BC1B76")]
    [Serializable]
    [ComVisible(true)]
    [ProgId("Com.Jaldenex.MobileMode.DMS.1")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMember("Sessions")]
    public partial class DMS : IManObjectBase, IOSDMS, IOSDMS2, IOSDMS3, IOSDMS4, IManDMS		
    {
        /// <summary>
        /// Handler for the bare "!nrtdms:0:" prefix. An empty remainder means the ID named the DMS
        /// itself; otherwise the rest is handed to this object's ParseRemainingMoniker. thisobj
        /// must be a DMS or the cast throws.
        /// </summary>
        internal static object DMSHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            if (RemainingMoniker.Length == 0)
            {
                return (DMS)thisobj;
            }
            return ((DMS)thisobj).ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object SessionsHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // Goes through InternalSessions, which configures the object if m_PreConfigured is
            // false, so resolving an ID can trigger full configuration.
            Sessions sessions = ((DMS)thisobj).InternalSessions;
            if (RemainingMoniker.Length == 0)
            {
                return sessions;
            }
            return sessions.ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object SessionHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // values[0] is the name captured by the "([^:]*)" group of the pattern registered in
            // the static constructor; for example, "!nrtdms:0:!session:ALPHA:" gives values[0] =
            // "ALPHA".
            Sessions sessions = ((DMS)thisobj).InternalSessions;
            if (RemainingMoniker.Length == 0)
            {
                return sessions.InternalItemByName(values[0]);
            }
            return sessions.InternalItemByName(values[0]).ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object DMSAdditionalPropertiesHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            // ConfigurationData returns InternalConfigurationData, whose declared type is
            // DMSAdditionalProperties, so this cast back succeeds.
            DMSAdditionalProperties properties = (DMSAdditionalProperties)((DMS)thisobj).ConfigurationData;
            if (RemainingMoniker.Length == 0)
            {
                return properties;
            }
            return properties.ParseRemainingMoniker(RemainingMoniker);
        }

        /// <summary>
        /// Created lazily on first access and reused afterwards; unlike most members it does not
        /// require Configure.
        /// </summary>
        internal iPortable.NRTPortableSession InternalPortableSession
        {
            get
            {
                if (this.m_PortableSession == null)
                {
                    this.m_PortableSession = new iPortable.NRTPortableSessionClass();
                }
                return this.m_PortableSession;
            }
        }


        /// <summary>
        /// Full rebuild of the session collection: it clears it, then adds one Session per fully
        /// synced name, each built with that server's database names. Configure calls it after
        /// m_PreConfigured is set. A name repeated in the list is added only once because of the
        /// existence check.
        /// </summary>
        private  void PopulateSessions()
        {

            m_Sessions.InternalClear();

            IList<string> sessions = OffSiteMainDbUtils.getFullySyncedSessionNames();
            
            if (log.IsDebugEnabled) log.Debug("PopulateSessions # of session names " + sessions.Count);

            foreach (var s in sessions)
            {
                // The Session is built before the duplicate check, so a repeated name still costs
                // a database-name query and the extra Session is discarded.
                Session sess = Session.GetFor(this, s, OffSiteMainDbUtils.getDatabaseNamesOfServer(s));
                if (!m_Sessions.InternalItemExistsByName(s))
                {
                    m_Sessions.InternalAdd(sess);
                    if (log.IsDebugEnabled)
                        log.Debug("PopulateSessions adding session '" + sess.Alias + "' with " + sess.Databases.Count + " databases");
                }

            }
        }


        /// <summary>
        /// Incremental refresh used by the Sessions getters. It re-reads synced names and adds only
        /// those not yet present. Unlike PopulateSessions it never clears, so sessions whose names
        /// no longer appear stay in the collection.
        /// </summary>
        private void SmartPopulateSessions()
        {
            if (m_NextSessionsUpdate <= DateTime.Now)
            {
                m_NextSessionsUpdate = m_NextSessionsUpdate = DateTime.Now;
                // Throttle: a call at time T past the deadline refreshes and moves the deadline to
                // T+15s. Calls before then return at once without querying the offsite database.
                m_NextSessionsUpdate = m_NextSessionsUpdate.AddSeconds(15);

                IList<string> sessions = OffSiteMainDbUtils.getFullySyncedSessionNames();

                if (log.IsDebugEnabled) log.Debug("SmartPopulateSessions # of session names " + sessions.Count);

                foreach (var s in sessions)
                {
                    // The outer check skips building a Session, and its database-name query, for
                    // names already known; the inner check repeats it after the build before
                    // adding.
                    if (!m_Sessions.InternalItemExistsByName(s))
                    {
                        Session sess = Session.GetFor(this, s, OffSiteMainDbUtils.getDatabaseNamesOfServer(s));
                        if (!m_Sessions.InternalItemExistsByName(s))
                        {
                            m_Sessions.InternalAdd(sess);
                            if (log.IsDebugEnabled)
                                log.Debug("SmartPopulateSessions adding session '" + sess.Alias + "' with " + sess.Databases.Count + " databases");

                        }
                    }
                }               
            }
        }

        /// <summary>
        /// Assigned only when content encryption is enabled in the offsite registry during
        /// Configure; otherwise Configure leaves m_Encryption as it was.
        /// </summary>
        internal EncryptionClass Encryption
        {
            get
            {
                return this.m_Encryption;
            }
        }

     
        internal Com.Jaldenex.Utility.Cache Cache
        {
            get
            {
                return this.m_Cache;
            }
        }


        /// <summary>
        /// The getter configures first, but the setter stores directly. Configure never assigns
        /// m_ApplicationName, so a value set before configuration survives it.
        /// </summary>
        private string InternalApplicationName
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                return this.m_ApplicationName;
            }
            set
            {
                this.m_ApplicationName = value;
            }
        }

        /// <summary>
        /// Tries the object cache first and parses the ID as a moniker through the handler table
        /// only on a miss. Configure adds the DMS under its own moniker, so the DMS's own ID is a
        /// cache hit.
        /// </summary>
        internal object InternalGetObjectByID(string s)
        {
            if (!this.m_Configured)
            {
                this.Configure();
            }
            object obj2 = this.m_Cache.Request(s);
            if (obj2 == null)
            {
                obj2 = this.ParseRemainingMoniker(s);
            }
            return obj2;
        }

        internal DMSSettings RegistrySettings
        {
            get
            {
                if (!m_Configured)
                {
                    Configure();
                }
                return m_DMSSettings;
            }
        }


        /// <summary>
        /// If the alias lookup throws, for example for a session synced after settings were loaded,
        /// this clears both flags and reruns Configure to reload settings from the offline store,
        /// then looks up once more. It returns null when the second attempt also fails, so callers
        /// must handle null.
        /// </summary>
        internal SessionSettings GetRegistrySettings(Session session)
        {
            SessionSettings ss = null;

            bool attemptFailure = false;
            try
            {
                ss = this.m_DMSSettings.Sessions.ItemByName(session.Alias);
            }
            catch (Exception)
            {
                attemptFailure = true;
            }
            if ( attemptFailure )
            {
                try
                {
                    log.Info(MMR.ReloadingSessionInfoFromDatabase);
                    // Both flags must be false, otherwise Configure's loop condition would skip
                    // the reload.
                    this.m_PreConfigured = false;
                    this.m_Configured = false;
                    Configure();
                    ss = this.m_DMSSettings.Sessions.ItemByName(session.Alias);
                }
                catch (Exception)
                {
                    log.Info(MMR.UnableToLoadSessionInfoFromDatabaseForSessionAlias + session.Alias);
                }
            }
            return ss;
        }

        /// <summary>
        /// Unlike the Session overload there is no catch or reload, so any failure in either lookup
        /// reaches the caller.
        /// </summary>
        internal DatabaseSettings GetRegistrySettings(Database db)
        {
            return this.m_DMSSettings.Sessions.ItemByName(db.Session.Alias).Databases.ItemByName(db.Name);
        }

        /// <summary>
        /// The loop runs while m_Configured is false, for at most five attempts. The inner catch
        /// wraps any setup error in ApplicationStateException. The outer catch logs it, clears the
        /// cache so the next attempt starts empty, and sleeps one second. Example: five failures
        /// raise attempts to 5; retriesLeft is then 0 and the exception is rethrown without
        /// sleeping, so there are at most four sleeps.
        /// </summary>
        private void Configure()
        {
            if (log.IsDebugEnabled) log.Debug("Configure: Start Time: " + System.DateTime.Now + ":" + System.DateTime.Now.Millisecond);

            int attempts = 0;
            if (log.IsDebugEnabled) log.Debug("Configure: Attempt #" + attempts);
            // Monitor locks are re-entrant, so IOSDMS.VerifyInitialized, which already holds this
            // lock, can enter here on the same thread. A thread that waited here finds
            // m_Configured true and skips the loop.
            lock (this)
            {
            while (!this.m_Configured && attempts < 5)
            {
                try
                {
                    // Each attempt starts from both flags false, so a partly finished earlier
                    // attempt is never treated as usable.
                    this.m_PreConfigured = false;
                    this.m_Configured = false;

                    this.SetInitialized();

                    try
                    {
                        OffSiteRepository.init();
                        OffSiteRepository.startlogging();
                        log.Info(".............. " + MMR.AssemblyVersion + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                        DBManager.RegisterDataProvider();
                        this.m_DMSSettings = new DMSSettings();
                        this.m_DMSSettings.LoadFromOffline();
                        this.m_ComputerName = Environment.MachineName;
                        // Registers the DMS under its own moniker for InternalGetObjectByID; a
                        // failed attempt's cache clear removes this entry again.
                        this.m_Cache.Add(Monikered.Moniker, this);

                        // A new collection is made on every attempt and every rerun, replacing the
                        // earlier one; references handed out before keep pointing at the old
                        // collection.
                        this.m_Sessions = new Sessions(this);

                        MobileMode.Mixins.LocalStorageValidation.ValidateStorageConfiguration();

                        if (OffSiteRegistry.getEncryptContentEnabled())
                        {
                            this.m_Encryption = new EncryptionClass();
                            this.m_Encryption.DerivationKey = OffSiteRegistry.getEncryptDerivationKey();
                            // The registry value is converted to int and then to the
                            // EncryptionMode enum.
                            this.m_Encryption.EncryptionMode = (EncryptionMode)(int)OffSiteRegistry.getEncryptContentMode();
                            this.m_Encryption.KeySize = (short)OffSiteRegistry.getEncryptContentKeySize();
                        }
                        // Set before PopulateSessions so members that check only m_PreConfigured,
                        // such as InternalSessions and IManDMS.Sessions, do not start Configure
                        // again during session building. m_Configured waits until the doc-type
                        // cache exists.
                        this.m_PreConfigured = true;

                        PopulateSessions();

                        m_DocTypesCache = new DocTypesCache();                        

                        this.m_Configured = true;
                    }
                    catch (Exception exception)
                    {
                        // Flags are reset here too, so nothing that reads them while the outer
                        // catch runs sees a half-configured object.
                        this.m_PreConfigured = false;
                        this.m_Configured = false;
                        throw new ApplicationStateException(ApplicationStateException.AppStates.InitializationOffsiteError, exception);
                    }
                }
                catch (Exception e)
                {
                    this.m_PreConfigured = false;
                    this.m_Configured = false;
                    log.Error(e.Message);
                    try
                    {
                        // Clearing the cache can fail itself; that error is only logged so the
                        // attempt count still advances.
                        this.m_Cache.Clear();
                    }
                    catch (Exception ee)
                    {
                        log.Error(ee.Message);
                    }
                    attempts++;
                    int retriesLeft = 5 - attempts;
                if (log.IsDebugEnabled) log.Debug( "Unable to configure; sleeping 1000ms, retries left " + retriesLeft );
                    if (retriesLeft == 0) throw e;
                    Thread.Sleep(1000);
                }
            }
            }


            if (log.IsDebugEnabled) log.Debug("Configure: End Time: " + System.DateTime.Now + ":" + System.DateTime.Now.Millisecond);
        }

        /// <summary>
        /// Checks only m_PreConfigured, so it returns the collection once core setup has passed
        /// even before m_Configured is set, and it does no session refresh.
        /// </summary>
        internal Sessions InternalSessions
        {
            get
            {
                if (!this.m_PreConfigured)
                {
                    this.Configure();
                }
                return this.m_Sessions;
            }
        }
        /// <summary>
        /// The IManDMS version checks m_PreConfigured, while the public and IOSDMS versions check
        /// m_Configured. All three then assert initialization and run the throttled refresh before
        /// returning the same collection.
        /// </summary>
        IManSessions IManDMS.Sessions
        {
            get
            {
                if (!this.m_PreConfigured)
                {
                    this.Configure();
                }
                AssertInitialized();
                SmartPopulateSessions();
                return this.InternalSessions;
            }
        }

        public NRTSessions Sessions
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                AssertInitialized();
                SmartPopulateSessions();
                return this.InternalSessions;
            }
        }

        IOSSessions IOSDMS.Sessions
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                AssertInitialized();
                SmartPopulateSessions();
                return this.InternalSessions;
            }
        }

        /// <summary>
        /// Configures first, then asks the loaded settings' additional properties for their COM
        /// wrapper bound to this DMS.
        /// </summary>
        internal DMSAdditionalProperties InternalConfigurationData
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                return this.m_DMSSettings.AdditionalProperties.GetCOMObject(this);
            }
        }

        IManAdditionalProperties Com.Jaldenex.WorkSite.weldaVo.IManDMS.ConfigurationData
        {
            get
            {
                return this.InternalConfigurationData;
            }
        }
        public NRTAdditionalProperties ConfigurationData
        {
            get
            {
                return this.InternalConfigurationData;
            }
        }
 
        /// <summary>
        /// Configure never assigns m_Locale, so a value set here survives reconfiguration.
        /// </summary>
        internal int InternalLocaleID
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                return this.m_Locale;
            }
            set
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                this.m_Locale = value;
            }
        }

        /// <summary>
        /// Adds AssertInitialized on top of InternalLocaleID; both configure first.
        /// </summary>
        public int LocaleID
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                AssertInitialized();
                return this.InternalLocaleID;
            }
            set
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                AssertInitialized();
                this.InternalLocaleID = value;
            }
        }

        public string ApplicationName
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                return this.InternalApplicationName;
            }
            set
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                this.InternalApplicationName = value;
            }
        }

        public object GetObjectByID(string ObjectID)
        {
            if (!this.m_Configured)
            {
                this.Configure();
            }
            return this.InternalGetObjectByID(ObjectID);
        }

        /// <summary>
        /// This member and the others here that throw NotSupportedException have no offline
        /// behaviour; callers through IManDMS or the IOSDMS interfaces get the exception on every
        /// call.
        /// </summary>
        public IManWorkspaceSearchParameters CreateWorkspaceSearchParameters()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Behaves exactly like GetObjectByID here: the same cache lookup, then moniker parsing.
        /// </summary>
        public object GetObjectBySID(string ObjectID)
        {
            if (!this.m_Configured)
            {
                this.Configure();
            }
            return this.InternalGetObjectByID(ObjectID);
        }

        public IManTaskSearchParameters CreateTaskSearchParameters()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Configure sets m_ComputerName to Environment.MachineName, so a value set here is
        /// overwritten whenever Configure runs again, such as through GetRegistrySettings' reload.
        /// </summary>
        public string ComputerName
        {
            get
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                return this.m_ComputerName;
            }
            set
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
                this.m_ComputerName = value;
            }
        }

        /// <summary>
        /// Unlike CreateProfileSearchParameters, this neither configures nor asserts initialization
        /// before building the parameters.
        /// </summary>
        public IManFolderSearchParameters CreateFolderSearchParameters()
        {
            return new FolderSearchParameters(this);
        }

        public IManTabContents GetTabWithContentsBySID(string ObjectID)
        {
            throw new System.NotSupportedException();
        }

        public int TimezoneOffset
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public IManDateRange CreateDateRange()
        {
            if (!this.m_Configured)
            {
                this.Configure();
            }
            return DateRange.GetFor(this);
        }

        public IManEventSearchParameters CreateEventSearchParameters()
        {
            throw new System.NotSupportedException();
        }

        public void Close()
        {
            throw new System.NotSupportedException();
        }

        public IManMessageSearchParameters CreateMessageSearchParameters()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Requires configuration and an initialized object before handing out search parameters
        /// bound to this DMS.
        /// </summary>
        public IManProfileSearchParameters CreateProfileSearchParameters()
        {
            if (!this.m_Configured)
            {
                this.Configure();
            }
            AssertInitialized();
            return new SearchParameters(this);
        }

        public IManSubscriptionFolderSearchParameters CreateSubscriptionFolderSearchParameters()
        {
            throw new System.NotSupportedException();
        }

        public NRTDiscussionParameters CreateDiscussionParameters()
        {
            throw new System.NotSupportedException();
        }

        public NRTPerformanceSnapshot GetPerformanceSnapshot()
        {
            throw new System.NotSupportedException();
        }

        public INRTLinkParameters CreateLinkParameters()
        {
            throw new System.NotSupportedException();
        }

        public INRTPage GetPageWithContentsBySID(string ObjectID)
        {
            throw new System.NotSupportedException();
        }

        public NRTTaskParameters CreateTaskParameters()
        {
            throw new System.NotSupportedException();
        }

        public NRTUserParameters CreateUserParameters()
        {
            throw new System.NotSupportedException();
        }

        public INRTIssueParameters CreateIssueParameters()
        {
            throw new System.NotSupportedException();
        }

        public NRTEventParameters CreateEventParameters()
        {
            throw new System.NotSupportedException();
        }

        public void CloseApplication()
        {
        }

       
        public NRTSearchParameters CreateSearchParameters()
        {
            throw new System.NotSupportedException();
        }


        // New OS methods

        IOSDateRange IOSDMS.CreateDateRange()
        {
            if (!this.m_Configured)
            {
                this.Configure();
            }
            return DateRange.GetFor(this);
        }

        /// <summary>
        /// The checkpoint is built without arguments, so it does not refer to this DMS;
        /// configuration is still forced first.
        /// </summary>
        public object CreateCacheCheckpoint()
        {
            if (!this.m_Configured)
            {
                this.Configure();
            }
            AssertInitialized();
            return new CacheCheckpoint();
        }

        /// <summary>
        /// Sends docid to client windows in other processes in three ways: to the first NRTWindow,
        /// to the first WeldaVoWndClass window, and to each WeldaVoWndClass WORD, PPT or EXCEL
        /// window found by enumeration. The process-name checks skip a direct post when this code
        /// runs inside that client.
        /// </summary>
        public void NotifyClient(string docid)
        {
            // Both constants are WM_USER (0x0400) plus one, so every target window receives the
            // same message number.
            const int WMSWD_HANDLENRTURI = 0x0400 + 1;
            const int WM_HANDLENRTURI = 0x0400 + 1;
            const string clientProcessName_OUT = "outlook"; // outlook class name is "rctrl_renwnd32"; will not post
            const string clientClass_TC = "NRTWindow";
            const string clientProcessName_TC = "thinclient"; // Windows class name of ThickClient is NRTWindow
            const string clientClass_WD = "WeldaVoWndClass";
            string myPName = Process.GetCurrentProcess().ProcessName;
            // Case-insensitive comparison against the current process name, which carries no
            // ".exe" extension.
            bool isOutlook = 0 == String.Compare(clientProcessName_OUT, myPName, true);
            bool isTC = 0 == String.Compare(clientProcessName_TC, myPName, true);

            // FindWindow returns only one top-level window of the class, so only that window is
            // reached by this direct post.
            int tc = PInvoker.FindWindow(clientClass_TC, null);
            if (tc != 0 && !isOutlook)
            {
                // The string goes into the global atom table and only its atom number travels in
                // lParam, since a string pointer is meaningless in another process. GlobalAddAtom
                // returns 0 on failure, and then nothing is posted.
                int atom = PInvoker.GlobalAddAtom(docid);
                if (atom != 0)
                {
                    bool posted = PInvoker.PostMessage(tc, WM_HANDLENRTURI, 0, atom);
                    // A failed post means no window receives the atom, so it is deleted here; on
                    // success it is left in the table for the receiver.
                    if (!posted) PInvoker.GlobalDeleteAtom(atom);
                }
            }

            int wd = PInvoker.FindWindow(clientClass_WD, null);
            // When running inside the thinclient process, no post goes to the WeldaVoWndClass
            // window, so each client is only notified by another process.
            if (wd != 0 && !isTC)
            {
                int atom = PInvoker.GlobalAddAtom(docid);
                if (atom != 0)
                {
                    bool posted = PInvoker.PostMessage(wd, WMSWD_HANDLENRTURI, 0, atom);
                    if (!posted) PInvoker.GlobalDeleteAtom(atom);
                }
            }

            // Dms.dll will handle this EnumWindow msg; to cover Docs on multiple threads
            callBackPtr = new PInvoker.EnumWindowsProc(EnumWindowsProc);
            // The BSTR pointer is the lParam for every callback. EnumWindows runs the callback for
            // each top-level window before it returns, so freeing the string afterwards happens
            // after the last use.
            IntPtr s = Marshal.StringToBSTR(docid);
            PInvoker.EnumWindows(callBackPtr, s);
            Marshal.FreeBSTR(s);
        }

        /// <summary>
        /// Enumeration callback: returning true continues enumeration, and every path here returns
        /// true, so all top-level windows are visited.
        /// </summary>
        private static bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam)
        {
            if (hWnd == IntPtr.Zero) return true;

            int procId = 0;
            // Windows of the current process are skipped, so the calling process never notifies
            // itself this way.
            PInvoker.GetWindowThreadProcessId(hWnd, out procId);

            // notify other processes than me
            if (procId == Process.GetCurrentProcess().Id) return true;

            StringBuilder className = new StringBuilder(1024);
            // GetClassName returns 0 on failure; such windows are skipped.
            int len = PInvoker.GetClassName(hWnd, className, className.Capacity);
            if (len == 0) return true;

            string clss = className.ToString();
            if (0 != String.Compare(clss, "WeldaVoWndClassWORD", true)
                && 0 != String.Compare(clss, "WeldaVoWndClassPPT", true)
                && 0 != String.Compare(clss, "WeldaVoWndClassEXCEL", true))
            {
                // only notify wd windows                
                return true;
            }

            // Reads docid back from the BSTR passed as lParam. Each matching window gets its own
            // atom, deleted again if its post fails.
            int atom = PInvoker.GlobalAddAtom(Marshal.PtrToStringAuto(lParam));
            if (atom != 0)
            {
                const int WMSWD_HANDLENRTURI = 0x0400 + 1;
                bool posted = PInvoker.PostMessage(hWnd.ToInt32(), WMSWD_HANDLENRTURI, 0, atom);
                if (!posted) PInvoker.GlobalDeleteAtom(atom);
            }

            return true;
        }

     
        internal Document InternalGetDocumentByOffsiteSID(int sid)
        {
            throw new System.NotSupportedException();
        }

        public IOSDocument GetDocumentByOffsiteSID(int sid)
        {
            throw new System.NotSupportedException();
        }

        public void SyncWithOnline(IManDMS dms)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Thread-pool entry point; the state object is ignored.
        /// </summary>
        private void DoVerifyInitialized(object o)
        {
            ((IOSDMS)this).VerifyInitialized();
        }

        /// <summary>
        /// Returns immediately while configuration runs on a pool thread; whether it succeeded can
        /// be checked later with IsOffSiteConfigured.
        /// </summary>
        public void BeginVerifyInitialized()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(DoVerifyInitialized));
        }

        /// <summary>
        /// Forwards to the explicit interface implementation so both entry points share its lock.
        /// </summary>
        public void VerifyInitialized()
        {
            ((IOSDMS)this).VerifyInitialized();
        }

        void IOSDMS.VerifyInitialized()
        {
            // The lock serialises callers coming through this path, such as BeginVerifyInitialized
            // on the thread pool, so that configuration runs once; Configure takes the same lock
            // for other members.
            lock (this)
            {
                if (!this.m_Configured)
                {
                    this.Configure();
                }
            }
        }

        /// <summary>
        /// Queries the main offsite database directly and does not configure the object.
        /// </summary>
        bool IOSDMS.PreviouslySynced
        {
            get { return OffSiteMainDbUtils.getAnyPreviouslySynced(); }
        }

        internal string SessionCookie
        {
            get { return m_SessionCookie; }
        }

        /// <summary>
        /// Uses m_DocTypesCache, which is created only near the end of Configure; this method does
        /// not configure, so it must run after configuration.
        /// </summary>
        internal Db.DORVIZO_DOCTYPES getDocType(string strDatabaseName_, string strT_ALIAS)
        {
            return m_DocTypesCache.getDocType(strDatabaseName_, strT_ALIAS);
        }

        /// <summary>
        /// Walks every session's databases through the public Sessions getter, which configures and
        /// refreshes. Names are compared case-insensitively via ToUpper, and the first match
        /// returns its document. With no match, doc stays null and null is returned. Each database
        /// is cast to Database.
        /// </summary>
        public IOSDocument GetDocument(string dbname, int docnum, int version)
        {
            Document doc = null;
            foreach (NRTSession session in this.Sessions)
            {
                foreach (NRTDatabase db in session.Databases)
                {
                    if (db.Name.ToUpper() == dbname.ToUpper())
                        return ((Database)db).InternalGetDocument(docnum, version);
                }
            }
            return doc;
        }

        /// <summary>
        /// Reports the flag without triggering Configure, so it can be polled after
        /// BeginVerifyInitialized.
        /// </summary>
        public bool IsOffSiteConfigured()
        {
            return this.m_Configured;
        }

        /// <summary>
        /// Builds the moniker handler table used by ParseRemainingMoniker. The entries are the
        /// session list, a named session with its name captured, the additional properties, and the
        /// bare "!nrtdms:0:" prefix. That bare prefix begins each of the other three patterns and
        /// is listed last.
        /// </summary>
        static DMS()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imTypeDMS);
            s_OIDHelpers = new GetObjectByIDHelper[]
            {
                new GetObjectByIDHelper("!nrtdms:0:!sessions", new PartialMonikerHandler(SessionsHandler)),
                new GetObjectByIDHelper("!nrtdms:0:!session:([^:]*):", new PartialMonikerHandler(SessionHandler)),
                new GetObjectByIDHelper("!nrtdms:0:!DMSAdditionalProperties", new PartialMonikerHandler(DMSAdditionalPropertiesHandler)),
                new GetObjectByIDHelper("!nrtdms:0:", new PartialMonikerHandler(DMSHandler))
            };
            s_ObjectCounter = 0;
        }
    }
}
