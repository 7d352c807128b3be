using System;
using System.Collections.Generic;
using System.Linq;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Addin to open the co-authored document version history pane
    /// </summary>
    [
        global::System.Runtime.InteropServices.ComVisible(true),
        global::System.Runtime.InteropServices.Guid("C735AAB1-DC51-414A-8EDE-EA152408691F"),
        global::System.Runtime.InteropServices.ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCoauthorVersionHistory"),
        global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None),
        System.Reflection.DefaultMemberAttribute("Name")
    ]
    public class WSCoauthorVersionHistory : WorkSiteAddinInterfaces.IWSFileHandler, WorkSiteAddinInterfaces.IWSCommandNotifications
    {
        /// <summary>
        /// the worksite cache object
        /// </summary>
        private WorkSiteAddinInterfaces.WSCache m_oWSCache;

        /// <summary>
        /// parent window handle for WorkSite UI
        /// </summary>
        private int m_hParentWnd;

        /// <summary>
        /// current document object from host application
        /// </summary>
        private WorkSiteAddinInterfaces.IWSFile m_wsFile;

        /// <summary>
        /// host application object
        /// </summary>
        private object m_applicationObject;

        /// <summary>
        /// flag to indicate whether this command is enabled, whether this flag is set for the command,
        /// whether this command is visible depends on other conditions such as whether an document
        /// is edited or not. 
        /// which is different from m_bVisible
        /// </summary>
        private bool m_bEnabled;

        /// <summary>
        /// flag to indicate whether this command is visible, whether this flag is set for the command
        /// </summary>
        private bool m_bVisible;

        /// <summary>
        /// flag to indicate whether the status of this command has changed
        /// </summary>
        private bool m_bStatusChanged;

        /// <summary>
        /// caption set for this command if any
        /// </summary>
        private string m_sCaption;

        /// <summary>
        /// image set for this command if any
        /// </summary>
        private string m_sImage;

        /// <summary>
        /// image mask set for this command if any
        /// </summary>
        private string m_sMask;

        /// <summary>
        /// flag to control whether UI should be displayed
        /// </summary>
        private bool m_bNoCmdUI;

        /// <summary>
        /// current WSOptions
        /// </summary>
        private WorkSiteAddinInterfaces.WSOptions _wsOptions;

        private MiscUtil _miscUtil;

        private FileUtil _fileUtil = new WorkSiteLib.FileUtil();
        private LogEvent _logEvent = new WorkSiteLib.LogEvent();
        private WorkSiteAddinInterfaces.EnumApplicationMode _appMode;

        /// <summary>
        /// Whether the application operation on the file, need file to be open and checked in before & after the operation
        /// </summary>
        private WorkSiteAddinInterfaces.EnumAttemptFileOperation m_enumAttFileOps;

        /// <summary>
        /// help file path
        /// </summary>
        private string m_helpFile;

        /// <summary>
        /// help ID
        /// </summary>
        private string m_helpID;

        /// <summary>
        /// host application name
        /// </summary>
        private string m_sApplicationName;

        /// <summary>
        /// command name
        /// </summary>
        private string m_sName;

        /// <summary>
        /// command label
        /// </summary>
        private string m_sLabel;

        /// <summary>
        /// description of the command
        /// </summary>
        private string m_sDescription;

        /// <summary>
        /// screentip of this command
        /// </summary>
        private string m_sScreentip;

        /// <summary>
        /// supertip of this command
        /// </summary>
        private string m_sSupertip;

        /// <summary>
        /// Constructor
        /// </summary>
        public WSCoauthorVersionHistory()
        {
            // The command starts enabled and visible, but Enabled is recomputed on every read from
            // the host state, so this flag only matters once all of those checks pass.
            m_bEnabled = true; // initially enable
            m_hParentWnd = 0; // initial parent window handle is 0, which indicate no parent window
            m_bVisible = true; // initially visible
            m_sCaption = null; // set none caption initially
            m_sImage = null; // set null image initially
            m_sMask = null; // set nul image mask initially
            m_bStatusChanged = false; // initial status not changed
            m_bNoCmdUI = false;
            _miscUtil = new MiscUtil();
            // The mode starts as Offline until the host sets ApplicationMode, so Enabled can be
            // true before the mode is known, while Execute still refuses anything but Online.
            this._appMode = WorkSiteAddinInterfaces.EnumApplicationMode.Offline;

            // The name is the runtime type name returned by ToString, so renaming the class or its
            // namespace changes the command name the host sees.
            m_sName = this.ToString();
            m_sLabel = LocalizableResources.LABEL_COAUTHOR_VERSIONHISTORY;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_COAUTHOR_VERSIONHISTORY;
        }

        #region IWSFileHandler Members

        /// <summary>
        /// (read only property) command name
        /// </summary>
        public string Name
        {
            get { return m_sName; }
        }

        /// <summary>
        /// (read only property) caption of this command if any, null if none
        /// </summary>
        public string Caption
        {
            get { return m_sCaption; }
        }

        /// <summary>
        /// (read only property) whether this command is enabled or not
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Project and Visio hosts never get this command, whatever else holds.
                if (MiscUtil.IsValidApplication(this.m_applicationObject,
                                                 "Project"/*NOXLATE*/)
                 || MiscUtil.IsValidApplication(this.m_applicationObject,
                                                 "Visio"/*NOXLATE*/))
                {
                    return false;
                }
                // Each following check needs an active file, so the null test has to stay ahead of
                // them.
                if (null == m_wsFile)
                {
                    return false;
                }
                // A host window with no documents open disables the command, even when a file
                // object was handed over.
                if (_miscUtil.GetOpenedFileCount(this.m_applicationObject) == 0)
                {
                    return false;
                }
                if (MiscUtil.IsOperatingInsideOtherContainer(this.m_applicationObject))
                {
                    return false;
                }
                // FullName is tested for null before the co-authoring check is given the path.
                if (null == m_wsFile.FullName || !MiscUtil.IsCoauthoredFile(m_wsFile.FullName))
                {
                    return false;
                }
                // Online and Offline both enable the button, so an Offline user can still click
                // it; Execute then shows the server-unreachable warning instead of opening the
                // pane.
                if (_appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Online
                    && _appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Offline)
                {
                    return false;
                }
                // The stored flag is consulted last, so it can only disable the command; it can
                // never enable it against the host checks.
                return m_bEnabled;
            }
        }

        /// <summary>
        /// (read only property) full path to the image file if any, null if none.
        /// the image file must be BMP file with top-left pixel puerred to be the
        /// mask color of the image. eg. very light grey.
        /// </summary>
        public string Image
        {
            get { return m_sImage; }
        }

        /// <summary>
        /// (read only property) full path to the image mask file if any, null if none
        /// the image file must be BMP file with black color for masked area and white
        /// color else where.
        /// </summary>
        public string Mask
        {
            get { return m_sMask; }
        }

        /// <summary>
        /// store the host application name in m_sApplicationName
        /// </summary>
        /// <remarks>
        /// (write-only property) host application name
        /// </remarks>
        public string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        /// <summary>
        /// store application object in m_applicationObject
        /// </summary>
        public object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        /// <summary>
        /// store the parent window handle in m_hParentWnd
        /// </summary>
        /// <remarks>
        /// (write-only property) parent window to display UI
        /// if 0, no parent window, and UI will be displayed in a normal window
        /// if not 0, the UI will be a dialog
        /// </remarks>
        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        /// <summary>
        /// (read-only property) visible or not
        /// </summary>
        public bool Visible
        {
            get { return m_bVisible; }
        }

        /// <summary>
        /// get/set WorkSite option object
        /// </summary>
        public WorkSiteAddinInterfaces.WSOptions WSOptions
        {
            get { return this._wsOptions; }
            // The options object is also stored in the static MiscUtil.WSOptions, so setting it
            // here affects every MiscUtil user in the process.
            set { MiscUtil.WSOptions = this._wsOptions = value; }
        }

        /// <summary>
        /// set ApplicationMode
        /// </summary>
        public WorkSiteAddinInterfaces.EnumApplicationMode ApplicationMode
        {
            set
            {
                _appMode = value;
            }
        }

        /// <summary>
        /// (read/write property) whether the status of this command has changed
        /// </summary>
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

        /// <summary>
        /// Set the cache object to m_oWSCache
        /// </summary>
        public object WSCache
        {
            get { return m_oWSCache; }
            set
            {
                // A direct cast: a value of any other type throws InvalidCastException when
                // assigned.
                m_oWSCache = (WorkSiteAddinInterfaces.WSCache)value;
            }
        }

        /// <summary>
        /// store help file path
        /// </summary>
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

        /// <summary>
        /// store help ID
        /// </summary>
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

        /// <summary>
        /// (read only property) command label
        /// </summary>
        public string Label
        {
            get { return m_sLabel; }
        }

        /// <summary>
        /// (read only property) descriptive text describing
        /// what this command will do (tooltip / thresh off)
        /// </summary>
        public string Description
        {
            get { return m_sDescription; }
        }

        /// <summary>
        /// (read only property) screentip to be displayed
        /// when your addin is registered in ribbon
        /// </summary>
        public string Screentip
        {
            get { return m_sScreentip; }
        }

        /// <summary>
        /// (read only property) supertip to be displayed
        /// when your addin is registered in ribbon
        /// </summary>
        public string Supertip
        {
            get { return m_sSupertip; }
        }

        /// <summary>
        /// execute the action
        /// </summary>
        /// <param name="Cancel">whether command needs to be cancelled.
        /// should set to false by command</param>
        /// <returns>true if Execute succeeded, false otherwise</returns>
        public virtual bool Execute(ref bool Cancel)
        {
            try
            {
                // A null result means a check already failed and has shown its own warning or log
                // line, so nothing more is reported here.
                IManDocument doc = this.PreconditionCheck();
                if (null == doc)
                {
                    return false;
                }
                // Runs only after every precondition passed; any exception it throws is caught
                // below and shown with the full stack trace.
                this.CoauthorVersionHistory(doc);
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged before the dialog opens, so the log entry exists even if
                // the user never closes the dialog.
                LogHelper.PublishException(ExceptionType.Development, ex, string.Empty);
                // Theming is turned on only for the lifetime of this dialog and restored when the
                // scope is disposed.
                using (new WorkSiteLib.EnableThemingInScope(true))
                {
                    // The "%1" placeholder in the localized text is replaced with the full path of
                    // the active file.
                    WorkSiteLib.WSMessageBox.Show(LocalizableResources.ERROR_COAUTHOR_START.Replace("%1"/*NOXLATE*/, m_wsFile.FullName) + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message, WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            // Reached only after an exception; success returns true inside the try block.
            return false;
        }

        /// <summary>
        /// store the WSIManFile object in m_wsFile
        /// </summary>
        public WorkSiteAddinInterfaces.IWSFile ActiveFile
        {
            set { m_wsFile = value; }
        }

        /// <summary>
        /// set flag whether to show UI for this command
        /// </summary>
        public bool NoCmdUI
        {
            set { m_bNoCmdUI = value; }
        }

        /// <summary>
        /// (read and write property) status of the command
        /// </summary>
        public WorkSiteAddinInterfaces.EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }
        #endregion

        #region IWSCommandNotifications Members

        /// <summary>
        /// Add and remove keep no handlers, so subscribers to this event are never called.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public event EventHandler OnSnapConnect;

        #endregion

        /// <summary>
        /// Returns the resolved document, or null after showing a warning or logging the reason.
        /// The checks run from cheapest to most expensive: local state first, then the connection
        /// event, and server lookups last.
        /// </summary>
        private IManDocument PreconditionCheck()
        {
            IManDocument manDoc = null;
            if (null == m_wsFile)
            {
                System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResources._WORKSITE,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return null;
            }
            // A missing cache is only logged, with no dialog, so the click does nothing visible.
            if (null == m_oWSCache)
            {
                LogHelper.Debug("Execute(): return false, reason: wsCache is null");
                return null;
            }
            if (!MiscUtil.IsCoauthoredFile(m_wsFile.FullName))
            {
                LogHelper.Debug("Execute(): return false, reason: not a co-authored document");
                return null;
            }

            // Subscribers get a chance to reconnect before the mode is tested, so the mode test
            // below sees any change they make.
            if (null != OnSnapConnect)
            {
                OnSnapConnect(this, null);
            }

            // Only Online may continue, because resolving the document and its co-authoring state
            // needs the server.
            if (_appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Online)
            {
                System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_SERVER_UNREACHABLE, LocalizableResources._WORKSITE,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                LogHelper.Debug("Execute(): return false, reason: worksite not running in online mode");
                return null;
            }

            try
            {
                LogHelper.Debug(string.Format("resolve WorkSite document object from file name {0}", m_wsFile.FullName));
                // The document is resolved from the co-authored file name, not from a document
                // number.
                manDoc = _miscUtil.GetDocumentFromCoauthoredFilename(this.m_wsFile.FullName);
                if (null == manDoc)
                {
                    System.Windows.Forms.MessageBox.Show(LocalizableResources.ERROR_GETDOCFROMID.Replace("%1", m_wsFile.FullName), LocalizableResources._WORKSITE,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    LogHelper.Debug("Execute(): return false, reason: cannot resolve worksite document");
                    return null;
                }
                // Version history opens only for documents that the current user, as known to the
                // cache, is co-authoring.
                if (!_miscUtil.IsCoauthoredByMe(m_oWSCache, manDoc))
                {
                    System.Windows.Forms.MessageBox.Show(LocalizableResources.ERROR_NOTCOAUTHOREDBYME, LocalizableResources._WORKSITE,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    LogHelper.Debug("Execute(): return false, reason: document not checked out by me");
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Development, ex, string.Empty);
                // Still Online when the lookup failed means a server-side error, so a generic
                // warning is shown.
                if (_appMode == WorkSiteAddinInterfaces.EnumApplicationMode.Online)
                {
                    System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_MSG2, LocalizableResources._WORKSITE,
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return null;
                }
            }
            // Null if any step above failed or the lookup found nothing; otherwise the resolved
            // document.
            return manDoc;
        }

        /// <summary>
        /// Runs the external co-authoring history command, created by ProgID, for this single
        /// document.
        /// </summary>
        private void CoauthorVersionHistory(IManDocument manDoc)
        {
            Type cmdType = Type.GetTypeFromProgID("IManExtCoAuthor.CoAuthorHistoryCmd");
            // A missing ProgID leaves the type null and makes Activator throw; a created object
            // that is not an ICommand becomes null here and raises NotSupportedException.
            ICommand cmd = System.Activator.CreateInstance(cmdType) as ICommand;
            if (null == cmd)
            {
                throw new NotSupportedException("failed to create co-authoring version history command");
            }
            ContextItems ctx = new ContextItemsClass();
            // The session is taken from the document's own database, so the history opens against
            // the server that holds the document.
            this.SetContextItem(ctx, "NRTDMS", manDoc.Database.Session.DMS);
            this.SetContextItem(ctx, "SelectedIManSession", manDoc.Database.Session);
            // The window handle is boxed so it goes in as a plain COM variant.
            this.SetContextItem(ctx, "ParentWindow", (object)m_hParentWnd);
            this.SetContextItem(ctx, "IManExt.CalledFromIntegration", (object)true);
            this.SetContextItem(ctx, "ApplicationName", _miscUtil.GetApplicationName(m_applicationObject));
            // The offsite DMS entry is added only when one exists; otherwise the key is left out
            // of the context.
            if (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS != null)
            {
                this.SetContextItem(ctx, "OffsiteDMS", global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS);
            }
            // The command expects an array even for one document; if the document is not an
            // NRTDocument, the array holds a single null.
            NRTDocument[] manDocs = new NRTDocument[1] { manDoc as NRTDocument };
            this.SetContextItem(ctx, "SelectedNRTDocuments", manDocs);
            // Initialize has to receive the filled context before Execute runs.
            cmd.Initialize(ctx);
            cmd.Execute();
        }

        /// <summary>
        /// Replaces any existing value under the name. A failure is shown and logged but not
        /// rethrown, so the command still runs without that item.
        /// </summary>
        private void SetContextItem(ContextItems contextItems, string name, object value)
        {
            try
            {
                // Remove throws when the key is absent, and that error is ignored, so Add never
                // sees a duplicate name.
                try
                {
                    //it might be there already remove it
                    ((IContextItems)contextItems).Remove(name);
                }
                catch
                { 
                }
                ((IContextItems)contextItems).Add(name, value);
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(ExceptionType.Development, exc, string.Empty);
                using (new WorkSiteLib.EnableThemingInScope(true))
                {
                    WorkSiteLib.WSMessageBox.Show(LocalizableResources.ERROR_SETCONTEXTITEM.Replace("%1",name) + Environment.NewLine,
                            exc.GetType().ToString() + Environment.NewLine + exc.Message, WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(exc));
                }
                _logEvent.LogErrorEvent(exc.ToString());
            }
        }

        /// <summary>
        /// Returns null both for a missing key and for a stored null, so callers cannot tell the
        /// two apart.
        /// </summary>
        private object GetContextValue(ContextItems contextItems, string name)
        {
            object value = null;
            try
            {
                value = ((IContextItems)contextItems).Item(name);
            }
            catch
            {
                value = null;
            }
            return value;
        }
    }
}
