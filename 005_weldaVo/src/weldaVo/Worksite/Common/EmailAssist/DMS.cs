/*
 * Keeps a set of connected document-management sessions and the combined list of their databases,
 * and runs the logins, searches and lookups the email add-in needs against them. Sessions come
 * from LoginWithDialog (interactive, gated by a named event shared across processes), from the
 * AddSession overloads (trusted login, login command, or an offsite session in app mode 2) and
 * from TrustedLogin. The dialog and AddSession paths merge new sessions into sessions and their
 * databases into databases, set the current database and set RefreshDomains so EmailDomains
 * rebuilds its cache. Searches then walk sessions or databases, usually raising each session's
 * MaxRowsForSearch for one call and putting it back afterwards. The app mode (0 online, 1
 * NetOptimize, 2 offsite) decides whether offsite objects are used and whether LogOut releases COM
 * objects. Searches that build parameters from dms only work between a login and LogOut, because
 * they fail into their catch blocks while dms is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Runtime.InteropServices; //for COMException handling
using System.Runtime.Remoting;
using Com.Jaldenex.Worksite.iManExt;
using System.Windows.Forms;
using System.Reflection; // for runtime instantiation


namespace weldaVo.Worksite.Common.EmailAssist
{
	/// <summary>
	/// DMS wraps the document management sessions, databases and searches used by the add-in.
	/// </summary>
    public partial class DMS
	{
		/// <summary>
		/// Main DMS object. It is created by the first login call of any kind and set back to null
		/// by LogOut.
		/// </summary>
		private IManDMS dms;
        /// <summary>
        /// Offsite DMS object, filled lazily by GetOffSiteSession. When it stays null in app mode
        /// 2, AddSession falls back to an online login.
        /// </summary>
        private IManDMS m_oOffSiteIManDMS = null;
		/// <summary>
		/// Databases of every session taken on so far, with no duplicates, kept in the order they
		/// were added. Most searches and lookups walk this list in that order, so the first
		/// session's databases are searched first.
		/// </summary>
		private ArrayList databases;
		/// <summary>
		/// Current database used by ResolveAttribute, GetGroups and the caption lookups. Logins set
		/// it to a session's preferred database.
		/// </summary>
		private IManDatabase database;
		/// <summary>
		/// Session last assigned by AddSession (or the Session setter). The Session property
		/// prefers it while it is connected.
		/// </summary>
		private IManSession session;
        /// <summary>
        /// Sessions this object has taken on. A Contains check before each Add keeps duplicates
        /// out.
        /// </summary>
        private List<IManSession> sessions = new List<IManSession>();
		private string custDB;
		private bool cancel;
        private Debug Log;
		private bool usedLoginCmd; // did connection get made by using the LoginCmd?      
        /// <summary>
        /// Named auto-reset event. The static field shares it among every DMS instance in the
        /// process, and its name shares it with other processes. LoginWithDialog only shows the
        /// dialog while it is signalled.
        /// </summary>
        private static System.Threading.EventWaitHandle m_oLoginDialogNamedEvent = null;
        /// <summary>
        /// Guards the one-time creation of the named event.
        /// </summary>
        private static object EventSyncObject = new object();
        /// <summary>
        /// One app-mode command and its context, reused by every GetAppMode call. thisLock
        /// serializes those calls because each one initializes the command, executes it and edits
        /// this shared context.
        /// </summary>
        private static AppModeCmdClass appMode = new AppModeCmdClass();
        private static ContextItems contextItems = new ContextItemsClass();
        private static object thisLock = new object();
        private static object GetAppModeLock = new object();
        /// <summary>
        /// Last mode read by GetAppModeEx: 0 online, 1 NetOptimize, 2 offsite.
        /// </summary>
        private int m_nAppMode;
        /// <summary>
        /// Local offsite store. The offsite search and lookup methods create it on first use, and
        /// an online workspace search drops it.
        /// </summary>
        private DalvaVel.OffsiteLocalDMS m_oOSLocalDMS = null;
        /// <summary>
        /// Registry settings handed to AddSession. They supply the search-result cap and the
        /// characters that workspace searches wrap in quotes.
        /// </summary>
        private RegistryHandler m_oReg = null;
        /// <summary>
        /// Aliases of sessions added by AddSession, each followed by a semicolon, e.g.
        /// "SRV1;SRV2;".
        /// </summary>
        private string m_strSessions = "";
        /// <summary>
        /// Database names chosen for workspace and folder searches, set through SelectedDatabases.
        /// Entries are plain names or "name (alias)" and may include "All".
        /// </summary>
        private System.Collections.ArrayList m_strSelectedDBs = null;
        /// <summary>
        /// Set to true by successful logins and back to false by LogOut.
        /// </summary>
        public bool m_bLogin;
        private const string m_sLoginDialogEventName = "EVRILOR_EMM_LOGIN_DIALOG_EVENT";
        private const string PRODUCT_KEY_O2K = "D4B8BD30-6619-11d3-80B4-00C04F610DBB";

        /// <summary>
        /// Cached email-domain strings, one per connected session with a non-empty value.
        /// EmailDomains rebuilds the cache only while RefreshDomains is true.
        /// </summary>
        private List<string> EmailSubDomains = new List<string>();
        /// <summary>
        /// Set whenever a session is added or a trusted login succeeds, so the next EmailDomains
        /// call rebuilds the cache.
        /// </summary>
        private bool RefreshDomains = true;

        #region Event interfaces

        /// <summary>
        /// Signature of SessionsChanged. LoginWithDialog raises the event with a result of true
        /// when it picked up at least one new session.
        /// </summary>
        public delegate void SessionChangedEventHandler(SessionChangedEventArgs EventArgs);

        #endregion

        #region Event handlers
        //DMS Event return
        public event SessionChangedEventHandler SessionsChanged;
        #endregion

		/// <summary>
		/// Starts with no DMS object and an empty database list; the first login call creates the
		/// DMS object.
		/// </summary>
		public DMS(Debug log)
		{
			dms = null; 
			Log = log;  //set the debug mode 
			databases = new ArrayList ();
		}

        /// <summary>
        /// Try to get existing named event create else if failed creates new one
        /// </summary>
        private void TryCreateEventObject()
        {
            // Opens the named login event if another process or instance already made it,
            // otherwise creates it in the signalled state, so the first LoginWithDialog to test it
            // may show the dialog. The lock plus the null check make this happen once per process.
            // Any failure is only logged; the static field then stays null, and the caller's Set
            // or WaitOne throws into the caller's own catch.
            try
            {
                lock (EventSyncObject)
                {
                    if (DMS.m_oLoginDialogNamedEvent == null)
                    {
                        try
                        {
                            DMS.m_oLoginDialogNamedEvent = System.Threading.EventWaitHandle.OpenExisting(m_sLoginDialogEventName);
                            Log.Add(weldaVo.Worksite.Common.EmailAssist.LogType.Debug, "Debug: Found existing EVRILOR_EMM_LOGIN_DIALOG_EVENT object", "DMS.TryCreateEventObject");
                        }
                        catch (System.Threading.WaitHandleCannotBeOpenedException)
                        {
                            Log.Add(weldaVo.Worksite.Common.EmailAssist.LogType.Debug, "Debug: Creating new EVRILOR_EMM_LOGIN_DIALOG_EVENT object", "DMS.TryCreateEventObject");
                            // Initial state true with AutoReset: one waiter passes, then the event
                            // resets itself until someone calls Set again.
                            DMS.m_oLoginDialogNamedEvent = new System.Threading.EventWaitHandle(true, System.Threading.EventResetMode.AutoReset, m_sLoginDialogEventName);
                        }

                        if (DMS.m_oLoginDialogNamedEvent == null)
                        {
                            throw new System.Exception("Could not find existing event object or create it.");
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                Log.Add(weldaVo.Worksite.Common.EmailAssist.LogType.Error, "Exception: " + exception.Message + exception.StackTrace, "DMS.TryCreateEventObject");
            }
        }

        /// <summary>
        /// Signals the login dialog event shared across processes and shows the login dialog
        /// </summary>
        public Array LoginWithDialogEx(RegistryHandler Registry ,IntPtr hParentWnd)
        {
            // Signals the event before calling LoginWithDialog, so that call's zero-wait test
            // passes even if an earlier login consumed the signal. Any exception here, including
            // one from a null event after a failed creation, makes this method return null.
            try
            {
                this.TryCreateEventObject();

                DMS.m_oLoginDialogNamedEvent.Set();

                Log.Add(LogType.Debug, "Debug: Setting EVRILOR_EMM_LOGIN_DIALOG_EVENT to signalled", "DMS.LoginWithDialogEx");
                return this.LoginWithDialog(Registry, hParentWnd);
            }
            catch
            {
            }

            return null;
        }

		//Login is a function that verifies if the user has already logged in.. If the connection is not already made
		//it automatically connects to the Worksite server
		//
        public Array LoginWithDialog(RegistryHandler Registry ,IntPtr hParentWnd)
		{
            // Shows the server-registration dialog, then takes on every session the DMS object now
            // holds that this instance does not have yet. The returned array is whatever the
            // command stored under "IManExt.ConnectedServers". It is null when the event was not
            // signalled, when the command failed, or when that item is missing.
            ContextItems RegisterServerContextInfo = null;
            RegisterServerCmd RegisterServerCommand = null;
            Array connections = null;

			try
			{
              
                this.TryCreateEventObject();

                // A zero timeout tests the event without blocking. Because the event is
                // auto-reset, a true result also clears it, so any other caller in any process
                // gets false and does nothing until Set is called again.
                if (DMS.m_oLoginDialogNamedEvent.WaitOne(System.TimeSpan.Zero))
                {
                    if (dms == null)
                    {
                        dms = new ManDMSClass();
                    }

                    // The context carries the parent window, the DMS object for the command to
                    // fill, and the row limits and options read from the registry.
                    RegisterServerContextInfo = new ContextItemsClass();
					RegisterServerContextInfo.Add("ParentWindow", hParentWnd.ToInt32());
					RegisterServerContextInfo.Add("NRTDMS", dms);
					RegisterServerContextInfo.Add("IManExt.DisconnetDisable", false);
					RegisterServerContextInfo.Add("IManExt.RegisterServer.MultipleServerOption", Registry.MultipleServers);
					RegisterServerContextInfo.Add("IManExt.RegisterServer.AllVersionsOption", Registry.AllVersions);
                    RegisterServerContextInfo.Add("IManExt.RegisterServer.SetOCRCompareFilter", Registry.DoNotFilterOCRCompare);
					RegisterServerContextInfo.Add("IManExt.RegisterServer.MaxRowsForSearch", Registry.MaxRows);
					RegisterServerContextInfo.Add("IManExt.RegisterServer.MaxRowsNonSearch", Registry.MaxRowsNonSearch);

					RegisterServerCommand = new RegisterServerCmdClass();
					RegisterServerCommand.Initialize(RegisterServerContextInfo);
					RegisterServerCommand.Execute();
					
					try
					{
						// Read after Execute because the command writes its result into this same
						// context. A failure here is logged and rethrown; the outer catch logs
						// again and the method returns null.
						connections = (Array)RegisterServerContextInfo.Item("IManExt.ConnectedServers");    
					}   
					catch (Exception e)
					{
                        Log.Add(LogType.Error, "Failed to get ConnectedServers from Login operation", "DMS.LogonWithDialog");
						throw e;
					}   
					
                    bool bConnected = false;
                    // DMS session collections are 1-based. Only sessions not already in the list
                    // get the registry row limits, have their databases merged and set bConnected,
                    // so calling this again adds no duplicates.
                    for (int n = 1; dms.Sessions != null && n <= dms.Sessions.Count; n++)
					{
						IManSession session = dms.Sessions.ItemByIndex(n); 
						if (!sessions.Contains(session))
						{
                            bConnected = true;  //successfully logged in

							session.MaxRowsForSearch = Registry.MaxRows;
							session.MaxRowsNonSearch = Registry.MaxRowsNonSearch;
							sessions.Add(session);
                            Registry.PopulateDatabases(session);
                            RefreshDomains = true;

                            foreach (IManDatabase db in session.Databases)
                            {
                                if (!databases.Contains(db))
                                {
                                    databases.Add(db);
                                }
                            }
						}
						
						// On every call, whether or not session 1 is new, the current database is
						// reset to its preferred database.
						if (1 == n) //the first time #1 is true, 
						{
							database = session.PreferredDatabase; //Initialize the preferred database to the base database
						}
					}

                    //no new connections were created but may have been one of the other processes connectiong to this servwer...
                    if(bConnected)
                    {
                        //if we connect to login here, we also need to create an open session so we are sending that session back to the first one that requested it
                        this.m_bLogin = true;

                        // The event fires only when a new session appeared; it may have no
                        // handlers, hence the null check.
                        if (this.SessionsChanged != null)
                        {
                            this.SessionsChanged(new SessionChangedEventArgs(true)); 
                        }
                    }
                }
			}
			catch(Exception excp)
			{
				Log.Add(LogType.Error, excp.Message + "-" + excp.StackTrace, "DMS.LogonWithDialog");
			}
            finally
            {
                // Both COM objects are released in finally, so they are freed whether the dialog
                // ran, was skipped or threw.
                if (RegisterServerCommand != null)
                {
                    Marshal.ReleaseComObject(RegisterServerCommand);
                    RegisterServerCommand = null;
                }

                if (RegisterServerContextInfo != null)
                {
                    Marshal.ReleaseComObject(RegisterServerContextInfo);
                    RegisterServerContextInfo = null;
                }

            }

			return connections;
		}
	
		//Login is a function that verifies if the user has already logged in.. If the connection is not already made
		//it automatically connects to the Worksite server
		//
		private NRTSession Login(string server, int LogLevelAdd)
		{

			// Connects to one named server through the RSDMS command, with its UI suppressed and
			// the auto-login setting ignored, then looks the server up among the DMS sessions by
			// name. The session is returned as NRTSession only when it is connected. Any
			// exception, including a failed lookup, is logged at LogLevelAdd and gives null.
			NRTSession session = null;

			try
			{
				if(dms == null)
				{
					dms = new ManDMSClass();
				}

				// The command takes an array of server names; this call always passes exactly one.
				string [] nrtSessionNames = new string[1];
				nrtSessionNames[0] = server;
                
				ContextItems context = new ContextItemsClass();
				RSDMSCmd command = new RSDMSCmdClass();
				context.Add("SelectedNRTSessionNames", nrtSessionNames);
				context.Add("NRTDMS",dms);
				context.Add("ParentWindow", null);
				context.Add("IManExt.RSDMSCmd.DisregardAutoLoginSetting", true);
				context.Add("ProductKey", PRODUCT_KEY_O2K);
				context.Add("IManExt.OpenCmd.NoCmdUI", true);
                context.Add("ShowNetWorkConnectionDlg", true);  //We do not need multiple server dialog.. that is taken care of by our LOGIN Command internally.
				
				command.Initialize(context);
				command.Update();
				command.Execute();

                IManSession session1 = dms.Sessions.ItemByName( server );

                if (session1.Connected)
				{
					session = session1 as NRTSession;
					
					//Now we have the required session connection... skip the dialog if there are anymore sessions
					//The Login Command requires a session to be already established for it to be displayed.
                    //we do not need the multiple sessions..
					this.m_bLogin = true;
				}
			}
			catch(Exception e)
			{
				Log.Add(LogLevelAdd, "ERROR: " + e.Message + " - " + e.StackTrace, "DMS.Login");
				return null;
			}

			return session;
		}

        /// <summary>
        /// Returns true at once if a session with this alias is already held; the alias is compared
        /// ignoring case. In offsite mode it first tries the offsite session. Otherwise it uses a
        /// trusted login when the registry marks the server for one, and the login command when it
        /// does not. On success it applies the registry row limits to a new session, merges the
        /// session's databases, makes its preferred database current and sets m_bLogin. A null or
        /// unconnected session gives false, and so does any exception after it is logged.
        /// </summary>
        public bool AddSession(string WorksiteServer, string DocType, int LogLevelAdd, RegistryHandler reg)
        {
            try
            {
                this.m_oReg = reg;

                if (GetInstance(WorksiteServer) != null)
                    return true;

                try
                {
                    // GetAppModeEx stores the mode in m_nAppMode, which the check below reads. An
                    // exception in this block is only logged.
                    this.GetAppModeEx();
                    if (m_nAppMode == 2)
                    {
                        session = GetOffSiteSession(WorksiteServer);
                    }
                }
                catch (System.Exception)
                {
                    Log.Add(LogLevelAdd + 1, "Exception creating Offsite Object: ", "DMS.AddSession");
                }

                // Falls back to an online login when the mode is not offsite or when no offsite
                // DMS object could be made. An offsite DMS object with no matching session leaves
                // session null, so the method returns false.
                if (2 != m_nAppMode || null == m_oOffSiteIManDMS)
                {
                    if (RegistryHandler.IsTrustedLogin(WorksiteServer))
                    {
                        session = TrustedLogin2(WorksiteServer);
                        usedLoginCmd = false;
                    }
                    else
                    {
                        session = (IManSession)Login(WorksiteServer, LogLevelAdd);
                        usedLoginCmd = true;
                    }
                }

                if (session != null)
                {
                    if (session.Connected)
                    {
                        Log.Add(LogLevelAdd + 1, "Connected to Server as User: " + session.UserID, "DMSConnect.AddSession");
                    }
                    else
                    {
                        Log.Add(LogLevelAdd + 1, "Unable to Connect to Server: " + WorksiteServer, "DMSConnect.AddSession");
                        return false;
                    }

                    // A session already in the list keeps its settings, and its alias is appended
                    // to m_strSessions only the first time.
                    if (!sessions.Contains(session))
                    {
                        session.MaxRowsForSearch = reg.MaxRows;
                        session.MaxRowsNonSearch = reg.MaxRowsNonSearch;
                        Sessions.Add(session);
                        RefreshDomains = true;
                        m_strSessions = m_strSessions + session.Alias + ";";

                    }

                    // PopulateDatabases receives the session before its databases are merged into
                    // the shared list.
                    reg.PopulateDatabases(session);
                    foreach (IManDatabase db in session.Databases)
                    {
                        if (!databases.Contains(db))
                        {
                            databases.Add(db);
                        }
                    }

                    // The current database changes only when the session reports a preferred one.
                    if (session.PreferredDatabase != null)
                    {
                        database = session.PreferredDatabase;
                    }

                    m_bLogin = true;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                // Logs the current database's name when one is set, and the stack trace otherwise.
                if (Database == null)
                    Log.Add(LogLevelAdd, "ERROR: " + e.Message + " - " + e.StackTrace, "DMSConnect.AddSession");
                else
                    Log.Add(LogLevelAdd, "ERROR: Database: " + Database.Name + " " + e.Message, "DMSConnect.AddSession");

                return false;
            }
        }
        //TrustedLogin2 function uses the RSDMS command to connect to a specific server using a trusted user account
        //
        private IManSession TrustedLogin2(string strServerName)
        {
            // Connects to one server with the RSDMS command. Execute runs only when Update leaves
            // the command's Status at something other than 1. Whenever the DMS object then holds
            // any session, the named server's session is looked up and DMS notification is
            // switched off. The session is returned even if it is not connected, and AddSession
            // checks that. Exceptions are logged, and the method returns whatever it had found
            // before the failure.
            bool bConnected = false;
            string[] varServers = new string[1];
            ContextItems objContext = null;
            RSDMSCmd loginCmd = null;

            IManSession TrustedServer = null;
            try
            {
                Log.Add(LogType.Debug, "ConnectToServer called", "ProcessManager");
                
                if (dms == null)
                {
                    dms = new ManDMSClass();
                }

                objContext = new ContextItemsClass();
                varServers[0] = strServerName;
                objContext.Add("NRTDMS", dms);
                objContext.Add("ParentWindow", 0);
                objContext.Add("SelectedNRTSessionNames", varServers);
                objContext.Add("ProductKey", PRODUCT_KEY_O2K);
                objContext.Add("ShowNetWorkConnectionDlg", true);
                objContext.Add("IManExt.RSDMSCmd.DisregardAutoLoginSetting", true);
                loginCmd = new RSDMSCmdClass();
                loginCmd.Initialize(objContext);
                loginCmd.Update();
                if (loginCmd.Status != 1)
                {
                    loginCmd.Execute();
                }

                if (dms.Sessions.Count > 0) //only step for servers that are connected
                {
                    TrustedServer = dms.Sessions.ItemByName(strServerName);
                    if (TrustedServer != null)
                    {
                        bConnected = TrustedServer.Connected;
                    }
                    DisableNotification();
                }

                loginCmd = null;
                objContext = null;
            }
            catch (Exception exp)
            {
                Log.Add(LogType.Error, "ConnectToServer Err : " + exp.Message, "ProcessManager");
            }

            return TrustedServer;
        }

        /// <summary>
        /// Casts the DMS object to IManDMS2 to switch PerformNotification off. A failed cast or
        /// assignment is only logged.
        /// </summary>
        private void DisableNotification()
        {
            IManDMS2 dms2 = null;
            try
            {
                dms2 = (IManDMS2)dms;
                dms2.PerformNotification = false;
                dms2 = null;
            }
            catch (Exception exp)
            {
                Log.Add(LogType.Error, "DisableNotification Err : " + exp.Message, "ProcessManager");
            }
        }

        /// <summary>
        /// Adds the server to the DMS sessions and logs in as the trusted user, lowering the
        /// session timeout to 15 for the attempt. The finally block restores the previous timeout
        /// whether or not the login throws. A failure is then logged and null returned, while the
        /// added session stays in the DMS collection. Unlike AddSession, this puts nothing into
        /// sessions or databases.
        /// </summary>
        public IManSession TrustedLogin(string WorksiteServer, int LogLevelAdd)
        {
            try
            {
                if (dms == null)
                {
                    dms = new ManDMSClass();
                }
                IManSession session;
                session = dms.Sessions.Add(WorksiteServer);
                int timeout = session.Timeout;
                session.Timeout = 15;
                try
                {
                    try
                    {
                        session.TrustedLogin();
                        RefreshDomains = true;
                        this.m_bLogin = true;
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
                finally
                {
                    session.Timeout = timeout;
                }
                return session;
            }
            catch (Exception e)
            {
                Log.Add(LogLevelAdd, "ERROR: " + e.Message + " - " + e.StackTrace, "DMSConnect.TrustedLogin");
                return null;
            }

        }

		/// <summary>
		/// Registry-free variant with the same choice between trusted login and login command as
		/// the other overload. It has no offsite path, sets no row limits, does not call
		/// PopulateDatabases and does not set m_bLogin. A connected session also replaces the DMS
		/// object with the one that session belongs to.
		/// </summary>
		public bool AddSession(string WorksiteServer, string DocType, int LogLevelAdd)
		{
			try
			{

                if (GetInstance(WorksiteServer) != null)
                    return true;
				
				if (RegistryHandler.IsTrustedLogin(WorksiteServer))
				{
					session = TrustedLogin2(WorksiteServer);
					usedLoginCmd = false;
				}
				else
				{
					session = (IManSession) Login(WorksiteServer, LogLevelAdd);
					usedLoginCmd = true;
				}

				if(session != null)
				{
					if(session.Connected)
					{
						dms = session.DMS;  // cannot set the session alone - the nrt runtime will not connect properly..
					}
					else
					{
						return false;
					}

					if (!sessions.Contains(session))
					{
						sessions.Add(session);
                        RefreshDomains = true;
                        m_strSessions = m_strSessions + session.Alias + ";";

					}

					foreach (IManDatabase db in session.Databases)
					{
						if (!databases.Contains(db))
						{
							databases.Add(db);
						}
					}

					if (session.PreferredDatabase != null)
					{
						database = session.PreferredDatabase;
					}

					return true;
				}
				return false;
			}
			catch(Exception e)
			{
				if(Database == null)
					Log.Add(LogLevelAdd, "ERROR: " + e.Message + " - " + e.StackTrace, "DMSConnect.AddSession");
				else
					Log.Add(LogLevelAdd, "ERROR: Database: " + Database.Name + " " + e.Message, "DMSConnect.AddSession");
				
				return false;
			}

		}

        /// <summary>
        /// Finds a held session by alias, ignoring case. A null list, no match, or an alias lookup
        /// that throws all give null.
        /// </summary>
        public IManSession GetInstance(string wsServer)
        {
            try
            {
                if (sessions == null)
                    return null;

                foreach (IManSession s in sessions)
                {
                    if (s.Alias.Equals(wsServer, StringComparison.OrdinalIgnoreCase))
                        return s;
                }
            }
            catch
            {
            }

            return null;
        }

		/// <summary>
		/// Returns true when the given database holds a MIME document whose message ID and email ID
		/// both match. Angle brackets are first removed from the message ID, e.g. "&lt;a@b&gt;"
		/// becomes "a@b". Empty or whitespace IDs, or no DMS object, give false without a search.
		/// step records how far the method got, so the error log names the failing stage; a null
		/// ObjectID throws at the first check and is logged as step 1.
		/// </summary>
		public bool CheckDuplicateEmails(string UniqueID, string ObjectID, IManDatabase Database)
		{
            int step = 1;
			try
			{
				if(UniqueID != null && UniqueID.Trim() != "" && ObjectID.Trim() != "" && dms != null)
				{
                    step = 2;
					IManProfileSearchParameters parameters = dms.CreateProfileSearchParameters();
                    step = 3;
					parameters.Add(imProfileAttributeID.imPROFILEATTR_MESSAGEID, UniqueID.TrimStart('<').TrimEnd('>'));
                    step = 4;
                    parameters.Add(imProfileAttributeID.imPROFILEATTR_EMAILID, ObjectID);
                    step = 5;
                    parameters.Add(imProfileAttributeID.imPROFILEATTR_DOCCLASS, "MIME");
                    step = 6;
					// Database here is the parameter, which hides the property of the same name.
					IManDocuments documents = (IManDocuments) Database.SearchDocuments(parameters,true);
                    step = 7;
					if (documents != null && !documents.Empty)
					{
                        step = 8;
                        parameters = null;

						return true;
					}
				}
				return false;
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.CheckDuplicateEmails -" + e.Message + "-" + e.StackTrace + "at line: " + step.ToString() , "DMS");
				return false;
			}
		}

		/// <summary>
		/// Searches each database in databases, in order, for a MIME document with this message ID,
		/// and stops at the first hit. Only an empty string skips the search. A null ID, a null
		/// search result or no DMS object throws into the catch, which logs and returns false.
		/// </summary>
		public bool CheckEmailExists(string UniqueID)
		{
			try
			{
				if(UniqueID != "")
				{
					IManProfileSearchParameters parameters = dms.CreateProfileSearchParameters();
					parameters.Add(imProfileAttributeID.imPROFILEATTR_MESSAGEID, UniqueID.TrimStart('<').TrimEnd('>'));
					parameters.Add(imProfileAttributeID.imPROFILEATTR_DOCCLASS, "MIME");

					foreach(IManDatabase db in databases)
					{
						IManDocuments documents = (IManDocuments)db.SearchDocuments(parameters,true);
						if (!documents.Empty)
						{
							parameters = null;

							return true;
						}
					}
				}
				
				return false;
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.CheckEmailExists -" + e.Message + "-" + e.StackTrace, "DMS");
				return false;
			}

		}

        /// <summary>
        /// Returns collection of document handles
        /// </summary>
		public List<IManDocument> GetDocs(string UniqueID)
		{
			// Collects the MIME documents with this message ID from every database in databases
			// into one list. An empty ID gives an empty list. Any exception gives null, not the
			// documents found before it.
			try
			{
                List<IManDocument> docs = new List<IManDocument>();
				if(UniqueID != "")
				{
					IManProfileSearchParameters parameters = dms.CreateProfileSearchParameters();
					parameters.Add(imProfileAttributeID.imPROFILEATTR_MESSAGEID, UniqueID.TrimStart('<').TrimEnd('>'));
					parameters.Add(imProfileAttributeID.imPROFILEATTR_DOCCLASS, "MIME");

					foreach(IManDatabase db in databases)
					{
						IManDocuments documents = (IManDocuments)db.SearchDocuments(parameters,true);
                        foreach (IManDocument doc in documents)
                        {
                            docs.Add(doc);
                        }                        
					}				
				}
				
				return docs;
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.GetDocs -" + e.Message + "-" + e.StackTrace, "DMS");
				return null;
			}

		}

		/// <summary>
		/// Logs out each connected session. In offsite mode (2), the session objects, the current
		/// database and the DMS object are only dropped; in the other modes they are released with
		/// Marshal.ReleaseComObject. An exception silently skips the remaining steps, which can
		/// leave m_bLogin true.
		/// </summary>
		public void LogOut()
		{
            try
            {
                int appMode = this.GetAppModeEx();
                if (sessions != null)
                {
                    foreach (IManSession s in sessions)
                    {
                        if (s.Connected)
                        {
                            s.Logout();

                            if (appMode != 2)
                                Marshal.ReleaseComObject(s);
                        }
                    }
                }

                if (database != null && appMode != 2)
                {
                    Marshal.ReleaseComObject(database);
                }

                // After this, the databases list is empty until a later login fills it again;
                // sessions keeps its entries.
                databases = new ArrayList();

                if (dms != null && appMode != 2)
                {
                    Marshal.ReleaseComObject(dms);
                }
                dms = null;
                this.m_bLogin = false;
            }
            catch
            {
            }


		}
        /// <summary>
        /// Returns the cached domain list, rebuilding it first when RefreshDomains is set: each
        /// connected session's "Email Domain" configuration value is added unless it is empty. The
        /// flag is cleared only when at least one session exists, so with no sessions every call
        /// rebuilds. An exception sets the flag again so the next call retries, and the list
        /// returned may then be partial. The same list object is returned every time.
        /// </summary>
        internal List<string> EmailDomains()
        {
            try
            {
                if (RefreshDomains)
                {
                    this.EmailSubDomains.Clear();
                    if (sessions.Count > 0)
                    {
                        foreach (IManSession s in sessions)
                        {
                            if (s.Connected)
                            {
                                String sEmailDomains = s.ConfigurationData.ItemByName("Email Domain").Value;
                                if (sEmailDomains != "")
                                {
                                    EmailSubDomains.Add(sEmailDomains);
                                }
                            }
                        }
                        RefreshDomains = false;
                    }
                }

            }
            catch
            {
                RefreshDomains = true;
            }
            return EmailSubDomains;
        }

        /// <summary>
        /// Reads one session's "Email Domain" configuration value. A disconnected session, an empty
        /// value or any exception gives an empty string.
        /// </summary>
        internal static string EmailDomains(IManSession iManSession)
        {
            try
            {
                if (iManSession.Connected)
                {
                    String sEmailDomains = iManSession.ConfigurationData.ItemByName("Email Domain").Value;
                    if (sEmailDomains != "")
                    {
                        return sEmailDomains;
                    }
                }

            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Retrieve app mode
        /// </summary>
        /// <returns>0 - Online, 1 - NetOptimize, 2 - Offsite</returns>
        public static int GetAppMode()
        {
            // Runs the shared app-mode command and parses the "IManExt.AppMode" value it leaves in
            // the context, e.g. "2" gives 2. The item is removed after reading, so a later call
            // that gets no value falls to 0 instead of reusing this one. Any failure, including a
            // value that is not a number, gives 0.
            lock (thisLock)
            {
                try
                {
                    appMode.Initialize(contextItems);
                    appMode.Execute();
                    string sAppMode = ((IContextItems)appMode.Context).Item("IManExt.AppMode").ToString();
                    ((IContextItems)appMode.Context).Remove("IManExt.AppMode");
                    return int.Parse(sAppMode);
                }
                catch
                {
                }

                return 0;
            }
        }

        /// <summary>
        /// FIND APP MODE
        /// Returns 0 for online
        ///         1 for NetOptimize
        ///         2 for Offline
        /// </summary>
        public int GetAppModeEx()
        {
            // Stores the mode and returns it. The window check runs only when the command reports
            // 0, so modes 1 and 2 from the command are kept as they are. Any exception stores and
            // returns 0.
            try
            {
                this.m_nAppMode = GetAppMode();
                if (0 == this.m_nAppMode)
                {
                    // When the command reports online, a top-level window named
                    // "weldaVo_AppMode_Offline" still marks offsite mode (2).
                    EnumWindows wndEnum = new EnumWindows();
                    WindowInfo wi = new WindowInfo(IntPtr.Zero, "", "weldaVo_AppMode_Offline");
                    wndEnum.FindWindow(IntPtr.Zero, ref wi);
                    if (wi.Handle != IntPtr.Zero)
                    {
                        m_nAppMode = 2;
                    }
                    wi = null;
                    wndEnum = null;
                }
                return m_nAppMode;
            }
            catch
            {
                m_nAppMode = 0;
            }
            return m_nAppMode;
        }

        /// <summary>
        /// Static form of GetAppModeEx for callers without an instance. It makes the same command
        /// and window checks but stores nothing in m_nAppMode.
        /// </summary>
        public static int GetAppModeEx2()
        {
            int mode = 0;
            try
            {
                mode = GetAppMode();
                if (0 == mode)
                {
                    EnumWindows wndEnum = new EnumWindows();
                    WindowInfo wi = new WindowInfo(IntPtr.Zero, "", "weldaVo_AppMode_Offline");
                    wndEnum.FindWindow(IntPtr.Zero, ref wi);
                    if (wi.Handle != IntPtr.Zero)
                    {
                        mode = 2;
                    }
                    wi = null;
                    wndEnum = null;
                }
            }
            catch
            {
                mode = 0;
            }
            return mode;
        }


		/// <summary>
		/// Searches the current database for Value as a custom attribute of type AttribID, using
		/// the NAME_CODE search type and ignoring the enabled column. Returns true when at least
		/// one entry comes back. A failing search gives false without a log entry; later errors are
		/// logged and also give false.
		/// </summary>
		public bool ResolveAttribute(imProfileAttributeID AttribID, string Value)
		{
			try
			{
				IManCustomAttributes attributes; 
				try
				{
					attributes = database.SearchCustomAttributes(Value, AttribID,imSearchAttributeType.imSEARCHATTR_NAME_CODE,imSearchEnabledDisabled.imSEARCH_IGNOREENABLEDCOLUMN,true);
				}
				catch
				{
					return false;
				}


				if(attributes.Count > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.ResolveAttribute -" + e.Message + "-" + e.StackTrace, "DMS");
				return false;
			}

		}

		/// <summary>
		/// Looks up the current Session's user in the current database and returns that user's
		/// groups. No connected session, or any other failure, is logged and gives null.
		/// </summary>
		public IManGroups GetGroups()
		{
			try
			{
				IManUser user = database.GetUser( Session.UserID );
                return user.Groups;
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.GetGroups -" + e.Message + "-" + e.StackTrace, "DMS");
				return null;
			}

		}

		/// <summary>
		/// Returns the caption the current database defines for this attribute ID. Failures are
		/// logged and give null.
		/// </summary>
		public string GetCustomCaptionByID(imProfileAttributeID AttribID)
		{
			try
			{
				return database.AttributeDefinitions.ItemByID(AttribID).Caption;
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.GetCustomCaptionByID -" + e.Message + "-" + e.StackTrace, "DMS");
				return null;
			}

		}

		/// <summary>
		/// Maps the name to an ID with GetAttribID and returns that attribute's caption from the
		/// current database. The loop body returns on its first pass, so the loop only makes the
		/// result "" when the database has no attribute definitions. Any error also gives "".
		/// </summary>
		public string GetCustomCaptionByName(string AttribName)
		{
			try
			{
				int iAttribID = GetAttribID(AttribName);
				foreach( IManAttributeDefinition attrDefs in database.AttributeDefinitions )
				{
					return Database.AttributeDefinitions.ItemByID((imProfileAttributeID)iAttribID).Caption;
				}

			}
			catch
			{}
			return "";
		}

        /// <summary>
        /// Takes the number at the end of the name and adds 24. "Custom12" parses "12" and gives
        /// 36. For "Custom5", the last two characters "m5" do not parse, so the catch parses "5"
        /// alone and gives 29. A null or empty name, or one ending in a non-digit, throws out of
        /// the catch to the caller.
        /// </summary>
        public int GetAttribID(string AttribName)
        {
			int iAttribID = 0;
			try
			{
                iAttribID = int.Parse(AttribName.Substring(AttribName.Length-2,2))+24;
			}
			catch
			{
				iAttribID = int.Parse(AttribName.Substring(AttribName.Length-1,1))+24;
			}

			return iAttribID;

        }

		/// <summary>
		/// Finds the description of a child value. In each database it searches for ParentAlias
		/// under the attribute ID one below AttribID, e.g. 30 searches under 29, then looks for
		/// CustomAlias in each match's child list. It returns the first child's description;
		/// collections are 1-based. Gives null when nothing matches in any database, or on any
		/// error.
		/// </summary>
		public string GetCustomDescription(imProfileAttributeID AttribID, string CustomAlias, string ParentAlias, IManDatabase [] Dbs)
		{
			try
			{
				foreach( IManDatabase db in Dbs )
				{
					IManCustomAttributes attributes = 
						db.SearchCustomAttributes(ParentAlias,
						(imProfileAttributeID)((int)AttribID - 1), 
						imSearchAttributeType.imSEARCHATTR_NAME_CODE, 
						imSearchEnabledDisabled.imSEARCH_IGNOREENABLEDCOLUMN,
						true);

					if(attributes.Count > 0)
					{
						foreach( IManCustomAttribute rs in attributes )
						{
							IManCustomAttributes subAttributes = 
								rs.GetChildList(CustomAlias, 
								imSearchAttributeType.imSEARCHATTR_NAME_CODE, 
								imSearchEnabledDisabled.imSEARCH_IGNOREENABLEDCOLUMN,
								true);

							if(subAttributes.Count > 0)
							{
								return subAttributes.ItemByIndex(1).Description;
							}
						}
					}
				}
				return null;
			}
			catch
			{
				return null;
			}

		}
        
		//
		//Returns the description of each of the attributes
		//
		public string GetCustomDescription(imProfileAttributeID AttribID, string CustomAlias, IManDatabase [] Dbs)
		{
			// Returns the description of the first CustomAlias match in the first given database
			// that has one. Gives null when none match or on error.
			try
			{
				foreach( IManDatabase db in Dbs )
				{
					IManCustomAttributes attributes = 
						db.SearchCustomAttributes(CustomAlias, 
						AttribID, 
						imSearchAttributeType.imSEARCHATTR_NAME_CODE, 
						imSearchEnabledDisabled.imSEARCH_IGNOREENABLEDCOLUMN,
						true);

					if(attributes.Count > 0)
					{
						return attributes.ItemByIndex(1).Description;
					}

				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		//
		//Returns the description of each of the attributes for the connected databases
		//
		public string GetCustomDescription(imProfileAttributeID AttribID, string CustomAlias)
		{
			// Same lookup over every database in databases. Here no match gives "" while an error
			// gives null, so callers can tell the two apart.
			try
			{
					foreach( IManDatabase db in databases )
					{
						IManCustomAttributes attributes = 
							db.SearchCustomAttributes(CustomAlias, 
							AttribID, 
							imSearchAttributeType.imSEARCHATTR_NAME_CODE, 
							imSearchEnabledDisabled.imSEARCH_IGNOREENABLEDCOLUMN,
							true);

						if(attributes.Count > 0)
						{
							return attributes.ItemByIndex(1).Description;
						}
					}
				
				return "";
			}
			catch
			{
				return null;
			}
		}


		/// <summary>
		/// Dispatches to the lookup for the given custom field number; only fields 2 and 30 receive
		/// Parent. cancel is cleared first so the dialog callbacks can set it during this lookup. A
		/// number with no case returns the initial one-element array holding null. An exception is
		/// logged and gives null.
		/// </summary>
		public string [] CustomLookup(int CustomField, string Parent, IManDatabase MainDB)
		{
			try
			{

				string [] returnValues = new string[1];
				cancel = false;

				//This method is to handle all the custom fields.. going from the least nested to the more nested field...
				switch(CustomField)
				{
					case 1:
						returnValues = Custom1Lookup(MainDB);
						break;

					case 2:
						returnValues = new string[2];
						returnValues = Custom2Lookup(Parent, MainDB);
						break;

					case 3:
						returnValues = Custom3Lookup(MainDB);
						break;

					case 4:
						returnValues =Custom4Lookup(MainDB);
						break;

					case 5:
						returnValues = Custom5Lookup(MainDB);
						break;

					case 6:
						returnValues = Custom6Lookup(MainDB);
						break;

					case 7:
						returnValues = Custom7Lookup(MainDB);
						break;

					case 8:
						returnValues = Custom8Lookup(MainDB);
						break;

					case 9:
						returnValues = Custom9Lookup(MainDB);
						break;

					case 10:
						returnValues = Custom10Lookup(MainDB);
						break;

					case 11:
						returnValues = Custom11Lookup(MainDB);
						break;

					case 12:
						returnValues = Custom12Lookup(MainDB);
						break;

					case 29:
						returnValues = new string[2];
						returnValues = Custom29Lookup(MainDB);
						break;

					case 30:
						returnValues = Custom30Lookup(Parent, MainDB);
						break;

					case 105:
						returnValues = AuthorLookup(MainDB);
						break;

				}

				return returnValues;
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.CustomLookup -" + e.Message + "-" + e.StackTrace, "DMS");
				return null;
			}

		}

		//
		//Checks that every value resolves against its configured search parameter
		//
		public bool ResolveCustomFields(RegistryHandler Registry, string[] Values)
		{
			// Returns true only in app modes 0 and 1, and only when the configured search
			// parameters resolve. Values[i] is checked against searchParams[i]. A "Unique"
			// parameter must match a registry database value, and its key is kept as databaseName;
			// other parameters must resolve as attributes through GetAttribID and
			// ResolveAttribute. Any empty value gives false at once. Values beyond the number of
			// search parameters are only checked for emptiness.
			try
			{
				// Uses GetAppMode rather than GetAppModeEx, so the window check does not apply;
				// only the command's own mode is tested.
				if (GetAppMode() <= 1)
				{
					int resolvedCount = 0;
					bool folderResolved = false;
					string databaseName = "";
					Array searchParams = Registry.GetSearchParams();

					for (int i = 0; i < Values.Length; i++)
					{
						if (Values.GetValue(i).ToString() == "")
						{
							return false;
						}

						if (i < searchParams.Length)
						{
							if (searchParams.GetValue(i).ToString() == "Unique")
							{
								// The value is matched upper-cased against the registry's database
								// values, then the loop finds the upper-case key holding it; e.g.
								// "PROD" stored under key "DB1" sets databaseName to "DB1". The
								// count rises even if no key is found.
								if (Registry.Databases.ContainsValue(Values.GetValue(i).ToString().ToUpper()))
								{
									foreach (string key in Registry.Databases.Keys)
									{
										if (Registry.Databases.ContainsKey(key.ToUpper()) && Registry.Databases[key.ToUpper()].ToString() == Values.GetValue(i).ToString())
										{
											databaseName = key;
											break;
										}
									}
									resolvedCount++;
								}
							}
							else if (ResolveAttribute((imProfileAttributeID)GetAttribID((string)searchParams.GetValue(i)), (string)Values.GetValue(i)))
							{
								resolvedCount++;
							}
							else if (Values[i].Substring(0, 3) == "FID" && Values.Length == 2)
							{
								IManFolder folder = null;
								try
								{
									IManDatabase db = GetDatabase(databaseName);
									if (db == null)
									{
										return false;
									}

									folder = db.GetFolder(int.Parse(Values[i].Substring(3)));
									if (folder != null)
									{
										folderResolved = true;
										resolvedCount++;
									}

									if (folder == null)
									{
										return false;
									}
									break;
								}
								catch
								{
									return false;
								}
							}
						}
					}

					// Example: searchParams {"Unique", "Custom2"} with Values {"PROD", "FID42"}
					// counts the database and the folder. That reaches 2 with folderResolved set,
					// so the result is true even though Custom2 itself did not resolve.
					if (searchParams.Length == resolvedCount || folderResolved && resolvedCount == 2)
					{
						return true;
					}
				}
				return false;
			}
			catch (Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.ResolveCustomFields -" + e.Message + "-" + e.StackTrace, "EventHandler");
				return false;
			}
		}

		//
		//Returns the parent of the first matching custom attribute
		//
		public IManCustomAttribute GetCustomParent(imProfileAttributeID AttribID, string CustomAlias)
		{
			// Searches each database in databases for CustomAlias under AttribID and returns the
			// parent of the first match. The search stops at the first database with any match,
			// and returns null if that match has no parent. No match, or any error, gives null.
			try
			{
				foreach (IManDatabase db in databases)
				{
					IManCustomAttributes attributes =
						db.SearchCustomAttributes(CustomAlias,
						AttribID,
						imSearchAttributeType.imSEARCHATTR_NAME_CODE,
						imSearchEnabledDisabled.imSEARCH_IGNOREENABLEDCOLUMN,
						true);

					if (attributes.Count > 0)
					{
						IManCustomAttribute attribute = attributes.ItemByIndex(1);
						if (attribute.Parent != null)
						{
							return attribute.Parent;
						}
						return null;
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Dialog callback that limits the selection dialog to enabled entries. pMyInterface must
		/// be a SelectionDlg, or the cast throws.
		/// </summary>
		private void customLookup_OnInitDialog(object pMyInterface)
		{
			SelectionDlg selectionDialog = (SelectionDlg)pMyInterface;
			selectionDialog.ShowEnabledOnly = true;
		}

		//
		//This retrieves the folderID of the folder in whichthe email message is saved.
		//It searches all the databases in the current session..  
		//this should only be used when it is certain that the same email attachment might 
		//exist in more than one folder.
		internal Hashtable GetFoldersUsingConversationThread(string ConversationThread)
		{
			// Returns a table mapping folder ID to database for every folder holding a MIME
			// document whose auto-number attribute equals ConversationThread. Only the first
			// database in databases with any match is used; later ones are not searched. Empty
			// input, no match, or any error gives null.
			try
			{
				if(ConversationThread != "")
				{
					IManProfileSearchParameters parameters = dms.CreateProfileSearchParameters();
					parameters.Add(imProfileAttributeID.imPROFILEATTR_DOCCLASS, "MIME");
					parameters.Add(imProfileAttributeID.imPROFILEATTR_COMP_AUTO_NUMBER,ConversationThread);
					Log.Add(LogType.Debug, "Set search params", "FileEmail");

					foreach(IManDatabase db in databases)
					{
						IManDocuments documents = (IManDocuments)db.SearchDocuments(parameters,true);				
						Log.Add(LogType.Debug, "Searched database: " + db.Name, "FileEmail");
						
						if (!documents.Empty)
						{
							Hashtable LocalFolders = new Hashtable(); //store the folders locally
							foreach(IManDocument doc in documents)
							{
								foreach(IManFolder folder in doc.Folders)
								{
									// A folder that holds several matching documents is stored
									// once.
									if(!LocalFolders.Contains(folder.FolderID))
									{
										LocalFolders.Add(folder.FolderID,db);
									}
								}
							}
							return LocalFolders;
						}
					}
				}
				return null;
			}
			catch(Exception ex)
			{
				Log.Add(LogType.Error, "ERROR: DMS.GetFoldersUsingConversationThread -" + ex.Message + "-" + ex.StackTrace, "DMS");
				return null;
			}
		}


        /// <summary>
        /// Returns the first database in databases whose session is connected and whose name and
        /// server name both match, ignoring case. No match, or any error such as a null argument,
        /// gives null.
        /// </summary>
        public IManDatabase GetDatabase(string DatabaseName, string serverName)
		{
            try
            {
                 foreach (IManDatabase rs in databases)
                {
                    if (rs.Session.Connected && rs.Name.ToUpper() == DatabaseName.ToUpper() && serverName.ToUpper() == rs.Session.ServerName.ToUpper())
                    {
                        return rs;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
		}

        /// <summary>
        /// Name-only form: when two servers have a database of the same name, the one whose session
        /// was added first wins.
        /// </summary>
        public IManDatabase GetDatabase(string DatabaseName)
		{
            try
            {
                foreach (IManDatabase rs in databases)
                {
                    if (rs.Session.Connected && rs.Name.ToUpper() == DatabaseName.ToUpper())
                    {
                        return rs;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
		}

        /// <summary>
        /// Convenience form that discards the folder found.
        /// </summary>
        internal int CheckFolderByEmailExists(string databaseName, string emailID)
        {
            IManFolder tmp = null;
            return CheckFolderByEmailExists(databaseName, emailID, ref tmp);
        }
		/// <summary>
		/// Returns the folder ID for an email or folder reference in the named database, or 0 when
		/// the database is not connected, nothing is found or anything throws. On success the
		/// folder is also handed back through the ref argument.
		/// </summary>
		internal int CheckFolderByEmailExists(string databaseName, string emailID, ref IManFolder folder)
		{
			try
			{
                IManDatabase db = GetDatabase(databaseName);
                if (db == null)
                {
                    return 0;
                }
                //if it is a foldr email ID.. just go get it after obtaining DB
                if (emailID.StartsWith("{F") && emailID.EndsWith("}"))
                {
                    // The trims peel off the wrapper: "{F123}" becomes "123" and "{FX77}" becomes
                    // "77". A remainder that is not a number throws, giving 0.
                    string value = emailID.TrimStart('{').TrimStart('F').TrimStart('X').TrimEnd('}');
                    folder = db.GetFolder(int.Parse(value));
                    if (folder != null)
                    {
                        return folder.FolderID;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else //its a regular email
                {
                    ManStrings strings = new ManStringsClass ();
                    IManFolderSearchParameters parameters = null;

                    // Any other ID is matched against the first custom folder attribute in the
                    // named database, and the first match (1-based) is taken.
                    parameters = dms.CreateFolderSearchParameters();
                    strings.Add(databaseName);
                    parameters.Add(imFolderAttributeID.imFLDATTR_CUST_1, emailID); //for now..

                    IManFolders folders = db.Session.WorkArea.SearchFolders(strings, parameters);

                    if (folders.Count > 0)
                    {
                        folder = folders.ItemByIndex(1);
                        return folder.FolderID;
                    }
                }
				return 0;
			}
			catch(Exception)
			{
                return 0;
			}
		}

		//Returns the folder path of the parent....
		internal string GetFolderPath(IManFolder f)
		{
			// Joins the names of the folders in f.Path with backslashes. A path Client, Matter,
			// Email builds \Client\Matter\Email in the loop, then gives Client\Matter\Email once
			// the leading separator is trimmed. Any error gives "".
			try
			{
				IManFolders paths = f.Path;
				string path = "";
				foreach(IManFolder folder in paths)
				{
					path = path + @"\" + folder.Name;
				}
				return path.TrimStart('\\');
			}
			catch
			{
				return "";
			}
		}

        internal void WhereUsed(string messageID)
        {
            //test function to see where a document is used...
            if (messageID != "")
            {
                List<IManDocument> docs = GetDocs(messageID);
                Hashtable Witems = new Hashtable();

                foreach (IManDocument doc in docs)
                {
                    foreach (IManFolder folder in doc.Folders)
                    {
                        Witems.Add(folder.FolderID, folder.Database);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the message IDs of MIME documents modified in the last seven days in each
        /// database. Through ReturnDocNums it also returns the highest document number seen per
        /// database. Entries in DocNums and ReturnDocNums have the form "DBNAME,number", and
        /// feeding the returned array into the next call limits each database to documents numbered
        /// above that mark. Example: {"DB1,100"} searches DB1 above 100; hits ending at 105 give
        /// "DB1,105", and no hits keep "DB1,100".
        /// </summary>
        internal List<String> GetNewMessageIDs(string[] DocNums, out string[] ReturnDocNums)
        {
            ReturnDocNums = DocNums;
            List<string> msgIDs = new List<string>();
            IManDateRange dateRange = null;
            // This table is keeping the last known number for each db
            System.Collections.Generic.Dictionary<String, string> htTemp = new System.Collections.Generic.Dictionary<string, string>();
            // This table is keeping the latest number for that db
            System.Collections.Generic.Dictionary<String, string> htTemp2 = new System.Collections.Generic.Dictionary<string, string>();

            //first load he hastable with the proper values
            // DbName,DocNum

            if (DocNums != null)
            {
                // Runs outside the try: an entry with no comma, or a repeated database name,
                // throws to the caller.
                foreach (string DocNum in DocNums)
                {
                  htTemp.Add(DocNum.Split(',')[0], DocNum.Split(',')[1]);
                }
            }

            try
            {
                IManProfileSearchParameters msgSiteProperties = dms.CreateProfileSearchParameters();
                msgSiteProperties.Add(imProfileAttributeID.imPROFILEATTR_DOCCLASS, "MIME");

                int nMaxRows ;

                foreach (IManDatabase db in databases)
                {
                    int lastDoc = 0;
                    string dbKey = db.Name.ToUpper();

                    // Keys are matched against the upper-cased database name, so entries must
                    // carry upper-case names, as the ones this method returns do.
                    if (DocNums != null && htTemp.ContainsKey(dbKey) && htTemp[dbKey] != null && int.Parse(htTemp[dbKey]) > 0)
                    {
                        msgSiteProperties.Add(imProfileAttributeID.imPROFILEATTR_DOCNUM, ">" + htTemp[dbKey]);
                        lastDoc = int.Parse(htTemp[dbKey]);
                    }

                    // The date range starts seven days before now in UTC and is added again for
                    // each database.
                    dateRange = db.Session.DMS.CreateDateRange();
                    dateRange.DateRangeType = imDateRangeType.imDATE_ABSOLUTE;
                    IManDate date1 = dateRange.AbsoluteStartDate;
                    date1.Value = DateTime.Now.ToUniversalTime().AddDays(-7);
                    msgSiteProperties.Add(imProfileAttributeID.imPROFILEATTR_MODDATE, dateRange.Value);

                    IManSession iSession = db.Session;
                    nMaxRows = iSession.MaxRowsForSearch;
                    // The row cap is raised to 8000 only for this search and then restored.
                    iSession.MaxRowsForSearch = 8000;
                    IManContents docs = db.SearchDocuments(msgSiteProperties, true);
                    iSession.MaxRowsForSearch = nMaxRows;

                    foreach (IManDocument msgSiteDoc in docs)
                    {
                        if (msgSiteDoc.Number > lastDoc)
                        {
                            // Save the lastdoc for that db
                            lastDoc = msgSiteDoc.Number;
                        }

                        string msgId = msgSiteDoc.GetAttributeValueByID(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imPROFILEATTR_MESSAGEID) == null ? "" : msgSiteDoc.GetAttributeValueByID(imProfileAttributeID.imPROFILEATTR_MESSAGEID).ToString();
                        if (msgId != "")
                        {
                            msgIDs.Add(msgId);
                        }
                    }

                    // If two databases share an upper-case name, Add throws here. The outer catch
                    // logs it, and ReturnDocNums stays equal to DocNums.
                    htTemp2.Add(dbKey, lastDoc.ToString());

                    try
                    {
                        // Both criteria are removed so the next database starts again from the
                        // MIME class filter alone. Exceptions from the removals are ignored.
                        msgSiteProperties.RemoveByAttribute(imProfileAttributeID.imPROFILEATTR_MODDATE);
                        msgSiteProperties.RemoveByAttribute(imProfileAttributeID.imPROFILEATTR_DOCNUM);
                    }
                    catch
                    {

                    }
                }

                //finally copy the htTemp2 into the returned array
                //this array will be used during next use
                ReturnDocNums = new string[htTemp2.Count];
                int pos = 0;
                foreach (string db in htTemp2.Keys)
                {

                   ReturnDocNums[pos] = db + "," + htTemp2[db];
                    pos++;
                }
            }
            catch (Exception e)
            {
				Log.Add(LogType.Error, "ERROR: " + e.Message +"\n\r\n\r" + e.StackTrace, "DMS.GetNewMessageIDs");
            }
            return msgIDs;
        }

		/// <summary>
		/// Searches all databases of every held session for documents whose message ID equals
		/// strMsgIds and returns their IDs, adding "" for a document without one. The row cap is
		/// set to 1000 for each session's search and restored after it. Any error stops the loop
		/// and returns what was collected so far.
		/// </summary>
		internal List<string> SearchMessageIds(string strMsgIds)
		{
			List<string> msgIDs = new List<string>();
			try
			{
				IManProfileSearchParameters msgSiteProperties = dms.CreateProfileSearchParameters();
				msgSiteProperties.Add(imProfileAttributeID.imPROFILEATTR_MESSAGEID, strMsgIds);

                foreach (IManSession iSession in sessions)
                {
                    ManStrings strings = new ManStringsClass();

                    IManWorkArea wa = null;
                    IManContents msgSiteDocs2 = null;

                    IManDatabases dbs = iSession.Databases;

                    foreach (IManDatabase db in dbs)
                    {
                        strings.Add(db.Name);
                    }

                    wa = iSession.WorkArea;
                    int nMaxRows = iSession.MaxRowsForSearch;
                    iSession.MaxRowsForSearch = 1000;
                    if (wa != null)
                    {
                        msgSiteDocs2 = wa.SearchDocuments(strings, msgSiteProperties, true);
                    }
                    iSession.MaxRowsForSearch = nMaxRows;

                    if (msgSiteDocs2 != null)
                    {
                        foreach (IManDocument msgSiteDoc in msgSiteDocs2)
                        {
                            string sMsgID = "";

                            object msgId = msgSiteDoc.GetAttributeValueByID(Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID.imPROFILEATTR_MESSAGEID);
                            if (msgId != null)
                            {
                                sMsgID = msgId.ToString();
                            }
                            else
                            {
                                sMsgID = "";
                            }

                            msgIDs.Add(sMsgID);
                        }
                    }
                }
			}
			catch (Exception e)
			{
				Log.Add(LogType.Error, "ERROR: " + e.Message +"\n\r\n\r" + e.StackTrace, "DMS.SearchMessageIds");
			}
			return msgIDs;
		}

        /// <summary>
        /// Searches one database for workspaces whose full-text name contains strQuery, wrapped in
        /// * wildcards, with up to 1000 rows. The list holds that single folder collection, or is
        /// empty if anything throws.
        /// </summary>
        internal List<IManFolders> SearchWorkspaces(string strQuery, IManDatabase oDB)
        {
			IManFolders folders = null;
            List<IManFolders> searchFolders = new List<IManFolders>();
			try
			{
                IManSession iSession = oDB.Session;
                IManWorkspaceSearchParameters parameters = dms.CreateWorkspaceSearchParameters();
                IManProfileSearchParameters profileSearchParameters = dms.CreateProfileSearchParameters();
                string strVal = "*" + strQuery + "*";
                parameters.Add(imFolderAttributeID.imFLDATTR_NAMEFULLTEXT, strVal); 
                ManStrings strings = new ManStringsClass();
                strings.Add(oDB.Name);
                
                 int nMaxRows = iSession.MaxRowsForSearch;
                iSession.MaxRowsForSearch = 1000;
                folders = iSession.SearchWorkspaces(strings, profileSearchParameters, parameters);
                iSession.MaxRowsForSearch = nMaxRows;

                searchFolders.Add(folders);
			}
			catch (Exception e)
			{
				Log.Add(LogType.Error, "ERROR: " + e.Message +"\n\r\n\r" + e.StackTrace, "DMS.SearchWorkspaces2");
			}
			return searchFolders;
        }

        /// <summary>
        /// Runs a full-text workspace search over the selected databases of every held session, or
        /// over the offsite store when bOffSite is true. Returns null when no databases are
        /// selected. SelectedDatabases must be set first, since a null selection throws into the
        /// catch and also gives null. Each session's row cap comes from the registry (100 when none
        /// was given) for its search and is restored afterwards.
        /// </summary>
        internal List<IManFolder> SearchWorkspaces(string strQuery, string languageKey, bool bOffSite)
        {
            List<IManFolder> searchedFolders = null;
            IManFolderSearchParameters parameters = null;
            IManProfileSearchParameters profileSearchParameters = null;

            try
            {
                

                if (m_strSelectedDBs.Count == 0)
                {
                    Log.Add(LogType.Error, "There are no selected database", "DMS.SearchWorkspaces");
                    return searchedFolders;
                }

                if (bOffSite == true)
                {
                    searchedFolders = SearchWorkspacesOffSite(strQuery, false);
                    return searchedFolders;
                }

                if (this.m_oOSLocalDMS != null)
                    m_oOSLocalDMS = null;

                IManFolders folders = null;
                searchedFolders = new List<IManFolder>();
                parameters = dms.CreateWorkspaceSearchParameters();
                profileSearchParameters = dms.CreateProfileSearchParameters();

                // Each configured character found in the query is wrapped in double quotes, e.g.
                // with '-' configured, a-b becomes a"-"b. The query is then put in parentheses
                // after FILE_TARGET:.
                foreach (char c in m_oReg.IndexerNonTangibleCharacters)
                {
                    if (strQuery.Contains(c.ToString()))
                    {
                        strQuery = strQuery.Replace(c.ToString(), string.Format("\"{0}\"", c));
                    }
                }
                string strVal = "(" + strQuery + ")";
                Log.Add(LogType.Debug, "Search for : " + strVal + "\n\r", "DMS.SearchWorkspaces");
                string strSearchCriteria = "FILE_TARGET: ";

                strSearchCriteria += strVal;
                profileSearchParameters.AddFullTextSearch(strSearchCriteria, 0);
                // A language key of "*", in any case, means no language filter.
                if(string.Compare(languageKey, "*", StringComparison.OrdinalIgnoreCase) != 0)
                    profileSearchParameters.Add(imProfileAttributeID.imPROFILEATTR_LANGUAGE, languageKey);

                int iSessions = this.sessions.Count;

                bool bCheck = false;
                
                string message = "All";

                // 1 selects every database and 0 only the listed ones. Any other value selects
                // every database only when the list contains "All".
                int curr = RegistryHandler.ReadALLAction();

                if (curr == 1)
                {
                    bCheck = true;
                }
                else if (curr == 0)
                {
                    bCheck = false;
                }
                else
                {
                    bCheck = m_strSelectedDBs.Contains(message);
                }

                foreach (IManSession iSession in this.sessions)
                {
                    ManStrings strings = new ManStringsClass();
                    IManDatabases dbs = iSession.Databases;

                    foreach (IManDatabase db in dbs)
                    {
                        if (bCheck == true)
                        {
                            strings.Add(db.Name);
                            continue;
                        }

                        
                        foreach (string dbName in m_strSelectedDBs)
                        {
                            string strDB = db.Name;
                            // With more than one session, a list entry may name a database as
                            // "name (alias)"; a bare name matches in any session.
                            if (iSessions > 1)
                            {
                                strDB = strDB + " (" + iSession.Alias + ")";
                            }
                            if (strDB == dbName || dbName == db.Name)
                            {
                                strings.Add(db.Name);
                                break;
                            }
                        }
                    }

                    //See if any selected DB is from this session
                    if (strings.Count == 0)
                    {
                        continue;
                    }

                    int nMaxRows = iSession.MaxRowsForSearch;
                    if (this.m_oReg == null)
                    {
                        iSession.MaxRowsForSearch = 100;
                    }
                    else
                    {
                        iSession.MaxRowsForSearch = m_oReg.getMaximumSearchResults();
                    }
                    folders = null;
                    try
                    {
                        // A failing search is logged and leaves folders null, so this session adds
                        // nothing and the loop moves to the next one.
                        folders = iSession.WorkArea.SearchProfiledFolders(strings, profileSearchParameters, parameters);
                    }
                    catch (Exception e)
                    {
                        Log.Add(LogType.Error, "ERROR: " + e.Message + "\n\r\n\r" + e.StackTrace, "DMS.SearchWorkspaces");
                    }
                    iSession.MaxRowsForSearch = nMaxRows;

                    if (folders != null && folders.Count > 0)
                    {
                        foreach (IManFolder folder in folders)
                        {
                            searchedFolders.Add(folder);
                        }
                    }
                    // The per-session database collection and name list are released on each pass;
                    // the shared search parameters are released once, in finally.
                    Marshal.ReleaseComObject(dbs);
                    Marshal.ReleaseComObject(strings);

                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: " + e.Message + "\n\r\n\r" + e.StackTrace, "DMS.SearchWorkspaces");
            }
            finally
            {
                if (parameters != null)
                {
                    Marshal.ReleaseComObject(parameters);
                }
                if (profileSearchParameters != null)
                {
                    Marshal.ReleaseComObject(profileSearchParameters);
                }
            }
            return searchedFolders;
        }

        /// <summary>
        /// Creates and initializes the offsite local store on first use and reuses it afterwards.
        /// Returns its results, or null on error.
        /// </summary>
        internal List<IManFolder> SearchWorkspacesOffSite(string strQuery, bool bExactMatch)
        {
            List<IManFolder> searchedFolders = null;
            try
            {
                if (this.m_oOSLocalDMS == null)
                {
                    m_oOSLocalDMS = new DalvaVel.OffsiteLocalDMS();
                    m_oOSLocalDMS.Initialize(Log);
                }
                if (this.m_oOSLocalDMS != null)
                    searchedFolders = this.m_oOSLocalDMS.SearchWorkspacesOffSite(strQuery, bExactMatch);
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: " + e.Message + "\n\r\n\r" + e.StackTrace, "DMS.SearchWorkspaces");
            }
            return searchedFolders;
        }

        /// <summary>
        /// Searches the selected databases of each held session for folders whose full-text name
        /// contains wsFolderName, keeping only workspace results. Database selection and the row
        /// cap follow the same rules as the online SearchWorkspaces. An error in one session's
        /// search is logged and the loop goes on; any other error ends the search and returns the
        /// folders found so far.
        /// </summary>
        public List<IManFolder> SearchFoldersEx(string wsFolderName, string strLangKey)
        {
			IManFolderSearchParameters folderProperties = null ;
			IManFolders folders = null;
            List<IManFolder> listFolders = new List<IManFolder>();
			try
			{
                Log.Add(LogType.Debug, "Search for - " + wsFolderName + "\n\r", "DMS.SearchFoldersEx");

                int iSessions = this.sessions.Count;

                bool bCheck = false;

                string message = "All";

                int curr = RegistryHandler.ReadALLAction();

                if (curr == 1)
                {
                    bCheck = true;
                }
                else if (curr == 0)
                {
                    bCheck = false;
                }
                else
                {
                    bCheck = m_strSelectedDBs.Contains(message);
                }

                foreach (IManSession iSession in this.sessions)
                {
                    ManStrings strings = new ManStringsClass();

                    IManDatabases dbs = iSession.Databases;

                    foreach (IManDatabase db in dbs)
                    {
                        if (bCheck == true)
                        {
                            strings.Add(db.Name);
                            continue;
                        }

                        foreach (string dbName in m_strSelectedDBs)
                        {
                            string strDB = db.Name;
                            if (iSessions > 1)
                            {
                                strDB = strDB + " (" + iSession.Alias + ")";
                            }
                            if (strDB == dbName || dbName == db.Name)
                            {
                                strings.Add(db.Name);
                                break;
                            }
                        }
                    }

                    //See if any selected DB is from this session
                    if (strings.Count == 0)
                    {
                        continue;
                    }

                    int nMaxRows = iSession.MaxRowsForSearch;
                    if (this.m_oReg == null)
                    {
                        iSession.MaxRowsForSearch = 100;
                    }
                    else
                    {
                        iSession.MaxRowsForSearch = m_oReg.getMaximumSearchResults();
                    }
                    
                    try
                    {
                        folderProperties = iSession.DMS.CreateFolderSearchParameters();
                        // A '*' in the term becomes '%' and the whole term is wrapped in '*', e.g.
                        // ab*c becomes *ab%c*.
                        wsFolderName = wsFolderName.Replace('*', '%');
                        wsFolderName = "*" + wsFolderName + "*";
                        folderProperties.Add(imFolderAttributeID.imFLDATTR_NAMEFULLTEXT, wsFolderName);
                        folders = iSession.WorkArea.SearchFolders(strings, folderProperties);
                    }
                    catch (Exception e)
                    {
                        Log.Add(LogType.Error, "ERROR: " + e.Message + "\n\r\n\r" + e.StackTrace, "DMS.SearchWorkspaces");
                    }

                    iSession.MaxRowsForSearch = nMaxRows;

                    if (folders != null && folders.Count > 0)
                    {
                        foreach (IManFolder folder in folders)
                        {
                            IManObjectType objectType = folder.ObjectType;
                            // Both workspace object types are accepted; any other folder is
                            // dropped.
                            if (objectType.SupportsType(imObjectType.imTypeWorkspace) || objectType.SupportsType(imObjectType.imTypeWorkspaceNRT))
                            {
                                listFolders.Add(folder);
                            }
                        }
                    }
                    else
                    {
                        Log.Add(LogType.Debug, "No Results found...", "DMS.SearchFoldersEx");
                    }
                    Marshal.ReleaseComObject(dbs);
                    Marshal.ReleaseComObject(strings);
                }
            }
			catch (Exception e)
			{
				Log.Add(LogType.Debug, "ERROR: " + e.Message + "\r\n", "DMS.SearchFoldersEx");
			}


            return listFolders;
        }

		/// <summary>
		/// Searches all databases of every held session for folders whose full-text name contains
		/// strQuery, and returns their names. A folder with no workspace adds "", so the list has
		/// one entry per result.
		/// </summary>
		internal List<string> SearchFolders(string strQuery)
		{
            List<string> listFolders = new List<string>();
			IManFolders folders = null;
			try
			{
				IManFolderSearchParameters folderProperties = dms.CreateFolderSearchParameters();
				IManProfileSearchParameters profileSearchParameters = dms.CreateProfileSearchParameters();
				string strVal = "*" + strQuery + "*";
				folderProperties.Add(imFolderAttributeID.imFLDATTR_NAMEFULLTEXT, strVal);

                foreach (IManSession iSession in this.sessions)
                {
                    ManStrings strings = new ManStringsClass();
                    IManDatabases dbs = iSession.Databases;

                    foreach (IManDatabase db in dbs)
                    {
                        strings.Add(db.Name);
                    }

                    int nMaxRows = iSession.MaxRowsForSearch;
                    iSession.MaxRowsForSearch = 1000;
                    folders = iSession.WorkArea.SearchProfiledFolders(strings, profileSearchParameters, folderProperties);
                    iSession.MaxRowsForSearch = nMaxRows;

                    if (folders != null)
                    {
                        foreach (IManFolder folder in folders)
                        {
                            string sFolderName = "";
                            IManWorkspace ws = folder.Workspace;
                            if (ws != null)
                            {
                                sFolderName = folder.Name;
                            }

                            listFolders.Add(sFolderName);
                        }
                    }
                }
			}
			catch (Exception e)
			{
				Log.Add(LogType.Error, "ERROR: " + e.Message + "\n\r\n\r" + e.StackTrace, "DMS.SearchWorkspaces");
			}
			return listFolders;
		}

        /// <summary>
        /// Splits the query into client and matter terms with ParseQuery, then searches all
        /// databases of every held session. It matches folders on RegistryHandler.Custom1 for the
        /// client and, when a matter was given, on RegistryHandler.Custom2 for the matter. Each
        /// session's non-empty result collection becomes one list entry.
        /// </summary>
        internal List<IManFolders> SearchFoldersByClientMatter(string strQuery)
        {
			IManFolders folders = null;
            List<IManFolders> listFolders = new List<IManFolders>();
            try
            {
                string sClient = "";
                string sMatter = "";

                ParseQuery(ref strQuery, ref sClient, ref sMatter);
                IManWorkspaceSearchParameters wsProperties = dms.CreateWorkspaceSearchParameters();

                IManProfileSearchParameters profileSearchParameters = dms.CreateProfileSearchParameters();
                profileSearchParameters.Add(RegistryHandler.Custom1, sClient);

                if (sMatter.Length > 0)
                {
                    profileSearchParameters.Add(RegistryHandler.Custom2, sMatter);
                }
                string strVal = "*" + strQuery + "*";
                
                foreach (IManSession iSession in this.sessions)
                {
                    ManStrings strings = new ManStringsClass();
                    IManDatabases dbs = iSession.Databases;

                    foreach (IManDatabase db in dbs)
                    {
                        strings.Add(db.Name);
                    }

                    int nMaxRows = iSession.MaxRowsForSearch;
                    iSession.MaxRowsForSearch = 1000;
                    folders = iSession.WorkArea.SearchProfiledFolders(strings, profileSearchParameters, wsProperties);
                    iSession.MaxRowsForSearch = nMaxRows;

                    if (folders != null && folders.Count > 0)
                    {
                        listFolders.Add(folders);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: " + e.Message + "\n\r\n\r" + e.StackTrace, "DMS.SearchWorkspaces");
            }

            return listFolders;
        }
        /// <summary>
        /// Splits on space, comma and hyphen and adds a trailing * to each term: "ACME 1001" gives
        /// client ACME* and matter 1001*, while "ACME" sets only the client. Empty pieces count, so
        /// "ACME, 1001" splits into ACME, an empty piece and 1001, giving matter *. An empty query
        /// gives client *.
        /// </summary>
        private void ParseQuery(ref string strQuery, ref string strClient, ref string strMatter)
        {
            char[] strDelim = { ' ', ',', '-' };
            string[] newQueryTerm = strQuery.Split(strDelim);
            if (newQueryTerm.Length >= 2)
            {
                strClient = newQueryTerm[0] + "*";
                strMatter = newQueryTerm[1] + "*";
                return;
            }
            else if (newQueryTerm.Length == 1)
            {
                strClient = newQueryTerm[0] + "*";
            }
        }

        /// <summary>
        /// Looks up a folder by its ID in the way the app mode allows: mode 1 asks the DMS object,
        /// and mode 2 asks the offsite local store, created on first use. Mode 0 gives null. An
        /// empty ID gives null, and errors are logged and give null.
        /// </summary>
        internal IManFolder GetObjectByID(string strID)
        {
			IManFolder folder = null;

			try
			{
                if (string.IsNullOrEmpty(strID))
                {
                    return null;
                }

                if (dms == null)
                {
                    dms = new Com.Jaldenex.WorkSite.weldaVo.ManDMSClass();
                }
           
                int appMode = this.GetAppModeEx();
                if (1 == appMode)
                {
                    folder = (IManFolder)dms.GetObjectBySID(strID);
                }
                else if (2 == appMode)
                {
                    //DO OFFSITE STUFF
                    if (this.m_oOSLocalDMS == null)
                    {
                        m_oOSLocalDMS = new DalvaVel.OffsiteLocalDMS();
                        m_oOSLocalDMS.Initialize(Log);
                    }
                    if (m_oOSLocalDMS != null)
                        folder = this.m_oOSLocalDMS.GetFolderBySID(strID);
                }
			}
			catch (Exception e)
			{
				Log.Add(LogType.Error, "ERROR: " + e.Message +"\n\r" + e.StackTrace, "DMS.GetObjectByID");
			}

			return folder;
		}

		/// <summary>
		/// Returns the document for an ID, following a document shortcut to its target. Each of
		/// these gives null: no DMS object, an empty ID, an object that is neither document nor
		/// shortcut (the cast throws and is logged), or a shortcut whose target does not resolve.
		/// </summary>
		internal IManDocument GetDocumentByID(string strID)
		{
			IManDocument document = null;
            try
            {
                if (String.IsNullOrEmpty(strID) || dms == null)
                {
                    return null;
                }
                
                IManObject objResult = (IManObject)dms.GetObjectByID(strID);

                if (objResult != null)
                {
                    IManObjectType type = (IManObjectType)objResult.ObjectType;
                    if (imObjectType.imTypeDocumentShortcut == type.ObjectType)
                    {
                        IManContentShortcut cs = (IManContentShortcut)objResult;
                        if (cs != null)
                        {
                            IManContent resolved = (IManContent)cs.Resolve();
                            if (resolved != null)  // will be null if the Q-Doc related to the Q-Shortcut is deleted.
                            {
                                document = (IManDocument)resolved;
                            }
                        }
                    }
                    else
                    {
                        document = (IManDocument)objResult;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "ERROR: " + e.Message + "\n\r" + e.StackTrace, "DMS.GetDocumentByID");
            }

			return document;
		}

		/// <summary>
		/// Takes the text between "session:" and the next ':' in the moniker, and reports whether
		/// it occurs anywhere in strSessions. E.g. "x!session:SRV1:y" checked against "SRV1;SRV2;"
		/// gives true. The test is a plain substring match, so "SRV" would also be found in that
		/// list. A moniker lacking either marker gives false.
		/// </summary>
		private bool IsValidSession(string strSessions, string strMoniker)
		{
			int curr = -1;
			string str = "";

			string match = "session:";

            int moveIndex = strMoniker.IndexOf(match);
			if (moveIndex != -1) 
			{
                int startIndex = moveIndex + match.Length;
				int endIndex = strMoniker.IndexOf( ':', startIndex);
				
				if (endIndex != -1) 
				{
                    str = strMoniker.Substring( startIndex, endIndex -startIndex );
				}
			}

			if (str != "") 
			{
				curr = strSessions.IndexOf( str );
			}

			if (curr != -1)
			{       
				return true;
			}

			return false;
		}

		//Remove all the databases corresponding to the server in the sessionlist
		//this is required when we switch to a different server using the settings functionality
		internal void RemoveSession(string serverName)
		{
			// Finds the first held session whose alias equals serverName exactly; this compare is
			// case-sensitive, unlike GetInstance. Its databases leave databases and are released,
			// a connected session is logged out, and the session is removed and released. The
			// break stops the enumeration right after sessions changes, because continuing a
			// foreach over a modified List throws. Any error is swallowed.
			try
			{
                foreach (IManSession iSession in sessions)
                {
                    if (iSession.Alias == serverName)
                    {
                        foreach (IManDatabase db in iSession.Databases)
                        {
                            if (databases.Contains(db))
                            {
                                databases.Remove(db);
                            }
                            Marshal.ReleaseComObject(db);
                        }
                        if (iSession.Connected)
                        {
                            iSession.Logout();
                        }
                        sessions.Remove(iSession);
                        Marshal.ReleaseComObject(iSession);
                        break;
                    }
                }
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the password of the first DMS session whose server name matches exactly, or ""
		/// when none matches, dms is null or anything throws. Each enumerated session wrapper is
		/// released as the loop passes it.
		/// </summary>
		public string GetPassword(string sServer)
		{
			string sPassword = "";
			try
			{
                foreach (IManSession s in dms.Sessions)
                {
                    if (s.ServerName == sServer)
                    {
                        sPassword = s.Password;
                        Marshal.ReleaseComObject(s);
                        break;
                    }
                    Marshal.ReleaseComObject(s);
                }
			}
			catch
			{}
			return sPassword;
		}

		/// <summary>
		/// Same pattern as GetPassword, returning the user ID instead.
		/// </summary>
		public string GetUserID(string  sServer)
		{
			string sUserID = "";
			try
			{
				foreach( IManSession s in dms.Sessions )
				{
					if(s.ServerName == sServer)
					{
						sUserID = s.UserID;
						Marshal.ReleaseComObject(s);
						break;
					}
					Marshal.ReleaseComObject(s);
				}
			}
			catch
			{}
			return sUserID;
		}

		#region Connection retry scenario handling
        /// <summary>
        /// Quick way to determine conenctivity to the server
        /// </summary>
        public List<string> CheckConnectivity()
        {
            // Probes each held session with a user search in its preferred database and returns
            // the names of the servers that answered. A COM error with the one code checked here
            // still counts as reachable. Any other COM error marks the server, and marked servers
            // are removed with RemoveSession only after the loop, because removing inside the
            // foreach would change the list being enumerated. A non-COM exception ends the probing
            // and skips the removals.
            List<string> serverCollection = new List<string>();
            try
            {
                List<String> bad = new List<String>();
                foreach (IManSession s in this.sessions)
                {
                    try
                    {
                        IManUsers users = s.PreferredDatabase.SearchUsers("WSAdmin", imSearchAttributeType.imSEARCHATTR_NAME_CODE, true);
                        if (users != null)
                        {
                            serverCollection.Add(s.ServerName);
                        }

                        Marshal.ReleaseComObject(users);
                    }
                    catch (COMException exp)
                    {
                        if (exp.ErrorCode == -2147211972)
                        {
                            serverCollection.Add(s.ServerName);
                        }
                        else
                        {
                            //remove it from the session
                            bad.Add(s.ServerName);
                        }
                    }
                }

                foreach (string sServer in bad)
                {
                    RemoveSession(sServer);
                }
            }
            catch
            {
            }

            return serverCollection;
        }
		#endregion
			
		/// <summary>
		/// Selection dialog OK callback: stores the name of the database chosen in the dialog,
		/// which CustDatabase exposes. Failures are logged.
		/// </summary>
		private void CustomLookup_PostOnOK(object pInterface)
		{   
			try
			{
				SelectionDlg m_customLookup = (SelectionDlg) pInterface;
				custDB = ((IManDatabase)(object)m_customLookup.Database).Name;
			}
			catch(Exception e)
			{
				Log.Add(LogType.Error, "ERROR: DMS.CustomLookup_PostOnOK -" + e.Message + "-" + e.StackTrace, "DMS");
			}
		}

		/// <summary>
		/// Selection dialog cancel callback. Each CustomLookup clears the flag again at its start.
		/// </summary>
		private void CustomLookup_Cancel(object pInterface)
		{   
			cancel = true;
		}

		/// <summary>
		/// Returns the last assigned session while it is connected, otherwise the first connected
		/// session in sessions, otherwise null.
		/// </summary>
		public IManSession Session
		{
			get 
			{ 
				if(session != null && session.Connected)
				{
					return session;
				}

				foreach(IManSession sessionObj in sessions)
				{
					if(sessionObj.Connected)
					{
						return sessionObj;
					}
				}

				return null;
			}
			set
			{
				session = value;
			}
		}

		/// <summary>
		/// Returns the live list, so changes callers make affect this object; AddSession adds to it
		/// through this property.
		/// </summary>
		public List<IManSession> Sessions
		{
			get
			{
				return sessions;
			}
		}

		public IManDMS GetDMS
		{
			get
			{
				return dms;
			}
		}

        /// <summary>
        /// Creates the offsite DMS object on first use through GetOffSiteSession. It stays null
        /// when offsite is not installed or creation fails.
        /// </summary>
        public IManDMS GetOffSiteDMS()
        {
            if (m_oOffSiteIManDMS == null)
                GetOffSiteSession("");

            return m_oOffSiteIManDMS;
        }

        /// <summary>
        /// Copies the offsite DMS sessions into a new list, creating the offsite object first if
        /// needed; the local list hides the field of the same name. Errors are logged, and the
        /// sessions copied so far are returned.
        /// </summary>
        public List<IManSession> GetOffSiteSessions()
        {
            List<IManSession> sessions = new List<IManSession>();
            try
            {
                if (m_oOffSiteIManDMS == null)
                    GetOffSiteSession("");

                if (m_oOffSiteIManDMS != null)
                {
                    foreach (IManSession os in m_oOffSiteIManDMS.Sessions)
                    {
                        sessions.Add(os);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception - " + e.Message + e.StackTrace, "GetOffSiteSessions");
            }

            return sessions;
        }

        /// <summary>
        /// Creates the offsite DMS object and returns one of its sessions: the named one, or the
        /// first (1-based) when serverName is null or empty. Returns null when offsite is not
        /// installed, when the object has no sessions, or on error. The object stays in
        /// m_oOffSiteIManDMS even when no session is returned.
        /// </summary>
        public IManSession GetOffSiteSession(string serverName)
        {
			IManSession session = null;
			try
			{
                //If Offsite.exe is not installed, just return null, so that WSDM code doesnt get invoked.
                if (!RegistryHandler.IsOffSiteInstalled())
                {
                    return session;
                }

                object oRetVal = null;
                // With throwOnError true, an unregistered ProgID throws into the catch. The
                // assembly-file fallback below runs only when CreateInstance returns null.
                Type iType = Type.GetTypeFromProgID("Com.Jaldenex.MobileMode.DMS.1", true);

                if (iType != null)
                {
                    oRetVal = Activator.CreateInstance(iType);
                }
                if (oRetVal != null)
                {
                    m_oOffSiteIManDMS = oRetVal as IManDMS;
                }
                else
                {
                    oRetVal = Activator.CreateInstanceFrom(RegistryHandler.GetInstallPath()+"MobileMode.dll", "Com.Jaldenex.MobileMode.DMS");
                    ObjectHandle handle = oRetVal as ObjectHandle;
                    if (handle != null)
                    {
                        m_oOffSiteIManDMS = handle.Unwrap() as IManDMS;
                    }
                }
                if (m_oOffSiteIManDMS != null && m_oOffSiteIManDMS.Sessions.Count > 0)
                {
                    if (!string.IsNullOrEmpty(serverName))
                    {
                        session = m_oOffSiteIManDMS.Sessions.ItemByName(serverName);
                    }
                    else
                    {
                        session = m_oOffSiteIManDMS.Sessions.ItemByIndex(1);
                    }

                }
            }
            catch (Exception e)
            {
                // Log is null if the constructor was given null, so it is checked before use.
                if(Log!=null)
                    Log.Add(LogType.Error, "Exception - " + e.Message + e.StackTrace, "DMS.GetOffSiteSession");
            }


            return session;
        }

        /// <summary>
        /// Refreshes m_nAppMode as a side effect.
        /// </summary>
        public bool IsOffSite()
        {
            bool offSite = false;

            if (GetAppModeEx() == 2)
            {
                offSite = true;
            }

            return offSite;
        }
        /// <summary>
        /// Static check for callers without an instance.
        /// </summary>
        public static bool IsOffSiteMode()
        {
            return GetAppModeEx2() == 2;
        }
        /// <summary>
        /// Starts with refresh on and discards the flags the command returns.
        /// </summary>
        public static IManFolder GetDefaultFolder(ref IManFolder oFolder)
        {
            bool bRefresh = true;
            return GetDefaultFolder(ref oFolder, ref bRefresh);
        }
        public static IManFolder GetDefaultFolder(ref IManFolder oFolder, ref bool bRefresh)
        {
            bool bMultipleDefaultFolders = false;
            return GetDefaultFolder(ref oFolder, ref bRefresh, ref bMultipleDefaultFolders);
        }
        /// <summary>
        /// Runs the default-email-folder command with oFolder as the destination, and returns the
        /// folder it proposes or null. bRefresh and bMultipleDefaultEmailFolders are overwritten
        /// from the context when the command sets them, and left as passed otherwise. The proposed
        /// folder is read only when bRefresh ends up true. Logging goes through the static
        /// Debug.Log because there is no instance, and both COM objects are released in finally.
        /// </summary>
        public static IManFolder GetDefaultFolder(ref IManFolder oFolder, ref bool bRefresh, ref bool bMultipleDefaultEmailFolders)
        {
            IManFolder oTmpFolder = null;
            Interop.quadeZo.GetDefaultEmailFolderCmd GDEFCom = null;
            Interop.quadeZo.IContextItems GDEFContext = null;
            try
            {
                string contextItemIn = "DestinationObject";
                string contextItemOut = "NewDestinationObject";

                GDEFCom = new Interop.quadeZo.GetDefaultEmailFolderCmdClass();
                GDEFContext = new ContextItemsClass() as Interop.quadeZo.IContextItems;
                GDEFContext.Add(contextItemIn, oFolder);
                GDEFCom.Initialize(GDEFContext);
                GDEFCom.Update();
                GDEFCom.Execute();
                try
                {
                    bRefresh = (bool)GDEFContext.Item("IManExt.Refresh");
                }
                catch
                { }

                try
                {
                    bMultipleDefaultEmailFolders = (bool)GDEFContext.Item("quadeZo.MultipleDefaultFolders");
                }
                catch
                { }

                object objRetVal = null;
                try
                {
                    if (bRefresh)
                    {
                        objRetVal = GDEFContext.Item(contextItemOut);
                    }
                }
                catch
                {
                    objRetVal = null;
                }

                if (objRetVal != null)
                {
                    oTmpFolder = (IManFolder)objRetVal;
                }
                else
                {
                    //There is no default folder or there are multiple default folders and the user cancelled
                    Debug.Log.Add(LogType.Warn, "Selected Workspace doesn't have a default folder or there are multiple default folders and the user cancelled the folder selction opration", "DMS.GetDefaultFolder");
                }
            }
            catch (Exception e)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + e.Message, "GetDefaultFolder");
            }
            finally
            {
                try
                {
                    if (GDEFContext != null)
                    {
                        Marshal.ReleaseComObject(GDEFContext);
                        GDEFContext = null;
                    }
                    if (GDEFCom != null)
                    {
                        Marshal.ReleaseComObject(GDEFCom);
                        GDEFCom = null;
                    }

                }
                catch
                { }

            }

            return oTmpFolder;
        }


		/// <summary>
		/// Throws NullReferenceException when no session is connected, because Session then returns
		/// null.
		/// </summary>
		public string UserID
		{
			get
			{
				return Session.UserID;
			}
		}

		/// <summary>
		/// Returns the live list. LogOut replaces it with a new list, so a reference taken earlier
		/// does not see later logins.
		/// </summary>
		public ArrayList Databases
		{
			get
			{
				return databases;
			}
		}

		/// <summary>
		/// Current database; logins overwrite it with a session's preferred database.
		/// </summary>
		public IManDatabase Database
		{
			get
			{
				return database;
			}
			set
			{
				database = value;
			}

		}

		public string CustDatabase
		{
			get
			{
				return custDB;
			}
		}

		/// <summary>
		/// True when AddSession last used the login command, false after a trusted login. The
		/// offsite path leaves it unchanged.
		/// </summary>
		public bool UsedLoginCmd
		{
			get
			{
				return usedLoginCmd;
			}
		}

        /// <summary>
        /// Write-only. It must be set before the selected-database searches, which read it without
        /// a null check.
        /// </summary>
        public System.Collections.ArrayList SelectedDatabases
        {
            set
            {
                m_strSelectedDBs = value;
            }
        }
	}

    #region Event argument classes
    public partial class SessionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Outcome passed to SessionsChanged handlers.
        /// </summary>
        bool bResult;
        public SessionChangedEventArgs(bool bResult)
            : base()
        {
            this.bResult = bResult;
        }

        public bool Result
        {
            get { return bResult; }
            set { bResult = value; }
        }
    }
    #endregion

}
