/*
 * Implements a COM-visible menu command that files either the selected Outlook items or the single
 * open message through an import handler. The host calls Initialize with its context items, which
 * builds the context helper and sets up the shared static EFS objects. Execute then records this
 * instance in Instance and runs DoFiling. DoFiling checks the connection, obtains the Outlook
 * application, reloads registry options, refuses a few unsupported situations, decides whether
 * server-side filing applies, optionally warns about large batches, and then hands the items to
 * ProcessSingleItem or ProcessSelection. The refresh flag those methods return is passed back to
 * the context helper.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Text;
using Microsoft.Win32;
using zalneLio;
using Com.Jaldenex.Worksite.iManExt;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace BulkLoader
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("BulkLoader.cmdBulkLoader")]
	[Guid("5725A50C-2972-43b4-8620-2612A0160ACD")]
	public class cmdBulkLoader : ICommand
	{
		/// <summary>
		/// Backing fields for the ICommand properties below; each property only reads and writes
		/// its own field.
		/// </summary>
		private string commandMenuText = string.Empty;

		private int commandHelpId;

		private int commandStatus;

		private int commandOptions;

		private int commandAccelerator;

		private object CommandTag;

		private object commandLargeBitmap;

		private object commandBitmapEx;

		private object commandBitmap;

		private string commandHelpText = string.Empty;

		private string commandHelpFile = string.Empty;

        private Commands commandSubCommands;

        private string m_strCommandName = string.Empty;
        private string m_strCommandTitle = string.Empty;
        private string m_strCommandLabel = string.Empty;
        private CommandType m_enCommandType = CommandType.COMMAND_TYPE_MENUITEM;
		/// <summary>
		/// Cached Outlook application: DoFiling fetches it once through GetOutlookAppObj and reuses
		/// it on later clicks of the same instance.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.Application m_oApp;
        /// <summary>
        /// Shared registry options, re-read on each DoFiling through GetOptions.
        /// </summary>
        private RegistryHelper m_oOptions;
        private ContextItems m_contextItems;
        private Debug m_log;
        /// <summary>
        /// Built by Initialize from the host context; DoFiling and both Process methods depend on
        /// it, so Initialize must run before Execute.
        /// </summary>
        private cContextHelper m_oContextHelper;
        private Microsoft.Office.Interop.Outlook.Application oOutlookApp;
        /// <summary>
        /// Set by Execute to the command being run, so it holds the most recently executed
        /// instance.
        /// </summary>
        public static cmdBulkLoader Instance { get; private set; }
        /// <summary>
        /// The EFS objects are static, so every instance of this command shares them. Initialize
        /// replaces s_oEFS each time but creates s_oZalneLio only once.
        /// </summary>
        private static zalneLio.efsBusinessObject s_oEFS;
        private static cZalneLioWrapper s_oZalneLio;
        /// <summary>
        /// Recreated by DoFiling on every run and disposed in its finally block, so it is valid
        /// only during one filing pass.
        /// </summary>
        private cExplorerWrapper m_oExplorerWrapper;
        /// <summary>
        /// Owner window for message boxes and the progress form: the context's parent window when
        /// it has one, otherwise the explorer's window holder. Set by DoFiling.
        /// </summary>
        public HandleHolder ActiveWindowHandle { get; private set; }

		public cmdBulkLoader ()
		{
            this.TextLabel = "cmdBulkLoader";
            this.Name = "BulkLoader.cmdBulkLoader";
            this.Type = CommandType.COMMAND_TYPE_MENUITEM;
			this.MenuText = "BulkLoaderCmd";
            m_log = Debug.SingletonDebug();
            m_log.Add(4, "cmdBulkLoader.Constructor called", "cmdBulkLoader");
			
		}

        /// <summary>
        /// Releases the COM reference in oOutlookApp if one is held; any error is swallowed because
        /// an exception escaping a finalizer would end the process.
        /// </summary>
        ~cmdBulkLoader()
        {
            try
            {
                if (oOutlookApp != null)
                {
                    Marshal.ReleaseComObject(oOutlookApp);
                    oOutlookApp = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// These static accessors return the shared EFS objects, which stay null until some
        /// instance's Initialize has set them.
        /// </summary>
        public static zalneLio.efsBusinessObject EFS
        {
            get
            {
                return s_oEFS;
            }
        }

        public static cZalneLioWrapper EFSWrapper
        {
            get
            {
                return s_oZalneLio;
            }
        }

        public string Name
        {
            get
            {
                return m_strCommandName;
            }
            set
            {
                m_strCommandName = value;
            }
        }

        public CommandType Type
        {
            get
            {
                return m_enCommandType;
            }
            set
            {
                m_enCommandType = value;
            }
        }

        public string Title
        {
            get
            {
                return m_strCommandTitle;
            }
            set
            {
                m_strCommandTitle = value;
            }
        }

        public string TextLabel
        {
            get
            {
                return m_strCommandLabel;
            }
            set
            {
                m_strCommandLabel = value;
            }
        }

        public object Tag
        {
            get
            {
                return CommandTag;
            }
            set
            {
                CommandTag = value;
            }
        }
        public int Status
        {
            get
            {
                return commandStatus;
            }
            set
            {
                commandStatus = value;
            }
        }

        public int Options
        {
            get
            {
                return commandOptions;
            }
            set
            {
                commandOptions = value;
            }
        }
        public string MenuText
        {
            get
            {
                return commandMenuText;
            }
            set
            {
                commandMenuText = value;
            }
        }


        public object LargeBitmap
        {
            get
            {
                return commandLargeBitmap;
            }
            set
            {
                commandLargeBitmap = value;
            }
        }

        public string HelpText
        {
            get
            {
                return commandHelpText;
            }
            set
            {
                commandHelpText = value;
            }
        }

        public int HelpID
        {
            get
            {
                return commandHelpId;
            }
            set
            {
                commandHelpId = value;
            }
        }

        public string HelpFile
        {
            get
            {
                return commandHelpFile;
            }
            set
            {
                commandHelpFile = value;
            }
        }

        public ContextItems Context
        {
            get
            {
                return m_contextItems;
            }
        }

        public Commands SubCommands
        {
            get
            {
                return commandSubCommands;
            }
            set
            {
                // The setter ignores the assigned value and clears the field, so SubCommands stays
                // null.
                commandSubCommands = null;
            }
        }

        public object BitmapEx
        {
            get
            {
                return commandBitmapEx;
            }
        }

        public object Bitmap
        {
            get
            {
                return commandBitmap;
            }
            set
            {
                commandBitmap = value;
            }
        }

        public int Accelerator
        {
            get
            {
                return commandAccelerator;
            }
            set
            {
                commandAccelerator = value;
            }
        }

		/// <summary>
		/// Stores the host context and wraps it in a context helper. s_oEFS takes the helper's EFS
		/// object, or a new one when the helper has none; s_oZalneLio is created only if no earlier
		/// instance made it. Exceptions are logged at level 0 and swallowed, so m_oContextHelper
		/// may stay null, and DoFiling's catch then reports the resulting error in a message box.
		/// </summary>
		public void Initialize (ContextItems context)
		{
			try
			{
				m_contextItems = context;
                m_oContextHelper = new cContextHelper(ref m_contextItems);

                s_oEFS = m_oContextHelper.EFSObject;
                if (s_oEFS == null)
                {
                    s_oEFS = new efsBusinessObject();
                }
                if (s_oZalneLio == null)
                {
                    s_oZalneLio = new cZalneLioWrapper();
                }

            }
			catch (Exception exc)
			{
                m_log.Add(0, exc.Message, "cmdBulkLoader.Initialize");
			}

            m_log.Add(4, "cmdBulkLoader.Initialize called", "cmdBulkLoader");
		}

		/// <summary>
		/// Nothing needs refreshing; the method exists because ICommand declares it.
		/// </summary>
		public void Update ()
		{
		}

        ///<summary>
        /// Master function called from the custom toolbar button when clicked.
        ///</summary>
        public void Execute()
        {
            try
            {
                m_log.Add(4, "cmdBulkLoader.Execute called", "cmdBulkLoader");
                // Instance is assigned before filing starts, so cmdBulkLoader.Instance refers to
                // this command for the whole of DoFiling.
                Instance = this;
                DoFiling();
            }
            catch (System.Exception Exc)
            {
                m_log.Add(0, "Exception: " + Exc.Message + Exc.StackTrace, "cmdBulkLoader::Execute");
            }
        }
        /// <summary>
        /// Runs one filing pass. It returns without filing when not connected, when no Outlook
        /// application is available, when the Advanced Find window is in front and that check is
        /// enabled, when a file-site store is selected outside single-message mode, when the count
        /// is zero or less, or when the user cancels the batch warning. Exceptions are logged and
        /// shown in a message box.
        /// </summary>
        private void DoFiling ()
        {
            m_log.Add(0, "CmdBulkLoader.DoBulkFiling  @@@@@", "CmdBulkLoader");
            // bRefresh stays false on every early return; only the Process methods can set it to
            // true.
            bool bRefresh = false;
            int nSelCount;
            bool bDoServerSideFiling =false;            
            try
            {
                if (!m_oContextHelper.IsConnected())
                {
                    m_log.Add(0, "Not connected to solleNix", "CmdBulkLoader.DoFiling");
                    return;
                }
                if (m_oApp == null)
                {
                    m_oApp = GetOutlookAppObj();
                }
                if (m_oApp == null)
                {
                    m_log.Add(0, "Could not get Outlook application object", "CmdBulkLoader.DoFiling");
                    return;
                }

                m_oExplorerWrapper = new cExplorerWrapper(ref m_oApp);
                m_oOptions = GetOptions();
                // The paths are built by plain concatenation, so EXEPath must end in a path
                // separator for the DLL names to resolve.
                RedemptionLoader.DllLocation32Bit = m_oOptions.EXEPath + @"Redemption.dll";
                RedemptionLoader.DllLocation64Bit = m_oOptions.EXEPath + @"Redemption64.dll";
                ActiveWindowHandle = m_oContextHelper.ParentWindow == null ? m_oExplorerWrapper.hWndHolder : m_oContextHelper.ParentWindow;

                // The foreground caption check runs only when the DisableAdvancedFindWindow option
                // is on.
                if (m_oOptions.DisableAdvancedFindWindow)
                {
                    if (IsAdvancedFindWndOnTop())
                    {
                        MessageBox.Show(ActiveWindowHandle, Helper.GetResource(Properties.BulkLoaderLocalizableResources.DragAndDropWarningMessage), Properties.BulkLoaderLocalizableResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // Items from a file-site store are refused in selection mode but are still allowed
                // for a single open message.
                if (m_oExplorerWrapper.IsSourceStoreFileSite && !m_oContextHelper.IsSingleMessageMode())
                {
                    MessageBox.Show(ActiveWindowHandle, Helper.GetResource(Properties.BulkLoaderLocalizableResources.DUP_WARNING_ALL), Properties.BulkLoaderLocalizableResources.msgWorksite);
                    return;
                }

                // Single-message mode always counts as 1; otherwise the explorer's selection count
                // is used.
                nSelCount = GetSelectionCount(m_oContextHelper, ref m_oExplorerWrapper);
                if (0 >= nSelCount)
                {
                    m_log.Add(0, "Invalid selection count", "CmdBulkLoader.DoFiling");
                    // An empty selection still reports false to the context helper before
                    // returning.
                    m_oContextHelper.SetRefreshFlag(bRefresh);
                    return;
                }

                bool bNoFilingReason = false;
                bool bServerSideFilingEnabled = false;
                OutlookItem oneMsgitem = null;

                // One sample item decides the store type: the context's mail item when present,
                // otherwise the first selected item. Outlook selections are indexed from 1.
                if (m_oContextHelper.Mailitem == null)
                {
                    if (m_oExplorerWrapper.SelectionCount > 0)
                        oneMsgitem = new OutlookItem(m_oExplorerWrapper.Selection()[1], m_log);
                }
                else
                {
                    oneMsgitem = new OutlookItem(m_oContextHelper.Mailitem, m_log);
                }
                // The cast yields null when the parent is not a Folder, and a null folder keeps
                // server-side filing off.
                Microsoft.Office.Interop.Outlook.Folder msgFolder = oneMsgitem != null ? oneMsgitem.Parent as Microsoft.Office.Interop.Outlook.Folder : null;

                // Server-side filing is considered only when the context names a destination that
                // can be wrapped and is valid; the destination's own setting is read first.
                if (m_oContextHelper.DestinationObject != null)
                {
                        cDestination targetDestination = new cDestination(m_oContextHelper.DestinationObject, ActiveWindowHandle, true, true);
                        if (targetDestination == null)
                        {
                            m_log.Add(0, "Could not create cDestination object", "CmdBulkLoader.DoFiling");
                            return;
                        }
                        if (!targetDestination.Valid)
                        {
                            m_log.Add(0, "Invalid destination object", "CmdBulkLoader.DoFiling");
                            return;
                        }
                        bServerSideFilingEnabled = targetDestination.IsServerSideFilingEnabled();

                    // All of these must hold: autoprofile on, EMM installed and enabled,
                    // client-side filing not forced, not in off-site mode, the destination
                    // allowing it, and the sample message's folder having a store.
                    if (m_oOptions.Autoprofile
                        && m_oOptions.EMMIsInstalledAndEnabled
                        && !m_oOptions.AlwaysUseClientSideFiling
                        && !m_oContextHelper.InOffSiteMode
                        && bServerSideFilingEnabled && msgFolder != null && msgFolder.Store != null)
                    {
                        Microsoft.Office.Interop.Outlook.OlExchangeStoreType storeType = msgFolder.Store.ExchangeStoreType;
                        // Only the three Exchange mailbox store types enable server-side filing; a
                        // non-Exchange store type, for example a local data file, leaves it false.
                        if (storeType == Microsoft.Office.Interop.Outlook.OlExchangeStoreType.olExchangeMailbox || storeType == Microsoft.Office.Interop.Outlook.OlExchangeStoreType.olPrimaryExchangeMailbox || storeType == Microsoft.Office.Interop.Outlook.OlExchangeStoreType.olAdditionalExchangeMailbox)
                        {
                            bDoServerSideFiling = true;
                        }
                    }
                }

                m_log.Add(4, "DoServerSideFiling: " + bDoServerSideFiling.ToString(), "CmdBulkLoader.DoFiling");
                // The sample wrapper was only needed for the store check and is not used for
                // filing.
                oneMsgitem = null;

                // The warning applies only to client-side filing and only when the count exceeds
                // Threshold: with Threshold 50, 51 items prompt and 50 do not.
                if (!bDoServerSideFiling && m_oOptions.ShowFilingProcessWarning && nSelCount > m_oOptions.Threshold)
                {
                    // ShowFilingWarning returns true for OK, so any other answer sets
                    // bNoFilingReason and stops the run.
                    bNoFilingReason = !ShowFilingWarning(m_oExplorerWrapper.hWnd);
                }

                if (bNoFilingReason)
                {
                    m_log.Add(0, "User cancelled operation", "CmdBulkLoader.DoFiling");
                    return;
                }

                if (m_oContextHelper.IsSingleMessageMode())
                {
                    //single email
                    bRefresh = ProcessSingleItem(m_oContextHelper, ref m_oExplorerWrapper, bDoServerSideFiling);
                }
                else
                {
                    bRefresh = ProcessSelection(ref m_oExplorerWrapper, bDoServerSideFiling);
                }

                // The refresh flag is passed to the context, and the refresh suggestion is set
                // only when the filing asks for a refresh.
                m_oContextHelper.SetRefreshFlag(bRefresh);
                if (bRefresh) RegistryHelper.SetRefreshSuggestionFlag();

                // Server-side filing is followed by a sync of the explorer's current folder.
                if (bDoServerSideFiling) SyncFolder();

            }
            catch (Exception ex)
            {
                m_log.Add(0, ex.ToString(), "CmdBulkLoader.DoFiling");
                // The user sees the exception's source, the method that threw it and its message;
                // the full text goes only to the log.
                string msg = ex.Source + ": " + ex.TargetSite + "\n" + ex.Message;
                MessageBox.Show(this.ActiveWindowHandle, msg, Properties.BulkLoaderLocalizableResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
			finally
			{
                 // Disposal sits in finally so the wrapper is released after normal completion,
                 // early returns and exceptions alike.
                 if (m_oExplorerWrapper != null)
                {
                    m_oExplorerWrapper.Dispose();
                    m_oExplorerWrapper = null;
                }
            }
        }
        /// <summary>
        /// Adds the active explorer's current folder to the application-folders sync group and
        /// starts that group. Each step stops quietly if an object is missing, and exceptions are
        /// only logged, so a failed sync does not reach DoFiling's error message.
        /// </summary>
        private void SyncFolder()
        {
            m_log.Add(4, "Enter", "CmdBulkLoader.SyncFolder");
            try
            {
                NameSpace outlookNameSpace = m_oApp.GetNamespace("MAPI");
                SyncObjects syncObjs = outlookNameSpace.SyncObjects;
                if (syncObjs != null)
                {
                    m_log.Add(4, "Got Sync objects", "CmdBulkLoader.SyncFolder");
                    Explorer outlookExplorer = m_oApp.ActiveExplorer();
                    if (outlookExplorer != null)
                    {
                        m_log.Add(4, "Got Active Explorer window", "CmdBulkLoader.SyncFolder");
                        SyncObject appFolders = syncObjs.AppFolders;
                        MAPIFolder inboxFolder = outlookNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
                        MAPIFolder currentFolder = outlookExplorer.CurrentFolder;
                        if (appFolders != null && currentFolder != null)
                        {
                            m_log.Add(4, "Synching Folder: " + currentFolder.Name, "CmdBulkLoader.SyncFolder");
                            // Setting InAppFolderSyncObject puts the folder into the AppFolders
                            // group, which Start then synchronizes.
                            currentFolder.InAppFolderSyncObject = true;
                            appFolders.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_log.Add(0, ex.ToString(), "CmdBulkLoader.SyncFolder");
                
            }
            m_log.Add(4, "Exit", "CmdBulkLoader.SyncFolder");
        }
        /// <summary>
        /// Reads the foreground window's caption and returns true when it contains the text
        /// "Advanced Find"; string.Contains makes this a case-sensitive substring match.
        /// </summary>
        private bool IsAdvancedFindWndOnTop ()
        {
            bool bRet = false;
            IntPtr hPrimaryWindow;
            int hActiveWindow;
            hActiveWindow = User32.GetForegroundWindow();
            hPrimaryWindow = new IntPtr(hActiveWindow);
            // The buffer is the caption length plus one for the terminating null that
            // GetWindowText writes.
            StringBuilder sbCaption = new StringBuilder(User32.GetWindowTextLength(hPrimaryWindow) + 1);
            User32.GetWindowText(hPrimaryWindow, sbCaption, sbCaption.Capacity);
            if (sbCaption.ToString().Contains("Advanced Find"))
            {
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// Files every selected item through one cImportHandler and returns that handler's refresh
        /// flag, or false if the handler was never created. A first pass probes each item. A second
        /// pass walks the selection from last to first, shows a progress form after a delay, skips
        /// flagged items and stops on cancel or import failure.
        /// </summary>
        private bool ProcessSelection (ref cExplorerWrapper oExplorerWrapper, bool bDoServerSideFiling)
        {
            m_log.Add(0, "Enter", "CmdBulkLoader.ProcessSelection");
            // The original cursor is restored in finally, because the loop sets the wait cursor on
            // every step.
            Cursor SaveCursor = Cursor.Current;
            Microsoft.Office.Interop.Outlook.Selection oItems = oExplorerWrapper.Selection();
            cImportHandler cSpooler = null;
            int nCount = oItems.Count;
            BulkMailItem oItem = new BulkMailItem();

            bool bMissingSearchKey = false;
            try
            {
                FormSpooling oSpoolingForm = new FormSpooling(1, nCount);

                cSpooler = new cImportHandler(ref m_oContextHelper, ref oExplorerWrapper, ref m_oOptions);
                // If the handler already failed or was cancelled while being built, nothing is
                // filed and the method returns its refresh flag.
                if (!cSpooler.ImportFailedOrCancelled)
                {
                    int nSMIMEEmailDetected = 0;
                    // Probe pass: each item whose cast to MailItem or MessageClass read throws is
                    // counted, and one or more such items produce a single notice before filing
                    // starts.
                    for (int iter = 1; iter <= nCount; iter++)
                    {
                        try
                        {
                            string messageClass = ((MailItem)oItems[iter]).MessageClass;
                        }
                        catch (Exception ex)
                        {
                            nSMIMEEmailDetected++;
                            m_log.Add(4, "Exception: " + ex.Message + ex.StackTrace, "cmdBulkLoader:ProcessSelection");
                        }
                    }
                    if (nSMIMEEmailDetected >= 1)
                        MessageBox.Show(ActiveWindowHandle, Helper.GetResource(Properties.BulkLoaderLocalizableResources.OneAtATimeSIMEemailFiling), Properties.BulkLoaderLocalizableResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    int ifile =  1;
                    // The loop runs from the last index down to 1, while ifile counts the steps
                    // taken, starting at 1.
                    for (int iter = nCount; iter >= 1; iter--)
                    {
                        // For selections over 250 items, every 100th step re-reads the selection
                        // and starts a fresh BulkMailItem: with 300 items this happens when ifile
                        // is 100, 200 and 300.
                        if (nCount > 250 && (ifile % 100) == 0)
                        {
                            m_log.Add(4, "Refresh Selection Object - > 250", "cmdBulkLoader:ProcessSelection");
                            oItems = oExplorerWrapper.RefreshSelection();
                            oItem = null;
                            oItem = new BulkMailItem();
                        }

                        // Progress counts up while iter counts down: the first step (iter =
                        // nCount) shows 1 and the last shows nCount.
                        oSpoolingForm.Progress = nCount - iter + 1;

                        Cursor.Current = Cursors.WaitCursor;
                        // The form appears only once the handler's elapsed seconds exceed
                        // SpoolingMessageDelay, and is shown only while it is not already visible.
                        if (!(oSpoolingForm as Control).Visible && (cSpooler.ElapsedSeconds > m_oOptions.SpoolingMessageDelay))
                        {
                            oSpoolingForm.ShowDlg(ActiveWindowHandle);   // Won't recognize registry change till next click
                        }
                        // A cancel or failure is checked before each item; breaking out skips the
                        // remaining items and also FinalizeBatch below.
                        if (oSpoolingForm.CancelClicked || cSpooler.ImportFailedOrCancelled)
                        {
                            break;
                        }

                        bool bSkipItem = false;
                        try
                        {
                            // Once any probe failed, items of class IPM.Note.SMIME are skipped. If
                            // reading the class throws here, the error is ignored and the item is
                            // still filed.
                            if (((MailItem)oItems[iter]).MessageClass == "IPM.Note.SMIME" && nSMIMEEmailDetected >= 1) // Don't even try to Setitem these
                            {
                                m_log.Add(4, "Skipped Filing Encrypted Email, Subject: " + ((MailItem)oItems[iter]).Subject, "cmdBulkLoader:ProcessSelection");
                                bSkipItem = true;
                            }
                        }
                        catch (Exception) { }

                        if (!bSkipItem)
                        {
                            object msgItem = oItems[iter];
                            oItem.SetItem(msgItem);

                            // With server-side filing, an item with an empty search key is skipped
                            // and reported once after the loop; otherwise it goes to the handler.
                            if (oItem.SearhKey.Length == 0 & bDoServerSideFiling)
                            {
                                m_log.Add(0, "Skipped Filing as search-key is empty. MailItem-Subject: " + oItem.Subject, "CmdBulkLoader.ProcessSelection");
                                bMissingSearchKey = true;
                            }
                            else
                            {
                                cSpooler.ProcessItem(ref oItem);
                                if (cSpooler.ImportFailedOrCancelled)
                                {
                                    break;
                                }
                            }
                            msgItem = null;
                        }
                        ifile++;
                    }
                    // The batch is finalized only when the loop was not stopped by a cancel or a
                    // handler failure.
                    if (!(oSpoolingForm.CancelClicked || cSpooler.ImportFailedOrCancelled))
                    {
                        cSpooler.FinalizeBatch(oSpoolingForm);
                    }
                    if ((oSpoolingForm as Control).Visible)
                    {
                        oSpoolingForm.Hide();
                        oSpoolingForm.Close();
                    }

                    oItems = null;
                    if (bMissingSearchKey)
                    {
                        MessageBox.Show(ActiveWindowHandle, Helper.GetResource(Properties.BulkLoaderLocalizableResources.EmailWithNoSearchKey), Properties.BulkLoaderLocalizableResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged at level 4 only; the caller still receives whatever
                // refresh flag the handler holds.
                m_log.Add(4, "Exception: " + ex.Message + ex.StackTrace, "cmdBulkLoader:ProcessSelection");
            }
            finally
            {
                Cursor.Current = SaveCursor;
                // The explorer is re-activated after filing whether or not an error occurred.
                oExplorerWrapper.Activate();
            }
            bool bRet = false;
            if (cSpooler != null)
            {
                bRet = cSpooler.RefreshFlag;
            }
            m_log.Add(0, "Exit", "CmdBulkLoader.ProcessSelection");
            return bRet;
        }
        /// <summary>
        /// Files one message: the context's open mail item when there is one, otherwise the message
        /// at MessageSavedLocation. A new cImportHandler processes it and its refresh flag is
        /// returned; errors are logged and give false. The m_oContextHelper parameter hides the
        /// field of the same name.
        /// </summary>
        private bool ProcessSingleItem(cContextHelper m_oContextHelper, ref cExplorerWrapper oExplorerWrapper, bool bDoServerSideFiling)
        {
            m_log.Add(4, "Enter", "CmdBulkLoader.ProcessSingleItem");
            bool bRefresh = false;
            bool bMissingSearchKey = false;
            try
            {
                BulkMailItem oItem = new BulkMailItem();
                oItem.InspectorWindow = true;

                if (m_oContextHelper.Mailitem != null)
                {
                    oItem.SetItem(m_oContextHelper.Mailitem);
                }
                else if (string.Empty != m_oContextHelper.MessageSavedLocation)
                {
                    oItem.SetMessageLoadLocation(m_oContextHelper.MessageSavedLocation);
                }
                
                if (oItem.SearhKey.Length == 0 & bDoServerSideFiling)
                {
                    m_log.Add(0, "Skipped Filing as search-key is empty. MailItem-Subject: " + oItem.Subject, "CmdBulkLoader.ProcessSelection");
                    bMissingSearchKey = true;
                }
                else
                {
                    cImportHandler cSpooler = new cImportHandler(ref m_oContextHelper, ref oExplorerWrapper, ref m_oOptions);

                    cSpooler.ProcessItem(ref oItem);
                    // FinalizeBatch takes a progress form, so a new one-of-one form is created
                    // just for this call.
                    cSpooler.FinalizeBatch(new FormSpooling(1, 1));

                    bRefresh = cSpooler.RefreshFlag;
                }
            }
            catch (Exception excret)
            {
                m_log.Add(0, excret.ToString(), "CmdBulkLoader.ProcessSingleItem");
            }

            // The missing-search-key notice is shown after the try, once the handler has been
            // skipped.
            if (bMissingSearchKey)
            {
                MessageBox.Show(ActiveWindowHandle, Helper.GetResource(Properties.BulkLoaderLocalizableResources.EmailWithNoSearchKey), Properties.BulkLoaderLocalizableResources.msgWorksite, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            m_log.Add(4, "Exit", "CmdBulkLoader.ProcessSingleItem");
            return bRefresh;
        }


        /// <summary>
        /// Gets the shared registry helper on first use and refreshes it on every call, so registry
        /// changes take effect at the next click.
        /// </summary>
        private RegistryHelper GetOptions()
        {
            if (m_oOptions == null)
                m_oOptions = RegistryHelper.SingletonRegistryHelper();
            m_oOptions.Refresh();
            return m_oOptions;
        }
        /// <summary>
        /// Tries three sources in order: the context helper's application, the running instance
        /// through GetActiveObject, then a new instance. GetActiveObject throws when no instance is
        /// registered; that is logged and leads to the last step. A failure to create a new
        /// instance propagates to DoFiling's catch.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Application GetOutlookAppObj()
        {
            Microsoft.Office.Interop.Outlook.Application oRet = null;

            if (m_oContextHelper != null)
            {
                oRet = m_oContextHelper.OutlookAppObj;
            }
            try
            {
                if (oRet == null)
                {
                    oRet = (Microsoft.Office.Interop.Outlook.Application)
                        Marshal.GetActiveObject("Outlook.Application");
                }
            }
            catch (Exception excret)
            {
                m_log.Add(0, excret.Message, "GetOutlookAppObj using GetActiveObject");
            }
            if (oRet == null)
            {
                // Olk is not running. Start a new instance.
                oRet = (Microsoft.Office.Interop.Outlook.Application)
                    Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
            }
            return oRet;
        }
        private int GetSelectionCount(cContextHelper m_oContextHelper, ref cExplorerWrapper oExplorerWrapper)
        {
            int nSelCount = 0;
            if (m_oContextHelper.IsSingleMessageMode())
            {
                nSelCount = 1;
            }
            else
            {
                nSelCount = oExplorerWrapper.SelectionCount;
            }
            return nSelCount;
        }
        /// <summary>
        /// Shows an OK/Cancel dialog with a do-not-show-again check box and returns true only for
        /// OK. Ticking the box turns the warning off and saves the settings, whichever button was
        /// pressed.
        /// </summary>
        private bool ShowFilingWarning(IntPtr lParentWnd)
        {
            bool bRet = false;
            MessageDlgClass oMessageDlg = new MessageDlgClass();

            oMessageDlg.Icon = MessageDlgIcon.MDICON_INFORMATION;
            oMessageDlg.Caption = Helper.GetResource(Properties.BulkLoaderLocalizableResources.FILE_TO_WORKSITE);
            oMessageDlg.Buttons = MessageDlgButton.MDBUT_OK | MessageDlgButton.MDBUT_CANCEL;
            oMessageDlg.EnabledButtons = MessageDlgButton.MDBUT_OK | MessageDlgButton.MDBUT_CANCEL;
            oMessageDlg.DefaultButton = MessageDlgButton.MDBUT_OK;
            oMessageDlg.Message = Helper.GetResource(Properties.BulkLoaderLocalizableResources.COPY_WARNING);
            oMessageDlg.CheckboxCaption = Helper.GetResource(Properties.BulkLoaderLocalizableResources.DONT_SHOW_WARNING);
            oMessageDlg.CheckboxChecked = false;
            MessageDlgButton btn = oMessageDlg.Show(lParentWnd.ToInt32());

			if (btn == MessageDlgButton.MDBUT_OK)
			{
				bRet = true;
			}
			if (oMessageDlg.CheckboxChecked)
			{
				m_oOptions.ShowFilingProcessWarning = false;
				m_oOptions.SaveSettings();
			}
			return bRet;
		}

    }

}
