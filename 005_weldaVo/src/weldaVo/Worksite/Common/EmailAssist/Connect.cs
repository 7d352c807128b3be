using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

using System.Windows.Forms;
using Extensibility;

using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

using Microsoft.Win32;
using Com.Jaldenex.WorkSite.weldaVo;
using IWOVAssist;
using WorkSiteEmailManagement;
using EMMPanel;
using Jaldenex.WorkSite.FileSite.EmailFilingFolders;

using Com.Jaldenex.Worksite.iManExt;

namespace weldaVo.Worksite.Common.EmailAssist
{
    [Guid("AD0C181A-856C-43C2-BAEF-AC815DB0B79D"),
    ProgId("WorkSiteEmailManagement.Connect")]
    public partial class Connect: Microsoft.Office.Core.ICustomTaskPaneConsumer,
        Extensibility.IDTExtensibility2, IRibbonExtensibility
    {
        /// <summary>
        /// The host Outlook application passed to OnConnection; it is assigned only there, which is
        /// why many helpers below test it for null before creating namespaces or reading explorers.
        /// Several dialogs receive it by ref.
        /// </summary>
        private Outlook.Application applicationObject;
        private Outlook.Explorers explorers;
        /// <summary>
        /// Created in OnConnection from the full Outlook version string and passed by ref into the
        /// link dialogs; its getters supply the prompt, hide and notification settings that gate
        /// folder linking and the item-add subscriptions.
        /// </summary>
        private RegistryHandler registry;
        /// <summary>
        /// Set by exchMailStore_OnFolderCreated when the foreground window looks like a
        /// folder-creation dialog; that handler continues only while this or _automation is true,
        /// and clears it once the new folder has passed the basic type checks.
        /// </summary>
        public bool _newFolderAction = false;
        /// <summary>
        /// Set by DeleteThisFolderAction when the user runs the delete command;
        /// exchMailStore_OnFolderMovedEx ignores every folder move unless it is true and clears it
        /// when it finishes.
        /// </summary>
        public bool _deleteFolderAction = false;
        Outlook.Folders _outlookFolders = null;
        /// <summary>
        /// Raised by OnResendThisMessage before the built-in resend command proceeds.
        /// </summary>
        public bool _resendThisMessage = false;
        public bool _sendfileEmail = false;
        /// <summary>
        /// Keeps the AddInInst argument received in OnConnection.
        /// </summary>
        private object addInInstance;

        #region Constants
        /// <summary>
        /// Window class used by FindOutlookWindow and Findrctrl_renwnd32Window when enumerating
        /// top-level desktop windows; the word-window class and caption below are used as a pair by
        /// FindWinWordWindow in the same way.
        /// </summary>
        private const string SIBLING_WINDOW_CLASS = "rctrl_renwnd32";
        private const string FOLDER_TREE_CLASS = "AfxWndW";
        private const string notifyWndClassName = "AUTN_Notify_Class";
        private const string notifyWndWindowTitle = "AUTN_Notification_Window";
        private const uint PR_PARENT_ENTRYID = 0x0E090102;
        private const uint PR_STORE_RECORD_KEY = 0x0FFA0102;
        private const string SIBLING_WORD_WINDOW_CLASS = "OpusApp";
        private const string SIBLING_WINDOW_CAPTION = "Microsoft Word";
        private const string RICHEDIT_WINDOW_CLASS = "_WwF";
        private const string RICHEDIT_CHILD_WINDOW_CLASS = "_WwB";
        #endregion

        /// <summary>
        /// Native entry point taking Unicode strings; InstallCustomForms passes a localized caption
        /// and progress header and treats a return value of 9 as success, recording that in the
        /// registry so the call is not repeated.
        /// </summary>
        [DllImport("RegisterCustomForms.dll", EntryPoint = "RegisterForms", CharSet = CharSet.Unicode)]
        private static extern int RegisterForms(string Title, string Header);

        #region Instantiation
        /// <summary>
        /// COM creates the add-in through this constructor before OnConnection runs, so visual
        /// styles are enabled before any form appears and the credential fields read by
        /// ReadServerSettings are ready for the dialogs that later take them by ref.
        /// hashCodeExplorer is created here because the DMS getter and ItemSend return or do
        /// nothing while it is null.
        /// </summary>
        public Connect()
        {
            Application.EnableVisualStyles();
            ReadServerSettings();
            hashCodeExplorer = new ArrayList();
        }

        
        /// <summary>
        /// Static accessor for the EMailFiling object that OnConnection attaches to this add-in's
        /// COMAddIn entry; it stays null if that entry was not found.
        /// </summary>
        public static EMailFiling InstanceOfEmailFiling
        {
            get { return m_emailFiling; } // getter
        }


        public Outlook.Application OutlookApplicationObject
        {
            get { return applicationObject; }
        }
        #endregion

        #region Properties
        /// <summary>
        /// True while a folder link is created through CreateNewLinkFolder rather than by the user;
        /// exchMailStore_OnFolderCreated then skips its prompts and calls CreateLink directly, and
        /// always resets the flag in its finally block.
        /// </summary>
        public bool Automation
        {
            get
            {
                return _automation;
            }
            set
            {
                _automation = value;
            }
        }
        private bool _automation = false;
        /// <summary>
        /// Values captured by CreateNewLinkFolder and handed to FileToWorkSiteOptions.CreateLink
        /// when the resulting folder-created event is processed in automation mode.
        /// </summary>
        private object _destinationFolder = null;
        private bool _leaveMessagesInOutlookAfterFiling = false;
        private bool _fileAsPrivate = false;

        public ActiveExplorers ACTIVEEXPLORERS { get { return activeExplorers; } }

        /// <summary>
        /// True once OnConnection has reached its end, including when its body failed and showed an
        /// error box, because the flag is set after the try/catch.
        /// </summary>
        public static bool IsOnConnectionComplete
        {
            get { return s_bOnConnectionComplete; }
        }
        #endregion

        public Outlook.NameSpace GetNameSpace() { return m_namespace; }

        /// <summary>
        /// Set to the running add-in in OnConnection so static helpers can reach the instance.
        /// </summary>
        public static Connect Instance { get; set; }

        /// <summary>
        /// Creates the shared zalneLioWrapper on the first call and returns that same instance on
        /// every later call.
        /// </summary>
        internal static zalneLioWrapper GetZalneLioWrapper() {
            if (m_zalneLioWrapper == null) {
                m_zalneLioWrapper = new zalneLioWrapper();
            }
            return m_zalneLioWrapper;
        }

        /// <summary>
        /// Registers EMMMAPIUtils.dll from the directory of the executing assembly by starting
        /// regsvr32 with /s, which suppresses its dialogs; the process is not waited on, so
        /// registration may still be running when this method returns. A missing file is reported
        /// through the same catch and log entry as any other failure.
        /// </summary>
        internal static void ConnectToEMMMAPIUtils(Debug Log) {
            try {
                string sLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // The directory is everything before the last backslash of the assembly path, e.g.
                // C:\Apps\Add\x.dll gives C:\Apps\Add\EMMMAPIUtils.dll.
                string sDllPath = sLocation.Substring(0, sLocation.LastIndexOf('\\')) + "\\EMMMAPIUtils.dll";
                if (System.IO.File.Exists(sDllPath)) {
                    System.Diagnostics.Process process = new System.Diagnostics.Process();
                    process.StartInfo = new System.Diagnostics.ProcessStartInfo("regsvr32", "/s \"" + sDllPath + "\"");
                    process.Start();
                }
                else {
                    // Thrown only so the missing-file case reaches the catch below and is logged
                    // like the other failures.
                    throw new Exception("Cannot find file");
                }
            }
            catch (Exception e) {
                Log.Add(LogType.Error, "Error registering EMMMAPIUtils.dll\r\n\r\nMessage: " + e.Message + e.StackTrace,
                    "ExplorerWrapper.ExplorerWrapper");
            }
        }

        /// <summary>
        /// Executes when the host application is loaded.
        /// </summary>
        /// <param name="Application">Host application.</param>
        /// <param name="ConnectMode">How the add-in was loaded.</param>
        /// <param name="AddInInst">Not used.</param>
        /// <param name="Custom">Not used.</param>
        public void OnConnection(object Application, Extensibility.ext_ConnectMode ConnectMode, 
           object AddInInst, ref Array Custom)
        {
            // Everything is wrapped so a failure during start-up shows a message box instead of
            // propagating to Outlook; s_bOnConnectionComplete is still set after the catch.
            try {
                addInInstance = AddInInst;
                Instance = this;

                // Fallback used when the host object does not cast to Outlook.Application, so
                // version parsing still yields major version 14.
                string outlookVersion = "14.0";

                applicationObject = (Outlook.Application)Application;
                if (null != applicationObject) {
                    outlookVersion = ((Outlook._Application)applicationObject).Version;
                }
                // The major version is the text before the first dot and the minor the text after
                // the last dot: "16.0.4266.1001" gives 16 and 1001, while "14.0" gives 14 and 0. A
                // version string with no dot makes Substring throw into the outer catch.
                string sVersion = outlookVersion.Substring(0, outlookVersion.IndexOf('.'));
                _version = Convert.ToInt32(sVersion);
                // Static copy so VersionEx can answer without an instance; _version is the
                // per-instance value used by GetCustomUI and the folder-mapping helpers.
                s_nVersion = _version;
                if (outlookVersion.LastIndexOf('.') > 0) {
                    string sMinor = outlookVersion.Substring(outlookVersion.LastIndexOf('.') + 1);
                    s_nMinorVersion = Convert.ToInt32(sMinor);
                }
                registry = new RegistryHandler(outlookVersion);
                // One Debug instance is shared with EMMPanel.Debug.Log so that static helpers and
                // this class write to the same log.
                Log = new Debug();
                EMMPanel.Debug.Log = Log;

                Outlook.NameSpace oNamespace = ((Outlook._Application)applicationObject).GetNamespace("MAPI");
                // s_bOnline is only ever set to true here, from the namespace's Exchange
                // connection mode; any other mode leaves its initial false.
                if (((Outlook._NameSpace)oNamespace).ExchangeConnectionMode == Outlook.OlExchangeConnectionMode.olOnline) {
                    s_bOnline = true;
                }

                // The current user's SMTP address is resolved once and cached for GetCurrentUser;
                // it stays null when the namespace reports no current user.
                if (oNamespace != null && ((Outlook._NameSpace)oNamespace).CurrentUser != null) {
                    m_strCurrentUser = zalneLioWrapper.GetSMTPAddress(
                        ((Outlook._NameSpace)oNamespace).CurrentUser.AddressEntry);
                }

                // Log.Create takes the log level and count from the registry handler built just
                // above, so the registry handler must exist first.
                Log.Create(RegistryHandler.LogLevel, registry.LogCount, "Outlook_EM");

                // Depends on _version, which is why it runs only after the version has been
                // parsed.
                AddDoNotDisableAddinList();

                // An empty install language means none has been recorded yet, so culture is taken
                // from the machine: the UseCulture registry value picks the UI culture when 0 or
                // missing and the regional culture otherwise. For example UseCulture 1 with
                // culture de-DE and UI culture en-US passes de-DE for both arguments of
                // SetCulture.
                if (string.IsNullOrEmpty(Localization.GetInstallLanguage())) // first time
                {
                    string sCultureInfo = CultureInfo.CurrentCulture.Name;
                    int nUseCulture = 0;

                    try {
                        string wcs = @"Software\Jaldenex\WorkSite\8.0\EMM\Config\";
                        RegistryKey hkCU = Registry.CurrentUser;
                        RegistryKey config = null;
                        // The key is opened writable although only UseCulture is read; any
                        // failure, including a value that is not an integer, is swallowed and
                        // leaves nUseCulture at 0.
                        config = hkCU.OpenSubKey(wcs, true);
                        if (config != null) {
                            nUseCulture = (config.GetValue("UseCulture") == null) ? 0 : (int)config.GetValue("UseCulture");
                            config.Close();
                        }
                        hkCU.Close();
                    }
                    catch { }

                    string sCultureInfoUI = "";
                    if (nUseCulture == 0) {
                        sCultureInfoUI = CultureInfo.CurrentUICulture.Name;
                    }
                    else {
                        sCultureInfoUI = sCultureInfo;
                    }

                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Current Culture: " + sCultureInfo, "ExplorerWrapper.ExplorerWrapper");
                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Current CultureUI: " + sCultureInfoUI, "ExplorerWrapper.ExplorerWrapper");
                    EMMPanel.Debug.Log.Add();

                    Localization.SetCulture(sCultureInfoUI, sCultureInfo, Log);
                }
                else {
                    Localization.SetCultureByInstall();
                }
                // Mui, whose SelectFolder, MoveItems and IPM_SUBTREE strings are later compared
                // against window titles and folder names, is initialized after culture selection
                // with the major version cast to OutlookVersion and the shared registry and log.
                WorkSiteEmailManagement.Mui.Instance.Initialize((OutlookVersion)Version, registry, Log);

                Microsoft.Office.Core.COMAddIns comAddIns;
                Microsoft.Office.Core.COMAddIn thisComAddIn;
                comAddIns = ((Outlook._Application)applicationObject).COMAddIns;
                thisComAddIn = null;
                // COMAddIns is 1-based. The loop finds this add-in's own entry by ProgId and
                // publishes a new EMailFiling through its Object property, which is how COM
                // automation clients reach an add-in; every non-matching entry is released, and
                // the collection itself is released after the loop.
                if (comAddIns != null)
                {
                    for (int i = 1; i <= comAddIns.Count; i++)
                    {
                        object i1 = i;
                        thisComAddIn = comAddIns.Item(ref i1);
                        if (thisComAddIn.ProgId == "WorkSiteEmailManagement.Connect")
                        {
                            m_emailFiling = new EMailFiling();
                            m_emailFiling.EMM = this;
                            thisComAddIn.Object = m_emailFiling;
                            break;
                        }
                        Marshal.ReleaseComObject(thisComAddIn);
                    }
                    Marshal.ReleaseComObject(comAddIns);
                }

                // The module scan sets m_bFileSiteAdded; IsEMDeskSite is its negation and selects
                // the ribbon XML, the navigation method and forms installation throughout the
                // class.
                m_bFileSiteAdded = IsFileSiteAvailable();

                // GetInstallPath caches its registry read, so both Redemption DLL paths share one
                // lookup; an empty install path leaves bare file names.
                EMM.RedemptionLoader.DllLocation32Bit = GetInstallPath() + "Redemption.dll"; 
                EMM.RedemptionLoader.DllLocation64Bit = GetInstallPath() + "Redemption64.dll"; 

                Log.Add(LogType.Verbose, "OnConnection - done", "Connect");
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, WorkSiteEmailManagement.Properties.Resources.msgError,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Outside the try, so the flag is set even after a start-up error.
            s_bOnConnectionComplete = true;
            }

        /// <summary>
        /// Adds this add-in's ProgId with value 1 to Outlook's Resiliency DoNotDisableAddinList for
        /// major versions 15 and 16, creating the key when absent; for any other version wcs stays
        /// empty and nothing is written. All registry errors are ignored.
        /// </summary>
        private void AddDoNotDisableAddinList()
        {
            try {
                string wcs = "";
                if (_version == 15) {
                    wcs = @"Software\Microsoft\Office\15.0\Outlook\Resiliency\DoNotDisableAddinList";
                }
                else if (_version == 16) {
                    wcs = @"Software\Microsoft\Office\16.0\Outlook\Resiliency\DoNotDisableAddinList";
                }

                if (!string.IsNullOrEmpty(wcs)) {
                    RegistryKey hkCU = Registry.CurrentUser;
                    if (hkCU != null) {
                        RegistryKey items = hkCU.OpenSubKey(wcs, true);
                        if (items == null) {
                            items = hkCU.CreateSubKey(wcs);
                        }
                        if (items != null) {
                            items.SetValue("WorkSiteEmailManagement.Connect", 1);
                            items.Close();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the install root through the RenreDex wrapper and caches it in m_strInstallPath;
        /// an empty result is not treated as cached, so the registry is queried again on the next
        /// call.
        /// </summary>
        private string GetInstallPath()
        {
            if (string.IsNullOrEmpty(m_strInstallPath)) {
                RenreDex.IRegReadWrapper cReg =
                    new RenreDex.ReadRegCustomClass();
                string wcs;
                if (cReg != null) {
                    wcs = @"Common\InstallRoot\path";
                    m_strInstallPath = cReg.QueryStringValue(wcs, "");
                }
            }
            return m_strInstallPath;
        }

        /// <summary>
        /// Executes when a host application's add-ins are updated.
        /// </summary>
        /// <param name="custom">Not used.</param>
        public void OnAddInsUpdate (ref Array custom){}

        private void applicationObject_FolderContextMenuClose(Outlook.OlContextMenu ContextMenu) {
        }
        
        /// <summary>
        /// Decides whether the folder commands Go To and Show Contents are shown: true when the
        /// folder name contains folderSuffix, ignoring case, unless the folder path starts with one
        /// of two reserved top-level names. Any exception is logged and gives false.
        /// </summary>
        private bool GetMarkedFolderEnabledStatus(ref Outlook.MAPIFolder Folder)
        {
            bool rslt = false;
            try
            {
                if (null != Folder)
                {
                    if (Folder.Name.ToLower().Contains(folderSuffix.ToLower())) {
                        rslt = true;
                        //exclude the object if it starts with one of the reserved folders in Main template.
                        //If the mail processor finds an object with a mapped tag in one of the reserved
                        //folders it will create an email in that folder which will require the user to
                        //move the email to another location.  The following does not address this problem
                        //exactly, but it avoids marking folders in these protected areas and hence hides the
                        //command menu in those cases.  In those cases, marked folders are generally not deliberately
                        //added by the user.
                        string sReserved = Folder.FolderPath.Substring(0, 10).ToUpper();
                        // Both literals are two backslashes plus eight letters, exactly the ten
                        // characters taken and upper-cased above; a FolderPath shorter than ten
                        // characters makes Substring throw, so such a folder ends up false through
                        // the catch.
                        if ("\\\\FILESITE" == sReserved || "\\\\MAILSITE" == sReserved) {
                            rslt = false;
                        }
                    } 
                }
            }
            catch (Exception e)
            {
                
                rslt = false;
                Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace,
                        "Connect.GetMarkedFolderEnabledStatus");
            }
            return rslt;
        }

        #region Handlers

        /// <summary>
        /// Debounce timestamp shared by OnShowFolderContentsClick and
        /// OnActionShowContentsButtonClicked; it is refreshed when a click finishes, so a click
        /// within 100 ms of the previous one's end is ignored by either handler.
        /// </summary>
        private DateTime dtShowFolderContents = DateTime.Now;
        /// <summary>
        /// Resolves the DMS folder linked to oCurrentContextFolder and sends its ObjectID with
        /// WM_COPYDATA to a hidden window found by class and title; when no folder is found, the
        /// return code is explained to the user instead. The context folder is released and the
        /// field cleared in finally, so the field must be set again before every call.
        /// </summary>
        private void OnShowFolderContentsClick(Microsoft.Office.Core.CommandBarButton Sender, 
            ref bool CancelDefault)
        {
            IManFolder pIManFolder = null;
            try {
                // Example: if the previous click finished at 12:00:00.000, a click at 12:00:00.080
                // fails this test, because 100 ms later is not earlier than now, and does nothing,
                // while one at 12:00:00.150 proceeds.
                if (dtShowFolderContents.AddMilliseconds(100) < DateTime.Now) {
                    Cursor.Current = Cursors.WaitCursor;
                    string sDatabaseName = "";

                    // sDatabaseName starts empty and is forwarded unchanged to GetDatabase inside
                    // GetIManFolderForOutlookFolder.
                    GetMarkedFolderRetCode eCode = GetIManFolderForOutlookFolder(ref oCurrentContextFolder, ref sDatabaseName,
                        ref pIManFolder);
                    if (null == pIManFolder) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to get iManFolder for this Outlook folder",
                            "Connect.OnShowFolderContentsClick");
                        ProcessMarkedFolderReturnCode(eCode, ref oCurrentContextFolder);
                    }
                    else {
                        string sMoniker = pIManFolder.ObjectID;
                        if (String.Empty == sMoniker) {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to get moniker",
                                "Connect.OnShowFolderContentsClick");
                        }
                        else {
                            // cbData is the moniker's byte count in the system default ANSI code
                            // page plus one for a terminating null, e.g. a 20-character ASCII
                            // moniker gives 21.
                            byte[] msgBytes = System.Text.Encoding.Default.GetBytes(sMoniker);
                            int msgLength = msgBytes.Length;

                            NativeMethods.COPYDATASTRUCT cds;

                            cds.dwData = (IntPtr)(101);
                            cds.lpData = sMoniker;
                            cds.cbData = msgLength + 1;

                            // If the receiving window does not exist the moniker is not delivered
                            // and only a verbose log line records it.
                            IntPtr ipSendTo = NativeMethods.FindWindow("NRTWindow", "NRTMSGHiddenWin");
                            if (IntPtr.Zero == ipSendTo) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to find NRTMSGHiddenWin",
                                    "Connect.OnShowFolderContentsClick");
                            }
                            else {
                                // SendMessage waits until the receiving window has processed
                                // WM_COPYDATA, so the structure only needs to stay valid for the
                                // duration of this call.
                                NativeMethods.SendMessage((int)ipSendTo, NativeMethods.WM_COPYDATA, 0, ref cds);
                            }
                        }
                    } //end of if (null == pIManFolder)
                }
            }
            catch (Exception e) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace,
                    "Connect.OnShowFolderContentsClick");
            }
            finally {
                // The release, the cursor reset and the timestamp update share one try whose
                // errors are ignored.
                try {
                    if ((object)oCurrentContextFolder != null) {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oCurrentContextFolder);
                        oCurrentContextFolder = null;
                    }
                    Cursor.Current = Cursors.Default;
                    dtShowFolderContents = DateTime.Now;
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Debounce timestamp for Go To, shared by OnGoToFolderClick and OnActionGoToButtonClicked
        /// and refreshed in their finally blocks.
        /// </summary>
        private DateTime dtGoToFolder = DateTime.Now;
        /// <summary>
        /// Navigates to the DMS folder linked to oCurrentContextFolder: in EMDeskSite mode by
        /// launching IwlProtocol.exe with an iwl: argument, otherwise through a COM ribbon-link
        /// object chosen by Outlook version. Unresolved folders go to
        /// ProcessMarkedFolderReturnCode. Only pIManFolder is released here; oCurrentContextFolder
        /// is left as it is.
        /// </summary>
        private void OnGoToFolderClick(Microsoft.Office.Core.CommandBarButton Sender, ref bool CancelDefault)
        {
            EMMPanel.Debug.Log.Add(LogType.Error, "***Begin OnGoToFolderClick()", "Connect.OnGoToFolderClick");

            IManFolder pIManFolder = null;
            try {
                if (dtGoToFolder.AddMilliseconds(100) < DateTime.Now) {
                    EMMPanel.Debug.Log.Add(LogType.Error, "Within 100 milli seconds...", "Connect.OnGoToFolderClick");
                    Cursor.Current = Cursors.WaitCursor;

                    string sDatabaseName = "";

                        GetMarkedFolderRetCode eCode = GetIManFolderForOutlookFolder(ref oCurrentContextFolder, ref sDatabaseName,
                            ref pIManFolder);
                        if (null != pIManFolder) {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Found linked folder - " + pIManFolder.Name, "Connect.OnGoToFolderClick");

                            if (IsEMDeskSite) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "EMDeskSite", "Connect.OnGoToFolderClick");

                                // Example: an empty sDatabaseName, database ACTIVE and FolderID 42
                                // give "iwl:dms=&database=ACTIVE&folder=42".
                                string sArguments = string.Format("iwl:dms={0}&database={1}&folder={2}",
                                    sDatabaseName, pIManFolder.Database.Name, pIManFolder.FolderID);
                                string exePath = registry.WorksiteInstallPath + "IwlProtocol.exe";

                                System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo();
                                procStartInfo.FileName = exePath;
                                procStartInfo.Arguments = sArguments;
                                procStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                                // UseShellExecute starts the executable through the shell so the
                                // requested maximized window style is applied.
                                procStartInfo.UseShellExecute = true;

                                EMMPanel.Debug.Log.Add(LogType.Verbose, "Launching " + exePath + " with " + sArguments,
                                    "Connect.OnGoToFolderClick");
                                System.Diagnostics.Process proc = System.Diagnostics.Process.Start(procStartInfo);
                            }
                            else
                            {
                                // Major version 14 uses one link class; every other version,
                                // including 15 and 16, takes the other branch, although its log
                                // text names an older version.
                                if (14 == Version) {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Outlook version is 2010", "Connect.OnGoToFolderClick");
                                    Interop.imFileSite.imFileSiteRibbonLink oRibbonLink =
                                        new Interop.imFileSite.imFileSiteRibbonLink();
                                    oRibbonLink.GoToLocation(pIManFolder);
                                }
                                else {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Outlook version is 2007", "Connect.OnGoToFolderClick");
                                    Interop.NRTExchLib.NRTExchIWRibbonLink oNRTExchIWRibbonLink =
                                        new Interop.NRTExchLib.NRTExchIWRibbonLink();

                                    oNRTExchIWRibbonLink.GoToLocation(pIManFolder);
                                }
                            }
                        }
                        else {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Run ProcessMarkedFolderReturnCode", "Connect.OnGoToFolderClick");
                            ProcessMarkedFolderReturnCode(eCode, ref oCurrentContextFolder);
                        } //end of if (null != pIManfolder)
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.OnGoToFolderClick");
            }
            finally {
                if (null != pIManFolder) {
                    Marshal.ReleaseComObject(pIManFolder);
                    pIManFolder = null;
                }

                Cursor.Current = Cursors.Default;

                dtGoToFolder = DateTime.Now;
            }

            EMMPanel.Debug.Log.Add(LogType.Error, "***End OnGoToFolderClick()", "Connect.OnGoToFolderClick");
        }

        /// <summary>
        /// Turns a failed lookup code into a message box. For no access, invalid and missing
        /// mappings, a Yes/No box offering to relink appears only when IsFolderLinkable allows it,
        /// and Yes opens ShowLinkToWorkSiteDlg; otherwise an OK box is shown and neither branch
        /// runs. eUnknownError, eNone and eSuccess show nothing, and any exception, such as a null
        /// Folder, is only logged.
        /// </summary>
        private void ProcessMarkedFolderReturnCode(GetMarkedFolderRetCode eCode, ref Outlook.MAPIFolder Folder)
        {
            try {
                string folderName = Folder.Name;
                switch (eCode) {
                    case GetMarkedFolderRetCode.eNoAccess:
                        string strResult = WorkSiteEmailManagement.Properties.Resources.InSufficientPermissionToViewWorkSiteFolder;
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        if (IsFolderLinkable(ref Folder)) {
                            string temp = string.Format(WorkSiteEmailManagement.Properties.Resources.WouldYouReLinkToADifferentWSFolder, folderName);
                            strResult = strResult + "\n" + temp;
                            buttons = MessageBoxButtons.YesNo;
                        }

                        DialogResult result = MessageBox.Show(strResult, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, buttons);
                        if (DialogResult.Yes == result) {
                            ShowLinkToWorkSiteDlg(ref Folder);
                        }
                        break;
                    // For an invalid mapping the No answer also strips the suffix from the Outlook
                    // folder name, so the folder stops looking linked; OK is neither Yes nor No
                    // and changes nothing.
                    case GetMarkedFolderRetCode.eInvalidMapping:
                        string strResult1 = string.Format(WorkSiteEmailManagement.Properties.Resources.FolderNotMappedToWS, folderName);
                        buttons = MessageBoxButtons.OK;
                        if (IsFolderLinkable(ref Folder)) {
                            string temp = string.Format(WorkSiteEmailManagement.Properties.Resources.LinkNewFolderWithWorkSiteFolderMessage, folderName);
                            strResult1 += temp;
                            buttons = MessageBoxButtons.YesNo;
                        }

                        result = MessageBox.Show(strResult1, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, buttons);
                        if (DialogResult.Yes == result) {
                            ShowLinkToWorkSiteDlg(ref Folder);
                        }
                        else if (DialogResult.No == result) {
                            RemoveOutlookFolderSuffix(ref Folder);
                        }
                        break;
                    // The no-mapping text gets the no-permission text and the relink question
                    // appended only when the folder is linkable; otherwise only the mapping
                    // message is shown with OK.
                    case GetMarkedFolderRetCode.eNoMapping:
                        string strResult2 = string.Format(WorkSiteEmailManagement.Properties.Resources.MappingInNotValid, folderName);
                        buttons = MessageBoxButtons.OK;
                        if (IsFolderLinkable(ref Folder)) {
                            strResult2 += WorkSiteEmailManagement.Properties.Resources.Or;
                            string strResultAccess = WorkSiteEmailManagement.Properties.Resources.InSufficientPermissionToViewWorkSiteFolder;
                            strResult2 += strResultAccess;
                            string strResultError = string.Format(WorkSiteEmailManagement.Properties.Resources.WouldYouReLinkToADifferentWSFolder, folderName);
                            strResult2 += strResultError;
                            buttons = MessageBoxButtons.YesNo;
                        }

                        result = MessageBox.Show(strResult2, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, buttons);
                        if (DialogResult.Yes == result) {
                            ShowLinkToWorkSiteDlg(ref Folder);
                        }
                        break;
                    case GetMarkedFolderRetCode.eUnknownError:
                        break;
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace,
                    "Connect.ProcessMarkedFolderReturnCode");
            }
        }

        /// <summary>
        /// Re-opens the folder from its entry and store IDs and tests whether its current name
        /// contains folderSuffix, ignoring case; a failed lookup or a null application returns
        /// false.
        /// </summary>
        protected bool IsOutlookFolderSuffixExists(string folderEntryID, string storeID) {
            bool rslt = false;
            try {
                if (null != applicationObject) {
                    Outlook.NameSpace oApp = applicationObject.GetNamespace("MAPI");
                    if (null != oApp) {
                        Outlook.MAPIFolder olCurrentFolder = oApp.GetFolderFromID(folderEntryID, storeID);
                        if (null != olCurrentFolder) {
                            string outlookFolderName = olCurrentFolder.Name;
                            int index = outlookFolderName.IndexOf(folderSuffix, StringComparison.OrdinalIgnoreCase);
                            if (index >= 0) {
                                rslt = true;
                            }
                        }
                    }
                }
            }
            catch {
                rslt = false;
            }

            return rslt;
        }

        /// <summary>
        /// Searches every DMS database that supports EM folder mappings for a mapping of
        /// folderEntryID. Each mapping whose DMS folder can be read adds its database name, full
        /// folder path, owner and TagData at the same index of four parallel lists, which are
        /// recreated on every call; folderMapping ends as the last one found and the result is true
        /// when at least one was found. With several mappings a picker dialog lets the user choose,
        /// and the wait cursor is restored in finally.
        /// </summary>
        private bool EnumerateFolderMappings(ref Outlook.MAPIFolder olFolder, string folderEntryID,
            ref IEMFolderMapping folderMapping) {
            Cursor cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            bool rslt = false;
            int iCount = 0;
            // td is cleared first and, after the loop, holds the TagData of the last usable
            // mapping, or null if none was found.
            td = null;
            try {
                FolderMappingsForm frmFolderMapping = new FolderMappingsForm();
                // The dialog is initialized with the folderName field, which
                // exchMailStore_OnFolderCreated sets, not with olFolder's own name.
                frmFolderMapping.Initialize(folderName, this.DMS, folderEntryID, null);

                _arrDatabase = new ArrayList();
                _arrFolderPath = new ArrayList();
                _arrLinkOwner = new ArrayList();
                _arrTagData = new ArrayList();

                EMMPanel.Debug.Log.Add(LogType.Verbose, "***Begin EnumerateFolderMappings...", "Connect::EnumerateAndShowFolderMappings");
                if (null != this.DMS) {
                    if (null != Dms.Databases) {
                        if (Dms.Databases.Count > 0) {
                            for (int i = 0; i < Dms.Databases.Count; i++) {
                                IManDatabaseEM pDBEM = Dms.Databases[i] as IManDatabaseEM;
                                IManDatabase pDB = Dms.Databases[i] as IManDatabase;
                                if (null != pDBEM) {
                                    IEMFolderMapping pFM = pDBEM.EMFolderMappingForEMFolder(folderEntryID);
                                    string sDB = "";
                                    string sFolderPath = "";
                                    string sUserID = "";
                                    
                                    if (null != pFM) {
                                        // iCount counts every mapping returned, while rslt becomes
                                        // true only for mappings whose DMS folder is non-null, so
                                        // the two can disagree when a folder cannot be read.
                                        iCount++;
                                        IManDocumentFolder pIMDF = (IManDocumentFolder)pFM.Folder;
                                        if (null != pIMDF) {
                                            sDB = pFM.Database.Name;
                                            string sContainerName = FolderMapping.getDmsContainerName(pIMDF);
                                            sFolderPath = FolderMapping.CreateFullFolderPath(pIMDF);
                                            sUserID = pFM.UserID;

                                            _arrDatabase.Add(sDB);
                                            _arrFolderPath.Add(sFolderPath);
                                            _arrLinkOwner.Add(sUserID);

                                            td = new FileToWorkSiteTabPage.TagData();
                                            td.database = pFM.Database as IManDatabaseEM;
                                            td.folderMap = pFM;
                                            folderMapping = pFM;
                                            _arrTagData.Add(td);
                                            rslt = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Any mapping, even one without a readable folder, makes sure the Outlook folder
                // carries the suffix; olFolder supplies the store ID even when folderEntryID is a
                // public-folder entry ID.
                if (iCount >= 1) {
                    if (!IsOutlookFolderSuffixExists(folderEntryID, olFolder.StoreID)) {
                        AppendOutlookFolderSuffix(folderEntryID, olFolder.StoreID);
                    }
                }
                // Example: the same folder mapped in two databases gives iCount 2, so the dialog
                // lists both rows and folderMapping is replaced by the chosen one; OK and Cancel
                // make the same call, so the dialog's current selection is used either way.
                if (iCount > 1) {
                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Multiple folder mappings exists...Show ALL mappings...", 
                        "Connect::EnumerateAndShowFolderMappings");
                    frmFolderMapping.InsertFolderLocations(_arrDatabase, _arrFolderPath, _arrLinkOwner, _arrTagData);
                    DialogResult result = frmFolderMapping.ShowDialog();
                    if (result == DialogResult.OK) {
                        frmFolderMapping.getSelectedFolderMapping(ref folderMapping);
                    }
                    else {
                        frmFolderMapping.getSelectedFolderMapping(ref folderMapping);
                    }
                }

            EMMPanel.Debug.Log.Add(LogType.Verbose, "***End EnumerateFolderMappings...", "Connect::EnumerateAndShowFolderMappings");
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception : " + ex.Message + ex.StackTrace,
                    "Connect::EnumerateFolderMappings");
            }
            finally {
                Cursor.Current = cur;
            }
        
            return rslt;
        }

        /// <summary>
        /// Renames the folder found by entry and store ID to FOLDER_SUFFIX_FORMAT applied to its
        /// name and folderSuffix, unless the name already contains the suffix. This containment
        /// test is case-sensitive, while IsOutlookFolderSuffixExists ignores case.
        /// </summary>
        protected void AppendOutlookFolderSuffix(string sEntryID, string sStoreID)
        {
            
            if (null != applicationObject) {
                Outlook.NameSpace oApp = applicationObject.GetNamespace("MAPI");
                if (null != oApp) {
                    Outlook.MAPIFolder olCurrentFolder = oApp.GetFolderFromID(sEntryID, sStoreID);
                    if (null != olCurrentFolder) {
                        string outlookFolderName = olCurrentFolder.Name;
                        if (-1 == outlookFolderName.IndexOf(folderSuffix)) {
                            olCurrentFolder.Name = string.Format(DalvaVel.Constants.FOLDER_SUFFIX_FORMAT,
                                olCurrentFolder.Name, folderSuffix);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cuts the folder name at the first case-insensitive occurrence of folderSuffix and trims
        /// it, dropping the suffix and anything after it: with suffix X, "Smith X" becomes "Smith".
        /// On Outlook 14 or later the custom folder icon is reset by passing null to SetCustomIcon;
        /// the version is parsed again from the live Version string, not taken from _version.
        /// </summary>
        private void RemoveOutlookFolderSuffix(ref Outlook.MAPIFolder Folder)
        {
            Outlook.NameSpace oApp = OutlookApplicationObject.GetNamespace("MAPI");
            if (null != oApp) {
                Outlook.MAPIFolder olCurrentFolder = oApp.GetFolderFromID(Folder.EntryID, Folder.StoreID);
                if (null != olCurrentFolder) {
                    string outlookFolderName = olCurrentFolder.Name;
                    int index = outlookFolderName.IndexOf(folderSuffix, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0) {
                        string trimmedFolderName = outlookFolderName.Substring(0, index);
                        olCurrentFolder.Name = trimmedFolderName.Trim();

                        string strOVer = OutlookApplicationObject.Version;
                        if (strOVer != "") {
                            string sVer = strOVer.Substring(0, strOVer.IndexOf('.'));
                            Int32 outlookVersion = Convert.ToInt32(sVer);
                            if (outlookVersion >= 14) {
                                olCurrentFolder.SetCustomIcon(null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the link dialog for an existing folder. The credentials, server URL and
        /// folderSuffix fields are passed by ref, so the dialog can change them for all later
        /// operations of this instance.
        /// </summary>
        private void ShowLinkToWorkSiteDlg(ref Outlook.MAPIFolder Folder) {
            try {
                FileToWorkSiteOptions FtoWSDlg = 
                    new FileToWorkSiteOptions(this, ref registry,
                    registry.getShowToFromExternalPartiesOption(),
                    ref applicationObject, Folder.Name, Folder.EntryID, Folder.Store.StoreID, 
                    this.DMS, Log, ref worksiteUserName, ref worksitePassword, 
                    ref emServerURL, ref folderSuffix, registry.getEMMInstallationPath());
                FtoWSDlg.ShowDialog();
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace,
                    "Connect.LinkFolderToWorkSite");
            }
        }

        /// <summary>
        /// A cheap name test comes first: only names containing folderSuffix, compared
        /// case-sensitively here, trigger the full lookup, which counts as mapped only when it
        /// returns eSuccess with a folder; that folder is released at once. The lookup can open the
        /// mapping picker dialog when several mappings exist.
        /// </summary>
        public bool IsMappedFolder(Outlook.MAPIFolder olFolder) {
            bool rslt = false;
            try {
                if (null != olFolder) {
                    string sName = olFolder.Name;
                    if (-1 != sName.IndexOf(folderSuffix)) {
                        string sDatabaseName = "";
                        IManFolder pIManFolder = null;
                        GetMarkedFolderRetCode eCode = GetIManFolderForOutlookFolder(ref olFolder,
                            ref sDatabaseName, ref pIManFolder);
                        if (GetMarkedFolderRetCode.eSuccess == eCode && null != pIManFolder) {
                            rslt = true;
                            Marshal.ReleaseComObject(pIManFolder);
                            pIManFolder = null;
                        }
                    }
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.IsMappedFolder");
            }
            return rslt;
        }

        /// <summary>
        /// Resolves the DMS folder linked to an Outlook folder, raising the result code as each
        /// step succeeds: eNone for an unusable folder, eUnknownError once the folder is valid,
        /// eNoMapping once the database is found, eNoAccess once a mapping exists and eSuccess once
        /// its folder can be read. For the earlier failures it retries by scanning all databases,
        /// first with the entry ID and then with the public-folder entry ID. The caller owns and
        /// must release pIManFolder; the mapping and MAPIEx wrapper are released here.
        /// </summary>
        internal GetMarkedFolderRetCode GetIManFolderForOutlookFolder(ref Outlook.MAPIFolder olFolder, 
            ref string sDatabaseName, ref IManFolder pIManFolder) {
            GetMarkedFolderRetCode rslt = GetMarkedFolderRetCode.eNone;
            IManDatabaseEM pDB = null;
            IEMFolderMapping pFolderMap = null;
            pIManFolder = null;
            Interop.WSMAPIEx.IMAPIExFolder oMAPIExFolder = null;
            try {
                if (null == olFolder || null == olFolder.EntryID ||
                    string.Empty == olFolder.EntryID) {
                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Invalid olFolder value / olFolder entry id is null or empty", 
                        "Connect.GetIManFolderForOutlookFolder");
                }
                else {
                    rslt = GetMarkedFolderRetCode.eUnknownError;
                    // GetDMS(false) returns the cached DMS after the first success. If this line
                    // throws, the catch clears pIManFolder and the code stays eUnknownError
                    // without the fallback scan, which sits inside the same try.
                    pDB = (IManDatabaseEM)GetDMS(false).GetDatabase(sDatabaseName);
                    if (null == pDB) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to get EM Database",
                            "Connect.GetIManFolderForOutlookFolder");
                    }
                    else {
                        rslt = GetMarkedFolderRetCode.eNoMapping;
                        pFolderMap = pDB.EMFolderMappingForEMFolder(olFolder.EntryID);
                        if (null == pFolderMap) {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to get EMFolderMappingForEMFolder",
                                "Connect.GetIManFolderForOutlookFolder");
                        }
                        else {
                            rslt = GetMarkedFolderRetCode.eNoAccess;
                            bool bFolderFound = true;
                            // If reading Folder throws here, the exception is ignored and the read
                            // is repeated below; a second failure reaches the outer catch, leaving
                            // eNoAccess and no folder.
                            try {
                                if (null == pFolderMap.Folder) {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Could not get folder from foldermap",
                                        "Connect.GetIManFolderForOutlookFolder");
                                    bFolderFound = false;
                                }
                            }
                            catch { }

                            if (bFolderFound) {
                                pIManFolder = pFolderMap.Folder;
                                rslt = GetMarkedFolderRetCode.eSuccess;
                            }
                        }
                    }
                }
                // eNoAccess is not retried, so a mapping the user cannot open is reported as such
                // rather than searched for in other databases.
                if (GetMarkedFolderRetCode.eInvalidMapping == rslt ||
                    GetMarkedFolderRetCode.eUnknownError == rslt ||
                    GetMarkedFolderRetCode.eNoMapping == rslt) {

                    string folderEntryID = olFolder.EntryID;
                    // EnumerateFolderMappings may rename the folder with the suffix and show a
                    // picker, so a lookup can change the Outlook folder and ask for user input.
                    if (EnumerateFolderMappings(ref olFolder, folderEntryID, ref pFolderMap)) {
                        pIManFolder = pFolderMap.Folder;
                        rslt = GetMarkedFolderRetCode.eSuccess;
                    }

                    if (null == pIManFolder) {
                        object obj = olFolder.MAPIOBJECT;
                        if (null != obj) {
                            oMAPIExFolder = new Interop.WSMAPIEx.MAPIExFolder();
                            oMAPIExFolder.MAPIOBJECT = obj;

                            // The second attempt uses the public-folder entry ID that the MAPIEx
                            // wrapper reports for the folder's MAPIOBJECT.
                            folderEntryID = oMAPIExFolder.PublicFolderEntryId;
                            if (EnumerateFolderMappings(ref olFolder, folderEntryID, ref pFolderMap)) {
                                pIManFolder = pFolderMap.Folder;
                                rslt = GetMarkedFolderRetCode.eSuccess;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                pIManFolder = null;
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception : " + ex.Message + ex.StackTrace,
                    "Connect.GetIManFolderForOutlookFolder");
            }
            finally {
                // pFolderMap is released even after success; pIManFolder was read from it
                // beforehand and is released by the caller. The MAPIEx wrapper is detached from
                // the MAPI object before its own release.
                if (null != pFolderMap) {
                    Marshal.ReleaseComObject(pFolderMap);
                    pFolderMap = null;
                }
                if (null != oMAPIExFolder) {
                    oMAPIExFolder.Detach();
                    Marshal.ReleaseComObject(oMAPIExFolder);
                    oMAPIExFolder = null;
                }
            }

            return rslt;
        }

        /// <summary>
        /// Runs only in EMDeskSite mode and only while neither forms-installed flag is set in the
        /// registry. A return of 9 sets FormsForEMDeskSiteInstalled so the call is not repeated;
        /// any other code is logged and the install is attempted again next time.
        /// </summary>
        private void InstallCustomForms() {
            try {
                if (IsEMDeskSite) {
                    if (!registry.FormsForFileSiteInstalled &&
                        !registry.FormsForEMDeskSiteInstalled) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Starting to install forms", "Connect.InstallCustomForms");

                        int eExitCode = RegisterForms(WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                            WorkSiteEmailManagement.Properties.Resources.InstallingCustomForms);

                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Finished installing forms", "Connect.InstallCustomForms");
                        if (9 == eExitCode) {
                            registry.FormsForEMDeskSiteInstalled = true;
                        }
                        else {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to install forms. Exit Code: " + eExitCode,
                                "Connect.InstallCustomForms");
                        }
                    }
                } //end of if(IsEMDeskSite)
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "ERROR: " + ex.Message + " - " + ex.StackTrace,
                    "Connect.InstallCustomForms");
            }
            return;
        }

        #endregion


        /// <summary>
        /// Major Outlook version parsed in OnConnection and 0 before then; it selects registry
        /// paths, ribbon XML edits and is passed to the folder-relationship helpers.
        /// </summary>
        private int _version;
        private static int s_nVersion;
        private static int s_nMinorVersion;
        public void OnBeginShutdown(ref Array custom){}
        /// <summary>
        /// Routes Outlook's ItemSend to an ExplorerWrapper: the toolbar's active explorer id if
        /// non-zero, else the last hash code in HASHCODES. Example: HASHCODES [111, 222] with
        /// active id 0 sends to explorer 222. With no recorded explorers the event goes to the
        /// stand-alone inspector wrapper that the DMS getter creates; Cancel is passed by ref so
        /// the wrapper can stop the send.
        /// </summary>
        private void applicationObject_ItemSend(object Item, ref bool Cancel){
            int explorerId = 0;
            
            if (null != hashCodeExplorer) {
                if ( 0 < HASHCODES.Count ) {
                    explorerId = DalvaVel.FilingToolbar.ActiveExplorerId;
                    if( explorerId == 0 ) {
                        explorerId = (int)HASHCODES[HASHCODES.Count-1];
                    }

                    if( explorerId > 0 ) {
                        if( activeExplorers != null ) {
                            ExplorerWrapper explorer = activeExplorers.getExplorer(explorerId);
                            if( false == (null == explorer) ) {
                                explorer.ItemSend(Item, ref Cancel);
                            }
                        }
                    }
                } else { // this is coming from the stand alone inspector window
                    m_oExplorerWrapperForStandAloneInspector.ItemSend(Item, ref Cancel);
                }
            }
        }

        /// <summary>
        /// Cleans up after an inspector closes: unhooks this handler, drops the wrapper from
        /// activeInspectorItems and, if open-item info was recorded, reopens the stored item by
        /// entry and store ID. For an item that is not new and has one of six filed, queued, sent,
        /// error, forwarded or replied classes, it sets the item's icon property to -1 and saves,
        /// unless any of four archive properties is present. The info entry is then removed.
        /// </summary>
        private void Mail_Item_Closed(object sender, MailItemEventArgs e) {
            try {
                Log.Add(LogType.Verbose, "****Begin Mail_Item_Closed", "Connect::Mail_Item_Closed");
                MailItemWrapper mailItemWrapper = (MailItemWrapper)sender;
                mailItemWrapper.Item_Closed -= new MailItemEventHandler(Mail_Item_Closed);
                activeInspectorItems.Remove(mailItemWrapper.HashCode);
                // openMailItemObjects uses the same hash code the wrapper passes in the event
                // args; a Hashtable returns null for a missing key, which skips both the icon
                // reset and the removal.
                MailItemInfo itemInfo = (MailItemInfo)openMailItemObjects[e.HashCode];
                if (null != itemInfo) {
                    if (null != mailItemWrapper.MailItem && !mailItemWrapper.NewEmail &&
                        mailItemWrapper.MessageClass.Contains("IPM.Note.WorkSite.Ems") && null != applicationObject) {
                        // The item is reopened from the stored entry and store IDs, so the
                        // property change and Save act on the stored message.
                        object item = applicationObject.Session.GetItemFromID(itemInfo.MailItemEntryID, itemInfo.StoreId);
                        if (item is Outlook.MailItem) {
                            Outlook.MailItem olMailItem = (Outlook.MailItem)item;
                            string sMessageClass = olMailItem.MessageClass;
                            Log.Add(LogType.Verbose, "Message Class: " + sMessageClass, "Connect.Mail_Item_Closed");
                            if (sMessageClass.Equals(WorkSiteMessageClasses.Filed, StringComparison.OrdinalIgnoreCase) ||
                                sMessageClass.Equals(WorkSiteMessageClasses.Queued, StringComparison.OrdinalIgnoreCase) ||
                                sMessageClass.Equals(WorkSiteMessageClasses.Sent, StringComparison.OrdinalIgnoreCase) ||
                                sMessageClass.Equals(WorkSiteMessageClasses.Error, StringComparison.OrdinalIgnoreCase) ||
                                sMessageClass.Equals(WorkSiteMessageClasses.FiledForwarded, StringComparison.OrdinalIgnoreCase) ||
                                sMessageClass.Equals(WorkSiteMessageClasses.FiledReplied, StringComparison.OrdinalIgnoreCase)) {
                                // Each property is probed only when all earlier ones were missing;
                                // PropertyAccessor.GetProperty throws for an absent property, so
                                // each read has its own catch that turns the failure into null.
                                object archivedDate = null;
                                object archiveID = null;
                                object savesetID = null;
                                object cachedDate = null;
                                Outlook.PropertyAccessor propertyAccessor = olMailItem.PropertyAccessor;
                                string sArchivedDate = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archived Date";
                                string sArchiveID = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archive ID";
                                string sSavesetID = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Saveset ID";
                                string sCachedDate = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Offline Vault Cached Date";
                                try {
                                    archivedDate = propertyAccessor.GetProperty(sArchivedDate);
                                }
                                catch {
                                    archivedDate = null;
                                    Log.Add(LogType.Verbose, "Could not find Enterprise Vault Archived Date", "Connect.Mail_Item_Closed");
                                }
                                if (null == archivedDate) {
                                    try {
                                        archiveID = propertyAccessor.GetProperty(sArchiveID);
                                    }
                                    catch {
                                        archiveID = null;
                                        Log.Add(LogType.Verbose, "Could not find Enterprise Vault Archive ID", "Connect.Mail_Item_Closed");
                                    }
                                }
                                if (null == archivedDate && null == archiveID) {
                                    try {
                                        savesetID = propertyAccessor.GetProperty(sSavesetID);
                                    }
                                    catch {
                                        savesetID = null;
                                        Log.Add(LogType.Verbose, "Could not find Enterprise Vault Saveset ID", "Connect.Mail_Item_Closed");
                                    }
                                }
                                if (null == archivedDate && null == archiveID && null == savesetID) {
                                    try {
                                        cachedDate = propertyAccessor.GetProperty(sCachedDate);
                                    }
                                    catch {
                                        cachedDate = null;
                                        Log.Add(LogType.Verbose, "Could not find Enterprise Vault Offline Vault Cached Date", "Connect.Mail_Item_Closed");
                                    }
                                }
                                // Only when none of the four properties exists is the property set
                                // to -1 and the item saved; a single present property skips the
                                // change.
                                if (null == archivedDate && null == archiveID && null == savesetID && null == cachedDate) {
                                    string sIconIndex = "http://schemas.microsoft.com/mapi/proptag/0x10800003";
                                    Outlook.PropertyAccessor iconAccessor = olMailItem.PropertyAccessor;
                                    if (null != iconAccessor) {
                                        Log.Add(LogType.Verbose, "Setting icon index to -1", "Connect.Mail_Item_Closed");
                                        iconAccessor.SetProperty(sIconIndex, -1);
                                        olMailItem.Save();
                                        Log.Add(LogType.Verbose, "Done setting icon index to -1", "Connect.Mail_Item_Closed");
                                    }
                                }
                                else {
                                    Log.Add(LogType.Verbose, "Found Enterprise Vault custom property. Skip setting icon index", "Connect.Mail_Item_Closed");
                                }
                            }
                        }
                    }
                    openMailItemObjects.Remove(e.HashCode);
                }
                mailItemWrapper = null;
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "ERROR: Connect.Mail_Item_Closed - " + ex.Message + "-" + ex.StackTrace, "Connect");
            }
            Log.Add(LogType.Verbose, "****END Mail_Item_Closed", "Connect::Mail_Item_Closed");
        }

        /// <summary>
        /// Tracks each new inspector that shows a mail item. It records the entry and store IDs in
        /// openMailItemObjects under the item's hash code, creates a MailItemWrapper hooked to
        /// Mail_Item_Closed and adds it to activeInspectorItems. A duplicate hash code makes
        /// Hashtable.Add throw, and the inner catches keep that from stopping the remaining steps.
        /// </summary>
        private void Inspectors_NewInspector(Outlook.Inspector Inspector) {
            try {
                Cursor.Current = Cursors.WaitCursor;
                Log.Add(LogType.Verbose, "Inspectors_NewInspector event fired@@@@@", "Connect");
                Outlook.MailItem olMailItem = null;
                object currentItem = Inspector.CurrentItem;
                if (currentItem is Outlook.MailItem) {
                    olMailItem = currentItem as Outlook.MailItem;
                }
                if (null != olMailItem) {
                    Outlook.MAPIFolder parentFolder = null;
                    try {
                        // An item without EntryID has never been saved; unless the Outbox is
                        // selected, the IDs of the single selected explorer item are recorded
                        // instead, and nothing is recorded when the selection count is not one.
                        if (null == olMailItem.EntryID &&
                            !Utilities.IsOutlookSpecialFolderSelected(ref applicationObject, Outlook.OlDefaultFolders.olFolderOutbox)) {
                            Outlook.Explorer oExplorer = olMailItem.Application.ActiveExplorer();
                            if (null != oExplorer && null != oExplorer.Selection && 1 == oExplorer.Selection.Count) {
                                // A selected item that is not a MailItem makes this cast throw;
                                // the inner catch logs it and the wrapper is still created.
                                Outlook.MailItem selectedItem = (Outlook.MailItem)oExplorer.Selection[1];
                                parentFolder = (Outlook.MAPIFolder)selectedItem.Parent;
                                if (null != parentFolder) {
                                    MailItemInfo itemInfo = new MailItemInfo();
                                    itemInfo.MailItemEntryID = selectedItem.EntryID;
                                    itemInfo.StoreId = parentFolder.StoreID;
                                    openMailItemObjects.Add(olMailItem.GetHashCode(), itemInfo);
                                }
                            }
                            else {
                                Log.Add(LogType.Verbose, "Inspectors_NewInspector - Explorer Selection is not a mailItem.", "Connect");
                            }
                        }
                        else {
                            parentFolder = (Outlook.MAPIFolder)olMailItem.Parent;
                            if (null != parentFolder) {
                                MailItemInfo itemInfo = new MailItemInfo();
                                itemInfo.MailItemEntryID = olMailItem.EntryID;
                                itemInfo.StoreId = parentFolder.StoreID;
                                openMailItemObjects.Add(olMailItem.GetHashCode(), itemInfo);
                            }
                        }
                    }
                    catch (Exception ex2) {
                        Log.Add(LogType.Error, "ERROR: Inspectors_NewInspector2 - " + ex2.Message + "-" + ex2.StackTrace, "Connect");
                    }
                    MailHandler mMail = new MailHandler(false, EMMPanel.Debug.Log, olMailItem);
                    // Returns the moniker of the DMS folder the item was opened from, or empty,
                    // and records it with the conversation index for later lookups.
                    string sOpenedFromLocation = AddEmailsOpenedFromWorkSite(ref mMail);
                    MailItemWrapper mailItemWrapper = new MailItemWrapper(Inspector, registry, applicationObject, Log,
                        this.DMS, mMail.FullConversationalIndex, sOpenedFromLocation);
                    mailItemWrapper.Item_Closed += new MailItemEventHandler(Mail_Item_Closed);
                    try {
                        activeInspectorItems.Add(mailItemWrapper.HashCode, mailItemWrapper);
                    }
                    catch { }
                    // In EMDeskSite mode the five item-related ribbon controls are invalidated so
                    // their callbacks run again for the new inspector.
                    if (IsEMDeskSite) {
                        RefreshRibbonControls();
                    }
                }
                else {
                    Log.Add(LogType.Verbose, "Inspectors_NewInspector - Item is not a mailItem.", "Connect");
                }
                // Releases the CurrentItem reference obtained above; a failed release is ignored.
                try {
                    if (null != currentItem) {
                        Marshal.ReleaseComObject(currentItem);
                        currentItem = null;
                    }
                }
                catch { }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "ERROR: Inspectors_NewInspector - " + ex.Message + "-" + ex.StackTrace, "Connect");
            }
            // Placed after the outer catch so the wait cursor is reset even when handling failed.
            Cursor.Current = Cursors.Default;
            Log.Add(LogType.Verbose, "Inspectors_NewInspector event handler end@@@@@", "Connect");
        }

        /// <summary>
        /// Records that an item was opened from a DMS folder. The key joins the full conversation
        /// index and the folder moniker with '^', e.g. index 01AB and moniker M1 give "01AB^M1";
        /// the value is always empty, so the table acts as a set and duplicates are skipped. The
        /// moniker is returned even when the conversation index is empty and nothing is stored.
        /// </summary>
        internal static string AddEmailsOpenedFromWorkSite(ref MailHandler oMail) {
            string rslt = string.Empty;
            try {
                rslt = oMail.OpenedFromWorkSiteFolder;
                if (!string.IsNullOrEmpty(rslt)) {
                    string sConversationIndex = oMail.FullConversationalIndex;
                    if (!string.IsNullOrEmpty(sConversationIndex)) {
                        string sKey = sConversationIndex + "^" + rslt;
                        if (!EmailsOpenedFromFileSite.ContainsKey(sKey)) {
                            EmailsOpenedFromFileSite.Add(sKey, string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.AddEmailsOpenedFromWorkSite");
            }
            return rslt;
        }

        /// <summary>
        /// Removes the pair added by AddEmailsOpenedFromWorkSite and deletes the registry value
        /// named by the conversation index under the user's open-objects cache key. DeleteValue
        /// throws when that value does not exist; the table entry is already gone by then and the
        /// exception is only logged.
        /// </summary>
        internal static void RemoveEmailOpenedFromWorkSite(string sFullConversationIndex, string sOpenedFromFolderMoniker) {
            try {
                if (!string.IsNullOrEmpty(sFullConversationIndex) && !string.IsNullOrEmpty(sOpenedFromFolderMoniker)) {
                    string sKey = sFullConversationIndex + "^" + sOpenedFromFolderMoniker;
                    if (EmailsOpenedFromFileSite.ContainsKey(sKey)) {
                        EmailsOpenedFromFileSite.Remove(sKey);
                    }
                    RegistryKey cache = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\FileSite\OpenObjectsCache", true);
                    if (null != cache) {
                        cache.DeleteValue(sFullConversationIndex);
                        cache.Close();
                    }
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.RemoveEmailOpenedFromWorkSite");
            }
        }

        /// <summary>
        /// Finds the folder moniker recorded for a mail item by comparing conversation indexes.
        /// Sent items must match a stored index exactly, ignoring case; unsent items match when a
        /// stored index is a prefix of theirs, as a later message in a conversation extends the
        /// earlier index. Example: stored key "AB12^M1" and an unsent item with index AB12CD34
        /// return M1. Every key is checked and the last match in table order wins.
        /// </summary>
        internal static string GetOpenedFromWorkSiteMoniker(Outlook.MailItem olMailItem) {
            string rslt = string.Empty;
            try {
                MailHandler mMail = new MailHandler(false, EMMPanel.Debug.Log, olMailItem);
                string sConversationIndex = mMail.FullConversationalIndex;
                foreach (string sKey in EmailsOpenedFromFileSite.Keys) {
                    string[] arrParts = sKey.Split("^".ToCharArray());
                    if (string.IsNullOrEmpty(arrParts[0])) {
                        continue;
                    }

                    bool bMatch;
                    if (olMailItem.Sent) {
                        bMatch = 0 == string.Compare(arrParts[0], sConversationIndex, true);
                    }
                    else {
                        string sPrefix = arrParts[0];
                        bMatch = sConversationIndex.Length >= sPrefix.Length &&
                            0 == string.Compare(sConversationIndex.Substring(0, sPrefix.Length), sPrefix, true);
                    }

                    if (bMatch && !string.IsNullOrEmpty(arrParts[1])) {
                        rslt = arrParts[1];
                    }
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.GetOpenedFromWorkSiteMoniker");
            }
            return rslt;
        }

        /// <summary>
        /// Asks Office to re-query the callbacks of five controls by ID; does nothing until
        /// Ribbon_OnLoad has stored the ribbon.
        /// </summary>
        private void RefreshRibbonControls() {
            try {
                if (null != m_Ribbon) {
                    string[] arrControls = new string[] { "Attachment", "AttchMenu", "Properties", "WhereFiled", "EditMessage" };
                    for (int i = 0; i < arrControls.Length; i++) {
                        m_Ribbon.InvalidateControl(arrControls[i]);
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace, "EMM.Connect.RefreshRibbonControls");
            }
        }

        /// <summary>
        /// Reacts to a folder move that follows the delete command, since Outlook deletes a folder
        /// by moving it to Deleted Items. When the new parent's name equals the Deleted Items
        /// folder name, the folder's DMS link is cleared and its subfolders unmapped. If nothing
        /// was cleared, no mapping is found and the name still carries the suffix, the suffix is
        /// removed, after a warning when the prompt setting is above zero. The flag is reset at the
        /// end.
        /// </summary>
        private void exchMailStore_OnFolderMovedEx(string EntryID, string OldParentEntryId, string NewParentEntryID) {
            try {
                if (!_deleteFolderAction) {
                    return;
                }
                // Read before the move is examined; 0 only logs here and later suppresses the
                // broken-link warning.
                int nShowPrompt = RegistryHandler.getShowPromptOnFolderDelete();
                if (0 == nShowPrompt) {
                    Log.Add(LogType.Verbose, "ShowWarningMessageOnFolderDelete is 0", "exchMailStore_OnFolderMovedEx");
                }
                string sRDOEntryID = "";
                Redemption.RDOFolder2 rdoFolder = null;
                try {
                    // The folder is also opened through the Redemption session so its EntryID can
                    // be passed alongside the event's ID; a failure leaves rdoFolder null and
                    // sRDOEntryID empty.
                    rdoFolder = (Redemption.RDOFolder2)m_rdoSession.GetFolderFromID(EntryID, Redemption.rdoFlagIcon.olNoFlagIcon, Type.Missing);
                }
                catch { }
                if (null != rdoFolder) {
                    sRDOEntryID = rdoFolder.EntryID;
                }
                bool bCleared = false;
                string sStoreID = "";
                Outlook.MAPIFolder olFolder = m_namespace.GetFolderFromID(EntryID, Type.Missing);
                // The new parent is looked up in the captured store, while the moved folder itself
                // is looked up without a store ID.
                Outlook.MAPIFolder olNewParent = m_namespace.GetFolderFromID(NewParentEntryID, m_sInContextStoreID);
                Outlook.MAPIFolder olDeletedItems = m_namespace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDeletedItems);
                // The comparison is by display name, ignoring case, so a move into any folder
                // named like Deleted Items also counts.
                if (0 == string.Compare(olDeletedItems.Name, olNewParent.Name, StringComparison.OrdinalIgnoreCase)) {
                    bool bDelete = true;
                    // Because of the early return at the top, _deleteFolderAction is true here and
                    // bDelete stays true.
                    if (!_deleteFolderAction) {
                        bDelete = false;
                    }
                    sStoreID = olNewParent.StoreID;
                    bCleared = FolderMapping.ClearFolderRelationShip(bDelete, ref applicationObject, this.DMS, ref Log,
                        folderSuffix, ref sStoreID, ref EntryID, ref sRDOEntryID, _version);
                    // Subfolders are unmapped when either the Redemption or the Outlook view of
                    // the folder reports children.
                    if ((null != rdoFolder && null != rdoFolder.Folders && rdoFolder.Folders.Count > 0) ||
                        (null != olFolder && null != olFolder.Folders && olFolder.Folders.Count > 0)) {
                        FolderMapping.UnmapAllSubfolders(this, EntryID, sStoreID, applicationObject, Dms, Log, _version);
                    }
                }
                IEMFolderMapping folderMapping = null;
                // Evaluated left to right: EnumerateFolderMappings runs only when nothing was
                // cleared and may itself add the suffix or open the picker; the suffix test on
                // rdoFolder runs only when no mapping was found.
                if (!bCleared && !EnumerateFolderMappings(ref olNewParent, EntryID, ref folderMapping) &&
                    IsOutlookFolderSuffixExists(ref rdoFolder)) {
                    if (nShowPrompt > 0) {
                        MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.brokenLinkWarningMessage,
                            WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    RemoveOutlookFolderSuffix(ref olFolder);
                }
                _deleteFolderAction = false;
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.ToString(), "Connect.exchMailStore_OnFolderMovedEx");
            }
        }

        /// <summary>
        /// Clears the DMS link of a deleted folder and unmaps its subfolders when it has any.
        /// m_sInContextStoreID starts as an empty string, which is not null, so the first lookup
        /// branch is taken even before any store has been captured.
        /// </summary>
        private void exchMailStore_OnFolderDeleted(string EntryID) {
            try {
                Log.Add(LogType.Verbose, "exchMailStore_OnFolderDeleted begin", "Connect");
                Outlook.MAPIFolder olFolder;
                string sRDOEntryID = "";
                Redemption.RDOFolder2 rdoFolder = null;
                try {
                    rdoFolder = (Redemption.RDOFolder2)m_rdoSession.GetFolderFromID(EntryID, Redemption.rdoFlagIcon.olNoFlagIcon, Type.Missing);
                }
                catch { }
                if (null != rdoFolder) {
                    sRDOEntryID = rdoFolder.EntryID;
                }
                if (null != m_sInContextStoreID) {
                    olFolder = m_namespace.GetFolderFromID(EntryID, m_sInContextStoreID);
                }
                else {
                    olFolder = m_namespace.GetFolderFromID(EntryID, Type.Missing);
                }
                if (null != olFolder) {
                    bool bDelete = true;
                    string sStoreID = olFolder.StoreID;
                    FolderMapping.ClearFolderRelationShip(bDelete, ref applicationObject, this.DMS, ref Log,
                        folderSuffix, ref sStoreID, ref EntryID, ref sRDOEntryID, _version);
                    if ((null != rdoFolder && null != rdoFolder.Folders && rdoFolder.Folders.Count > 0) ||
                        (null != olFolder && null != olFolder.Folders && olFolder.Folders.Count > 0)) {
                        FolderMapping.UnmapAllSubfolders(this, EntryID, sStoreID, applicationObject, Dms, Log, _version);
                    }
                }
                Log.Add(LogType.Verbose, "exchMailStore_OnFolderDeleted end", "Connect");
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.ToString(), "Connect.exchMailStore_OnFolderDeleted");
            }
        }

        /// <summary>
        /// Each new Outlook explorer is wrapped and registered in activeExplorers with the shared
        /// registry and this add-in.
        /// </summary>
        private void Explorers_NewExplorer(Outlook.Explorer Explorer) {
            try {
                activeExplorers.Add(Explorer, registry, this);
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.ToString(), "Connect.Explorers_NewExplorer");
            }
        }

        /// <summary>
        /// Office supplies the custom task pane factory; a null argument keeps any factory already
        /// stored.
        /// </summary>
        public void CTPFactoryAvailable(ICTPFactory CTPFactoryInst) {
            if (null != CTPFactoryInst) {
                m_ctpFactory = CTPFactoryInst;
            }
        }

        /// <summary>
        /// Convenience overload that discards the archive-mailbox flag.
        /// </summary>
        public bool getServerSideFiling() {
            bool bSupportsArchive = false;
            return getServerSideFiling(out bSupportsArchive);
        }

        /// <summary>
        /// Looks through connected DMS sessions for the ServerSideFiling configuration value. Y in
        /// any case or 1 enables it; 2 enables it and also sets WCSSupportsArchiveMailbox; the
        /// first enabling session ends the search, other values let it continue. Example: sessions
        /// reporting 0 then 2 give true with the archive flag set. Any exception, including a null
        /// Value, returns false.
        /// </summary>
        public bool getServerSideFiling(out bool WCSSupportsArchiveMailbox) {
            bool rslt = false;
            WCSSupportsArchiveMailbox = false;
            try {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "Enter getServerSideFiling", "getServerSideFiling");
                if (null != this.DMS && null != Dms.Sessions && Dms.Sessions.Count > 0) {
                    foreach (IManSession session in Dms.Sessions) {
                        if (session.Connected) {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "get configuration data from " + session.ServerName.ToUpper() + "...",
                                "getServerSideFiling");
                            IManAdditionalProperties configData = session.ConfigurationData;
                            if (null != configData) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "check ServerSideFiling key value", "getServerSideFiling");
                                IManAdditionalProperty property = configData.ItemByName("ServerSideFiling");
                                if (null != property) {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "ServerSideFiling: " + property.Value.ToString(), "getServerSideFiling");
                                    if (property.Value.ToUpper() == "Y" || property.Value.Equals("1")) {
                                        rslt = true;
                                        break;
                                    }
                                    if (property.Value.Equals("2")) {
                                        WCSSupportsArchiveMailbox = true;
                                        rslt = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch {
                rslt = false;
            }
            return rslt;
        }

        /// <summary>
        /// Detects a duplicate after a folder is created: using the folderEntryID and
        /// m_sInContextStoreID fields, it looks among the new folder's siblings for one named
        /// FOLDER_SUFFIX_FORMAT of the new name and folderSuffix. If found, the new folder is
        /// deleted and true returned, so creating "Smith" next to the suffixed "Smith" removes the
        /// new one. Errors give false.
        /// </summary>
        protected bool IsOutlookFolderExists() {
            bool rslt = false;
            try {
                Outlook.NameSpace oNamespace = applicationObject.GetNamespace("MAPI");
                if (null != oNamespace) {
                    Outlook.MAPIFolder olCurrentFolder = oNamespace.GetFolderFromID(folderEntryID, m_sInContextStoreID);
                    if (null != olCurrentFolder) {
                        Outlook.MAPIFolder olParentFolder = (Outlook.MAPIFolder)olCurrentFolder.Parent;
                        if (null != olParentFolder) {
                            for (int i = 1; i <= olParentFolder.Folders.Count; i++) {
                                Outlook.MAPIFolder olSibling = olParentFolder.Folders[i];
                                if (null != olSibling) {
                                    string sName = olSibling.Name;
                                    if (sName == string.Format(DalvaVel.Constants.FOLDER_SUFFIX_FORMAT,
                                        olCurrentFolder.Name, folderSuffix)) {
                                        rslt = true;
                                        if (null != oNamespace) {
                                            Outlook.MAPIFolder olNewFolder = oNamespace.GetFolderFromID(folderEntryID, m_sInContextStoreID);
                                            if (null != olNewFolder) {
                                                olNewFolder.Delete();
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) {
            }
            return rslt;
        }

        /// <summary>
        /// Decides whether a name belongs to a built-in folder directly under a store root. The
        /// result starts true; each default folder with another name sets it false, and the first
        /// one with the same name sets it from IsParentRootFolder and ends the loop, while a null
        /// parent leaves it unchanged. So "Inbox" under a mailbox root gives true, and "Inbox"
        /// under Projects or "Clients" anywhere give false. Unavailable defaults are skipped, and
        /// "Rss feeds", ignoring case, always counts as default.
        /// </summary>
        private bool IsDefaultFolderName(string mapiFolderName, Outlook.MAPIFolder folderParent) {
            Log.Add(LogType.Verbose, "**Enter IsDefaultFolderName", "IsDefaultFolderName");
            bool rslt = true;
            Outlook.OlDefaultFolders[] arrDefaultFolders = new Outlook.OlDefaultFolders[] {
                Outlook.OlDefaultFolders.olFolderInbox,
                Outlook.OlDefaultFolders.olFolderDeletedItems,
                Outlook.OlDefaultFolders.olFolderDrafts,
                Outlook.OlDefaultFolders.olFolderJournal,
                Outlook.OlDefaultFolders.olFolderJunk,
                Outlook.OlDefaultFolders.olFolderOutbox,
                Outlook.OlDefaultFolders.olFolderSentMail,
                Outlook.OlDefaultFolders.olFolderCalendar,
                Outlook.OlDefaultFolders.olFolderConflicts,
                Outlook.OlDefaultFolders.olFolderContacts,
                Outlook.OlDefaultFolders.olFolderLocalFailures,
                Outlook.OlDefaultFolders.olFolderNotes,
                Outlook.OlDefaultFolders.olFolderServerFailures,
                Outlook.OlDefaultFolders.olFolderSyncIssues,
                Outlook.OlDefaultFolders.olFolderTasks,
                Outlook.OlDefaultFolders.olPublicFoldersAllPublicFolders
            };
            for (int i = 0; i < arrDefaultFolders.Length; i++) {
                try {
                    Outlook.MAPIFolder olDefaultFolder = null;
                    try {
                        olDefaultFolder = m_namespace.GetDefaultFolder(arrDefaultFolders[i]);
                    }
                    catch {
                        continue;
                    }
                    if (null != olDefaultFolder) {
                        Log.Add(LogType.Verbose, "**IsDefaultFolderName:: " + olDefaultFolder.Name, "IsDefaultFolderName");
                        if (olDefaultFolder.Name != mapiFolderName) {
                            rslt = false;
                        }
                        else if (null != folderParent) {
                            if (!IsParentRootFolder(folderParent.FullFolderPath)) {
                                Log.Add(LogType.Verbose, "**Default folder appears as subfolders:: " + olDefaultFolder.Name, "IsDefaultFolderName");
                                rslt = false;
                            }
                            else {
                                rslt = true;
                            }
                            break;
                        }
                    }
                }
                catch (Exception ex) {
                    Log.Add(LogType.Error, "Error IsDefaultFolderName()\r\n\r\nMessage: " + ex.Message + ex.StackTrace, "Connect.IsDefaultFolderName");
                }
            }
            if (!rslt && 0 == string.Compare(mapiFolderName, "Rss feeds", StringComparison.OrdinalIgnoreCase)) {
                rslt = true;
            }
            Log.Add(LogType.Verbose, "**Exit IsDefaultFolderName", "IsDefaultFolderName");
            return rslt;
        }

        /// <summary>
        /// Compares a full folder path with each top-level folder of the namespace; only an exact,
        /// case-sensitive path match returns true.
        /// </summary>
        private bool IsParentRootFolder(string rootfolderName) {
            bool rslt = false;
            if (null != m_namespace) {
                for (int i = 1; i <= m_namespace.Folders.Count; i++) {
                    Outlook.MAPIFolder olRootFolder = m_namespace.Folders[i];
                    if (null != olRootFolder && olRootFolder.FullFolderPath == rootfolderName) {
                        rslt = true;
                        break;
                    }
                }
            }
            return rslt;
        }

        /// <summary>
        /// Reads the server, user name, password and EM server URL strings from the user's EMM
        /// registry key; a missing key leaves all four null, and a non-string value throws into the
        /// empty catch, leaving the later fields unset.
        /// </summary>
        private void ReadServerSettings() {
            try {
                RegistryKey hkCU = Registry.CurrentUser;
                if (null != hkCU) {
                    RegistryKey settings = hkCU.OpenSubKey(@"SOFTWARE\Jaldenex\WorkSite\8.0\EMM");
                    if (null != settings) {
                        worksiteServer = (string)settings.GetValue("WorkSiteServer");
                        worksiteUserName = (string)settings.GetValue("WorkSiteUserName");
                        worksitePassword = (string)settings.GetValue("WorkSitePassword");
                        emServerURL = (string)settings.GetValue("EMServerURL");
                        settings.Close();
                    }
                    hkCU.Close();
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Creates the Redemption session once and binds it to Outlook's own MAPI session through
        /// MAPIOBJECT, so both work on the same logon; later calls reuse it. A failure is logged,
        /// returns false and is retried on the next call.
        /// </summary>
        internal bool GetRDOSession() {
            bool rslt = false;
            try {
                if (null != m_rdoSession) {
                    rslt = true;
                }
                else {
                    m_rdoSession = EMM.RedemptionLoader.new_RDOSession();
                    m_rdoSession.MAPIOBJECT = applicationObject.Session.MAPIOBJECT;
                    rslt = true;
                }
            }
            catch (Exception ex) {
                rslt = false;
                Log.Add(LogType.Error, "Error: " + ex.ToString(), "Connect.GetRDOSession");
            }
            return rslt;
        }

        /// <summary>
        /// Classifies a Redemption store. The primary Exchange mailbox is allowed with folder
        /// events hooked; a delegate mailbox is allowed without hooks unless its lowercased name
        /// contains one of the localized archive words, in which case it is refused unless
        /// bIncludeArchiveFolders is true, which allows it and hooks its events. Every other store
        /// kind returns false, as does any error.
        /// </summary>
        internal bool IsAllowedStore(ref Redemption.RDOStore store, bool bIncludeArchiveFolders, out bool bHookFolderEventsForThisStore) {
            bool rslt = false;
            bHookFolderEventsForThisStore = false;
            try {
                if (null != store) {
                    Redemption.TxStoreKind storeKind = store.StoreKind;
                    string sStoreName = store.Name;
                    Log.Add(LogType.Verbose, string.Format("Store Type: {0}", storeKind), "Connect.IsAllowedStore");
                    Log.Add(LogType.Verbose, string.Format("Store Name: {0}", sStoreName), "Connect.IsAllowedStore");
                    if (Redemption.TxStoreKind.skPrimaryExchangeMailbox == storeKind) {
                        rslt = true;
                        bHookFolderEventsForThisStore = true;
                    }
                    else if (Redemption.TxStoreKind.skDelegateExchangeMailbox == storeKind) {
                        rslt = true;
                        bHookFolderEventsForThisStore = false;
                        sStoreName = sStoreName.ToLower();
                        if (sStoreName.Contains(WorkSiteEmailManagement.Properties.Resources.Archive.ToLower()) ||
                            sStoreName.Contains(WorkSiteEmailManagement.Properties.Resources.Archives.ToLower())) {
                            rslt = false;
                            bHookFolderEventsForThisStore = false;
                            if (bIncludeArchiveFolders) {
                                rslt = true;
                                bHookFolderEventsForThisStore = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Error: " + ex.ToString(), "Connect.IsAllowedStore");
            }
            return rslt;
        }

        /// <summary>
        /// Starts SubscribeItemAdd on a new lowest-priority thread, passing the application and
        /// namespace; when the registry's dirty-folder notification setting is zero or less nothing
        /// starts. A null registry does not stop it.
        /// </summary>
        public void SubscribeItemAddEvent() {
            if (null != registry && registry.getNotifyDirtyFolder() <= 0) {
                return;
            }
            Thread subscribeThread = new Thread(new ParameterizedThreadStart(SubscribeItemAdd));
            subscribeThread.Priority = ThreadPriority.Lowest;
            subscribeThread.Start(new FilingRequestEventArgs(applicationObject, m_namespace));
        }

        /// <summary>
        /// Calls CleanUp on every tracked marked folder before emptying the list; an error stops
        /// the loop and is ignored.
        /// </summary>
        public void ClearSubscribeItemAddEvent() {
            try {
                if (null != _markedFolders) {
                    foreach (MarkedFolders markedFolder in _markedFolders) {
                        markedFolder.CleanUp();
                    }
                    _markedFolders.Clear();
                }
            }
            catch { }
        }

        /// <summary>
        /// Linear search by folder display name and mapped EM folder ID, both compared exactly;
        /// only these two values decide a match.
        /// </summary>
        private MarkedFolders FindMarkedFolder(string name, string entryid, string destinationFolder) {
            foreach (MarkedFolders markedFolder in _markedFolders) {
                if (markedFolder.Name == name && markedFolder.EntryiD == entryid) {
                    return markedFolder;
                }
            }
            return null;
        }

        /// <summary>
        /// Thread body started by SubscribeItemAddEvent. For each database it gets the current DMS
        /// user's folder mappings, sorts them with FilingFolderSorter and watches up to nLimit of
        /// them by adding MarkedFolders entries to _markedFolders, the same list the methods below
        /// read and change. Folders that cannot be opened or are already tracked are skipped, and a
        /// failing mapping is logged without stopping the loop.
        /// </summary>
        private void SubscribeItemAdd(object parms) {
            try {
                FilingRequestEventArgs args = parms as FilingRequestEventArgs;
                if (null != args) {
                    Outlook.NameSpace oNamespace = args.Namespace;
                    if (null != oNamespace && null != this.DMS && null != Dms.Databases && Dms.Databases.Count > 0) {
                        for (int i = 0; i < Dms.Databases.Count; i++) {
                            IManDatabase pDB = Dms.Databases[i] as IManDatabase;
                            if (null == pDB) {
                                continue;
                            }
                            IManDatabaseEM pDBEM = Dms.Databases[i] as IManDatabaseEM;
                            if (null == pDBEM) {
                                continue;
                            }
                            IEMFolderMappings folderMappings = pDBEM.EMFolderMappingsForUser(Dms.UserID);
                            if (null == folderMappings) {
                                continue;
                            }
                            int nCount = 0;
                            try {
                                nCount = folderMappings.Count;
                            }
                            catch { }
                            Log.Add(LogType.Verbose, string.Format("Database: {0}, FolderMappingCount: {1}, DirtyFoldersCountForNotification: {2}",
                                pDB.Name, nCount, RegistryHandler.DirtyFoldersCountForNotification), "Connect.SubscribeItemAdd");
                            // A database with no mappings is skipped; the scan goes on with the
                            // databases after it.
                            if (0 >= nCount) {
                                continue;
                            }
                            // The registry count caps how many mappings per database are watched;
                            // 0 or less means all. Example: 40 mappings and a cap of 25 watch the
                            // first 25 in sorted order.
                            int nLimit = nCount;
                            if (0 < RegistryHandler.DirtyFoldersCountForNotification) {
                                nLimit = Math.Min(nCount, RegistryHandler.DirtyFoldersCountForNotification);
                            }
                            FilingFolderSorter sorter = new FilingFolderSorter(folderMappings);
                            List<IEMFolderMapping> sortedMappings = sorter.GetSortedList();
                            for (int j = 0; j < nLimit; j++) {
                                IEMFolderMapping folderMap = sortedMappings[j];
                                // Only mappings whose ClientType is (EMClientType)3 and whose
                                // StatusCode is not -3 become marked folders.
                                if (folderMap.ClientType == (EMClientType)3 && (int)folderMap.StatusCode != -3) {
                                    try {
                                        Outlook.MAPIFolder olFolder = oNamespace.GetFolderFromID(folderMap.EMFolder, Type.Missing);
                                        if (null == olFolder) {
                                            continue;
                                        }
                                        MarkedFolders existing = FindMarkedFolder(olFolder.Name, folderMap.EMFolder, folderMap.FolderID.ToString());
                                        if (null != existing) {
                                            continue;
                                        }
                                        MarkedFolders markedFolder = new MarkedFolders(olFolder, folderMap, this);
                                        _markedFolders.Add(markedFolder);
                                    }
                                    catch (Exception ex) {
                                        Log.Add(LogType.Error, ex.Message + ex.StackTrace, "SubscribeItemAdd");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, ex.Message + ex.StackTrace, "SubscribeItemAdd");
            }
        }

        /// <summary>
        /// Checks whether a pending filing request already covers a mapping. In each database it
        /// lists the current user's filing requests and looks for one with request type 2,
        /// operation 5 and client type 3 whose EM folder, DMS folder ID, mailbox, folder name and
        /// user ID all equal the mapping's, compared ordinally. The first match ends both loops,
        /// and a null mapping returns false at once.
        /// </summary>
        public bool IsDirtyFilingRequestAlreadySubmitted(IEMFolderMapping _folderMap) {
            bool rslt = false;
            if (null == _folderMap) {
                return rslt;
            }
            try {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**BEGIN IsDirtyFilingRequestAlreadySubmitted()", "IsDirtyFilingRequestAlreadySubmitted");
                if (null != this.DMS && null != Dms.Databases && Dms.Databases.Count > 0) {
                    for (int i = 0; i < Dms.Databases.Count; i++) {
                        IManDatabaseEM pDBEM = Dms.Databases[i] as IManDatabaseEM;
                        if (null != pDBEM) {
                            IEMFilingRequests filingRequests = pDBEM.EMFilingRequestsForUser(Dms.UserID);
                            if (null != filingRequests) {
                                foreach (IEMFilingRequest request in filingRequests) {
                                    if (request.RequestType == (EMFilingRequestType)2 &&
                                        request.Operation == (EMOperation)5 &&
                                        request.ClientType == (EMClientType)3) {
                                        string sFolderName = "";
                                        if (null != request.Folder) {
                                            sFolderName = request.Folder.Name;
                                        }
                                        if (0 == string.CompareOrdinal(_folderMap.EMFolder, request.EMFolder) &&
                                            _folderMap.FolderID == request.FolderID &&
                                            0 == string.CompareOrdinal(_folderMap.Mailbox, request.Mailbox) &&
                                            0 == string.CompareOrdinal(_folderMap.FolderName, sFolderName) &&
                                            0 == string.CompareOrdinal(_folderMap.UserID, request.UserID)) {
                                            rslt = true;
                                            EMMPanel.Debug.Log.Add(LogType.Verbose, "*****DirtyFilingRequest already submitted..." + _folderMap.FolderName +
                                                " --- " + _folderMap.EMFolder + " --- " + _folderMap.UserID, "IsDirtyFilingRequestAlreadySubmitted");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (rslt) {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, ex.Message + ex.StackTrace, "IsDirtyFilingRequestAlreadySubmitted");
            }
            EMMPanel.Debug.Log.Add(LogType.Verbose, "**END IsDirtyFilingRequestAlreadySubmitted()", "IsDirtyFilingRequestAlreadySubmitted");
            return rslt;
        }

        /// <summary>
        /// Watches one folder, unless the notification setting is zero or less or a marked folder
        /// with the same name and EM folder ID already exists; all errors are ignored.
        /// </summary>
        public void SubscribeItemAdd(Outlook.MAPIFolder folder, IEMFolderMapping folderMap) {
            try {
                if (null != registry && registry.getNotifyDirtyFolder() <= 0) {
                    return;
                }
                if (null != folder && null != folderMap) {
                    MarkedFolders existing = FindMarkedFolder(folder.Name, folderMap.EMFolder, folderMap.FolderID.ToString());
                    if (null == existing) {
                        MarkedFolders markedFolder = new MarkedFolders(folder, folderMap, this);
                        _markedFolders.Add(markedFolder);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes the matching marked folder from the list without calling its CleanUp, which
        /// ClearSubscribeItemAddEvent does call.
        /// </summary>
        public void UnSubscribeItemAdd(Outlook.MAPIFolder folder, IEMFolderMapping folderMap) {
            try {
                if (null != registry && registry.getNotifyDirtyFolder() <= 0) {
                    return;
                }
                if (null != folder && null != folderMap) {
                    MarkedFolders existing = FindMarkedFolder(folder.Name, folderMap.EMFolder, folderMap.FolderID.ToString());
                    if (null != existing) {
                        _markedFolders.Remove(existing);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Stores the machine name as a named string property on a folder-associated (hidden)
        /// message of the Inbox, found by message class or created when absent, and saves it.
        /// GetRDOSession must succeed first. The MAPIEx wrappers are detached in finally and errors
        /// are only logged.
        /// </summary>
        private void SaveClientComputerSettings() {
            Interop.WSMAPIEx.IMAPIExFolder oMAPIExFolder = null;
            Interop.WSMAPIEx.IMAPIExMessage oMessage = null;
            try {
                if (GetRDOSession()) {
                    Redemption.RDOFolder inboxFolder = null;
                    inboxFolder = m_rdoSession.GetDefaultFolder(Redemption.rdoDefaultFolders.olFolderInbox);
                    if (null == inboxFolder) {
                        Log.Add(LogType.Error, "Could not get default Inbox folder", "Connect.SaveClientComputerSettings");
                    }
                    else {
                        string sMachineName = Environment.MachineName;
                        if (string.IsNullOrEmpty(sMachineName)) {
                            Log.Add(LogType.Error, "Could not get machine name", "Connect.SaveClientComputerSettings");
                        }
                        else {
                            oMAPIExFolder = new Interop.WSMAPIEx.MAPIExFolder();
                            oMAPIExFolder.MAPIOBJECT = inboxFolder.MAPIOBJECT;
                            if (null != oMAPIExFolder) {
                                oMessage = oMAPIExFolder.FindAssociatedMessage("IPM.Jaldenex.WorkSite.SyncCollector.MachineName", true);
                            }
                            if (null == oMessage) {
                                oMessage = oMAPIExFolder.CreateAssociatedMessage("IPM.Jaldenex.WorkSite.SyncCollector.MachineName");
                            }
                            if (null != oMessage) {
                                oMessage.SetCustomProp("Jaldenex.WorkSite.SyncCollector.MachineName",
                                    Interop.WSMAPIEx.PropertySetId.PSETIDPublicStrings, sMachineName);
                                oMessage.SaveChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.SaveClientComputerSettings");
            }
            finally {
                if (null != oMessage) {
                    oMessage.Detach();
                }
                if (null != oMAPIExFolder) {
                    oMAPIExFolder.Detach();
                }
            }
        }

        /// <summary>
        /// Reads the machine name written by SaveClientComputerSettings from the given Inbox
        /// folder; machineName keeps its incoming value when the hidden message or the property is
        /// missing.
        /// </summary>
        private void ReadClientComputerSettings(ref string storeID, ref Redemption.RDOFolder inboxFolder, ref string machineName) {
            Interop.WSMAPIEx.IMAPIExFolder oMAPIExFolder = null;
            Interop.WSMAPIEx.IMAPIExMessage oMessage = null;
            try {
                oMAPIExFolder = new Interop.WSMAPIEx.MAPIExFolder();
                oMAPIExFolder.MAPIOBJECT = inboxFolder.MAPIOBJECT;
                if (null != oMAPIExFolder) {
                    oMessage = oMAPIExFolder.FindAssociatedMessage("IPM.Jaldenex.WorkSite.SyncCollector.MachineName", false);
                }
                if (null != oMessage) {
                    object value = null;
                    oMessage.GetCustomProp("Jaldenex.WorkSite.SyncCollector.MachineName",
                        Interop.WSMAPIEx.PropertySetId.PSETIDPublicStrings, Interop.WSMAPIEx.MAPIExDataType.String, ref value);
                    if (null != value) {
                        machineName = (string)value;
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.ReadClientComputerSettings");
            }
            finally {
                if (null != oMessage) {
                    oMessage.Detach();
                }
                if (null != oMAPIExFolder) {
                    oMAPIExFolder.Detach();
                }
            }
        }

        /// <summary>
        /// Only the store's IPM root folder name is checked, against IPM_SUBTREE, Top of
        /// Information Store and the localized form, so every folder of such a store passes
        /// regardless of where it sits.
        /// </summary>
        private bool IsUnderIPMSUBTREE(ref Redemption.RDOFolder2 folder) {
            bool rslt = false;
            if (0 == string.Compare(folder.Store.IPMRootFolder.Name, "IPM_SUBTREE", StringComparison.OrdinalIgnoreCase) ||
                0 == string.Compare(folder.Store.IPMRootFolder.Name, "Top of Information Store", StringComparison.OrdinalIgnoreCase) ||
                0 == string.Compare(folder.Store.IPMRootFolder.Name, WorkSiteEmailManagement.Mui.Instance.IPM_SUBTREE, StringComparison.OrdinalIgnoreCase)) {
                rslt = true;
            }
            return rslt;
        }

        /// <summary>
        /// A folder's store is allowed when its Outlook StoreID is a key of
        /// storesWithFolderEventHooks; errors give false.
        /// </summary>
        private bool IsAllowedStoreID(ref Outlook.MAPIFolder selectedFolder) {
            Log.Add(LogType.Verbose, "**Enter IsAllowedStoreID", "IsAllowedStoreID");
            bool rslt = false;
            try {
                string sStoreID = selectedFolder.Store.StoreID;
                Log.Add(LogType.Verbose, "IsAllowedStoreID: " + sStoreID, "Connect.IsAllowedStoreID");
                if (!string.IsNullOrEmpty(sStoreID) && storesWithFolderEventHooks.ContainsKey(sStoreID)) {
                    rslt = true;
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, ex.ToString(), "Connect.IsAllowedStoreID");
            }
            Log.Add(LogType.Verbose, "bIsAllowedStoreID: " + rslt.ToString(), "Connect.IsAllowedStoreID");
            return rslt;
        }

        /// <summary>
        /// Compares display names only, so a folder named like any top-level folder also counts as
        /// a root; each top-level folder object is released after its comparison.
        /// </summary>
        private bool IsRootFolder(Outlook.MAPIFolder folder) {
            Log.Add(LogType.Verbose, "**Enter IsRootFolder", "IsRootFolder");
            bool rslt = false;
            if (null != m_namespace) {
                for (int i = 1; i <= m_namespace.Folders.Count; i++) {
                    Outlook.MAPIFolder olRootFolder = m_namespace.Folders[i];
                    if (null != olRootFolder) {
                        Log.Add(LogType.Verbose, "**IsRootFolder: " + olRootFolder.Name, "IsRootFolder");
                        if (folder.Name == olRootFolder.Name) {
                            Log.Add(LogType.Verbose, "**IsRootFolder: " + folder.Name + " --- " + olRootFolder.Name, "IsRootFolder");
                            Marshal.ReleaseComObject(olRootFolder);
                            olRootFolder = null;
                            rslt = true;
                            break;
                        }
                        Marshal.ReleaseComObject(olRootFolder);
                        olRootFolder = null;
                    }
                }
            }
            Log.Add(LogType.Verbose, "**Exit IsRootFolder", "IsRootFolder");
            return rslt;
        }

        /// <summary>
        /// Case-insensitive equality with IPM.Note, so a folder whose default class is a subclass
        /// such as IPM.Note.Custom does not qualify; errors give false.
        /// </summary>
        private bool IsDefaultMessageClass(Outlook.MAPIFolder folder) {
            Log.Add(LogType.Verbose, "**Enter Default message class", "IsDefaultMessageClass");
            bool rslt = false;
            try {
                if (folder.DefaultMessageClass.ToLower() == "IPM.Note".ToLower()) {
                    rslt = true;
                }
            }
            catch (Exception ex) {
                rslt = false;
                Log.Add(LogType.Error, "Error IsDefaultMessageClass()\r\n\r\nMessage: " + ex.Message + ex.StackTrace, "Connect.IsDefaultMessageClass");
            }
            Log.Add(LogType.Verbose, "**Exit Default message class", "IsDefaultMessageClass");
            return rslt;
        }

        /// <summary>
        /// Returns true when the path contains the name of any top-level folder other than the
        /// mailbox root, taken as the Inbox's parent, using a case-sensitive substring search.
        /// Example: "\\Archive 2020\Clients" with a top-level "Archive 2020" gives true; a name
        /// found in any other part of the path matches too.
        /// </summary>
        private bool IsSubFolderExistsUnderPublicFoldersOrPSTFolders(string fullFolderPath) {
            bool rslt = false;
            try {
                if (null != m_namespace) {
                    Outlook.MAPIFolder olMailboxRoot =
                        (Outlook.MAPIFolder)m_namespace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox).Parent;
                    for (int i = 1; i <= m_namespace.Folders.Count; i++) {
                        Outlook.MAPIFolder olRootFolder = m_namespace.Folders[i];
                        if (null != olMailboxRoot && null != olRootFolder && olMailboxRoot.Name != olRootFolder.Name) {
                            int index = fullFolderPath.IndexOf(olRootFolder.Name);
                            Marshal.ReleaseComObject(olRootFolder);
                            olRootFolder = null;
                            if (index >= 0) {
                                rslt = true;
                                break;
                            }
                        }
                    }
                    if (null != olMailboxRoot) {
                        Marshal.ReleaseComObject(olMailboxRoot);
                        olMailboxRoot = null;
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Error IsSubFolderExistsUnderPublicFoldersOrPSTFolders()\r\n\r\nMessage: " + ex.Message + ex.StackTrace,
                    "Connect.IsSubFolderExistsUnderPublicFoldersOrPSTFolders");
            }
            return rslt;
        }

        private void commandBarButton_Click(Microsoft.Office.Core.CommandBarButton ctrl, ref bool CancelDefault) {
        }

        /// <summary>
        /// Decides whether to offer linking a folder. Offsite mode or disabled server-side filing
        /// give false. A folder in a store other than m_sInContextStoreID skips every further check
        /// and is reported linkable. In the current store the folder must be generic, pass
        /// IsUnderIPMSUBTREE, not be the Junk folder or carry the reserved filing-folders name, not
        /// sit under both sync-data path markers, and have default item type 0 with class IPM.Note.
        /// </summary>
        private bool IsFolderLinkable(ref Outlook.MAPIFolder Folder) {
            bool bOtherStore = false;
            bool rslt = false;
            Redemption.RDOFolder2 rdoFolder = null;
            Redemption.RDOFolder junkFolder = null;
            try {
                if (null == Folder) {
                    Log.Add(LogType.Verbose, "Invalid arg(Folder)", "Connect.IsFolderLinkable");
                }
                else if (null != this.DMS && Dms.IsOffSite()) {
                    Log.Add(LogType.Verbose, "Offsite mode...Marked folder not supported", "Connect.IsFolderLinkable");
                }
                else if (!getServerSideFiling()) {
                    Log.Add(LogType.Verbose, "Server Side Filing not enabled", "Connect.IsFolderLinkable");
                }
                else {
                    if (0 == string.Compare(m_sInContextStoreID, Folder.StoreID, StringComparison.OrdinalIgnoreCase)) {
                        rdoFolder = m_rdoSession.GetFolderFromID(Folder.EntryID, Redemption.rdoFlagIcon.olNoFlagIcon, Type.Missing)
                            as Redemption.RDOFolder2;
                    }
                    else {
                        bOtherStore = true;
                    }
                    if (null == rdoFolder) {
                        Log.Add(LogType.Verbose, "Failed to get the folder from entry id", "Connect.IsFolderLinkable");
                    }
                    else if (Redemption.rdoFolderKind.fkGeneric != rdoFolder.FolderKind || !IsUnderIPMSUBTREE(ref rdoFolder)) {
                        Log.Add(LogType.Verbose, "Folder Type: Not generic/not under IPM Subtree", "Connect.IsFolderLinkable");
                    }
                    else {
                        if (0 == string.Compare(m_sInContextStoreID, Folder.StoreID, StringComparison.OrdinalIgnoreCase)) {
                            junkFolder = m_rdoSession.GetDefaultFolder(Redemption.rdoDefaultFolders.olFolderJunk);
                        }
                        else {
                            bOtherStore = true;
                        }
                        if (null != junkFolder && 0 == string.Compare(junkFolder.EntryID, rdoFolder.EntryID, StringComparison.OrdinalIgnoreCase)) {
                            Log.Add(LogType.Verbose, "Folder Type: Junk Folder", "Connect.IsFolderLinkable");
                        }
                        else if (0 == string.Compare(rdoFolder.Name, "WorkSite Filing Folders", StringComparison.OrdinalIgnoreCase)) {
                            Log.Add(LogType.Verbose, "Folder Type: WorkSite Filing folders", "Connect.IsFolderLinkable");
                        }
                        else {
                            string sFolderPath = rdoFolder.FolderPath;
                            int nDrizzle = sFolderPath.IndexOf("Drizzle", StringComparison.OrdinalIgnoreCase);
                            int nSyncData = sFolderPath.IndexOf("ExchangeSyncData", StringComparison.OrdinalIgnoreCase);
                            // Both markers must be present in the path for the folder to be
                            // excluded; either one alone does not exclude it.
                            if (-1 != nDrizzle && -1 != nSyncData) {
                                Log.Add(LogType.Verbose, "Full Folder Path: " + sFolderPath + " Folder Type: Drizzle/ExchangeSyncData",
                                    "Connect.IsFolderLinkable");
                            }
                            else if (0 != rdoFolder.DefaultItemType || "IPM.Note".ToLower() != rdoFolder.DefaultMessageClass.ToLower()) {
                                Log.Add(LogType.Verbose, "Default Item type is not IPM.Note", "Connect.IsFolderLinkable");
                            }
                            else {
                                rslt = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.IsFolderLinkable");
            }
            finally {
                if (null != rdoFolder) {
                    Marshal.ReleaseComObject(rdoFolder);
                    rdoFolder = null;
                }
                if (null != junkFolder) {
                    Marshal.ReleaseComObject(junkFolder);
                    junkFolder = null;
                }
            }
            // Applied after cleanup, so a folder from another store is reported linkable
            // regardless of the checks above.
            if (bOtherStore) {
                rslt = true;
            }
            return rslt;
        }

        /// <summary>
        /// Ribbon override for the built-in delete command: it lets Outlook proceed and raises
        /// _deleteFolderAction so the folder-move event that follows is treated as a delete.
        /// </summary>
        public void DeleteThisFolderAction(IRibbonControl control, ref bool CancelDefault) {
            Log.Add(LogType.Verbose, "##Begin DeleteThisFolderAction()", "DeleteThisFolderAction");
            CancelDefault = false;
            _deleteFolderAction = true;
            Log.Add(LogType.Verbose, "##End DeleteThisFolderAction()", "DeleteThisFolderAction");
        }

        /// <summary>
        /// Creates a folder that will be linked without prompts: the automation values are stored
        /// first, then a subfolder is added under the active explorer's current folder, and the
        /// resulting folder-created event reads those values in exchMailStore_OnFolderCreated.
        /// Returns true once the folder is added, false if there is no explorer or folder or any
        /// step throws.
        /// </summary>
        public bool CreateNewLinkFolder(string newOutlookFolderName, object destinationFolder,
            bool leaveMessagesInOutlookAfterFiling, bool fileAsPrivate) {
            _automation = true;
            _destinationFolder = destinationFolder;
            _leaveMessagesInOutlookAfterFiling = leaveMessagesInOutlookAfterFiling;
            _fileAsPrivate = fileAsPrivate;
            try {
                if (null != OutlookApplicationObject) {
                    Outlook.Explorer oExplorer = OutlookApplicationObject.ActiveExplorer();
                    if (null != oExplorer) {
                        Outlook.MAPIFolder olCurrentFolder = oExplorer.CurrentFolder;
                        if (null != olCurrentFolder) {
                            olCurrentFolder.Folders.Add(newOutlookFolderName, Type.Missing);
                            return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Offers to link a newly created mail folder to the DMS. It first decides whether the
        /// creation came from a user action on this machine, then applies a chain of filters that
        /// each return early with a log line: prompt settings, hooked store, readable folder,
        /// offsite mode, server-side filing, mail item type, reserved name, existing suffix, folder
        /// kind, store root, Junk and special paths. A passing folder gets the link prompt, or in
        /// automation mode a direct CreateLink.
        /// </summary>
        private void exchMailStore_OnFolderCreated(string EntryID) {
            try {
                IntPtr hForeground = NativeMethods.GetForegroundWindow();
                if (hForeground != IntPtr.Zero) {
                    System.Text.StringBuilder className = new System.Text.StringBuilder(2048);
                    NativeMethods.GetClassName(hForeground, className, 2048);
                    string sWindowText = NativeMethods.EnumDesktopWindows.GetWindowText(hForeground);
                    bool bSupported = RegistryHandler.IsLinkToWorkSiteSupported(sWindowText);
                    string sInfo = string.Format("Window Class Name: {0}, Text: {1}, Supported: {2}",
                        className, sWindowText, bSupported.ToString());
                    Log.Add(LogType.Info, sInfo, "Connect.exchMailStore_OnFolderCreated ");
                    string sSelectFolder = WorkSiteEmailManagement.Mui.Instance.SelectFolder;
                    string sMoveItems = WorkSiteEmailManagement.Mui.Instance.MoveItems;
                    // The creation counts as user-triggered when the foreground window's text is
                    // one the registry allows, or when it is a standard dialog (class #32770)
                    // titled with the localized Select Folder or Move Items text.
                    if (bSupported ||
                        (0 == string.Compare(sWindowText, sSelectFolder, StringComparison.OrdinalIgnoreCase) &&
                         0 == string.Compare(className.ToString(), "#32770", StringComparison.OrdinalIgnoreCase)) ||
                        (0 == string.Compare(sWindowText, sMoveItems, true) &&
                         0 == string.Compare(className.ToString(), "#32770", true))) {
                        _newFolderAction = true;
                    }
                }
                // _newFolderAction stays true across events until a folder gets past the type
                // checks to the point where it is cleared below.
                if (!_newFolderAction && !_automation) {
                    Log.Add(LogType.Verbose, "User has not triggered 'New Folder' action in this machine. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                // With no store captured yet, the active explorer's current folder is used to
                // capture one; if that store has no hooks the ID stays empty and the event is
                // ignored.
                if (string.IsNullOrEmpty(m_sInContextStoreID)) {
                    captureCurrentStore2(null);
                    if (string.IsNullOrEmpty(m_sInContextStoreID)) {
                        Log.Add(LogType.Verbose, "m_sInContextRDOStoreID is empty", "Connect.exchMailStore_OnFolderCreated");
                        return;
                    }
                }
                if (0 >= registry.GetShowPromptOnFolderCreate()) {
                    Log.Add(LogType.Verbose, "ShowPromptOnFolderCreate is disabled on this machine. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                if (1 == registry.getHideFolderCreate()) {
                    Log.Add(LogType.Verbose, "HideFolderCreate is enabled on this machine. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                StoreWithFolderEventHooks storeHooks = null;
                try {
                    // The dictionary indexer throws for a missing key; the empty catch turns that
                    // into null.
                    storeHooks = storesWithFolderEventHooks[m_sInContextStoreID];
                }
                catch { }
                if (null == storeHooks) {
                    Log.Add(LogType.Verbose, "Folder linking is not supported for this store type. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                if (!storeHooks.FolderEventHooksRegistered) {
                    Log.Add(LogType.Verbose, "Folder linking is not supported for this store. Skip", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                Redemption.RDOStore rdoStore = storeHooks.Store;
                if (null == rdoStore) {
                    Log.Add(LogType.Error, "Could not find selected store", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                Redemption.RDOFolder2 mapiFolder = null;
                try {
                    mapiFolder = (Redemption.RDOFolder2)rdoStore.GetFolderFromID(EntryID, Redemption.rdoFlagIcon.olNoFlagIcon);
                }
                catch (Exception ex2) {
                    Log.Add(LogType.Error, "Exeception2: " + ex2.ToString(), " Connect.exchMailStore_OnFolderCreated ");
                }
                if (null == mapiFolder) {
                    Log.Add(LogType.Verbose, "mapiFolder object is null. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                if (string.IsNullOrEmpty(mapiFolder.Name)) {
                    Log.Add(LogType.Verbose, "MAPIFolder name is empty. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                if (null != this.DMS && Dms.IsOffSite()) {
                    Log.Add(LogType.Verbose, "Marked folder is not supported in Offsite mode. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                if (!getServerSideFiling()) {
                    Log.Add(LogType.Verbose, "Server Side Filing is not enabled on the DMS. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                string sFolderInfo = string.Format("\nFolder Name: {0}, \nFolder Path: {1}, \nDefault Item Type: {2}, \nDefault Message Class: {3}, \nEntry ID: {4}",
                    mapiFolder.Name, mapiFolder.FolderPath, mapiFolder.DefaultItemType.ToString(), mapiFolder.DefaultMessageClass, mapiFolder.EntryID);
                Log.Add(LogType.Verbose, sFolderInfo, "Connect.OnFolderAdd");
                Outlook.MAPIFolder olParentFolder = mapiFolder.Parent as Outlook.MAPIFolder;
                if (null != olParentFolder) {
                    Log.Add(LogType.Verbose, "Parent Folder Name: " + olParentFolder.Name, "Connect.FolderAdd");
                }
                Outlook.Store olStore = mapiFolder.Store as Outlook.Store;
                if (null != olStore) {
                    sFolderInfo = string.Format("\nStore Name: {0}, \nStore ID: {1}", olStore.DisplayName, mapiFolder.StoreID);
                    Log.Add(LogType.Verbose, sFolderInfo, "Connect.exchMailStore_OnFolderCreated");
                }
                // Default item type 0 with class IPM.Note identifies mail folders; contact,
                // calendar and other folder types stop here.
                if (0 != mapiFolder.DefaultItemType || 0 != string.Compare(mapiFolder.DefaultMessageClass, "IPM.Note", true)) {
                    Log.Add(LogType.Verbose, "Un-supported default item type or default message class. Skip.", "Connect.OnFolderAdd");
                    return;
                }
                if (0 == string.Compare(mapiFolder.Name, "WorkSite Filing Folders", StringComparison.OrdinalIgnoreCase)) {
                    Log.Add(LogType.Verbose, "Worksite Filing Folders. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                if (IsOutlookFolderSuffixExists(mapiFolder.EntryID, mapiFolder.StoreID)) {
                    Log.Add(LogType.Verbose, "Folder Suffix has already been added. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                if (mapiFolder.FolderKind != Redemption.rdoFolderKind.fkGeneric) {
                    Log.Add(LogType.Verbose, "Folder is not a generic folder. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                Log.Add(LogType.Verbose, "User triggered New Folder action in this machine", "m_namespace_OptionsPagesAdd");
                // Cleared only here, after the basic checks, so a later skip still consumes the
                // user action.
                _newFolderAction = false;
                if (!IsUnderIPMSUBTREE(ref mapiFolder)) {
                    Log.Add(LogType.Verbose, "Folder is not under IPM Subtree. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                Redemption.RDOFolder junkFolder = m_rdoSession.GetDefaultFolder(Redemption.rdoDefaultFolders.olFolderJunk);
                if (null != junkFolder && 0 == string.Compare(junkFolder.EntryID, mapiFolder.EntryID, StringComparison.OrdinalIgnoreCase)) {
                    Log.Add(LogType.Verbose, "Junk Folder. Skip.", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                string sFolderPath = mapiFolder.FolderPath;
                int nDrizzle = sFolderPath.IndexOf("Drizzle", StringComparison.OrdinalIgnoreCase);
                int nSyncData = sFolderPath.IndexOf("ExchangeSyncData", StringComparison.OrdinalIgnoreCase);
                // Each marker is searched anywhere in the path, ignoring case, so a user folder
                // such as "Client Conflicts" is skipped as well.
                int nRssFeeds = sFolderPath.IndexOf("RSS Feeds", StringComparison.OrdinalIgnoreCase);
                int nConflicts = sFolderPath.IndexOf("Conflicts", StringComparison.OrdinalIgnoreCase);
                int nSyncIssues = sFolderPath.IndexOf("Sync Issues", StringComparison.OrdinalIgnoreCase);
                int nServerFailures = sFolderPath.IndexOf("Server Failures", StringComparison.OrdinalIgnoreCase);
                int nLocalFailures = sFolderPath.IndexOf("Local Failures", StringComparison.OrdinalIgnoreCase);
                if (-1 != nDrizzle || -1 != nSyncData || -1 != nRssFeeds || -1 != nConflicts ||
                    -1 != nSyncIssues || -1 != nServerFailures || -1 != nLocalFailures) {
                    Log.Add(LogType.Verbose, "Outlook Special Folders. Skip", "Connect.exchMailStore_OnFolderCreated");
                    return;
                }
                // These fields feed IsOutlookFolderExists, which reads them instead of taking
                // arguments.
                folderName = mapiFolder.Name;
                folderEntryID = mapiFolder.EntryID;
                string sMessage = string.Format(WorkSiteEmailManagement.Properties.Resources.LinkNewFolderWithWorkSiteFolderMessage, mapiFolder.Name);
                WorkSiteEmailManagement.LinkToWorkSite linkDlg = new WorkSiteEmailManagement.LinkToWorkSite(sMessage);
                // Yes by default so automation goes straight to linking without the dialog.
                DialogResult result = DialogResult.Yes;
                if (!_automation) {
                    Log.Add(LogType.Verbose, "Showing folder linking message. Folder Name: " + mapiFolder.Name, "Connect.OnFolderAdd");
                    result = linkDlg.ShowDialog();
                }
                if (DialogResult.Yes != result) {
                    Log.Add(LogType.Verbose, "User selected No to link new folder. Skip.", "Connect.exchMailStore_OnFolderCreated");
                }
                else if (IsOutlookFolderExists()) {
                    string sExists = string.Format(WorkSiteEmailManagement.Properties.Resources.folderExists, folderName, folderSuffix);
                    Log.Add(LogType.Verbose, sExists, "Connect.exchMailStore_OnFolderCreated");
                    MessageBox.Show(sExists, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else {
                    int nShowToFrom = registry.getShowToFromExternalPartiesOption();
                    string sInstallPath = registry.getEMMInstallationPath();
                    FileToWorkSiteOptions FtoWSDlg = new FileToWorkSiteOptions(this, ref registry, nShowToFrom,
                        ref applicationObject, mapiFolder.Name, mapiFolder.EntryID, mapiFolder.StoreID, this.DMS, Log,
                        ref worksiteUserName, ref worksitePassword, ref emServerURL, ref folderSuffix, sInstallPath);
                    if (!_automation) {
                        FtoWSDlg.ShowDialog();
                    }
                    else {
                        // In automation the stored destination and options are applied directly
                        // and then cleared, so the next folder event is treated as interactive.
                        FtoWSDlg.CreateLink(_automation, _destinationFolder, _leaveMessagesInOutlookAfterFiling, _fileAsPrivate);
                        _automation = false;
                        _destinationFolder = null;
                    }
                    // The HideFolderCreate setting is reset to "0" after every link attempt,
                    // whether made by dialog or by automation.
                    registry.ResetHideFolderCreateRegistryKey("0");
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exeception: " + ex.ToString(), " exchMailStore_OnFolderCreated ");
            }
            finally {
                // Clears automation on every exit path, including the early returns, so one
                // automated call cannot affect a later user-created folder.
                _automation = false;
            }
        }

        /// <summary>
        /// Same suffix test as the ID-based overload but on an already opened Redemption folder;
        /// null or errors give false.
        /// </summary>
        private bool IsOutlookFolderSuffixExists(ref Redemption.RDOFolder2 mapiFolder) {
            bool rslt = false;
            try {
                if (null != mapiFolder) {
                    string sName = mapiFolder.Name;
                    int index = sName.IndexOf(folderSuffix, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0) {
                        rslt = true;
                    }
                }
            }
            catch {
                rslt = false;
            }
            return rslt;
        }

        /// <summary>
        /// Always returns false; the folder argument is not read.
        /// </summary>
        public bool IsFolderCreateEventSubscribedInThisMachine(ref Redemption.RDOFolder2 mapiFolder) {
            bool rslt = false;
            return rslt;
        }

        /// <summary>
        /// Outlook calls this when it builds a folder's property pages; the linking tab is added
        /// interactively with all automation options off.
        /// </summary>
        private void m_namespace_OptionsPagesAdd(Outlook.PropertyPages pages, Outlook.MAPIFolder mapiFolder) {
            LinkToWorkSite(false, pages, mapiFolder, LinkFolderType.None, null, false, false, true);
        }

        /// <summary>
        /// Shared by the properties dialog and automation. After the offsite, server-side filing,
        /// hide-tab, default-folder, root-folder, allowed-store and IPM.Note checks, it builds a
        /// CustomFileToWorkSiteOptionPage for the folder. Interactive calls add it to the property
        /// pages; automation instead saves a Create or Remove through SaveState or shows the link
        /// through ViewLink. Returns true once the page has been built, whatever linkType is.
        /// </summary>
        internal bool LinkToWorkSite(bool automation, Outlook.PropertyPages pages, Outlook.MAPIFolder mapiFolder,
            LinkFolderType linkType = LinkFolderType.None, object destinationFolder = null,
            bool leaveMessagesInOutlookAfterFiling = false, bool fileAsPrivate = false, bool mapAllSubFolders = true) {
            bool rslt = false;
            Interop.WSMAPIEx.IMAPIExFolder oMAPIExFolder = null;
            try {
                Log.Add(LogType.Verbose, "Enter m_namespace_OptionsPagesAdd", "m_namespace_OptionsPagesAdd");
                if (null != mapiFolder) {
                    if (null != this.DMS && Dms.IsOffSite()) {
                        Log.Add(LogType.Verbose, "Offsite mode...Marked folder not supported", "m_namespace_OptionsPagesAdd");
                        return false;
                    }
                    Log.Add(LogType.Verbose, "Checking whether ServerSideFiling enabled or not", "m_namespace_OptionsPagesAdd");
                    if (getServerSideFiling()) {
                        Log.Add(LogType.Verbose, "**ServerSideFiling enabled", "m_namespace_OptionsPagesAdd");
                        if (0 == registry.getHideFileToWSTab() &&
                            !IsDefaultFolderName(mapiFolder.Name, (Outlook.MAPIFolder)mapiFolder.Parent)) {
                            Log.Add(LogType.Verbose, "**Not a Default folder", "m_namespace_OptionsPagesAdd");
                            if (null != mapiFolder.Parent) {
                                Log.Add(LogType.Verbose, "**Checking IsRootFolder or not", "m_namespace_OptionsPagesAdd");
                                if (!IsRootFolder(mapiFolder)) {
                                    Log.Add(LogType.Verbose, "**Not a ROOT folder", "m_namespace_OptionsPagesAdd");
                                    Log.Add(LogType.Verbose, "**Checking IsAllowedStoreID or not", "m_namespace_OptionsPagesAdd");
                                    if (IsAllowedStoreID(ref mapiFolder)) {
                                        Log.Add(LogType.Verbose, "**Allowed StoreID", "m_namespace_OptionsPagesAdd");
                                        Log.Add(LogType.Verbose, "**Checking default message class or not", "m_namespace_OptionsPagesAdd");
                                        if (IsDefaultMessageClass(mapiFolder)) {
                                            Log.Add(LogType.Verbose, "**Default message class", "m_namespace_OptionsPagesAdd");
                                            // The public-folder entry ID is preferred when the
                                            // MAPIEx wrapper can supply one; otherwise the normal
                                            // EntryID is used, e.g. an empty public ID keeps
                                            // EntryID.
                                            string sEntryID = mapiFolder.EntryID;
                                            string sPublicEntryID = string.Empty;
                                            oMAPIExFolder = new Interop.WSMAPIEx.MAPIExFolder();
                                            object obj = mapiFolder.MAPIOBJECT;
                                            if (null != obj) {
                                                oMAPIExFolder.MAPIOBJECT = obj;
                                                try {
                                                    sPublicEntryID = oMAPIExFolder.PublicFolderEntryId;
                                                }
                                                catch {
                                                    Log.Add(LogType.Verbose, "**Failed to get public folder entry id", "m_namespace_OptionsPagesAdd");
                                                    sPublicEntryID = string.Empty;
                                                }
                                            }
                                            sEntryID = string.IsNullOrEmpty(sPublicEntryID) ? sEntryID : sPublicEntryID;
                                            Log.Add(LogType.Verbose, "**Adding worksite tab page into outlook properties dialog...", "m_namespace_OptionsPagesAdd");
                                            Log.Add(LogType.Verbose, "Folder Name: " + mapiFolder.Name, "");
                                            Log.Add(LogType.Verbose, "Store Name: " + mapiFolder.Store.DisplayName, "");
                                            bool bHasSubFolders = false;
                                            if (null != mapiFolder.Folders && mapiFolder.Folders.Count > 0) {
                                                bHasSubFolders = true;
                                            }
                                            int nShowToFrom = registry.getShowToFromExternalPartiesOption();
                                            string sInstallPath = registry.getEMMInstallationPath();
                                            FileToWorkSiteTabPage tabPage = new CustomFileToWorkSiteOptionPage(this, nShowToFrom,
                                                mapiFolder.Name, sEntryID, mapiFolder.Store.StoreID, ref applicationObject, this.DMS, Log,
                                                ref worksiteUserName, ref worksitePassword, ref emServerURL, ref folderSuffix,
                                                sInstallPath, bHasSubFolders);
                                            // Only the interactive path adds the page to the
                                            // dialog; in automation the page is built but never
                                            // shown.
                                            if (null != pages && !automation) {
                                                pages.Add(tabPage, WorkSiteEmailManagement.Properties.Resources.FileToWorkSiteTabPageCaption);
                                            }
                                            if (automation && null != tabPage) {
                                                if (LinkFolderType.Create == linkType || LinkFolderType.Remove == linkType) {
                                                    tabPage.SaveState(automation, linkType, destinationFolder,
                                                        leaveMessagesInOutlookAfterFiling, fileAsPrivate, mapAllSubFolders);
                                                }
                                                else if (LinkFolderType.View == linkType) {
                                                    tabPage.ViewLink(automation);
                                                }
                                            }
                                            Log.Add(LogType.Verbose, "**Done adding tab page", "m_namespace_OptionsPagesAdd");
                                            rslt = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Error m_namespace_OptionsPagesAdd()\r\n\r\nMessage: " + ex.Message + ex.StackTrace,
                    "Connect.m_namespace_OptionsPagesAdd");
            }
            finally {
                // The wrapper is detached from the MAPI object and released even when a check
                // failed after it was created.
                if (null != oMAPIExFolder) {
                    oMAPIExFolder.Detach();
                    Marshal.ReleaseComObject(oMAPIExFolder);
                    oMAPIExFolder = null;
                }
            }
            Log.Add(LogType.Verbose, "Exit m_namespace_OptionsPagesAdd", "m_namespace_OptionsPagesAdd");
            return rslt;
        }

        /// <summary>
        /// Instance view of the static activeInspectorItems table, which maps a mail item's hash
        /// code to its MailItemWrapper.
        /// </summary>
        public Hashtable ActiveItems {
            get { return activeInspectorItems; }
        }

        public static Hashtable GetActiveItems() {
            return activeInspectorItems;
        }

        /// <summary>
        /// Hashtable returns null for a missing key, so an unknown hash code yields null rather
        /// than an exception.
        /// </summary>
        public MailItemInfo GetItemInfoFromHashCode(int HashCode) {
            return (MailItemInfo)openMailItemObjects[HashCode];
        }

        /// <summary>
        /// The last entry is treated as the current explorer by the DMS getter and ItemSend.
        /// </summary>
        public ArrayList HASHCODES {
            get { return hashCodeExplorer; }
            set { hashCodeExplorer = value; }
        }

        /// <summary>
        /// Looks for a specific native module among those loaded into Outlook's process, ignoring
        /// case, and passes 1 or 0 to ExplorerWrapper.SetFileSiteAvailable. If module enumeration
        /// throws, the error is logged, false is returned and the wrapper is not told.
        /// </summary>
        public static bool IsFileSiteAvailable() {
            bool rslt = false;
            try {
                System.Diagnostics.ProcessModuleCollection modules = System.Diagnostics.Process.GetCurrentProcess().Modules;
                if (null != modules) {
                    for (int i = 0; i < modules.Count; i++) {
                        System.Diagnostics.ProcessModule module = modules[i];
                        if (null != module) {
                            string sModuleName = module.ModuleName;
                            if (0 == string.Compare(sModuleName, "NRTMS32.dll", StringComparison.OrdinalIgnoreCase)) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "FileSite Module found - " + sModuleName, "Connect");
                                rslt = true;
                                break;
                            }
                        }
                    }
                    ExplorerWrapper.SetFileSiteAvailable(rslt ? 1 : 0);
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.ToString(), "Connect.IsFileSiteAvailable");
            }
            return rslt;
        }

        public static bool IsDMSConnected { get; set; }

        /// <summary>
        /// True when that module was not found during OnConnection.
        /// </summary>
        public static bool IsEMDeskSite {
            get { return !m_bFileSiteAdded; }
        }

        /// <summary>
        /// Fetches the DMS through the DMS property, which reconnects servers, until one call
        /// returns a non-null value; after that, calls with bRefresh false return the cached Dms
        /// field. Example: a first call that gets null leaves bGetDMSFirstTime true, so the next
        /// call tries the property again.
        /// </summary>
        public DMS GetDMS(bool bRefresh) {
            if (bRefresh || bGetDMSFirstTime) {
                DMS dms = this.DMS;
                if (null != dms) {
                    bGetDMSFirstTime = false;
                }
                return dms;
            }
            return Dms;
        }

        private static EMailFiling m_emailFiling = null;

        /// <summary>
        /// Static table from mail item hash code to MailItemWrapper, shared by the inspector
        /// handlers and ribbon callbacks.
        /// </summary>
        private static Hashtable activeInspectorItems = null;
        /// <summary>
        /// Used in OIM mode and keyed by ConversationID; GetContent_AttachMenu empties and refills
        /// it.
        /// </summary>
        private static System.Collections.Hashtable s_activeMailItems = null;
        /// <summary>
        /// Created lazily by GetRDOSession and used by the folder event handlers and
        /// IsFolderLinkable.
        /// </summary>
        Redemption.RDOSession m_rdoSession = null;

#region Member Variables

        #region Debug member variables
        private bool newExplorerWnd = false;
        private bool defaultExplorerWnd = false;
        #endregion
        private static zalneLioWrapper m_zalneLioWrapper = null;
        private ActiveExplorers activeExplorers = null;
        /// <summary>
        /// Maps a MailItem object to its custom task pane; lookups use the key object's own
        /// equality, so they need the same object that was added.
        /// </summary>
        Hashtable m_htTaskPanes = new Hashtable(50);
        Debug Log = null;
        DMS Dms;
        /// <summary>
        /// Keyed by Outlook StoreID; an entry means folder events were hooked for that store, which
        /// IsAllowedStoreID, internalCaptureCurrentStore and exchMailStore_OnFolderCreated rely on.
        /// </summary>
        System.Collections.Generic.Dictionary<string, StoreWithFolderEventHooks> storesWithFolderEventHooks = 
            new System.Collections.Generic.Dictionary<string, StoreWithFolderEventHooks>();
        /// <summary>
        /// Backing list for HASHCODES; the DMS getter and ItemSend do nothing useful while it is
        /// null.
        /// </summary>
        ArrayList hashCodeExplorer;
        private Outlook.NameSpace m_namespace;
        Outlook.Explorer m_activeExplorer = null;
        Outlook.Folders m_selectedFolders = null;
        /// <summary>
        /// Also read by EnumerateFolderMappings, which hands folderName to the picker dialog.
        /// </summary>
        string folderName = null;
        string folderEntryID = null;
        string worksiteServer = null;
        /// <summary>
        /// Filled from the registry by ReadServerSettings and passed by ref to the link dialogs,
        /// which can update them.
        /// </summary>
        string worksiteUserName = null;
        string worksitePassword = null;
        string emServerURL = null;
        /// <summary>
        /// Redemption EntryID of the store in context, set by internalCaptureCurrentStore; it stays
        /// empty for stores without hooked folder events.
        /// </summary>
        string m_sInContextStoreID = string.Empty;
        /// <summary>
        /// Starts as the default suffix and is passed by ref to the link dialogs, which may change
        /// it for this instance.
        /// </summary>
        string folderSuffix = DalvaVel.Constants.DEFAULT_FOLDER_SUFFIX;
        Outlook.Explorer activeExplorer = null;
        Outlook.Inspectors inspectors = null;
        private IRibbonUI m_Ribbon;
        private bool m_bSimpleMAPICalled = false;

        private FileToWorkSiteTabPage.TagData td = null;

        System.Windows.Forms.Timer m_oTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Its Tick handler is InspectorTimer_Tick, which pauses the timer while it looks for
        /// untracked inspectors.
        /// </summary>
        System.Windows.Forms.Timer m_oInspectorTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Parallel lists filled by EnumerateFolderMappings: index i in each describes the same
        /// mapping, and all four go to the picker dialog together.
        /// </summary>
        ArrayList _arrDatabase = new ArrayList();
        ArrayList _arrFolderPath = new ArrayList();
        ArrayList _arrLinkOwner = new ArrayList();
        ArrayList _arrTagData = new ArrayList();
        /// <summary>
        /// Created by the DMS getter when no explorer hash code is recorded, and used by ItemSend
        /// in the same situation.
        /// </summary>
        ExplorerWrapper m_oExplorerWrapperForStandAloneInspector = null;

        private static string m_strCurrentUser;
        private static bool m_bFileSiteAdded = false;
        
        string m_strInstallPath = "";

        private Outlook.MAPIFolder oCurrentContextFolder;
        public ICTPFactory m_ctpFactory;
        private List<MarkedFolders> _markedFolders = new List<MarkedFolders>();
        private bool bGetDMSFirstTime = true;
        /// <summary>
        /// Handles already returned by the Find*Window methods, so each call hands out a window not
        /// given before; the Clean*WindowHandle methods release a handle for reuse.
        /// </summary>
        private ArrayList _arrInspectorWindowHandles = new ArrayList();
        private ArrayList _arrExplorerWndHandles = new ArrayList();

        /// <summary>
        /// Entry and store IDs recorded when an inspector opens, so Mail_Item_Closed can reopen the
        /// stored item.
        /// </summary>
        public class MailItemInfo
        {
            public string MailItemEntryID;
            public string StoreId;
        }

        Redemption.MAPIUtils mapiUtils = null;

        /// <summary>
        /// Maps a mail item's hash code to its MailItemInfo.
        /// </summary>
        System.Collections.Hashtable openMailItemObjects = null;

        /// <summary>
        /// Set of "conversation index^folder moniker" keys whose values are always empty.
        /// </summary>
        internal static System.Collections.Hashtable EmailsOpenedFromFileSite = new System.Collections.Hashtable();

#endregion
        /// <summary>
        /// -1 until UpdateOutlookOnlineMode runs, then 0 or 1; IsOutlookOnline is true only for 1.
        /// </summary>
        private static int s_nOnlineMode = -1;
        private static bool s_bOnConnectionComplete = false;
        public static bool s_bOnline = false;

        /// <summary>
        /// For EMM performance improvement
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> s_emailParents =
            new System.Collections.Generic.Dictionary<string, string>();
        public static System.Collections.ArrayList s_arrEntryIDs = new System.Collections.ArrayList();
        public static System.Collections.ArrayList s_arrActions = new System.Collections.ArrayList();
        public static System.Collections.Generic.Dictionary<string, string> s_EntryidandSid =
            new System.Collections.Generic.Dictionary<string, string>();

        public static System.Collections.ArrayList s_arrOpenedEmailEntryIDlist =
            new System.Collections.ArrayList();

#region Get/Set Properties
        public static bool IsOutlookOnline
        {
            get
            {
                if( s_nOnlineMode != 1)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Sets the mode to 0 once the store list is available, then to 1 if any primary Exchange
        /// mailbox is not in cached mode, stopping at that store. Stores are released as they are
        /// checked; errors are ignored and keep whatever value was set.
        /// </summary>
        private void UpdateOutlookOnlineMode()
        {
            try
            {
                Outlook.NameSpace ns = null;
                Outlook.Stores oStores = null;
                Outlook.Store oStore = null;
                if( null != applicationObject )
                {
                    ns = applicationObject.GetNamespace("MAPI");
                    if(null != ns)
                    {
                        oStores = ns.Stores;
                        if(null != oStores)
                        {
                            s_nOnlineMode = 0;
                            for (int i = 1; i <= oStores.Count; i++)
                            {
                                oStore = oStores[i];
                                Outlook.OlExchangeStoreType type = oStore.ExchangeStoreType;
                                if (type == Outlook.OlExchangeStoreType.olPrimaryExchangeMailbox)
                                {
                                    if (oStore.IsCachedExchange == false)
                                    {
                                        s_nOnlineMode = 1;
                                        break;
                                    }
                                }
                                Marshal.ReleaseComObject(oStore);
                            }
                            Marshal.ReleaseComObject(oStores);
                        }
                    }
                }
                if(null != ns)
                {
                    Marshal.ReleaseComObject(ns);
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// SMTP address found in OnConnection; null when no current user was available.
        /// </summary>
        public static string GetCurrentUser()
        {
            return m_strCurrentUser;
        }

#endregion

        /// <summary>
        /// Registers a mail item the same way Inspectors_NewInspector does, but without the Outbox
        /// check and using the item's own inspector; an unsaved item takes the IDs of the single
        /// explorer selection. A duplicate hash code makes Add throw, and the empty catch then
        /// skips creating the wrapper.
        /// </summary>
        public void CreateTaskPaneEx(Outlook.MailItem olMailItem) {
            Outlook.MAPIFolder parentFolder = null;
            try {
                if (null == olMailItem.EntryID) {
                    Outlook.Explorer oExplorer = olMailItem.Application.ActiveExplorer();
                    if (null != oExplorer && null != oExplorer.Selection && 1 == oExplorer.Selection.Count) {
                        Outlook.MailItem selectedItem = (Outlook.MailItem)oExplorer.Selection[1];
                        parentFolder = (Outlook.MAPIFolder)selectedItem.Parent;
                        if (null != parentFolder) {
                            MailItemInfo itemInfo = new MailItemInfo();
                            itemInfo.MailItemEntryID = selectedItem.EntryID;
                            itemInfo.StoreId = parentFolder.StoreID;
                            openMailItemObjects.Add(olMailItem.GetHashCode(), itemInfo);
                        }
                        try {
                            Marshal.ReleaseComObject(selectedItem);
                        }
                        catch (Exception ex) {
                            Log.Add(LogType.Verbose, "Inspectors_NewInspector - Release exception: " + ex.Message, "Connect");
                        }
                    }
                }
                else {
                    parentFolder = (Outlook.MAPIFolder)olMailItem.Parent;
                    if (null != parentFolder) {
                        MailItemInfo itemInfo = new MailItemInfo();
                        itemInfo.MailItemEntryID = olMailItem.EntryID;
                        itemInfo.StoreId = parentFolder.StoreID;
                        openMailItemObjects.Add(olMailItem.GetHashCode(), itemInfo);
                    }
                }
                if (null != parentFolder) {
                    Marshal.ReleaseComObject(parentFolder);
                    parentFolder = null;
                }
                MailHandler mMail = new MailHandler(false, EMMPanel.Debug.Log, olMailItem);
                string sOpenedFromLocation = AddEmailsOpenedFromWorkSite(ref mMail);
                MailItemWrapper mailItemWrapper = new MailItemWrapper(olMailItem.GetInspector, registry, applicationObject,
                    Log, this.DMS, mMail.FullConversationalIndex, sOpenedFromLocation);
                mailItemWrapper.Item_Closed += new MailItemEventHandler(Mail_Item_Closed);
                try {
                    activeInspectorItems.Add(mailItemWrapper.HashCode, mailItemWrapper);
                }
                catch { }
                if (IsEMDeskSite) {
                    RefreshRibbonControls();
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Ribbon callback that creates activeInspectorItems on first use and registers the
        /// inspector's mail item if its hash code is not tracked yet; it always returns false. The
        /// item and inspector references are released in finally.
        /// </summary>
        public bool OnShowHideEMToolbar(IRibbonControl control) {
            bool rslt = false;
            Outlook.MailItem olMailItem = null;
            Outlook.Inspector oInspector = null;
            try {
                oInspector = control.Context as Outlook.Inspector;
                if (null != oInspector) {
                    olMailItem = oInspector.CurrentItem as Outlook.MailItem;
                }
                if (null != olMailItem) {
                    if (null == activeInspectorItems) {
                        activeInspectorItems = new Hashtable(50);
                    }
                    if (!activeInspectorItems.Contains(olMailItem.GetHashCode())) {
                        Log.Add(LogType.Error, "Create EMToolbar - Taskpane", "Connect.OnShowHideEMToolbar");
                        CreateTaskPaneEx(olMailItem);
                    }
                    else {
                        Log.Add(LogType.Error, "EMToolbar - Taskpane found", "Connect.OnShowHideEMToolbar");
                    }
                }
            }
            catch (Exception ex) {
                Log.Add(LogType.Error, "Exception: " + ex.ToString(), "Connect:OnShowHideEMToolbar");
            }
            finally {
                if (null != olMailItem) {
                    Marshal.ReleaseComObject(olMailItem);
                    olMailItem = null;
                }
                if (null != oInspector) {
                    Marshal.ReleaseComObject(oInspector);
                    oInspector = null;
                }
            }
            return rslt;
        }

        /// <summary>
        /// Forwards the ribbon command to EnableEMToolbar; errors are ignored.
        /// </summary>
        public void EmailFiling( IRibbonControl control )
        {
            try
            {
                EnableEMToolbar(control);
            }
            catch (System.Exception)
            {
            }
        }


        /// <summary>
        /// Stores one task pane per mail item, replacing any earlier entry for the same item; the
        /// replaced pane is only removed from the table.
        /// </summary>
        public void AddTaskPanes( Outlook.MailItem oMail, ref CustomTaskPane oCTP) {
            try {
                if (m_htTaskPanes.Contains(oMail)) {
                    if (null != Log)
                    {
                        Log.Add(LogType.Verbose, "Taskpane already exists in the map", "AddTaskPanes");
                    }
                    m_htTaskPanes.Remove(oMail);
                }
                m_htTaskPanes.Add(oMail, oCTP);
                EMMPanel.Debug.Log.Add(LogType.Verbose, "#####################              m_htTaskPanes.Count = " + m_htTaskPanes.Count, "Connct.AddTaskPanes");
            }
            catch (Exception ex) {
                if (null != Log) {
                    Log.Add(LogType.Verbose, "exception - " + ex.Message, "AddTaskPanes");
                }
            }
        }

        /// <summary>
        /// Releases the pane's COM object and drops the entry; an unknown item only logs the
        /// current count.
        /// </summary>
        public void RemoveTaskPanes(Outlook.MailItem oMail) {
            try {
                if (m_htTaskPanes.Contains(oMail)) {
                    CustomTaskPane oCTP = (CustomTaskPane)m_htTaskPanes[oMail];
                    if (null != oCTP) {
                        Marshal.ReleaseComObject(oCTP);
                    }
                    oCTP = null;
                    m_htTaskPanes.Remove(oMail);
                }
                EMMPanel.Debug.Log.Add(LogType.Verbose, "#####################              m_htTaskPanes.Count = " + m_htTaskPanes.Count, "Connct.RemoveTaskPanes");
            }
            catch (Exception ex) {
                if (null != Log) {
                    Log.Add(LogType.Verbose, "exception - " + ex.Message, "RemoveTaskPanes");
                }
            }
        }

        /// <summary>
        /// Errors are logged at verbose level and give false.
        /// </summary>
        public bool IsTaskPaneAllreadyExists(Outlook.MailItem oMail) {
            bool rtnVal = false;

            try {
                rtnVal = m_htTaskPanes.Contains( oMail );
                EMMPanel.Debug.Log.Add(LogType.Verbose, "#####################              m_htTaskPanes.Count = " + m_htTaskPanes.Count, "Connct.IsTaskPaneAllreadyExists");
            }
            catch (Exception ex)
            {
                if (null != Log)
                {
                    Log.Add(LogType.Verbose, "exception - " + ex.Message, "IsTaskPaneAllreadyExists");
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Loads ribbon XML for OIM mode. Each supported ribbon ID maps to an XML file in the
        /// install directory; a file that exists and is non-empty overrides the embedded resource,
        /// otherwise the embedded OIM resource is used, and unknown IDs give an empty string.
        /// Example: Microsoft.Outlook.Mail.Read with no file returns customUIReadMessageOIM.
        /// </summary>
        private string GetCustomUIOIM(string RibbonID) {
            string rslt = string.Empty;
            System.IO.StreamReader strString = null;
            try {
                string sFileName = string.Empty;
                switch( RibbonID ) {
                    case "Microsoft.Outlook.MeetingRequest.Send":
                    case "Microsoft.Outlook.Mail.Compose":
                        sFileName = "customUINewMessage.xml";
                        break;
                    case "Microsoft.Outlook.Mail.Read":
                        sFileName = "customUIReadMessage.xml";
                        break;
                    case "Microsoft.Outlook.Task":
                        sFileName = "customUITask.xml";
                        break;
                    case "Microsoft.Outlook.Appointment":
                        sFileName = "customUIAppointment.xml";
                        break;
                    case "Microsoft.Outlook.Explorer":
                        sFileName = "customUIExplorer.xml";
                        break;
                }
                if (!string.IsNullOrEmpty(sFileName)) {
                    sFileName = RegistryHandler.GetInstallPath() + sFileName;
                    if (System.IO.File.Exists(sFileName)) {
                        strString = new System.IO.StreamReader(sFileName);
                        if (null != strString) {
                            rslt = strString.ReadToEnd();
                        }
                    }
                }

                if (string.IsNullOrEmpty(rslt)) {
                    switch (RibbonID) {
                        case "Microsoft.Outlook.MeetingRequest.Send":
                        case "Microsoft.Outlook.Mail.Compose":
                            rslt = WorkSiteEmailManagement.Properties.Resources.customUINewMessageOIM;
                            break;
                        case "Microsoft.Outlook.Mail.Read":
                            rslt = WorkSiteEmailManagement.Properties.Resources.customUIReadMessageOIM;
                            break;
                        case "Microsoft.Outlook.Task":
                            rslt = WorkSiteEmailManagement.Properties.Resources.customUITaskOIM;
                            break;
                        case "Microsoft.Outlook.Appointment":
                            rslt = WorkSiteEmailManagement.Properties.Resources.customUIAppointmentOIM;
                            break;
                        case "Microsoft.Outlook.Explorer":
                            rslt = WorkSiteEmailManagement.Properties.Resources.customUIExplorerOIM;
                            break;
                        default:
                            rslt = string.Empty;
                            break;
                    }
                }

                // For major version 14 the explorer ribbon loses the NewInlineFolder override;
                // only that exact element text is removed, so any change in its spacing or
                // attribute order would leave it in place.
                if (14 == _version &&
                    0 == String.Compare(RibbonID, "Microsoft.Outlook.Explorer", true)) {
                    if (!string.IsNullOrEmpty(rslt)) {
                        rslt = rslt.Replace("<command idMso=\"NewInlineFolder\" onAction=\"HookNewFolderAction\"/>",
                            "");
                    }
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, ex.ToString(), "Connect.InternalGetCustomUI");
            }
            finally {
                // The reader is closed in finally, also when ReadToEnd fails.
                if (null != strString) {
                    strString.Close();
                    strString = null;
                }
            }
            return rslt;
        }

        /// <summary>
        /// Chooses ribbon XML per ribbon ID: OIM mode uses GetCustomUIOIM; EMDeskSite mode maps
        /// nine IDs, with meeting request and post compose returning empty; other installs on
        /// Outlook 14 or later customize only the explorer, read and compose ribbons. Anything
        /// else, or an error, returns an empty string, which leaves that ribbon uncustomized.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            string retValue = string.Empty;
            try
            {
                if (RegistryHandler.IsOIM) {
                    retValue = GetCustomUIOIM(RibbonID);
                }
                else {
                    if (IsEMDeskSite) {
                        switch (RibbonID)
                        {
                            case "Microsoft.Outlook.Explorer":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIExplorer;
                                if (14 == _version)
                                {
                                    retValue = retValue.Replace("<command idMso=\"NewInlineFolder\" onAction=\"HookNewFolderAction\"/>",
                                        "");
                                }
                                break;
                            case "Microsoft.Outlook.MeetingRequest.Send":
                            case "Microsoft.Outlook.Post.Compose":
                                break;
                            case "Microsoft.Outlook.Contact":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIContact;
                                break;
                            case "Microsoft.Outlook.Task":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUITask;
                                break;
                            case "Microsoft.Outlook.Appointment":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIAppointment;
                                break;
                            case "Microsoft.Outlook.Journal":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIJournal;
                                break;
                            case "Microsoft.Outlook.DistributionList":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIDistributionList;
                                break;
                            case "Microsoft.Outlook.Mail.Compose":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUINewMessage;
                                break;
                            case "Microsoft.Outlook.Mail.Read":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIReadMessage;
                                break;
                            default:
                                retValue = string.Empty;
                                break;
                        }
                    }
                    else if (this.Version >= 14) {
                        switch (RibbonID)
                        {
                            case "Microsoft.Outlook.Explorer":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIExplorer;
                                if (14 == _version)
                                {
                                    retValue = retValue.
                                        Replace("<command idMso=\"NewInlineFolder\" onAction=\"HookNewFolderAction\"/>",
                                        "");
                                }
                                break;
                            case "Microsoft.Outlook.Mail.Read":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUIReadMessage_FSEM;
                                break;
                            case "Microsoft.Outlook.Mail.Compose":
                                retValue = WorkSiteEmailManagement.Properties.Resources.customUINewMessage;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retValue = string.Empty;
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.GetCustomUI");
            }

            return retValue;
        }

        /// <summary>
        /// Keeps the ribbon object so RefreshRibbonControls can invalidate controls later.
        /// </summary>
        public void Ribbon_OnLoad(IRibbonUI ribbon)
        {
            m_Ribbon = ribbon;
        }

        /// <summary>
        /// Maps a ribbon image ID to an icon resource drawn at the system small-icon size, converts
        /// it to a bitmap and then to an IPictureDisp through AxHost2.Convert. Two images keep
        /// their own transparency and the rest get MakeTransparent; unknown IDs and errors return
        /// null.
        /// </summary>
        public stdole.IPictureDisp getImages(string imageID)
        {
            stdole.IPictureDisp pictDisp = null;
            bool makeTranceparent = true;
            try
            {
                Bitmap bmp = null;
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(
                    "WorkSiteEmailManagement.Properties.Resources", this.GetType().Assembly);
                switch (imageID)
                {
                    case "InsertIcon":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.Insert_Attachment, SystemInformation.SmallIconSize).ToBitmap();
                        makeTranceparent = false;
                        break;
                    case "SaveAttachmentsIcon":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.save_attachment_weldavo, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "PropertiesIcon":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.WorkSiteProperties, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "WhereFiled":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.where_filed, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "FilingLocation":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.FileGoTo, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "EmailFiling":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.File, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "RegisterServer":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.server_connected, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "allattachments":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.save_attachment_weldavo, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "DefaultEmailProfile":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.email_profile_defaults, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "DefaultDocumentProfile":
                        makeTranceparent = false;
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.Document_Profile_Defaults, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "SaveToWorkSite":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.File, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "FolderWorksite":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources._32_FolderWorksite, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    case "GoTo":
                        bmp = new Icon(WorkSiteEmailManagement.Properties.Resources.FileGoTo, SystemInformation.SmallIconSize).ToBitmap();
                        break;
                    default:
                        break;
                }

                if (null != bmp) {
                    if (makeTranceparent) {
                        bmp.MakeTransparent();
                    }
                    pictDisp = AxHost2.Convert(bmp);
                }
            }
            catch (Exception ex)
            {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.getImages");
            }

            return pictDisp;
        }

        /// <summary>
        /// Works on a copy, so the caller's bitmap is unchanged; pixels of color c become
        /// transparent.
        /// </summary>
        private Bitmap MakeTransparentBitmap(Bitmap b, Color c)
        {
            Bitmap bitmap = new Bitmap(b);
            bitmap.MakeTransparent(c);

            return bitmap;
        }

        /// <summary>
        /// This and the following label and screentip callbacks return localized resource strings
        /// without reading the control, so every control bound to one callback shows the same text;
        /// some pairs, such as the properties label and screentip, share one string.
        /// </summary>
        public string getScreentipInsertWorkSiteAttachments(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.STip_Insert_Attachments_From_WorkSite;
        }

        public string getInsertWS(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.InsertAttachment_1018;
        }

        public string getWorkSiteGroupLabel(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.WorkSite_Group;
        }
        
        /// <summary>
        /// Asks an external COM command for its menu text: the type is looked up by ProgID with
        /// throwOnError true, so an unregistered command throws and the empty catch returns an
        /// empty label. The command is initialized with an empty context before Update and MenuText
        /// are used.
        /// </summary>
        public string getSaveAttachments(Microsoft.Office.Core.IRibbonControl control)
        {
            string strVal = "";
            try
            {
                ICommand icmd = null;
                System.Type t = System.Type.GetTypeFromProgID("quadeZo.AttachmentMenuMgrCmd", true);
                if (t != null)
                {
                    object o = Activator.CreateInstance(t);
                    icmd = o as ICommand;
                }

                if (icmd != null)
                {
                    ContextItems oContextItems = new ContextItems();
                    icmd.Initialize(oContextItems);
                    icmd.Update();
                    strVal = icmd.MenuText;
                }
            }
            catch
            {
            }

            return strVal;
        }//SaveAttachments

        public string getScreentipSaveWorkSiteAttachments(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.STip_Save_Attachments_To_WorkSite;
        }

        public string getProperties(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.PropertiesSubmenuCaption;
        }

        public string getScreentipWorkSiteProperties(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.PropertiesSubmenuCaption;
        }

        public string getWhereUsed(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.WhereUsed_SubMenu_Caption;
        }

        public string getScreentipFiledlocations(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.STip_Filed_Locations_for_EMail;
        }

        public string getScreentipRegisterServer(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.screenTipRegisterUnregisterServer;
        }

        public string getScreenTipDocumentProfileDefaults(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.screenTipDocumentProfileDefaults;
        }

        public string getLabelRegisterServer(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.labelRegisterUnregisterServer;
        }

        public string getScreentipEmailProfDefaults(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.labelEmailProfileDefaults;
        }

        public string getLabelEmailProfDefaults(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.labelEmailProfileDefaults;
        }

        public string getScreentipSaveToWorkSite(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.labelSaveToWorkSite;
        }

        public string getLabelSaveToWorkSite(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.labelSaveToWorkSite;
        }

        public string getLabelGoTo(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.Go_To_WorkSite_Folder_MenuText;
        }

        public string getLabelShowContents(Microsoft.Office.Core.IRibbonControl control)
        {
            return WorkSiteEmailManagement.Properties.Resources.All_Emails_For_Matter_MenuText;
        }

        /// <summary>
        /// Builds the dynamic attachment menu XML for the current mail, taken from an inspector or
        /// from a single selected mail in an explorer. The wrapper comes from ActiveItems by hash
        /// code; in OIM mode without one, a fresh wrapper is created for this mail. Up to 13
        /// attachment names become submenus, with a Select All button when there is more than one;
        /// otherwise, or on error, a single None button is returned.
        /// </summary>
        public string GetContent_AttachMenu(Microsoft.Office.Core.IRibbonControl control)
        {
            string s = "";
            List<string> ar = null;
            System.Text.StringBuilder noneBuilder = null;
            System.Text.StringBuilder myStringBuilder = null;
            Outlook.MailItem mail = null;
            MailItemWrapper mailItemWrapper = null;
            MailHandler mMail = null;
            try
            {
                noneBuilder = new System.Text.StringBuilder(@"<menu  xmlns=""http://schemas.microsoft.com/office/2006/01/customui"" >");
                noneBuilder.AppendFormat(@"<button id=""none0"" label=""{0}"" />", WorkSiteEmailManagement.Properties.Resources.None);
                noneBuilder.Append("</menu >");

                Outlook.Inspector oInspector = null;
                Outlook.Explorer oExplorer = null;
                if( null != control ) {
                    if( control.Context is Outlook.Inspector ) {
                        oInspector = (Outlook.Inspector)control.Context;
                    } else if( control.Context is Outlook.Explorer ) {
                        oExplorer = (Outlook.Explorer)control.Context;
                    }
                }

                if( null != oInspector ) {
                    mail = (Microsoft.Office.Interop.Outlook.MailItem)((Outlook.Inspector)control.Context).CurrentItem;
                } else {
                    if( null == oExplorer && null != applicationObject ) {
                        oExplorer = applicationObject.ActiveExplorer();
                    }
                    if (null != oExplorer) {
                        if (null != oExplorer.Selection) {
                            if (1 == oExplorer.Selection.Count) {
                                if (oExplorer.Selection[1] is Outlook.MailItem) {
                                    mail = (Microsoft.Office.Interop.Outlook.MailItem)oExplorer.Selection[1];
                                }
                            }
                        }
                    }
                }

                if( null != mail && ActiveItems.Contains(mail.GetHashCode()) ) {
                    mailItemWrapper = (MailItemWrapper)ActiveItems[mail.GetHashCode()];
                }

                // special treatment for OIM
                if( null == mailItemWrapper ) {
                    // In OIM mode only one wrapper is kept: all earlier ones are uninitialized and
                    // the table cleared before a wrapper is made for the current mail.
                    if (RegistryHandler.IsOIM) {
                        System.Collections.IDictionaryEnumerator myEnumerator =
                            s_activeMailItems.GetEnumerator();
                        while (myEnumerator.MoveNext()) {
                            MailItemWrapper wrapper = (MailItemWrapper)myEnumerator.Value;
                            wrapper.UnInitialize();
                            wrapper = null;
                        }
                        s_activeMailItems.Clear();

                        mMail = new MailHandler(false, EMMPanel.Debug.Log, mail);
                        string sOpenedFromLocation = AddEmailsOpenedFromWorkSite(ref mMail);
                        mailItemWrapper = new MailItemWrapper(mail.GetInspector, registry, applicationObject, 
                            Log, this.DMS, mMail.FullConversationalIndex, sOpenedFromLocation);
                        try {
                            // Keyed by ConversationID; a duplicate key makes Add throw and the
                            // catch ignores it.
                            s_activeMailItems.Add(mailItemWrapper.ConversationID, mailItemWrapper);
                        }
                        catch { }
                    }
                }

                if (null != mailItemWrapper) {
                    ar = mailItemWrapper.Attachments();
                }

                if (null != ar && 0 != ar.Count) {
                    myStringBuilder = new System.Text.StringBuilder(@"<menu  xmlns=""http://schemas.microsoft.com/office/2006/01/customui"" >");

                    // Example: 15 attachments list the first 13, and because the count is above
                    // one a separator and the Select All button follow.
                    for (int myCount = 0; myCount < ar.Count && 13 > myCount; myCount++) {
                        string outMessage = ar[myCount];

                        // & is replaced first so the entities added next are not escaped twice:
                        // "A&B<1>" becomes "A&amp;B&lt;1&gt;".
                        outMessage = outMessage.Replace("&", "&amp;");
                        outMessage = outMessage.Replace("\"", "&quot;");
                        outMessage = outMessage.Replace("<", "&lt;");
                        outMessage = outMessage.Replace(">", "&gt;");
                        outMessage = outMessage.Replace("'", "&apos;");

                        AppendMenuItem(outMessage, myStringBuilder, myCount);
                    }

                    if (1 < ar.Count) {
                        myStringBuilder.Append(@"<menuSeparator id=""menusep1"" />");
                        myStringBuilder.AppendFormat(@"<button id=""button2"" label=""{0}"" getImage=""getAttachmentICON"" tag=""SelectAllAttachments"" onAction=""OnActionSelectAttachments"" />", WorkSiteEmailManagement.Properties.Resources.SelectAttachmentsFromList);
                    }

                    myStringBuilder.Append("</menu >");

                    s = myStringBuilder.ToString();
                }
                else {
                    s = noneBuilder.ToString();
                }
            }
            catch (Exception ex) {
                s = noneBuilder.ToString();
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.GetContent_AttachMenu");
            }

            return s;
        }

        /// <summary>
        /// Chooses a submenu icon from the tag. Names with a dot get the shell icon of the text
        /// from the last dot, e.g. "report.final.pdf" uses ".pdf"; a tag without a dot gets the
        /// Worksite resource icon only when it is SelectAllAttachments, otherwise null. Errors
        /// return null.
        /// </summary>
        public System.Drawing.Bitmap getAttachmentICON(IRibbonControl control)
        {
            string sTag = control.Tag;
            System.Drawing.Bitmap rslt = null;
            string sExtension = string.Empty;
            try {
                if (null != sTag) {
                    int index = sTag.LastIndexOf('.');
                    if (-1 != index) {
                        sExtension = sTag.Substring(index);
                    }

                    if (string.IsNullOrEmpty(sExtension)) {
                        if (0 == string.Compare(sTag, "SelectAllAttachments", StringComparison.OrdinalIgnoreCase)) {
                            rslt = new Icon(WorkSiteEmailManagement.Properties.Resources.Worksite, SystemInformation.SmallIconSize).ToBitmap();
                            if (null != rslt) {
                                rslt.MakeTransparent();
                            }
                        }
                    }
                    else {
                        rslt = GetIconFromFileExtension(sExtension);
                    }
                }
            }
            catch { }
            return rslt;
        }

        /// <summary>
        /// Obtains the shell's small icon for an extension by creating an empty temporary file with
        /// that extension and asking SHGetFileInfo for its icon. Extensions containing '[', ']' or
        /// a space are replaced by .msg, and a leading dot is added when missing, e.g. "pdf"
        /// becomes ".pdf". The temp file is created only when absent and is kept for later calls.
        /// </summary>
        private System.Drawing.Bitmap GetIconFromFileExtension(string sExtension) {
            System.Drawing.Bitmap rslt = null;
            try {
                char[] invalidValues = { '[', ']', ' ' };
                if (string.Empty == sExtension ||
                    -1 != sExtension.IndexOfAny(invalidValues))
                {
                    // in this case use msg type
                    sExtension = ".msg";

                }

                if (sExtension[0] != '.') {
                    sExtension = "." + sExtension;
                }

                string path = System.IO.Path.GetTempPath();
                string tempFileName = "B5D1879E7EC6493b9CAB92B90099DFB6" + sExtension;

                tempFileName = System.IO.Path.Combine(path, tempFileName);

                if (!System.IO.File.Exists(tempFileName)) {
                    System.IO.File.Create(tempFileName);
                }

                IntPtr systemShellResult = IntPtr.Zero;
                SHFILEINFO shellFileInformation = new SHFILEINFO();
                systemShellResult = Win32.SHGetFileInfo(tempFileName, 0, ref shellFileInformation,
                    (uint)Marshal.SizeOf(shellFileInformation), (uint)(Win32.SHGFI.SHGFI_ICON |
                    Win32.SHGFI.SHGFI_SMALLICON));

                if (systemShellResult != IntPtr.Zero) {
                    rslt = System.Drawing.Bitmap.FromHicon(shellFileInformation.hIcon);
                    rslt.MakeTransparent();
                }
            }
            catch (Exception e) {
                rslt = null;
                Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace, "Connect.GetIconFromFileExtension");
            }
            return rslt;
        }

        /// <summary>
        /// Opens the attachment selection dialog for the current mail: the wrapper is looked up by
        /// hash code in ActiveItems, otherwise by ConversationID among the OIM wrappers in
        /// s_activeMailItems. Without a matching wrapper nothing happens.
        /// </summary>
        public void OnActionSelectAttachments(IRibbonControl control)
        {
            Outlook.MailItem olMailItem = null;
            MailItemWrapper mailItemWrapper = null;
            try
            {
                Outlook.Inspector oInspection = null;
                Outlook.Explorer oExplorer = null;
                if( null != control ) {
                    if( control.Context is Outlook.Inspector ) {
                        oInspection = (Outlook.Inspector)control.Context;
                    } else if( control.Context is Outlook.Explorer ) {
                        oExplorer = (Outlook.Explorer)control.Context;
                    }
                }
                if( null != oInspection ) {
                    olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oInspection.CurrentItem;
                } else {
                    if( null == oExplorer && null != applicationObject ) {
                        oExplorer = applicationObject.ActiveExplorer();
                    }
                    if (null != oExplorer) {
                        if (null != oExplorer.Selection) {
                            if (1 == oExplorer.Selection.Count) {
                                if (oExplorer.Selection[1] is Outlook.MailItem) {
                                    olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oExplorer.Selection[1];
                                }
                            }
                        }
                    }
                }

                if (null != olMailItem && ActiveItems.Contains(olMailItem.GetHashCode())) {
                    mailItemWrapper = (MailItemWrapper)ActiveItems[olMailItem.GetHashCode()];
                }
                else
                {
                    string sConvID = olMailItem.ConversationID;
                    System.Collections.IDictionaryEnumerator myEnumerator =
                        s_activeMailItems.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        MailItemWrapper wrapper = (MailItemWrapper)myEnumerator.Value;
                        string sConvID2 = wrapper.ConversationID;
                        if (sConvID2 == sConvID)
                        {
                            mailItemWrapper = wrapper;
                            break;
                        }
                    }
                }

                if (null != mailItemWrapper) {
                    mailItemWrapper.ShowSelectAttachmentsDlg();
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.OnActionSelectAttachments");
            }
        }

        /// <summary>
        /// Saves the attachment named by control.Tag as a new DMS document through the mail item's
        /// wrapper, found the same way as in OnActionSelectAttachments.
        /// </summary>
        public void OnActionSaveAsDocument(IRibbonControl control)
        {
            Outlook.MailItem olMailItem = null;
            MailItemWrapper mailItemWrapper = null;
            try
            {
                Outlook.Inspector oInspection = null;
                Outlook.Explorer oExplorer = null;
                if( null != control ) {
                    if( control.Context is Outlook.Inspector ) {
                        oInspection = (Outlook.Inspector)control.Context;
                    } else if( control.Context is Outlook.Explorer ) {
                        oExplorer = (Outlook.Explorer)control.Context;
                    }
                }
                if( null != oInspection ) {
                    olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oInspection.CurrentItem;
                } else {
                    if (null == oExplorer && null != applicationObject) {
                        oExplorer = applicationObject.ActiveExplorer();
                    }
                    if (null != oExplorer) {
                        if (null != oExplorer.Selection) {
                            if (1 == oExplorer.Selection.Count) {
                                if (oExplorer.Selection[1] is Outlook.MailItem) {
                                    olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oExplorer.Selection[1];
                                }
                            }
                        }
                    }
                }

                if (null != olMailItem && ActiveItems.Contains(olMailItem.GetHashCode())) {
                    mailItemWrapper = (MailItemWrapper)ActiveItems[olMailItem.GetHashCode()];
                }
                else
                {
                    string sConvID = olMailItem.ConversationID;
                    System.Collections.IDictionaryEnumerator myEnumerator =
                        s_activeMailItems.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        MailItemWrapper wrapper = (MailItemWrapper)myEnumerator.Value;
                        string sConvID2 = wrapper.ConversationID;
                        if (sConvID2 == sConvID)
                        {
                            mailItemWrapper = wrapper;
                            break;
                        }
                    }
                }

                if (null != mailItemWrapper) {
                    mailItemWrapper.SaveAttachmentAsNewDocument(control.Tag);
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.OnActionSaveAsDocument");
            }
        }

        /// <summary>
        /// Same lookup, but saves the tagged attachment as a new version;
        /// OnActionSaveAsNewVersionEnabled decides whether the button is enabled.
        /// </summary>
        public void OnActionSaveAsNewVersion(IRibbonControl control)
        {
            Outlook.MailItem olMailItem = null;
            MailItemWrapper mailItemWrapper = null;
            try
            {
                Outlook.Inspector oInspection = null;
                Outlook.Explorer oExplorer = null;
                if( null != control ) {
                    if( control.Context is Outlook.Inspector ) {
                        oInspection = (Outlook.Inspector)control.Context;
                    } else if( control.Context is Outlook.Explorer ) {
                        oExplorer = (Outlook.Explorer)control.Context;
                    }
                }
                if( null != oInspection ) {
                    olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oInspection.CurrentItem;
                } else {
                    if (null == oExplorer && null != applicationObject) {
                        oExplorer = applicationObject.ActiveExplorer();
                    }
                    if (null != oExplorer) {
                        if (null != oExplorer.Selection) {
                            if (1 == oExplorer.Selection.Count) {
                                if (oExplorer.Selection[1] is Outlook.MailItem) {
                                    olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)oExplorer.Selection[1];
                                }
                            }
                        }
                    }
                }

                if (null != olMailItem && ActiveItems.Contains(olMailItem.GetHashCode())) {
                    mailItemWrapper = (MailItemWrapper)ActiveItems[olMailItem.GetHashCode()];
                }
                else
                {
                    string sConvID = olMailItem.ConversationID;
                    System.Collections.IDictionaryEnumerator myEnumerator =
                        s_activeMailItems.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        MailItemWrapper wrapper = (MailItemWrapper)myEnumerator.Value;
                        string sConvID2 = wrapper.ConversationID;
                        if (sConvID2 == sConvID)
                        {
                            mailItemWrapper = wrapper;
                            break;
                        }
                    }
                }

                if (null != mailItemWrapper) {
                    mailItemWrapper.SaveAttachmentAsNewVersion(control.Tag);
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.OnActionSaveAsNewVersion");
            }
        }

        /// <summary>
        /// Ribbon form of OnShowFolderContentsClick for a folder context menu: the clicked folder
        /// is stored in oCurrentContextFolder for the shared lookup and released in finally, and
        /// other contexts do nothing. It uses the same debounce timestamp as the command bar
        /// handler.
        /// </summary>
        public void OnActionShowContentsButtonClicked(IRibbonControl control)
        {
            IManFolder pIManFolder = null;
            if (control.Context is Microsoft.Office.Interop.Outlook.Folder) {
                oCurrentContextFolder = control.Context as Outlook.MAPIFolder;

                try {
                    if (dtShowFolderContents.AddMilliseconds(100) < DateTime.Now) {
                        Cursor.Current = Cursors.WaitCursor;
                        string sDatabaseName = "";


                        GetMarkedFolderRetCode eCode = GetIManFolderForOutlookFolder(ref oCurrentContextFolder, ref sDatabaseName,
                            ref pIManFolder);
                        if (null == pIManFolder) {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to get iManFolder for this Outlook folder",
                                "Connect.OnShowFolderContentsClick");
                            ProcessMarkedFolderReturnCode(eCode, ref oCurrentContextFolder);
                        }
                        else {
                            string sMoniker = pIManFolder.ObjectID;
                            if (String.Empty == sMoniker) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to get moniker",
                                    "Connect.OnShowFolderContentsClick");
                            }
                            else {
                                byte[] msgBytes = System.Text.Encoding.Default.GetBytes(sMoniker);
                                int msgLength = msgBytes.Length;

                                NativeMethods.COPYDATASTRUCT cds;

                                cds.dwData = (IntPtr)(101);
                                cds.lpData = sMoniker;
                                cds.cbData = msgLength + 1;

                                IntPtr ipSendTo = NativeMethods.FindWindow("NRTWindow", "NRTMSGHiddenWin");
                                if (IntPtr.Zero == ipSendTo) {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Failed to find NRTMSGHiddenWin",
                                        "Connect.OnShowFolderContentsClick");
                                }
                                else {
                                    NativeMethods.SendMessage((int)ipSendTo, NativeMethods.WM_COPYDATA, 0, ref cds);
                                }
                            }
                        } //end of if (null == pIManFolder)
                    }
                }
                catch (Exception e) {
                    EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + e.Message + e.StackTrace,
                        "Connect.OnShowFolderContentsClick");
                }
                finally {
                    try {
                        if ((object)oCurrentContextFolder != null) {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(oCurrentContextFolder);
                            oCurrentContextFolder = null;
                        }
                        Cursor.Current = Cursors.Default;
                        dtShowFolderContents = DateTime.Now;
                    }
                    catch {
                    }
                }
            }
        }

        /// <summary>
        /// Ribbon form of OnGoToFolderClick for a folder context. Outside EMDeskSite mode, major
        /// version 14 uses one ribbon-link class, versions above 14 another and earlier versions a
        /// third, each given the resolved DMS folder. The Go To debounce timestamp is shared with
        /// OnGoToFolderClick.
        /// </summary>
        public void OnActionGoToButtonClicked(IRibbonControl control)
        {
            if (control.Context is Microsoft.Office.Interop.Outlook.Folder) {
                oCurrentContextFolder = control.Context as Outlook.MAPIFolder;
                IManFolder pIManFolder = null;
                try {
                    EMMPanel.Debug.Log.Add(LogType.Error, "###Begin OnActionGoToButtonClicked()", "OnActionGoToButtonClicked");
                    if (dtGoToFolder.AddMilliseconds(100) < DateTime.Now) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Within 100 Milli seconds...", "OnActionGoToButtonClicked");
                        Cursor.Current = Cursors.WaitCursor;

                        string sDatabaseName = "";
                        
                        GetMarkedFolderRetCode eCode = GetIManFolderForOutlookFolder(ref oCurrentContextFolder, ref sDatabaseName,
                            ref pIManFolder);
                        if (null != pIManFolder) {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Found link folder..." + pIManFolder.Name, "OnActionGoToButtonClicked");

                            if (IsEMDeskSite) {
                                string sArguments = string.Format("iwl:dms={0}&database={1}&folder={2}",
                                    sDatabaseName, pIManFolder.Database.Name, pIManFolder.FolderID);
                                string exePath = registry.WorksiteInstallPath + "IwlProtocol.exe";

                                System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo();
                                procStartInfo.FileName = exePath;
                                procStartInfo.Arguments = sArguments;
                                procStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                                procStartInfo.UseShellExecute = true;

                                EMMPanel.Debug.Log.Add(LogType.Verbose, "Launching " + exePath + " with " + sArguments,
                                    "Connect.OnActionGoToButtonClicked");
                                System.Diagnostics.Process proc = System.Diagnostics.Process.Start(procStartInfo);
                            }
                            else {   
                                if (14 == Version) {
                                    EMMPanel.Debug.Log.Add(LogType.Error, "Outlook version is 2010", "OnActionGoToButtonClicked");
                                    Interop.imFileSite.imFileSiteRibbonLink oRibbonLink =
                                    new Interop.imFileSite.imFileSiteRibbonLink();
                                    oRibbonLink.GoToLocation(pIManFolder);
                                }
                                else if(Version >= 14) {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Outlook version is >= 2010", "OnActionGoToButtonClicked");
                                    Interop.imFileSiteEx.imFileSiteRibbonLink oRibbonLink = 
                                        new Interop.imFileSiteEx.imFileSiteRibbonLink();
                                    oRibbonLink.GoToLocation(pIManFolder);
                                }
                                else {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Outlook version is 2007", "OnActionGoToButtonClicked");
                                    Interop.NRTExchLib.NRTExchIWRibbonLink oNRTExchIWRibbonLink =
                                        new Interop.NRTExchLib.NRTExchIWRibbonLink();

                                    oNRTExchIWRibbonLink.GoToLocation(pIManFolder);
                                }
                            }
                        }
                        else {
                            EMMPanel.Debug.Log.Add(LogType.Verbose, "Run ProcessMarkedFolderReturnCode", "OnActionGoToButtonClicked");
                            ProcessMarkedFolderReturnCode(eCode, ref oCurrentContextFolder);
                        } //end of if (null != pIManfolder)
                    }
                }
                catch (Exception ex) {
                    EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "Connect.OnActionGoToButtonClicked");
                }
                finally {
                    if (null != pIManFolder) {
                        Marshal.ReleaseComObject(pIManFolder);
                        pIManFolder = null;
                    }

                    Cursor.Current = Cursors.Default;

                    dtGoToFolder = DateTime.Now;
                }
            }
            EMMPanel.Debug.Log.Add(LogType.Error, "###END OnActionGoToButtonClicked()", "OnActionGoToButtonClicked");
        }

        /// <summary>
        /// Captures the store of the given folder, or of the active explorer's current folder when
        /// null, into m_sInContextStoreID, which is cleared first so a failure leaves it empty.
        /// Always returns false.
        /// </summary>
        private bool captureCurrentStore2(Outlook.MAPIFolder olFolder) {
            try {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "Enter", "Connect.captureCurrentStore2");

                m_sInContextStoreID = string.Empty;
                
                Outlook.Store currentStore = null;
                if (null == olFolder) {
                    olFolder = applicationObject.ActiveExplorer().CurrentFolder;
                }
                if (null != olFolder) {
                    currentStore = olFolder.Store;

                    if (null != currentStore) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Selected Store name: " + currentStore.DisplayName, "Connect.captureCurrentStore");
                        internalCaptureCurrentStore(currentStore);
                    }
                }
            }
            catch (Exception e) {
                EMMPanel.Debug.Log.Add(LogType.Error, e.ToString(), "Connect.captureCurrentStore");
            }

            EMMPanel.Debug.Log.Add(LogType.Verbose, "Exit", "Connect.captureCurrentStore2");
            return false;
        }

        /// <summary>
        /// Ribbon callback that captures the store of the clicked folder or store into
        /// m_sInContextStoreID; the field is cleared first, so any other context leaves it empty,
        /// and the method always returns false.
        /// </summary>
        public bool captureCurrentStore(IRibbonControl control) {
            try {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "Enter", "Connect.captureCurrentStore");

                m_sInContextStoreID = string.Empty;


                if (control.Context is Microsoft.Office.Interop.Outlook.Folder ||
                    control.Context is Microsoft.Office.Interop.Outlook.Store) {
                    Outlook.Store currentStore = control.Context as Microsoft.Office.Interop.Outlook.Store;
                    if (null == currentStore) {
                        Microsoft.Office.Interop.Outlook.Folder olFolder = control.Context as Outlook.Folder;
                        if (null != olFolder) {
                            currentStore = olFolder.Store;
                        }
                    }

                    if (null != currentStore) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Selected Store name: " + currentStore.DisplayName, "Connect.captureCurrentStore");
                        internalCaptureCurrentStore(currentStore);
                    }
                }
            }
            catch (Exception e) {
                EMMPanel.Debug.Log.Add(LogType.Error, e.ToString(), "Connect.captureCurrentStore");
            }

            EMMPanel.Debug.Log.Add(LogType.Verbose, "Exit", "Connect.captureCurrentStore");
            return false;
        }

        /// <summary>
        /// Translates an Outlook store into the EntryID of its Redemption store, but only for
        /// stores in storesWithFolderEventHooks; any other store leaves m_sInContextStoreID empty,
        /// which later makes exchMailStore_OnFolderCreated ignore new folders.
        /// </summary>
        internal void internalCaptureCurrentStore(Outlook.Store currentStore) {
            try {
                m_sInContextStoreID = string.Empty;
                if (null != currentStore) {
                    string sOutlookStoreId = currentStore.StoreID;
                    if (!string.IsNullOrEmpty(sOutlookStoreId)) {
                        if (this.storesWithFolderEventHooks.ContainsKey(sOutlookStoreId)) {
                            StoreWithFolderEventHooks dc = this.storesWithFolderEventHooks[sOutlookStoreId];
                            if (null != dc) {
                                Redemption.RDOStore inContextRDOStore = dc.Store;
                                if (null != inContextRDOStore) {
                                    m_sInContextStoreID = inContextRDOStore.EntryID;
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Current Store: " + inContextRDOStore.Name,
                                        "Connect.internalCaptureCurrentStore");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                EMMPanel.Debug.Log.Add(LogType.Error, e.ToString(), "Connect.internalCaptureCurrentStore");
            }

            return;
        }

        public void OnActionButtonClicked(IRibbonControl control)
        {
            if (control != null) {
                OnActionButtonClicked(control.Id);
            }
        }

        /// <summary>
        /// Dispatches ribbon buttons by ID; InsertWorkSiteAttachment and unknown IDs do nothing
        /// here, and register/unregister does nothing without a current explorer wrapper.
        /// </summary>
        public void OnActionButtonClicked(string controlID)
        {
            try {
                switch (controlID) {
                    case "RegisterUnregisterServer":
                        ExplorerWrapper currentExplorerWrapper = this.activeExplorers.CurrentExplorerWrapper;
                        if (null == currentExplorerWrapper) {
                            break;
                        }
                        currentExplorerWrapper.GetConnectedServersEx(true);
                        break;
                    case "DefaultEmailProfile":
                        SetEmailProfileDefaults();
                        break;
                    case "DefaultDocumentProfile":
                        SetDocumentProfileDefaults();
                        break;
                    case "SaveToWorkSite":
                        SaveToWorkSite();
                        break;
                    case "InsertWorkSiteAttachment":
                        break;
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace,
                    "EMM.Connect.OnActionButtonClicked");
            }
        }

        /// <summary>
        /// Runs an external command against context items filled by
        /// MailItemWrapper.InitializeContextItems; Initialize must come before Execute. Errors are
        /// ignored and both COM objects are released afterwards. SetDocumentProfileDefaults below
        /// follows the same steps with a different command.
        /// </summary>
        private void SetEmailProfileDefaults() {
            ICommand pCmd = null;
            ContextItems pContexts = null;
            try {
                pCmd = new DefaultEmailProfileCmdClass();
                pContexts = new ContextItemsClass();
                MailItemWrapper.InitializeContextItems(OutlookApplicationObject, GetDMS(false), Log, ref pContexts);
                pCmd.Initialize(pContexts);
                pCmd.Execute();
            }
            catch {
            }

            if (null != pContexts) {
                Marshal.ReleaseComObject(pContexts);
                pContexts = null;
            }
            if (null != pCmd) {
                Marshal.ReleaseComObject(pCmd);
                pCmd = null;
            }
        }

        private void SetDocumentProfileDefaults() {
            ICommand pCmd = null;
            ContextItems pContexts = null;
            try {
                pCmd = new DefaultProfileCmdClass();
                pContexts = new ContextItemsClass();
                MailItemWrapper.InitializeContextItems(OutlookApplicationObject, GetDMS(false), Log, ref pContexts);
                pCmd.Initialize(pContexts);
                pCmd.Execute();
            }
            catch {
            }

            if (null != pContexts) {
                Marshal.ReleaseComObject(pContexts);
                pContexts = null;
            }
            if (null != pCmd) {
                Marshal.ReleaseComObject(pCmd);
                pCmd = null;
            }
        }

        /// <summary>
        /// Like the profile commands, but the context holds only the DMS object under the IMANDMS
        /// key before the mail copy command runs.
        /// </summary>
        private void SaveToWorkSite() {
            Interop.quadeZo.MailItemCopyCmd pCmd = null;
            ContextItems pContexts = null;
            try {
                pCmd = new Interop.quadeZo.MailItemCopyCmdClass();
                pContexts = new ContextItemsClass();

                pContexts.Add(DalvaVel.Constants.IMANDMS, GetDMS(false).GetDMS);
                pCmd.Initialize(pContexts as Interop.quadeZo.IContextItems);
                pCmd.Execute();
            }
            catch {
            }

            if (null != pContexts) {
                Marshal.ReleaseComObject(pContexts);
                pContexts = null;
            }
            if (null != pCmd) {
                Marshal.ReleaseComObject(pCmd);
                pCmd = null;
            }
        }

        /// <summary>
        /// Disables Save As New Version when GetAppModeEx returns 2; if the check throws, the
        /// button stays enabled.
        /// </summary>
        public bool OnActionSaveAsNewVersionEnabled(IRibbonControl control)
        {
            bool bEntry = true;
            try {
                bEntry = !(2 == Dms.GetAppModeEx());
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.OnActionSaveAsNewVersionEnabled");
            }

            return bEntry;
        }

        /// <summary>
        /// Lets the built-in resend command run and records that it was used in _resendThisMessage.
        /// </summary>
        public void OnResendThisMessage(IRibbonControl control, ref bool CancelDefault) {
            _resendThisMessage = true;
            CancelDefault = false;
        }

        /// <summary>
        /// Runs the insert-document command with the standard context, adding the explorer's active
        /// inline response as CurrentItem when one exists. Failures in Execute are logged except
        /// for one specific HResult, which is ignored; both COM objects are released in finally.
        /// </summary>
        public void Attachment_Action(IRibbonControl control)
        {
            Interop.quadeZo.InsertDocumentCmd pCmd = null;
            ContextItems pContexts = null;
            try {
                pCmd = new Interop.quadeZo.InsertDocumentCmdClass();
                pContexts = new ContextItemsClass();
                MailItemWrapper.InitializeContextItems(OutlookApplicationObject, GetDMS(false), Log, ref pContexts);
                pCmd.Initialize(pContexts as Interop.quadeZo.IContextItems);

                Outlook.Explorer oExplorer = null;
                try {
                    if( null != control && control.Context is Outlook.Explorer ) {
                        oExplorer = (Outlook.Explorer)control.Context;
                    }

                    if( null != oExplorer ) {
                        object inlineItem = oExplorer.ActiveInlineResponse;
                        if( null != inlineItem ) {
                            pContexts.Add("CurrentItem", inlineItem);
                        }
                    }
                    pCmd.Execute();
                }
                catch (Exception _e) {
                    if( -2147221229 != _e.HResult ) {
                        EMMPanel.Debug.Log.Add(LogType.Error, "Debug: " + _e.Message, "EMM.Connect.Attachment_Action");
                    }
                }
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.Attachment_Action");
            }
            finally {
                if (null != pContexts) {
                    Marshal.ReleaseComObject(pContexts);
                    pContexts = null;
                }
                if (null != pCmd) {
                    Marshal.ReleaseComObject(pCmd);
                    pCmd = null;
                }
            }
        }

        /// <summary>
        /// Always enabled; the try cannot fail.
        /// </summary>
        public bool EMToolbar_Enabled( IRibbonControl control )
        {
            bool rVal = false;
            try {
                rVal = true;
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace, "EMM.Connect.EMToolbar_Enabled");
            }
            return rVal;
        }

        
        /// <summary>
        /// Opens the task pane for the current item. In an inspector, the wrapper found by the mail
        /// item's hash code is used; without one, an unsaved item is saved to get an EntryID and
        /// every wrapper with that EntryID opens its pane. In an explorer, the wrapper is found by
        /// the explorer's hash code, with the active explorer as fallback. A non-mail inspector
        /// item makes the cast throw and the error is logged.
        /// </summary>
        public void EnableEMToolbar( IRibbonControl control )
        {
            try
            {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "EnableEMToolbar begin", "EMM.Connect");

                int explorerOrInspectorHashCode = 0;
                MailItemWrapper mItem = null;
                Outlook.MailItem olMailItem = null;
                Outlook.Inspector oInspection = null;
                Outlook.Explorer oExplorer = null;

                if (null != control) {
                    if (control.Context is Outlook.Inspector) {
                        oInspection = (Outlook.Inspector)control.Context;
                    }
                    if (null == oInspection) {
                        if (control.Context is Outlook.Explorer) {
                            oExplorer = (Outlook.Explorer)control.Context;
                        }
                    }

                    if (null != oInspection) {
                        olMailItem = (Outlook.MailItem)oInspection.CurrentItem;
                    }
                    EMMPanel.Debug.Log.Add(LogType.Verbose, "EnableEMToolbar 2", "EMM.Connect");
                }

                if (null != olMailItem) {
                    explorerOrInspectorHashCode = olMailItem.GetHashCode();
                    mItem = (MailItemWrapper)ActiveItems[explorerOrInspectorHashCode];

                    if (null != mItem) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Call CreateTaskPane 1", "Connect.EnableEMToolbar");
                        mItem.CreateTaskPane(true);
                    }
                    else {
                        // A failed save is logged and leaves EntryID empty, so the comparison loop
                        // below may match nothing.
                        string sEntryID = (string)olMailItem.EntryID;
                        if (string.IsNullOrEmpty(sEntryID)) {
                            try {
                                olMailItem.Save();

                            }
                            catch (Exception _e) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "Exception during Saving: " + _e.Message, "Connect.EnableEMToolbar");
                            }
                            sEntryID = olMailItem.EntryID;
                        }

                        System.Collections.ICollection keysColl = ActiveItems.Values;

                        IEnumerator myEnumerator = keysColl.GetEnumerator();
                        while (myEnumerator.MoveNext()) {
                            MailItemWrapper psMItem = (MailItemWrapper)myEnumerator.Current;
                            if (psMItem.getEntryID() == sEntryID) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "Call CreateTaskPane 2", "Connect.EnableEMToolbar");
                                psMItem.CreateTaskPane(true);
                            }
                        }
                    }
                }
                else if (null == oInspection) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "Explorer Toggle EM Toolbar", "Connect.EnableEMToolbar");

                        if (null == oExplorer && null != applicationObject) {
                            oExplorer = applicationObject.ActiveExplorer();
                        }
                        ExplorerWrapper eItem = null;
                        if (null != oExplorer) {
                            explorerOrInspectorHashCode = oExplorer.GetHashCode();
                            eItem = (ExplorerWrapper)activeExplorers.getExplorer(explorerOrInspectorHashCode);

                            if (null != eItem) {
                                EMMPanel.Debug.Log.Add(LogType.Verbose, "Call Explorer CreateTaskPane", "Connect.EnableEMToolbar");
                                eItem.CreateTaskPane(true);
                            }
                            else if (null != applicationObject) {
                                // Second attempt through the active explorer when the context
                                // explorer has no registered wrapper.
                                Outlook.Explorer outlookExplorer = null;
                                outlookExplorer = applicationObject.ActiveExplorer();

                                explorerOrInspectorHashCode = outlookExplorer.GetHashCode();
                                eItem = (ExplorerWrapper)activeExplorers.getExplorer(explorerOrInspectorHashCode);
                                if (null != eItem) {
                                    EMMPanel.Debug.Log.Add(LogType.Verbose, "Call Explorer2 CreateTaskPane", "Connect.EnableEMToolbar");
                                    eItem.CreateTaskPane(true);
                                }
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.EnableEMToolbar");
            }
        }
        
        /// <summary>
        /// Shows filing properties for the inspector's mail item through its wrapper; in a
        /// non-inspector context the cast throws and only a log line results.
        /// </summary>
        public void showWorkSiteProperties(IRibbonControl control)
        {
            Outlook.MailItem olMailItem = null;
            MailItemWrapper mailItemWrapper = null;
            try
            {
                olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)((Outlook.Inspector)control.Context).CurrentItem;
                if (null != olMailItem)
                {
                    mailItemWrapper = (MailItemWrapper)ActiveItems[olMailItem.GetHashCode()];
                }

                if (null != mailItemWrapper)
                {
                    mailItemWrapper.ShowFilingProperties();
                }
            }
            catch (Exception ex)
            {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.showWorkSiteProperties");
            }
        }

        /// <summary>
        /// Hidden in OIM mode; otherwise visible only for a folder context that
        /// GetMarkedFolderEnabledStatus treats as linked.
        /// </summary>
        public bool getVisibleGoTo(IRibbonControl control) {
            if (RegistryHandler.IsOIM) {
                return false;
            }

            if (control.Context is Microsoft.Office.Interop.Outlook.Folder) {
                Outlook.MAPIFolder olFolder =
                    control.Context as Outlook.MAPIFolder;
                if (GetMarkedFolderEnabledStatus(ref olFolder)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same rule as Go To, but also hidden in EMDeskSite mode.
        /// </summary>
        public bool getVisibleShowContents(IRibbonControl control) {
            if (RegistryHandler.IsOIM) {
                return false;
            }

            if (control.Context is Microsoft.Office.Interop.Outlook.Folder) {
                Outlook.MAPIFolder olFolder = 
                    control.Context as Outlook.MAPIFolder;
                if (GetMarkedFolderEnabledStatus(ref olFolder)) {
                    return !IsEMDeskSite;
                }
            }
            return false;
        }

        /// <summary>
        /// Outside OIM mode every control bound here is hidden. In OIM mode controls are visible
        /// unless they are one of four whose registry disable flag is set.
        /// </summary>
        public bool GetVisible(IRibbonControl control)
        {
            bool rslt = false;
            try
            {
                if (RegistryHandler.IsOIM) {
                    rslt = true;
                    switch( control.Id ) {
                        case "DefaultEmailProfile":
                            rslt = !registry.DisableEmailProfileDefault;
                            break;
                        case "DefaultDocumentProfile":
                            rslt = !registry.DisableDocumentProfileDefault;
                            break;
                        case "RegisterUnregisterServer":
                            rslt = !registry.DisableRegisterUnregisterServer;
                            break;
                        case "SaveToWorkSite":
                            rslt = !registry.DisableSaveToWorkSite;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "EMM.Connect.GetVisible");
            }
            return rslt;
        }

        /// <summary>
        /// The profile and register buttons need the module's current application mode to be
        /// online; SaveToWorkSite is always enabled, and any other ID is disabled.
        /// </summary>
        public bool GetEnabledButton(IRibbonControl control)
        {
            bool rslt = false;
            try
            {
                switch( control.Id ) {
                    case "DefaultEmailProfile":
                    case "DefaultDocumentProfile":
                    case "RegisterUnregisterServer":
                        rslt = (enumAppMode.kONLINE == ModuleState.Instance.CurrentAppMode);
                        break;
                    case "SaveToWorkSite":
                        rslt = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                rslt = false;
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "EMM.Connect.GetEnabledButton");
            }

            return rslt;
        }

        public bool IsEnabledWorkSiteProperties( IRibbonControl control )
        {
            bool rVal = true;
            return rVal;
        }

        public bool IsEnabledWhereFiled( IRibbonControl control )
        {
            bool rVal = true;
            return rVal;
        }

        /// <summary>
        /// Enabled when the DMS reports a login. Reading this.DMS runs the property getter, which
        /// refreshes the current explorer's server connections on every call.
        /// </summary>
        public bool IsEnabledSaveAttachments(IRibbonControl control)
        {
            bool rVal = false;
            try
            {
                if (this.DMS != null)
                {
                    rVal = this.DMS.m_bLogin;
                }
            }
            catch (Exception ex)
            {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.IsEnabledSaveAttachments");
            }

            return rVal;
        }
        
        public void showWhereUsed(IRibbonControl control)
        {
            Outlook.MailItem olMailItem = null;
            MailItemWrapper mailItemWrapper = null;
            try
            {
                olMailItem = (Microsoft.Office.Interop.Outlook.MailItem)((Outlook.Inspector)control.Context).CurrentItem;
                if (null != olMailItem)
                {
                    mailItemWrapper = (MailItemWrapper)ActiveItems[olMailItem.GetHashCode()];
                }

                if (null != mailItemWrapper)
                {
                    mailItemWrapper.ShowWhereUsedDialog();
                }
            }
            catch (Exception ex)
            {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.showWhereUsed");
            }
        }

        /// <summary>
        /// Enabled only when the insert-document COM class can be created from its ProgID and the
        /// DMS is logged in; the instance is created solely for this test.
        /// </summary>
        public bool Attachment_Enabled(IRibbonControl control)
        {
            bool bEntry = false;
            try
            {
                System.Type t = null;
                object o = null;
                t = System.Type.GetTypeFromProgID("quadeZo.InsertDocumentCmd");
                if (t != null)
                {
                    o = Activator.CreateInstance(t);
                }

                if (null != o)
                {
                    if (null != this.DMS) {
                        if (true == Dms.m_bLogin) {
                            bEntry = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace, "EMM.Connect.Attachment_Enabled");
            }

            return bEntry;
        }

        /// <summary>
        /// Writes one dynamicMenu element per attachment; label and tag both hold the already
        /// escaped name, and its submenu comes from GetContent_AttachSubMenu. Example: index 2 and
        /// name a.pdf give id dynamicMenu2 with label and tag a.pdf.
        /// </summary>
        private void AppendMenuItem(string sourceFile, System.Text.StringBuilder MyStringBuilder, Int32 index)
        {
            try {
                string myDynMenu = @"<dynamicMenu id=""dynamicMenu" + index.ToString() + @"""";
                MyStringBuilder.Append(myDynMenu);

                String labelArg = @" label=""" + sourceFile + @"""";
                MyStringBuilder.Append(labelArg);

                string tagArg = @" tag=""" + sourceFile + @"""";
                MyStringBuilder.Append(tagArg);

                string imageArg = @" getImage=""getAttachmentICON""";
                MyStringBuilder.Append(imageArg);

                MyStringBuilder.Append(@" getContent=""GetContent_AttachSubMenu""  />");
            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.AppendMenuItem");
            }
        }

        /// <summary>
        /// Office hands back the tag as the parsed attribute value, so it is escaped again before
        /// going into new XML. The submenu has two buttons: save as new document and save as new
        /// version.
        /// </summary>
        public string GetContent_AttachSubMenu(IRibbonControl control)
        {
            System.Text.StringBuilder myStringBuilder = new System.Text.StringBuilder(@"<menu  xmlns=""http://schemas.microsoft.com/office/2006/01/customui"" >");

            string tag = control.Tag;

            tag = tag.Replace("&", "&amp;");
            tag = tag.Replace("\"", "&quot;");
            tag = tag.Replace("<", "&lt;");
            tag = tag.Replace(">", "&gt;");
            tag = tag.Replace("'", "&apos;");

            AppendSubMenuItem(tag, true, myStringBuilder, 0);
            AppendSubMenuItem(tag, false, myStringBuilder, 1);

            myStringBuilder.Append("</menu >");

            return myStringBuilder.ToString();
        }

        /// <summary>
        /// Cancels the built-in Edit Message command for five exact filing message classes,
        /// compared case-sensitively; for other items Outlook proceeds. The item and inspector are
        /// released in finally.
        /// </summary>
        public void OnEditMessage(IRibbonControl control, ref bool CancelDefault) {
            CancelDefault = false;
            Outlook.Inspector myInspector = null;
            Outlook.MailItem oMailItem = null;
            try {
                myInspector = (Microsoft.Office.Interop.Outlook.Inspector)control.Context;
                if (null != myInspector) {
                    oMailItem = (Microsoft.Office.Interop.Outlook.MailItem)myInspector.CurrentItem;
                    if (null != oMailItem) {

                        string ostrMessageClass = oMailItem.MessageClass;

                        if (ostrMessageClass == "IPM.Note.WorkSite.Ems.Filed" ||
                            ostrMessageClass == "IPM.Note.WorkSite.Ems.Error" ||
                            ostrMessageClass == "IPM.Note.WorkSite.Ems.Queued" ||
                            ostrMessageClass == "IPM.Note.WorkSite.Ems.Filed.Fw" ||
                            ostrMessageClass == "IPM.Note.WorkSite.Ems.Filed.Re") {
                            CancelDefault = true;
                        }
                        else {
                            CancelDefault = false;
                        }
                    }
                }

            }
            catch (Exception ex) {
                EMMPanel.Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + "-" + ex.StackTrace,
                    "EMM.Connect.AppendMenuItem");
            }
            finally {
                if (null != oMailItem) {
                    Marshal.ReleaseComObject(oMailItem);
                    oMailItem = null;
                }
                if (null != myInspector) {
                    Marshal.ReleaseComObject(myInspector);
                    myInspector = null;
                }
            }
        }

        /// <summary>
        /// Button IDs combine the index with itemNum, which is always 0, giving
        /// buttonDynamicSubMenuId00 and buttonDynamicSubMenuId10. The tag carries the attachment
        /// name that OnActionSaveAsDocument or OnActionSaveAsNewVersion reads from control.Tag;
        /// only the new-version button gets an enabled callback.
        /// </summary>
        private void AppendSubMenuItem(string sourceFile, bool fAttachAsDoc,
            System.Text.StringBuilder MyStringBuilder, Int32 index)
        {
            String buttonLabel1 = @WorkSiteEmailManagement.Properties.Resources.NewDocument;
            String buttonLabel2 = @WorkSiteEmailManagement.Properties.Resources.NewVersion;
            Int32 itemNum = 0;

            string myDynMenu = @"<button id=""buttonDynamicSubMenuId" + index.ToString() + itemNum.ToString() + @"""";
            MyStringBuilder.Append(myDynMenu);

            string tagArg = @" tag=""" + sourceFile + @"""";
            MyStringBuilder.Append(tagArg);

            if (fAttachAsDoc) {
                String labelArg = @" label=""" + buttonLabel1 + @"""";
                MyStringBuilder.Append(labelArg);

                MyStringBuilder.Append(@" onAction=""OnActionSaveAsDocument""  />");
            }
            else {
                String labelArg = @" label=""" + buttonLabel2 + @"""";
                MyStringBuilder.Append(labelArg);

                MyStringBuilder.Append(@" getEnabled=""OnActionSaveAsNewVersionEnabled""");
                MyStringBuilder.Append(@" onAction=""OnActionSaveAsNewVersion""  />");
            }
        }

        /// <summary>
        /// Delegates to activeExplorers.RefreshDMS once explorers are tracked.
        /// </summary>
        public void RefreshDMS() {
            if (null != activeExplorers) {
                activeExplorers.RefreshDMS();
            }
        }

        /// <summary>
        /// Resolves the DMS for the current context and caches it in Dms. With explorer hash codes,
        /// the last one selects the ExplorerWrapper whose servers are refreshed, e.g. HASHCODES [5,
        /// 9] uses explorer 9. With none, the stand-alone wrapper is used while a simple-MAPI
        /// inspector is handled or no explorer exists; it is created once with freshly read
        /// settings. Otherwise null is returned and Dms keeps its earlier value.
        /// </summary>
        public DMS DMS
        {
            get
            {
                int iHCode = 0;
                if (null != hashCodeExplorer) {
                    int size = HASHCODES.Count;
                    if (0 >= size) {
                        // m_bSimpleMAPICalled is cleared once read, so it affects only one getter
                        // call.
                        if (m_bSimpleMAPICalled ||
                            0 == ((Outlook.Explorers)applicationObject.Explorers).Count) {
                            m_bSimpleMAPICalled = false;
                            if (null == m_oExplorerWrapperForStandAloneInspector) {
                                registry.RetrieveSettings(this.Log);
                                m_oExplorerWrapperForStandAloneInspector =
                                    new ExplorerWrapper(null, registry, Log, this);
                            }

                            // Servers are fetched again on every call while no explorer exists.
                            m_oExplorerWrapperForStandAloneInspector.GetConnectedServersEx(false);
                            Dms = m_oExplorerWrapperForStandAloneInspector.DMS;
                            return Dms;
                        }
                        else {
                            return null;
                        }
                    }

                    // A hash code of zero or less, or one with no registered wrapper, falls
                    // through to null.
                    iHCode = (Int32)HASHCODES[size - 1];
                    
                    if (0 < iHCode) {
                        ExplorerWrapper explorer = activeExplorers.getExplorer(iHCode);
                        if (null != explorer) {
                            explorer.GetConnectedServers();
                            return Dms = explorer.DMS; 
                        }
                    }
                }

                return null;
            }

            set { Dms = value; }
        }

        /// <summary>
        /// retval is never set to true, so this always returns false and IsPortableMode is not
        /// evaluated.
        /// </summary>
        public bool IsToolbarLoaded(bool inspectorWnd) {
            bool retval = false;

            if (inspectorWnd) {
                if (retval && IsPortableMode()) {
                    retval = false;
                }
            }

            return retval;

        }

        /// <summary>
        /// True in portable mode when no off-site DMS is available; any exception also gives true.
        /// Creates Dms if it is still null so the off-site DMS can be queried.
        /// </summary>
        public bool IsPortableMode() {
            bool retVal = false;

            try {
                int val = weldaVo.Worksite.Common.EmailAssist.DMS.GetAppMode();

                if ((uint)enumAppMode.kPORTABLE == (uint)val) {
                    if (null == Dms) {
                        Dms = new DMS(Log);
                    }

                    IManDMS pOffSiteDMS = null;
                    pOffSiteDMS = Dms.GetOffSiteDMS();

                    if (null == pOffSiteDMS) {
                        retVal = true;
                    }
                }
            }
            catch {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Timer-driven check for mail inspectors that have no wrapper yet. It returns while focus
        /// is in an inspector's editing window, counts inspectors showing mail and, when there are
        /// more than tracked wrappers, runs Inspectors_NewInspector for the active inspector.
        /// Example: two mail inspectors and one tracked wrapper process the active one.
        /// Per-inspector errors are logged and counting continues.
        /// </summary>
        private void AddToolbarToSimpleMAPI() {
            try {
                    if (null == inspectors) {
                        return;
                    }
                    int iExplorerCount = 0;
                    if (null != applicationObject && null != applicationObject.Explorers) {
                        iExplorerCount = applicationObject.Explorers.Count;
                    }

                    if (0 < inspectors.Count) {
                        if (true == IsFocusOnInspectorWindow()) {
                            return;
                             
                        }
                    }
                    int iMailItemCount = 0;
                    for (int i = 1; i <= inspectors.Count; i++) {
                        try {
                            Outlook.Inspector insp = inspectors[i];
                            object item = insp.CurrentItem;
                            if (item is Outlook.MailItem) {
                                iMailItemCount++;
                            }
                            Marshal.ReleaseComObject(item);
                            Marshal.ReleaseComObject(insp);
                        }
                        catch (Exception curEx) {
                            Log.Add(LogType.Verbose, "Exception 1 - " + curEx.Message, "AddToolbarToSimpleMAPI");
                        }
                    }

                    if (0 < iMailItemCount &&
                        iMailItemCount > activeInspectorItems.Count) // Any new inspectors would be in this block
                    {
                        // If Outlook reports no active inspector, a new Application object is
                        // created and asked instead, and released right after.
                        Outlook.Inspector oActiveInspector = inspectors.Application.ActiveInspector();
                        Outlook.Inspector oInspector = null;
                        oInspector = oActiveInspector;
                        if (null == oInspector) {
                                Outlook.Application app = new Outlook.Application();
                                oActiveInspector = app.ActiveInspector();
                                Marshal.ReleaseComObject(app);
                                app = null;
                        }

                        // Set around the call so the DMS getter uses the stand-alone wrapper while
                        // the inspector is registered.
                        this.m_bSimpleMAPICalled = true;
                        if (oActiveInspector.CurrentItem is Outlook.MailItem) {
                            Inspectors_NewInspector(oActiveInspector);
                        }
                        m_bSimpleMAPICalled = false;
                    }
            }
            catch (Exception curEx1) {
                Log.Add(LogType.Verbose, "Exception - " + curEx1.Message, "AddToolbarToSimpleMAPI");
            }
        }

        /// <summary>
        /// True only when the active window is an inspector and the focused window's class is
        /// "_WwG"; the window object is released on both paths.
        /// </summary>
        private bool IsFocusOnInspectorWindow() {
            bool retVal = false;
            object oWindowObject = applicationObject.ActiveWindow();
            if (null != oWindowObject) {
                Outlook.Explorer oExplorer = oWindowObject as Microsoft.Office.Interop.Outlook.Explorer;
                Outlook.Inspector oInspector = oWindowObject as Microsoft.Office.Interop.Outlook.Inspector;

                if (null == oExplorer) {
                    if (null != oInspector) {
                        IntPtr hWnd = NativeMethods.GetFocus();
                        if (IntPtr.Zero != hWnd) {
                            System.Text.StringBuilder cName = new System.Text.StringBuilder(5120);
                            NativeMethods.GetClassName(hWnd, cName, 5120);

                            int len = cName.ToString().Length;
                            
                            if (0 == String.Compare(cName.ToString(), "_WwG", StringComparison.OrdinalIgnoreCase)) {
                                if (null != oWindowObject) {
                                    Marshal.ReleaseComObject(oWindowObject);
                                    oWindowObject = null;
                                }

                                return true;
                            }
                        }
                    }
                }

                if (null != oWindowObject) {
                    Marshal.ReleaseComObject(oWindowObject);
                    oWindowObject = null;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The timer is stopped while AddToolbarToSimpleMAPI runs so ticks cannot overlap, and
        /// restarted afterwards; an exception before Start leaves it stopped.
        /// </summary>
        private void InspectorTimer_Tick(Object sender, System.EventArgs e) {
            try {
                m_oInspectorTimer.Stop();
                AddToolbarToSimpleMAPI();
                m_oInspectorTimer.Start();
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Removes a handle from the inspector list, exactly as CleanInspectorWindowHandle does.
        /// </summary>
        public void CleanWindowHandle(IntPtr handle) {
            if (null != _arrInspectorWindowHandles) {
                _arrInspectorWindowHandles.Remove(handle);
            }
        }

        // Migration from native EMM work (new explorer window)
        public bool NewExplorerWindow {
            get { return newExplorerWnd; }
            set { newExplorerWnd = value; }
        }

        public bool DefaultExplorerWnd {
            get { return defaultExplorerWnd; }
        }

        #region Utility Members
        /// <summary>
        /// Major Outlook version of this instance; VersionEx and MinorVersion expose the static
        /// copies set in OnConnection.
        /// </summary>
        public int Version {
            get { return _version; }
        }

        public static int VersionEx {
            get { return s_nVersion; }
        }

        public static int MinorVersion {
            get { return s_nMinorVersion; }
        }
        
        public void CleanExplorerWindowHandle(IntPtr handle)
        {
            if (null != _arrExplorerWndHandles) {
                _arrExplorerWndHandles.Remove(handle);
            }
        }

        public void CleanInspectorWindowHandle(IntPtr handle)
        {
            if (null != _arrInspectorWindowHandles) {
                _arrInspectorWindowHandles.Remove(handle);
            }
        }
        #endregion

        /// <summary>
        /// Returns the first top-level window of the explorer class that no earlier call has
        /// claimed, and claims it. Example: handles A and B with A already claimed return B and add
        /// it to the list; when all are claimed, or on error, IntPtr.Zero is returned.
        /// </summary>
        public IntPtr FindOutlookWindow() {
            EMMPanel.Debug.Log.Add(LogType.Verbose, "**Begin FindOutlookWindow", "FindOutlookWindow");
            IntPtr wndParent = IntPtr.Zero;
            try {
                ArrayList hWndExplorerWindows = NativeMethods.EnumDesktopWindows.GetDesktopWindowsHandles(SIBLING_WINDOW_CLASS,
                    "", EMMPanel.Debug.Log);
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**explorer window handle count: " + hWndExplorerWindows.Count, "FindOutlookWindow");
                for (int i = 0; i < hWndExplorerWindows.Count; i++) {
                    wndParent = (IntPtr)hWndExplorerWindows[i];
                    if (wndParent != IntPtr.Zero && !_arrExplorerWndHandles.Contains(wndParent)) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "**Adding current explorer window handle into Explorer Window Handles collection : " +
                            wndParent, "FindWinWordWindow");
                        _arrExplorerWndHandles.Add(wndParent);
                        break;
                    }
                    else {
                        wndParent = IntPtr.Zero;
                    }
                }
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**Explorer window handle : " + (wndParent != IntPtr.Zero ? wndParent.ToString() : "0"), "FindOutlookWindow");
            }
            catch (Exception e) {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**Exception : " + e.Message + "statement: " + e.StackTrace, "FindOutlookWindow");
            }
            EMMPanel.Debug.Log.Add(LogType.Verbose, "**End FindOutlookWindow", "FindOutlookWindow");
            return wndParent;
        }

        /// <summary>
        /// Same claiming scheme with a caption filter, recording handles in the inspector list that
        /// FindWinWordWindow also uses.
        /// </summary>
        public IntPtr Findrctrl_renwnd32Window(string caption) {
            EMMPanel.Debug.Log.Add(LogType.Verbose, "**Begin Findrctrl_renwnd32Window", "Findrctrl_renwnd32Window");
            IntPtr wndParent = IntPtr.Zero;
            try {
                ArrayList hWndWordWindows =
                    NativeMethods.EnumDesktopWindows.GetDesktopWindowsHandles(SIBLING_WINDOW_CLASS, caption, EMMPanel.Debug.Log);
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**OpusApp window handle count: " + hWndWordWindows.Count, "Findrctrl_renwnd32Window");
                for (int i = 0; i < hWndWordWindows.Count; i++) {
                    wndParent = (IntPtr)hWndWordWindows[i];
                    if (wndParent != IntPtr.Zero && !_arrInspectorWindowHandles.Contains(wndParent)) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "**Adding current OpusApp window handle into Inspector Window Handles collection : " +
                            wndParent, "Findrctrl_renwnd32Window");
                        _arrInspectorWindowHandles.Add(wndParent);
                        break;
                    }
                    else {
                        wndParent = IntPtr.Zero;
                    }
                }
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**Inspector window handle : " + (wndParent != IntPtr.Zero ? wndParent.ToString() : "0"), "Findrctrl_renwnd32Window");
            }
            catch (Exception e) {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**Exception : " + e.Message + "statement: " + e.StackTrace, "Findrctrl_renwnd32Window");
            }
            EMMPanel.Debug.Log.Add(LogType.Verbose, "**End Findrctrl_renwnd32Window", "Findrctrl_renwnd32Window");
            return wndParent;
        }

        /// <summary>
        /// Same scheme for windows matching SIBLING_WORD_WINDOW_CLASS and SIBLING_WINDOW_CAPTION,
        /// sharing the inspector handle list.
        /// </summary>
        public IntPtr FindWinWordWindow() {
            EMMPanel.Debug.Log.Add(LogType.Verbose, "**Begin FindWinWordWindow", "FindWinWordWindow");
            IntPtr wndParent = IntPtr.Zero;
            try {
                ArrayList hWndWordWindows =
                    NativeMethods.EnumDesktopWindows.GetDesktopWindowsHandles(SIBLING_WORD_WINDOW_CLASS, SIBLING_WINDOW_CAPTION, EMMPanel.Debug.Log);
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**OpusApp window handle count: " + hWndWordWindows.Count, "FindWinWordWindow");
                for (int i = 0; i < hWndWordWindows.Count; i++) {
                    wndParent = (IntPtr)hWndWordWindows[i];
                    if (wndParent != IntPtr.Zero && !_arrInspectorWindowHandles.Contains(wndParent)) {
                        EMMPanel.Debug.Log.Add(LogType.Verbose, "**Adding current OpusApp window handle into Inspector Window Handles collection : " +
                            wndParent, "FindWinWordWindow");
                        _arrInspectorWindowHandles.Add(wndParent);
                        break;
                    }
                    else {
                        wndParent = IntPtr.Zero;
                    }
                }
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**Inspector window handle : " + (wndParent != IntPtr.Zero ? wndParent.ToString() : "0"), "FindWinWordWindow");
            }
            catch (Exception e) {
                EMMPanel.Debug.Log.Add(LogType.Verbose, "**Exception : " + e.Message + "statement: " + e.StackTrace, "FindWinWordWindow");
            }
            EMMPanel.Debug.Log.Add(LogType.Verbose, "**End FindWinWordWindow", "FindWinWordWindow");
            return wndParent;
        }

        /// <summary>
        /// AxHost.GetIPictureDispFromPicture is protected, so this subclass exposes it through a
        /// static method; the base constructor receives a fixed class ID.
        /// </summary>
        public class EMMHost : System.Windows.Forms.AxHost
        {
            public EMMHost() : base("59EE46BA-677D-4d20-BF10-8D8067CB8B33") {
            }

            public static stdole.IPictureDisp GettIPictureDispFromPicture(System.Drawing.Image image) {
                return (stdole.IPictureDisp)System.Windows.Forms.AxHost.GetIPictureDispFromPicture(image);
            }
        }

        /// <summary>
        /// Carries the application and namespace to the thread started by SubscribeItemAddEvent,
        /// which receives it as an object.
        /// </summary>
        internal sealed class FilingRequestEventArgs : EventArgs
        {
            internal Outlook.Application ApplicationObject;
            internal Outlook.NameSpace Namespace;

            public FilingRequestEventArgs(Outlook.Application app, Outlook.NameSpace nms) {
                ApplicationObject = app;
                Namespace = nms;
            }
        }

        /// <summary>
        /// Negative values are failures, 0 is success and 1 means the folder was not usable;
        /// GetIManFolderForOutlookFolder moves through -1, -3, -4 and 0 as each step succeeds.
        /// </summary>
        internal enum GetMarkedFolderRetCode
        {
            eNoAccess = -4,
            eNoMapping = -3,
            eInvalidMapping = -2,
            eUnknownError = -1,
            eSuccess = 0,
            eNone = 1
        }

        public enum UserControlContainer
        {
            Outlook,
            Winword,
            Other
        }
    }
}
