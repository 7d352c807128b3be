using System;
using System.Collections.Generic;
using System.Linq;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Addin to open the co-authoring worklist
    /// </summary>
    [
        global::System.Runtime.InteropServices.ComVisible(true),
        global::System.Runtime.InteropServices.Guid("88D7029A-FBB8-4EF1-8C98-3968DB6AC88D"),
        global::System.Runtime.InteropServices.ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCoauthorWorklist"),
        global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None),
        System.Reflection.DefaultMemberAttribute("Name")
    ]
    public class WSCoauthorWorklist : WorkSiteAddinInterfaces.IWSBaseInterface, WorkSiteAddinInterfaces.IWSCommandNotifications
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
        /// current WSOptions
        /// </summary>
        private WorkSiteAddinInterfaces.WSOptions _wsOptions;

        private MiscUtil _miscUtil;

        private FileUtil _fileUtil = new WorkSiteLib.FileUtil();
        private LogEvent _logEvent = new WorkSiteLib.LogEvent();
        private WorkSiteAddinInterfaces.EnumApplicationMode _appMode;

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
        public WSCoauthorWorklist()
        {
            // Starts enabled and visible; Enabled then narrows this further from the host state.
            m_bEnabled = true; // initially enable
            m_hParentWnd = 0; // initial parent window handle is 0, which indicate no parent window
            m_bVisible = true; // initially visible
            m_sCaption = null; // set none caption initially
            m_sImage = null; // set null image initially
            m_sMask = null; // set nul image mask initially
            m_bStatusChanged = false; // initial status not changed
            _miscUtil = new MiscUtil();
            // Offline until the host sets the mode. Enabled accepts Offline, but Execute rejects
            // it.
            this._appMode = WorkSiteAddinInterfaces.EnumApplicationMode.Offline;

            // The command name is the runtime type name, so renaming the class changes it.
            m_sName = this.ToString();
            m_sLabel = LocalizableResources.LABEL_COAUTHOR_WORKLIST;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_COAUTHOR_WORKLIST;
        }

        #region IWSBaseInterface Members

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
                // Project and Visio hosts never get this command.
                if (MiscUtil.IsValidApplication(this.m_applicationObject,
                                                 "Project"/*NOXLATE*/)
                 || MiscUtil.IsValidApplication(this.m_applicationObject,
                                                 "Visio"/*NOXLATE*/))
                {
                    return false;
                }
                // No document is needed here: the worklist is per user, not per file.
                if (MiscUtil.IsOperatingInsideOtherContainer(this.m_applicationObject))
                {
                    return false;
                }
                // Mobile, Offline and Online enable the button, but Execute accepts only Online
                // and Mobile, so an Offline click ends in a warning.
                if (_appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Mobile
                    && _appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Offline
                    && _appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Online)
                {
                    return false;
                }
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
            // Also sets the static MiscUtil.WSOptions that all MiscUtil callers share.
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
                // A value of any other type throws InvalidCastException on assignment.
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
                // When this returns false, a warning has already been shown.
                if (!this.PreconditionCheck())
                {
                    return false;
                }
                this.CoauthorWorklist();
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Development, ex, string.Empty);
                using (new WorkSiteLib.EnableThemingInScope(true))
                {
                    // This message has no "%1" substitution because there is no file.
                    WorkSiteLib.WSMessageBox.Show(LocalizableResources.ERROR_COAUTHOR_START + Environment.NewLine,
                            ex.GetType().ToString() + Environment.NewLine + ex.Message, WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return false;
        }

        #endregion

        #region IWSCommandNotifications Members

        /// <summary>
        /// Add and remove keep no handlers, so OnStatusChanged is never raised.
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
        /// Raises the connect event first, so subscribers can change the mode before it is read.
        /// </summary>
        private bool PreconditionCheck()
        {
            if (null != OnSnapConnect)
            {
                OnSnapConnect(this, null);
            }

            // Mobile passes here, unlike the version history command, which requires Online.
            if (_appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Online
                && _appMode != WorkSiteAddinInterfaces.EnumApplicationMode.Mobile)
            {
                System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_SERVER_UNREACHABLE, LocalizableResources._WORKSITE,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                LogHelper.Debug("Execute(): return false, reason: worksite not running in online or mobile mode");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the external worklist command against the application-wide DMS, not a document
        /// session.
        /// </summary>
        private void CoauthorWorklist()
        {
            Type cmdType = Type.GetTypeFromProgID("IManExtCoAuthor.CoAuthorWorklistCmd");
            // A created object that is not an ICommand becomes null and raises
            // NotSupportedException.
            global::Com.Jaldenex.Worksite.iManExt.ICommand cmd = System.Activator.CreateInstance(cmdType) as global::Com.Jaldenex.Worksite.iManExt.ICommand;
            if (null == cmd)
            {
                throw new NotSupportedException("failed to create co-authoring worklist command");
            }
            global::Com.Jaldenex.Worksite.iManExt.ContextItems ctx = new global::Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            // A direct cast: if the application DMS is not an NRTDMS, this throws and Execute
            // reports it.
            global::Com.Jaldenex.WorkSite.weldaVo.NRTDMS dms = (global::Com.Jaldenex.WorkSite.weldaVo.NRTDMS)global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().DMS;
            this.SetContextItem(ctx, "NRTDMS", dms);
            this.SetContextItem(ctx, "ParentWindow", (object)m_hParentWnd);
            this.SetContextItem(ctx, "IManExt.CalledFromIntegration", (object)true);
            this.SetContextItem(ctx, "ApplicationName", _miscUtil.GetApplicationName(m_applicationObject));
            // Carries the option for keeping the old version into the external command.
            this.SetContextItem(ctx, "IManExt.PreserveOldVersion", _miscUtil.GetPreserveOldVersionInfo());
            if (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS != null)
            {
                this.SetContextItem(ctx, "OffsiteDMS", global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().OffSiteDMS);
            }

            // The mode item is set only in Mobile mode; in Online mode the key is absent and the
            // command's default applies.
            if (_appMode == WorkSiteAddinInterfaces.EnumApplicationMode.Mobile)
            {
                this.SetContextItem(ctx, "IManExt.AppMode", global::Com.Jaldenex.Worksite.iManExt.enumAppMode.mobileMode);
            }

            // Initialize must come before Execute, after the context is complete.
            cmd.Initialize(ctx);
            cmd.Execute();
        }

        /// <summary>
        /// Replaces any existing value under the name. A failure is shown and logged, and the
        /// command still runs without that item.
        /// </summary>
        private void SetContextItem(global::Com.Jaldenex.Worksite.iManExt.ContextItems contextItems, string name, object value)
        {
            try
            {
                // Remove throws when the key is absent, and that error is ignored so Add never
                // finds a duplicate.
                try
                {
                    //it might be there already remove it
                    contextItems.Remove(name);
                }
                catch
                {
                }
                contextItems.Add(name, value);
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
        /// A missing key and a stored null both come back as null.
        /// </summary>
        private object GetContextValue(global::Com.Jaldenex.Worksite.iManExt.ContextItems contextItems, string name)
        {
            object value = null;
            try
            {
                value = ((global::Com.Jaldenex.Worksite.iManExt.IContextItems)contextItems).Item(name);
            }
            catch
            {
                value = null;
            }
            return value;
        }
    }
}
