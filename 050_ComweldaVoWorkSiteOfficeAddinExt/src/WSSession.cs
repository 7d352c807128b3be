/*
 * Drives logging on to and off from the WorkSite server for an Office host, exposed to COM as a
 * toolbar command object. ConnectServer first tries to re-enter the last recorded application mode
 * silently. If that changes nothing, it falls back to a mode dialog that repeats until a switch
 * succeeds. Afterwards it warns when the echo folder is over its size allowance and runs a sync
 * check-in of documents. DisconnectServer runs that same sync before disconnecting. The label,
 * caption, image and mask getters all rebuild one shared set of display fields from the live
 * connection state, so whichever one the host reads leaves the others consistent.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using System.IO;
using Jaldenex.Worksite.Common;
using Microsoft.Win32;
using Resources = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.IManSyncCheckin;


// Handles the login and logoff of Worksite used from the Offline WeldaVo client
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Registered with COM under a fixed Guid and ProgId. With ClassInterfaceType.None, COM callers
    /// reach it only through IWSSession and IWSBaseInterface, and DefaultMember makes Name the
    /// default property.
    /// </summary>
    [Guid("D4AF185F-7007-490a-BAB8-6B7500594923")] //9.2 - regenerated for static registry, to avoid conflict with any old registry entries
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSession")]
    [ComVisible(true)]
    [DefaultMember("Name")]
    public class WSSession : IWSSession, IWSBaseInterface
    {
        /// <summary>
        /// Shared cache supplied by the host through the WSCache property. ConnectServer writes a
        /// MasterApplication entry into it while the mode dialog is active, so it must be set
        /// before any connect that can reach the dialog.
        /// </summary>
        private WSCache m_oWSCache;

        const string KEY_AUTO_LOGON_VALUE = "AutoLogon";
        const string HKCU = "HKEY_CURRENT_USER";

        /// <summary>
        /// The failed-handle value from the Win32 find functions; FindNext compares the first
        /// handle against it before walking any entries.
        /// </summary>
        private const int INVALID_HANDLE_VALUE = -1;
        private const int MAXDWORD = 65535;

        /// <summary>
        /// The mode this session believes it is in. ConnectServer and the StatusChanged setter set
        /// it, and SynchEchoAndCheckedoutDocs reads it, syncing only when it is emOnline.
        /// </summary>
        private EnumApplicationMode m_Mode;
        private Object m_OfficeApplicationObject = null;
        private int m_hParentWnd = 0;
        private bool m_bEnabled = true;
        private bool m_bVisible = true;
        /// <summary>
        /// True once the latest connect attempt actually changed mode. ConnectServer resets it
        /// first, and its dialog loop keeps running while it stays false.
        /// </summary>
        private bool m_bStatusChanged = false;

        private string m_sCaption;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions = null;
        private MiscUtil _miscUtil;
        private LogEvent _logEvent;
        private string m_helpFile;
        private string m_helpID;

        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        /// <summary>
        /// Holds the result of AutoDetectWSConnection; the getter resets it to true and rereads the
        /// registry on every call.
        /// </summary>
        private bool m_bDetectWSConnect = true;

        public WSSession()
        {
            m_sLabel = null;
            m_sCaption = null;

            _miscUtil = new MiscUtil();
            _logEvent = new LogEvent();

            // This class has no ToString override, so Name becomes the object's full type name.
            m_sName = this.ToString();
            m_bDetectWSConnect = true;

            m_sScreentip = "";
            m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_CONNECT;
        }

        /// <summary>
        /// Tries the remembered mode silently first and falls back to the mode dialog only when
        /// that leaves the status unchanged and NoUI is false. Returns whether a mode was actually
        /// entered.
        /// </summary>
        public bool ConnectServer(bool NoUI, ref bool Cancel)
        {

            try
            {
                // Hands the Office application to MiscUtil, and gives the WorkSite application
                // singleton the host window and name before any mode switch, because the switches
                // and dialogs below run against them.
                MiscUtil.SetupApplication(m_OfficeApplicationObject);
                WSApplication WSApp = WSApplication.GetWSApplication();
                WSApp.ApplicationWindow = this.m_hParentWnd;
                WSApp.ApplicationName = this.m_sApplicationName;

                // Reset first so the return value reflects only this call.
                m_bStatusChanged = false;
                enumAppMode iAppMode = WSApp.QueryAppMode();

                // With prompting turned off, the last recorded mode is reused without asking; any
                // failure here drops through to the dialog below, unless NoUI is set.
                if (!_miscUtil.PromptConnectMode)
                {
                    // The silent path covers both online variants. It needs at least one
                    // registered server; with none, the status stays unchanged and the dialog is
                    // used instead.
                    if (iAppMode == enumAppMode.emOnline || iAppMode == enumAppMode.emOnlineVDisabled)
                    {
                        RegisteredServers servers = new RegisteredServers();
                        servers.Initialize(true);
                        if (servers.Count > 0)
                        {
                            // Office windows are disabled around each switch so the user cannot
                            // work in them while it runs. The outer finally re-enables them even
                            // if a switch throws.
                            MiscUtil.EnableOfficeWindows(false);
                            // A failed GoOnline falls back to going offline only when the recorded
                            // mode was plain emOnline, not emOnlineVDisabled.
                            if (WSApp.GoOnline(true) == true)
                            {
                                m_Mode = EnumApplicationMode.emOnline;
                                m_bStatusChanged = true;
                            }
                            else if ((iAppMode == enumAppMode.emOnline))
                            {
                                if (WSApp.GoOffline() == true)
                                {
                                    // The offline variant is read back from the application after
                                    // the switch, because GoOffline can land in either emOffline
                                    // or emOfflineVDisabled.
                                    if (WSApp.ApplicationMode == enumAppMode.emOfflineVDisabled)
                                        m_Mode = EnumApplicationMode.emOfflineVDisabled;
                                    else if (WSApp.ApplicationMode == enumAppMode.emOffline)
                                        m_Mode = EnumApplicationMode.emOffline;

                                    m_bStatusChanged = true;
                                }
                            }

                            MiscUtil.EnableOfficeWindows(true);
                        }
                    }
                    else if (iAppMode == enumAppMode.emOffline)
                    {
                        MiscUtil.EnableOfficeWindows(false);
                        if (WSApp.GoOffline() == true)
                        {
                            if (WSApp.ApplicationMode == enumAppMode.emOfflineVDisabled)
                                m_Mode = EnumApplicationMode.emOfflineVDisabled;
                            else if (WSApp.ApplicationMode == enumAppMode.emOffline)
                                m_Mode = EnumApplicationMode.emOffline;

                            m_bStatusChanged = true;
                        }
                        MiscUtil.EnableOfficeWindows(true);
                    }
                }

                // Reached when prompting is on, or when the silent path changed nothing. With NoUI
                // set, the method skips the dialog and returns false.
                if (m_bStatusChanged == false && !NoUI)
                {
                    // Local mode is offered in the dialog only when both the LOCALOPEN and
                    // LOCALSAVEAS menu items are allowed.
                    bool bAllowLocalOffice = _miscUtil.CanWeShowThisMenuItem("LOCALOPEN") && _miscUtil.CanWeShowThisMenuItem("LOCALSAVEAS");

                    // Repeats until a switch succeeds. A mode that cannot be switched to is
                    // reported and the dialog shown again, and a failed switch also loops back.
                    // Choosing emLocal always ends the loop, because it just disconnects and
                    // counts as a change.
                    do
                    {
                        EnumApplicationMode enumOutMode = MiscUtil.ShowConnectModeDialog(m_hParentWnd, false, bAllowLocalOffice);
                        string strErrMsg;

                        // CanBeSwitched also overwrites iAppMode with the current mode, which the
                        // error report then uses.
                        if (MiscUtil.CanBeSwitched(enumOutMode, out strErrMsg, out iAppMode) == false)
                        {
                            MiscUtil.ReportSwitchError(enumOutMode, strErrMsg, iAppMode);
                        }
                        else
                        {
                            // The marker stays in the shared cache only while the dialog-driven
                            // switch runs and is removed after the loop.
                            m_oWSCache.Add("MasterApplication", true);
                            if (enumOutMode == EnumApplicationMode.emOnline)
                                m_bStatusChanged = WSApp.SwitchToOnline();
                            else if ((enumOutMode == EnumApplicationMode.emOffline) ||
                                (enumOutMode == EnumApplicationMode.emOfflineVDisabled))
                            {
                                m_bStatusChanged = WSApp.SwitchToOffline();
                            }
                            else if (enumOutMode == EnumApplicationMode.emLocal)
                            {
                                m_bStatusChanged = true;
                                WSApp.Disconnect();
                            }

                            if (m_bStatusChanged == true)
                            {
                                // Only a successful switch updates m_Mode, so the recorded mode
                                // stays unchanged while the loop retries.
                                m_Mode = enumOutMode;
                            }
                        }
                    }
                    while (m_bStatusChanged == false);

                    m_oWSCache.RemoveByName("MasterApplication");
                }

                // Both run on every connect, whichever path was taken; the sync itself acts only
                // when m_Mode is emOnline.
                WarnIfEchoIsNotAvailable();
                SynchEchoAndCheckedoutDocs();

                return m_bStatusChanged;
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
            }
        }

        public bool DisconnectServer(ref bool CancelDefault)
        {
            // The sync runs before Disconnect so the check-in still has a live server connection.
            SynchEchoAndCheckedoutDocs();

            WSApplication WSApp = WSApplication.GetWSApplication();
            WSApp.Disconnect();

            // disables all app mode auto selection functionality
            // since we might have switch to the offline with out disconnecting.
            WSApp.UnRegisterAppModeSwitcher();

            // Always reports success; failures would surface as exceptions from the calls above.
            return true;
        }

        public EnumApplicationMode ApplicationMode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                m_Mode = value;
            }
        }

        public bool IsConnected
        {
            get
            {
                // Reads the live state from the shared application object on every call rather
                // than relying on m_Mode.
                return WSApplication.GetWSApplication().Connected;
            }
        }

        public string SessionName
        {
            get
            {
                return "";
            }
        }

        public bool AutoDetectWSConnection
        {
            get
            {
                // Starts from true, so a missing key, a missing value or any read error leaves
                // detection on.
                m_bDetectWSConnect = true;
                try
                {
                    string sKeyPath;

                    sKeyPath = "SOFTWARE\\Jaldenex\\WorkSiteMP\\5.0\\Common\\Setup";
                    using (RegistryKey regConnectionSettings = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKeyPath))
                    {
                        if (regConnectionSettings != null)
                        {
                            // The "" default for a missing value cannot convert to int, so the
                            // exception is caught and the result stays true. Only a stored value
                            // that converts to 0, such as a DWORD 0 or the string "0", turns
                            // detection off.
                            object oValue = regConnectionSettings.GetValue("CmsNetworkDetection", "");
                            if (oValue != null)
                            {
                                int dwNetworkDetection = (int)Convert.ChangeType(oValue, typeof(int));
                                if (dwNetworkDetection == 0)
                                    m_bDetectWSConnect = false;
                            }
                        }
                    }
                }
                catch
                {
                    //m_bDetectWSConnect = true is initialized 
                }
                return m_bDetectWSConnect;
            }
            set
            {
                m_bDetectWSConnect = value;
            }
        }
        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }

        public object ApplicationObject { set { m_OfficeApplicationObject = value; } }

        public string Label
        {
            get
            {
                // Each display getter rebuilds label, caption, image, mask, description and
                // supertip together from IsConnected. In the logged-off state, the label is the
                // login text cut at its first '.', while the caption keeps the full text.
                if (IsConnected == true)
                {
                    // disonnect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGOFF;
                    m_sImage = "logoff.bmp";
                    m_sMask = "logoff_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_DISCONNECT;
                }
                else
                {
                    // Connect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGIN;
                    // remove the trailing ".."
                    m_sLabel = m_sLabel.Remove(m_sLabel.IndexOf("."));
                    m_sImage = "login.bmp";
                    m_sMask = "login_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_CONNECT;
                }

                return m_sLabel;
            }
        }

        public string Description { get { return m_sDescription; } }
        public string Screentip { get { return m_sScreentip; } }
        public string Supertip { get { return m_sSupertip; } }

        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }
            set
            {
                m_oWSCache = (WSCache)value;
            }
        }

        public bool Enabled
        {
            get
            {
                // Inside another container the command is always disabled; with no application
                // object set, only m_bEnabled counts.
                return (m_OfficeApplicationObject != null)
                    ? !MiscUtil.IsOperatingInsideOtherContainer(m_OfficeApplicationObject) && m_bEnabled
                    : m_bEnabled;
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        public string Caption
        {
            get
            {
                // Same refresh as Label, but returns the untruncated resource text.
                if (IsConnected == true)
                {
                    // disonnect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGOFF;
                    m_sImage = "logoff.bmp";
                    m_sMask = "logoff_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_DISCONNECT;
                }
                else
                {
                    // Connect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGIN;

                    // remove the tail ...
                    m_sLabel = m_sLabel.Remove(m_sLabel.IndexOf("."));

                    m_sImage = "login.bmp";
                    m_sMask = "login_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_CONNECT;
                }

                return m_sCaption;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                m_hParentWnd = value;
            }
        }

        public bool StatusChanged
        {
            get
            {
                return m_bStatusChanged;
            }
            set
            {
                m_bStatusChanged = value;

                // Setting true re-derives m_Mode from IsConnected, giving only emOnline or
                // emOffline, and refreshes the display fields. Setting false changes neither.
                if (m_bStatusChanged == true)
                {
                    if (IsConnected == true)
                    {
                        m_Mode = EnumApplicationMode.emOnline;

                        // connect
                        m_sLabel = m_sCaption = Resources.CTRL_LOGOFF;
                        m_sImage = "logoff.bmp";
                        m_sMask = "logoff_mask.bmp";
                        m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_DISCONNECT;
                    }
                    else
                    {
                        m_Mode = EnumApplicationMode.emOffline;

                        // disconnect
                        m_sLabel = m_sCaption = Resources.CTRL_LOGIN;

                        // remove the tail ...
                        m_sLabel = m_sLabel.Remove(m_sLabel.IndexOf("."));

                        m_sImage = "login.bmp";
                        m_sMask = "login_mask.bmp";
                        m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_CONNECT;
                    }
                }
            }
        }

        public string Image
        {
            get
            {
                // Rebuilds the shared display fields like Label, then returns the bitmap file name
                // for the current state.
                if (IsConnected == true)
                {
                    // disonnect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGOFF;
                    m_sImage = "logoff.bmp";
                    m_sMask = "logoff_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_DISCONNECT;
                }
                else
                {
                    // Connect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGIN;

                    // remove the tail ...
                    m_sLabel = m_sLabel.Remove(m_sLabel.IndexOf("."));

                    m_sImage = "login.bmp";
                    m_sMask = "login_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_CONNECT;
                }

                return m_sImage;
            }
        }


        public string Mask
        {
            get
            {
                // Same refresh, returning the mask bitmap that pairs with Image.
                if (IsConnected == true)
                {
                    // disonnect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGOFF;
                    m_sImage = "logoff.bmp";
                    m_sMask = "logoff_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_DISCONNECT;
                }
                else
                {
                    // Connect
                    m_sLabel = m_sCaption = Resources.CTRL_LOGIN;

                    // remove the tail ...
                    m_sLabel = m_sLabel.Remove(m_sLabel.IndexOf("."));

                    m_sImage = "login.bmp";
                    m_sMask = "login_mask.bmp";
                    m_sDescription = m_sSupertip = Resources.SUPERTIP_WSSESSION_CONNECT;
                }

                return m_sMask;
            }
        }

        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
        }

        public bool Execute(ref bool bCanceled)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region IWSBaseInterface Members


        public WSOptions WSOptions
        {
            get
            {
                return _wsOptions;
            }
            set
            {
                // Also pushed into MiscUtil's static WSOptions, so every MiscUtil call in the
                // process sees the options last assigned here.
                _wsOptions = value;
                MiscUtil.WSOptions = _wsOptions;
            }
        }

        #endregion IWSBaseInterface Members
        #region Manifest Helpfile

        public string HelpFile
        {
            get // Returns the fullpath name to the manifest helpfile
            {
                return m_helpFile;
            }
            set // Sets the m_helpFile member to the manifest helpfile
            {
                m_helpFile = value;
            }
        }

        public string HelpID
        {
            get // Returns the help topic ID for the WSSession class
            {
                return m_helpID;
            }
            set // Sets the m_helpID member
            {
                m_helpID = value;
            }
        }

        #endregion Manifest Helpfile

        #region Private Functions
        private void SynchEchoAndCheckedoutDocs()
        {
            // Acts only when this session recorded emOnline. The inner check also runs the sync
            // when the host reports the application name EMDeskSite, even if its current mode is
            // not online.
            if (m_Mode == EnumApplicationMode.emOnline)
            {
                WSApplication wsApp = WSApplication.GetWSApplication();

                string strAppName = null;
                if (wsApp.QueryAppMode(out strAppName) == enumAppMode.emOnline ||
                    strAppName == "EMDeskSite")
                {
                    SynchCheckinCmd synchCheckinCmd = new SynchCheckinCmd();
                    // The context is filled through the WSContextItems wrapper, then handed to the
                    // command's Initialize. ActiveDocument is added only for a non-empty path.
                    ContextItems Context = new ContextItems();
                    WSContextItems wsContext = new WSContextItems(Context);
                    wsContext.Add("ParentWindow", m_hParentWnd);
                    wsContext.Add("NRTDMS", wsApp.DMS);
                    wsContext.Add("MessageTitle", Resources.IDS_INTEGRATION_OFFICE);

                    string activeDocument = MiscUtil.GetActiveDocumentPath(m_OfficeApplicationObject);
                    if (activeDocument != null && activeDocument.Length > 0)
                        wsContext.Add("ActiveDocument", activeDocument);
                    (synchCheckinCmd as ICommand).Initialize(Context);

                    // SetupApplication is repeated here because DisconnectServer reaches this
                    // method without going through ConnectServer.
                    MiscUtil.SetupApplication(m_OfficeApplicationObject);

                    // Office windows stay disabled while the check-in runs and are re-enabled in
                    // finally, even if it throws.
                    MiscUtil.EnableOfficeWindows(false);
                    try
                    {
                        (synchCheckinCmd as ICommand).Execute();
                    }
                    finally
                    {
                        MiscUtil.EnableOfficeWindows(true);
                    }
                }
            }
        }

        private void WarnIfEchoIsNotAvailable()
        {
            // Shows an OK-only warning when the echo folder is over its allowance or its size
            // could not be checked.
            if (!IsEchoDriveAvailable())
            {
                MessageBox.Show(
                    Resources.IDS_MSG_ECHO_FULL,
                    Resources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        private int ReadEchoSize()
        {
            // The allowance is in megabytes; 1000 is kept when the configured value is 0 or
            // reading it throws.
            int echoSize = 1000;
            try
            {
                int regValue = _miscUtil.GetEchoSize();
                if (regValue != 0)
                    echoSize = regValue;
            }
            catch
            {
            }

            return echoSize;
        }

        private bool IsEchoDriveAvailable()
        {
	        // Starts false, so any failure in the outer block counts as not available and triggers
	        // the warning.
	        bool echoAvailable = false;
	       	try
	       	{
		        string echoDir = MiscUtil.GetEchoDirectory();

		        long slack = ReadEchoSize();
		        // If walking the folder throws, the used size keeps the raw megabyte number, for
		        // example 1000. That is far below the byte limit, so the drive then counts as
		        // available.
		        long EchoUsedSpace = slack;

		        try
		        {
			        DirectoryInfo	BackupDEchoir = new DirectoryInfo(echoDir);
			        EchoUsedSpace = GetDirectorySize(BackupDEchoir);
		        }
		        catch
		        {
		        }

		        // The allowance is converted to bytes for the comparison: 1000 MB gives 1000 *
		        // 1024 * 1024 = 1,048,576,000 bytes. Usage exactly equal to that still counts as
		        // available.
		        echoAvailable = EchoUsedSpace <= slack * 1024L * 1024L;
	       	}
	       	catch
	       	{
	       	}
	       	return echoAvailable;
        }

        /// <summary>
        /// Walks a find pattern such as C:\echo\*.* with FindFirstFile and FindNextFile, recursing
        /// into every entry other than the . and .. directories.
        /// </summary>
        private void FindNext(string sPathToDirectory, int intSize)
        {
            FindData stFD = new FindData();
            // Get the first file from the directory.
            IntPtr stData = WIN32.FindFirstFile(sPathToDirectory, stFD);
            // Check for errors.
            if (stData.ToInt32() != INVALID_HANDLE_VALUE)
            {
                IntPtr lret;
                do
                {
                    bool bFind = false;
                    int iFileBigSize = 0;
                    string strFileName = stFD.fileName;

                    // Checks if the current uses is a Dir (directory attribute).
                    if ((stFD.fileAttributes & 16) == 16)
                    {
                        // Checks for the . and .. dirs.
                        if (string.Compare(stFD.fileName, ".", true) == 0 || string.Compare(stFD.fileName, "..", true) == 0)
                            bFind = true;
                    }

                    if (!bFind)
                    {
                        sPathToDirectory = sPathToDirectory.Replace("\\*.*", "") + "\\";
                        // The child pattern is the parent path, then the entry name with trailing
                        // NULs removed, then \*.*.
                        string strDir = sPathToDirectory + StripNulls(stFD.fileName) + "\\*.*";
                        // Call itself....Recursive.....
                        FindNext(strDir, intSize);
                    }

                    if (!bFind)
                    {
                        iFileBigSize = stFD.nFileSizeHigh * (MAXDWORD + 1) + stFD.nFileSizeLow;
                        intSize += iFileBigSize;
                    }

                    // Find the next file in the Directory. 
                    // Get the next file from the directory stFD holds infromation about that found file.
                    lret = WIN32.FindNextFile(stData, stFD);
                }
                while (lret.ToInt32() != 0);
            }
            // Close the handle to the FindNext file to free up memory.
            WIN32.FindClose(stData);
        }

        // Function will remove the nulls from the string.
        private string StripNulls(string sOrgStr)
        {
            // The NUL check runs on the trimmed text, but the cut is made on the original string
            // at its last NUL, so "abc\0" becomes "abc".
            string sNull = Convert.ToChar(0).ToString();
            if (sOrgStr.Trim().EndsWith(sNull))
            {
                int iLength = sOrgStr.LastIndexOf(sNull);
                return sOrgStr.Remove(iLength);
            }
            return sOrgStr;
        }

        /// <summary>
        /// Sums file lengths in bytes recursively through all subfolders. Any access error
        /// propagates to the caller, and IsEchoDriveAvailable catches it.
        /// </summary>
        private long GetDirectorySize(DirectoryInfo di)
        {
            long size = 0;
            foreach (FileInfo fi in di.GetFiles())
            {
                size += fi.Length;
            }
            foreach (DirectoryInfo dir in di.GetDirectories())
            {
                size += GetDirectorySize(dir);
            }
            return size;
        }
        #endregion private functions
    }
}
