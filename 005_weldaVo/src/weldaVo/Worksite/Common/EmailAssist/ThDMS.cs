/*
 * Logs into document management servers through one shared DMS object, records each server's
 * database names and duplicate-detection type, and files Outlook messages as new documents checked
 * into a chosen folder. Login must run first: it creates m_spDms and fills m_vSessions, whose
 * entries line up by position with m_spDms.Sessions, and GetDatabase and IsMsgFiled read both.
 * ImportToWorkSite saves the message to a temporary file and builds the new document's profile in
 * layers: fixed values, the default e-mail profile, folder or workspace values, then message
 * fields. It then applies security and checks the file in, with SetProfileAttribute doing the
 * attribute writes. LogOut ends all sessions and releases the DMS object so the next Login starts
 * fresh.
 */
#region -- using ------------------------------------------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.ServiceModel;

using Com.Jaldenex.WorkSite.weldaVo;
using IManExt = Com.Jaldenex.Worksite.iManExt;

using WorkSiteEmailManagement;


#endregion -- using ------------------------------------------------------------------------------------------------------

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// Holds the DMS sessions and files e-mail messages into the DMS
    /// </summary>
    class ThDMS
    {
        /// <summary>
        /// Shared DMS root object. Either login path creates it lazily when it is null, GetDatabase
        /// and IsMsgFiled read it, and LogOut releases it and sets it back to null.
        /// </summary>
        public IManDMS m_spDms = null;
        /// <summary>
        /// The private login helpers set this to true once a session reports itself connected, and
        /// the public Login sets it when it records at least one session. LogOut always resets it
        /// to false. While it is true and the server count matches the open sessions, the public
        /// Login returns at once.
        /// </summary>
        public bool m_bLogin = false;
        /// <summary>
        /// Optional logger passed to the constructor; AddToLog writes to it only when it is not
        /// null.
        /// </summary>
        private Debug Log;


        /// <summary>
        /// A list of structures. Each entry contains server info and database
        /// names for the session we are logged into
        /// </summary>
        public List<_TheSession> m_vSessions = new List<_TheSession>(); 

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="Log"></param>
        public ThDMS(Debug Log)
        {
            // A null logger is accepted here; messages sent through AddToLog are then dropped.
            this.Log = Log;
        }

        /// <summary>
        /// Adds a message to the log if the debug object is not null
        /// </summary>
        /// <param name="LogLevel"></param>
        /// <param name="S1"></param>
        /// <param name="S2"></param>
        private void AddToLog(LogType LogLevel, string S1, string S2)
        {
            if (null != Log)
                Log.Add(LogLevel, S1, S2);
        }

        /// <summary>
        /// Sent as the ProductKey context item by both Login(string) and TrustedLogin when they
        /// build the connect command.
        /// </summary>
        private const string PRODUCT_KEY_O2K  = "D4B8BD30-6619-11d3-80B4-00C04F610DBB";

        /// <summary>
        /// Gets the database
        /// </summary>
        /// <param name="sDbName">Default Datastore name from File Management registry settings - possibly an alias</param>
        /// <param name="firmID">This will be an empty string unless we are on a wow64 machine, we need this
        /// to create the key that will fetch an alias if there is one in HKLM </param>
        /// <param name="spDatabase"></param>
        /// <returns></returns>
        public bool GetDatabase(string sDbName, string firmID, out IManDatabase spDatabase)
        {
            // Searches the sessions in order and returns the first database whose name matches
            // sDbName, ignoring case, either directly or through a registry alias. When nothing
            // matches, spDatabase stays null and the result is false.
            bool bRc = false;
            spDatabase = null;
            int i, j;
            IManSession spSession = null;
            IManSessions spSessions = null;
            IManDatabase spDatabaseX = null;
            IManDatabases spDatabases = null;

            // Only as many DMS sessions as m_vSessions holds are searched, so the count recorded
            // by Login bounds the search; an empty list skips the loop and returns false.
            int nSessions = m_vSessions.Count; 
 
            AddToLog(LogType.Verbose,"Entering","ThDMS.GetDatabase");
            try
            {
                // The !bRc test ends the outer loop after a match, because the break further down
                // leaves only the inner database loop.
                for (i=0; (!bRc && (i < nSessions)); i++)
                {
                    // The session collection is fetched again on each pass and released at the end
                    // of that pass. Session indexes are 1-based, so entry i of m_vSessions maps to
                    // index i + 1.
                    spSessions = m_spDms.Sessions; 
                    if (null != spSessions)
                    {
                        spSession = spSessions.get_ItemByIndex(i + 1);
                        if (null != spSession)
                        {
                            spDatabases = spSession.Databases;
                            if (null != spDatabases)
                            {
                                // Database indexes are 1-based, running from 1 to Count inclusive.
                                for (j = 1; j <= spDatabases.Count; j++ )
                                {
                                    spDatabaseX = spDatabases.get_ItemByIndex(j);
                                    if (null != spDatabaseX)
                                    {
                                        string SpDatabaseName = spDatabaseX.Name.ToUpper();
                                        string DefaultDbNameUpper = sDbName.ToUpper();
                                        // When the direct names differ, the alias key is built
                                        // from firmID, a dash and the unmodified sDbName. For
                                        // example, firmID F1 and sDbName Active look up F1-Active,
                                        // and the upper-cased alias result is compared with this
                                        // database's name. The lookup is repeated for each
                                        // database that does not match directly.
                                        if (SpDatabaseName != DefaultDbNameUpper)
                                        {
                                            // maybe we are using Database aliases
                                            DefaultDbNameUpper = RegistryHandler.GetDBNameFromAlias(firmID + "-" + sDbName).ToUpper();
                                        }

                                        if (SpDatabaseName == DefaultDbNameUpper)
                                        {
                                            // sDbName is updated only for the log message below;
                                            // the caller's string is unaffected because the
                                            // parameter is passed by value.
                                            sDbName = DefaultDbNameUpper;
                                            // An extra reference is taken on the object handed
                                            // back, and the loop variable is then cleared so the
                                            // finally block does not release the returned
                                            // database; the caller owns that reference.
                                            spDatabase = spDatabaseX;

                                            // See VIP 01600628E : Release make memory not been release instead copy out reference
                                            Marshal.AddRef(Marshal.GetIUnknownForObject(spDatabase));
                                            Marshal.Release(Marshal.GetIUnknownForObject(spDatabaseX));
                                            spDatabaseX = null;

                                            AddToLog(LogType.Verbose, "Found the Database " + sDbName, "ThDMS.GetDatabase");
                                            bRc = true;
                                            // Leaves the database loop; the outer loop condition
                                            // then stops because bRc is now true.
                                            break;
                                        }

                                        // See VIP 01600628E : Release make memory not been release instead copy out reference
                                        Marshal.Release(Marshal.GetIUnknownForObject(spDatabaseX));
                                        // Nulling each released object keeps the finally block
                                        // from releasing it again. Only objects still held when an
                                        // exception escapes mid-loop are released there.
                                        spDatabaseX = null;
                                    }
                                }
                            }
                            // See VIP 01600628E : Release make memory not been release instead copy out reference
                            Marshal.Release(Marshal.GetIUnknownForObject(spDatabases));
                            spDatabases = null;
                        }
                        // See VIP 01600628E : Release make memory not been release instead copy out reference
                        Marshal.Release(Marshal.GetIUnknownForObject(spSession));
                        spSession = null;
                    }
                    // See VIP 01600628E : Release make memory not been release instead copy out reference
                    Marshal.Release(Marshal.GetIUnknownForObject(spSessions));
                    spSessions = null;
                }
            }
            finally
            {
                // Runs after success and after an exception. Anything still referenced at that
                // point is released here. Exceptions are not caught, so they still reach the
                // caller after this cleanup.
                AddToLog(LogType.Verbose, "Releasing Database, spDatabases,spSession, and spSessions", "ThDMS.GetDatabase");
                if (null != spDatabaseX)
                    Marshal.ReleaseComObject(spDatabaseX);
                if (null != spDatabases)
                    Marshal.ReleaseComObject(spDatabases);
                if (null != spSession)
                    Marshal.ReleaseComObject(spSession);
                if (null != spSessions)
                    Marshal.ReleaseComObject(spSessions);
            }
            AddToLog(LogType.Verbose, "returning bRc=" + bRc, "ThDMS.GetDatabase");
            return bRc;
        }


        /// <summary>
        /// Opens a connection to the Sessions in the list of servers
        /// </summary>
        /// <param name="vsServers"></param>
        /// <returns></returns>
        public bool Login(ref List<ThServers> vsServers)
        {
            // Opens sessions only for servers beyond those already open. Entries of vsServers are
            // matched to existing sessions by position, so the list must keep earlier servers at
            // the same indexes. Details of new sessions are collected in spSess, which replaces
            // m_vSessions only when it holds at least one entry. Errors are logged, and the
            // current m_bLogin is returned.
            IManSessions spSessions = null; 
            IManSession spSession = null; 
            IManAdditionalProperty spDupDetect = null;
            IManAdditionalProperty spDupDetectType = null;
            IManDatabases spDatabases = null;
            IManDatabase spDb = null;

            int i=0;
            int j=0;
            int nPrevCountofSessions = 0;
            
            _TheSession spCurSess = new _TheSession();
            List<_TheSession> spSess = new List<_TheSession>();

            try
            {
                // Create a new Object
                if (null == m_spDms)
                {
                    // The same DMS object is reused by Login(string) and TrustedLogin, which each
                    // create one only if none exists yet.
                    m_spDms = new ManDMSClass();
                    AddToLog(LogType.Error, "Creating the new DMS object", "ThDMS.Login");
                }
                
                // Get the session collection
                spSessions = m_spDms.Sessions; 
                if(null == spSessions)
                {
                    // Thrown so that the COMException handler below logs it; the method then
                    // returns the current m_bLogin.
                    throw new COMException("The Sessions object==null");
                }

                // Early exit when already logged in and every requested server has a session. The
                // finally block still releases spSessions. For example, 2 servers and 2 open
                // sessions return true without running any login command.
                if (true == m_bLogin && vsServers.Count == spSessions.Count)
                {
                    return true;
                }

                // Carries over the recorded entries for sessions already open. This assumes
                // m_vSessions lists them in the same order and count as m_spDms.Sessions.
                for (i=0; i < spSessions.Count; i++)
                {
                    spSess.Add((_TheSession)m_vSessions[i]);
                }

                nPrevCountofSessions = spSess.Count;

                // Starts after the carried-over entries. With 1 open session and 3 servers, only
                // the servers at indexes 1 and 2 are logged into.
                for (i= nPrevCountofSessions; i < vsServers.Count; i++)
                {
                    
                    // A non-empty stored password selects the login helper that runs the command
                    // with its UI suppressed; an empty one selects the trusted login helper.
                    if (vsServers[i].sPassword.Length > 0)
                    {
                        spSession = this.Login(vsServers[i].sServerName);
                        AddToLog(LogType.Verbose, "Session: " + vsServers[i].sServerName +
                            ", Logged in as " + vsServers[i].sUserID, "ThDms.Login");
                    }
                    else
                    {
                        spSession = this.TrustedLogin(vsServers[i].sServerName);
                        AddToLog(LogType.Verbose, "Session: " + vsServers[i].sServerName +
                            ",  Using trusted login", "ThDms.Login");
                    }
                    // process it
                    if (null != spSession)
                    {
                        // Nothing is recorded for a server whose helper returned null.
                        spCurSess = new _TheSession();
                        // The server name is taken from the session rather than from vsServers;
                        // IsMsgFiled later matches entries to a database's session by this exact
                        // name.
                        spCurSess.m_sServerName = spSession.ServerName;
                        spDatabases = spSession.Databases;
                        // Records the name of every database in the session, using 1-based
                        // indexes.
                        for (j = 1; j <= spDatabases.Count; j++)
                        {
                            spDb = spDatabases.get_ItemByIndex(j);
                            spCurSess.m_vDatabases.Add(spDb.Name);
                        }

                        // Defaults to 0 when no setting is found or the value is not numeric.
                        // IsMsgFiled treats 0 as a search of the filing database only.
                        spCurSess.m_nDupDetectionType = 0;
                        bool bDupDetectEnabled = false;
                        spDupDetect = spSession.ConfigurationData.ItemByName("Server-Side Duplicate Detection");
                        if (null != spDupDetect)
                        {
                            string val = spDupDetect.Value;
                            val = val.ToUpper();
                            // Detection counts as enabled only for Y or 1, compared after
                            // upper-casing, so a lower-case y also counts. Any other value, or a
                            // missing setting, leaves it disabled.
                            bDupDetectEnabled = (("Y" == val) || ("1" == val));
                            // See VIP 01600628E : Release make memory not been release instead copy out reference
                            Marshal.ReleaseComObject(spDupDetect);
                            spDupDetect = null;
                        }
                        
                        // Which configuration item supplies the detection type depends on whether
                        // server-side detection is enabled.
                        if (true == bDupDetectEnabled)
                        {
                            AddToLog(LogType.Verbose, "Server Side Duplicate Detection is enabled on " + spCurSess.m_sServerName,
                                "ThDms.Login");
                            spDupDetectType = spSession.ConfigurationData.ItemByName("Server-Side Duplicate Detection Type");
                        }
                        else
                        {
                            AddToLog(LogType.Verbose, "Server Side Duplicate Detection is not enabled on " + spCurSess.m_sServerName,
                                "ThDms.Login");
                            spDupDetectType = spSession.ConfigurationData.ItemByName("Duplicate Detection Type");
                        }

                        if (null != spDupDetectType)
                        {
                            int nType = 0;
                            
                            // A non-numeric value fails TryParse and leaves the type at 0.
                            if (Int32.TryParse(spDupDetectType.Value, out nType))
                            {
                                spCurSess.m_nDupDetectionType = nType;
                            }

                            // See VIP 01600628E : Release make memory not been release instead copy out reference
                            Marshal.ReleaseComObject(spDupDetectType);
                            spDupDetectType = null;
                        }
                        AddToLog(LogType.Verbose, string.Format("Duplicate Detection type on {0} is {1}",spCurSess.m_sServerName, 
                            spCurSess.m_nDupDetectionType.ToString()), "ThDms.Login");
                        spSess.Add(spCurSess);
                    }
                }
                // The list is swapped in only when non-empty, so a run that records nothing leaves
                // the earlier list and the login flag as they were.
                if (spSess.Count > 0)
                {
                    m_vSessions = spSess;
                    m_bLogin = true;
                }
            }
            catch (COMException ce)
            {
                AddToLog(LogType.Error, "ComException: " + ce.Message, "ThDMS.Login");
            }
            catch (Exception e) 
            {
                AddToLog(LogType.Error,"Error: " + e.Message + e.StackTrace, "ThDMS.Login");
            }
            finally
            {
                // Releases the session collection, the last session handled in the loop, and that
                // session's database collection.
                if (null != spDatabases)
                    Marshal.ReleaseComObject(spDatabases);
                if (null != spSession)
                    Marshal.ReleaseComObject(spSession);
                if (null != spSessions)
                    Marshal.ReleaseComObject(spSessions);
            }
           
            // Returns the flag, not whether this call opened anything. A flag that was already
            // true from an earlier call stays true even if every new login failed.
            return m_bLogin;
        }


         /// <summary>
        /// Logs into the specified server.
         /// </summary>
         /// <param name="server">The server we want to log into</param>
         /// <returns>A Session</returns>
         private IManSession Login( string server )
         {
             // Runs the connect command for one server with command UI suppressed and returns the
             // session only when it is connected. Any exception is logged and yields null.
             IManSession spManSession = null;
             
             try{
                 // Create a new Object
                 if (null == m_spDms)
                 {
                     m_spDms = new ManDMSClass(); 
                 }

                 // The command takes the selected server names as a string array, which here holds
                 // the single requested server.
                 string[] sSessionNames = new string[1];
                 sSessionNames[0] = server;

                 IManExt.ContextItems spNRTContext = new IManExt.ContextItemsClass();
                 IManExt.RSDMSCmd spCmd = new IManExt.RSDMSCmdClass();

                //need to add SelectedNRTSessionNames as string[1]
                 spNRTContext.Add("SelectedNRTSessionNames", sSessionNames);
                 spNRTContext.Add("NRTDMS", m_spDms);
                 spNRTContext.Add("ParentWindow", null);
                 spNRTContext.Add("IManExt.RSDMSCmd.DisregardAutoLoginSetting", true);
                 spNRTContext.Add("ProductKey",PRODUCT_KEY_O2K);
                 spNRTContext.Add("IManExt.OpenCmd.NoCmdUI", true);
                 // The command is initialised with the context, updated, and then always executed.
                 // TrustedLogin differs here: it skips Execute when Status is 1.
                 spCmd.Initialize(spNRTContext);
                 spCmd.Update();

                 // Execute
                 spCmd.Execute();

                 // Looks the server up by name among all sessions. If ItemByName gives null,
                 // reading Connected throws, and the catch returns null.
                 if (m_spDms.Sessions.Count >0)
                 {

                     IManSession mses = m_spDms.Sessions.ItemByName(server);

                     if(mses.Connected == true)
                     {
                         spManSession = mses;
                         // Sets the shared flag as soon as this server connects, before the public
                         // Login records the session.
                         m_bLogin = true;
                     }
                 }
             }
             catch (Exception e)
             {
                 AddToLog(LogType.Error, "ERROR: " + e.Message + " - " + e.StackTrace, "ThDMS.Login");
                 return null;
             }

             return spManSession;
         }


         /// <summary>
         /// Connects to the server using trusted login
         /// </summary>
         /// <param name="strServerName"></param>
         /// <returns>The iManSession, if successful, null otherwise</returns>
         private IManSession TrustedLogin(string strServerName)
         {
             // Runs the same connect command, but without NoCmdUI and with ParentWindow set to 0.
             // It executes the command only when Status is not 1 and returns the named session
             // even when it is not connected. The public Login treats any non-null result as a
             // session to record.
             bool bRc = false;
             string[] serverNames = new string[1]; 
             IManExt.ContextItems spContext = null;
             IManExt.RSDMSCmd spCmd = null;
             IManSession spIManSess = null;
             try
             {
                 AddToLog(LogType.Error, "ConnectToServer called", "ThDMS.TrustedLogin");
                 // Create a new Object
                 if (null == m_spDms)
                 {
                     m_spDms = new ManDMSClass();
                 }

                 spContext = new IManExt.ContextItemsClass();

                 serverNames[0] = strServerName;
                 
                 spContext.Add("NRTDMS", m_spDms);
                 spContext.Add("ParentWindow", 0);
                 spContext.Add("SelectedNRTSessionNames", serverNames);
                 spContext.Add("ProductKey", PRODUCT_KEY_O2K);
                 spContext.Add("IManExt.RSDMSCmd.DisregardAutoLoginSetting", true);
                 
                 spCmd = new IManExt.RSDMSCmdClass();
                 spCmd.Initialize(spContext);
                 spCmd.Update();
                 
                 // A Status of 1 skips Execute; the sessions are looked up whatever the status.
                 if (1 != spCmd.Status)
                 {
                     spCmd.Execute();
                 }

                 if (m_spDms.Sessions.Count > 0)
                 {
                     
                     // bRc only controls the login flag; the session is returned whether or not it
                     // is connected.
                     spIManSess = m_spDms.Sessions.ItemByName(strServerName);
                    
                     if (null != spIManSess)
                     {
                        bRc = spIManSess.Connected;
                        if (true == bRc)
                        {
                               m_bLogin = true;
                        }
                     }
                     // Turns off login prompts on the shared DMS object whenever any session
                     // exists, whether or not this server connected.
                     this.DisableNotification();
                 }
                
                spCmd = null;
                spContext = null;
            }
            catch (Exception e)
            {
                // Exceptions are logged, and the method returns whatever session, if any, was
                // assigned before the failure.
                AddToLog(LogType.Error, "ConnectToServer Err : " + e.Message, "ThDMS.TrustedLogin");
            }

            return spIManSess; 
         }


        // This routine sets the DMS object not to display
        // login prompts which can happen after open
        private void DisableNotification()
         {
            // The shared DMS object must implement IManDMS2. If the cast fails, or m_spDms is null
            // so setting the property throws, the exception is logged and the notification setting
            // stays as it was.
            IManDMS2 spMgr2 = null;
            
            try
            {
                // Set bit so WSQC does not display a login box during and after an Open
                spMgr2 = (IManDMS2)m_spDms;
                spMgr2.PerformNotification = false;
                spMgr2 = null;
            }
            catch (Exception e)
            {
                AddToLog(LogType.Error, "DisableNotification Err : " + e.Message, "ProcessManager");
            }
        }

        /// <summary>
        /// Logs the user out of all logged in sessions
        /// </summary>
        public void LogOut()
        {
            // Logs out every connected session, clears the recorded session list and releases the
            // DMS object. Sessions are logged out only when m_bLogin is true, but the finally
            // block always resets the flag and releases m_spDms.
            IManSessions spManSessions = null;
            
            try
            {
                AddToLog(LogType.Verbose, "Entering LogOut...", "ThDMS.LogOut");
                
                if (m_bLogin)
                {
                    spManSessions = m_spDms.Sessions;
                    if (null != spManSessions)
                    {
                        // Sessions that are not connected are neither logged out nor released
                        // here.
                        foreach (IManSession spManSession in spManSessions)
                        {
                            // Logout of all sessions
                            if (spManSession.Connected)
                            {
                                spManSession.Logout();
                                AddToLog(LogType.Error, "Loging Out...", "ThDMS.LogOut");
                                
                                // See VIP 01600628E : Release make memory not been release instead copy out reference
                                Marshal.ReleaseComObject(spManSession);
                            }
                        }
                    }
                    // Cleared so that a later Login starts carrying over from an empty list.
                    m_vSessions.Clear();
                }
            }
            catch (COMException ce)
            {
                // Only COMException is caught; other exceptions propagate after the finally block
                // has run.
                AddToLog(LogType.Error, "ComException: " + ce.Message, "DMS::Dispose"); 
            }
            finally
            {
                m_bLogin = false;
                if (null != m_spDms)
                {
                    // After this, m_spDms is null, and the next login path creates a new DMS
                    // object.
                    Marshal.ReleaseComObject(m_spDms);
                    m_spDms = null;
                }
            }    
        }

        /// <summary>
        /// Imports a MAPIX message into solleNix Site.
        /// </summary>
        /// <param name="MXMessage">The Outlook MAPIEx message object to be imported.</param>
        /// <param name="spFolder">The destination folder.</param>
        /// <param name="Flags">Options for the profile and the security of the filed message.</param>
        /// <param name="sDocID">Variable which will store the ID of the imported / checked-in document</param>
        /// <returns></returns>
        public bool ImportToWorkSite(ref Interop.WSMAPIEx.MAPIExMessage MXMessage, ref IManFolder spFolder, ImportFlags Flags, out string sDocID)
        {
            // Builds a new document's profile step by step and checks in a temporary copy of the
            // message. Each failed step jumps to cleanup_and_exit with the result still false.
            // Later steps can overwrite attributes set earlier, so the order decides which value
            // wins: fixed values, then the E-MAIL class, the default e-mail profile, folder or
            // workspace values, and finally message fields.
            bool b = false;
            IManWorkspace spWorkspace = null;
            IManDatabase spDatabase = null;
            IManSession spSession = null;
            IManDocument spNewDocument = null;
            IManDocument3 spNewDocument3 = null;
            IManDocumentClasses spDocumentClasses = null;
            IManDocumentClass spDocumentClass = null;
            IManDocumentClasses spSubClasses = null;
            IManDocumentClass spSubClass = null;
            IManSecurity spSecurity = null;
            IManAdditionalProperties spAdditionalProperties = null;
            IManCheckinResult spCheckInResult = null;
           
            string sUniqueMsg = string.Empty;
            // Stays empty until a check-in returns an object ID, so every failure path leaves it
            // empty.
            sDocID = string.Empty;


            try
            {
                if (null == MXMessage)
                {
                    AddToLog(LogType.Error, "Invalid param - MXMessage", "ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }

                // The message is written to a temporary file because the check-in call takes a
                // file path. The file is deleted at cleanup on every path, including the parameter
                // failures that follow the save.
                sUniqueMsg = Utilities.GetUniqueFileName("MSG");
                if (string.IsNullOrEmpty(sUniqueMsg))
                {
                    AddToLog(LogType.Error, "Failed to create unique file path.", "ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }
                MXMessage.SaveAs(sUniqueMsg);

                if (null == spFolder)
                {
                    AddToLog(LogType.Error, "Invalid param - spFolder", "ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }

                // A folder whose workspace cannot be read is not an error; the workspace step
                // further down is then skipped.
                try
                {
                    spWorkspace = spFolder.Workspace;
                }
                catch { spWorkspace = null; }
                

                spDatabase = spFolder.Database;
                if (null == spDatabase)
                {
                    AddToLog(LogType.Error, "Failed to get database from folder", "ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }
                
                // The session's user ID becomes the operator and the initial author of the new
                // document.
                spSession = spDatabase.Session;
                string sLoggedInUser = spSession.UserID;

                AddToLog(LogType.Verbose, "Calling CreateDocument on the database", "ThDMS.ImportToWorkSite");

                spNewDocument = spDatabase.CreateDocument();
                if (null == spNewDocument)
                {
                    AddToLog(LogType.Error, "Failed to create a new doc.","ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }
                
                // Because SetProfileAttribute rethrows on failure, a failed write here reaches the
                // outer catch, and the method returns false.
                if (false == SetProfileAttribute(ref spNewDocument,imProfileAttributeID.imProfileOperator ,sLoggedInUser))
                {
                    AddToLog(LogType.Error, "Failed to set operator on new document", "ThDMS.ImportToWorkSite"); 
                    goto cleanup_and_exit;
                }

                // These writes are not checked, but a failure still throws into the outer catch.
                SetProfileAttribute(ref spNewDocument, imProfileAttributeID.imProfileAuthor, sLoggedInUser);
                SetProfileAttribute(ref spNewDocument, imProfileAttributeID.imProfileType, "MIME");
 
                // Lists the document classes in order to find the E-MAIL class; if no list comes
                // back, the import stops.
                spDocumentClasses = spDatabase.SearchDocumentClasses(string.Empty, imSearchAttributeType.imSearchBoth, true);
                if (null == spDocumentClasses)
                {
                    AddToLog(LogType.Error, "Did not find document classes in database", "ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }

                try
                {
                    // A lookup failure is swallowed, and the class is then not set at this step.
                    spDocumentClass = spDocumentClasses.ItemByName("E-MAIL");
                }
                catch { ; }

                if (null != spDocumentClass)
                {
                    if (true == SetProfileAttribute(ref spNewDocument, imProfileAttributeID.imProfileClass, spDocumentClass))
                    {
                        // When the class demands a subclass, the first one returned is used so the
                        // profile has a value; later steps may replace both class and subclass.
                        if (true == spDocumentClass.SubClassRequired)
                        {
                            spSubClasses = spDocumentClass.GetSubClasses(string.Empty, imSearchAttributeType.imSearchBoth, true);
                            spSubClass = spSubClasses.get_ItemByIndex(1);
                            SetProfileAttribute(ref spNewDocument, imProfileAttributeID.imProfileSubclass, spSubClass);
                        }
                    }
                }

                // Set Email Defaults..
                if (false == SetDefaultEmailProfileOnDocument(ref spNewDocument, sLoggedInUser))
                {
                    // The default profile runs after the fixed values, so its author and class
                    // replace those set above.
                    AddToLog(LogType.Error, "Failed to set default email profile", "ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }

                // Use the folder profile defaults if configured, otherwise the workspace properties.
                if (true == RegistryHandler.UseFolderProfileDefaultsForEmails())
                {
                    // A false result aborts the import without a separate log line here. This
                    // happens when the folder has no additional properties or when a write throws.
                    if (false == SetFolderPropsOnDocument(ref spFolder, ref spNewDocument, sLoggedInUser))
                    {
                        goto cleanup_and_exit;
                    }
                }
                else
                {
                    // Set Workspace properties on the document.
                    if (null != spWorkspace)
                    {
                        // The result of copying the workspace values is not checked, so the import
                        // continues either way.
                        SetWorkSpacePropsOnDocument(ref spWorkspace, ref spNewDocument);
                    }
                }

                // Message fields are written last among the profile values, so they override any
                // description, sender or time set earlier.
                if (false == SetEmailPropsOnDocument(ref MXMessage, ref spNewDocument))
                {
                    Log.Add(LogType.Verbose, "Failed to set email props on the document", "ThDMS.ImporToWorkSite");
                    goto cleanup_and_exit;
                }

                // A non-empty WSGuid from the message is stored on the document as the wsguid
                // additional property.
                string wsGuid= MXMessage.WSGuid;
                if (!string.IsNullOrEmpty(wsGuid))
                {
                    spAdditionalProperties = spNewDocument.AdditionalProperties;
                    if (null != spAdditionalProperties)
                    {
                        spAdditionalProperties.Add("wsguid", wsGuid);
                    }
                }

                // The check-in call below needs IManDocument3; a document that does not offer it
                // ends the import.
                spNewDocument3 = spNewDocument as IManDocument3;
                if (null == spNewDocument3)
                {
                    Log.Add(LogType.Error, "Failed to cast spNewDocucment to IManDocument3", "ThDMS.ImportToWorkSite");
                    goto cleanup_and_exit;
                }

                // Everything from here to check-in runs only when the folder has a security object
                // and its default visibility can be copied to the profile. Otherwise the method
                // returns false without checking anything in.
                spSecurity = spFolder.Security;
                if (null != spSecurity)
                {
                    if (true == SetProfileAttribute(ref spNewDocument, imProfileAttributeID.imProfileDefaultSecurity, 
                        spSecurity.DefaultVisibility))
                    {
                        
                        // Security is chosen in this order: private when requested; otherwise the
                        // folder's visibility and ACLs when UseFolderSecurity is set; otherwise
                        // the user's default security template; otherwise the local template named
                        // in the flags.
                        if (Flags.FileAsPrivate == true)
                        {
                            Log.Add(LogType.Verbose, "Setting Security.DefaultVisibility as PRIVATE", "ThDMS.ImportToWorkSite");
                            spNewDocument.Security.DefaultVisibility = imSecurityType.imPrivate;
                        }
                        else
                        {
                            Log.Add(LogType.Verbose, "Setting Security. DefaultVisibility as PUBLIC.", "ThDMS.ImportToWorkSite");
                            if (true == Flags.UseFolderSecurity)
                            {
                                Log.Add(LogType.Verbose, "Setting Security.DefaultVisibility as FOLDER SECURITY.", "ThDMS.ImportToWorkSite");
                                spNewDocument.Security.DefaultVisibility = spFolder.Security.DefaultVisibility;

                                // Each ACL is copied on its own. An entry that cannot be added is
                                // skipped without logging, so the remaining entries are still
                                // copied.
                                foreach (IManUserACL spUACL in spFolder.Security.UserACLs)
                                {
                                    try
                                    {
                                        spNewDocument.Security.UserACLs.Add(spUACL.User.Name, spUACL.Right);
                                    }
                                    catch { ; }
                                }
                                foreach (IManGroupACL spGACL in spFolder.Security.GroupACLs)
                                {
                                    try
                                    {
                                        spNewDocument.Security.GroupACLs.Add(spGACL.Group.Name, spGACL.Right);
                                    }
                                    catch { ; }
                                }
                            }
                            else
                            {
                                // The logged-in user's default template, when present, takes
                                // precedence over the template chosen in the flags.
                                IManSecurityTemplate spTemplate = spDatabase.GetUser(sLoggedInUser).DefaultSecurityTemplate;
                                if (null != spTemplate)
                                {
                                    spNewDocument.Security.DefaultVisibility = spTemplate.Security.DefaultVisibility;
                                    foreach (IManUserACL spUACL in spTemplate.Security.UserACLs)
                                    {
                                        try
                                        {
                                            spNewDocument.Security.UserACLs.Add(spUACL.User.Name, spUACL.Right);
                                        }
                                        catch { ; }
                                    }
                                    foreach (IManGroupACL spGACL in spTemplate.Security.GroupACLs)
                                    {
                                        try
                                        {
                                            spNewDocument.Security.GroupACLs.Add(spGACL.Group.Name, spGACL.Right);
                                        }
                                        catch { ; }
                                    }
                                }
                                else
                                {
                                    // use the security template selected by user
                                    if (string.Empty != Flags.EmailSecurityTemplate)
                                    {
                                        
                                        // Used only when the flags name a template.
                                        // LocalSecTemplate supplies the default visibility and the
                                        // ACL lists, keyed by user or group name.
                                        LocalSecurityTemplate template = Flags.LocalSecTemplate;
                                        
                                        spNewDocument.Security.DefaultVisibility = template.Right;

                                        foreach (KeyValuePair<string,imAccessRight> kvp in template.UserACLs)
                                        {
                                            try
                                            {
                                                spNewDocument.Security.UserACLs.Add(kvp.Key, kvp.Value);
                                            }
                                            catch { ; }
                                        }
                                        foreach (KeyValuePair<string, imAccessRight> kvp in template.GroupACLs)
                                        {
                                            try
                                            {
                                                spNewDocument.Security.GroupACLs.Add(kvp.Key, kvp.Value);
                                            }
                                            catch { ; }
                                        }
                                    }
                                }
                            }
                        }

                        // Custom25 works as a three-state flag: -1 leaves the attribute alone, 1
                        // writes true, and any other value writes false.
                        if (-1 != Flags.Custom25)
                            SetProfileAttribute(ref spNewDocument, imProfileAttributeID.imProfileCustom25, 1 == Flags.Custom25);
                        
                        // Try to check in.
                        spCheckInResult = spNewDocument3.CheckInExToFolderAsNewDocumentWithResults(sUniqueMsg, 
                        imCheckinOptions.imCheckinOptionDefault, spFolder, imHistEvent.imHistEventCheckInNew, "OUTLOOK",
                        string.Empty, string.Empty);

                        // The check-in counts as failed when there is no result object, no
                        // resulting document, or Succeeded is false. The error code and each
                        // profile error are then logged.
                        if ((null == spCheckInResult) || (null == spCheckInResult.Result) || 
                            (false == spCheckInResult.Succeeded) )
                        {
                            if (null != spCheckInResult)
                            {
                                Log.Add(LogType.Error, "CheckInToFolderAsNewDocumentWithResults failed, the Error Code = " +
                                    spCheckInResult.ErrorCode.ToString(), "ThDMS.ImportToWorkSite");
                                
                                IManProfileErrors spErrList = spCheckInResult.ErrorList;
                                if (null != spErrList)
                                {
                                    int nErrCount = spErrList.Count;
                                    IManProfileError spCurError = null;

                                    // Profile errors use 1-based indexes, so the loop runs from 1
                                    // to Count inclusive.
                                    for (int ncount = 1; ncount <= nErrCount; ncount++)
                                    {
                                        spCurError = spErrList.get_ItemByIndex(ncount);
                                        imProfileAttributeID spAttId = spCurError.AttribID;
                                        imProfileErrorCode spEcode = spCurError.ErrorCode;
                                        Log.Add(LogType.Error, "AttID= " + spAttId.ToString() + ", ErrCode= " +
                                            spEcode.ToString(), "ThDMS.ImportToWorkSite");
                                    }
                                }
                            }
                            else
                            {
                                Log.Add(LogType.Error, "CheckInToFolderAsNewDocumentWithResults failed, spCheckInResult is null",
                                    "ThDMS.ImportToWorkSite");
                            }
                            b = false; 
                        }
                        else
                        {
                            Log.Add(LogType.Verbose, "E-mail has been checked in.", "ThDMS.ImportToWorkSite");
                            // Success also requires a non-empty object ID; an empty one returns
                            // false even though the check-in reported success.
                            sDocID = spCheckInResult.Result.ObjectID;
                            b = !(string.IsNullOrEmpty(sDocID));
                            if (b)
                                Log.Add(LogType.Verbose, string.Format("E-mail has been checked in. Doc Num = {0}.{1}",
                                    spCheckInResult.Result.Number, spCheckInResult.Result.Version), "ThDMS.ImportToWorkSite");
                            else
                                Log.Add(LogType.Error, "Failed to check-in E-mail.", "ThDMS.ImportToWorkSite");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the steps above ends here with false, including rethrown
                // attribute failures. The catch does not jump, so control falls through to
                // cleanup.
                b = false;
                AddToLog(LogType.Verbose,"Exception: " + e.Message + e.StackTrace, "ThDMS.ImportToWorkSite");
            }

        // Reached by every goto and by normal flow. The temporary file is deleted first, and then
        // each COM reference this method obtained is released once.
        cleanup_and_exit:

            if (!string.IsNullOrEmpty(sUniqueMsg))
            {
                if (File.Exists(sUniqueMsg))
                {
                    File.Delete(sUniqueMsg);
                    sUniqueMsg = string.Empty;
                }
            }

            if (null != spWorkspace)
            {
                Marshal.ReleaseComObject(spWorkspace);
                spWorkspace = null;
            }
            if (null != spDatabase)
            {
                Marshal.ReleaseComObject(spDatabase);
                spDatabase = null;
            }
            if (null != spSession)
            {
                Marshal.ReleaseComObject(spSession);
                spSession = null;
            }
            if (null != spNewDocument)
            {
                Marshal.ReleaseComObject(spNewDocument);
                spNewDocument = null;
            }
            if (null != spNewDocument3)
            {
                Marshal.ReleaseComObject(spNewDocument3);
                spNewDocument3 = null;
            }
            if (null != spDocumentClass)
            {
                Marshal.ReleaseComObject(spDocumentClass);
                spDocumentClass = null;
            }
            if (null != spDocumentClasses)
            {
                Marshal.ReleaseComObject(spDocumentClasses);
                spDocumentClasses = null;
            }
            if (null != spSubClasses)
            {
                Marshal.ReleaseComObject(spSubClasses);
                spSubClasses = null;
            }
            if (null != spSubClass)
            {
                Marshal.ReleaseComObject(spSubClass);
                spSubClass = null;
            }
            if (null != spSecurity)
            {
                Marshal.ReleaseComObject(spSecurity);
                spSecurity = null;
            }
            if (null != spAdditionalProperties)
            {
                Marshal.ReleaseComObject(spAdditionalProperties);
                spAdditionalProperties = null;
            }
            if (null != spCheckInResult)
            {
                Marshal.ReleaseComObject(spCheckInResult);
                spCheckInResult = null;
            }
            return b;
        }

        /// <summary>
        /// Determines whether or not the message has been filed already.
        /// </summary>
        /// <param name="sMessageId">Unique identifier for each message (e.g. &lt;000012@email.microsoft.com&gt;).</param>
        /// <param name="sSubject">Subject.</param>
        /// <param name="sSentTime">Time the message was sent.</param>
        /// <param name="sFolderID">Datastore Folder Id.</param>
        /// <param name="spDatabase">The datastore where we are looking.</param>
        /// <param name="DocumentMoniker">Receives the object ID of the first filed document found.</param>
        /// <returns>TRUE if the message has been filed</returns>
        public bool IsMsgFiled(string sMessageId, string sSubject, string sSentTime, string sFolderID, 
                                IManDatabase spDatabase, ref string DocumentMoniker)
        {
            // Looks for a MIME document with the same message ID in the given folder, with the
            // search scope set by the session's recorded duplicate-detection type. The cleanup
            // block also copies the first hit's object ID into DocumentMoniker.
            bool b = false;

            IManProfileSearchParameters spProfileParameters = null;
            IManDocuments spDocuments = null;
            ManStrings spStrings = null;
            IManSession spSession = null;
            string sExistingDocNum = null;
            
            AddToLog(LogType.Verbose,string.Format("Subject: {0}, MsgId: {1}, SentTime: {2}", 
                sSubject, sMessageId, sSentTime), "ThDMS.IsMsgFiled");

            try
            {
                // A missing message ID, a blank folder ID, no DMS object or no database skips the
                // search, and the result stays false.
                if ((null == sMessageId) || ("" == sMessageId.Trim()) || 
                    ("" == sFolderID.Trim()) || (null == m_spDms) || (null == spDatabase))
                    goto cleanup_exit;

                // strip the angle brackets
                sMessageId = sMessageId.TrimStart('<').TrimEnd('>');

                // The angle brackets stripped just before this match how SetEmailPropsOnDocument
                // stores the ID; for example, <abc@host> is searched as abc@host. The type comes
                // from the m_vSessions entry with this server name. If several entries match, the
                // last one wins; if none does, the type stays 0.
                string sServerName = spDatabase.Session.ServerName ;
                int dupDetectionType = 0;
                for (int i=0; i<m_vSessions.Count; i++)
                {
                    if (m_vSessions[i].m_sServerName == sServerName)
                    {
                        dupDetectionType = m_vSessions[i].m_nDupDetectionType;
                    }
                }
                AddToLog(LogType.Verbose, "DupDetectionType: " + dupDetectionType, "ThDMS.IsMsgFiled");

                // Type 2 runs no search and reports the message as not filed. Type 0 searches only
                // the given database, and type 1 searches every database of the same session. Any
                // other value is logged and not searched.
                switch (dupDetectionType)
                {
                    case 2:
                        break;
                    case 0:
                        {
                            spProfileParameters = m_spDms.CreateProfileSearchParameters();
                            if (null != spProfileParameters)
                            {
                                int sendTimeFieldId = CustomFieldsMap.Instance.SendTimeFieldId;
                                // The criteria are message ID, folder ID and MIME type, so a copy
                                // filed in another folder is not found.
                                spProfileParameters.Add(imProfileAttributeID.imProfileMessageUniqueID, sMessageId); 
                                spProfileParameters.Add(imProfileAttributeID.imProfileContainerID, sFolderID); 
                                spProfileParameters.Add(imProfileAttributeID.imProfileType, "MIME");
                                spDocuments = (IManDocuments)spDatabase.SearchDocuments(spProfileParameters, true);
                                if ((null != spDocuments) && (spDocuments.Count > 0))
                                    b = true;
                            }
                        }
                        break;
                    case 1:
                        {
                            // Builds the list of database names for a session-wide search,
                            // releasing each database once its name has been added.
                            spStrings = new ManStringsClass();
                            spSession = spDatabase.Session;
                            foreach (IManDatabase spDb in spSession.Databases)
                            {
                                ((IManStrings)spStrings).Add(spDb.Name);
                                Marshal.ReleaseComObject(spDb);
                            }
                            spProfileParameters = m_spDms.CreateProfileSearchParameters();
                            if (null != spProfileParameters)
                            {
                                int sendTimeFieldId = CustomFieldsMap.Instance.SendTimeFieldId;
                                spProfileParameters.Add(imProfileAttributeID.imProfileMessageUniqueID, sMessageId);
                                spProfileParameters.Add(imProfileAttributeID.imProfileContainerID, sFolderID);
                                spProfileParameters.Add(imProfileAttributeID.imProfileType, "MIME");
                                spDocuments = (IManDocuments)spSession.SearchDocuments(spStrings, spProfileParameters, true);
                                if ((null != spDocuments) && (spDocuments.Count > 0))
                                    b = true;
                            }
                        }
                        break;
                    default:
                        AddToLog(LogType.Verbose, "Type - unknown value", "ThDMS.IsMsgFiled");
                        break;
                }
            }
            catch (Exception e)
            {
                AddToLog(LogType.Error,"ERROR: DMS.IsMsgFiled -" + e.Message + e.StackTrace,"DMS");
            }
        // Runs on every path, including early exits and caught exceptions, so DocumentMoniker is
        // set from whatever search result exists.
        cleanup_exit:
            // If documents has been found, get the first found doc's number.
            sExistingDocNum = "None";
            try
            {
                if ((null != spDocuments) && (spDocuments.Count > 0))
                {
                    b = true;
                    // Only the first result is used. Its number and version are combined for the
                    // log; for example, number 1234 and version 2 give 1234.2.
                    IManContent spContent = spDocuments.get_ItemByIndex(1);
                    if (null != spContent)
                    {
                        IManDocument spFoundDoc = spContent as IManDocument;
                        if (null != spFoundDoc)
                        {
                            DocumentMoniker = spFoundDoc.ObjectID;
                            sExistingDocNum = spFoundDoc.Number + "."
                           + spFoundDoc.Version;

                            Marshal.ReleaseComObject(spFoundDoc);
                            spFoundDoc = null;
                        }
                        Marshal.ReleaseComObject(spContent);
                        spContent = null;
                    }
                }
                // Release errors are caught and logged, so they do not change the result.
                if (null != spProfileParameters)
                {
                    Marshal.ReleaseComObject(spProfileParameters);
                    spProfileParameters = null;
                }
                if (null != spDocuments)
                {
                    Marshal.ReleaseComObject(spDocuments);
                    spDocuments = null;
                }
                if (null != spSession)
                {
                    Marshal.ReleaseComObject(spSession);
                    spSession = null;
                }
            }
            catch (Exception fe3)
            {
                AddToLog(LogType.Error, "Error: " + fe3.Message + fe3.StackTrace, "ThDMS.IsMsgFiled.finally");
            }
            AddToLog(LogType.Verbose, "bMsgIsFiled: " + b + ", sExistingDocNum: " + sExistingDocNum, "ThDMS.IsMsgFiled");
            return b;
        }

        /// <summary>
        /// Sets properties (i.e., profile attributes) on a document from the workspace where the 
        /// document is to be imported.
        /// </summary>
        /// <param name="spWorkspace">The Workspace.</param>
        /// <param name="spDocument">The document.</param>
        /// <returns>TRUE indicates the operation was successful.</returns>
        private bool SetWorkSpacePropsOnDocument(ref IManWorkspace spWorkspace, 
            ref IManDocument spDocument)
        {
            // Copies the workspace's custom attributes 1 to 12, 17 to 20 and 23 to 30 onto the
            // document, one at a time. The first failure stops the copy, logs the attribute held
            // in currentProfile and returns false, leaving the earlier attributes set.
            bool b = false;
            // Tracks the attribute currently being copied so that the log names it when the read
            // or SetAttributeByID throws.
            imProfileAttributeID currentProfile = 0;
            try
            {
                // WS_CLIENT_ID
                currentProfile = imProfileAttributeID.imProfileCustom1;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom1,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom1));
                // WS_MAT_ID
                currentProfile = imProfileAttributeID.imProfileCustom2;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom2,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom2));
                // WS_AUTHOR
                currentProfile = imProfileAttributeID.imProfileCustom3;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom3,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom3));
                // WS_LOCATION
                currentProfile = imProfileAttributeID.imProfileCustom4;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom4,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom4));
                // WS_TRUST_ID
                currentProfile = imProfileAttributeID.imProfileCustom5;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom5,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom5));
                // WS_WS_TYPE
                currentProfile = imProfileAttributeID.imProfileCustom6;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom6,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom6));
                // WS_COMP_CODE
                currentProfile = imProfileAttributeID.imProfileCustom7;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom7,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom7));
                // WS_BU_PRIN
                currentProfile = imProfileAttributeID.imProfileCustom8;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom8,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom8));
                // WS_UNIT
                currentProfile = imProfileAttributeID.imProfileCustom9;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom9,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom9));
                //WS_DEPT
                currentProfile = imProfileAttributeID.imProfileCustom10;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom10,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom10));
                 //WS_PRAC_UNIT
                currentProfile = imProfileAttributeID.imProfileCustom11;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom11,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom11));
                //WS_SPECIALITY
                currentProfile = imProfileAttributeID.imProfileCustom12;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom12,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom12));
                //WS_FACILITY
                currentProfile = imProfileAttributeID.imProfileCustom17;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom17,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom17));
                //WS_PROJECT_ID
                currentProfile = imProfileAttributeID.imProfileCustom18;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom18,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom18));
                //WS_OP_REF_NUM
                currentProfile = imProfileAttributeID.imProfileCustom19;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom19,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom19));
                //WS_VO_REF_NUM
                currentProfile = imProfileAttributeID.imProfileCustom20;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom20,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom20));
                //WS_INFO_STATUS
                currentProfile = imProfileAttributeID.imProfileCustom23;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom23,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom23));
                //WS_MATTER_STATUS
                currentProfile = imProfileAttributeID.imProfileCustom24;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom24,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom24));
                //PF_ASSIGNMENT_NUM
                currentProfile = imProfileAttributeID.imProfileCustom25;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom25,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom25));
                //WS_REJECT_STATUS
                currentProfile = imProfileAttributeID.imProfileCustom26;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom26,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom26));
                //WS_REJECT_REASON
                currentProfile = imProfileAttributeID.imProfileCustom27;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom27,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom27));
                //WS_LOCKED
                currentProfile = imProfileAttributeID.imProfileCustom28;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom28,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom28));
                //WS_NUM_OF_LOCKS
                currentProfile = imProfileAttributeID.imProfileCustom29;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom29,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom29));
                //WS_LOCK_TIME
                currentProfile = imProfileAttributeID.imProfileCustom30;
                spDocument.SetAttributeByID(imProfileAttributeID.imProfileCustom30,
                    spWorkspace.GetAttributeValueByID(imProfileAttributeID.imProfileCustom30));

                b = true;
            }
            catch (Exception e)
            {
                b = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace + " Profile AttID: " + currentProfile.ToString(),
                    "ThDMS.SetWorkSpacePropsOnDocument");
            }
            return b;
        }

        /// <summary>
        /// Sets profile attributes from the folder to the document being filed.
        /// </summary>
        /// <param name="spFolder">The folder.</param>
        /// <param name="spDocument">The Document.</param>
        /// <returns>True if the operation is successful.</returns>
        private bool SetFolderPropsOnDocument(ref IManFolder spFolder,
             ref IManDocument spDocument, string sLoggedInUser)
        {
            // Copies folder profile defaults that are stored as additional properties named
            // iMan___ followed by an attribute number. Returns false if the folder or its property
            // list is null, or if any write throws, since SetProfileAttribute rethrows.
            bool b = false;
            IManAdditionalProperties spAdditionalProperties = null;
            IManAdditionalProperty spAdditionalProperty = null;
            IManAdditionalProperty spAdditionalProperty2 = null;
            IManAdditionalProperty spAdditionalProperty3 = null;
            IManDatabase spDatabase = null;

            try
            {
                if (null != spFolder)
                {
                    spAdditionalProperties = spFolder.AdditionalProperties;
                    if (null != spAdditionalProperties)
                    {
                        string sCustom25 = string.Empty;
                        string sCustom26 = string.Empty;
                        try
                        {
                            // iMan___25 supplies the document's Custom1 and iMan___26 its Custom2.
                            // iMan___26 is read only when iMan___25 has a value.
                            spAdditionalProperty = spAdditionalProperties.ItemByName("iMan___25");
                        }
                        catch { ; }
                        if (null != spAdditionalProperty)
                        {
                            sCustom25 = spAdditionalProperty.Value;
                            if (!string.IsNullOrEmpty(sCustom25))
                            {
                                SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom1, sCustom25);
                                try
                                {
                                    spAdditionalProperty2 = spAdditionalProperties.ItemByName("iMan___26");
                                }
                                catch { ; }

                                if (null != spAdditionalProperty2)
                                {
                                    sCustom26 = spAdditionalProperty2.Value;
                                }
                                if (!string.IsNullOrEmpty(sCustom26))
                                {
                                    SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom2, sCustom26);
                                }
                            }
                        }

                        string sClass = string.Empty;
                        string sSubclass = string.Empty;
                        bool bClassNoSubClass = false;
                        int nCount = spAdditionalProperties.Count;
                        // Scans all folder properties using 1-based indexes. Names that do not
                        // start with iMan___ or lack a numeric suffix are skipped.
                        for (int i = 1; i <= nCount; i++)
                        {
                            spAdditionalProperty3 = spAdditionalProperties.get_ItemByIndex(i);
                            if ((null == spAdditionalProperty3) || (false == spAdditionalProperty3.Name.StartsWith("iMan___")))
                                continue;
                            int nId = -1;
                            // The prefix is seven characters long, so iMan___12 parses to 12,
                            // which is cast to the attribute ID with that value.
                            if (false == Int32.TryParse(spAdditionalProperty3.Name.Substring(7), out nId))
                                continue;
                                
                            imProfileAttributeID eId = (imProfileAttributeID)nId;
                            // Custom1 and Custom2 were set from the numbered properties above and
                            // are not overwritten here.
                            if ((imProfileAttributeID.imProfileCustom1 == eId) || (imProfileAttributeID.imProfileCustom2 == eId))
                                continue;

                            string propertyValue = spAdditionalProperty3.Value;
                            // Empty values are skipped, so they do not clear attributes set by
                            // earlier steps.
                            if ( string.IsNullOrEmpty(propertyValue))
                                continue; ;

                            // The class is held until the loop ends so that it is written before
                            // the subclass, whatever order the properties come in. The flag stored
                            // with it is taken from the database's definition of that class.
                            if (imProfileAttributeID.imProfileClass == eId)
                            {
                                // need smarter check for class - if no subclass then am fine
                                // otherwise ignore

                                sClass = propertyValue;
                                spDatabase = spFolder.Database;
                                bClassNoSubClass = ClassRequiresSubClass(ref spDatabase, sClass);
                                continue;
                            }

                            if (imProfileAttributeID.imProfileSubclass == eId)
                            {
                                sSubclass = propertyValue;
                                continue;
                            }


                            if (imProfileAttributeID.imProfileAuthor == eId )
                            {
                                // The literal %USERID%, compared ignoring case, is replaced with
                                // the logged-in user's ID.
                                if (string.Compare("%USERID%", propertyValue, true) != 0)
                                {
                                    SetProfileAttribute(ref spDocument, eId, propertyValue);
                                }
                                else
                                {
                                    SetProfileAttribute(ref spDocument, eId, sLoggedInUser);
                                }
                                continue;

                            }

                            // Attribute IDs 45 through 48 are stored as Unix time numbers and
                            // converted to DateTime. A value that is not a number makes
                            // Double.Parse throw, and the method returns false.
                            if ((45 <= (int)eId) && (48 >= (int)eId))
                            {
                                SetProfileAttribute(ref spDocument, eId, Utilities.UnixTimeToDateTime(Double.Parse(propertyValue)));
                                continue;
                            }
                            
                            SetProfileAttribute(ref spDocument, eId, spAdditionalProperty3.Value);
                        }

                        // Now set the class and sub-class
                        if (!string.IsNullOrEmpty(sClass))
                        {
                            // A class from the folder overrides the earlier ones. With no folder
                            // subclass, the subclass is cleared to empty when bClassNoSubClass is
                            // false, that is, when ClassRequiresSubClass found that the class
                            // needs none; otherwise the earlier subclass stays.
                            SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileClass, sClass);
                            if (!string.IsNullOrEmpty(sSubclass))
                                SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileSubclass, sSubclass);
                            else if (false == bClassNoSubClass)
                                SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileSubclass, string.Empty);
                        }
                        b = true;
                    }
                }
            }
            catch (Exception e)
            {
                b = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace,
                    "ThDMS.SetFolderPropsOnDocument");
            }
            return b;
        }// End of SetFolderPropsOnDocument()

        /// <summary>
        /// Set the fields on the document with properties from the email to be filed.
        /// </summary>
        /// <param name="MXMessage">The email message.</param>
        /// <param name="spDocument">The document from the DMS.</param>
        /// <returns>True if the operation was successful.</returns>
        private bool SetEmailPropsOnDocument(ref Interop.WSMAPIEx.MAPIExMessage MXMessage,
                                             ref IManDocument spDocument)
        {
            // Writes the subject, the attachment flag, the message ID and, for each field mapped
            // in CustomFieldsMap, the sender, recipients and times. A map ID of -1 means that
            // field is not written. Any write failure aborts the method with false.
            bool b = false;
            try
            {
                if ((null != MXMessage) && (null != spDocument))
                {
                    // The column ID passed to TruncateString is the attribute's own ID. The
                    // 95-character address rule therefore applies only to IDs in the Custom13 to
                    // Custom16 range, and all other IDs are capped at 254.
                    SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileDescription, TruncateString(MXMessage.Subject,(int)imProfileAttributeID.imProfileDescription));
                    SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileHasAttachment, MXMessage.HasAttachments);

                    // unique message id => have a custom field in profile database - 
                    string sMsgId = MXMessage.MessageId;
                    if (false == string.IsNullOrEmpty(sMsgId))
                    {
                        // strip out the "<" & ">"
                        sMsgId = sMsgId.TrimStart("<".ToCharArray()).TrimEnd(">".ToCharArray());
                        // Stored without angle brackets, the same form IsMsgFiled searches for.
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileMessageUniqueID, TruncateString( sMsgId, (int)imProfileAttributeID.imProfileMessageUniqueID));
                    }

                    CustomFieldsMap map = CustomFieldsMap.Instance;
                    // Only set profile attributes which can be set
                    if (-1 != map.FromFieldId)
                    {
                        string sSender = MXMessage.SenderName;
                        if (false == string.IsNullOrEmpty(sSender))
                        {
                            // Truncation uses the mapped field ID. For example, if the sender were
                            // mapped to Custom13, a value over 95 characters would be cut on
                            // address boundaries.
                            SetProfileAttribute(ref spDocument, (imProfileAttributeID)map.FromFieldId, TruncateString(sSender, map.FromFieldId));
                        }
                    }
                    
                    if (-1 != map.ToFieldId)
                    {
                        string sReceiver = MXMessage.DisplayTo;
                        if (false == string.IsNullOrEmpty(sReceiver))
                        {
                            SetProfileAttribute(ref spDocument, (imProfileAttributeID)map.ToFieldId, TruncateString(sReceiver, map.ToFieldId));
                        }
                    }
                    if (-1 != map.CcFieldId)
                    {
                        string sCopyList = MXMessage.DisplayCc;
                        if (false == string.IsNullOrEmpty(sCopyList))
                        {
                            SetProfileAttribute(ref spDocument, (imProfileAttributeID)map.CcFieldId, TruncateString(sCopyList, map.CcFieldId));
                        }
                    }
                    if (-1 != map.BccFieldId)
                    {
                        string sBlindCopyList = MXMessage.DisplayBcc;
                        if (false == string.IsNullOrEmpty(sBlindCopyList))
                        {
                            SetProfileAttribute(ref spDocument, (imProfileAttributeID)map.BccFieldId, TruncateString(sBlindCopyList, map.BccFieldId));
                        }
                    }

                    if (-1 != map.SendTimeFieldId)
                    {
                        // Both times are converted to local time before they are stored.
                        DateTime dtSendTime = MXMessage.ClientSubmitTime.ToLocalTime();
                        SetProfileAttribute(ref spDocument, (imProfileAttributeID)map.SendTimeFieldId, dtSendTime);
                    }

                    if (-1 != map.ReceivedTimeFieldId)
                    {
                        DateTime dtDeliveryTime = MXMessage.MessageDeliveryTime.ToLocalTime();
                        SetProfileAttribute(ref spDocument, (imProfileAttributeID)map.ReceivedTimeFieldId, dtDeliveryTime);
                    }
                    // A null message or a null document falls through with false and no log entry.
                    b = true;
                }
            }
            catch (Exception e)
            {
                b = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace, 
                    "ThDMS.SetEmailPropsOnDocument");
            }
            return b;
        } // End of SetEmailPropsOnDocument()

        /// <summary>
        /// Sets the Default Email Profile on the outgoing document
        /// </summary>
        /// <param name="spDocument">The new document</param>
        /// <param name="sLoggedInUser">the User's ID</param>
        /// <returns></returns>
        private bool SetDefaultEmailProfileOnDocument(ref IManDocument spDocument, string sLoggedInUser)
        {
                // Applies the stored default e-mail profile: the author, the class with an
                // optional subclass, and custom fields 1 to 4, 29 and 30. Empty values are
                // skipped. A null document, or a profile that fails to load, returns false.
                bool b = false;
                try
                {
                    if (null == spDocument)
                    {
                        Log.Add(LogType.Error, "Invalid param - spDocument", "ThDMS.SetDefaultEmailProfileOnDocument");
                        goto cleanup_and_exit;
                    }

                    DefaultEmailProfile profile = new DefaultEmailProfile();
                    if (false == profile.Load())
                    {
                        Log.Add(LogType.Error, "Failed to load default email profile", "ThDMS.SetDefaultEmailProfileOnDocument");
                        goto cleanup_and_exit;
                    }
                    // Author 
                    SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileAuthor, sLoggedInUser);

                    // The author is first reset to the logged-in user. It is then replaced by the
                    // profile's author unless that is the %USERID% placeholder, compared ignoring
                    // case.
                    string sAuthor = profile.Get(DefaultEmailProfileFields.Author);
                    if (!string.IsNullOrEmpty(sAuthor))
                    {
                        if (string.Compare("%USERID%", sAuthor, true) != 0)
                        {
                            SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileAuthor, sAuthor);
                        }
                    }

                    string sClass = profile.Get(DefaultEmailProfileFields.Class);
                    if (!string.IsNullOrEmpty(sClass))
                    {
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileClass, sClass);
                        // A subclass is applied only together with a class.
                        string sSubClass = profile.Get(DefaultEmailProfileFields.SubClass);
                        if (!string.IsNullOrEmpty(sSubClass))
                            SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileSubclass, sSubClass);
                    }

                    string sCustom1 = profile.Get(DefaultEmailProfileFields.Custom1);
                    if (!string.IsNullOrEmpty(sCustom1))
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom1, sCustom1);

                    string sCustom2 = profile.Get(DefaultEmailProfileFields.Custom2);
                    if (!string.IsNullOrEmpty(sCustom2))
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom2, sCustom2);
                    
                    string sCustom3 = profile.Get(DefaultEmailProfileFields.Custom3);
                    if (!string.IsNullOrEmpty(sCustom3))
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom3, sCustom3);
                    
                    string sCustom4 = profile.Get(DefaultEmailProfileFields.Custom4);
                    if (!string.IsNullOrEmpty(sCustom4))
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom4, sCustom4);

                    string sCustom29 = profile.Get(DefaultEmailProfileFields.Custom29);
                    if (!string.IsNullOrEmpty(sCustom29))
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom29, sCustom29);

                    string sCustom30 = profile.Get(DefaultEmailProfileFields.Custom30);
                    if (!string.IsNullOrEmpty(sCustom30))
                        SetProfileAttribute(ref spDocument, imProfileAttributeID.imProfileCustom30, sCustom30);

                    b = true;
                }
                catch (Exception e)
                {
                    b = false;
                    Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace,
                           "ThDMS.SetDefaultEmailProfileOnDocument");
                }

            // Shared exit for the early failures. Exceptions from attribute writes are caught
            // above and also return false.
            cleanup_and_exit:
                return b;
        }//End of SetDefaultEmailProfileOnDocument

        /// <summary>
        /// A utility method to set a profile attribute. This method logs any exception 
        /// and rethrows it.
        /// </summary>
        /// <param name="spDoc">Document object.</param>
        /// <param name="AttributeID">The Profile Attribute ID.</param>
        /// <param name="Value">The Profile Attribute's value (an object).</param>
        /// <returns>True if we succeed at SetAttributeByID</returns>
        private bool SetProfileAttribute(ref IManDocument spDoc, imProfileAttributeID AttributeID, object Value)
        {
            // Returns true on success. On failure it logs and rethrows, so it never returns false,
            // and callers see failures as exceptions.
            bool b = false;
            try
            {
                spDoc.SetAttributeByID(AttributeID, Value);
                b = true;
            }
            catch (Exception se)
            {
                b = false;
                Log.Add(LogType.Error, "Exception: "
                    + se.Message + se.StackTrace
                    + " ProfileAttributeID: " + AttributeID.ToString(),
                "ThDMS.SetProfileAttribute");
                // throw se restarts the exception's stack trace at this line; the logged text
                // above keeps the original trace.
                throw se;
            }
            return b;
        }// End of SetProfileAttribute()         

        /// <summary>
        /// Indicates whether sClass requires a subclass
        /// </summary>
        /// <param name="spDatabase"></param>
        /// <param name="sClass"></param>
        /// <returns></returns>
        private bool ClassRequiresSubClass(ref IManDatabase spDatabase, string sClass)
        {
            // Looks up sClass among the database's document classes and returns its
            // SubClassRequired value. An unknown class, or a missing class list, returns false.
            // Other exceptions are logged and rethrown after the finally block releases the COM
            // objects.
            bool b = false;
            IManDocumentClasses spClasses = null;
            IManDocumentClass spClass = null;
            try
            {
                spClasses = spDatabase.SearchDocumentClasses(string.Empty, imSearchAttributeType.imSearchBoth, true);
                if (null == spClasses)
                {
                    AddToLog(LogType.Error, "Did not find document classes in database", "ThDMS.ClassRequiresSubClass");
                    goto cleanup_and_exit;
                }

                try
                {
                    // Lookup failures are swallowed, so an unknown class simply yields false.
                    spClass = spClasses.ItemByName(sClass);
                }
                catch { ; }

                if (null != spClass)
                {
                    b = spClass.SubClassRequired;
                }
            }
            catch (Exception e)
            {
                Log.Add(LogType.Error, "Exception: " + e.ToString(), "ThDms.ClassRequiresSubClass");
                throw;
            }
            finally
            {
                if (null != spClass)
                {
                    Marshal.ReleaseComObject(spClass);
                    spClass = null;
                }
                if (null != spClasses)
                {
                    Marshal.ReleaseComObject(spClasses);
                    spClasses = null;
                }
            }

        // Reached only from the missing-list check; the finally block has already run by the time
        // control arrives here.
        cleanup_and_exit:
            return b;
        }// End of ClassRequiresSubClass()

        // This is a special case for truncating ProfileColumnId
        // 37,lwowRecips, "Receiver(To)"         
        // 38,lwowCcList, "Copy(Cc) List"
        // 39,lwowBccList, "Blind-copy(Bcc) List"
        // 40,lwowForwardedTo,"Forward-to"
        // If the string is more than 95 chars - we need to make it so we can see something
        public string TruncateString(string StringToTruncate, int ProfileColumnId)
        {
            // Address-list columns (Custom13 to Custom16) longer than 95 characters keep whole
            // addresses from the start for as long as the next one fits. For example, entries of
            // 50, 40 and 10 characters give 50 + 40 = 90, which fits and joins to 92 characters;
            // 92 + 10 = 102 exceeds 95, so the loop stops. Other columns are cut to 254
            // characters, and null or empty input is returned unchanged.
            string strTemp;
            strTemp = StringToTruncate;
            if (!string.IsNullOrEmpty(StringToTruncate))
            {
                if ((ProfileColumnId >= (int)imProfileAttributeID.imProfileCustom13) && (ProfileColumnId <= (int)imProfileAttributeID.imProfileCustom16))
                {
                    if (95 < StringToTruncate.Length)
                    {
                        // Splits on semicolons, and any spacing after a semicolon stays with the
                        // following address. If the first address alone is over 95 characters, the
                        // check after the loop cuts it to its first 95.
                        string[] MultipleAddresses = StringToTruncate.Split(";".ToCharArray());
                        // First email address not too long ??
                        strTemp = MultipleAddresses[0];
                        // At most the first 100 split entries are considered, and the two
                        // characters of the separator are not counted in the length check.
                        for (int c = 1; (c < MultipleAddresses.Length) && (c < 100); c++)
                        {
                            if ((strTemp.Length + MultipleAddresses[c].Length) > 95)
                                break;
                            strTemp = strTemp + "; " + MultipleAddresses[c];
                        }
                    }
                    // Bummer.. the first email address is way too long
                    if (95 < strTemp.Length)
                        strTemp = strTemp.Substring(0, 95);
                }
                else
                {
                    // Other String fields can be a max of 254
                    if (254 < StringToTruncate.Length)
                        strTemp = StringToTruncate.Substring(0, 254);
                }
            }
            return strTemp;
        }
    }
}
