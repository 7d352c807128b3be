namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using global::Jaldenex.Worksite.Common;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
    using WScript = Microsoft.Office.Interop.Word;
    using NRTLib = Com.Jaldenex.WorkSite.weldaVo;

    /// <summary>
    /// Methods and properties to handle Add new footer related task
    /// </summary>
    [ComVisible(true)]
    [Guid("B3F4D3E3-D158-4dae-876F-EA3BD858A8CB")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSInsertFooter")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [DefaultMember("Name")]
    public class WSInsertFooter : IWSFooter
    {
        #region "Private Members "
        private string m_caption;
        private bool m_enabled;
        private WSCache m_oWSCache;
        private Int32 m_hParentWnd = 0;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions;
        private EnumApplicationMode _appMode;
        private WSApplication _wsApp;
        private IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private string _FormatedFooterString;
        #endregion

        #region "Constructor "
        /// <summary>
        /// Class WSInsertFooter constructor. It intializes all the data members with the default values.
        /// </summary>
        public WSInsertFooter()
        {
            m_caption = LocalizableResources.Jaldenex_WorkSiteInsertFooter;
		    m_sImage = "insert_foot.bmp"; // this is the bitmap that shows up against the button
            m_sMask = "insert_foot_mask.bmp";
            m_bVisible = true;
            m_hParentWnd = 0;
            m_enabled = true;
            _appMode = EnumApplicationMode.AppModeNone;
            _wsApp = WSApplication.GetWSApplication();
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            m_enumAttFileOps = EnumAttemptFileOperation.FILEDOCINFO;

            m_sName = ToString();
            m_sLabel = LocalizableResources.LABEL_INSERTFOOTER;
            m_sScreentip = string.Empty;
            m_sSupertip = LocalizableResources.SUPERTIP_INSERTFOOTER;
            m_sSupertip = m_sSupertip.Replace("\\n", "\n");
            // The raw supertip resource holds literal backslash escapes; "\n" and "\r" are both
            // turned into real line feeds, and the same text then serves as the description.
            m_sDescription = m_sSupertip = m_sSupertip.Replace("\\r", "\n");

            try
            {
                // Visibility comes from a configuration lookup keyed on "SETFOOTER". Any exception
                // leaves the earlier default of true, so a failed lookup still shows the button.
                m_bVisible = _miscUtil.CanWeShowThisMenuItem("SETFOOTER");
            }
            catch
            {
            }
        }
        #endregion

        #region "Private Methods "
        /// <summary>
        /// According to the application mode, this method creates the appropriate footer string.
        /// Footer format is "[comment]:[weldaVo document number]_[weldaVo document version]"
        /// </summary>
        /// <param name="sFileLocation"></param>
        /// <returns>Footer string</returns>
        private string GetFooterString(string sFileLocation)
        {
            // The wait cursor is started here and again inside each formatter. Only the default
            // branch ends it at this level, so a mode with no formatter does not leave the cursor
            // busy.
            MiscUtil.BeginWaitCursor();
            switch (_appMode)
            {
                case EnumApplicationMode.AppModeOnline:
                    return OnlineFormattedFooter(sFileLocation);
                case EnumApplicationMode.AppModeOffline:
                    return OfflineFormattedFooter(sFileLocation);
                // Mobile mode shares the online lookup and format.
                case EnumApplicationMode.AppModeMobile:
                    return MobileFormattedFooter(sFileLocation);
                default:
                    MiscUtil.EndWaitCursor();
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns an weldaVo footer string for the latest version of the specified weldaVo file.
        /// Format: [Comment]:[weldaVo document number]_[weldaVo document version]
        /// for example, "weldaVo Support:0273692_8" */
        /// </summary>
        /// <param name="sFileLocation">weldaVo file location</param>
        /// <returns>footer string or empty when failed</returns>
        private string OnlineFormattedFooter(string sFileLocation)
        {
            try
            {
                MiscUtil.BeginWaitCursor();

                // Construct a new WorkSite object and use it to Lookup a document
                //
                NRTLib.NRTDocument refDoc = null;
                if (!string.IsNullOrEmpty(sFileLocation))
                {
                    // A null result means the path does not map to a managed document, which is
                    // reported below rather than thrown.
                    refDoc = MiscUtil.OnlineGetPrintingDocumentFromFilename(sFileLocation);
                }

                // If no WorkSite document, report it and return
                //
                if (null == refDoc)
                {
                    // The file path is put before the resource text, so the message reads as the
                    // path followed by the reason.
                    MessageBox.Show(
                        sFileLocation + LocalizableResources.IDS_MSG2,
                        LocalizableResources.IDS_INTEGRATION_OFFICE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return string.Empty; // Exit with error
                }

                // Construct footer from weldaVo document information
                //
                if (0 == refDoc.Description.Length)
                {
                    return refDoc.Number.ToString() +
                        "_" +
                        refDoc.Version.ToString();
                }
                else
                {
                    return refDoc.Description + ":" +
                        refDoc.Number.ToString() +
                        "_" +
                        refDoc.Version.ToString();
                }
            }
            catch (Exception ex)
            {
                // Format an error message
                //
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    // The error text uses the active file's name, not the looked-up path, so
                    // _wsFile must be set before a footer is requested.
                    WSMessageBox.Show(
                        LocalizableResources.ERROR_INSERTFOOTER.Replace("%1",_wsFile.FullName) + Environment.NewLine,
                        ex.GetType() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            finally
            {
                MiscUtil.EndWaitCursor();
            }

            // Reached only after the catch block, so the caller cannot tell a failure apart from a
            // document that yields no footer.
            return string.Empty;
        }

        /// <summary>
        /// Returns an weldaVo footer string for the latest version of the specified weldaVo file.
        /// Format: [Comment]:[weldaVo document number]_[weldaVo document version]
        /// for example, "weldaVo Support:0273692_8" */
        /// </summary>
        /// <param name="sFileLocation">weldaVo file location</param>
        /// <returns>footer string or empty when failed</returns>
        private string OfflineFormattedFooter(string sFileLocation)
        {
            try
            {
                MiscUtil.BeginWaitCursor();
                // Construct a new WorkSite object and use it to Lookup a document
                //
                NRTLib.NRTDocument refDoc = null;
                if (!string.IsNullOrEmpty(sFileLocation))
                {
                    // Offline lookups go through the portable copy at this path instead of the
                    // server.
                    refDoc = MiscUtil.GetPortableDocumentFromPath(sFileLocation);
                }

                // If no WorkSite document, report it and return
                //
                if (null == refDoc)
                {
                    MessageBox.Show(
                        sFileLocation + LocalizableResources.IDS_MSG2,
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return string.Empty; // Exit with error
                }

                // Construct footer from weldaVo document information
                //
                var docNumber = MiscUtil.GetPortableDocumentNumber(refDoc);
                var docName = refDoc.Name;
                // Offline mode uses the document name in place of the description. A null or empty
                // name gives "number_version" with no colon.
                if (string.IsNullOrEmpty(docName))
                {
                    return docNumber + "_" + refDoc.Version.ToString();
                }

                // Written as a separate return because the branch above has already returned.
                return docName + ":" +
                       docNumber + "_" +
                       refDoc.Version.ToString();
            }
            catch (Exception ex)
            {
                // Format an error message
                //
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        LocalizableResources.ERROR_INSERTFOOTER.Replace("%1", _wsFile.FullName) + Environment.NewLine,
                        ex.GetType() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            finally
            {
                MiscUtil.EndWaitCursor();
            }

            return string.Empty;
        }

        private string MobileFormattedFooter(string sFileLocation)
        {
            return OnlineFormattedFooter(sFileLocation);
        }
        #endregion

        #region IWSFooter Members

        /// <summary>
        /// Name of the add in. This has to be a unique name
        /// </summary>
        public string Name
        {
            get { return m_sName; }
        }

        /// <summary>
        /// WSCache object
        /// </summary>
        public object WSCache
        {
            get { return m_oWSCache; }
            set { m_oWSCache = (WSCache)value; }
        }

        /// <summary>
        /// Caption for the Add In. This name will show up if the add in using World based applications
        /// </summary>
        public string Caption
        {
            get { return m_caption; }
        }

        /// <summary>
        /// Add-In is Enabled or not.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // In Project and Visio only the stored flag counts. The file, mode and document
                // checks below apply to the other hosts.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    return m_enabled;
                }

                // Checked before the calls below that read _wsFile.FullName, which would fail on a
                // null file.
                if (null == _wsFile || EnumApplicationMode.AppModeUnknown == _appMode)
                {
                    return false;
                }

                // With no open file there is nothing to put a footer on.
                if (0 == _miscUtil.GetOpenedFileCount(m_applicationObject))
                {
                    return false;
                }

                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                // The button is enabled only for managed documents; any other file disables it.
                if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
                {
                    return false;
                }

                return m_enabled;
            }
        }

        /// <summary>
        /// image name used in the button
        /// </summary>
        public string Image
        {
            get { return m_sImage; }
        }

        /// <summary>
        /// mask name used in the button
        /// </summary>
        public string Mask
        {
            get { return m_sMask; }
        }

        /// <summary>
        /// Returns information about Add In that we are interested in
        /// </summary>
        public string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        /// <summary>
        /// Returns the Application Object
        /// </summary>
        public Object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        /// <summary>
        /// Returns the Top Level window handle
        /// </summary>
        public Int32 ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        /// <summary>
        /// Add In Delegate raise this event inorder to notify that the Add-In
        /// needs to be connected to the Application.
        /// </summary>
        public event EventHandler OnSnapConnect;

        /// <summary>
        /// Visible or not. 
        /// </summary>
        public bool Visible
        {
            get
            {
                // In unknown mode the button stays visible only on a ribbon host.
                if (EnumApplicationMode.AppModeUnknown == _appMode && !MiscUtil.IsRibbonControl(m_applicationObject))
                {
                    return false;
                }

                return m_bVisible;
            }
        }

        /// <summary>
        /// Options Object that has been passed.
        /// </summary>
        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            // The value is also copied into the static MiscUtil.WSOptions, so every instance
            // shares the most recent options.
            set { MiscUtil.WSOptions = _wsOptions = value; }
        }

        /// <summary>
        /// Application Mode
        /// </summary>
        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        /// <summary>
        /// Add-In raises the event OnStatusChanged to notify that the Enabled Status or Caption or the Visiblity Status has 
        /// changed.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            // Handlers are dropped on purpose and this event never fires. Callers have to poll
            // StatusChanged instead.
            add { }
            remove { }
        }

        /// <summary>
        /// Returns a true if any change has happened that requires the Menu needs to be refreshed.
        /// </summary>
        public bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }

        /// <summary>
        /// Executes the Add In command
        /// </summary>
        /// <param name="Cancel">Cancel the Execution Status</param>
        /// <returns lmFailureReason="">Execution Success Status</returns>
        public bool Execute(ref bool Cancel)
        {
            if (null == _wsFile)
            {
                MessageBox.Show(
                    LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT,
                    LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }

            // The previous footer is cleared first, so FooterString is empty after any failed or
            // silent exit.
            _FormatedFooterString = string.Empty;
            m_bStatusChanged = false;

            if (!_fileUtil.IsWorkSiteDocument(_wsFile.FullName))
            {
                MessageBox.Show(
                    LocalizableResources.IDS_MSG_INFO10.Replace("%1", _wsFile.Name),
                    LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }

            m_bStatusChanged = false; // Assume the menu button is staying the same

            // reconnect
            if (null != OnSnapConnect)
            {
                // The mode is recomputed only after the host has had a chance to reconnect. If
                // nothing handles the event, the stored mode is used as it is.
                OnSnapConnect(this, null);
                _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
            }

            // If the new mode is unknown or the WorkSite integration is not connected,
            // there is nothing to do: return silently.
            //
            if (EnumApplicationMode.AppModeUnknown == _appMode ||
                EnumApplicationMode.AppModeNone == _appMode)
            {
                return false; // Add-In is not connected
            }

            try
            {
                WScript.Application aWord = null;

                // Only a Word application is supported. For other hosts the command returns false
                // with no message.
                if (null != m_applicationObject && m_applicationObject is WScript.Application)
                {
                    aWord = m_applicationObject as WScript.Application;
                }
                else
                {
                    return false;
                }

                // Make sure a document is opened
                //
                if (0 == aWord.Documents.Count)
                {
                    MessageBox.Show(
                    @"No documents are opened.",
                    LocalizableResources.IDS_INTEGRATION_OFFICE,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                    return false;
                }
                // The footer is built from the active Word document's path. This can differ from
                // _wsFile, which is used only for the managed-document check and for error text.
                var FilePath = aWord.ActiveDocument.FullName;
                // An empty path, such as an unsaved document, makes the method exit without
                // showing anything.
                if (string.IsNullOrEmpty(FilePath))
                {
                    return false; // Exit silently - display nothing
                }

                var _footerString = this.GetFooterString(FilePath);
                // A failed or empty footer leaves FooterString empty, yet the method still returns
                // true. Callers have to check FooterString, not just the return value.
                if (!string.IsNullOrEmpty(_footerString))
                {
                    _FormatedFooterString = _footerString;
                }

                // True means the lookup ran, not that a footer was produced.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(
                        LocalizableResources.ERROR_INSERTFOOTER.Replace("%1", _wsFile.FullName) + Environment.NewLine,
                        ex.GetType() + Environment.NewLine + ex.Message,
                        ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return false;
        }

        /// <summary>
        /// ActiveFile
        /// </summary>
        public IWSFile ActiveFile
        {
            set { _wsFile = value; }
        }

        /// <summary>
        /// Operation that has to be performed
        /// </summary>
        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set { m_enumAttFileOps = value; }
        }

        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        /// <summary>
        /// If a message needs to go back to WorkSite, then this will have a Help file.
        /// </summary>
        public string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value; }
        }

        /// <summary>
        /// In that case what help topic needs to be shown back by WorkSite
        /// </summary>
        public string HelpID
        {
            get { return m_helpID; }
            set { m_helpID = value; }
        }

        /// <summary>
        /// Label of the command.
        /// </summary>
        public string Label
        {
            get { return m_sLabel; }
        }

        /// <summary>
        /// Description of the command.
        /// </summary>
        public string Description
        {
            get { return m_sDescription; }
        }

        /// <summary>
        /// Screentip of the command.
        /// </summary>
        public string Screentip
        {
            get { return m_sScreentip; }
        }

        /// <summary>
        /// Supertip of the command.
        /// </summary>
        public string Supertip
        {
            get { return m_sSupertip; }
        }

        /// <summary>
        /// The footer string generated during the execution.
        /// </summary>
        public string FooterString
        {
            get { return _FormatedFooterString; }
        }

        #endregion // IWSFooter Members
    }
}
