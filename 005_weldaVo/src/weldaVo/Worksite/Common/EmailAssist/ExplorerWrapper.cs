/*
 * Wraps one Outlook Explorer window for the email-management add-in. It reacts to the explorer's
 * inline-response, folder-switch, selection-change and close events, keeps the filing task pane
 * and command-bar buttons in step with them, and maintains the DMS server connections used for
 * filing. ItemSend is the main path for outgoing mail. It connects servers through
 * GetConnectedServers and lets ActionEmail find a destination folder from a CC/BCC filing address,
 * the filing toolbar, a stored custom property or the send-and-file dialog. AddEmailMetaData and
 * AddXHeader then stamp the filing recipient, subject tag and named properties, and ActionEmail's
 * result code (1 file, 0 send only, -1 cancel) sets Outlook's Cancel flag. Static collections here
 * and in Connect carry reply/forward and print state from the send to Sent Items and to later
 * selection changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

using Microsoft.Office.Core;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Interop.WeldaVo;
using System.Reflection;
using Microsoft.Win32;
using weldaVo.Worksite.Common.EmailAssist.Handles;
using Interop.WSMAPIEx;
using weldaVo.Worksite.Common.EmailAssist;
using System.Threading;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// Defines the Explorer Class.
    /// </summary>    

    [Guid("AD0C181C-856C-43C2-BAEF-AC815DB0B79D")]
    [ComVisible(true)]
    public partial class ExplorerWrapper : EMMPanel.WrapperClass
    {
        /// <summary>
        /// Bundles the DMS, the zalneLioWrapper and the registry handler into one object, because
        /// BackgroundDBUpgrade accepts a single object parameter and casts it back to this type.
        /// </summary>
        internal sealed class DBUpgradeEventArgs : EventArgs
        {
            internal DMS _dms;
            internal zalneLioWrapper _zalneLioWrapper;
            internal RegistryHandler _registry;
            public DBUpgradeEventArgs(DMS dms, zalneLioWrapper zalneLioWrapper, RegistryHandler reg)
            {
                _dms = dms;
                _zalneLioWrapper = zalneLioWrapper;
                _registry = reg;
            }
        };


        /// <summary>
        /// Carries the sent mail item and a print flag to BackgroundPrint. SentItems_Add starts
        /// that method on a new thread through ParameterizedThreadStart, which delivers exactly one
        /// object argument.
        /// </summary>
        internal sealed class PrintEventArgs : EventArgs
        {
            internal Microsoft.Office.Interop.Outlook.MailItem MailItem;
            internal bool PrintEmail;
            public PrintEventArgs(Microsoft.Office.Interop.Outlook.MailItem mailItem, bool printEmail)
            {
                MailItem = mailItem;
                PrintEmail = printEmail;
            }
        };

        //Custom TaskPane
        Microsoft.Office.Core.CustomTaskPane m_oCTP;

        //FilingToolbar UserControl -- used on the CTP
        DalvaVel.FilingToolbar m_oFilingToolbar;
        /// <summary>
        /// Caption handed to the custom task pane factory in CreateTaskPane; it becomes the title
        /// of the filing toolbar pane attached to this explorer.
        /// </summary>
        private string s_strFilingTaskPane = "WorkSite Email Management Toolbar";

        /// <summary>
        /// Filing Options specific for WorkSite OIM.
        /// </summary>
        /// 
        private enum enumFilingOptions
        {
            /// <summary>
            /// These codes are only consumed as the "FilingAction" context item passed to the
            /// external command in Fire_OnSendOnly, so the numeric values are what that command
            /// sees.
            /// </summary>
            SendOnlyAndSkipFiling = 6001,
            SendAndFile = 6002,
            DeleteAfterSending = 6003,
            FileAsPrivate = 6004,
            SendFileAndPrint = 6005,
            SendFileApprove = 6006,
            SendFileDeleteApprove = 6007,
            SendFileDeleteAndPrint = 6008
        };

        //
        private static Outlook.Items SentItems = null;
        /// <summary>
        /// Static, so it is shared by every wrapper: SentItems_Add keeps the conversation indexes
        /// of at most the last 25 printed messages here to avoid printing the same sent item twice.
        /// </summary>
        private static List<string> PrintedEmails = new List<string>();

        /// <summary>
        /// Set by explorer_InlineResponse and cleared by explorer_InlineResponseClose; ItemSend
        /// uses it to choose the explorer window as dialog owner and to record reply/forward state
        /// for the selected item instead of calling CaptureUserActions. The two flags below mirror
        /// the subject prefix of the inline draft.
        /// </summary>
        private bool _inlineResponse = false;
        private bool _reply = false;
        private bool _forward = false;

        object missing = null;


        /// <summary>
        /// Backing store for the Explorer property; every folder, selection and command-bar lookup
        /// in this class goes through it.
        /// </summary>
        private Outlook.Explorer _explorer;
        private Outlook.ExplorerEvents_10_Event _explorerEvent;
        /// <summary>
        /// Exposed by the ID property and used as the key in s_oExplorerWinHandleHash when
        /// GetActiveExplorerWindow claims a top-level window for this wrapper.
        /// </summary>
        private int id;

        private Outlook.Application applicationObject;

        private Outlook.Items OutboxItems;
        private object thisLock = new object();

        private string _storeID;

        /// <summary>
        /// Registry object
        /// </summary>
        private RegistryHandler registry;

        /// <summary>
        /// DMS object
        /// </summary>
        private DMS dms;

        /// <summary>
        /// One DMS instance per application mode: GetConnectedServers and GetConnectedServersEx
        /// create OffSiteDMS when the mode is 2 and OnlineDMS otherwise, then point dms at the
        /// matching one.
        /// </summary>
        private DMS OnlineDMS;

        private DMS OffSiteDMS;

        /// <summary>
        /// Servers connected for each mode; m_vConnectedServers is set to whichever of these two
        /// lists matches the current mode, so the three fields often refer to the same List
        /// instance.
        /// </summary>
        private List<string> m_vOnlineConnectedServers;

        private List<string> m_vOffSiteConnectedServers;

        private Debug Log;

        private Hashtable locations;

        /// <summary>
        /// Static and created once when the type is initialised, so every explorer wrapper shares
        /// the same filing-suggestion helper obtained from Connect.
        /// </summary>
        private static zalneLioWrapper m_zalneLioWrapper = Connect.GetZalneLioWrapper();

        /// <summary>
        /// The Outlook event connection point advised by SetupConnection; cookie holds the advise
        /// token, and a cookie of 0 means no advise is in place.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
        private int cookie;

        /// <summary>
        /// The connected-server list for the current mode; GetConnectedServers returns it and sets
        /// Connect.IsDMSConnected from its count.
        /// </summary>
        private List<string> m_vConnectedServers;

        /// <summary>
        /// Reset to 0 by ItemSend when a Word-edited mail is cancelled.
        /// </summary>
        long m_lCancelTicks = 0;

        /// <summary>
        /// Debounce state for selection changes: _previousSelectionCount lets
        /// executeSelectionChange skip a selection that grew, and _previousTicks is the time of the
        /// last processed change used by explorer_SelectionChange.
        /// </summary>
        private int _previousSelectionCount;
        private DateTime _previousTicks;

        //WorkSite CommandBar (OIM + Toolbar)
        private CommandBar m_oFilingBar;
        private IntPtr m_hTBEditWnd;
        private System.Windows.Forms.ImageList oImageList;

        //Handler of the Filing CommandBar Window - that of the TOOLBAR FRAME
        private IntPtr m_hFilingTBWnd;

        FilingTBWnd2 m_oFilingTBWnd2;

        Connect m_oConnect;
        private const int TOOLBAR_SIZE = 600;
        /// <summary>
        /// MAPI property tag for delete-after-submit; the low word 0x000B is the boolean property
        /// type, and ActionEmail sets it to true so the sent copy is not kept.
        /// </summary>
        private const int PR_DELETE_AFTER_SUBMIT = 0x0E01000B;

        Microsoft.Office.Interop.Outlook.MAPIFolder m_oFileSite;
        List<string> m_sServers;

        /// <summary>
        /// Top-level window class searched for when resolving the explorer's window handle;
        /// GetActiveExplorerWindow falls back to the "OpusApp" class when no window of this class
        /// has the active caption.
        /// </summary>
        private const string SIBLING_WINDOW_CLASS = "rctrl_renwnd32";
        private const string FOLDER_TREE_CLASS = "AfxWndW";

        bool m_bIsFileSiteAvailable;
        IntPtr m_hExplorerWin;
        /// <summary>
        /// Tri-state cache shared by all wrappers: -1 means not yet checked, 0 unavailable, 1
        /// available. IsFileSiteAvailable fills it on first use and SetFileSiteAvailable overrides
        /// it.
        /// </summary>
        private static int m_nIsFileSiteAvailable = -1;
        /// <summary>
        /// Static map from wrapper ID to a claimed explorer window handle, so each wrapper takes a
        /// different top-level window during enumeration in GetActiveExplorerWindow.
        /// </summary>
        private static Hashtable s_oExplorerWinHandleHash = new Hashtable();

        private OutlookVersion m_OutlookVersion;

        /// <summary>
        /// Shared counter read through the RefCount property.
        /// </summary>
        private static int s_nRefCount = 0;

        WorkSiteEmailManagement.OutlookTreePaint m_oOutlookTree;

        public IntPtr m_hWndFocus;
        //
        CommandBarButton btnRegisterServer;
        CommandBarButton btnSaveToWorkSite;
        CommandBarButton btnEmailProfileDefaults;

        CommandBar oWorkSiteOIMBar;
        /// <summary>
        /// When true, the next GetConnectedServers call recomputes the server list instead of
        /// returning the cached one; the call resets it to false.
        /// </summary>
        public bool m_bRefreshDMS;
        /// <summary>
        /// Counts open inline responses: explorer_InlineResponse increments it,
        /// explorer_InlineResponseClose decrements it but not below zero, and -1 is the state in
        /// which the new-email commands are still to be added to the toolbar.
        /// </summary>
        int m_nInlineResponse;
        /// <summary>
        /// True while ItemSend handles a message that is the explorer's active inline response; it
        /// is reset at the end of every ItemSend and at the start of each selection change.
        /// </summary>
        bool m_bActiveInlineResponse;

        EMMPanel.SubclassedWindow m_SubclassedExplorerWin;
       
        public event EventHandler ExplorerWindowClosed;

        static IntPtr m_hFileSiteWnd = IntPtr.Zero;

        /// <summary>
        /// EntryID of the last mail item for which a filing suggestion was requested; together with
        /// the toolbar's m_bUserSelected flag it lets executeSelectionChange skip repeated
        /// suggestions for the same item.
        /// </summary>
        string m_sPrevEntryID = "";

        /// <summary>
        /// Set on each folder switch; the outbox flag is only recomputed when the current folder is
        /// not a DMS tree node, so it keeps its previous value otherwise.
        /// </summary>
        bool m_bFileSiteSelected = false;
        bool m_bOutboxSelected = false;
        /// <summary>
        /// The dialog built by ActionEmail for the current send; getSendFileDialog exposes it, and
        /// ItemSend sets it back to null after every send.
        /// </summary>
        private SendFileDialog sendForm = null;

        private Connect _cnt = null;

        private const string notifyWndClassName = "AUTN_Notify_Class";
        private const string notifyWndWindowTitle = "AUTN_Notification_Window";

        private System.Windows.Forms.Timer timerNewExplorer;

        /// <summary>
        /// Serialises GetConnectedServers so two callers cannot rebuild the server lists and swap
        /// dms at the same time.
        /// </summary>
        private object GetConnectedServersLock = new object();

        private static bool s_bMonitorEMailsToPrint = false;
        /// <summary>
        /// Win32 IsGUIThread; with false it only reports whether the calling thread is a GUI
        /// thread, without converting it. explorer_SelectionChange ignores events arriving on other
        /// threads.
        /// </summary>
        [DllImport("user32", EntryPoint = "IsGUIThread")]
        public static extern Boolean IsGUIThread(bool bConvert);

        public event EventHandler Explorer_Closed;

        /// <summary>
        /// When Connect flags that a new explorer window was just opened, a single 500 ms WinForms
        /// timer is started; the flag is cleared in every case so later activations of this window
        /// start no timer.
        /// </summary>
        private void ExplorerWrapper_Activate()
        {
      
          if (_cnt.NewExplorerWindow)
            {
                timerNewExplorer = new System.Windows.Forms.Timer();
                timerNewExplorer.Interval = 500;       
                timerNewExplorer.Tick += new EventHandler(timerNewExplorer_Tick);
                timerNewExplorer.Start();
            }
            _cnt.NewExplorerWindow = false;
          
        }

        /// <summary>
        /// One-shot handler: it unhooks itself and stops the timer before reading the Explorer
        /// property, so the tick runs only once per timer created in ExplorerWrapper_Activate.
        /// </summary>
        void timerNewExplorer_Tick(object sender, EventArgs e)
        {
            Log.Add((int)LogType.Verbose, "Enter timerNewExplorer_Tick " + DateTime.Now.ToString(), "ExplorerWrapper");
            timerNewExplorer.Tick -= new EventHandler(timerNewExplorer_Tick);          
            timerNewExplorer.Stop();
            Outlook.Explorer ex = this.Explorer;
            Log.Add((int)LogType.Verbose, "Exit timerNewExplorer_Tick " + DateTime.Now.ToString(), "ExplorerWrapper");
        }
              
        /// <summary>
        /// Tells Connect to forget this window handle and zeroes m_hExplorerWin, so a later HWND
        /// read resolves the handle again instead of reusing a stale one. Any exception here is
        /// swallowed so closing can continue.
        /// </summary>
        private void DisposeObjects()
        {
            try
            {              
                if (_cnt!=null)
                 {
                    _cnt.CleanExplorerWindowHandle(m_hExplorerWin);//in case if same explorer window has been used for any new opened request.
                    m_hExplorerWin = IntPtr.Zero;
                 }
                if (m_oOutlookTree != null)
                {
                    m_oOutlookTree = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Close sequence: events are disconnected first so no handler runs on a half-torn-down
        /// wrapper, then cached handles are cleared and the closed notification is raised. The
        /// item-add subscription in Connect is released only once Outlook reports no explorers
        /// left.
        /// </summary>
        private void ExplorerWrapper_Close()
        {
            DisconnectEvents();
            DisposeObjects();
            OnClosed();

            //release event subscription to avoid memory leak
            if (m_oConnect != null && ((Outlook._Explorers)applicationObject.Explorers).Count == 0)
            {
                m_oConnect.ClearSubscribeItemAddEvent();
            }
        }
             
        /// <summary>
        /// Background method to perform a DBUpgrade
        /// </summary>
        /// <param name="parms"></param>
        private void BackgroundDBUpgrade(object parms)
        {
            try
            {
                DBUpgradeEventArgs args = (DBUpgradeEventArgs)parms;
                if (args != null && args._dms != null && args._zalneLioWrapper != null)
                {
                    // The progress form is created before the upgrade and DoEvents lets pending
                    // window messages run so it can paint; DoDBUpgrade receives the form and the
                    // form is closed afterwards.
                    WorkSiteEmailManagement.DBUpgradeForm f = new WorkSiteEmailManagement.DBUpgradeForm();
                    System.Windows.Forms.Application.DoEvents();
                    args._zalneLioWrapper.DoDBUpgrade(args._dms, f);
                    f.Close();

                    // The registry's upgrade flag is cleared only on this success path; if
                    // DoDBUpgrade throws, the catch logs and the flag stays set.
                    if (args._registry != null)
                        args._registry.DatabaseUpgrade = false;
                }
            }
            catch (Exception ex)
            {
                Log.Add((int)LogType.Error, ex.Message + ex.StackTrace, "BackgroundDBUpgrade");
            }
        }

        /// <summary>
        /// Obtains the native window of an explorer through the COM IOleWindow interface. A failed
        /// cast throws, which is logged, and the method returns IntPtr.Zero, as it also does when
        /// GetWindow is not reached.
        /// </summary>
        private IntPtr GetWindowHandleFromExplorer(Outlook.Explorer oExplorer)
        {
            IntPtr hWnd = IntPtr.Zero;

            try
            {
                IOleWindow oWindow = (IOleWindow)oExplorer;

                if (oWindow != null)
                {
                    oWindow.GetWindow(out hWnd);
                }
                else
                {
                    Log.Add((int)LogType.Verbose, "ERROR: OleWindow is NULL", "ExplorerWrapper::GetWindowHandleFromExplorer");
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Verbose, "Exception: " + e.Message, "ExplorerWrapper::GetWindowHandleFromExplorer");
            }
            return hWnd;
        }

        /// <summary>
        /// Forwards the subclassed window's closed notification as this wrapper's
        /// ExplorerWindowClosed event, with this wrapper as sender.
        /// </summary>
        private void SubclassedExplorerWin_Closed(object sender, EventArgs e)
        {
            if (ExplorerWindowClosed != null)
                ExplorerWindowClosed(this, e);
        }

        private void explorer_InlineResponseClose()
        {
            Log.Add((int)LogType.Verbose, "explorer_InlineResponseClose: ", "ExplorerWrapper");
            try
            {
                // The counter never goes below zero here, so a close without a matching open
                // leaves it at 0.
                if (m_nInlineResponse > 0)
                {
                    m_nInlineResponse--;
                }

                if (m_oFilingToolbar == null)
                {
                    return;
                }

                // Passing false switches the toolbar back to its non-compose layout;
                // explorer_InlineResponse passes true to show all controls.
                m_oFilingToolbar.AdjustToolBarPositions(false);

                if (_inlineResponse && applicationObject != null)
                {
                    Outlook.Explorer activeExplorer = applicationObject.ActiveExplorer();
                    if (activeExplorer != null)
                    {
                        Outlook.Selection oSelection = activeExplorer.Selection;

                        if (oSelection != null)
                        {
                            Outlook.MailItem selected = null;
                            if (oSelection.Count > 0)
                            {
                                selected = oSelection[1] as Outlook.MailItem;
                            }
                            else
                            {
                                Log.Add(LogType.Verbose, "Selction count is 0", "ExplorerWrapper.explorer_InlineResponseClose");
                            }                          
                        }
                    }
                }
                
                // All three reply state flags are cleared together so the next ItemSend does not
                // treat an ordinary send as a reply or forward.
                _inlineResponse = false;
                _reply = _forward = false;
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Verbose, "Exception: " + e.Message + "  at " + e.StackTrace, "ExplorerWrapper:explorer_InlineResponseClose");
            }
        }

        /// <summary>
        /// Returns the explorer's active inline response item, or null when Outlook is older than
        /// 2013, there is no explorer, or the property read throws. ItemSend and UpdateEMMButtons
        /// use a non-null result to detect an inline draft.
        /// </summary>
        public object ActiveInlineResponse()
        {
            object oMailItem = null;

            try
            {
                if (m_OutlookVersion >= OutlookVersion.Office2013 && Explorer != null)
                {
                    oMailItem = Explorer.ActiveInlineResponse;
                }
            }
            catch (Exception ex)
            {
                Log.Add((int)LogType.Verbose, "Exception: " + ex.Message + "  at " + ex.StackTrace, "ExplorerWrapper:ActiveInlineResponse");
            }
            return oMailItem;
        }

        /// <summary>
        /// Repairs the filed marker on a mail whose filed state did not arrive with it. It opens
        /// the message through the MAPIEx session by store and entry ID, decides whether a sync
        /// issue exists, and if so writes a filed reply or forward class chosen from the inspector
        /// subject's prefix. A registry flag of 0, a missing subject and topic, or missing IDs make
        /// it do nothing.
        /// </summary>
        private void UpdateFlag(ref Outlook.MailItem mailItem, string inspectorSubject)
        {
            try
            {
                if (registry.GetUpdateFlag() == 0)
                    return;

                string subject = mailItem.Subject;
                string topic = mailItem.ConversationTopic;

                // Both an empty topic and an empty subject mean there is nothing to match the
                // prefix against, so the item is left untouched.
                if ((topic == null || topic == "") && (subject == null || subject == ""))
                {
                    return;
                }

                string entryId = "";
                string storeId = "";
                entryId = mailItem.EntryID;
                Outlook.MAPIFolder parent = mailItem.Parent as Outlook.MAPIFolder;
                if (parent != null)
                {
                    storeId = parent.StoreID;
                }

                // An unsaved item has no EntryID and an item without a folder parent has no
                // StoreID; either prevents opening the MAPI message below.
                if (!string.IsNullOrEmpty(entryId) && !string.IsNullOrEmpty(storeId))
                {
                    Outlook.PropertyAccessor oPropertyAccessor = mailItem.PropertyAccessor;

                    if (oPropertyAccessor != null)
                    {
                        bool syncIssue = false;
                        MAPIExSession session = WorkSiteEmailManagement.GlobalMAPIExSession.Instance;
                        if (session != null)
                        {
                            MAPIExStore oStore = session.OpenStore(storeId);

                            if (oStore != null)
                            {
                                MAPIExMessage oMsg = oStore.OpenMessage(entryId);

                                if (oMsg != null)
                                {
                                    // Any filing document ID or filing location on the raw MAPI
                                    // message means the mail was filed elsewhere, whatever its
                                    // current class.
                                    if (!string.IsNullOrEmpty(oMsg.FilingDocumentID) || !string.IsNullOrEmpty(oMsg.FilingLocation))
                                    {
                                        syncIssue = true;
                                    }
                                    //This Email arrived on this machine after filed in WS on another machine
                                    //MessageClass is not yet correctly set including the FilePhraseflagFlag
                                    if (!syncIssue &&
                                        string.CompareOrdinal(oMsg.MessageClass, "IPM.Note") == 0
                                        && oMsg.IconIndex == -1)
                                    {
                                        // A plain "IPM.Note" with icon index -1 is the second
                                        // sync-issue signature: class and icon were not yet
                                        // updated after filing on another machine.
                                        Log.Add((int)LogType.Error
                                                , @"oMSg values " + oMsg.MessageClass + oMsg.IconIndex.ToString() + oMsg.FilingDocumentID.ToString() + oMsg.FilingFolder
                                                  , "ExplorerWrapper::UpdateFlag");
                                        syncIssue = true;
                                    }
                                }
                            }
                        }

                        if (syncIssue)
                        {
                            Log.Add((int)LogType.Error, "SyncIssue is true " + mailItem.MessageClass, "ExplorerWrapper::UpdateFlag");
                            // Closing with olSave forces Outlook to write and reload the item; if
                            // the class still reads exactly "IPM.Note" afterwards, the recovery is
                            // abandoned by clearing syncIssue.
                            if (string.CompareOrdinal(mailItem.MessageClass, "IPM.Note.WorkSite.Ems.Filed") != 0)
                            {
                                Log.Add((int)LogType.Error, "Synch Issue...Invoke mailItem.Close() for refresh...", "ExplorerWrapper::UpdateFlag");
                                mailItem.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olSave);
                                if (string.CompareOrdinal(mailItem.MessageClass, "IPM.Note") == 0)//Note this specific case
                                {
                                    Log.Add((int)LogType.Error, "**MessageClass is IPM.Note..skip", "ExplorerWrapper::UpdateFlag");
                                    syncIssue = false;//no recovery attempt
                                }
                            }
                        }

                        // Reached either for a detected sync issue or for an item whose class
                        // already contains the filed class, so already-filed replies are also
                        // re-marked.
                        if (syncIssue || mailItem.MessageClass.Contains("IPM.Note.WorkSite.Ems.Filed"))
                        {
                            Log.Add((int)LogType.Error, "##mailItem.MessageClass is IPM.Note.WorkSite.Ems.FILED", "ExplorerWrapper::UpdateFlag");
                            // Tag 0x001A001E is the MAPI message-class property (string8) and
                            // 0x10800003 the icon-index property (long); the names of these
                            // variables do not describe them.
                            String PR_REPLY_FLAG = "http://schemas.microsoft.com/mapi/proptag/0x001A001E";
                            String PR_REPLY_TIME = "http://schemas.microsoft.com/mapi/proptag/0x10800003";
                            string sMessageClass = "";
                            string sSubject = inspectorSubject;
                            // The class suffix comes from the inspector's subject, not the item's:
                            // a reply prefix gives the ".Re" class and a forward prefix the ".Fw"
                            // class; any other subject, such as a new draft, leaves sMessageClass
                            // empty and nothing is written.
                            if (sSubject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outRE))
                            {
                                sMessageClass = "IPM.Note.WorkSite.Ems.Filed.Re";
                            }
                            else if (sSubject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outFW))
                            {
                                sMessageClass = "IPM.Note.WorkSite.Ems.Filed.Fw";
                            }


                            if (!string.IsNullOrEmpty(sMessageClass))//does not do anything for a draft email for example.
                            {
                                oPropertyAccessor.SetProperty(PR_REPLY_FLAG, sMessageClass);
                                oPropertyAccessor.SetProperty(PR_REPLY_TIME, -1);
                                // The subject is assigned to itself after the property writes, and
                                // the item is saved only when Connect reports it is not online.
                                mailItem.Subject = mailItem.Subject;
                                if (!Connect.s_bOnline)
                                {
                                    mailItem.Save();
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add((int)LogType.Error, "ERROR: - " + ex.Message, "ExplorerWrapper::UpdateFlag");
            }
        }
                
        /// <summary>
        /// Display the filing options when replying/forwarding
        /// </summary>
        /// <param name="Item"></param>
        private void explorer_InlineResponse(object Item)
        {
            Log.Add((int)LogType.Verbose, "explorer_InlineResponse: ", "ExplorerWrapper");
            try
            {
                // Nothing is done without a toolbar, and the counter is not incremented either, so
                // the matching close call never drops below zero.
                if (m_oFilingToolbar == null)
                {
                    return;
                }

                // Open popup menus are collapsed before the layout switch to the compose-mode
                // controls.
                m_oFilingToolbar.CollapsePopupMenus(null);
                m_oFilingToolbar.AdjustToolBarPositions(true); //display all the controls
                // Post-increment: the counter is compared with -1 before it is raised. From -1 it
                // is set to 1 and the new-email commands are added once; from 0 or more it simply
                // counts one more open response.
                if (m_nInlineResponse++ == -1)
                {
                    m_nInlineResponse = 1;
                    m_oFilingToolbar.AddNewEMailCommands();
                }

                _inlineResponse = true;//using this variable, in the item send to figure out if this is replying/forwarding or otherwise

                Outlook.MailItem mailItem = Item as Outlook.MailItem;

                // Suggestions are fetched only for mail items and not in OIM mode; reply and
                // forward are recognised only by the localised outgoing subject prefixes.
                if (mailItem != null && !RegistryHandler.IsOIM)
                {
                    if (mailItem.Subject != null && mailItem.Subject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outRE))
                    {
                        _reply = true;
                    }

                    if (mailItem.Subject != null && mailItem.Subject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outFW))
                    {
                        _forward = true;
                    }

                    MailHandler mailHandler = new MailHandler(false, Log, mailItem);
                    m_zalneLioWrapper.GetFilingSuggestion(ref mailHandler, dms, ref m_oFilingToolbar);
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Verbose, "Exception: " + e.Message + "  at " + e.StackTrace, "ExplorerWrapper:explorer_InlineResponse");
            }
        }

        /// <summary>
        /// Runs the quadeZo ViewChangeCmd to show or hide the filing status view. With bToggle it
        /// asks for the opposite of the stored setting, and it saves the new setting only when the
        /// command reports a refresh through the IManExt_Refresh context item.
        /// </summary>
        public void RefreshFilingStatusView(bool bToggle)
        {
            Interop.quadeZo.ViewChangeCmd oViewChangeCmd = null;
            ContextItems oContextItems = null;

            try
            {
                // Both COM objects are released in the finally block, including when Execute or
                // the casts throw.
                oViewChangeCmd = new Interop.quadeZo.ViewChangeCmd();
                oContextItems = new ContextItems();

                // The requested state is the inverse of the stored ShowFilingStatus when toggling
                // and the stored value otherwise; e.g. stored true with bToggle true asks the
                // command to hide the status view.
                oContextItems.Add("quadeZo.ViewStatus", bToggle ? !registry.ShowFilingStatus : registry.ShowFilingStatus);
                oViewChangeCmd.Initialize(oContextItems as Interop.quadeZo.IContextItems);                
                oContextItems.Add("OutlookApplication", Connect.Instance.OutlookApplicationObject);
                oViewChangeCmd.Execute();
                bool bResult = false;

                try
                {
                    // The command reports success through the IManExt_Refresh context item; a
                    // missing item or a non-bool value throws and counts as no refresh.
                    bResult = (bool)oContextItems.Item(DalvaVel.Constants.IManExt_Refresh);
                }
                catch
                {
                    bResult = false;
                }

                // Uses a non-short-circuit &, and the stored setting flips only when both a toggle
                // was requested and the command refreshed, so a failed toggle leaves the registry
                // unchanged.
                if (bToggle & bResult)
                {
                    registry.ShowFilingStatus = !registry.ShowFilingStatus;
                }
            }
            catch (Exception e)
            {
                this.Log.Add(0, "EXCEPTION: " + e.Message + "-" + e.StackTrace, "ExplorerWrapper.RefreshFilingStatusView");
            }
            finally
            {
                if (oContextItems != null)
                {
                    Marshal.ReleaseComObject(oContextItems);
                    oContextItems = null;
                }

                if (oViewChangeCmd != null)
                {
                    Marshal.ReleaseComObject(oViewChangeCmd);
                    oViewChangeCmd = null;
                }
            }
        }

        private void Explorer_FolderSwitch()
        {
            try
            {
                // The node flag is stored for executeSelectionChange and also enables the
                // toolbar's refresh button only inside the DMS tree.
                m_bFileSiteSelected = IsFileSiteNodeSelected();

                if (m_oFilingToolbar != null && m_oFilingToolbar.RefreshButton != null)
                {
                    m_oFilingToolbar.RefreshButton.Enabled = m_bFileSiteSelected;
                }

                // Outbox detection runs only outside the DMS tree, so m_bOutboxSelected keeps its
                // earlier value while a tree node is selected.
                if (!m_bFileSiteSelected)
                {
                    m_bOutboxSelected = IsOutlookSpecialFolderSelected(Outlook.OlDefaultFolders.olFolderOutbox);
                }

                if (Connect.IsEMDeskSite)
                {
                    RefreshFilingStatusView(false);
                }

                // The current folder's store is handed to Connect on every switch so later
                // store-dependent work refers to the folder the user is looking at.
                if (Explorer.CurrentFolder != null)
                {
                    Connect.Instance.internalCaptureCurrentStore(Explorer.CurrentFolder.Store);
                }

                // Clearing the remembered entry ID makes the next selection in the new folder
                // request a fresh filing suggestion even for the same item.
                m_zalneLioWrapper.PrevEntryID = "";//reset flag
            }
            catch (Exception e)
            {
                this.Log.Add(0, "EXCEPTION: " + e.Message + "-" + e.StackTrace, "ExplorerWrapper.Explorer_FolderSwitch");
            }
        }

        /// <summary>
        /// Outlook's send event is forwarded unchanged; ItemSend sets Cancel by reference to stop
        /// or allow the send.
        /// </summary>
        private void applicationObject_ItemSend(object Item, ref bool Cancel)
        {
            ItemSend(Item, ref Cancel);
        }

        /// <summary>
        /// Portable mode means app mode 2 (offsite) with no offsite DMS available. Any exception,
        /// including from creating the DMS, also counts as portable, which makes callers such as
        /// GetConnectedServers and AddTaskPanes back off.
        /// </summary>
        public bool IsPortableMode()
        {
            bool bIsPortableMode = false;

            try
            {
                //For Offsite-only Mode to always show the email assist pane
                int nMode = DMS.GetAppMode();
                if (nMode == 2)//Offsite
                {
                    // A DMS is created lazily only for this check, so calling IsPortableMode can
                    // initialise the dms field as a side effect.
                    if (dms == null)
                    {
                        dms = new DMS(Log);
                    }

                    Com.Jaldenex.WorkSite.weldaVo.IManDMS idms = null;
                    idms = dms.GetOffSiteDMS();

                    if (idms == null)
                    {
                        bIsPortableMode = true;
                    }
                }
            }
            catch
            {
                bIsPortableMode = true;
            }
            return bIsPortableMode;
        }
       
        /// <summary>
        /// Lists the server names shown as child folders under the DMS root folder in the Outlook
        /// folder tree, caching the root in m_oFileSite. It also prunes m_vConnectedServers and
        /// adds newly seen names to m_sServers. Exceptions are logged and the names collected so
        /// far are returned.
        /// </summary>
        public List<string> GetConnectedServersFromWorksiteTree()
        {
            List<string> sServerList = new List<string>();

            try
            {
                // The root folder is looked up only once; later calls reuse m_oFileSite and only
                // re-read its children.
                if (Explorer != null && m_oFileSite == null && Explorer.Session != null && Explorer.Session.Folders != null)
                {
                    try
                    {
                        // Session.Folders throws for an unknown name, so each of the three root
                        // names is tried in its own try block, in order, until one resolves.
                        m_oFileSite = Explorer.Session.Folders["FileSite"];
                    }
                    catch (Exception)
                    {
                    }
                    if (m_oFileSite == null)
                    {
                        try
                        {
                            m_oFileSite = Explorer.Session.Folders["MailSite"];
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if (m_oFileSite == null)
                    {
                        try
                        {
                            m_oFileSite = Explorer.Session.Folders["WorkSite"];
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                if (m_oFileSite != null)
                {
                    if (m_oFileSite.Folders != null)
                    {
                        // Outlook folder collections are 1-based, hence the loop from 1 to Count
                        // inclusive.
                        for (int i = 1; i <= m_oFileSite.Folders.Count; i++)
                        {
                            Outlook.MAPIFolder oWs = m_oFileSite.Folders[i];
                            sServerList.Add(oWs.Name);
                        }
                    }

                    if (m_vConnectedServers != null && m_vConnectedServers.Count > 0)
                    {
                        // lstConnSrvrs is a copy of m_vConnectedServers, so removing from
                        // m_vConnectedServers does not disturb the loop below.
                        List<string> lstConnSrvrs = new List<string>(m_vConnectedServers);

                        // Pruning runs only when the tree has some children but fewer than the
                        // known connected list; e.g. 2 tree folders and 3 connected servers remove
                        // the 2 listed names, leaving only the server missing from the tree.
                        if (m_oFileSite.Folders.Count > 0 && m_oFileSite.Folders.Count < lstConnSrvrs.Count)
                        {
                            foreach (string sServer in lstConnSrvrs)
                            {
                                if (sServerList.Contains(sServer))
                                {
                                    m_vConnectedServers.Remove(sServer);
                                }
                            }
                        }

                        // Every tree name not yet in m_sServers is appended, so the login list
                        // grows with servers added to the tree.
                        foreach (string sServer1 in sServerList)
                        {
                            if (!m_sServers.Contains(sServer1))
                            {
                                m_sServers.Add(sServer1);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception -  " + e.Message, "GetConnectedServersFromWorksiteTree");
            }
            return sServerList;
        }

        /// <summary>
        /// Builds the server list for the current app mode, logs in (from saved registry
        /// credentials, a login dialog or a forced dialog) and opens DMS sessions for servers that
        /// are not yet connected. It also switches dms to the mode's DMS instance and finally sets
        /// Connect.IsDMSConnected from the count of m_vConnectedServers.
        /// </summary>
        public void GetConnectedServersEx(bool ForceLoginDialog)
        {
            bool bLogin = false;

            try
            {
                if (IsPortableMode())
                {
                    return;
                }

                List<string> DMSServersList = null;
                List<string> NewServerList = null;

                Com.Jaldenex.WorkSite.weldaVo.IManDMS iActiveDms = null;

                //For Offsite-only Mode to always show the email assist pane
                /// <value>
                /// solleNix_OFFLINE = 0
                /// solleNix_ONLINE = 1
                /// solleNix_PORTABLE = 2
                /// </value>
                int nMode = DMS.GetAppMode();

                // m_sServers accumulates every server name known to this wrapper across calls; it
                // is created here on first use.
                if (m_sServers == null)
                {
                    m_sServers = new List<string>();
                }

                // DMSServersList captures the current mode's list before the DMS instance is
                // created below, so on the first call it is a fresh local list that later replaces
                // the per-mode field.
                if (nMode == 2)//Offsite Mode
                {
                    DMSServersList = m_vOffSiteConnectedServers;
                }
                else
                {
                    DMSServersList = m_vOnlineConnectedServers;
                }

                if (DMSServersList == null)
                {
                    DMSServersList = new List<string>();
                }

                NewServerList = new List<string>();

                if (nMode == 2)//Offsite Mode
                {
                    // On first use the mode's DMS and an empty per-mode list are created; on later
                    // calls the shared connected list is re-pointed at the existing per-mode list.
                    if (OffSiteDMS == null)
                    {
                        OffSiteDMS = new DMS(Log);
                        m_vOffSiteConnectedServers = new List<string>();
                    }
                    else
                    {
                        m_vConnectedServers = m_vOffSiteConnectedServers;
                    }
                    dms = OffSiteDMS;
                }
                else
                {
                    if (OnlineDMS == null)
                    {
                        OnlineDMS = new DMS(Log);
                        m_vOnlineConnectedServers = new List<string>();
                    }
                    else
                    {
                        m_vConnectedServers = m_vOnlineConnectedServers;
                    }
                    dms = OnlineDMS;
                }

                //Get the servers Login credentials from User Registry
                Dictionary<string, bool> servers = RegistryHandler.GetServerListEx();
                // Saved credentials are used only when at least one registry entry is marked true
                // and no forced login was asked for; otherwise a login dialog runs.
                if (servers.ContainsValue(true) && !ForceLoginDialog)  //atleast one server record should exist with true login value
                {
                    IDictionaryEnumerator id = (IDictionaryEnumerator)servers.GetEnumerator();
                    while (id.MoveNext())
                    {
                        // Only servers marked true and not already known are added, and any
                        // addition sets bLogin so sessions are attached below.
                        if (Convert.ToBoolean(id.Value) && !m_sServers.Contains(id.Key.ToString()))
                        {
                            m_sServers.Add(id.Key.ToString());
                            bLogin = true;
                        }
                    }
                }
                else
                {
                    Array serverArray = null;

                    //This should be the only place that the Forced Login fcn is called!
                    if (ForceLoginDialog)
                    {
                        // The forced variant is reached only through OnRegisterWorkSiteServer,
                        // which passes true; both dialogs are owned by this explorer's window.
                        serverArray = dms.LoginWithDialogEx(registry, this.HWND);
                    }
                    else
                    {
                        serverArray = dms.LoginWithDialog(registry, this.HWND);
                    }

                    if (serverArray != null)
                    {
                        foreach (string sItem in serverArray)
                        {
                            if (!m_sServers.Contains(sItem))
                            {
                                m_sServers.Add(sItem);
                                bLogin = true;
                            }
                        }
                    }
                }

                // After a new login the active DMS object for the mode is fetched again so
                // sessions can be re-attached.
                if (bLogin)
                {
                    iActiveDms = ((nMode == 2) ? dms.GetOffSiteDMS() : dms.GetDMS); // Forced login.. reattach sessions
                }

                // When no server was added, iActiveDms remains null and the loop still runs; it is
                // skipped only after a login whose DMS lookup returned an object.
                if (bLogin || iActiveDms == null)
                {
                    // An index loop is used because failing servers are removed from m_sServers in
                    // place.
                    for (int i = 0; i < m_sServers.Count; i++)
                    {
                        string sServer = m_sServers[i];
                        bool bIsConnected = false;

                        foreach (Com.Jaldenex.WorkSite.weldaVo.IManSession connSession in dms.Sessions)
                        {
                            if (connSession != null && connSession.ServerName == sServer)
                                bIsConnected = connSession.Connected;
                        }

                        // A session is added for a server that is missing from the connected list
                        // or whose existing session reports not connected.
                        if (!DMSServersList.Contains(sServer) || !bIsConnected)
                        {
                            if (dms.AddSession(sServer, registry.DocClass, 0, registry))
                            {
                                DMSServersList.Add(sServer);
                            }
                            else
                            {
                                //if failed to connect, remove the server from the list
                                m_sServers.Remove(sServer);
                                // Stepping back one index revisits the slot the next server moved
                                // into; e.g. for [A, B, C] with B failing at index 1, B is
                                // removed, i becomes 0, and the loop continues with C at index 1.
                                i--;
                            }
                        }
                    }

                    // The updated list is written back to the per-mode field and also becomes the
                    // current connected list.
                    if (nMode == 2)//Offsite Mode
                    {
                        m_vOffSiteConnectedServers = DMSServersList;
                    }
                    else
                    {
                        m_vOnlineConnectedServers = DMSServersList;
                    }

                    m_vConnectedServers = DMSServersList;
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: GetConnectedServersEx: " + e.Message + "-" + e.StackTrace, "GetConnectedServersEx");
            }

            // Runs even after a logged exception, so the global connected flag always reflects the
            // current list's count.
            if (m_vConnectedServers.Count == 0)
                Connect.IsDMSConnected = false;
            else
                Connect.IsDMSConnected = true;
        }

        /// <summary>
        /// Returns the Connected Servers
        /// </summary>
        /// <returns></returns>
        public List<string> GetConnectedServers()
        {
            // Returns the connected servers for the current mode, reusing the cached list unless a
            // refresh was requested or the registry forces a login. When the known server list has
            // grown beyond the connected list, sessions are opened for the new servers before
            // returning. Returns null in portable mode.
            List<string> DMSServersList = null;
            bool bListUpdate = false;

            //This lock fixes the problem where
            //the ExecSelectionChange thread can be executing while this function is being 
            //executed.
            lock (GetConnectedServersLock)
            {
                // Fast path: without a pending refresh or a forced-login registry setting, the
                // previous list is returned without touching the DMS.
                if (!m_bRefreshDMS && registry.GetForceDMSLogin() == 0)
                {
                    return m_vConnectedServers;
                }
                // The refresh request is consumed at once, so it causes only one recomputation.
                m_bRefreshDMS = false;

                // When the DMS tree is not integrated on a desk-site install, the full login path
                // in GetConnectedServersEx is used instead of reading the folder tree.
                if (!m_bIsFileSiteAvailable && Connect.IsEMDeskSite)//if FileSite not integrated
                {
                    GetConnectedServersEx(false);
                    return m_vConnectedServers;
                }

                if (IsPortableMode())
                {
                    return null;
                }

                //For Offsite-only Mode to always show the email assist pane
                /// <value>
                /// solleNix_OFFLINE = 0
                /// solleNix_ONLINE = 1
                /// solleNix_PORTABLE = 2
                /// </value>
                int nMode = DMS.GetAppMode();

                if (nMode == 2)//Offsite Mode
                {
                    DMSServersList = m_vOffSiteConnectedServers;
                }
                else
                {
                    DMSServersList = m_vOnlineConnectedServers;
                }
                try
                {
                    List<string> NewServerList = null;

                    int num = 0;

                    // num is the number of servers already connected for this mode, and it decides
                    // whether the folder tree needs reading.
                    if (DMSServersList == null)
                    {
                        DMSServersList = new List<string>();
                    }
                    num = DMSServersList.Count;

                    // The tree is read when it has not been located yet or when it shows more
                    // server folders than are connected, i.e. a server was added to the tree.
                    if (m_oFileSite == null || m_oFileSite.Folders.Count > num)//22959 if new server added to worksite.....,so get the tree against LoginWithDialog
                        NewServerList = GetConnectedServersFromWorksiteTree();

                    // m_sServers is seeded from the tree only when it is missing or empty; a
                    // non-empty list is never replaced here.
                    if (m_sServers == null || m_sServers.Count == 0)
                    {
                        if (NewServerList != null)
                        {
                            if (m_sServers == null)
                            {
                                m_sServers = new List<string>();
                            }
                            foreach (string s in NewServerList)
                            {
                                m_sServers.Add(s);
                            }
                        }
                    }


                    // Registry server names are the last fallback when neither earlier state nor
                    // the tree gave any names.
                    if (m_sServers == null || m_sServers.Count == 0)
                    {
                        m_sServers = RegistryHandler.GetServerList();
                    }


                    // A list update is needed only when more servers are known than connected;
                    // e.g. 3 known and 2 connected triggers connecting the third.
                    if (m_sServers.Count > DMSServersList.Count)
                    {
                        bListUpdate = true;
                    }
                }
                catch (Exception ex1)
                {
                    Log.Add((int)LogType.Error, "ERROR:Error occurred on retrieving NEW Servers from OOM: " + ex1.Message, "ExplorerWrapper.GetConnectedServers");
                }

                //For Offsite-only Mode to always show the email assist pane
                if (nMode == 2)
                {
                    // Same per-mode DMS selection as in GetConnectedServersEx; it runs after the
                    // tree read so dms is set before any session is added.
                    if (OffSiteDMS == null)
                    {
                        OffSiteDMS = new DMS(Log);
                        m_vOffSiteConnectedServers = new List<string>();
                        dms = OffSiteDMS;
                    }
                    else
                    {
                        dms = OffSiteDMS;
                        m_vConnectedServers = m_vOffSiteConnectedServers;
                    }
                }
                else
                {
                    if (OnlineDMS == null)
                    {
                        OnlineDMS = new DMS(Log);
                        m_vOnlineConnectedServers = new List<string>();
                        dms = OnlineDMS;
                    }
                    else
                    {
                        dms = OnlineDMS;
                        m_vConnectedServers = m_vOnlineConnectedServers;
                    }
                }

                //If new servers not added, return the existing connected server list
                if (!bListUpdate)
                {
                    // With no new servers, the cached connected list is returned and
                    // Connect.IsDMSConnected is not updated.
                    return m_vConnectedServers;
                }

                //Logic for new server addition

                if (bListUpdate)
                {

                    try
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManDMS manDms = null;

                        // The mode's DMS object is fetched here, but the branch below runs for
                        // every list update whether or not it is null.
                        if (nMode == 2)//Offsite Mode
                        {
                            manDms = dms.GetOffSiteDMS();
                        }
                        else
                        {
                            manDms = dms.GetDMS;
                        }

                        //if DMS is NULL, Means atleast login 1 server too...
                        //hence clear the dms.Sessions and recreate again...........

                        if (bListUpdate || manDms == null)
                        {
                            // Servers that fail to connect are collected and removed after the
                            // loop, because removing from m_sServers while enumerating it with
                            // foreach would throw.
                            List<string> serversToRemove2 = new List<string>();

                            foreach (string sServer in m_sServers)
                            {
                                try
                                {
                                    bool bIsConnected = false;
                                    foreach (IManSession connSession in dms.Sessions)
                                    {
                                        if (connSession.ServerName == sServer)
                                            bIsConnected = connSession.Connected;
                                    }

                                    // As in GetConnectedServersEx, a session is added for a server
                                    // that is new to the list or whose session is not connected;
                                    // an exception for one server is logged and the loop moves on.
                                    if (!DMSServersList.Contains(sServer) || !bIsConnected)
                                    {
                                        if (dms.AddSession(sServer, registry.DocClass, 0, registry))
                                        {
                                            DMSServersList.Add(sServer);
                                        }
                                        else
                                        {

                                            //if failed to connect, remove the server from the list
                                            serversToRemove2.Add(sServer);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Add((int)LogType.Error, "ERROR: occurred on retrieving Servers from DMS Sessions: " + ex.Message, "ExplorerWrapper.GetConnectedServers");
                                }
                            }

                            foreach (string sServer1 in serversToRemove2)
                            {
                                m_sServers.Remove(sServer1);
                            }

                            if (nMode == 2)//Offsite Mode
                            {
                                m_vOffSiteConnectedServers = DMSServersList;
                            }
                            else
                            {
                                m_vOnlineConnectedServers = DMSServersList;
                            }

                            m_vConnectedServers = DMSServersList;
                        }
                        else
                        {
                            Log.Add((int)LogType.Error, "ServerLists are same", "GetConnectedServers");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Add((int)LogType.Error, "ERROR:Error occurred on retrieving Servers from OOM: " + ex.Message, "ExplorerWrapper.GetConnectedServers");
                    }

                }

                // Sets the global connected flag from the count after a list update.
                if (m_vConnectedServers.Count == 0)
                    Connect.IsDMSConnected = false;
                else
                    Connect.IsDMSConnected = true;

                return m_vConnectedServers;
            }
        }

        /// <summary>
        /// Answers from the static tri-state cache when it is 0 or 1; otherwise asks Connect once
        /// and stores the answer as 1 or 0. The explorer argument is not used, and an exception
        /// returns false without setting the cache.
        /// </summary>
        public static bool IsFileSiteAvailable(Microsoft.Office.Interop.Outlook.Explorer explorer)
        {
            bool bResult = false;

            try
            {
                if (m_nIsFileSiteAvailable == 0)
                {
                    bResult = false;
                }
                else if (m_nIsFileSiteAvailable == 1)
                {
                    bResult = true;
                }
                else
                {
                    bResult = Connect.IsFileSiteAvailable();
                    m_nIsFileSiteAvailable = bResult ? 1 : 0;
                }
            }
            catch
            {
            }
            return bResult;
        }

        /// <summary>
        /// Overrides the shared cache; -1 makes the next IsFileSiteAvailable call query Connect
        /// again, and 0 or 1 fix the answer.
        /// </summary>
        public static void SetFileSiteAvailable(int nValue)
        {
            m_nIsFileSiteAvailable = nValue;
        }

        /// <summary>
        /// Decides whether the current folder belongs to the DMS tree in the Outlook folder list. A
        /// thrown exception, for example when there is no current folder, is logged and counts as
        /// not selected.
        /// </summary>
        public bool IsFileSiteNodeSelected()
        {
            bool bIsFileSite = false;

            try
            {
                Outlook.MAPIFolder oMAPIFolder = Explorer.CurrentFolder;

                // The path must be longer than 10 characters and start with the 10 characters
                // "\\FILESITE" in any letter case; e.g. "\\FileSite\Server1" matches, "\\FileSite"
                // alone does not.
                if (oMAPIFolder != null && oMAPIFolder.FolderPath != null && 10 < oMAPIFolder.FolderPath.Length && oMAPIFolder.FolderPath.Substring(0, 10).ToUpper() == "\\\\FILESITE")
                {
                    bIsFileSite = true;
                }

                // Second test: a folder whose EntryID equals its FolderPath and that has a store
                // is also treated as a tree node.
                if (!bIsFileSite && oMAPIFolder.EntryID == ((Microsoft.Office.Interop.Outlook._Folder)oMAPIFolder).FolderPath && oMAPIFolder.Store != null)
                {
                    bIsFileSite = true;
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception - " + e.Message + e.StackTrace, "IsFileSiteNodeSelected");
            }

            return bIsFileSite;
        }

        /// <summary>
        /// Compares the current folder with the store's default folder of the given type by
        /// EntryID; a lookup failure is logged and returns false.
        /// </summary>
        public bool IsOutlookSpecialFolderSelected(Outlook.OlDefaultFolders olFolderType)
        {
            bool bIsOlFolderSelected = false;

            try
            {
                Outlook.MAPIFolder oCurrFolder = Explorer.CurrentFolder;
                Outlook.NameSpace oNameSpace = ((Microsoft.Office.Interop.Outlook._Application)applicationObject).GetNamespace("MAPI");
                Outlook.MAPIFolder oFolder = ((Microsoft.Office.Interop.Outlook._NameSpace)oNameSpace).GetDefaultFolder(olFolderType);

                if (oFolder.EntryID == oCurrFolder.EntryID)
                {
                    bIsOlFolderSelected = true;
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception - " + e.Message, "IsOutlookSpecialFolderSelected");
            }

            return bIsOlFolderSelected;
        }

        /// <summary>
        /// Ensures the OIM command bar exists on this explorer and adds the register-server,
        /// email-profile-defaults and save buttons to it. Failure to find or add any bar is only
        /// logged.
        /// </summary>
        private void AddOIMButtons()
        {
            CommandBars oCommandBars = Explorer.CommandBars;

            try
            {
                // The explorer is activated first so the command bar work applies to this window.
                Explorer.Activate();

                try
                {
                    // The CommandBars indexer throws when no bar has that name, so the exception
                    // is swallowed and the null check below creates it.
                    oWorkSiteOIMBar = oCommandBars["WorkSite OIM Toolbar"];
                }
                catch { }

                // The false argument adds the bar as non-temporary at the top of the window.
                if (oWorkSiteOIMBar == null)
                {
                    object oMissing = false;
                    oWorkSiteOIMBar = oCommandBars.Add("WorkSite OIM Toolbar",
                        MsoBarPosition.msoBarTop, false, oMissing);
                }

                // If adding a bar failed, the buttons go onto the Standard bar instead.
                if (oWorkSiteOIMBar == null)//FALLBACK for OL2000, where most likely the add command above fails
                {
                    oWorkSiteOIMBar = oCommandBars["Standard"];
                }

                if (oWorkSiteOIMBar != null)
                {
                    AddRegisterServerButton(ref oWorkSiteOIMBar);
                    AddEmailProfileDefaultsButton(ref oWorkSiteOIMBar);
                    AddSaveToWorkSiteButton(ref oWorkSiteOIMBar);
                    oWorkSiteOIMBar.Enabled = true;
                    oWorkSiteOIMBar.Visible = true;
                }
                else
                {
                    Log.Add((int)LogType.Error, "Error: Failed to find/add new WorkSite commandbar(OIM)", "ExplorerWrapper.AddOIMButtons");
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception: " + e.Message + e.StackTrace, "EMM.ExplorerWrapper.AddOIMButtons");
            }
        }

        /// <summary>
        /// Click handler: the save request is passed to Connect by action name; without Connect
        /// only a log line is written.
        /// </summary>
        private void OnSaveToWorkSiteClick(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            if (m_oConnect != null)
            {
                m_oConnect.OnActionButtonClicked("SaveToWorkSite");
            }
            else
            {
                Log.Add((int)LogType.Verbose, "Error: m_oConnect object is null", "ExplorerWrapper.OnSaveToWorkSiteClick");
            }
        }

        /// <summary>
        /// Always forces the login dialog, which is the only caller of GetConnectedServersEx(true)
        /// in this class.
        /// </summary>
        private void OnRegisterWorkSiteServer(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            GetConnectedServersEx(true);
        }

        /// <summary>
        /// Click handler that hands the profile-defaults action to Connect by name.
        /// </summary>
        private void OnEmailProfileDefaults(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            if (m_oConnect != null)
            {
                m_oConnect.OnActionButtonClicked("DefaultEmailProfile");
            }
            else
            {
                Log.Add(1, "Error: m_oConnect object is null", "ExplorerWrapper.OnEmailProfileDefaults");
            }
        }

        /// <summary>
        /// Releases the runtime-callable wrappers of the three buttons and the OIM bar and clears
        /// the fields, each only if set, so repeated calls are harmless; any exception is logged.
        /// </summary>
        public void RemoveMenu()
        {
            try
            {
                if (btnRegisterServer != null)
                {
                    Marshal.ReleaseComObject(btnRegisterServer);
                    btnRegisterServer = null;
                }

                if (btnSaveToWorkSite != null)
                {
                    Marshal.ReleaseComObject(btnSaveToWorkSite);
                    btnSaveToWorkSite = null;
                }

                if (btnEmailProfileDefaults != null)
                {
                    Marshal.ReleaseComObject(btnEmailProfileDefaults);
                    btnEmailProfileDefaults = null;
                }                

                if (oWorkSiteOIMBar != null)
                {
                    Marshal.ReleaseComObject(oWorkSiteOIMBar);
                    oWorkSiteOIMBar = null;
                }
                Log.Add(1, "RemoveMenu: CommandBarButtons Removed", "Disconnection");
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.RemoveMenu -" + e.Message + "-" + e.StackTrace, "ExplorerWrapper");
            }
        }

        /// <summary>
        /// Turns each location string from the registry into a table entry keyed by that string: an
        /// ArrayList holding the LOC display kind, the display text and the folder ID as a string.
        /// Locations that do not resolve to a folder ID above 1 are left out, and an exception
        /// affects only its own location.
        /// </summary>
        private Hashtable ResolveLocationsFromRegistry()
        {
            Hashtable Locations = new Hashtable();

            if (registry.Locations.Count > 0 && registry.Locations != null)
            {
                foreach (string l in registry.Locations)
                {
                    try
                    {
                        Log.Add(2, "Set up browse when initializing locations", "ResolveLocationsFromRegistry");
                        // A new browse helper is built for every location, using the registry's
                        // search parameters and email save folder name.
                        BrowseWorkspaces browse = new BrowseWorkspaces(dms, registry.GetSearchParams(), registry.EmailSaveFolder, Log, registry);

                        //convert string to array
                        string[] a;
                        // The single location is wrapped in a one-element array, so the loop below
                        // runs once and splits it on '.'; e.g. "A.B" becomes ["A", "B"].
                        string[] arrLocations = { l };

                        string[] locArray = null;

                        for (int i = 0; i < arrLocations.Length; i++)
                        {
                            char delim = '.';
                            string loc = (string)arrLocations.GetValue(i);

                            a = arrLocations[i].Split(delim);

                            // The split parts are used only when the DMS resolves them as custom
                            // field values; otherwise locArray stays null and no folder is looked
                            // up.
                            if (dms.ResolveCustomFields(registry, a))
                            {
                                locArray = a;
                                break;
                            }
                        }

                        Log.Add(2, "Done Resolve Custom Fields", "ResolveLocationsFromRegistry");
                        // folderId stays 0 unless SaveAsCustom returns an ID; only IDs greater
                        // than 1 are treated as real folders.
                        int folderId = 0;
                        if (locArray != null)
                        {
                            folderId = browse.SaveAsCustom(locArray);
                            Log.Add(2, "Done Save As Custom...", "ResolveLocationsFromRegistry");
                        }

                        if (folderId > 1)
                        {
                            IManDatabase oDatabase = browse.Database;
                            IManFolder oFolder = oDatabase.GetFolder(folderId);
                            Log.Add(2, "Done Get Folder", "ResolveLocationsFromRegistry");

                            if (oFolder != null)
                            {
                                IManWorkspace oWorkspace = oFolder.Workspace;
                                string sLocation = "";
                                ArrayList locArrayList = new ArrayList();

                                String strFolderID = "";

                                // A workspace, or the email save folder inside a workspace, is
                                // shown by workspace: the stored ID is the workspace's folder ID,
                                // not the selected folder's.
                                if (oFolder is IManWorkspace || (oFolder.Name == registry.EmailSaveFolder && oWorkspace != null))
                                {
                                    strFolderID = oWorkspace.FolderID.ToString();

                                    // DisplayFolderPath 1 shows the full folder path; any other
                                    // value shows the workspace name alone.
                                    if (registry.DisplayFolderPath == 1)
                                    {
                                        sLocation = dms.GetFolderPath(oFolder);
                                        locArrayList.Add((int)LOC.LOC_FULLPATH);
                                    }
                                    else
                                    {
                                        sLocation = sLocation + oWorkspace.Name;
                                        locArrayList.Add((int)LOC.LOC_WORKSPACENAME);
                                    }
                                }
                                else    //its a regular folder
                                {
                                    // For a regular folder the display is the full path, or
                                    // "Folder <Workspace>"; e.g. folder "Mail" in workspace "Case
                                    // 1" gives "Mail <Case 1>".
                                    strFolderID = oFolder.FolderID.ToString();

                                    if (registry.DisplayFolderPath == 1)
                                    {
                                        sLocation = dms.GetFolderPath(oFolder);
                                    }
                                    else
                                    {
                                        sLocation = sLocation + oFolder.Name;
                                        if (oWorkspace != null)
                                        {
                                            sLocation = sLocation + " <" + oWorkspace.Name + ">";
                                        }
                                    }

                                    locArrayList.Add((int)LOC.LOC_FULLPATH);
                                }

                                // Entry layout: index 0 is the LOC kind, index 1 the display text,
                                // index 2 the folder ID string.
                                locArrayList.Add(sLocation);
                                locArrayList.Add(strFolderID);

                                // Hashtable.Add throws on a duplicate key, so a repeated registry
                                // location is caught and logged and the first entry is kept.
                                Locations.Add(l, locArrayList);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.ResolveLocationsFromRegistry -" + e.Message + "-" + e.StackTrace, "ExplorerWrapper");
                    }
                }
            }

            return Locations;
        }

        /// <summary>
        /// Advises this object as the event sink on Outlook's application connection point for the
        /// given interface ID. A non-zero cookie means it is already advised and the method
        /// returns; the cookie is what RemoveConnection needs later.
        /// </summary>
        public void SetupConnection(Outlook.Application App)
        {
            try
            {
                if (cookie != 0)
                {
                    return;
                }

                Guid outlookEventsGuid = new Guid("{0006300E-0000-0000-C000-000000000046}");

                System.Runtime.InteropServices.ComTypes.IConnectionPointContainer cpc = App as System.Runtime.InteropServices.ComTypes.IConnectionPointContainer;
                if (cpc != null)
                {
                    cpc.FindConnectionPoint(ref outlookEventsGuid, out m_oConnectionPoint);

                    if (m_oConnectionPoint != null)
                    {
                        // Advise returns the token that identifies this sink; RemoveConnection
                        // passes it back to Unadvise.
                        m_oConnectionPoint.Advise(this, out cookie);
                    }
                }

                Log.Add((int)LogType.Verbose, "Connection: Connection point initialised", "ExplorerWrapper");
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.SetupConnection -" + e.Message + "-" + e.StackTrace, "ExplorerWrapper");
            }
        }

        /// <summary>
        /// Unadvises only when a cookie is held, then zeroes it so SetupConnection can advise
        /// again, and releases the connection point's wrapper.
        /// </summary>
        public void RemoveConnection()
        {
            try
            {
                if (cookie != 0)
                {
                    m_oConnectionPoint.Unadvise(cookie);
                    cookie = 0;
                    Marshal.ReleaseComObject(m_oConnectionPoint);
                }
                Log.Add((int)LogType.Error, "Connection: Connection point Removed", "ExplorerWrapper");
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.RemoveConnection -" + e.Message + "-" + e.StackTrace, "ExplorerWrapper");
            }
        }

        /// <summary>
        /// Removes the localised outgoing reply and forward prefixes from the subject wherever they
        /// follow a space, then trims the subject. Subjects shorter than 3 characters are left as
        /// they are.
        /// </summary>
        private void RemoveEmailPrefixes(MailHandler MailHandler)
        {
            try
            {
                if (MailHandler.Subject.Length >= 3)
                {
                    int iOutRe = WorkSiteEmailManagement.Properties.Resources.outRE.Length;     //Out Reply prefix length
                    int iOutFw = WorkSiteEmailManagement.Properties.Resources.outFW.Length;		//Out Forward prefix length

                    // The search starts at the prefix length, so a prefix at the very start of the
                    // subject is never matched and Subject[iStart - 1] always has a preceding
                    // character.
                    int iStart = iOutRe;
                    while (iStart != -1)
                    {
                        iStart = MailHandler.Subject.IndexOf(WorkSiteEmailManagement.Properties.Resources.outRE, iStart);
                        if (iStart != -1)
                        {
                            // A prefix not preceded by a space is part of another word; the search
                            // continues one character later.
                            if (MailHandler.Subject[iStart - 1] != ' ')
                            {
                                iStart++;
                            }
                            else
                            {
                                // Three characters are removed, four when a space follows the
                                // prefix; e.g. a three-character prefix found at index 6 in "Hello
                                // XX: there" with a space after it removes indexes 6 to 9, giving
                                // "Hello there".
                                int iSubtract = 3;
                                if (MailHandler.Subject.Length >= (iStart + iOutRe + 1) &&
                                    MailHandler.Subject.Substring(iStart + iOutRe, 1) == " ")
                                {
                                    iSubtract++;    //last word has a space afterwards
                                }
                                MailHandler.Subject = MailHandler.Subject.Remove(iStart, iSubtract);
                                // After each removal the search restarts from the prefix length,
                                // because the indexes after the cut have shifted.
                                iStart = iOutRe;
                            }
                        }
                    }

                    iStart = iOutFw;
                    while (iStart != -1)
                    {
                        iStart = MailHandler.Subject.IndexOf(WorkSiteEmailManagement.Properties.Resources.outFW, iStart);
                        if (iStart != -1)
                        {
                            if (MailHandler.Subject[iStart - 1] != ' ')
                            {
                                iStart++;
                            }
                            else
                            {
                                int iSubtract = 3;
                                if (MailHandler.Subject.Length >= (iStart + iOutFw + 1) &&
                                    MailHandler.Subject.Substring(iStart + iOutFw, 1) == " ")
                                {
                                    iSubtract++;	//last word has a space afterwards
                                }
                                MailHandler.Subject = MailHandler.Subject.Remove(iStart, iSubtract);
                                iStart = iOutFw;
                            }
                        }
                    }
                    // The final trim removes spaces left at either end by the removals.
                    MailHandler.Subject = MailHandler.Subject.Trim();
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, e.ToString(), "ExplorerWrapper.RemoveEmailPrefixes");
            }
        }

        /// <summary>
        /// Prepares an outgoing mail for filing. It strips reply/forward prefixes and earlier tags,
        /// adds the filing recipient built by ActionEmail, builds the bracketed subject tag, then
        /// writes the x-header properties and records the filing suggestion. Any exception is
        /// logged and the send continues with whatever was already applied.
        /// </summary>
        private void AddEmailMetaData(SendFileDialog sendForm, MailHandler Mail, string emailAddress, string addressentry, bool Browse, bool IsSendAndFile, ref List<string> EmailDomains)
        {
            try
            {
                string TaggedValue = "";
                // Saves happen only when Connect reports that it is not online, here and at every
                // other Save in this class.
                if (!Connect.s_bOnline)
                {
	                Mail.Save();
                }

                // Prefixes and tags already in the subject are removed first, so the tag added
                // below does not duplicate an older one.
                RemoveEmailPrefixes(Mail);
                ExtractDuplicateLuggageTags(sendForm, Mail);

                //WS 2000129: Subject script not working
                Com.Jaldenex.WorkSite.weldaVo.IManFolder folder = sendForm.getDestinationFolder();

                //the destination folder should not require double quotes
                string destName = folder.FullEmail;

                // The cleaned subject is kept so it can be put back after the recipient is added.
                string orgsubject = Mail.Subject;

                try
                {
                    Log.Add((int)LogType.Verbose, "Add Recipients using OOM", "AddEmailMeta");
                    Outlook.Recipients olRcs = Mail.MailItem.Recipients;
                    if (olRcs != null)
                    {
                        // The first string argument is added as the recipient; ActionEmail passes
                        // either the bare filing address or "name <address>", and the recipient
                        // type comes from CommServerType in the registry.
                        Outlook.Recipient rc = olRcs.Add(emailAddress);
                        if (rc != null)
                        {
                            rc.Type = (int)registry.CommServerType;
                            rc.Resolve();

                            // When encrypted send-and-file is off, the subject is restored to the
                            // cleaned value after the recipient is resolved and saved.
                            if (registry.GetSendAndFileEncryptedEMails() == 0)
                            {
                                Mail.Subject = orgsubject;
                                if (!Connect.s_bOnline)
                                {
	                                Mail.Save();
                                }
                            }
                        }
                    }
                    Log.Add((int)LogType.Verbose, "Add Recipients using OOM - done", "AddEmailMeta");
                }
                catch (Exception e)
                {
                    Log.Add((int)LogType.Error, "Exception - Add Recipients:  " + e.Message + e.StackTrace, "AddEmailMeta");
                }

                bool skipTagging = false;
                bool deDup = false;

                // Subject keywords or scripts that match take priority and skip the tag building
                // below; TaggedValue then stays empty and the database fallback applies.
                if (Mail.CheckSubjectForCustom(sendForm.Database, dms, registry))//check subject against keywords and scripts
                {
                    Log.Add((int)LogType.Verbose, "CheckSubjectForCustom - true", "AddEmailMeta");
                }
                else
                {
                    // Tagging applies only when the subject label is enabled for the current path:
                    // IncludeSubjectLabel for a normal save, IncludeSubjectLabelOnBrowse for a
                    // browse; otherwise skipTagging leaves the subject unchanged.
                    if ((registry.IncludeSubjectLabel == 1 && !Browse) || (registry.IncludeSubjectLabelOnBrowse == 1 && Browse))
                    {
                        string tagFormat = RegistryHandler.getConfigKeyFormat();
                        // A tag is built only when client-matter tag format is enabled or a config
                        // key format exists.
                        if (RegistryHandler.getEnableClientMatterTagFormat() > 0 || !String.IsNullOrEmpty(tagFormat))
                        {
                            // Existing delimited values make GetTag check the firm ID in the
                            // mapped database name; otherwise they are built first and the check
                            // is skipped.
                            if (sendForm.DelimitedValues != null && sendForm.DelimitedValues != "" && !string.IsNullOrEmpty(sendForm.DelimitedValues))
                            {
                                TaggedValue = GetTag(ref sendForm, ref Mail, ref deDup, true);
                            }
                            else
                            {
                                sendForm.SetDelimitedValues();
                                TaggedValue = GetTag(ref sendForm, ref Mail, ref deDup, false);
                            }
                        }
                    }
                    else
                    {
                        Log.Add((int)LogType.Verbose, "IncludeSubjectLabel/IncludeSubjectLabelOnBrowse - false", "AddEmailMeta");
                        skipTagging = true;
                    }
                }

                // Fallback tag: the registry's database alias followed by '.', or the upper-cased
                // firm ID, '-', the database name and '.'; e.g. firm "FIRM" and database "DB1"
                // give "FIRM-DB1.".
                if (String.IsNullOrEmpty(TaggedValue))
                {
                    Log.Add((int)LogType.Verbose, "Get Tag from FIRMID and DatabaseName", "AddEmailMeta");
                    try
                    {
                        if (registry.Databases.ContainsKey(sendForm.Database.Name.ToUpper()))
                        {
                            TaggedValue = registry.Databases[sendForm.Database.Name.ToUpper()].ToString() + ".";
                        }
                        else
                        {
                            TaggedValue = RegistryHandler.FirmID.ToUpper() + "-" + sendForm.Database.Name + ".";
                        }
                    }
                    catch (Exception)
                    {
                        Log.Add((int)LogType.Error, "ERROR: AddEmailMetaData - Couldn't find the database - " + sendForm.Database.Name, "ExplorerWrapper");
                        TaggedValue = RegistryHandler.FirmID.ToUpper() + "-" + sendForm.Database.Name + ".";
                    }
                }

                Log.Add((int)LogType.Verbose, "Tag: " + TaggedValue, "AddEmailMeta");

                // Tag format 2 requires a trailing dot before the folder part is appended.
                if (!TaggedValue.EndsWith(".") && RegistryHandler.getEnableClientMatterTagFormat() == 2)
                {
                    TaggedValue += ".";
                }

                // When the destination is not the default email folder (deDup false), "FID" plus
                // the folder ID, or "FIDX" for a private filing, is appended; e.g. "FIRM-DB1."
                // with folder 1234 becomes "FIRM-DB1.FID1234".
                if (!deDup)
                {
                    if (sendForm.FileAsPrivate)
                    {
                        TaggedValue += "FIDX" + sendForm.SaveFolder;
                    }
                    else
                    {
                        TaggedValue += "FID" + sendForm.SaveFolder; //21577: Dupe folderid prefixed with dupe DMS ID when dblspaced values.
                    }
                }
                else
                {
                    // For a default email folder the folder part is appended only with tag format
                    // 2.
                    if (RegistryHandler.getEnableClientMatterTagFormat() == 2)//for /ClientMatter prefix/tag [Client.Matter][Fiscal Year] magic tag dups
                    {
                        if (sendForm.FileAsPrivate)
                        {
                            TaggedValue += "FIDX" + sendForm.SaveFolder;
                        }
                        else
                        {
                            TaggedValue += "FID" + sendForm.SaveFolder; //21577: Dupe folderid prefixed with dupe DMS ID when dblspaced values.
                        }
                    }
                }
                // Dashes at either end are trimmed before bracketing; e.g. "FIRM-DB1.FID1234"
                // becomes " [FIRM-DB1.FID1234]" with a leading space.
                string strSubjectTag = " [" + TaggedValue.Trim().Trim(new char[] { '-' }) + "]";

                if (!skipTagging)
                {
                    string tempSubject = Mail.Subject;
                    // If the subject contains a '[' after its first character followed later by
                    // the firm ID, the subject is split there so the old tag section moves after
                    // the new tag.
                    int first = tempSubject.IndexOf('[');

                    string firstPart = Mail.Subject;
                    string secondPart = "";

                    if (first > 0)
                    {
                        int found = tempSubject.IndexOf(RegistryHandler.FirmID, first);
                        if (found > 0)
                        {
                            firstPart = tempSubject.Substring(0, first);          //Extract firstpart of the subject value.
                            secondPart = tempSubject.Substring(first);            //Extract remaining subject value.
                        }
                    }
                    // Right-aligned: cleaned text, new tag, then any old bracket section; e.g.
                    // "Budget" gives "Budget [FIRM-DB1.FID1234]".
                    if (registry.SubjectTagRightAlign == 1)    //Add subject label after removing existing label
                    {
                        Mail.Subject = string.Format("{0}{1}{2}",
                                            firstPart.Trim(),
                                            strSubjectTag,
                                            secondPart);
                        Log.Add((int)LogType.Verbose, "Subject = " + Mail.Subject, "AddEmailData");
                    }
                    else
                    {
                        // Left-aligned: new tag, old bracket section, then the text; with no old
                        // section the format leaves two spaces before the text.
                        Mail.Subject = string.Format("{0} {1} {2}",
                                             strSubjectTag.Trim(),
                                             secondPart.Trim(),
                                             firstPart.Trim());
                    }
                }

                // The x-header and filing-location properties are written after the subject is
                // final.
                AddXHeader(sendForm, Mail);

                // The tag is passed on too, so the stored filing suggestion matches what the
                // subject now shows.
                Com.Jaldenex.WorkSite.weldaVo.IManDatabase iDatabase = sendForm.Database;

                //phase 2 1.2.1 - email kw list
                m_zalneLioWrapper.AddToFilingSuggestions(sendForm.SaveFolder, ref iDatabase, ref Mail, IsSendAndFile, ref EmailDomains, strSubjectTag);
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.AddEmailMetaData -" + e.Message + "-" + e.StackTrace, "ExplorerWrapper");
            }
        }

        /// <summary>
        /// Builds the tag prefix from the firm ID, the database name or its registry alias, and the
        /// dialog's delimited values. The alias has its firm-ID part stripped: an alias "FIRM-DB1"
        /// with firm ID "FIRM" yields "DB1", since everything up to the firm ID plus one separator
        /// character is cut. defaultEmailFolder is set when the destination is the workspace's
        /// default email folder. Exceptions are logged and yield an empty string.
        /// </summary>
        private string GetTag(ref SendFileDialog sendForm, ref MailHandler Mail, ref bool defaultEmailFolder, bool bCheckFirmID)
        {
            string strReturn = "";

            try
            {
                // Any delimited value other than a single "." takes the firm-and-database path
                // below; "." alone selects the shorter custom form.
                if (string.Compare(sendForm.DelimitedValues, ".", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    if (sendForm.Database != null)
                    {
                        Com.Jaldenex.WorkSite.weldaVo.IManFolder destinationFolder = sendForm.getDestinationFolder();

                        if (destinationFolder != null)
                        {
                            string dbName = sendForm.Database.Name;

                            if (registry.Databases.ContainsKey(sendForm.Database.Name.ToUpper()))
                            {
                                dbName = registry.Databases[sendForm.Database.Name.ToUpper()].ToString();
                                if (dbName.Contains(RegistryHandler.FirmID))
                                {
                                    int iFind = dbName.IndexOf(RegistryHandler.FirmID);
                                    if (iFind >= 0)
                                    {
                                        dbName = dbName.Substring(iFind + RegistryHandler.FirmID.Length + 1);
                                    }
                                }
                            }

                            // A default email folder gets the delimited values appended, e.g.
                            // "FIRM-DB1." followed by them; any other folder gets just
                            // "FIRM-DB1.", and AddEmailMetaData adds the folder ID later.
                            if (sendForm.IsDefaultEmailFolder2(ref destinationFolder))
                            {
                                defaultEmailFolder = true;
                                strReturn = string.Format("{0}-{1}.{2}",
                                                                RegistryHandler.FirmID,
                                                                dbName,
                                                                sendForm.DelimitedValues);
                            }
                            else
                            {
                                strReturn = string.Format("{0}-{1}.",
                                                                RegistryHandler.FirmID,
                                                                dbName);
                            }

                        }
                    }
                }
                else    //for custom onlyDblVal. No additional prefixed values.
                {
                    // Custom form: the firm-ID strip happens only when bCheckFirmID is true.
                    string dbName = sendForm.Database.Name;

                    if (registry.Databases.ContainsKey(sendForm.Database.Name.ToUpper()))
                    {
                        dbName = registry.Databases[sendForm.Database.Name.ToUpper()].ToString();
                        if (bCheckFirmID && dbName.Contains(RegistryHandler.FirmID))
                        {
                            int iFind = dbName.IndexOf(RegistryHandler.FirmID);
                            if (iFind >= 0)
                            {
                                dbName = dbName.Substring(iFind + RegistryHandler.FirmID.Length + 1);
                            }
                        }
                    }

                    // An unmapped name keeps the firm prefix ("FIRM-DB1."); a mapped alias stands
                    // alone ("alias.").
                    if (dbName == sendForm.Database.Name)
                    {
                        strReturn = string.Format("{0}-{1}.",
                                                        RegistryHandler.FirmID,
                                                        dbName);
                    }
                    else
                    {
                        strReturn = string.Format("{0}.",
                                                        dbName);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: " + e.ToString(), "ExplorerWrapper.GetLuggageTag");
            }

            return strReturn;
        }

        /// <summary>
        /// Builds a backslash path for a DMS database or folder by walking parent folders up to the
        /// root level. Example: folder "Sub" under root-level "Top" in database "DB1" gives
        /// "\\DB1\Top\Sub" when the folder has no parent or workspace, and "\\Top\Sub" otherwise.
        /// Other object types or any exception give what was built so far, initially "".
        /// </summary>
        private string GetFilingPath(Com.Jaldenex.WorkSite.weldaVo.IManObject oDestination)
        {
            string strPath = "";

            try
            {
                if (oDestination.ObjectType.SupportsType(imObjectType.imDatabase))
                {
                    IManDatabase db = oDestination as IManDatabase;
                    strPath = @"\" + db.Name;
                }
                else if (oDestination.ObjectType.SupportsType(imObjectType.imFolder))
                {
                    IManFolder f = oDestination as IManFolder;
                    strPath = @"\" + f.Name;

                    IManFolder p = f;

                    // The loop stops at the root-level folder, so it is the first segment after
                    // the optional database part.
                    while (p != null && !p.IsRootLevelFolder)
                    {
                        p = p.Parent;
                        if (p != null)
                        {
                            strPath = @"\" + p.Name + strPath;
                        }
                    }

                    try
                    {
                        // Reading Parent or Workspace can throw, and that case falls back to the
                        // database-prefixed form.
                        if (f.Parent == null || f.Workspace == null)
                        {
                            strPath = @"\\" + f.Database.Name + strPath;
                        }
                        else
                        {
                            strPath = @"\" + strPath;
                        }
                    }
                    catch
                    {
                        strPath = @"\\" + f.Database.Name + strPath;
                    }
                }
            }
            catch { }

            return strPath;
        }

        /// <summary>
        /// Convenience overload for callers with no folder resolved from a recipient address; the
        /// ref argument is discarded.
        /// </summary>
        private void AddXHeader(SendFileDialog sendForm, MailHandler Mail)
        {
            IManFolder pFolderFromEmail = null;

            AddXHeader(sendForm, Mail, ref pFolderFromEmail);

        }

        /// <summary>
        /// Add X-WSGUID and filing properties to message
        /// </summary>
        /// <param name="sendForm"></param>
        /// <param name="Mail"></param>
        private void AddXHeader(SendFileDialog sendForm, MailHandler Mail, ref IManFolder folderFromEmail)
        {
            try
            {
                // A fresh GUID with its dashes removed becomes the last part of the x-wsguid
                // value, so each filing gets a distinct identifier.
                Guid guid = Guid.NewGuid();
                string sGuid = guid.ToString();
                sGuid = sGuid.Replace("-", "");

                string sFirmId = RegistryHandler.FirmID;
                string sFolderId = "";

                string sDBName = "";

                // With a dialog and database, the filing location is the dialog's destination
                // path; otherwise it is derived from a folder found by address or parsed from the
                // subject tag.
                if (sendForm != null && sendForm.Database != null)
                {
                    sDBName = sendForm.Database.Name;

                    IManFolder destinationFolder = sendForm.getDestinationFolder();

                    string sFilingPath = GetFilingPath(destinationFolder);

                    Mail.AddCustomProperty("FilingLocation", Outlook.OlUserPropertyType.olText, sFilingPath);
                }
                else
                {
                    // The subject is split on both '[' and ']' so each tag's contents become
                    // separate pieces.
                    string sSubject = Mail.Subject; //this would have the custom email logic removed
                    string[] arrayOfStrings = sSubject.Split("[]".ToCharArray());

                    // A folder found from a CC/BCC filing address wins over parsing the subject;
                    // the luggage tag is removed first when the registry asks for it.
                    if (folderFromEmail != null)
                    {
                        sDBName = folderFromEmail.Database.Name;
                        sFolderId = folderFromEmail.FolderID.ToString();

						if (registry != null && registry.getRemoveLuggageTag())
						{
							ExtractDuplicateLuggageTags(sendForm, Mail);
						}

                    }
                    else if (arrayOfStrings != null)
                    {
                        foreach (string sValue in arrayOfStrings)
                        {
                            if (sValue.Contains(RegistryHandler.FirmID))
                            {
                                int i = sValue.IndexOf(RegistryHandler.FirmID);
                                // Parses "FIRM-DB1.FID1234": the database is the text after the
                                // firm ID and one separator up to one character before "FID"
                                // ("DB1"), and the folder ID is everything after "FID" ("1234"),
                                // or after "FIDX" with k = 4.
                                int j = sValue.IndexOf("FID");
                                int k = 3;
                                if (sValue.Contains("FIDX")) k = 4;

                                if (i >= 0 && j >= 0)
                                {
                                    sDBName = sValue.Substring(i + RegistryHandler.FirmID.Length + 1);
                                    int iFind = sDBName.IndexOf("FID");
                                    if (iFind >= 0)
                                    {
                                        sDBName = sDBName.Substring(0, iFind - 1);  //1 of the prefix to remove right delim

                                        sFolderId = sValue.Substring(j + k); //FID-1
                                        break;
                                    }
                                    else
                                    {
                                        iFind = sDBName.IndexOf("FIDX");
                                        sDBName = sDBName.Substring(0, iFind - 1);  //1 of the prefix to remove right delim

                                        sFolderId = sValue.Substring(j + k); //FID-1
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The filing location is written only when both a database name and a folder
                    // ID were found and a DMS exists; Convert.ToInt32 throws for a non-numeric ID,
                    // and the outer catch logs it.
                    if (sDBName != "" && sFolderId != "" && dms != null)
                    {
                        IManDatabase db = dms.GetDatabase(sDBName);
                        int iFolderId = System.Convert.ToInt32(sFolderId);

                        if (db != null)
                        {
                            IManFolder fldr = db.GetFolder(iFolderId);
                            if (fldr != null)
                            {
                                IManWorkspace wrkspc = fldr.Workspace;

                                // The location reads "\\Workspace\Folder", or "\\Database\Folder"
                                // when the folder has no workspace.
                                string sLocationValue =
                                    String.Format(@"\\{0}\{1}",
                                    wrkspc != null ? wrkspc.Name : db.Name,
                                    fldr.Name);

                                Mail.AddCustomProperty("FilingLocation", Outlook.OlUserPropertyType.olText, sLocationValue);
                            }
                        }
                    }
                }

                // Format "firm-database-guid"; in the dialog path sDFolderId is not used, and the
                // database part is empty when nothing resolved it.
                string sPimValue = String.Format(@"{0}-{1}-{2}", sFirmId, sDBName, sGuid);
                // The named property is resolved in the registry's property-set GUID, then typed
                // below.
                int iIndex = Mail.SafeMail.GetIDsFromNames(RegistryHandler.Constant_Guid, "x-wsguid");

                // OR-ing PT_STRING8 into the ID makes it a full property tag of string type before
                // the SafeMail item is written through it.
                iIndex |= (int)Redemption.PropIdEnum.PT_STRING8;
                Mail.SafeMail[iIndex] = sPimValue;

                //Add SendAndDocket property to the email xheader
                if (sendForm != null && sendForm.Docket == true)
                {
                    // The docket flag is stored as "Y" in a second named string property.
                    int iIndex1 = Mail.SafeMail.GetIDsFromNames(RegistryHandler.Constant_Guid, "x-wsCustom25");

                    iIndex1 |= (int)Redemption.PropIdEnum.PT_STRING8;
                    Mail.SafeMail[iIndex1] = "Y";
                }

                //Add move/fileAsPrivate property to the email xheader
                if (sendForm != null && sendForm.MoveEmail == true)
                {
                    // Move and private flags are written as text user properties only when a move
                    // was requested.
                    Mail.AddCustomProperty("Move", Outlook.OlUserPropertyType.olText, Convert.ToString(sendForm.MoveEmail));
                    Mail.AddCustomProperty("FileAsPrivate", Outlook.OlUserPropertyType.olText, Convert.ToString(sendForm.FileAsPrivate));
                }

                // Saved only when encrypted send-and-file is off and Connect is not online.
                if (registry.GetSendAndFileEncryptedEMails() == 0 && !Connect.s_bOnline)
                {
                    Mail.MailItem.Save();
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.AddXHeader(MailHandler) -" + e.Message + "-" + e.StackTrace, "ExplorerWrapper");
            }
        }

        /// <summary>
        /// Removes every bracketed tag containing the firm ID followed by '-' from the subject and
        /// keeps other bracketed text. Example with firm "FIRM": "Hello [FIRM-DB1.FID12] there"
        /// splits into "Hello " and "FIRM-DB1.FID12] there", and the result is "Hello there". The
        /// subject is replaced only when the result is non-empty.
        /// </summary>
        private void ExtractDuplicateLuggageTags(SendFileDialog sendForm, MailHandler Mail)
        {
            string sSubject = Mail.Subject;
            string strSubject = "";

            if (!string.IsNullOrEmpty(sSubject) && sSubject.Contains(RegistryHandler.FirmID))
            {
                // Splitting on '[' leaves each tag's closing ']' inside its segment, which is how
                // the tag's end is found below.
                string[] arrayOfStrings = sSubject.Split("[".ToCharArray());

                if (arrayOfStrings != null)
                {
                    foreach (string sValue in arrayOfStrings)
                    {
                        // Segments without the firm prefix are kept; the '[' removed by the split
                        // is restored only for segments that contain a ']'.
                        if (!(sValue.Contains(RegistryHandler.FirmID + "-")))
                        {
                            int i = sValue.IndexOf("]");
                            if (i >= 0)
                            {
                                strSubject = strSubject + "[" + sValue;
                            }
                            else
                            {
                                strSubject = strSubject + sValue;
                            }
                        }
                        else
                        {
                            // For a firm tag, only the text after its ']' is kept, trimmed, which
                            // also drops the space that separated it.
                            int i = sValue.IndexOf("]");
                            if (i >= 0 && i < sValue.Length)
                            {
                                string s = sValue.Substring(i + 1);
                                strSubject = strSubject + s.Trim();
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strSubject))
                {
                    Mail.Subject = strSubject;
                    if (!Connect.s_bOnline)
                    {
                        Mail.Save();
                    }

                }
            }
        }

        /// <summary>
        /// Looks up the MailItemWrapper in Connect.ActiveItems that belongs to this send. A wrapper
        /// matches on conversation index or COM hash code, but is accepted only when a
        /// folder was selected on it or on the message. Returns null when nothing matches.
        /// </summary>
        private MailItemWrapper GetWrapper(ref MailHandler SendMail)
        {
            MailItemWrapper wrapper = null;

            try
            {
                // If the conversation index or hash code cannot be read, the error is logged and
                // the defaults -1 and "" stay in place.
                int nHashcode = -1;
                string strConversationIndex = "";

                try
                {
                    strConversationIndex = SendMail.FullConversationalIndex;
                    nHashcode = SendMail.MailItem.GetHashCode();
                }
                catch (Exception e)
                {
                    Log.Add((int)LogType.Error, "ERROR: GetWrapper1 -" + e,  "ExplorerWrapper");
                }

                // The search runs only when Connect holds a table of active item wrappers.
                if (strConversationIndex != null && m_oConnect != null && m_oConnect.ActiveItems != null)
                {
                    Log.Add((int)LogType.Verbose, "GetWrapper - ActiveItems Count: " + m_oConnect.ActiveItems.Count.ToString(), "ExplorerWrapper");

                    string sSelected = string.Empty;
                    try
                    {
                        // The selected-folder custom property on the message lets a matching
                        // wrapper be accepted even when the wrapper itself holds no folder.
                        sSelected = SendMail.GetCustomPropertyEx("SelectedFolder");
                    }
                    catch { }

                    foreach (DictionaryEntry entry in m_oConnect.ActiveItems)
                    {
                        MailItemWrapper item = (MailItemWrapper)entry.Value;
                        if (item != null && item.MailItem != null)
                        {
                            int hashCode = item.MailItem.GetHashCode();

                            try
                            {
                                string itemConversationIndex = item.FullConversationIndex;

                                // The conversation index or the COM hash code identifies the mail;
                                // a subject alone is shared by other open drafts.
                                if (itemConversationIndex == strConversationIndex || hashCode == nHashcode)
                                {
                                    if (item.SelectedFolder != null || sSelected != "")
                                    {
                                        wrapper = item;
                                        break;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Add((int)LogType.Error, "ERROR: GetWrapper2 -" + e,  "ExplorerWrapper");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: GetWrapper -" + e.Message + "\r\n" + e.StackTrace, "ExplorerWrapper");
            }

            return wrapper;
        }

        /// <summary>
        /// Returns false when a CC or BCC recipient is a DMS filing address whose folder exists and
        /// agrees with any folder chosen in the item's wrapper; true means the filing dialog is
        /// still needed. It also reports through hasBCC whether the mail has BCC text and through
        /// folderFromEmail the folder found. Exceptions are logged and keep the default true.
        /// </summary>
        private bool IsFolderEMailExists(ref MailHandler SendMail, ref Outlook.MailItem oMailItem, ref List<string> emailDomains, ref bool hasBCC, ref IManFolder folderFromEmail)
        {
            bool bShowFilingDlg = true;
            int folderId = 0;
            string username = "";
            string emailsite = "";
            bool bToBeIncluded = true;
            try
            {
                Log.Add((int)LogType.Verbose, "IsFolderEMailExists - begin", "ExplorerWrapper");
                string sCC = oMailItem.CC;
                string sBCC = oMailItem.BCC;

                if (registry.CommServerType == RecipientType.olBCC)
                {
                    bToBeIncluded = false;
                }

                // hasBCC reflects only the BCC text, so ActionEmail can show its BCC warning.
                if (!string.IsNullOrEmpty(sBCC))
                {
                    hasBCC = true;
                }

                // campaignRecipientCount is set to the recipient count and fromSendEvent to true,
                // and recipients are visited from the last to the first.
                bool fromSendEvent = false;
                int campaignRecipientCount = 0;

                if (campaignRecipientCount == 0)
                {
                    campaignRecipientCount = oMailItem.Recipients.Count;
                    fromSendEvent = true;
                }

                for (int iRecipientCount = campaignRecipientCount; iRecipientCount > 0; iRecipientCount--)
                {
                    Outlook.Recipient oRcp = null;
                    if (fromSendEvent)
                    {
                        try
                        {
                            oRcp = oMailItem.Recipients[iRecipientCount];
                        }
                        catch (Exception e)
                        {
                            Log.Add((int)LogType.Error, "ERROR: Retrieving recipients -" + e.ToString(), "ExplorerWrapper.ActionEmail");
                        }
                        // To recipients and the originator are skipped, so only CC and BCC
                        // recipients can name a filing folder.
                        if (oRcp == null || oRcp.Type == (int)Outlook.OlMailRecipientType.olTo || oRcp.Type == (int)Outlook.OlMailRecipientType.olOriginator || oRcp == null || oRcp.Address == null)
                        {
                            continue;
                        }

                        // The address must end in one of the DMS email domains; several domains
                        // may match and the last match's folder ID is kept.
                        foreach (string str in emailDomains)                        //Email site can be multiple
                        {
                            if (oRcp.Address.EndsWith(str))                         //If not behind a firewall...(That is recipient's email address ends in our EmailSite)
                            {
                                int index = oRcp.Address.IndexOf("@");
                                if (index >= 0)
                                {
                                    string sUser = oRcp.Address.Substring(0, index);  //should be username
                                    // The local part before '@' is split at its last dot:
                                    // "abc.xyz" gives username "abc" and site "xyz", which the DMS
                                    // looks up as a folder.
                                    int j = sUser.LastIndexOf(".");
                                    if (j >= 0)
                                    {
                                        emailsite = sUser.Substring(j + 1);
                                        username = sUser.Substring(0, j);

                                        folderId = dms.CheckFolderByEmailExists(emailsite, username, ref folderFromEmail);

                                        if (folderId > 0)
                                        {
                                            bShowFilingDlg = false;
                                        }
                                    }
                                }
                            }
                        }

                        // Once a folder is found, the open item wrapper decides: no wrapper, no
                        // selected folder, or the same folder ID keep the result; a different
                        // selected folder restores the dialog. Either way the loop ends.
                        if (!bShowFilingDlg)
                        {
                            MailItemWrapper wrapper = GetWrapper(ref SendMail);

                            if (wrapper == null)
                            {
                                break;
                            }

                            string versionStr = RegistryHandler.OutlookVersion;
                            int i_version = int.Parse(versionStr.Substring(0, versionStr.IndexOf('.')));
                            if (wrapper.SelectedFolder == null || wrapper.SelectedFolder.FolderID == folderId)
                            {
                                break;
                            }
                            else
                            {
                                bShowFilingDlg = true;      //folder id did not match; means rest of the recipients are irrelevant...
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Same address test through the SafeMail recipient list, including the
                        // wrapper check below.
                        Redemption.SafeRecipient oSafeRcp = null;

                        oSafeRcp = SendMail.SafeMail.Recipients.Item(iRecipientCount);
                        if (oSafeRcp != null && oSafeRcp.Address != null)
                        {
                            foreach (string str in emailDomains)                        //Email site can be multiple
                            {
                                if (oSafeRcp.Address.EndsWith(str))                     //If not behind a firewall...(That is recipient's email address ends in our EmailSite)
                                {
                                    int index = oSafeRcp.Address.IndexOf("@");
                                    if (index >= 0)
                                    {
                                        string sUser = oSafeRcp.Address.Substring(0, index);  //should be username
                                        int j = sUser.LastIndexOf(".");
                                        if (j >= 0)
                                        {
                                            emailsite = sUser.Substring(j + 1);
                                            username = sUser.Substring(0, j);

                                            folderId = dms.CheckFolderByEmailExists(emailsite, username, ref folderFromEmail);

                                            if (folderId > 0)
                                            {
                                                bShowFilingDlg = false;
                                            }
                                        }
                                    }
                                }
                            }

                            //We would rely on CheckFolderByEmailExists() for now until it performs as expected (TDS-1150)
                            if (!bShowFilingDlg)
                            {
                                MailItemWrapper wrapper = GetWrapper(ref SendMail);

                                if (wrapper == null)
                                {
                                    break;
                                }

                                string versionStr = RegistryHandler.OutlookVersion;
                                int i_version = int.Parse(versionStr.Substring(0, versionStr.IndexOf('.')));

                                if (wrapper.SelectedFolder == null || wrapper.SelectedFolder.FolderID == folderId)
                                {
                                    break;
                                }
                                else
                                {
                                    bShowFilingDlg = true;      //folder id did not match; means rest of the recipients are irrelevant...
                                    break;
                                }
                            }
                        }
                    }
                }
            }   // End try
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception:  -" + e.ToString(), "ExplorerWrapper.IsFolderEMailExists");
            }

            Log.Add((int)LogType.Verbose, "IsFolderEMailExists - end", "ExplorerWrapper");
            return bShowFilingDlg;
        }

        /// <summary>
        /// Decides how an outgoing mail is filed and returns 1 to send and file, 0 to send only, or
        /// -1 to cancel the send. A filing address among CC/BCC goes straight to AddXHeader.
        /// Otherwise the destination comes from a folder chosen earlier in Word, from the item
        /// wrapper or inline toolbar, or from the dialog. Without email domains the user is asked
        /// whether to send unfiled.
        /// </summary>
        private int ActionEmail(MailHandler SendMail)
        {
            try
            {
                bool bShowFilingDlg = true;

                IManFolder folderFromEmail = null;

                // Email domains come from the DMS; an empty list means filing addresses cannot be
                // built and the else branch at the end handles it.
                List<string> emailDomains = dms.EmailDomains();

                if (emailDomains != null && emailDomains.Count > 0)
                {
                    bool hasBCC = false;

                    //For OIM Tools, preserve post custom email logic subject
                    if (registry.getSaveEmailOnSend() == 1 && !Connect.s_bOnline)
                    {
	                    SendMail.Save();
                    }

                    //get to-->CC-->BCC,
                    Outlook.MailItem oMailItem = SendMail.MailItem;

                    // A recipient-based folder skips the dialog and sets the Connect resend flag,
                    // which makes ClearFilingProperties keep FilingFolder.
                    bShowFilingDlg = IsFolderEMailExists(ref SendMail, ref oMailItem, ref emailDomains, ref hasBCC, ref folderFromEmail);

                    if (!bShowFilingDlg && _cnt != null)
                    {
                        _cnt._sendfileEmail = true; //resend
                    }

                    // Only when a dialog is still needed is another add-in checked; its message
                    // classes can suppress the dialog.
                    if (bShowFilingDlg)
                    {
                        //for sharefile, ie ShareFile.Email or ShareFile.Share
                        bool sfInstalled = false;


                        try
                        {

                            Microsoft.Office.Core.COMAddIns comAddIns = Connect.Instance.OutlookApplicationObject.COMAddIns;

                            Microsoft.Office.Core.COMAddIn comAddin;

                            // The add-in is detected by ProgID through Outlook's COMAddIns; a
                            // lookup that throws counts as not installed.
                            object addinModule = "Malone.AddinModule";
                            comAddin = comAddIns.Item(ref addinModule);

                            if (comAddin != null)
                            {
                                sfInstalled = true;

                                Marshal.ReleaseComObject(comAddin);
                                comAddin = null;
                            }
                        }
                        catch
                        {
                        }


                        if (sfInstalled)
                            IsShareFileEmail(ref SendMail, ref bShowFilingDlg);
                    }

                    if (bShowFilingDlg)       //Nothing specific was found, custom or registry wise & filing properties not set in XHeader
                    {
                        // The BCC warning is shown before the dialog unless IgnoreBCCCheck is set.
                        if (hasBCC && registry != null && registry.IgnoreBCCCheck == 0)
                        {
                            MessageBox.Show(registry.BCCWarningMessage, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }

                        // The dialog is built but not yet shown; the paths below may fill it
                        // silently and skip showing it.
                        sendForm = new SendFileDialog(dms, registry, SendMail, Log, true, locations, 0, hasBCC);

                        IManWorkspace wksp = null;

                        // A workspace ID stored on the item pre-selects that workspace, online
                        // only.
                        string workspaceId = SendMail.GetCustomPropertyEx("SelectedWorkspace");

                        if (!string.IsNullOrEmpty(workspaceId))
                        {
                            if (dms != null && (!dms.IsOffSite()))
                            {
                                wksp = (IManWorkspace)dms.GetObjectByID(workspaceId);
                            }
                            if (wksp != null)
                            {
                                sendForm.SelectedWorkspace = wksp;
                            }
                        }

                        //if destination folder value already available, use that w/o displaying the form..
                        MailItemWrapper wrapper = null;

                        // A folder chosen in the Word editor and stored on the item fills the
                        // dialog directly, and no wrapper is used.
                        if (IsFolderSelectedInWord(ref SendMail, ref sendForm))
                        {
                            wrapper = null;
                        }
                        else
                        {

                            bool bSetFilingTaskSkip = false;

                            // With the filing toolbar enabled, options come from the item's
                            // wrapper, or for an active inline response from the explorer toolbar
                            // when its File To box is checked.
                            if (registry.ShowFilingToolbar == 1)
                            {
                                bool bMove = false;
                                bool bPrint = false;
                                bool bFAR = false;
                                bool bApprove = false;
                                bool bDocket = false;

                                IManFolder selFolder = null;

                                wrapper = GetWrapper(ref SendMail);

                                if (wrapper != null)
                                {
                                    bMove = wrapper.Move;
                                    bApprove = wrapper.ApproveEMail;
                                    bPrint = wrapper.PRINT;
                                    bFAR = wrapper.FileAsPrivate;
                                    bDocket = wrapper.Docket;

                                    // If the wrapper lost its folder object, it is rebuilt from
                                    // the selected-folder ID on the message, through the online
                                    // DMS or the offsite one.
                                    if (wrapper.SelectedFolder == null)
                                    {
                                        string selectedId = SendMail.GetCustomPropertyEx("SelectedFolder");

                                        if (dms != null && (!dms.IsOffSite()))
                                        {
                                            wrapper.SelectedFolder = dms.GetObjectByID(selectedId);
                                        }
                                        else if (OffSiteDMS != null)
                                        {
                                            wrapper.SelectedFolder = OffSiteDMS.GetOffSiteDMS().GetObjectByID(selectedId) as IManFolder;
                                        }
                                    }

                                    selFolder = wrapper.SelectedFolder;
                                }
                                else
                                {
                                    if (m_bActiveInlineResponse && m_oFilingToolbar != null)
                                    {
                                        bMove = m_oFilingToolbar.MOVE;
                                        bFAR = m_oFilingToolbar.FILE_AS_PRIVATE;
                                        bPrint = m_oFilingToolbar.PRINT;
                                        bApprove = m_oFilingToolbar.APPROVED_EMAIL;
                                        bDocket = m_oFilingToolbar.DOCKET;

                                        if (m_oFilingToolbar.FileTo.Checked)
                                        {
                                            selFolder = m_oFilingToolbar.SelectedFolder;
                                        }
                                    }
                                }

                                // A known folder fills the dialog silently: OptionMode 1, no UI
                                // shown, and the flags copied from the wrapper or toolbar.
                                if (selFolder != null)
                                {
                                    bSetFilingTaskSkip = true;

                                    sendForm.IncludeHeader = false;

                                    sendForm.MoveEmail = bMove;
                                    sendForm.ApproveEmail = bApprove; //Enable Document Review
                                    sendForm.PRINT = bPrint;
                                    sendForm.FileAsPrivate = bFAR;
                                    sendForm.Docket = bDocket;
                                    sendForm.UIDisplayed = false;
                                    sendForm.OptionMode = 1;
                                    sendForm.Database = selFolder.Database;
                                    try
                                    {
                                        sendForm.Workspace = selFolder.Workspace;
                                    }
                                    catch
                                    {
                                        sendForm.Workspace = null;
                                    }
                                    IManFolder defaultFolder = selFolder;

                                    // A workspace is replaced by its default email folder. If none
                                    // exists, OptionMode becomes 4, which the check further down
                                    // turns into a cancel.
                                    if (IsWorkspace(defaultFolder) && m_zalneLioWrapper != null)
                                    {
                                        bool IsEmailFolderDmsVersionMismatched = true;
                                        bool IsEmailFolderMissing = false;
                                        IManFolder emailFolder = DMS.GetDefaultFolder(ref defaultFolder, ref IsEmailFolderDmsVersionMismatched, ref IsEmailFolderMissing);
                                        if (emailFolder != null)
                                        {
                                            sendForm.SaveFolder = emailFolder.FolderID;
                                            sendForm.SaveFolderMoniker = emailFolder.ObjectID;

                                            try
                                            {
                                                //for resync job view tab, update cld/matter props
                                                if (wrapper != null && wrapper.SelectedFolder != null)
                                                {                                                        
                                                    // Client and matter come from the folder's custom
                                                    // properties 25 and 26; missing properties are
                                                    // ignored.
                                                    sendForm.CLIENT = wrapper.SelectedFolder.AdditionalProperties.ItemByName("iMan___25").Value;
                                                    sendForm.MATTER = wrapper.SelectedFolder.AdditionalProperties.ItemByName("iMan___26").Value;
                                                }
                                            }
                                            catch { }
                                        }
                                        else
                                        {
                                            sendForm.OptionMode = 4;
                                            if (!IsEmailFolderDmsVersionMismatched && !IsEmailFolderMissing)// #39552
                                            {
                                                IManWorkspace wksp1 = defaultFolder.Workspace;
                                                string sMsg = String.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, wksp1.Name, wksp1.Name);
                                                MessageBox.Show(sMsg, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                                wrapper = null;
                                                bSetFilingTaskSkip = false;
                                            }                                                    
                                        }
                                    }
                                    else
                                    {
                                        sendForm.SaveFolder = selFolder.FolderID;
                                        sendForm.SaveFolderMoniker = selFolder.ObjectID;

                                        try
                                        {
                                            //for resync job view tab, update cld/matter props
                                            if (wrapper != null && wrapper.SelectedFolder != null)
                                            {
                                                sendForm.CLIENT = wrapper.SelectedFolder.AdditionalProperties.ItemByName("iMan___25").Value;
                                                sendForm.MATTER = wrapper.SelectedFolder.AdditionalProperties.ItemByName("iMan___26").Value;
                                            }
                                        }
                                        catch { }
                                    }

                                    //################resync job...
                                    if (sendForm != null)
                                    {
                                        // Fire_Events is called once for the silently filled
                                        // dialog.
                                        sendForm.Fire_Events();
                                    } //################resync job...
                                }
                                else
                                {
                                    // With no folder, ForceFileOnSend 1 leaves the dialog to be
                                    // shown; otherwise OptionMode 3 makes the send go out unfiled.
                                    if (registry.ForceFileOnSend == 1)
                                    {
                                        wrapper = null;
                                    }
                                    else
                                    {
                                        sendForm.OptionMode = 3;
                                    }
                                }
                            }

                            // The dialog is shown only when no silent path filled it; AutoBrowse 1
                            // opens the browse view instead of the dialog.
                            if (!bSetFilingTaskSkip)
                            {
                                if (registry.AutoBrowse != 1) //No Send As Email Windows displayed
                                {
                                    IntPtr hwnd = new IntPtr();
                                    if (SendMail.IsWord)
                                    {
                                        hwnd = Handles.WindowHandling.GetActiveWindow();
                                    }
                                    // The owner window is the active window for Word mail, or the
                                    // explorer window for an inline response, with the inline case
                                    // taking precedence.
                                    if (_inlineResponse)
                                    {
                                        hwnd = GetActiveExplorerWindow();
                                    }

                                    // ClassicMode 0 shows the dialog inside a theming scope;
                                    // otherwise it is shown without one.
                                    if (registry.ClassicMode == 0)
                                    {
                                        using (new EnableThemingInScope(true))
                                        {
                                            sendForm.ShowDialog(new WindowWrapper(hwnd));
                                        }
                                    }
                                    else
                                    {
                                        sendForm.ShowDialog(new WindowWrapper(hwnd));
                                    }
                                }
                                else
                                {
                                    sendForm.Browse();
                                }
                            }
                        }

                        //if filing is disabled, Send Options = SendOnly then don't Proceed with email-xheader logic
                        if (sendForm.OptionMode == 3)
                        {
                            //in case if luggage tag removal is on,duplicate EW folderids in subject line would be cleared (#21824)
                            if (registry != null && registry.getRemoveLuggageTag())
                            {
                                // OptionMode 3 means send only; duplicate tags may still be
                                // removed from the subject before returning 0.
                                ExtractDuplicateLuggageTags(sendForm, SendMail);
                            }

                            sendForm.Dispose();
                            sendForm = null;
                            return 0;               //Browse but don't action email..
                        }

                        // OptionMode 4, or a save folder ID below 2 (no real folder), cancels the
                        // send.
                        if (sendForm.OptionMode == 4 || sendForm.SaveFolder < 2)
                        {
                            sendForm.Dispose();
                            sendForm = null;
                            return -1;              //Abort, cancelled
                        }

                        bool bIncludeClientMatter = false;
                        // Footer format: 1 stamps client/matter only when printing, 2 always
                        // stamps it.
                        int nFormat = registry.AddClientMatterToFooter();

                       
                        if (sendForm.PRINT)
                        {
                            try
                            {
                                // PrintSentItems 0 prints the draft now; otherwise the item is
                                // marked with the Print.Email property, and SentItems_Add prints
                                // the sent copy.
                                if (registry.PrintSentItems() == 0)
                                {
                                    SendMail.MailItem.PrintOut();
                                }
                                else
                                {
                                    AdviseToSentItemToPrint();
                                    SendMail.AddCustomProperty("Print.Email", Outlook.OlUserPropertyType.olText, "1");
                      
                                }
                                if (1 == nFormat)
                                {
                                    bIncludeClientMatter = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                IntPtr activePtr = Handles.WindowHandling.GetActiveWindow();
                                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.ActionEmail(MailHandler) -" + ex.Message + "-" + ex.StackTrace, "ExplorerWrapper");
                                MessageBox.Show(new WindowWrapper(activePtr), ex.Message, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return -1;
                            }
                        }

                        if ((bIncludeClientMatter == true) || (2 == nFormat))
                        {
                            try
                            {
                                SendMail.StampClientMatterTag(sendForm.CLIENT, sendForm.MATTER);
                            }
                            catch (Exception ex)
                            {
                                Log.Add((int)LogType.Error, ex.Message + ex.StackTrace, "ActionMail");
                            }
                        }

                        // Modes 1 (normal save) and 2 (save as) build the filing address and stamp
                        // the mail; any other mode falls through to cancel.
                        if (sendForm.OptionMode == 1 || sendForm.OptionMode == 2)
                        {
                            Log.Add(3, "Option Mode: " + sendForm.OptionMode, "actionemail");

                            //Create new email address for use in header

                            string targetname = "";
                            string targetemail = "";

                            // An empty email site means no filing address can be built; if the
                            // user is logged in they are asked whether to send unfiled (Yes gives
                            // 0, No gives -1).
                            string emailsite = weldaVo.Worksite.Common.EmailAssist.DMS.EmailDomains(sendForm.Database.Session);
                            if (emailsite != "")
                            {
                                if (String.IsNullOrEmpty(sendForm.DestinationFolderName))
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManFolder f = sendForm.getDestinationFolder();
                                    if (f != null)
                                        sendForm.DestinationFolderName = f.Name;
                                }

                                // The display name uses the workspace name, or the database name
                                // when there is no workspace.
                                string dbName = null;
                                if (sendForm.Workspace != null)
                                    dbName =  sendForm.Workspace.Name;  
                                if (String.IsNullOrEmpty(dbName))
                                {
                                    dbName = sendForm.Database.Name;
                                }

                                // Every listed punctuation character in the display folder and
                                // database names becomes '_'; e.g. "A.B (C)" becomes "A_B _C_".
                                // The address itself keeps the raw database name.
                                char[] arrSplChars = new char[] { '~', '`', '!', '@', '#', '$',
                                                        '%', '^', '&', '*', '(', ')', '-', '+', '=', '{', '}', '|',
                                                        '\\', ']', '[', ':', ';', '<', '>', '?', '/', '.', ',', '"' };

                                //replace all spl chars with '_'
                                if (!string.IsNullOrEmpty(sendForm.DestinationFolderName))
                                {
                                    for (int i = 0; i < arrSplChars.Length; i++)
                                    {
                                        sendForm.DestinationFolderName = sendForm.DestinationFolderName.Replace(arrSplChars[i].ToString(), "_");
                                    }
                                }
                                if (!string.IsNullOrEmpty(dbName))
                                {
                                    for (int i = 0; i < arrSplChars.Length; i++)
                                    {
                                        dbName = dbName.Replace(arrSplChars[i].ToString(), "_");
                                    }
                                }
                                // Address local part: "{F" or "{FX" (private) plus the folder ID,
                                // "}." and the database name, e.g. "{F1234}.DB1" for folder 1234
                                // in DB1, then '@' and the site. With display names hidden the
                                // bare address also serves as the name.
                                if (sendForm.FileAsPrivate)
                                {
                                    if (RegistryHandler.GetHideDisplayName() > 0)
                                    {
                                        targetemail = "{FX" + sendForm.SaveFolder + "}." + sendForm.Database.Name + "@" + emailsite;
                                        targetname = targetemail;
                                    }
                                    else
                                    {
                                        targetemail = "{FX" + sendForm.SaveFolder + "}." + sendForm.Database.Name + "@" + emailsite;
                                        targetname = dbName + " " + sendForm.DestinationFolderName + " <" + targetemail + ">";
                                    }
                                }
                                else
                                {
                                    if (RegistryHandler.GetHideDisplayName() > 0)
                                    {
                                        targetemail = "{F" + sendForm.SaveFolder + "}." + sendForm.Database.Name + "@" + emailsite;
                                        targetname = targetemail;
                                    }
                                    else
                                    {
                                        targetemail = "{F" + sendForm.SaveFolder + "}." + sendForm.Database.Name + "@" + emailsite;
                                        targetname = dbName + " " + sendForm.DestinationFolderName + " <" + targetemail + ">";
                                    }
                                }

                                // The location cache is updated with the destination folder's
                                // workspace, client and matter before the metadata is added.
                                IManFolder iFolder = sendForm.getDestinationFolder();
                                UpdateLocationInfo(ref iFolder);
                            }
                            else
                            {
                                if (dms.m_bLogin)
                                {
                                    DialogResult dResult = MessageBox.Show (
                                                    ((System.Windows.Forms.IWin32Window)
                                                            new WindowWrapper ( Handles.WindowHandling.GetActiveWindow() )),
                                        WorkSiteEmailManagement.Properties.Resources.msgEmailCannotBeFiled + " ?",
                                        WorkSiteEmailManagement.Properties.Resources.msgCannotFileEmail , MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    if (dResult == DialogResult.Yes)
                                        return 0; //option mode 4 instead of 0 would cancel the send
                                    else
                                        return -1;
                                }
                                return 0;
                            }

                            // Mode 2 marks the metadata as coming from a browse, which selects
                            // IncludeSubjectLabelOnBrowse.
                            if (sendForm.OptionMode == 1)     //normal save
                            {
                                AddEmailMetaData(sendForm, SendMail, targetname, targetemail, false, true, ref emailDomains);
                            }
                            else                               //save as
                            {
                                AddEmailMetaData(sendForm, SendMail, targetname, targetemail, true, true, ref emailDomains);
                            }

                            if (sendForm.MoveEmail)
                            {
                                // Move-after-send here applies only while the Sent Items filer is disabled.
                                // DeletePermanently sets delete-after-submit. Otherwise the sent
                                // copy goes to Deleted Items.
                                if (registry.IsSentFilerDisabled())
                                {
                                    if (registry.DeletePermanently == 1)
                                    {
                                        SendMail.SetProperty (PR_DELETE_AFTER_SUBMIT, true);                                        
                                    }
                                    else
                                    {
                                        SendMail.MailItem.SaveSentMessageFolder = 
                                            Explorer.Application.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDeletedItems);
                                        try
                                        {
                                            if ((registry.GetCacheMode() & (int)CacheEMail.MOVE) > 0 && !Connect.s_bOnline)
                                            {
                                                SendMail.MailItem.Save();
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            Log.Add((int)LogType.Error, "ERROR: SaveMail (Actionmail) -" + e.Message, "ExplorerWrapper");
                                        }
                                    }
                                }
                            }

                            sendForm.Dispose();
                            sendForm = null;
                            return 1;
                        }

                        sendForm.Dispose();
                        sendForm = null;
                        return -1;
                    }
                    else
                    {
                        // A recipient-based folder needs no dialog: the x-header is written with
                        // that folder and the mail is sent and filed.
                        AddXHeader(sendForm, SendMail, ref folderFromEmail); //Updated for ENH #21577 - Single prefix multiple values not tagging DupeDelim and Document Number
                        return 1;
                    }
                }
                else
                {
                    // Without email domains, portable mode sends unfiled silently.
                    if (IsPortableMode())
                    {
                        return 0;
                    }

                    if (dms.m_bLogin)
                    {
                        DialogResult dr = MessageBox.Show  (
                                            new WindowWrapper (Handles.WindowHandling.GetActiveWindow() ),
                                WorkSiteEmailManagement.Properties.Resources.msgEmailCannotBeFiled + " ?",
                                WorkSiteEmailManagement.Properties.Resources.msgCannotFileEmail,
                                    MessageBoxButtons.YesNo, 
                                    MessageBoxIcon.Question);
                        if (dr == DialogResult.Yes)
                            return 0; //option mode 4 instead of 0 would cancel the send
                        else
                            return -1;
                    }

                    return 0;
                }
            }

            catch (Exception e)
            {
                // Any exception disposes the dialog and cancels the send.
                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.ActionEmail(MailHandler) -" + e.ToString(), "ExplorerWrapper");
                if (sendForm != null)
                {
                    sendForm.Dispose();
                    sendForm = null;
                }
                return -1;
            }
        }

        /// <summary>
        /// Fills the dialog from the "FolderMonikerID" custom property on the item, returning true
        /// when it names a usable folder. The expected form is
        /// "MonikerID:&lt;id&gt;FilingOptions:&lt;n&gt;", where n is a bit set of
        /// CustomActionOption flags. A value of 0 or 1 characters means nothing was chosen, and any
        /// exception returns false.
        /// </summary>
        private bool IsFolderSelectedInWord(ref MailHandler SendMail, ref SendFileDialog sendForm)
        {
            bool bResult = false;

            try
            {
                string folderLabel = "MonikerID:";
                string filingOptions = "FilingOptions:";

                string folderValue = "";

                folderValue = SendMail.GetCustomPropertyEx("FolderMonikerID");

                if (folderValue.Length <= 1)
                {
                    return bResult;
                }

                string strMonikerId = "";
                int bValue = 0;

                int i = 0;
                // i points at the label and j at the options label; e.g.
                // "MonikerID:abcFilingOptions:3" gives moniker "abc" and options 3.
                i = folderValue.IndexOf(folderLabel);

                int j = folderValue.IndexOf(filingOptions);

                if (j > 0)
                {
                    i = i + folderLabel.Length;

                    //extract the moniker id
                    strMonikerId = folderValue.Substring(i, j - i);

                    //extract the Filing Options
                    bValue = System.Convert.ToInt16(folderValue.Substring(j + filingOptions.Length));
                }
                else
                {
                    // Without an options part the moniker runs to the end and all flags stay
                    // clear.
                    strMonikerId = folderValue.Substring(i + folderLabel.Length);
                }

                // Each flag is one bit of the options value; e.g. 3 sets whichever two
                // CustomActionOption flags have the values 1 and 2.
                sendForm.MoveEmail = (bValue & (int)CustomActionOption.MOVE) > 0 ? true : false;
                sendForm.FileAsPrivate = (bValue & (int)CustomActionOption.FILE_AS_PRIVATE) > 0 ? true : false;
                sendForm.PRINT = (bValue & (int)CustomActionOption.PRINT) > 0 ? true : false;
                sendForm.ApproveEmail = (bValue & (int)CustomActionOption.FORCE_REVIEW) > 0 ? true : false;
                sendForm.UIDisplayed = false;
                sendForm.OptionMode = 1;

                IManFolder fldr = null;

                //extract the folder object id from the moniker id
                if (dms != null && (!dms.IsOffSite()))
                {
                    // The moniker is resolved online when possible, otherwise through the offsite
                    // DMS.
                    fldr = dms.GetObjectByID(strMonikerId);
                }
                else if (OffSiteDMS != null)
                {
                    fldr = OffSiteDMS.GetOffSiteDMS().GetObjectByID(strMonikerId) as IManFolder;
                }

                if (fldr != null)
                {
                    sendForm.Database = fldr.Database;
                    sendForm.Workspace = fldr.Workspace;

                    // A workspace is replaced by its default email folder; when that is missing
                    // the user is told and the method returns false.
                    if (IsWorkspace(fldr))
                    {
                        if (m_zalneLioWrapper != null)
                        {

                            IManFolder tempFolder = fldr;
                            fldr = DMS.GetDefaultFolder(ref fldr);
                            if (fldr == null)
                            {
                                IManWorkspace wksp = tempFolder.Workspace;
                                string sMsg = String.Format(WorkSiteEmailManagement.Properties.Resources.DefaultEmailFolderNotFound, registry.EmailSaveFolder, wksp.Name, wksp.Name);
                                MessageBox.Show(new WindowWrapper(Handles.WindowHandling.GetActiveWindow()), sMsg, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }

                            tempFolder = null;
                        }
                    }

                    if (fldr != null)
                    {
                        sendForm.SaveFolder = fldr.FolderID;
                        sendForm.SaveFolderMoniker = fldr.ObjectID;

                        bResult = true;
                    }
                }
                else
                {
                    Log.Add((int)LogType.Verbose, "Couldn't find the folder : " + strMonikerId, "IsFolderSelectedInWord");
                }
            }   // End try
            catch (Exception)
            {
            }

            return bResult;
        }

        /// <summary>
        /// True when the DMS object type supports the workspace type; null gives false.
        /// </summary>
        private bool IsWorkspace(IManFolder oFolder)
        {
            if (oFolder == null)
            {
                return false;
            }

            return oFolder.ObjectType.SupportsType(imObjectType.imWorkspace);
        }

        /// <summary>
        /// Deletes the Drafts items whose EntryID matches the handler's and that are the same COM
        /// object as its mail item; items are read by 1-based index.
        /// </summary>
        private void RemoveDraftItem(MailHandler Mail)
        {
            Outlook.NameSpace MyNamespace = applicationObject.GetNamespace("MAPI");
            Outlook.MAPIFolder MyDrafts = MyNamespace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDrafts);

            for (int i = 1; i <= MyDrafts.Items.Count; i++)
            {
                Outlook.MailItem oMailItem = (Outlook.MailItem)MyDrafts.Items[i];
                if (oMailItem.EntryID == Mail.EntryID && Mail.MailItem == oMailItem)
                {
                    oMailItem.Delete();
                }
            }
        }

        /// <summary>
        /// Reads the "x-sf-messageclass" internet-header named property and clears showSFDialog
        /// when it is either of the two listed classes, compared without regard to case. A missing
        /// property or an exception leaves the flag unchanged.
        /// </summary>
        private void IsShareFileEmail(ref MailHandler SendMail, ref bool showSFDialog)
        {
            bool bResult = false;

            try
            {
                Log.Add((int)LogType.Verbose, "**Begin IsShareFileEmail", "IsShareFileEmail");

                // The GUID is the MAPI internet-headers property set, so the name addresses an
                // x-header of the message.
                int index = SendMail.SafeMail.GetIDsFromNames("{00020386-0000-0000-C000-000000000046}", "x-sf-messageclass");

                index |= (int)Redemption.PropIdEnum.PT_STRING8;     //0x001E

                object objValue = SendMail.SafeMail[index];

                if (objValue != null)
                {
                    string shareFileMessageClass = objValue.ToString();

                    Log.Add((int)LogType.Verbose, "ShareFile MessageClass - " + shareFileMessageClass, "IsShareFileEmail");

                    if (string.Compare(shareFileMessageClass, "IPM.Note.ShareFile.Share", true) == 0 ||
                            string.Compare(shareFileMessageClass, "IPM.Note.ShareFile.Email.Encrypted", true) == 0)
                    {
                        showSFDialog = false;
                    }
                }
                else
                {
                    Log.Add((int)LogType.Verbose, "Could not find ShareFile MessageClass property", "IsShareFileEmail");
                }
            }
            catch
            {
            }
            finally
            {
                Log.Add((int)LogType.Verbose, "**End IsShareFileEmail. showSFDialog = "+ showSFDialog.ToString(), "IsShareFileEmail");
            }
        }      

        public void AddTaskPanes()
        {
            try
            {
                if (IsPortableMode())
                {
                    return;
                }

                OutlookVersion nVersion = (OutlookVersion)Int32.Parse(RegistryHandler.OutlookVersion.Substring(0, 2));

                // A registry value of 0 hides the toolbar pane for explorer windows.
                if (registry.GetShowEMToolbarOnExplorer() == 0)
                {
                    Log.Add((int)LogType.Error, "EM Toolbar is Hidden for Main Explorer Window", "ExplorerWrapper::AddTaskPanes");
                    return;
                }

                CreateTaskPane(false);
            }
            catch (Exception ex)
            {
                Log.Add((int)LogType.Error, "exception - " + ex.Message + " - " + ex.StackTrace + " InnerException - " + (ex.InnerException != null ? ex.InnerException.Message : ""), "ExpWrapper::AddTaskPanes");
            }
        }

        /// <summary>
        /// Creates this explorer's filing toolbar pane on first call and sets its visibility,
        /// either shown or toggled, recording the state in the registry. The toolbar control inside
        /// is initialised once with this wrapper, the DMS and the registry.
        /// </summary>
        public void CreateTaskPane(bool bToggle)
        {
            try
            {
                if (IsPortableMode())
                {
                    return;
                }

                if (m_oCTP == null)
                {
                    m_oCTP = m_oConnect.m_ctpFactory.CreateCTP("DalvaVel.FilingToolbar", s_strFilingTaskPane, this.Explorer);

                    if (m_oCTP != null)
                    {
                        m_oCTP.DockPosition = MsoCTPDockPosition.msoCTPDockPositionTop;
                        // Docked at the top with the dock position locked, so the user cannot move
                        // the pane.
                        m_oCTP.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
                        Control oControl = m_oCTP.ContentControl as Control;

                        if (oControl != null)
                        {
                            // The starting height is the control's preferred height.
                            m_oCTP.Height = oControl.PreferredSize.Height;

                            //16.6828+
                            if ((Connect.VersionEx == 16 && Connect.MinorVersion >= 6828) || Connect.VersionEx >= 17)
                            {
                                // From version 16 build 6828 the pane gets 11 extra pixels scaled
                                // by DPI; e.g. at 144 DPI it is (int)(11 * 1.5) = 16.
                                Graphics oGC = oControl.CreateGraphics();
                                if (oGC != null)
                                {
                                    double dDPIFactor = oGC.DpiX;
                                    m_oCTP.Height += (int)(11 * (dDPIFactor / 96));
                                }
                            }
                        }
                    }
                }

                if (m_oCTP != null)
                {
                    if (!bToggle)
                    {
                        m_oCTP.Visible = true;
                    }
                    else
                    {
                        m_oCTP.Visible = !m_oCTP.Visible;
                    }

                    // The registry stores the resulting visibility as 1 or 0.
                    registry.SetEnableToggleOnExplorer(m_oCTP.Visible ? 1 : 0);

                    // The first visible call initialises the toolbar; hiding it later resets its
                    // state.
                    if (m_oFilingToolbar == null)
                    {
                        m_oFilingToolbar = (DalvaVel.FilingToolbar)m_oCTP.ContentControl;
                        m_oFilingToolbar.Initialize(this, Log, dms, m_oFilingBar, registry, HWND, _cnt);
                    }
                    else if (!m_oCTP.Visible)
                    {
                        m_oFilingToolbar.ResetTaskPane();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR:  -" + e.Message + e.StackTrace, "ExplorerWrapper::CreateTaskPane");
            }
        }

        /// <summary>
        /// Lazily resolves and caches this explorer's top-level window handle, falling back to the
        /// active window when the explorer search finds none. DisposeObjects clears the cache.
        /// </summary>
        public IntPtr HWND
        {
            get
            {
                if (IntPtr.Zero == m_hExplorerWin)
                {
                    m_hExplorerWin = GetActiveExplorerWindow();
                    if (m_hExplorerWin == IntPtr.Zero)
                    {
                        m_hExplorerWin = Handles.WindowHandling.GetActiveWindow();
                    }
                }

                return m_hExplorerWin;
            }
        }

        /// <summary>
        /// Retrieves the hwnd for the Active Explorer window
        /// </summary>
        private IntPtr GetActiveExplorerWindow()
        {
            Log.Add((int)LogType.Verbose, "###Enter GetActiveExplorerWindow() ", "ExplorerWrapper.GetActiveExplorerWindow");

            IntPtr hwnd = IntPtr.Zero;
            //Trying to get Explorer window's handle

            try
            {
                // A cached handle is returned without searching again.
                if (m_hExplorerWin != IntPtr.Zero)
                {
                    return m_hExplorerWin;
                }

                // All top-level windows are enumerated, and the first one of the explorer class
                // not yet claimed by this wrapper's ID is recorded in the shared table and
                // returned.
                EnumWindows oWinPopulater = new EnumWindows();
                oWinPopulater.GetWindows();

                //Trying to get Explorer's window handle for reading mode 
                for (int i = 0; i < oWinPopulater.Items.Count; i++)
                {
                    EnumWindowsItem item = oWinPopulater.Items[i];

                    if (SIBLING_WINDOW_CLASS == item.ClassName)
                    {
                        Log.Add((int)LogType.Verbose, "Found  explorer window with handle " + item.Handle, "ExplorerWrapper.GetActiveExplorerWindow");

                        // The table is keyed by this wrapper's ID, so once the ID has a handle
                        // stored, the enumeration finds nothing more and the caption search below
                        // is used.
                        if (!s_oExplorerWinHandleHash.ContainsKey(this.ID))
                        {
                            Log.Add((int)LogType.Verbose, "GOT explorer window handle 1", "ExplorerWrapper.GetActiveExplorerWindow");
                            s_oExplorerWinHandleHash.Add(this.ID, item.Handle);
                            IntPtr ret = item.Handle;

                            item = null;
                            oWinPopulater = null;

                            return ret;

                        }
                    }
                    item = null;
                }

                Log.Add((int)LogType.Verbose, "get applicationObject.GetActiveWindow()... ", "ExplorerWrapper.GetActiveExplorerWindow");
                object oExplr = applicationObject.ActiveWindow();

                if (oExplr != null)
                {
                    // The active window's caption is read through late-bound reflection, because
                    // ActiveWindow returns a plain object that may be an explorer or an inspector.
                    string sCaption = oExplr.GetType().InvokeMember("Caption", BindingFlags.GetProperty, null, oExplr, null).ToString();
                    WindowInfo oWInfo = new WindowInfo(IntPtr.Zero, SIBLING_WINDOW_CLASS, sCaption);

                    oWinPopulater.FindWindow(IntPtr.Zero, ref oWInfo);

                    if (oWInfo.Handle != IntPtr.Zero)
                    {
                        Log.Add((int)LogType.Verbose, "GOT explorer window handle 2", "ExplorerWrapper.GetActiveExplorerWindow");
                        hwnd = oWInfo.Handle;   //explorer window
                    }
                    else
                    {
                        // With no explorer window for the caption, the "OpusApp" class is tried
                        // with the same caption.
                        oWInfo.Class = "OpusApp";
                        oWinPopulater.FindWindow(IntPtr.Zero, ref oWInfo);

                        if (oWInfo.Handle != IntPtr.Zero)
                        {
                            Log.Add((int)LogType.Verbose, "GOT explorer window handle 3", "ExplorerWrapper.GetActiveExplorerWindow");
                            hwnd = oWInfo.Handle;   //super explorer window
                        }
                    }

                    oWInfo = null;
                    oWinPopulater = null;
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Verbose, "Exception : " + e.Message + e.StackTrace, "ExplorerWrapper.GetActiveExplorerWindow");
            }
            Log.Add((int)LogType.Verbose, "###End GetActiveExplorerWindow() ", "ExplorerWrapper.GetActiveExplorerWindow");
            return hwnd;
        }

        /// <summary>
        /// Variant of GetActiveExplorerWindow without enumeration: it returns the cached handle, on
        /// desk-site installs the active window, and otherwise the window of the active window's
        /// caption with the same class fallback. Unlike the other variant it does not catch
        /// exceptions.
        /// </summary>
        private IntPtr GetActiveExplorerWindowEx()
        {
            IntPtr hwnd = IntPtr.Zero;

            //Trying to get Explorer window's handle
            if (m_hExplorerWin != IntPtr.Zero)
            {
                return m_hExplorerWin;
            }

            #region For Offsite (EDesk) when we will launch outlook the first window opened in window switcher will be an Explorer window Row1. Only issue in this windows is that it acts as a dummy window and hence get hidden as soon as we click on any other item/email on the layout. So instead of getting active window(Explorer window Row1) we will return the hWnd of active Outlook Mail Date on which we are working.
            if (Connect.IsEMDeskSite)
            {
                hwnd = Handles.WindowHandling.GetActiveWindow();
                return hwnd;
            }
            #endregion

            EnumWindows oWinPopulater = new EnumWindows();

            object oExplr = applicationObject.ActiveWindow();
            string sCaption = oExplr.GetType().InvokeMember("Caption", BindingFlags.GetProperty, null, oExplr, null).ToString();

            WindowInfo oWInfo = new WindowInfo(IntPtr.Zero, SIBLING_WINDOW_CLASS, sCaption);

            oWinPopulater.FindWindow(IntPtr.Zero, ref oWInfo);

            if (oWInfo.Handle != IntPtr.Zero)
            {
                hwnd = oWInfo.Handle;   //explorer window
            }
            else
            {
                oWInfo.Class = "OpusApp";
                oWinPopulater.FindWindow(IntPtr.Zero, ref oWInfo);

                if (oWInfo.Handle != IntPtr.Zero)
                {
                    hwnd = oWInfo.Handle;   //super explorer window
                }
            }

            return hwnd;
        }

        public SendFileDialog getSendFileDialog()
        {
            return sendForm;
        }

        public DalvaVel.FilingToolbar getFilingToolbar()
        {
            return m_oFilingToolbar;
        }

        /// <summary>
        /// Refreshes the destination folder and its workspace and reports workspace name, folder
        /// name, client, matter and filing path to the zalneLioWrapper's location cache. Without a
        /// workspace, the database name stands in as the workspace name.
        /// </summary>
        public void UpdateLocationInfo(ref Com.Jaldenex.WorkSite.weldaVo.IManFolder iDestinationFolder)
        {
            try
            {
                if (iDestinationFolder != null)
                {
                    Com.Jaldenex.WorkSite.weldaVo.IManWorkspace iWorkspace = null;
                    String sClient = String.Empty;
                    String sMatter = String.Empty;
                    String sWorkspaceName = String.Empty;

                    iDestinationFolder.Refresh();
                    // Reading or refreshing the workspace may throw; that case is treated as no
                    // workspace.
                    try
                    {
                        iWorkspace = iDestinationFolder.Workspace;
                        iWorkspace.Refresh();
                    }
                    catch
                    {
                        iWorkspace = null;
                    }

                    if (iWorkspace != null)
                    {
                        sWorkspaceName = iWorkspace.Name;

                        // The client and matter attributes may come back as a plain string or as a
                        // custom-attribute object, in which case its Name is used; any other type
                        // leaves the value empty.
                        object oCLD = iWorkspace.GetAttributeByID(RegistryHandler.Custom1);
                        if (oCLD is String)
                        {
                            sClient = (String)oCLD;
                        }
                        else if (oCLD is Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute oAttr = (Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute)oCLD;

                            if (oAttr != null)
                            {
                                sClient = oAttr.Name;
                            }
                        }

                        object oMTR = iWorkspace.GetAttributeByID(RegistryHandler.Custom2);
                        if (oMTR is String)
                        {
                            sMatter = (String)oMTR;
                        }
                        else if (oMTR is Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute)
                        {
                            Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute oAttr = (Com.Jaldenex.WorkSite.weldaVo.IManCustomAttribute)oMTR;

                            if (oAttr != null)
                            {
                                sMatter = oAttr.Name;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            sWorkspaceName = iDestinationFolder.Database.Name;
                        }
                        catch { }
                    }


                    String strLocation = "";
                    try
                    {
                        strLocation = GetFilingPath(iDestinationFolder);
                    }
                    catch { }

                    m_zalneLioWrapper.UpdateLocation(iDestinationFolder.ObjectID, sWorkspaceName, iDestinationFolder.Name, sClient, sMatter, strLocation);
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception: " + e.Message + e.StackTrace, "ExploreWrapper.UpdateLocationInfo");
            }
        }

        /// <summary>
        /// Every mail item added to the collection this handler is attached to is deleted at once.
        /// </summary>
        private void Items_ItemAdd(object Item)
        {
            if (Item is Outlook.MailItem)
            {
                Outlook.MailItem oMailItem = (Outlook.MailItem)Item;
                oMailItem.Delete();
            }
        }

        /// <summary>
        /// Raises Explorer_Closed; exceptions from handlers are logged so closing continues.
        /// </summary>
        protected virtual void OnExplorer_Closed(EventArgs e)
        {
            try
            {
                if (Explorer_Closed != null)
                    Explorer_Closed(this, e);
            }
            catch (Exception ex)
            {
                Log.Add((int)LogType.Error, "ERROR: ExplorerWrapper.OnExplorer_Closed -" + ex.Message + "-" + ex.StackTrace, "ExplorerWrapper");
            }
        }

        /// <summary>
        /// Runs the external command registered by ProgID in the registry with the filing options
        /// as context items, and returns false when the command sets "Cancel" to true. No ProgID, a
        /// failure to create the command, or a missing Cancel item all return true.
        /// </summary>
        private bool Fire_OnSendOnly(bool cancel, bool move, bool approve, enumFilingOptions filingAction)
        {
            bool bProceed = true;

            try
            {
                Com.Jaldenex.Worksite.iManExt.ICommand oCommand = null;
                string sProgId = registry.FireOnOkProgId;

                if (sProgId == "")
                {
                    return bProceed;
                }

                // With throwOnError true an unknown ProgID throws, and the outer catch logs it and
                // proceeds.
                Type oCommandType = Type.GetTypeFromProgID(sProgId, true);
                if (oCommandType != null)
                {
                    object oInstance = Activator.CreateInstance(oCommandType);
                    oCommand = (Com.Jaldenex.Worksite.iManExt.ICommand)oInstance;
                }

                if (oCommand != null)
                {
                    ContextItems oContextItems = new ContextItems();
                    IManFolder oDestination = null;

                    oContextItems.Add("FileMove", move);
                    oContextItems.Add("Approve", approve);
                    oContextItems.Add("SendAndFileDialogDisplayed", false);
                    oContextItems.Add("FilingAction", filingAction);
                    oContextItems.Add("Destination", oDestination);

                    Outlook.Inspector oInspector = null;
                    Outlook.MailItem oMailItem = null;

                    // The mail item is the active inspector's current item, not necessarily the
                    // one being sent; it stays null without an inspector.
                    if (applicationObject != null)
                    {
                        oInspector = applicationObject.ActiveInspector();
                        if (oInspector != null)
                        {
                            oMailItem = (Outlook.MailItem)oInspector.CurrentItem;
                        }
                    }

                    oContextItems.Add("MailItem", oMailItem);
                    oContextItems.Add("DMS", dms.GetDMS);

                    IntPtr hwndParent = Handles.WindowHandling.GetActiveWindow();
                    oContextItems.Add("ParentWnd", hwndParent);

                    if (cancel)
                    {
                        oContextItems.Add("Cancel", cancel);
                    }

                    // Initialize must come first so the command sees the context items when
                    // Execute runs.
                    oCommand.Initialize(oContextItems);
                    oCommand.Execute();

                    try
                    {
                        // The command reports cancellation by writing "true" (any case) to the
                        // Cancel item.
                        string sCancel = oContextItems.Item("Cancel").ToString().ToLower();
                        Log.Add((int)LogType.Error, "Cancel - " + sCancel, "FileEmail::Fire_OnSendOnly");

                        if ("true" == sCancel)
                        {
                            bProceed = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Add((int)LogType.Error, "Exception - " + ex.Message, "FileEmail::Fire_OnSendOnly");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: - " + e.Message + "-" + e.StackTrace, "FileEmail.Fire_OnSendOnly");
            }

            return bProceed;
        }

        /// <summary>
        /// Outlook's send handler: it picks the mail handler, decides whether DMS filing applies,
        /// runs ActionEmail and turns its result into Cancel. Afterwards it clears filing
        /// properties from resent or already-filed messages and records reply/forward state for
        /// later re-marking. Exceptions are logged, and m_bActiveInlineResponse is reset on every
        /// path.
        /// </summary>
        public void ItemSend(object Item, ref bool Cancel)
        {
            try
            {
                // result stays 0 (send only) unless ActionEmail runs, so the recording steps below
                // treat an unfiled send like a send-only one.
                int result = 0;
                string conversationIndex = null;

                Log.Add((int)LogType.Error, "Send Initialised", "ItemSend");

                //DMS being initialized in GetConnectedServers()
                int ForceFileOnSend = registry.ForceFileOnSend; //1 =  Stay in outlook when no component of the subject identified

                Outlook.MailItem oMailItem = null;
                MailHandler Mail = null;

                // Without a DMS, except on desk-site installs, the send is left alone.
                if (dms == null && !Connect.IsEMDeskSite)
                {
                    Log.Add((int)LogType.Verbose, "DMS is NULL", "ItemSend");
                    return;
                }

                // On Outlook 2013 and later an open inline response marks this send as inline.
                if (OutlookVersion.Office2013 <= m_OutlookVersion)
                {
                    object oMailitem = ActiveInlineResponse();
                    if (oMailitem != null)
                    {
                        m_bActiveInlineResponse = true;
                    }
                }

                string strTopic = "";
                string subject = "";

                if (Item is Outlook.MailItem)
                {
                    oMailItem = (Outlook.MailItem)Item;
                    conversationIndex = oMailItem.ConversationIndex;

                    if (oMailItem != null)
                    {
                        subject = oMailItem.Subject;
                        strTopic = oMailItem.ConversationTopic;

                        //41814 send email when click on assignee button.
                        if (!string.IsNullOrEmpty(subject))
                        {
                            // Subjects containing the localised task-completed or task-updated
                            // text are task notifications; they are sent at once without filing.
                            string sCompleteValue = WorkSiteEmailManagement.Mui.Instance.TaskCompleted;
                            string sUpdateValue = WorkSiteEmailManagement.Mui.Instance.TaskUpdated;

                            if (!string.IsNullOrEmpty(sCompleteValue) && !string.IsNullOrEmpty(sUpdateValue))
                            {
                                int iCompleteValue = subject.IndexOf(sCompleteValue);
                                int iUpdateValue = subject.IndexOf(sUpdateValue);

                                if (iCompleteValue >= 0 || iUpdateValue >= 0)
                                {
                                    Cancel = false;
                                    m_bActiveInlineResponse = false;
                                    Log.Add((int)LogType.Error, "return - tasks", "ItemSend");
                                    return;
                                }
                            }
                        }
                    }

                    // Inline drafts use a non-Word mail handler; others use a Word-based handler
                    // only when the inspector edits with Word.
                    if (m_bActiveInlineResponse)
                    {
                        Mail = new MailHandler(false, Log, oMailItem);

                    }
                    else
                    {
                        Outlook.Inspector oInspector = oMailItem.GetInspector;
                        if (oInspector != null)
                        {
                            if (oInspector.IsWordMail())
                                Mail = new MailHandler(true, Log, oMailItem);
                            Marshal.ReleaseComObject(oInspector);
                            oInspector = null;
                        }
                    }

                    // Filing is attempted when ForceFileOnSend is 1, or when the item has a
                    // selected folder stored on it.
                    bool bProceedWithDMS = false;
                    if (ForceFileOnSend == 0)
                    {
                        string wrapperValue = Mail.GetCustomPropertyEx("SelectedFolder");
                        if (wrapperValue.Length > 0)
                        {
                            bProceedWithDMS = true;
                        }
                    }
                    else
                    {
                        bProceedWithDMS = true; //Stay in Explorer
                    }

                    // An inline draft can also be filed through the toolbar when File To is
                    // checked and a folder is selected.
                    if (!bProceedWithDMS && m_bActiveInlineResponse && m_oFilingToolbar != null && m_oFilingToolbar.FileTo.Checked && m_oFilingToolbar.SelectedFolder != null)
                    {
                        bProceedWithDMS = true;
                    }
                    if (bProceedWithDMS)
                    {
                        // Servers are refreshed first so ActionEmail works with the current DMS
                        // sessions.
                        GetConnectedServers();

                        if ((m_vConnectedServers != null && m_vConnectedServers.Count > 0) || dms != null)
                        {
                            Log.Add((int)LogType.Error, "Processing Email To File - MessageID: " + Mail.MessageID, "ItemSend");
                            result = ActionEmail(Mail);

                            if (result == 1)    //1=SendAndFIle
                            {
                                // While the Sent Items filer is enabled, a custom sent folder that
                                // is neither a default folder nor mapped is added to the filer's
                                // watch list.
                                if (!registry.IsSentFilerDisabled()) //False - use Filer
                                {
                                    Log.Add((int)LogType.Verbose, "Call DefaultFolders.Initialize", "ExplorerWrapper");

                                    if (!WorkSiteEmailManagement.OutlookDefaultFolders.Instance.IsDefaultFolder(Mail.MailItem.SaveSentMessageFolder) &&
                                        !Connect.Instance.IsMappedFolder(Mail.MailItem.SaveSentMessageFolder))
                                    {
                                        WorkSiteEmailManagement.CSentItemsFiler.Instance.AddFolderToMonitor(Mail.MailItem.SaveSentMessageFolder.EntryID);
                                    }
                                }

                                Cancel = false;
                                Log.Add((int)LogType.Error, "Subject: " + Mail.Subject + ", Sending and Filing Email", "ItemSend");
                            }
                            else if (result == -1)  //DonotSend
                            {
                                // Result -1 cancels the send; for Word mail the cancel tick count
                                // is reset as well.
                                if (Mail.IsWord)
                                {
                                    m_lCancelTicks = 0;
                                }
                                Cancel = true;
                                Log.Add((int)LogType.Error, "Subject: " + Mail.Subject + ", Cancelled Email", "ItemSend");
                            }
                            else                //0=SendOnly 
                            {
                                Cancel = false;
                                Log.Add((int)LogType.Error, "Subject: " + Mail.Subject + ", Send Only", "ItemSend");
                            }
                        }
                        else
                        {
                            // With no servers and no DMS the user is told and the mail is still
                            // sent.
                            System.Windows.Forms.MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.msgUnableToDetectServers, WorkSiteEmailManagement.Properties.Resources.msgError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            Cancel = false;
                        }
                    }
                }
                else
                {
                    Cancel = false;
                }
                //cleanup
                if ((_cnt != null && _cnt._resendThisMessage) || IsDefaultMessageClass(Item))
                {       
                    //28032: Outlook ResendThisMessage does not decrement reset count and hence Resend not filing after a certain period
                    ClearFilingProperties(Item);
                    // Both resend flags are cleared after the properties are removed so the next
                    // send starts clean.
                    _cnt._resendThisMessage = false;
                    _cnt._sendfileEmail = false;
                }

                // Reply/forward state is recorded for any send that was not cancelled.
                if (result != -1)
                {
                    if (!_inlineResponse)
                    {
                        CaptureUserActions(result, conversationIndex, oMailItem);
                    }
                    else
                    {
                        // For inline replies the selected original is recorded as EntryID to
                        // "StoreID,prefix" in Connect.s_EntryidandSid; explorer_SelectionChange
                        // then rewrites its class.
                        if (applicationObject != null)
                        {
                            Outlook.Explorer oExplorer = applicationObject.ActiveExplorer();
                            if (oExplorer != null)
                            {
                                Outlook.Selection oSelection = oExplorer.Selection;
                                if (oSelection != null && 0 < oSelection.Count)
                                {
                                    Outlook.MailItem selected = oSelection[1] as Outlook.MailItem;

                                    if (selected != null)
                                    {
                                        // Only the prefix is stored; the rest of the subject is
                                        // dropped.
                                        string strSubject = oMailItem.Subject;
                                        if (strSubject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outRE))
                                        {
                                            strSubject = WorkSiteEmailManagement.Properties.Resources.outRE;
                                        }
                                        else if (strSubject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outFW))
                                        {
                                            strSubject = WorkSiteEmailManagement.Properties.Resources.outFW;
                                        }

                                        Outlook.Folder oParent = selected.Parent as Outlook.Folder;

                                        Connect.s_EntryidandSid[selected.EntryID] = oParent.StoreID + "," + strSubject;
                                    }
                                }
                            }
                        }
                    }
                }

                //cleanup
                if (Mail != null)
                {
                    // The mail handler is disposed after each send, and the dialog reference is
                    // dropped.
                    Mail.Dispose();
                    Mail = null;
                }
                sendForm = null;
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "ERROR: " + e.ToString(), "ExplorerWrapper.ItemSend");
            }
            m_bActiveInlineResponse = false;
            Log.Add((int)LogType.Error, "return - final end", "ItemSend");
        }

        /// <summary>
        /// Check whethere Item has Filing properties
        /// </summary>
        /// <param name="Item"></param>
        private bool IsDefaultMessageClass(object Item)
        {
            bool IsDefaultMsg = false;
            try
            {
                Outlook.MailItem oMailItem = Item as Outlook.MailItem;
                if (oMailItem != null)
                {
                    string sMessageClass = oMailItem.MessageClass;
                    // True when the class has at least 22 characters and its first 22, in upper
                    // case, equal the filed-message prefix, whose length is exactly 22.
                    if (sMessageClass.Length > 21)
                    {
                        if (sMessageClass.ToUpper().Substring(0, 22) == "IPM.NOTE.WORKSITE.EMS.")
                        {
                            IsDefaultMsg = true;
                        }
                    }
                }
            }
            catch { }
            return IsDefaultMsg;
        }


        /// <summary>
        /// Cleaning Filing Properties
        /// </summary>
        /// <param name="Item"></param>
        private void ClearFilingProperties(object Item)
        {
            try
            {
                Outlook.MailItem oMailItem = Item as Outlook.MailItem;
                if (oMailItem != null)
                {
                    Outlook.PropertyAccessor oAccessor = oMailItem.PropertyAccessor;
                    if (oAccessor != null)
                    {
                        // Named properties in the MAPI public-strings property set, plus the tag
                        // 0x001A001E (message class) and 0x10800003 (icon index), make up the
                        // filing state stripped before a resend.
                        string schema_FilingCode = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingStatusCode";
                        string schema_FilingCount = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingCount";
                        string schema_FilingStatus = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingStatus";
                        string schema_FilingClass = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingOriginalClass";
                        string schema_FilingIcon = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingOriginalIcon";
                        string outlookReplyFlagSchema = @"http://schemas.microsoft.com/mapi/proptag/0x001A001E";
                        string outlookReplyTimeSchema = @"http://schemas.microsoft.com/mapi/proptag/0x10800003";
                        string schema_FilingXheader = @"http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/x-autn-guid";

                        string schema_FilingId = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingDocumentID";
                        string schema_FilingFolder = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingFolder";

                        string schema_FilingDate = @"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingDate";

                        // Each deletion has its own try because deleting a property that is not
                        // present throws, and one missing property must not stop the rest.
                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingCode);
                        }
                        catch { }

                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingId);
                        }
                        catch { }

                        try
                        {
                            // FilingFolder is kept when Connect's _sendfileEmail flag is set, i.e.
                            // when ActionEmail found the folder through a recipient address.
                            if (!_cnt._sendfileEmail)
                            {
                                oAccessor.DeleteProperty(schema_FilingFolder);
                            }
                        }
                        catch { }

                        try
                        {
                            oAccessor.DeleteProperty(outlookReplyFlagSchema);
                        }
                        catch
                        {
                        }
                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingCount);
                        }
                        catch
                        {
                        }
                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingStatus);
                        }
                        catch
                        {
                        }

                        try
                        {
                            // The saved original class is restored before its property is deleted;
                            // the other order would lose it.
                            string sOriginalClass = (string)oAccessor.GetProperty(schema_FilingClass);
                            if (!String.IsNullOrEmpty(sOriginalClass) && sOriginalClass.Length > 0)
                            {
                                oMailItem.MessageClass = sOriginalClass; //email dialog box will only appear on first send, hence set back to the original message class!
                            }
                        }
                        catch
                        { }

                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingClass);
                        }
                        catch
                        {
                        }
                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingIcon);
                        }
                        catch
                        {
                        }
                        try
                        {
                            oAccessor.DeleteProperty(outlookReplyTimeSchema);
                        }
                        catch
                        {
                        }
                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingXheader);
                        }
                        catch
                        {
                        }

                        try
                        {
                            oAccessor.DeleteProperty(schema_FilingDate);
                        }
                        catch
                        {
                        }

                        try
                        {
                            Outlook.UserProperties oUserProps = oMailItem.UserProperties;
                            if (oUserProps != null)
                            {
                                Outlook.UserProperty oUserProperty = oUserProps.Find("FilingDate", Type.Missing);
                                if (oUserProperty != null)
                                {
                                    oUserProperty.Delete();
                                }
                            }
                        }
                        catch { }

                        // Saved only when Connect reports it is not online.
                        if (!Connect.s_bOnline)
                        {
                            oMailItem.Save();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// OnClose runs even when the close handling throws.
        /// </summary>
        private void Explorer_ExplorerEvents_Event_Close()
        {
            try
            {
                ExplorerWrapper_Close();
            }
            catch
            {
                Debug.Log.Add(LogType.Error, "Exception ", "explorer_ExplorerEvents_Event_Close");
            }
            OnClose();
        }

        /// <summary>
        /// For a non-inline send, links the sent mail to the message it replied to or forwarded,
        /// found by conversation index in Connect.s_emailParents, whose value has the form
        /// "entryId,storeId". An original that is in the opened list gets its ID and prefix added
        /// to Connect's action lists; otherwise it is queued for re-marking on the next selection
        /// change. Cancelled sends and all exceptions are ignored.
        /// </summary>
        private void CaptureUserActions(int result, string conversationIndex, Outlook.MailItem mail)
        {
            try
            {
                if (result != -1)
                {
                    string entryId = Connect.s_emailParents[conversationIndex];

                    if (entryId != null)
                    {
                        char[] delims = { ',' };
                        // values[0] is the original's EntryID and values[1] its store ID.
                        string[] values = entryId.Split(delims);

                        entryId = values[0];

                        if (Connect.s_arrOpenedEmailEntryIDlist.Contains(entryId))
                        {
                            Connect.s_arrEntryIDs.Add(entryId);
                            if (applicationObject.Session != null && applicationObject.Session.DefaultStore != null)
                            {
                                _storeID = applicationObject.Session.DefaultStore.StoreID;
                            }

                            string subject = mail.Subject;
                            if (subject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outRE))
                            {
                                Connect.s_arrActions.Add(WorkSiteEmailManagement.Properties.Resources.outRE);
                            }
                            else if (subject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outFW))
                            {
                                Connect.s_arrActions.Add(WorkSiteEmailManagement.Properties.Resources.outFW);
                            }
                        }
                        else
                        {
                            string strSubject = mail.Subject;
                            if (strSubject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outRE))
                            {
                                strSubject = WorkSiteEmailManagement.Properties.Resources.outRE;
                            }
                            else if (strSubject.StartsWith(WorkSiteEmailManagement.Properties.Resources.outFW))
                            {
                                strSubject = WorkSiteEmailManagement.Properties.Resources.outFW;
                            }

                            Outlook.Folder oParent = mail.Parent as Outlook.Folder;

                            // The queued value is "storeId,subject" with the full subject;
                            // explorer_SelectionChange only tests its start for the prefix.
                            Connect.s_EntryidandSid[entryId] = values[1] + "," + mail.Subject;
                        }

                        // The parent entry is used once and removed.
                        Connect.s_emailParents.Remove(conversationIndex);
                    }
                }
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Only logs when an outbox item is added.
        /// </summary>
        private void OutboxItems_AddEx(object AddedItem)
        {
            Debug.Log.Add((int)LogType.Verbose, "***End OutboxItems_AddEx", "OutboxItems_AddEx");
        }

        /// <summary>
        /// Prints a sent item once when the registry enables print-on-sent, the mode is online or
        /// offsite, and the item's Print.Email named property is "1". The property is reset to "0"
        /// and saved before printing on a background thread; a conversation index already seen
        /// among the last 25 is skipped.
        /// </summary>
        private void SentItems_Add(object AddedItem)
        {
            Debug.Log.Add((int)LogType.Verbose, "***Begin SentItems_Add", "SentItems_Add");
            try
            {
                if (0 < registry.PrintSentItems() && AddedItem is Outlook.MailItem)
                {
                    int nMode = DMS.GetAppMode();
                    if (1 == nMode || 2 == nMode)
                    {
                        Outlook.MailItem mailitem = AddedItem as Outlook.MailItem;

                        if (mailitem != null)
                        {
                            if (PrintedEmails.Contains(mailitem.ConversationIndex))
                            {
                                Log.Add((int)LogType.Verbose, mailitem.Subject + "  has already been printed. Skip", "");
                                return;
                            }
                            else
                            {
                                // At 25 entries the oldest is dropped before the new one is added,
                                // so the list never exceeds 25.
                                if (PrintedEmails.Count >= 25)
                                {
                                    PrintedEmails.RemoveAt(0);
                                }
                                PrintedEmails.Add(mailitem.ConversationIndex);
                            }

                            bool bPrintItem = false;

                            // The SafeMail wrapper reads the named property in the public-strings
                            // set by name.
                            Redemption.SafeMailItem oMail = null;
                            oMail = new Redemption.SafeMailItemClass();
                            oMail.Item = mailitem;
                            int iIndex;
                            string value = "";
                            iIndex = oMail.GetIDsFromNames("{00020329-0000-0000-C000-000000000046}", "Print.Email");

                            object obj = oMail[iIndex];
                            
                            if (obj != null)
                            {
                                value = obj.ToString();
                            }

                            bPrintItem = ("1" == value);

                            if (bPrintItem)
                            {
                                //reset the flag
                                iIndex = oMail.GetIDsFromNames("{00020329-0000-0000-C000-000000000046}", "Print.Email");

                                // The flag is reset and saved before printing, so a second add
                                // event for the same item does not print it again.
                                oMail[iIndex] = "0";

                                obj = oMail[iIndex];
                                if (obj != null)
                                { 
                                    value = obj.ToString();
                                }

                                mailitem.Save();

                                // Printing runs on its own thread so the Sent Items event returns
                                // at once.
                                Thread t = new Thread(new ParameterizedThreadStart(BackgroundPrint));

                                t.Start(new PrintEventArgs(mailitem, true));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log.Add((int)LogType.Error, "Exception: " + e.Message + e.StackTrace, "ExplorerWrapper.SentItems_Add");
            }
        }

        /// <summary>
        /// Prints the item when the arguments say so; errors are logged.
        /// </summary>
        private void BackgroundPrint(object parms)
        {
            try
            {
                PrintEventArgs evt = (PrintEventArgs)parms;

                if (evt != null && evt.PrintEmail)
                {
                    evt.MailItem.PrintOut();
                }
            }
            catch (Exception ex)
            {
                Log.Add((int)LogType.Error, ex.Message + ex.StackTrace, "BackgroundPrint");
            }
        }

        /// <summary>
        /// True when Outlook's active window is an inspector and the focused control has the window
        /// class "_WwG". Each path releases the active window's wrapper.
        /// </summary>
        private bool IsFocusOnInspectorWindow()
        {
            bool bIsFocusOnInspectorWindow = false;

            object objActiveWindow = applicationObject.ActiveWindow();

            if (objActiveWindow != null)
            {
                Outlook.Explorer myexpl = objActiveWindow as Outlook.Explorer;
                Outlook.Inspector wind = objActiveWindow as Outlook.Inspector;

                if (myexpl == null && wind != null)
                {
                    IntPtr fWin = EMMPanel.NativeMethods.GetFocus();

                    if (fWin != IntPtr.Zero)
                    {
                        System.Text.StringBuilder sb_cls = new System.Text.StringBuilder(512);

                        EMMPanel.NativeMethods.GetClassName(fWin, sb_cls, 512);

                        if (string.Compare(sb_cls.ToString(), "_WwG", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (objActiveWindow != null)
                            {
                                Marshal.ReleaseComObject(objActiveWindow);
                                objActiveWindow = null;
                            }

                            return true;
                        }
                    }
                }

                if (objActiveWindow != null)
                {
                    Marshal.ReleaseComObject(objActiveWindow);
                    objActiveWindow = null;
                }
            }

            return bIsFocusOnInspectorWindow;
        }

        /// <summary>
        /// Runs where-used for the first mail item in the selection, if any servers are connected.
        /// </summary>
        private void OnWhereUsedButtonClick(CommandBarButton cmdBarbutton, ref bool cancel)
        {
            GetConnectedServers();

            if (m_vConnectedServers != null && m_vConnectedServers.Count > 0)
            {
                Outlook.Selection oSelection = Explorer.Selection;

                for (int i = 1; i <= oSelection.Count; i++)
                {
                    Outlook.MailItem oMailItem = (Outlook.MailItem)oSelection[i];

                    if (oMailItem != null)
                    {
                        MailHandler SendMail = new MailHandler(false, Log, oMailItem);

                        dms.WhereUsed(SendMail.MessageID);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Selection handler: first re-marks the originals recorded by inline sends, then runs
        /// executeSelectionChange, throttled on Outlook 2013 and older.
        /// </summary>
        private void explorer_SelectionChange()
        {
            // Events on threads that are not GUI threads are ignored.
            if ( !IsGUIThread(false) )
            {
                return;
            }

            if (Connect.s_EntryidandSid.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in Connect.s_EntryidandSid)
                {
                    char[] delims = { ',' };
                    string[] values = pair.Value.Split(delims);

                    // Each queued original is opened by EntryID and store ID from the
                    // "storeId,prefix" value.
                    object objSelected = ((Outlook._Application)applicationObject).Session.GetItemFromID(pair.Key, values[0]);

                    if (objSelected is Outlook.MailItem)
                    {
                        Outlook.MailItem mailitem = (Outlook.MailItem)objSelected;
                        if (mailitem.MessageClass.Contains("IPM.Note.WorkSite.Ems"))
                        {
                            // The item is closed with save before its class is changed.
                            mailitem.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olSave);
                            // A reply prefix gives a ".Re" class and a forward prefix a ".Fw"
                            // class. The Sent or Filed base is kept, and so is an ".EAS" suffix: a
                            // Filed item ending in ".EAS" becomes the Filed Re variant with
                            // ".EAS".
                            if (values[1].StartsWith(WorkSiteEmailManagement.Properties.Resources.outRE))
                            {
                                if (mailitem.MessageClass.EndsWith(".EAS"))
                                {
                                    if (mailitem.MessageClass.Contains("IPM.Note.WorkSite.Ems.Sent"))
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Sent.Re.EAS";
                                    }
                                    else
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Filed.Re.EAS";
                                    }
                                }
                                else
                                {
                                    if (mailitem.MessageClass.Contains("IPM.Note.WorkSite.Ems.Sent"))
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Sent.Re";
                                    }
                                    else
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Filed.Re";
                                    }
                                }
                            }
                            else if (values[1].StartsWith(WorkSiteEmailManagement.Properties.Resources.outFW))
                            {
                                if (mailitem.MessageClass.EndsWith(".EAS"))
                                {
                                    if (mailitem.MessageClass.Contains("IPM.Note.WorkSite.Ems.Sent"))
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Sent.Fw.EAS";
                                    }
                                    else
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Filed.Fw.EAS";
                                    }
                                }
                                else
                                {
                                    if (mailitem.MessageClass.Contains("IPM.Note.WorkSite.Ems.Sent"))
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Sent.Fw";
                                    }
                                    else
                                    {
                                        mailitem.MessageClass = "IPM.Note.WorkSite.Ems.Filed.Fw";
                                    }
                                }
                            }

                            string schema_FilingDate = @"http://schemas.microsoft.com/mapi/proptag/0x10800003";
                            // The icon index is set to -1, as UpdateFlag does.
                            mailitem.PropertyAccessor.SetProperty(schema_FilingDate, -1);
                            mailitem.Save();
                        }
                    }
                }
                // The queue is cleared after one pass.
                Connect.s_EntryidandSid.Clear();
            }

            Log.Add((int)LogType.Verbose, "#####Begin Explorer_SelectionChange() ", "ExplorerWrapper");
            bool bSkipSelection = false;
            m_bActiveInlineResponse = false;

            if (m_oFilingToolbar != null)
            {
                m_oFilingToolbar.CollapsePopupMenus(null);
            }

            // Throttling applies only after a first processed change, since a default DateTime has
            // Millisecond 0, and only up to Outlook 2013. A gap of a second or more always runs;
            // e.g. with an interval of 300 ms a change 200 ms after the last one is skipped.
            if (_previousTicks.Millisecond != 0 && m_OutlookVersion <= OutlookVersion.Office2013)
            {
                int iActionDuration = RegistryHandler.getSelectionChangeInterval();        //Get Registry Key
                int difference = DateTime.Now.Millisecond - _previousTicks.Millisecond;
                long diff = DateTime.Now.Ticks - _previousTicks.Ticks;
                long secondDiff = diff / TimeSpan.TicksPerSecond;
                if (secondDiff > 0)
                {
                    Log.Add((int)LogType.Verbose, "Call SelectionChange > 1 second : " + secondDiff.ToString(), "ExplorerWrapper");
                    executeSelectionChange();
                }
                else
                {
                    long millisecondDiff = diff / TimeSpan.TicksPerMillisecond;
                    if (millisecondDiff > iActionDuration)
                    {
                        Log.Add((int)LogType.Verbose, "Call SelectionChange > Milliseconds: " + millisecondDiff.ToString(), "ExplorerWrapper");
                        executeSelectionChange();
                    }
                    else
                    {
                        bSkipSelection = true;
                        Log.Add((int)LogType.Verbose, "****Skip ExecuteSelectionChange()...diff MilliSeconds : " + millisecondDiff.ToString(), "ExplorerWrapper");
                    }
                }
            }
            else
            {
                Log.Add((int)LogType.Verbose, "****ExecuteSelectionChange()...", "ExplorerWrapper");
                executeSelectionChange();
            }

            // Skipped changes keep the old timestamp, so a burst is measured from its last
            // processed change.
            if (!bSkipSelection)
            {
                _previousTicks = DateTime.Now;
            }
            Log.Add((int)LogType.Verbose, "####End Explorer_SelectionChange() ", "ExplorerWrapper");
        }
        /// <summary>
        /// When the registry workaround is on and the foreground window has no "FullpageUIHost"
        /// child, a zero-size form placed off screen is shown and closed at once.
        /// </summary>
        private void DummyFunctionForDelete()
        {
            bool bShowDummyForm = false;

            if (registry.GetWorkAroundForDeleteKey() == 1)
            {
                bShowDummyForm = true;
            }

            IntPtr hwnd = UnManagedMethods.GetForegroundWindow();

            if (hwnd != IntPtr.Zero)
            {
                IntPtr hwnd1 = UnManagedMethods.FindWindowEx(hwnd, IntPtr.Zero, "FullpageUIHost", "");
                if (hwnd1 != IntPtr.Zero)
                {
                    bShowDummyForm = false;
                }
            }

            if (bShowDummyForm)
            {
                Form dummy = new Form();
                dummy.StartPosition = FormStartPosition.Manual;
                dummy.Location = new System.Drawing.Point(-1000, -1000);
                dummy.Size = new System.Drawing.Size(0, 0);
                dummy.Show();
                dummy.Close();
                dummy.Dispose();
                dummy = null;
            }
        }

        /// <summary>
        /// Updates the toolbar for the current selection: a filing suggestion for a single mail
        /// item, cleared suggestions for other items or the DMS tree, and refreshed buttons. It
        /// returns early when focus is in an inspector's editor or the selection grew past the
        /// previous count.
        /// </summary>
        private void executeSelectionChange()
        {
            try
            {
                Outlook.Selection oSelection = null;
                object objSelected = null;
                bool bSkipUpdate = false;

                Log.Add((int)LogType.Verbose, "**Begin  executeSelectionChange(() ", "ExplorerWrapper");

                if (IsFocusOnInspectorWindow())
                {
                    Log.Add((int)LogType.Verbose, "IsFocusOnInspectorWindow == true", "ExplorerWrapper");
                    return;
                }

                m_hWndFocus = EMMPanel.NativeMethods.GetFocus();

                oSelection = Explorer.Selection;

                if (!m_bFileSiteSelected && !m_bOutboxSelected && oSelection != null && oSelection.Count > 0)
                {
                    // A selection larger than the last processed one means several items were
                    // added; it is skipped and the stored count stays unchanged.
                    if (_previousSelectionCount != 0)
                    {
                        int iCount = oSelection.Count;

                        if (iCount > _previousSelectionCount)
                        {
                            Log.Add((int)LogType.Verbose, "**ExecuteSelectionChange :: Multiple e-mails are selected. Skip selection Change Processing... ", "ExplorerWrapper");
                            return;
                        }
                    }
                    _previousSelectionCount = oSelection.Count;

                    objSelected = oSelection[1];

                    // Appointments get no toolbar update.
                    if (objSelected is Outlook.AppointmentItem)
                    {
                        Log.Add((int)LogType.Verbose, " ###################################### Appointment Item...", "explorer_selectionchange");
                        bSkipUpdate = true;
                    }
                    else
                    {
                        Outlook.MailItem oMailItem = objSelected as Outlook.MailItem;

                        if (oMailItem != null && !RegistryHandler.IsOIM)
                        {
                            // The same item with a user-made toolbar choice is not re-suggested.
                            if (m_oFilingToolbar.m_bUserSelected && m_sPrevEntryID == oMailItem.EntryID)
                            {
                                Log.Add((int)LogType.Verbose, " Same SelectionChange...", "explorer_selectionchange");
                                bSkipUpdate = true;
                            }
                            else
                            {
                                m_sPrevEntryID = oMailItem.EntryID;

                                MailHandler mailHandler = new MailHandler(false, Log, oMailItem);

                                m_oFilingToolbar.m_bUserSelected = false;

                                m_zalneLioWrapper.GetFilingSuggestion(ref mailHandler, dms, ref m_oFilingToolbar);

                                oMailItem = null;
                                mailHandler = null;
                            }
                        }
                        else
                        {
                            m_oFilingToolbar.m_bUserSelected = false;
                            m_zalneLioWrapper.ClearSuggestions(ref m_oFilingToolbar, false);
                        }
                    }
                }
                else if (m_bFileSiteSelected)
                {
                    m_oFilingToolbar.m_bUserSelected = false;

                    m_zalneLioWrapper.ClearSuggestions(ref m_oFilingToolbar, false);
                }

                // The buttons update only when not in the outbox, and the delete workaround runs
                // only for a non-empty selection.
                if (!bSkipUpdate)
                {
                    if (!m_bOutboxSelected)
                    {
                        UpdateEMMButtons(oSelection, m_bFileSiteSelected);
                    }

                    if (oSelection != null && oSelection.Count > 0)
                    {
                        DummyFunctionForDelete();
                    }
                }

                // COM references are released explicitly.
                if (objSelected != null)
                {
                    Marshal.ReleaseComObject(objSelected);
                    objSelected = null;
                }

                if (oSelection != null)
                {
                    Marshal.ReleaseComObject(oSelection);
                    oSelection = null;
                }
            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "Exception : " + e.Message, "explorer_SelectionChange()");
            }
            Log.Add((int)LogType.Verbose, "**End  executeSelectionChange(() ", "ExplorerWrapper");
        }

        /// <summary>
        /// Updates the toolbar buttons, then sets up an active inline response once when the
        /// counter is -1: full layout, new-email commands, counter 0 and a suggestion for mail
        /// items outside OIM mode. Exceptions are ignored.
        /// </summary>
        private void UpdateEMMButtons(Outlook.Selection oSelection, bool bFileSiteSelected)
        {
            try
            {
                if (m_oFilingToolbar != null)
                {
                    m_oFilingToolbar.UpdateEMMButtons(ref oSelection, bFileSiteSelected);
                }

                object oMailItem = ActiveInlineResponse();

                if (oMailItem != null && m_oFilingToolbar != null && m_nInlineResponse == -1)
                {
                    m_oFilingToolbar.AdjustToolBarPositions(true);
                    m_bActiveInlineResponse = true;
                    m_nInlineResponse = 0;
                    m_oFilingToolbar.AddNewEMailCommands();

                    if (oMailItem is Outlook.MailItem && !RegistryHandler.IsOIM)
                    {
                        MailHandler mailHandler = new MailHandler(false, Log, (Outlook.MailItem)oMailItem);
                        m_zalneLioWrapper.GetFilingSuggestion(ref mailHandler, dms, ref m_oFilingToolbar);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks for the add-in's key under HKLM, first in the native view, then under Wow6432Node
        /// for a 32-bit registration on 64-bit Windows.
        /// </summary>
        private static bool CheckIsFileSiteAddInInstalled()
        {
            bool bResult = false;

            try
            {
                Microsoft.Win32.RegistryKey oKeyOL2010 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\Outlook\Addins\imFileSite.Connect\");

                if (oKeyOL2010 == null)
                {
                    //for OL2010 64 bit
                    oKeyOL2010 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook\Addins\imFileSite.Connect\");
                }

                if (oKeyOL2010 != null)
                {
                    bResult = true;
                }
            }
            catch (Exception)
            {
            }

            return bResult;
        }

        public int ID
        {
            get
            {
                return id;
            }
        }

        public DMS DMS
        {
            get
            {
                return dms;
            }
        }

        public Outlook.Explorer Explorer
        {
            get
            {
                return _explorer;
            }
        }

        /// <summary>
        /// Copies the shared counter through Interlocked.Exchange into a local and returns that
        /// copy.
        /// </summary>
        public static int RefCount
        {
            get
            {
                int nVal = 0;

                //thread safe get
                Interlocked.Exchange(ref nVal, s_nRefCount);

                return nVal;
            }
        }

        /// <summary>
        /// Converts the embedded icon to an IPictureDisp for a command bar button through AxHost2,
        /// keeping the image list in a field.
        /// </summary>
        private stdole.IPictureDisp getImage(string strImage)
        {
            stdole.IPictureDisp tib = null;

            try
            {
                System.Drawing.Icon icon1 = WorkSiteEmailManagement.Properties.Resources.ws;

                oImageList = new System.Windows.Forms.ImageList();
                oImageList.Images.Add(icon1);

                //convert the imagelist to an IPictureDisp for use in the CommandBarButton
                tib = AxHost2.Convert(oImageList.Images[0]);

            }
            catch (Exception e)
            {
                Log.Add((int)LogType.Error, "exception - " + e.Message, "getImage");
            }
            return tib;
        }
    }
}
