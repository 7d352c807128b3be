/*
 * Implements a COM-visible insert-picture command for the WorkSite add-in host. The host pushes in
 * the application object, mode, cache, options and active file through setters. It then reads
 * Enabled and Visible to show the command, and calls Execute when the command runs. Execute checks
 * the mode and container state, lets a snap-connect listener react, and shows the online or
 * offline file-selection dialog through MiscUtil. It turns each chosen document into a WSFile,
 * using the check-in or checkout operation that the selected command picks. MiscUtil's
 * SelectedCommands and SelDocs carry the dialog result into Execute, and the collected files are
 * read back through SelectedFiles together with AttemptFileOperation.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Com.Jaldenex.WorkSite.weldaVo;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// AutoDual exposes the public members to COM callers through a dual interface, and
    /// DefaultMember makes Name the default property for late-bound clients.
    /// </summary>
    [Guid("7167E2A7-8E1C-4fad-9AA7-CDE7F5A9C68D"), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSInsertPicture")]
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    [DefaultMember("Name")]
    public class WSInsertPicture : IWSFilesHandler
    {
        #region Constructor and private vriables

        /// <summary>
        /// Starts in MODE_ERROR, so Execute refuses to run until the host assigns ApplicationMode.
        /// Name is the type's full name because ToString is not overridden in this class, and
        /// Description and Supertip share one resource string.
        /// </summary>
        public WSInsertPicture()
        {
            m_caption = LocalizableResources.Jaldenex_WorkSitePicture;

            m_sImage = null;
            m_sMask = null;

            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;

            _appMode = EnumApplicationMode.MODE_ERROR;

            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_enumAttFileOps = EnumAttemptFileOperation.ATTEMPT_CHECKIN_AS_IS;

            m_sName = this.ToString();
            m_sLabel = LocalizableResources.LABEL_INSERTPICTURE;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_INSERTWSPICTURE;
        }

        private string m_caption;
        private bool m_enabled;

        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;

        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions;
        private EnumApplicationMode _appMode;

        /// <summary>
        /// Created lazily in Execute and emptied, not replaced, at the start of each run; stays
        /// null until a first file is collected.
        /// </summary>
        private WSFiles m_aFiles;

        /// <summary>
        /// Set through ActiveFile; while null, Enabled is false outside Project and Visio, and
        /// Execute returns at once.
        /// </summary>
        private WSFile _wsFile;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;

        /// <summary>
        /// Chosen per run from the selected command id and also settable by the host; ids other
        /// than 1, 3 and 11 keep the previous value.
        /// </summary>
        private EnumAttemptFileOperation m_enumAttFileOps;
        private string m_helpFile;
        private string m_helpID;


        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        #endregion

        #region IWSBaseInterface implementation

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
                return m_caption;
            }
        }
        public bool Enabled
        {
            // Project and Visio skip every check below and report only m_enabled, even with no
            // active file or in MODE_NA. Elsewhere the command needs an active file, a mode other
            // than MODE_NA, at least one opened file and no hosting container.
            get
            {
                //no other container
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                    return m_enabled;

                if (null == _wsFile || _appMode == EnumApplicationMode.MODE_NA)
                    return false;

                if (0 == _miscUtil.GetOpenedFileCount(m_applicationObject))
                    return false;

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                    return false;

                return m_enabled;
            }
        }

        public string Image
        {
            get
            {
                return m_sImage;
            }
        }

        public string Mask
        {
            get
            {
                return m_sMask;
            }
        }

        public string ApplicationName
        {
            set
            {
                m_sApplicationName = value;
            }
        }

        public object ApplicationObject
        {
            set
            {
                m_applicationObject = value;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                m_hParentWnd = value;
            }
        }

        public bool Visible
        {
            get
            {
                // Hidden only in MODE_NA when the host is not a ribbon control.
                if (_appMode == EnumApplicationMode.MODE_NA && !MiscUtil.IsRibbonControl(m_applicationObject))
                    return false;
                return m_bVisible;
            }
        }

        public WSOptions WSOptions
        {
            get
            {
                return _wsOptions;
            }
            set
            {
                // Also writes the static MiscUtil.WSOptions, so the assigned options reach
                // MiscUtil code beyond this instance.
                _wsOptions = MiscUtil.WSOptions = value;
            }
        }
        public EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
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
            }
        }
        public object WSCache
        {
            get
            {
                return m_oWSCache;
            }
            set
            {
                // Explicit cast: a value that is not a WSCache throws InvalidCastException, while
                // null is stored as null.
                m_oWSCache = (WSCache)value;
            }
        }

        public string HelpFile
        {
            get
            {
                return m_helpFile;
            }
            set
            {
                m_helpFile = value;
            }
        }
        public string HelpID
        {
            get
            {
                return m_helpID;
            }
            set
            {
                m_helpID = value;
            }
        }

        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }
        public string Description
        {
            get
            {
                return m_sDescription;
            }
        }
        public string Screentip
        {
            get
            {
                return m_sScreentip;
            }
        }
        public string Supertip
        {
            get
            {
                return m_sSupertip;
            }
        }

        /// <summary>
        /// Returns true only when at least one WSFile was collected. Cancel becomes true when
        /// SelectedCommands is null, when SelDocs is not an object array, or when a file handler
        /// sets it.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            Cancel = false;

            // Earlier results are cleared first, so a run that fails or ends early leaves no stale
            // files in SelectedFiles.
            if (null != m_aFiles)
                m_aFiles.Clear();

            if (null == _wsFile)
                return false;

            // Cancel this operation because we are inside a container.
            if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                return false;

            //reset status change
            m_bStatusChanged = false;

            // if it is snapped disconnect
            if (null != OnSnapConnect)
            {
                // The sender is this command and the event args are null; the mode check below
                // runs on the recomputed value.
                OnSnapConnect(this, null);

                // following this notification, we might have disconnected from AIQ.
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
            }

            if (_appMode == EnumApplicationMode.MODE_NA || _appMode == EnumApplicationMode.MODE_ERROR)
                return false;

            string sDlgCaption = LocalizableResources.IDS_INSERT_PICTURE_DIALOG_CAPTION;

            // The command list starts with the single insert entry, and ii counts the filled
            // slots.
            const int MAX_COMMANDS = 1;
            int ii = 0;
            string[] sCommands = new string[MAX_COMMANDS];

            sCommands[ii++] = LocalizableResources.IDS_INSERT_CMD;

            bool bTreatAll = true;

            //if word or PP doc, we can have edit and insert
            if (MiscUtil.IsValidApplication(m_applicationObject, "word") ||
               MiscUtil.IsValidApplication(m_applicationObject, "ppt"))
            {
                // For Word and PowerPoint in online mode with OLE linking enabled, the array is
                // resized to ii + 2 = 3 slots; bTreatAll is cleared for both applications whether
                // or not the resize happens.
                if (_appMode == EnumApplicationMode.MODE_ONLINE && _miscUtil.IsOLELinkingEnabled())
                    sCommands = (string[])MiscUtil.Redim(sCommands, ii + 2);

                bTreatAll = false;
            }

            // Call different UI functions for online and offline mode;
            switch (_appMode)
            {
                // MODE_SNAP_CONNECTED_ONLINE shares the online dialog; modes not listed here show
                // no dialog.
                case EnumApplicationMode.MODE_ONLINE:
                case EnumApplicationMode.MODE_SNAP_CONNECTED_ONLINE:
                    _miscUtil.GetOnlineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, sDlgCaption, sCommands, bTreatAll);
                    break;
                case EnumApplicationMode.MODE_OFFLINE:
                    _miscUtil.GetOfflineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, sDlgCaption, sCommands, bTreatAll);
                    break;
            }

            // A null SelectedCommands sets Cancel and ends the run with no files.
            if (null == _miscUtil.SelectedCommands)
            {
                Cancel = true;
                
                return false;
            }

            // The id picks the file operation: 1 checks in as is, while 3 and 11 check out and
            // open.
            int iCommandId = (int)Convert.ChangeType(_miscUtil.SelectedCommands, typeof(int));

            if (iCommandId == 1)
            {
                m_enumAttFileOps = EnumAttemptFileOperation.ATTEMPT_CHECKIN_AS_IS;
            }
            else if (iCommandId == 11 || iCommandId == 3)
                m_enumAttFileOps = EnumAttemptFileOperation.ATTEMPT_CHECKOUT_AND_OPEN;

            try
                {

                // Ids 1, 3 and 11 share one path that converts the selection; any other id
                // collects nothing, so Execute returns false.
                switch (iCommandId)
                {
                    case 11:
                    case 3:
                    case 1:
                        if (null != _miscUtil.SelDocs)
                        {
                            // A non-null SelDocs of any other type than an object array sets
                            // Cancel and returns false, while a null SelDocs returns false without
                            // cancelling.
                            Object[] ma = _miscUtil.SelDocs as Object[];
                            if (null == ma)
                            {
                                Cancel = true;
                                
                                return false;
                            }
                            long lCount = ma.Length;
                            for (int i = 0; i < lCount; i++)
                            {
                                NRTDocument doc;
                                // Offline selections are cast straight to NRTDocument; online ones
                                // are first resolved through GetIManDocumentFromObject.
                                if (_appMode == EnumApplicationMode.MODE_OFFLINE)
                                    doc = ma[i] as NRTDocument;
                                else
                                    doc = _miscUtil.GetIManDocumentFromObject(ma[i]) as NRTDocument;

                                // The first item that cannot be resolved stops the loop, and files
                                // gathered from earlier items are still returned. With three items
                                // where the second is null, only the first is collected.
                                if (null == doc)
                                    break;

                                WSFile wsFile = null;
                                if (EnumApplicationMode.MODE_ONLINE == _appMode ||
                                   EnumApplicationMode.MODE_SNAP_CONNECTED_ONLINE == _appMode)
                                {
                                    var iiDoc = doc as IManDocument;
                                    if (iCommandId == 3) //export
                                        iiDoc = iiDoc.LatestVersion;
                                    // Cancel is passed by reference, so a handler may set it while
                                    // the loop carries on with the next items.
                                    wsFile = _miscUtil.HandleOnlineFileOperation(m_oWSCache, iiDoc, _wsFile, m_enumAttFileOps, ref Cancel);
                                }
                                else
                                {
                                    wsFile = _miscUtil.HandleOfflineFileOperation(doc, _wsFile, m_enumAttFileOps, ref Cancel);
                                }

                                // A handler that returns null skips that document without ending
                                // the loop.
                                if (null != wsFile)
                                {
                                    if (null == m_aFiles)
                                        m_aFiles = new WSFiles();

                                    m_aFiles.Add(wsFile);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception Ex)
            {
                // Any exception is logged and shown with its type, message and full stack trace.
                // Files collected before it are kept, so Execute can still return true.
                LogHelper.PublishException(ExceptionType.TE_USER_EXCEPTION, Ex);

                // The message box is shown inside a scope that enables visual theming and ends it
                // on dispose.
                using (var scope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_INSERTPICTURE + Environment.NewLine,
                    Ex.GetType().ToString() + Environment.NewLine + Ex.Message,
                    ExceptionHelper.GetCompleteStackTrace(Ex)
                    );
                }
            }
            if (null != m_aFiles && m_aFiles.Count > 0)
                return true;

            return false;
        }


        /// <summary>
        /// Holds the WSFiles from the latest Execute; this is null if no run has ever collected a
        /// file.
        /// </summary>
        public IWSFiles SelectedFiles
        {
            get
            {
                return m_aFiles;
            }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get
            {
                return m_enumAttFileOps;
            }
            set
            {
                m_enumAttFileOps = value;
            }
        }

        public IWSFile ActiveFile
        {
            set
            {
                // A value that is not a WSFile is stored as null, which disables the command.
                _wsFile = value as WSFile;
            }
        }

        #endregion //IWSBaseInterface implementation
        #region IWSCommandNotifications implementation

        /// <summary>
        /// Handlers are discarded on add, so subscribers to OnStatusChanged are never called.
        /// </summary>
        public event System.EventHandler OnStatusChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Raised by Execute before it re-evaluates the mode.
        /// </summary>
        public event System.EventHandler OnSnapConnect;

        #endregion //IWSCommandNotifications implementation

    }
}
