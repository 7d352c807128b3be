/*
 * Turns batch description files in a watched folder into WorkSite filing work for Outlook messages
 * and runs each batch to completion. PopulateBatch reads each recent .txt file into a BatchManager
 * keyed by file name. ProcessBatches then drives each batch as a state machine: it connects and
 * initializes, files each message or detects duplicates, deletes duplicates, and finishes. Filing
 * goes either to a server-side filer or to a local import, and each path can also record filing
 * history. The constructor must run first, because it resolves the connection mode, the DMS
 * object, the Outlook application and the parent window that later calls rely on.
 */
using zalneLio;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.WorkSite.weldaVo;
using EmailFiler.Properties;
using Application = System.Windows.Forms.Application;

namespace EmailFiler
{
    public class ProcessManager
    {
        private const string PRODUCT_KEY_O2K = "D4B8BD30-6619-11d3-80B4-00C04F610DBB"; //  weldaVo  2000 SDK: Email Filer
        /// <summary>
        /// Static, so the static AddToFilingHistory can reach it; each new ProcessManager replaces
        /// it for every instance, and it stays null if creation failed.
        /// </summary>
        private static ILocationSuggestor m_objZalneLio = null;
        private static string m_sLoggedInOutlookUserSmtpAddress = string.Empty;
        /// <summary>
        /// Cache of e-mail domains from connected sessions, filled on first use by
        /// AddToFilingHistory; while it is empty it is queried again on each call.
        /// </summary>
        private static List<string> SubDomains = new List<string>();
        private string m_strErrorMsg = string.Empty;
        private string m_strTempDir = string.Empty;
        /// <summary>
        /// Pending batches keyed by watch-file name without extension; PopulateBatch fills it, and
        /// ProcessBatches empties it after a run.
        /// </summary>
        private Hashtable m_htBatchCollection;
        private IManDMS m_iManDMS;
        private IManDMS m_iManOffSiteDMS;
        /// <summary>
        /// Set from GetAppMode in the constructor, and forced to Connected by GetDMSObject whenever
        /// that path creates the DMS.
        /// </summary>
        private ConnectMode m_lAppMode;
        private LogManager m_LogManager;
        private MailItem m_objMailItem;
        /// <summary>
        /// Window handle of the active Outlook explorer; it is passed to each batch's progress form
        /// and is 0 when none was found.
        /// </summary>
        private int m_nParentWindow;
        private Microsoft.Office.Interop.Outlook.Application m_outlookApp;
        private OutlookHelper m_objOutlookHelper;
        private Executor m_Executor;
        private RegistryManager m_RegistryManager;

        /// <summary>
        /// Builds all collaborators in order: the registry and log singletons, then the app mode,
        /// then the DMS that mode selects, then Outlook. Failures are logged rather than thrown, so
        /// fields set after the failing step stay at their defaults.
        /// </summary>
        public ProcessManager()
        {
            try
            {
                m_htBatchCollection = new Hashtable();
                m_Executor = new Executor();
                m_objMailItem = new MailItem();
                m_objOutlookHelper = new OutlookHelper();
                m_RegistryManager = RegistryManager.GetInstance();
                m_LogManager = LogManager.GetInstance();
                m_lAppMode = (ConnectMode)GetAppMode();
                // Offline uses the mobile-mode DMS for both fields, so ImportEmail gets the same
                // object as the main DMS; any other value, including -1 from a failed GetAppMode,
                // takes the connected path.
                if( m_lAppMode == ConnectMode.Offline )
                {
                    m_iManOffSiteDMS = SafeGetMobileModeDMS();
                    m_iManDMS = m_iManOffSiteDMS;
                }
                else
                    m_iManDMS = GetDMSObject();

                OutlookHelper.GetOutlookApp( ref m_outlookApp );

                // Runs before InitializeOutlook and reads the explorer caption of whatever Outlook
                // instance GetOutlookApp returns.
                m_nParentWindow = GetOutlookWindowHandle();
                m_strTempDir = m_RegistryManager.TempDir;
                if( m_outlookApp != null )
                    OutlookHelper.InitializeOutlook();

                m_objZalneLio = SafeCreateZalneLioObject();

            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "Constructor Err : " + ex.Message, "ProcessManager" );
            }
        }

        /// <summary>
        /// Returns false when no batch is queued, when a step reports failure, or on an exception;
        /// a failed step also stops the remaining batches.
        /// </summary>
        public bool ProcessBatches()
        {
            var bRetVal = true;
            try
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "ProcessBatches called", "ProcessManager" );
                if( m_htBatchCollection.Count > 0 )
                {
                    foreach( BatchManager objBatchManager in m_htBatchCollection.Values )
                    {
                        // The loop is left through the break statements below: when the batch
                        // reaches done or cancelled, or when a step returns false.
                        while( objBatchManager.GetBatchState != BatchState.State_IsDone || objBatchManager.GetBatchState != BatchState.State_CancelClicked )
                        {
                            // Pumps Windows messages each pass so progress forms and dialogs stay
                            // responsive while this loop runs on the UI thread.
                            Application.DoEvents();
                            // States not listed here (error, duplicate message, paused) do no work
                            // in this pass; the batch waits for the user to act.
                            switch (objBatchManager.GetBatchState)
                            {
                                case BatchState.State_UnInitialized:
                                    bRetVal = InitializeBatch(objBatchManager);
                                    break;
                                case BatchState.State_ProcessItems:
                                    bRetVal = ProcessItem(objBatchManager);
                                    break;
                                case BatchState.State_DeleteDupes:
                                    // Deletes one duplicate per pass, so a batch with three
                                    // duplicates stays in this state for at least three passes.
                                    m_objOutlookHelper.DeleteItemByEntryID(objBatchManager.GetNextDupEntryID(), objBatchManager.StoreID, m_RegistryManager.PermanentlyDeleteOnMove);
                                    objBatchManager.SetDupRemovalCaptions();
                                    break;
                            }
                            if (objBatchManager.GetBatchState == BatchState.State_IsErr ||
                                objBatchManager.GetBatchState == BatchState.State_ShowingDupMessage || objBatchManager.GetBatchState == BatchState.State_Paused)
                            {
                                // Throttles waiting states to one check per second instead of
                                // spinning.
                                Win32Helper.Sleep( 1000 );
                            }
                            if( objBatchManager.GetBatchState == BatchState.State_IsDone || objBatchManager.GetBatchState == BatchState.State_CancelClicked )
                            {
                                // Finish gets the watch file path the batch was loaded from.
                                objBatchManager.Finish( objBatchManager.LocalFile );
                                break;
                            }
                            if( !bRetVal )
                                break;
                        }
                        
                        if( !bRetVal )
                            break;
                    }
                    // Runs after every batch finishes or after an early break, so unfinished
                    // batches are dropped and must be picked up again by a later PopulateBatch.
                    m_htBatchCollection.Clear();
                }
                else
                    bRetVal = false;
            }
            catch( Exception ex )
            {
                bRetVal = false;
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "ProcessBatches Err : " + ex.Message, "ProcessManager" );
            }
            return bRetVal;
        }

        /// <summary>
        /// Runs an IManExt command that writes the current mode into a context collection, then
        /// reads the "IManExt.AppMode" item back as an integer. Returns -1 on any failure.
        /// </summary>
        private int GetAppMode()
        {
            dynamic contextItems = null;
            dynamic mode;
            try
            {
                mode = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("EF76573D-EE0B-11D3-AAAF-00C04F6803D1")));
                contextItems = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("62F8CCF6-3C71-11D2-8B38-00A0C970A730")));
                mode.Initialize(contextItems);
                mode.Execute();

                var nMode = (int)contextItems.Item("IManExt.AppMode");
                contextItems = null;

                return nMode;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "GetAppMode Err : " + ex.Message, "ProcessManager" );
                return -1;
            }
        }

        /// <summary>
        /// Creates a new connected DMS object on each call and sets the mode to Connected as a side
        /// effect; returns null if creation throws.
        /// </summary>
        private ManDMS GetDMSObject()
        {
            ManDMS objManDMS = null;
            try
            {
                if( objManDMS == null )
                {
                    objManDMS = new ManDMSClass();
                    m_lAppMode = ConnectMode.Connected;
                }
                return objManDMS;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "GetDMSObject Err : " + ex.Message, "ProcessManager" );
                return null;
            }
        }

        /// <summary>
        /// Loads the mobile-mode DMS type from MobileMode.dll in the install path and unwraps it;
        /// returns null when loading fails or the result is not a DMS.
        /// </summary>
        private DMS SafeGetMobileModeDMS()
        {
            DMS objDMS = null;
            try
            {
                var obj = Activator.CreateInstanceFrom( m_RegistryManager.GetInstallPath() + "MobileMode.dll", "Com.Jaldenex.MobileMode.DMS" );
                if( obj != null )
                {
                    ObjectHandle objHandle = obj as ObjectHandle;
                    if( objHandle != null )
                        objDMS = objHandle.Unwrap() as DMS;
                }
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "SafeGetMobileModeDMS Err : " + ex.Message + ex.StackTrace, "ProcessManager" );
                return null;
            }
            return objDMS;
        }

        private efsBusinessObject SafeCreateZalneLioObject()
        {
            try
            {
                return new efsBusinessObject();
            }
            catch( System.Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "SafeCreateZalneLioObject Err : " + ex.Message, "ProcessManager" );
                return null;
            }
        }

        /// <summary>
        /// Returns 0 when Outlook has no active explorer or on any error; otherwise returns the
        /// window found by the explorer's caption.
        /// </summary>
        private int GetOutlookWindowHandle()
        {
            var hWndOutlook = 0;
            Microsoft.Office.Interop.Outlook.Explorer objOutlookExplorer = null;

            try
            {
                // Refreshes the Outlook reference first, so this works even when the constructor's
                // earlier lookup set nothing.
                OutlookHelper.GetOutlookApp( ref m_outlookApp );
                objOutlookExplorer = m_outlookApp.ActiveExplorer();
                if( objOutlookExplorer != null )
                    hWndOutlook = Win32Helper.FindWindow( "", objOutlookExplorer.Caption );
                objOutlookExplorer = null;
                return hWndOutlook;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "GetOutlookWindowHandle Err : " + ex.Message + ex.StackTrace, "ProcessManager" );
                return 0;
            }
        }

        /// <summary>
        /// Scans the watch folder and queues each .txt file not already queued. Files older than
        /// the age threshold are skipped unless debug mode is on.
        /// </summary>
        public void PopulateBatch()
        {
            string[] strWatchFiles = null;
            BatchManager objBatchManager = null;
            
            try
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "PopulateBatch called", "ProcessManager" );
                strWatchFiles = Directory.GetFiles( m_RegistryManager.WatchFolder );
                if( strWatchFiles != null )
                {
                    foreach( string strFileItem in strWatchFiles )
                    {
                        if( File.Exists( strFileItem ) )
                        {
                            // Compares the last four characters of the name case-insensitively, so
                            // "BATCH.TXT" and "batch.txt" both match.
                            if( StringHelper.Right( Path.GetFileName( strFileItem ), 4 ).ToUpper() == ".TXT" )
                            {
                                // Dropping four characters gives the same key AddBatch builds:
                                // "Batch01.txt" is checked as "Batch01".
                                if (!IsAlreadyBatchPresent(StringHelper.Left(Path.GetFileName(strFileItem), Path.GetFileName(strFileItem).Length - 4)))
                                {
                                    if( !IsOldFile( strFileItem ) || m_RegistryManager.DebugMode )
                                    {
                                        // Checked again just before loading, as the file may
                                        // vanish between the directory listing and this point.
                                        if (File.Exists(strFileItem))
                                        {
                                            objBatchManager = AddBatch(strFileItem);
                                            if (objBatchManager != null)
                                                objBatchManager.SetOptions();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                objBatchManager = null;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "PopulateBatch Err : " + ex.Message, "ProcessManager" );
            }
        }

        /// <summary>
        /// True only when a batch is stored under the key; lookup errors are logged and reported as
        /// not present.
        /// </summary>
        private bool IsAlreadyBatchPresent( string strKey )
        {
            var bRetVal = false;
            try
            {
                if( m_htBatchCollection[strKey] != null )
                    bRetVal = true;
                return bRetVal;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "IsAlreadyBatchPresent Err : " + ex.Message, "ProcessManager" );
                return false;
            }
        }

        /// <summary>
        /// Loads the batch from its file and stores it only when loading succeeds. Returns null if
        /// loading fails or the key is already taken, because Hashtable.Add throws on a duplicate
        /// key.
        /// </summary>
        private BatchManager AddBatch( string strFileName )
        {
            var strKeyName = string.Empty;
            BatchManager objBatchManager = null;
            BatchManager objBatchManagerRetVal = null;

            try
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "AddBatch called", "ProcessManager" );
                objBatchManager = new BatchManager();
                objBatchManager.LocalFile = strFileName;
                
                if( objBatchManager.LoadBatch() )
                {
                    strKeyName = Path.GetFileNameWithoutExtension( strFileName );
                    if (strKeyName.Length == 0)
                        m_htBatchCollection.Add("", objBatchManager);
                    else
                        m_htBatchCollection.Add(strKeyName, objBatchManager);
                    objBatchManagerRetVal = objBatchManager;
                }
                objBatchManager = null;
                return objBatchManagerRetVal;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "AddBatch Err : " + ex.Message, "ProcessManager" );
                return null;
            }
        }

        /// <summary>
        /// Makes sure the batch's server session is connected, shows its progress form and
        /// initializes the batch once. Problems are reported through RaiseError on the batch; false
        /// is returned only when an exception escapes.
        /// </summary>
        private bool InitializeBatch( BatchManager objBatchManager )
        {
            try
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "InitializeBatch called", "ProcessManager" );
                // IsServerAvailable also removes a disconnected session with this name, which
                // clears the way for ConnectToServer to open a fresh one.
                if( !IsServerAvailable( objBatchManager.ServerName ) )
                {
                    if( m_lAppMode == ConnectMode.Connected )
                    {
                        // Only connected mode attempts a login; offline mode skips it and goes
                        // straight to the recheck.
                        ConnectToServer( objBatchManager.ServerName );
                    }
                    // The recheck decides the outcome, so ConnectToServer's return value is not
                    // needed here.
                    if( !IsServerAvailable( objBatchManager.ServerName ) )
                    {
                        m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "Unable to connect to WorkSite Server", "ProcessManager" );
                        objBatchManager.RaiseError( Resources.ConnectionError );
                    }
                }
                objBatchManager.ShowProgressBarForm( m_nParentWindow );
                Application.DoEvents();
                if( !objBatchManager.IsInitialized )
                {
                    // Checks IsInitialized again after the call, so a batch that reports success
                    // without becoming initialized is still treated as a failure.
                    if( !objBatchManager.InitializeBatch( m_iManDMS, ref m_outlookApp ) || !objBatchManager.IsInitialized )
                    {
                        m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "Initialize Failure", "ProcessManager" );
                        objBatchManager.RaiseError( Resources.InitializeError );
                    }
                }
                return true;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "InitializeBatch Err : " + ex.Message, "ProcessManager" );
                return false;
            }
        }

        /// <summary>
        /// Logs in to one named server through the RSDMSCmd command, then reports whether a session
        /// of that name is connected. Creates a DMS if none exists yet.
        /// </summary>
        private bool ConnectToServer( string strServerName )
        {
            var bRetVal = false;
            var strServerList = new string[1];
            ContextItems contextItems = null;
            RSDMSCmd serverConnectCmd = null;
            IManSession objManSession = null;

            try
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "ConnectToServer called", "ProcessManager" );
                if( m_iManDMS == null )
                    m_iManDMS = new ManDMSClass();
                // The context carries the DMS, the single server name, the product key, and flags
                // that skip redundant sessions and ignore the auto-login setting.
                contextItems = (ContextItems)Activator.CreateInstance( Type.GetTypeFromCLSID( new Guid( "62F8CCF6-3C71-11D2-8B38-00A0C970A730" ) ) );
                strServerList[0] = strServerName;
                contextItems.Add( "NRTDMS", m_iManDMS );
                contextItems.Add( "ParentWindow", 0 );
                contextItems.Add( "SelectedNRTSessionNames", strServerList );
                contextItems.Add( "ProductKey", PRODUCT_KEY_O2K );
                contextItems.Add( "IManExt.RSDMSCmd.IgnoreRedundantSessions", true );
                contextItems.Add( "IManExt.RSDMSCmd.DisregardAutoLoginSetting", true );
                serverConnectCmd = (RSDMSCmd)Activator.CreateInstance( Type.GetTypeFromCLSID( new Guid( "C96AD43F-6268-11D3-80D9-00C04F610D7A" ) ) );
                serverConnectCmd.Initialize( contextItems );
                serverConnectCmd.Update();
                // Execute runs when Update leaves the command active (enabled).
                if( serverConnectCmd.Status == (int)CommandStatus.nrActiveCommand )
                    serverConnectCmd.Execute();
                // Looks up the session by name after the command, so the result reflects its real
                // state whether or not Execute ran.
                objManSession = m_iManDMS.Sessions.ItemByName(strServerName);
                if( objManSession != null )
                    bRetVal = objManSession.Connected;
                // Turns off DMS notifications after each connection attempt, whether it succeeded
                // or not.
                DisableNotification();
                serverConnectCmd = null;
                contextItems = null;
                objManSession = null;
                return bRetVal;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "ConnectToServer Err : " + ex.Message, "ProcessManager" );
                return false;
            }
        }

        /// <summary>
        /// True only for an existing, connected session with this name; a session that exists but
        /// is not connected is removed. Errors go to m_strErrorMsg, not the log.
        /// </summary>
        private bool IsServerAvailable( string strServerName )
        {
            var bRetVal = false;
            IManSession objManSession = null;
            IManSessions objManSessions = null;

            try
            {
                objManSessions = m_iManDMS.Sessions;
                objManSession = objManSessions.ItemByName(strServerName);
                if( objManSession != null )
                {
                    if( objManSession.Connected )
                        bRetVal = true;
                    else
                        objManSessions.RemoveByName( strServerName );
                }
                objManSession = null;
                objManSessions = null;
                return bRetVal;
            }
            catch( Exception ex )
            {
                m_strErrorMsg = ex.Message;
                return false;
            }
        }

        private void DisableNotification()
        {
            try
            {
                ((IManDMS2)m_iManDMS).PerformNotification = false;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "DisableNotification Err : " + ex.Message, "ProcessManager" );
            }
        }

        /// <summary>
        /// Files the batch's next message, then advances its index. Returns false without reading a
        /// message when the batch is in error, which makes ProcessBatches stop; otherwise returns
        /// true even when filing the message failed.
        /// </summary>
        private bool ProcessItem( BatchManager objBatchManager )
        {
            bool bRetVal = false;
            string strEntryID = string.Empty;
            Destination objDestination = null;

            try
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "ProcessItem called", "ProcessManager" );
                // Covers batches that reach the item state without having passed through
                // InitializeBatch.
                if( !objBatchManager.IsInitialized )
                    InitializeBatch( objBatchManager );

                if( !objBatchManager.IsError )
                {
                    strEntryID = objBatchManager.GetNextMessageID();
                    objDestination = objBatchManager.DestinationObject;
                    Application.DoEvents();
                    switch( objBatchManager.GetItemType( strEntryID ) )
                    {
                        case ItemType.IsDupItem:
                            // Stores the entry ID minus its last four characters, unlike
                            // ProcessImport, which stores the full ID.
                            objBatchManager.DupesList.Add( StringHelper.Left( strEntryID, strEntryID.Length - 4 ) );
                            break;
                        case ItemType.IsProcessItem:
                            Application.DoEvents();
                            if( !m_objMailItem.SetItembyID( strEntryID, objBatchManager.StoreID ) )
                            {
                                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "Unable to retrieve Outlook message", "ProcessManager" );
                                objBatchManager.RaiseError( Resources.EMailError );
                            }
                            else
                            {
                                // Server-side batches hand the message to the batch's filer
                                // object; other batches import it directly.
                                if( objBatchManager.IsServerSideFiling )
                                {
                                    if( !SubmitServerFilingRequest( ref objBatchManager, ref objDestination ) )
                                        m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "SubmitServerFilingRequest Failed", "ProcessManager" );
                                }
                                else
                                {
                                    if( !ProcessImport( ref objBatchManager, ref objDestination, strEntryID ) )
                                        m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "ProcessItem Failed", "ProcessManager" );
                                }
                            }
                            break;
                    }
                    // Advances for duplicates and for failed messages too, so one bad message does
                    // not stall the batch.
                    objBatchManager.IncrementIndex();
                    bRetVal = true;
                }
                objDestination = null;
                return bRetVal;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "ProcessItem Err : " + ex.Message, "ProcessManager" );
                return false;
            }
        }

        /// <summary>
        /// Submits the current message to the batch's server-side filer. Returns false when the
        /// batch has no filer or an exception is swallowed; a rejected submission still returns
        /// true and is still added to filing history.
        /// </summary>
        private bool SubmitServerFilingRequest( ref BatchManager objBatchManager, ref Destination objDestination )
        {
            var bRetVal = false;
            try
            {
                var serverSideFilerObject = objBatchManager.ServerSideFilerObject;
                if( serverSideFilerObject == null )
                    m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "ERROR: Failed to get ServerSideFilingHandler object", "ProcessManager.SubmitServerFilingRequest" );
                else
                {
                    // The message is marked as queued only when the submission is accepted and the
                    // filing-properties setting is on; ProcessImport's later property stamp checks
                    // this mark.
                    if( serverSideFilerObject.SubmitFilingRequest( ref m_objMailItem ) )
                    {
                        if( m_RegistryManager.SetWorkSiteFilingProperties )
                            m_objMailItem.MarkAsQueued();
                    }
                    if( m_RegistryManager.AddToFilingHistory )
                    {
                        AddToFilingHistory( ref m_objMailItem, objDestination.DestinationObject, m_RegistryManager.ClientField, m_RegistryManager.MatterField, objBatchManager.FileAsPrivate );
                    }
                    bRetVal = true;
                }
            }
            catch( Exception )
            {
            }
            return bRetVal;
        }

        /// <summary>
        /// Imports the current message into WorkSite unless duplicate detection finds it already
        /// filed. It then updates filing history and filing properties. Returns true even when the
        /// user cancels the import; exceptions raise a batch error and return false.
        /// </summary>
        private bool ProcessImport( ref BatchManager objBatchManager, ref Destination objDestination, string strEntryID )
        {
            var bRetVal = false;
            var strDocID = string.Empty;

            try
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "ProcessImport called", "ProcessManager" );
                // Duplicate detection runs only when connected; offline every message goes
                // straight to import.
                if( AppMode == ConnectMode.Connected )
                {
                    bRetVal = m_Executor.DetectDupes(ref objDestination, objBatchManager.DupDetectionMethod, ref m_objMailItem, ref strDocID);
                    if( bRetVal )
                    {
                        objBatchManager.DupesList.Add( strEntryID );
                        if( objBatchManager.IsMoveOperation )
                        {
                            // A duplicate in a move batch is deleted now unless deletion is
                            // deferred with the notice shown; in that case it stays in DupesList
                            // for later removal.
                            if( !m_RegistryManager.DeferDupDeletion || m_RegistryManager.HideDupNotification )
                            {
                                if( m_RegistryManager.RemoveMessageonDupDetection )
                                    m_objOutlookHelper.DeleteItem( ref m_objMailItem, m_RegistryManager.PermanentlyDeleteOnMove );
                            }
                        }
                    }
                }
                if( !bRetVal )
                {
                    Application.DoEvents();
                    strDocID = m_Executor.ImportEmail(ref m_outlookApp, ref m_objMailItem, ref objDestination,
                        objBatchManager.ParentWnd, objBatchManager.Autoprofile, objBatchManager.FileAsPrivate, Online, ref m_iManOffSiteDMS, (NRTDocument)objBatchManager.DocTemplateObject);
                    // An empty document ID means the import failed or was cancelled, and either
                    // case cancels the batch.
                    if( !string.IsNullOrEmpty( strDocID ) )
                    {
                        Application.DoEvents();
                        if( objBatchManager.IsMoveOperation )
                        {
                            // The message is stamped before deletion, so the properties go with
                            // the moved item.
                            m_objMailItem.SetWorkSiteFilingProperties(objDestination.DestinationObject, GetDocID(strDocID), m_RegistryManager.FilingStatusTag);
                            m_objOutlookHelper.DeleteItem( ref m_objMailItem, m_RegistryManager.PermanentlyDeleteOnMove );

                        }
                        // For a folder move with no template yet, the first imported document
                        // becomes the template and later items are profiled from it automatically.
                        if( m_RegistryManager.ReUseProfile &&
                            string.IsNullOrEmpty( objBatchManager.DocTemplate ) &&
                            objBatchManager.IsFolderMove )

                        {
                            objBatchManager.SetDocTemplate( strDocID );
                            objBatchManager.Autoprofile = true;
                        }

                    }
                    else
                    {
                        // Failed or cancelled by user
                        objBatchManager.CancelClicked = true;
                        m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "Save to WorkSite Failed", "ProcessManager" );
                    }
                }
                // Runs for duplicates, for imported messages and for cancelled imports alike.
                if (m_RegistryManager.AddToFilingHistory)
                {
                    AddToFilingHistory(ref m_objMailItem, objDestination.DestinationObject, m_RegistryManager.ClientField,
                        m_RegistryManager.MatterField, objBatchManager.FileAsPrivate);
                }
                // Copy batches stamp the kept message, unless it is already queued for server
                // filing or the batch was cancelled.
                if (!objBatchManager.IsMoveOperation && m_RegistryManager.SetWorkSiteFilingProperties &&
                    !m_objMailItem.IsQueued() && !objBatchManager.CancelClicked)
                {
                    m_objMailItem.SetWorkSiteFilingProperties(objDestination.DestinationObject, GetDocID(strDocID), m_RegistryManager.FilingStatusTag);
                }
                return true;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "ProcessImport Err : " + ex.Message, "ProcessManager" );
                objBatchManager.RaiseError( Resources.FileToWorksiteError + " : " + ex.Message );
                return false;
            }
        }

        /// <summary>
        /// Builds an XML metadata record for a message filed to a document folder and passes it to
        /// the location suggestor's cache. Destinations that are not document folders are ignored;
        /// errors are logged, not thrown.
        /// </summary>
        internal static void AddToFilingHistory( ref MailItem mailItem, IManObject iManDestination, int nClientField, int nMatterField, bool bFileAsPrivate )
        {
            var strFolderPath = string.Empty;
            var strClient = string.Empty;
            var strMatter = string.Empty;
            var strConversationThread = string.Empty;
            var strActors = string.Empty;
            var strValueCache = string.Empty;
            var strLuggageTag = string.Empty;
            IManWorkspace objManWorkspace = null;
            IManDocumentFolder objDocFolder = null;
            try
            {
                LogManager.GetInstance().Add(LogManager.LOG_LEVEL.LOG_FUNCTION_CALL, "AddToFilingHistory called", "ProcessManager");
                if( iManDestination.ObjectType.SupportsType( imObjectType.imTypeDocumentFolder ) )
                {
                    objDocFolder = (IManDocumentFolder)iManDestination;
                    objManWorkspace = objDocFolder.Workspace;
                    var strWSPName = string.Empty;
                    if (objManWorkspace != null)
                    {
                        strWSPName = objManWorkspace.Name;
                        // Client
                        object objAttrb = objManWorkspace.GetAttributeValueByID(
                            (imProfileAttributeID)nClientField);
                        // The attribute may be a plain string or a custom attribute object, whose
                        // Name is used; any other value leaves the client empty.
                        if (objAttrb is string)
                            strClient = objAttrb as string;
                        else
                        {
                            var objCustomAttribute = objAttrb as IManCustomAttribute;
                            if (objCustomAttribute != null)
                                strClient = objCustomAttribute.Name;
                        }

                        objAttrb = objManWorkspace.GetAttributeValueByID((imProfileAttributeID)nMatterField);
                        if (objAttrb is string)
                            strMatter = (string)objAttrb;
                        else
                        {
                            var objCustomAttribute = objAttrb as IManCustomAttribute;
                            if (objCustomAttribute != null)
                                strMatter = objCustomAttribute.Name;
                        }
                    }

                    strConversationThread = mailItem.FullConversationThread;
                    if (strConversationThread == null)
                        strConversationThread = string.Empty;
                    // Caps the thread value at 44 characters; a 60-character thread keeps its
                    // first 44.
                    if (strConversationThread.Length > 44)
                        strConversationThread = strConversationThread.Substring(0, 44);

                    // Domains are read once from the folder's DMS sessions and reused for every
                    // later message in the process.
                    if (SubDomains.Count == 0)
                        SubDomains = GetEmailDomains(objDocFolder.Database.Session.DMS.Sessions);

                    strActors = mailItem.GetActors(SubDomains);
                    try
                    {
                        // A folder path failure leaves the path empty rather than dropping the
                        // whole record.
                        strFolderPath = GetFolderPath(objDocFolder);
                    }
                    catch
                    {
                    }

                    
                    // Private filing switches the prefix, so with FirmID "F1", database "DB1" and
                    // folder 123 the tag is "[F1-DB1.FIDX123]" instead of "[F1-DB1.FID123]".
                    var tagPrefix = "FID";
                    if (bFileAsPrivate)
                        tagPrefix = "FIDX";

                    strLuggageTag = String.Format("[{0}-{1}.{2}{3}]", RegistryManager.GetInstance().FirmID, objDocFolder.Database.Name, tagPrefix, objDocFolder.FolderID);

                    strValueCache = CreateEmailMetaDataXML(strConversationThread, strActors, mailItem.Subject, objDocFolder.ObjectID, objDocFolder.Name,
                        strFolderPath, strWSPName, strClient, strMatter, objDocFolder.Database.Name, objDocFolder.FolderID.ToString(), strLuggageTag);
                    
                    m_objZalneLio._CacheEmailMetaData(strValueCache);
                }
                objDocFolder = null;
                objManWorkspace = null;
            }
            catch( Exception ex )
            {
                LogManager.GetInstance().Add( LogManager.LOG_LEVEL.LOG_ERROR, "AddToFilingHistory Err : " + ex.Message, "ProcessManager" );
            }
        }

        /// <summary>
        /// Collects the non-empty "Email Domain" configuration value of each connected session. An
        /// exception stops the scan and returns the domains found so far.
        /// </summary>
        private static List<string> GetEmailDomains( IManSessions oManSessions )
        {

            var oEmailDomains = new List<string>();
            var EmailDomain = string.Empty;
            try
            {
                foreach (IManSession oimsSession in oManSessions) //All connected DMSession Loop from Session CoLLection
                {
                    if( oimsSession.Connected == true )
                    {
                        EmailDomain = oimsSession.ConfigurationData.ItemByName("Email Domain").Value; //email Domain
                        if (EmailDomain != "")
                            oEmailDomains.Add(EmailDomain);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().Add(LogManager.LOG_LEVEL.LOG_ERROR, "Error: " + ex.ToString() , "ProcessManager.GetEmailDomains");
            }

            return oEmailDomains;
        }

        /// <summary>
        /// Offline filing always reports document ID "0"; connected filing passes the ID through
        /// unchanged.
        /// </summary>
        private string GetDocID(string strDocID)
        {
            string strRetVal = string.Empty;
            if (m_lAppMode == ConnectMode.Offline)
                strRetVal = "0";
            else
                strRetVal = strDocID;
            return strRetVal;
        }

        /// <summary>
        /// To get the Folder Path
        /// </summary>
        internal static String GetFolderPath( IManFolder objMasterFolder )
        {
            try
            {
                // Joins the names in the folder's Path with backslashes, then trims the leading
                // one: folders "A" then "B" give "A\B". Returns "" on any error.
                IManFolders objmanFolders = objMasterFolder.Path;
                String folderPath = "";

                foreach( IManFolder objManFolder in objmanFolders )
                {
                    folderPath = folderPath + "\\" + objManFolder.Name;
                }
                return folderPath.TrimStart( new[] { '\\' } );
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Escapes the free-text fields before formatting. The conversation thread, moniker, folder
        /// ID and luggage tag go in as given, and an error returns an empty string.
        /// </summary>
        private static string CreateEmailMetaDataXML( string strConversationThread, string strActors, string strSubject,
            string strMoniker, string strFolderName, string strFolderPath, string strWorkSpaceName, string strClient, string strMatter, string strDatabaseName,
            string strFolderID, string strLuggageTag)
        {
            try
            {
                strActors = ReplaceHTMLEncode( strActors );
                strSubject = ReplaceHTMLEncode( strSubject );
                strFolderName = ReplaceHTMLEncode( strFolderName );
                strFolderPath = ReplaceHTMLEncode( strFolderPath );
                strWorkSpaceName = ReplaceHTMLEncode( strWorkSpaceName );
                strClient = ReplaceHTMLEncode( strClient );
                strMatter = ReplaceHTMLEncode( strMatter );
                strDatabaseName = ReplaceHTMLEncode( strDatabaseName );
                return ( string.Format( "<emailmetadata><luggagetag>{0}</luggagetag><convthread>{1}</convthread><actors>{2}</actors><subject>{3}</subject><folderid>{4}</folderid><foldername>{5}</foldername><foldermoniker>{6}</foldermoniker><folderpath>{7}</folderpath><workspacename>{8}</workspacename><client>{9}</client><matter>{10}</matter><databasename>{11}</databasename></emailmetadata>",
                        strLuggageTag, strConversationThread, strActors, strSubject, strFolderID, strFolderName, strMoniker, strFolderPath, strWorkSpaceName,
                        strClient, strMatter, strDatabaseName ) );
            }
            catch( Exception ex )
            {
                LogManager.GetInstance().Add( LogManager.LOG_LEVEL.LOG_ERROR, "CreateEmailMetaDataXML Err : " + ex.Message, "ProcessManager" );
                return string.Empty;
            }
        }

        private static string ReplaceHTMLEncode( string strInput )
        {
            try
            {
                // The ampersand is replaced first, so the entities added next are not escaped
                // twice; "a<b&c" becomes "a&lt;b&amp;c".
                strInput = Regex.Replace( strInput, "&", "&amp;" );
                // On a null input Regex.Replace throws ArgumentNullException, so the catch below
                // turns null into an empty string.
                strInput = Regex.Replace( strInput, "'", "&apos;" );
                strInput = Regex.Replace( strInput, "\"", "&quot;" );
                strInput = Regex.Replace( strInput, ">", "&gt;" );
                strInput = Regex.Replace( strInput, "<", "&lt;" );
                return strInput;
            }
            catch( Exception ex )
            {
                LogManager.GetInstance().Add( LogManager.LOG_LEVEL.LOG_ERROR, "ReplaceHTMLEncode Err : " + ex.Message, "ProcessManager" );
                return string.Empty;
            }
        }

        /// <summary>
        /// To check if the file's age exceeds the configured threshold
        /// </summary>
        private bool IsOldFile( string strFileName )
        {
            var bReturnValue = false;
            try
            {
                // Measures from midnight today, not from now, so a file written earlier today
                // gives a negative span and is never old. One written at 18:00 yesterday is 21600
                // seconds old.
                if( (DateTime.Today - File.GetLastWriteTime( strFileName )).TotalSeconds > m_RegistryManager.FileAgeThreshold )
                    bReturnValue = true;
                return bReturnValue;
            }
            catch( Exception ex )
            {
                m_LogManager.Add( LogManager.LOG_LEVEL.LOG_ERROR, "IsOldFile Err : " + ex.Message, "ProcessManager" );
                return false;
            }
        }

        /// <summary>
        /// Reflects the mode after construction, including the Connected value GetDMSObject forces.
        /// </summary>
        public ConnectMode AppMode
        {
            get
            {
                return m_lAppMode;
            }
        }

        /// <summary>
        /// False for offline mode and for any unrecognized mode value; ProcessImport passes it to
        /// ImportEmail.
        /// </summary>
        public bool Online
        {
            get
            {
                return AppMode == ConnectMode.Connected;
            }
        }

    }
}
