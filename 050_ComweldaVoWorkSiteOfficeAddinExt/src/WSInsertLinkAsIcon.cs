using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Jaldenex.Worksite.Common;
using Com.Jaldenex.Worksite.iManExt;
using Microsoft.Win32;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// COM-visible command that queues a picked managed document to be inserted as a linked object
    /// shown as an icon. The Guid and ProgId identify this class to COM, so changing either breaks
    /// existing registrations.
    /// </summary>
    [ComVisible(true)]
    [Guid("449CC348-3420-417e-934B-3837B1B2C123")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSInsertLinkAsIcon")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Name")]
    public class WSInsertLinkAsIcon : IWSFilesHandler, IWSBaseInterface, IWSCommandNotifications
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
        private IWSFile _wsFile;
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

        private WSApplication _wsApp;
        private enumAppMode _appConnectMode;
        #endregion

        public WSInsertLinkAsIcon()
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
            // ChangeIconLabel is added to the operations of the plain command, so the inserted
            // icon takes its label from the queued file's DefaultDescription.
            m_enumAttFileOps = (EnumAttemptFileOperation)(EnumAttemptFileOperation.OpenCheckInCheckOut |
                EnumAttemptFileOperation.ReplaceOrCloseCheckInCheckOut | EnumAttemptFileOperation.ChangeIconLabel);

            // Name defaults to ToString(), which for this class is its full type name unless
            // overridden.
            m_sName = ToString();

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
            get { return LocalizableResources.LABEL_INSERTLINKASICON; }
        }

        /// <summary>
        /// Same gate order as the plain command, except that Project and Visio return m_enabled
        /// here instead of a fixed true.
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

                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    return m_enabled;

                int nFiles = _miscUtil.GetOpenedFileCount(m_applicationObject);
                if (nFiles == 0)
                    return false;

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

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
                if (_appMode == EnumApplicationMode.URE)
                    return false;

                // Unlike the plain command, the button is also hidden, not just disabled, when the
                // host runs embedded inside another container.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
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
                // Also pushes the options into the static MiscUtil.WSOptions, shared by every
                // MiscUtil caller.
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
            get { return LocalizableResources.LABEL_INSERTLINKASICON; }
        }

        public string Description
        {
            get { return LocalizableResources.SUPERTIP_WSINSERTLINKASICON; }
        }

        /// <summary>
        /// Screentip, Supertip and Description all return the same resource string.
        /// </summary>
        public string Screentip
        {
            get { return LocalizableResources.SUPERTIP_WSINSERTLINKASICON; }
        }

        public string Supertip
        {
            get { return LocalizableResources.SUPERTIP_WSINSERTLINKASICON; }
        }

        #region IWSInvokable Member

        /// <summary>
        /// This method has no outer try. A failure in the guards or in the Snap-Connect handler
        /// reaches the COM caller instead of being shown in a message box. It returns true after
        /// the picker step even when nothing was queued.
        /// </summary>
        public bool Execute(ref bool Cancel)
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
                // The mode is recalculated only when a Snap-Connect handler is attached and has
                // run.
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
                // SelectedFiles empty.
                if (m_aFiles != null)
                    m_aFiles.Clear();

                string sFullname, sDocName;

                // An empty or null path means the user cancelled, and no file is queued.
                sFullname = _miscUtil.SelectInsertFile(_wsFile.FullName, out sDocName);
                if (!String.IsNullOrEmpty(sFullname))
                {
                    WSFile oWSFile = new WSFile();
                    oWSFile.FullName = sFullname;
                    // The out value from the picker becomes the icon label used for
                    // ChangeIconLabel.
                    oWSFile.DefaultDescription = sDocName;

                    // The list is created lazily on the first successful pick. Before that,
                    // SelectedFiles returns null.
                    if (m_aFiles == null)
                        m_aFiles = new WSFiles();
                    m_aFiles.Add(oWSFile);
                }
            }
            catch (Exception ex)
            {
                // Picker errors are logged and shown but not rethrown, so Execute still returns
                // true.
                LogHelper.PublishException(ExceptionType.Error, ex);

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_INSERTLINK + Environment.NewLine,
                        ex.GetType().ToString() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return true;
        }

        #endregion

        #region IWSFilesHandler Member

        public IWSFiles SelectedFiles
        {
            get { return m_aFiles; }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }

        /// <summary>
        /// Provides access to the pointer of documents that have been selected 
        /// before calling any functionality provided by this custom action.
        /// </summary>
        public IWSFile ActiveFile
        {
            set { _wsFile = value; }
        }

        #endregion

        #region IWSCommandNotifications Event Handlers

        /// <summary>
        /// Subscriptions are accepted and discarded, so this event is never raised.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add { }
            remove { }
        }

        public event EventHandler OnSnapConnect;

        #endregion
    }
}
