using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Jaldenex.Worksite.Common;
using Com.Jaldenex.Worksite.iManExt;
using Microsoft.Win32;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// COM-visible command that lets the user pick another managed document and queues it in
    /// SelectedFiles for insertion as a linked object. The Guid and ProgId identify this class to
    /// COM, so changing either breaks existing registrations.
    /// </summary>
    [ComVisible(true)]
    [Guid("D9363320-E0E5-4e43-92A6-2B3ECC5CAAD4")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSInsertLink")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class WSInsertLink : IWSFilesHandler, IWSBaseInterface, IWSCommandNotifications
    {
        #region Member variables
        private bool m_enabled;
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private String m_sImage;
        private String m_sMask;
        private WSOptions _wsOptions;
        private EnumApplicationMode _appMode;
        private WSFiles m_aFiles;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        private EnumAttemptFileOperation m_enumAttFileOps;

        /// <summary>
        /// Specifies the path of the file that contains Help for a custom action.
        /// </summary>
        private String m_helpFile;

        /// <summary>
        /// Specifies a custom action's topic ID.
        /// </summary>
        private String m_helpID;

        private string m_sApplicationName;
        private string m_sName;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        private IWSFile _wsFile;
        private WSApplication _wsApp;
        private enumAppMode _appConnectMode;

        #endregion

        public WSInsertLink()
        {
            m_sImage = "";
            m_sMask = "";
            m_bVisible = true; // visible by default
            m_hParentWnd = 0;
            m_enabled = true;

            _appMode = EnumApplicationMode.NONE;
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            // Attempted file operations reported to the caller. Unlike the icon variant,
            // ChangeIconLabel is not set here, so the link is inserted plainly.
            m_enumAttFileOps = (EnumAttemptFileOperation)(EnumAttemptFileOperation.OpenCheckInCheckOut |
                EnumAttemptFileOperation.ReplaceOrCloseCheckInCheckOut);

            // Name defaults to ToString(), which for this class is its full type name unless
            // overridden.
            m_sName = ToString();
            m_sScreentip = "";
            // Description and Supertip share one resource string. Screentip stays empty for this
            // command.
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_WSINSERTLINK;

            // The connect mode is captured once, when the object is built. Later changes in the
            // host are not reflected in _appConnectMode.
            _wsApp = WSApplication.GetWSApplication();
            _appConnectMode = _wsApp.ApplicationMode;
        }

        #region IWSBaseInterface Member

        #region Read-Only

        public string Name
        {
            get { return m_sName; }
        }

        public string Caption
        {
            get { return LocalizableResources.LABEL_INSERTLINK; }
        }

        /// <summary>
        /// Checks run cheapest-first, and each check returns early. A null active file, or a URE,
        /// INVALID or WORKSITE mode, always disables the command before the host object is touched.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // If no files are open, disable this menu option.
                if (_wsFile == null || _appMode == EnumApplicationMode.URE ||
                    _appMode == EnumApplicationMode.INVALID ||
                    _appMode == EnumApplicationMode.WORKSITE)
                    return false;

                // Project and Visio return true straight away, ignoring m_enabled and skipping the
                // open-file count, container and managed-document checks.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    return true;

                int nFiles = _miscUtil.GetOpenedFileCount(m_applicationObject);
                if (nFiles == 0)
                    return false;

                // Disabled when the host runs embedded inside another container, since a link
                // inserted there would land in the outer document.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

                // Only a document recognised as managed by its full path can receive a link,
                // matching the message shown in Execute.
                if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
                    return false;


                return m_enabled;
            }
        }

        /// <summary>
        /// Referenced only for Word 2003 and Excel 2003.
        /// </summary>
        public string Image
        {
            get { return m_sImage; }
        }

        /// <summary>
        /// Referenced only for Word 2003 and Excel 2003.
        /// </summary>
        public string Mask
        {
            get { return m_sMask; }
        }

        /// <summary>
        /// Required only for Outlook; not used in other applications.
        /// </summary>
        public string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        // NOTE: This property setter stores the currently connected application's host object.
        public object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        // NOTE: This property setter stores the value of the host's window handle.
        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        #endregion

        #region Read-Write

        public bool Visible
        {
            get
            {
                // Hidden in URE mode no matter what m_bVisible holds.
                if (_appMode == EnumApplicationMode.URE)
                    return false;

                return m_bVisible;
            }
        }

        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            set
            {
                this._wsOptions = value;
                // Also pushes the options into the static MiscUtil.WSOptions, so the last command
                // to receive options sets them for every MiscUtil caller.
                MiscUtil.WSOptions = value;
            }
        }

        /// <summary>
        /// Byte value that tells the mode of the currently connected application.
        /// Used as replacement for Options.ApplicationMode since it may not be 
        /// always the same as Application Mode at the time the document is opened 
        /// and connected.  This deficiency presents itself when a file is opened 
        /// while connected to the host application, and then the WSClient is logged 
        /// off and re-logged-in again.  In such cases, Options.ApplicationMode will 
        /// not be set to EnumApplicationMode.WORKSITE.  However, a file being checked 
        /// in or out in such case must treat the file as if it was opened via the 
        /// WSClient.
        /// </summary>
        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        public bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }

        public object WSCache
        {
            get { return m_oWSCache; }
            set { m_oWSCache = (WSCache)value; }
        }

        public string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value; }
        }

        public string HelpID
        {
            get { return m_helpID; }
            set { m_helpID = value; }
        }

        #endregion

        #endregion

        public string Label
        {
            get { return LocalizableResources.LABEL_INSERTLINK; }
        }

        public string Description
        {
            get { return LocalizableResources.SUPERTIP_WSINSERTLINK; }
        }

        public string Screentip
        {
            get { return m_sScreentip; }
        }

        public string Supertip
        {
            get { return LocalizableResources.SUPERTIP_WSINSERTLINK; }
        }

        #region IWSCommandNotifications Event Handlers

        public event EventHandler OnSnapConnect;

        /// <summary>
        /// Subscriptions are accepted and discarded, so this event is never raised.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add { }
            remove { }
        }

        #endregion

        #region IWSInvokable Member

        /// <summary>
        /// Returns false when nothing was done, and true after the picker step even if the user
        /// cancelled or an error was shown. Callers read SelectedFiles for the outcome, and it is
        /// empty or null when nothing was chosen.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            try
            {
                Cancel = false;
                if (_wsFile == null)
                {
                    MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

                // StatusChanged is reset before the Snap-Connect refresh, so only changes raised
                // during this run are reported.
                m_bStatusChanged = false;

                // Fire event to Snap-Connect so that it gets the latest status of MS Office and re-enables active buttons.
                if (OnSnapConnect != null)
                {
                    OnSnapConnect(this, null);
                    // The mode is recalculated only when a Snap-Connect handler exists and has
                    // run. Without a handler, _appMode keeps the value set by the host.
                    _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
                }

                if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
                {
                    MessageBox.Show(LocalizableResources.IDS_OLELINKSONLYINWELDAVODOCUMENTS, LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                try
                {
                    // The previous selection is cleared first, so a cancelled pick leaves
                    // SelectedFiles empty rather than repeating the last document.
                    if (m_aFiles != null)
                        m_aFiles.Clear();

                    string sDocNum;

                    // The managed path of the current file is passed to the picker. An empty or
                    // null return means the user cancelled, and nothing is queued.
                    string sFullname = _miscUtil.SelectInsertFile(_wsFile.FullName, out sDocNum);
                    if (!String.IsNullOrEmpty(sFullname))
                    {
                        WSFile oWSFile = new WSFile();
                        oWSFile.FullName = sFullname;

                        // The list is created lazily on the first successful pick. Before that,
                        // SelectedFiles returns null.
                        if (m_aFiles == null)
                            m_aFiles = new WSFiles();
                        m_aFiles.Add(oWSFile);
                    }
                }
                catch (Exception ex)
                {
                    // Picker errors are logged and shown but not rethrown, so Execute still
                    // returns true. Only failures outside this block return false.
                    LogHelper.PublishException(ExceptionType.Error, ex);

                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(LocalizableResources.ERROR_INSERTLINK + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message,
                            ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.Error, e);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_INSERTLINK + Environment.NewLine,
                        e.GetType().ToString() + Environment.NewLine + e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                }

                return false;
            }
            return true;
        }

        #endregion

        #region IWSFilesHandler Member

        /// <summary>
        /// Provides access to the pointer of documents that have been selected 
        /// before calling any functionality provided by this custom action.
        /// </summary>
        public IWSFile ActiveFile
        {
            set { _wsFile = value; }
        }

        /// <summary>
        /// Holds at most one file per Execute call, and it is null until the first successful pick.
        /// </summary>
        public IWSFiles SelectedFiles
        {
            get { return m_aFiles; }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }

        #endregion
    }
}
