/*
 * Exports the active Word, Excel or PowerPoint document to PDF as a new version of its managed
 * document, checks that version in, and then sends a link or a copy of it. The Office host sets
 * properties such as the application object, mode, active file and cache, and Enabled, Visible and
 * Execute read them. Execute validates the file and then shows a fixed-format options dialog,
 * which leaves its export parameters in the shared WSCache under "ExportParams". Next it runs a
 * new-version command whose resulting file becomes m_wsNewFile, converts the active document into
 * that path, checks it in, and dispatches a send-link or send-copy command. The steps depend on
 * their order, because each one reads the cache entry or the m_wsNewFile value that an earlier
 * step left behind.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using weldaVoLib = Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using AddinInterfaces = Com.weldaVo.WorkSiteAddinInterfaces;
using Jaldenex.Worksite.Common;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("7740F329-9D11-4d04-884C-FBC5D2A1CEC3")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSSendAsPDF")]
    [System.Reflection.DefaultMember("Name")]
    public partial class WSSendAsPDF : AddinInterfaces.IWSFileHandler
    {
        /// <summary>
        /// Sets up the button as visible and enabled, takes the label and supertip from localized
        /// resources, and creates the helper objects once per instance so that every later call on
        /// this command can reuse them.
        /// </summary>
        public WSSendAsPDF()
        {
            m_caption = null;
            m_sImage = "";
            m_sMask = "";
            m_bVisible = true;
            m_hParentWnd = 0;

            m_enabled = true;

            m_bNoCmdUI = false;
            m_sName = ToString();
            m_sLabel = LocalizableResources.LABEL_SENDASPDF;
            m_sScreentip = "";
            // Description and Supertip share the same localized text, while Screentip stays empty
            // unless another member changes it.
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_SENDASPDF;

            // Default mode to be used if WorkSite/Office Integration code doesn't pass
            // the mode to the extension.
            _appMode = default(AddinInterfaces.EnumApplicationMode);
            _wsApp = WSApplication.GetWSApplication();
            _miscUtil = new MiscUtil();
            _fileUtil = new Com.weldaVo.WorkSiteLib.FileUtil();
            _logEvent = new Com.weldaVo.WorkSiteLib.LogEvent();

            // Starts with both execute and read-only attempts flagged; the host can replace the
            // flags through AttemptFileOperation.
            m_enumAttFileOps = AddinInterfaces.EnumAttemptFileOperation.attemptExecute |
                               AddinInterfaces.EnumAttemptFileOperation.attemptReadOnly;
        }

        #region IWSBaseInterface Members

        public string Name
        {
            get { return this.m_sName; }
        }

        public string Caption
        {
            get { return this.m_caption; }
        }
        // Support for Project, so Project is fall back case
        public bool Enabled
        {
            // Checks run in priority order. Project and Visio hosts skip every later test and
            // return m_enabled directly. Otherwise the button is disabled by a missing active
            // file, an Offline or Unknown mode, zero open files, hosting inside another container,
            // or a file that is not a managed document. Only when all of these pass is m_enabled
            // returned.
            get
            {
                // Project and Visio are exception in Send as PDF, since it doesn't support NRT Open.
                if (MiscUtil.IsValidApplication(this.m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(this.m_applicationObject, "Visio"))
                {
                    return m_enabled;
                }

                // The null test on _wsFile comes before any use of it, so the FullName read in the
                // last check cannot dereference a null file.
                if ((this._wsFile == null) ||
                    (this._appMode == AddinInterfaces.EnumApplicationMode.Offline) ||
                    (this._appMode == AddinInterfaces.EnumApplicationMode.Unknown))
                {
                     return false;      // SendAsPDF button should always be disabled
                                        // for Offline and Unknown modes
                }

                // SendAsPDF command is not enabled for title bar as there is no active file
                if ((this.m_applicationObject != null) && (this._miscUtil.GetOpenedFileCount(this.m_applicationObject) == 0))
                {
                    return false;
                }

                // If office document opened inside another container then disable send as pdf button
                if ((this.m_applicationObject != null) && MiscUtil.IsOperatingInsideOtherContainer(this.m_applicationObject))
                {
                    return false;
                }

                // The managed-document test comes last because it is the only check that needs the
                // file path, and it relies on the earlier null check.
                if (this._fileUtil.IsWorkSiteDocument(this._wsFile.FullName) == false)
                {
                    return false;
                }

                return this.m_enabled;
            }
        }

        public string Image
        {
            get { return this.m_sImage; }
        }

        public string Mask
        {
            get { return this.m_sMask; }
        }

        public string ApplicationName
        {
            set { this.m_sApplicationName = value; }
        }

        public object ApplicationObject
        {
            set { this.m_applicationObject = value; }
        }

        public int ParentWindowHandle
        {
            set { this.m_hParentWnd = value; }
        }

        public bool Visible
        {
            // The button is hidden only when the host is not a ribbon control and the mode is
            // still Unknown. For ribbon hosts the mode has no effect on visibility, and only
            // Enabled reacts to it.
            get
            {
                if ((MiscUtil.IsRibbonControl(this.m_applicationObject) == false) 
                    && (this._appMode == AddinInterfaces.EnumApplicationMode.Unknown))
                {
                    return false;
                }

                return this.m_bVisible;
            }
        }

        public AddinInterfaces.WSOptions WSOptions
        {
            get { return this._wsOptions; }

            // The value also goes to the static MiscUtil.WSOptions, so code that reads that static
            // sees the options last assigned through any instance.
            set { MiscUtil.WSOptions = this._wsOptions = value; }
        }

        public AddinInterfaces.EnumApplicationMode ApplicationMode
        {
            set { this._appMode = value; }
        }

        public bool StatusChanged
        {
            get { return m_bStatusChanged; }

            set { m_bStatusChanged = value; }
        }

        public object WSCache
        {
            get { return this.m_oWSCache; }

            // The explicit cast makes a value of the wrong type throw here, at assignment, and a
            // null value passes through unchanged.
            set { this.m_oWSCache = (Com.weldaVo.WorkSiteAddinInterfaces.WSCache)value; }
        }

        public string HelpFile
        {
            get { return this.m_helpFile; }

            set { this.m_helpFile = value; }
        }

        public string HelpID
        {
            get { return this.m_helpID; }

            set { this.m_helpID = value; }
        }

        #endregion

        #region IWSCommandNotifications Members

        public string Label
        {
            get
            {
                return this.m_sLabel;
            }
        }

        public string Description
        {
            get
            {
                return this.m_sDescription;
            }
        }

        public string Screentip
        {
            get
            {
                return this.m_sScreentip;
            }
        }

        public string Supertip
        {
            get
            {
                return this.m_sSupertip;
            }
        }

        #endregion

        #region IWSFileHandler Members

        public AddinInterfaces.IWSFile ActiveFile
        {
            // This is the host's current file. Enabled, Execute, ShowSaveAsOption,
            // GetNewVersionSaveLocation and OfflineSendDocumentLink all read it, and while it is
            // null the command is disabled.
            set { this._wsFile = value; }
        }

        public AddinInterfaces.EnumAttemptFileOperation AttemptFileOperation
        {
            get { return this.m_enumAttFileOps; }

            set { this.m_enumAttFileOps = value; }
        }

        public bool NoCmdUI
        {
            set { this.m_bNoCmdUI = value; }
        }

        #endregion

        public event System.EventHandler OnStatusChanged
        {
            add
            {
            }

            remove
            {
            }
        }

        /// <summary>
        /// Execute raises this event with null event args. Only when a handler is attached does it
        /// re-derive _appMode afterwards.
        /// </summary>
        public event System.EventHandler OnSnapConnect;

        // *********************************************************************************
        // *********************************************************************************
        // ********************************** EXECUTE **************************************
        // *********************************************************************************
        // *********************************************************************************

        public bool Execute(ref bool Cancel)
        {
            // Every early exit and every caught exception returns false. True is returned once the
            // options and new-version steps have run, even if the user declined a dialog and
            // nothing was exported or sent.
            if (this._wsFile == null)
            {
                MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResources._WORKSITE,
                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // A file object with an empty path is refused with a fixed message before any server
            // lookup.
            if (string.IsNullOrEmpty(this._wsFile.FullName))
            {
                MessageBox.Show("There is no active document to send.", "WorkSite Office Integration",
                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The status flag is reset at the start of each run, before any dialog can change it.
            this.m_bStatusChanged = false;

            if (this.OnSnapConnect != null)
            {
                this.OnSnapConnect(this, null);
                // The mode is re-derived only after the handler has run, so anything the handler
                // changes is taken into account when the mode is recomputed.
                this._appMode = this._miscUtil.GetApplicationModeFromAppMode(this._appMode);
            }

            // A file that is not a managed document gets an information message with its name in
            // place of %1 and stops here, before any dialog opens.
            if (this._fileUtil.IsWorkSiteDocument(this._wsFile.FullName) == false)
            {
                MessageBox.Show(LocalizableResources.IDS_MSG_INFO15.Replace("%1", _wsFile.Name),
                                    LocalizableResources._WORKSITE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            try
            {
                // When off-site support is on, a file that exists only as a mobile copy is refused
                // with the not-uploaded warning before any export starts.
                if ((WSApplication.GetWSApplication().SupportOffSite == true) &&
                    (MiscUtil.IsMobileDocumentOnly(this._wsFile.FullName) == true))
                {
                    MessageBox.Show(LocalizableResources.IDS_SENDLINK_DOCUMENTNOTUPLOADED, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // Short-circuit order matters. The new-version command runs only if the options
                // dialog returned Continue, and by then ShowSaveAsOption has cached the export
                // parameters. GetNewVersionSaveLocation sets m_wsNewFile, and its path becomes the
                // PDF output used below.
                if ((ShowSaveAsOption(this.m_oWSCache, this._wsFile.FullName, false, ref Cancel) == SaveAsDisposition.Continue) && (GetNewVersionSaveLocation(ref Cancel)))
                {
                    // Both flags are overwritten inside SaveAsFixedFormatDocument, where bFlag
                    // becomes false only when the registry's SendLink value is N.
                    bool bFlag = true;
                    bool isr = false;
                    bool bExported = SaveAsFixedFormatDocument(this.m_wsNewFile.FullName, ref isr, ref bFlag);
                    // For example, a successful export with SendLink unset leaves bFlag true, so a
                    // link is sent. With SendLink set to N, bFlag is false and a copy is sent
                    // instead. A failed export or check-in sends nothing.
                    if (bExported && bFlag)
                    {
                        SendDocumentLink();
                    }
                    else if (bExported)
                    {
                        OnlineSendDocumentCopy();
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // A failure is published, shown in a themed message box that carries the file name
                // and stack trace, and written to the event log, and the method then falls through
                // to return false.
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCSENDLINK.Replace("%1", _wsFile.FullName) + System.Environment.NewLine,
                                                ex.GetType().ToString() + System.Environment.NewLine + ex.Message,
                                                ExceptionHelper.GetCompleteStackTrace(ex));
                }
                this._logEvent.LogErrorEvent(ex.ToString());
            }
            return false;
        }

        #region DocumentLink Handling

        private bool SendDocumentLink()
        {
            // The send path depends on the mode. NetOnline and NetOffSite both use the online path
            // keyed on the new version's file, and Offline uses the portable-document path. Any
            // other mode, Unknown included, only reports that the file is not managed.
            switch (this._appMode)
            {
                case AddinInterfaces.EnumApplicationMode.NetOnline:
                    return OnlineSendDocumentLink();

                case AddinInterfaces.EnumApplicationMode.Offline:
                    return OfflineSendDocumentLink();

                case AddinInterfaces.EnumApplicationMode.NetOffSite:
                    return OnlineSendDocumentLink();

                default:
                    MessageBox.Show(this._wsFile.FullName + " is not a document in WorkSite.",
                        "WorkSite Office Integration",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
            }
        }

        private bool MobileSendDocumentLink()
        {
            // Mobile sending reuses the online send-link path unchanged.
            return OnlineSendDocumentLink();
        }

        private bool OnlineSendDocumentLink()
        {
            // Resolves the new version's file to a server document and passes it to a send-link
            // command as the single selected document. A customized command is preferred when one
            // is supplied.
            weldaVoLib.NRTDocument selectedDocument = null;
            SendDocLinkCmd sendDocLinkCmd = null;
            string fileName = this.m_wsNewFile.FullName;
            // The wait cursor starts here, and the finally block ends it on every exit, including
            // the early return for an empty name.
            MiscUtil.BeginWaitCursor();
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }
                selectedDocument = MiscUtil.OnlineGetDocumentFromFilename(fileName);
                if (selectedDocument == null)
                {
                    // The cursor is ended before the message box, so the message box is not shown
                    // under a wait cursor.
                    MiscUtil.EndWaitCursor();
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO15.Replace("%1", fileName),
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                CustomizedCommand customizedCommand = new CustomizedCommand();
                // A customized send-link command takes precedence; the stock command class is
                // created only when no customized command is returned.
                sendDocLinkCmd = (SendDocLinkCmd)customizedCommand.GetSendLinkCommand();
                if (sendDocLinkCmd == null)
                {
                    sendDocLinkCmd = new SendDocLinkCmdClass();
                }

                // wsSelDocs wraps the same ctxSelDocs that Initialize receives, so entries added
                // through the wrapper land in the command's context.
                ContextItems ctxSelDocs = new ContextItemsClass();
                WSContextItems wsSelDocs = new WSContextItems(ctxSelDocs);
                sendDocLinkCmd.Initialize(ctxSelDocs);

                // The context entry is an array, which here holds exactly one document.
                weldaVoLib.NRTDocument[] docsForCmd = new weldaVoLib.NRTDocument[1];
                docsForCmd[0] = selectedDocument;
                wsSelDocs.Add("SelectedNRTDocuments", docsForCmd);

                MiscUtil.EndWaitCursor();
                // Office windows are disabled while the command runs its own UI. The finally block
                // re-enables them even if Execute throws.
                MiscUtil.EnableOfficeWindows(false);
                sendDocLinkCmd.Execute();
                MiscUtil.BeginWaitCursor();

                // The document entry is removed once the command returns, and the cursor that was
                // restarted after Execute is ended.
                wsSelDocs.Remove("SelectedNRTDocuments");
                MiscUtil.EndWaitCursor();
                return true;
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(LocalizableResources.E_ING_SEND_LINK_FAILURE + System.Environment.NewLine,
                                    GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                this._logEvent.LogErrorEvent(ex.ToString());
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }
            return false;
        }

        private bool OnlineSendDocumentCopy()
        {

            // Does the same steps as OnlineSendDocumentLink, but gets and runs a send-copy
            // command. Execute uses it instead of a link when the export settings turn link
            // sending off.
            weldaVoLib.NRTDocument selectedDocument = null;
            SendDocCopyCmd sendDocCopyCmd = null;
            string fileName = this.m_wsNewFile.FullName;
            MiscUtil.BeginWaitCursor();

            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }
                selectedDocument = MiscUtil.OnlineGetDocumentFromFilename(fileName);
                if (selectedDocument == null)
                {
                    MiscUtil.EndWaitCursor();
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO15.Replace("%1", fileName),
                        LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                CustomizedCommand customizedCommand = new CustomizedCommand();
                sendDocCopyCmd = (SendDocCopyCmd)customizedCommand.GetSendCopyCommand();
                if (sendDocCopyCmd == null)
                {
                    // The stock send-copy class is used only when the customized lookup returns
                    // null.
                    sendDocCopyCmd = new SendDocCopyCmdClass();
                }


                ContextItems ctxSelDocs = new ContextItemsClass();
                WSContextItems wsSelDocs = new WSContextItems(ctxSelDocs);
                sendDocCopyCmd.Initialize(ctxSelDocs);

                weldaVoLib.NRTDocument[] docsForCmd = new weldaVoLib.NRTDocument[1];
                docsForCmd[0] = selectedDocument;
                wsSelDocs.Add("SelectedNRTDocuments", docsForCmd);



                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(false);
                // The send-copy command runs while the Office windows are disabled, and the
                // finally block below restores them even on failure.
                sendDocCopyCmd.Execute();
                MiscUtil.BeginWaitCursor();

                wsSelDocs.Remove("SelectedNRTDocuments");
                MiscUtil.EndWaitCursor();
                return true;
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(LocalizableResources.E_ING_SEND_LINK_FAILURE + System.Environment.NewLine,
                                    GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                this._logEvent.LogErrorEvent(ex.ToString());
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }
            return false;
        }


        private bool OfflineSendDocumentLink()
        {

            // This is the offline counterpart. The document is resolved from the active file's
            // path through the portable-document lookup instead of a server query, and is then
            // sent with the same send-link command setup.
            weldaVoLib.NRTDocument selectedDocument = null;
            SendDocLinkCmd sendDocLinkCmd = null;
            string fileName = this._wsFile.FullName;
            MiscUtil.BeginWaitCursor();

            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }

                // A null lookup result produces the not-managed message with the path in place of
                // %1, and no command is created.
                selectedDocument = MiscUtil.GetPortableDocumentFromPath(fileName);
                if (selectedDocument == null)
                {
                    MiscUtil.EndWaitCursor();
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO15.Replace("%1", fileName)
                                                                               , LocalizableResources._WORKSITE
                                                                               , MessageBoxButtons.OK
                                                                               , MessageBoxIcon.Information);
                    return false;
                }

                CustomizedCommand customizedCommand = new CustomizedCommand();
                sendDocLinkCmd = (SendDocLinkCmd)customizedCommand.GetSendLinkCommand();
                if (sendDocLinkCmd == null)
                {
                    sendDocLinkCmd = new SendDocLinkCmdClass();
                }


                ContextItems ctxSelDocs = new ContextItemsClass();
                WSContextItems wsSelDocs = new WSContextItems(ctxSelDocs);
                sendDocLinkCmd.Initialize(ctxSelDocs);

                weldaVoLib.NRTDocument[] docsForCmd = new weldaVoLib.NRTDocument[1];
                docsForCmd[0] = selectedDocument;
                wsSelDocs.Add("SelectedNRTDocuments", docsForCmd);
                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(false);
                sendDocLinkCmd.Execute();
                MiscUtil.BeginWaitCursor();
                // The cursor restarted after Execute is not ended here, because the finally block
                // ends it on this path as well.
                wsSelDocs.Remove("SelectedNRTDocuments");
                return true;
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    // On failure, the message shows the active file's path in place of %1,
                    // together with the exception type and stack trace.
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCSENDLINK.Replace("%1", _wsFile.FullName) + System.Environment.NewLine,
                                                ex.GetType().ToString() + System.Environment.NewLine + ex.Message,
                                                ExceptionHelper.GetCompleteStackTrace(ex));
                }
                this._logEvent.LogErrorEvent(ex.ToString());
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.EndWaitCursor();
            }
            return false;
        }
        #endregion

        private SaveAsDisposition ShowSaveAsOption(AddinInterfaces.WSCache wsCache,
                                                       string oFileName,
                                                       bool readOnly,
                                                       ref bool Cancel)
        {
            // Starts as noResponse. The caller also gets noResponse whenever anything below
            // throws, because the outer catch swallows every exception.
            SaveAsDisposition saveAsDispostion = SaveAsDisposition.noResponse;

            try
            {
                // ctxCmd gathers every setting for the options dialog. SetContextItem replaces
                // existing entries, so the last write to a key wins.
                ContextItems ctxCmd = new ContextItemsClass();
                Com.Jaldenex.Worksite.iManExt.ICommand saveAsCmd = null;
                // The server version state stays 0 on every path, so only the preserve-old-version
                // setting can trigger the new-version test further down.
                long documentserverVersionstate = 0;

                {

                    // The dialog command is created directly, without the customized-command
                    // lookup used by the other commands here.
                    saveAsCmd = new obdaDex.SaveAsFixedFormatDocCommand();

                    weldaVoLib.NRTDocument activeDoc = null;

                    // The server document is found through the ID read from the file's profile.
                    // Online and off-site modes query it through the cache, and Offline reads the
                    // portable document. Any other mode leaves activeDoc null.
                    if (this._fileUtil.IsWorkSiteDocument(oFileName) == true)
                    {
                        string documentId = this._miscUtil.GetDocumentIDFromPRF(oFileName);
                        switch (this._appMode)
                        {
                            case AddinInterfaces.EnumApplicationMode.NetOffSite:
                            case AddinInterfaces.EnumApplicationMode.NetOnline:
                                activeDoc = this._miscUtil.GetObjectByID(wsCache, documentId) as weldaVoLib.NRTDocument;
                                break;
                            case AddinInterfaces.EnumApplicationMode.Offline:
                                activeDoc = MiscUtil.GetPortableDocumentFromPath(oFileName);
                                break;
                        }
                    }

                    // Version permission is checked against the document's checkout path when a
                    // document was found, and otherwise against the file name the caller passed.
                    bool bVersionAllowed = NewVersionPermittedByServerVersionEditing(wsCache, (activeDoc != null) ? ((weldaVoLib.INRTDocument)activeDoc).CheckoutPath : oFileName);

                    documentserverVersionstate = 0;

                    // When no document was found, activeDoc is null and the array carries a single
                    // null entry.
                    weldaVoLib.NRTDocument[] selectedDocs = new weldaVoLib.NRTDocument[1];
                    selectedDocs[0] = activeDoc;
                    SetContextItem(ctxCmd, "SelectedNRTDocuments", selectedDocs);


                    if (this._appMode == AddinInterfaces.EnumApplicationMode.NetOnline)
                    {
                        documentserverVersionstate = 0;
                    }
                    selectedDocs[0] = null;

                    // In read-only online mode, new-version saving stays enabled only if the host
                    // allows new documents to be saved as new versions, no server document exists,
                    // and versioning is permitted. For example, allowed, no document and permitted
                    // makes all three tests false, so the option stays enabled.
                    if (readOnly == true)
                    {
                        if (this._appMode == AddinInterfaces.EnumApplicationMode.NetOnline)
                        {
                            if ((this._miscUtil.AllowSaveNewDocumentsAsNewVersions() != true) ||
                                ((this._miscUtil.AllowSaveNewDocumentsAsNewVersions() == true) && (activeDoc != null)) ||
                                ((this._miscUtil.AllowSaveNewDocumentsAsNewVersions() == true) && (!bVersionAllowed)))
                            {
                                SetContextItem(ctxCmd, WSContextItems.g_bstrCheckInEnableNewVersion, false);
                            }
                        }
                    }
                    else
                    {
                        // For writable online documents, the new-version option is turned off when
                        // the preserve setting is 1 and the document is either not the latest
                        // version or not checked out to this user.
                        if ((activeDoc != null) && (this._appMode == AddinInterfaces.EnumApplicationMode.NetOnline))
                        {
                            if ((this._miscUtil.GetPreserveOldVersionInfo() == 1) || (documentserverVersionstate > 1))
                            {
                                bool bIsCheckedOutToMe = false;
                                if ((activeDoc.IsLatestVersion == false) ||
                                    (this._miscUtil.IsCheckedOutByMe(wsCache, this._miscUtil.GetDocumentIDFromPRF(oFileName), ref bIsCheckedOutToMe) != true))
                                {
                                    SetContextItem(ctxCmd, WSContextItems.g_bstrCheckInEnableNewVersion, false);
                                }
                            }
                        }
                    }

                    // The dialog receives the host's document object and a fixed window title.
                    SetContextItem(ctxCmd, "ActiveDocument", this._wsFile.Object);
                    SetContextItem(ctxCmd, "iManExt.SetWindowTitle", "Send As PDF Options");

                    // If in offline or offsite then we want to disable "Save New Version", as these docs want to be checked in
                    if ((this._appMode == AddinInterfaces.EnumApplicationMode.Offline) ||
                        (this._appMode == AddinInterfaces.EnumApplicationMode.NetOffSite))
                    {
                        // This is the last write to the new-version key, so Offline and NetOffSite
                        // modes override whatever the earlier branches set.
                        SetContextItem(ctxCmd, WSContextItems.g_bstrCheckInEnableNewVersion, false);
                    }


                    // The host type is passed only for Word, Excel or PowerPoint; any other host
                    // leaves ApplicationName out of the context.
                    iManExtInterfaces.ExportApplicationType applicationType = GetApplicationType();
                    if (applicationType != iManExtInterfaces.ExportApplicationType.Unknown)
                    {
                        SetContextItem(ctxCmd, "ApplicationName", applicationType);
                    }
                        saveAsCmd.Initialize(ctxCmd);

                        // Office windows are disabled during the modal dialog and re-enabled in
                        // the inner finally block before any exception reaches the outer catch.
                        MiscUtil.EnableOfficeWindows(false);
                        try
                        {
                            using (new EnableThemingInScope(true))
                            {
                                saveAsCmd.Execute();
                            }
                        }
                        finally
                        {
                            MiscUtil.EnableOfficeWindows(true);
                        }
                    // The user's choice is read back from the context after the dialog closes.
                    saveAsDispostion = (SaveAsDisposition)GetContextValue(ctxCmd, WSContextItems.g_bstrSaveAsOptionCmdSaveAsOption);
                    //Save the payload
                    if (saveAsDispostion != SaveAsDisposition.noResponse)
                    {
                        {
                            // Any response other than noResponse caches the dialog's export
                            // parameters under ExportParams. SaveAsFixedFormatDocument reads them
                            // later and removes them.
                            iManExtInterfaces.IExportAsFixedFormatParams exportAsFixedParams
                                   = (iManExtInterfaces.IExportAsFixedFormatParams)GetContextValue(ctxCmd, "ExportAsFixedParams");
                            try
                            {
                                // Errors from looking up or removing an older entry are ignored,
                                // so a missing entry does not prevent the new one from being
                                // added.
                                if (m_oWSCache.ItemByName("ExportParams") != null)
                                {
                                    m_oWSCache.RemoveByName("ExportParams");
                                }
                            }
                            catch { } //if doesn't exist
                            m_oWSCache.Add("ExportParams", exportAsFixedParams);
                        }
                    }
                }
            }
            catch { } //User may have cancelled, or there was an error, if so, fall through

            return saveAsDispostion;
        }

        private bool NewVersionPermittedByServerVersionEditing(AddinInterfaces.WSCache wsCache,
                                                               string fileNameOfDocumentToCheck_)
        {
            // A new version is allowed when the cache has no document for the file's ID, which is
            // treated as a new unsaved document, or when the document is checked out to the
            // current user. Otherwise the version-control setting decides. Errors are reported and
            // leave the result false.
            bool bVersionAllowed = false;
            try
            {
                string strObjectID = this._miscUtil.GetDocumentIDFromPRF(fileNameOfDocumentToCheck_);
                weldaVoLib.NRTDocument docFromCache = this._miscUtil.GetObjectByID(wsCache, strObjectID) as weldaVoLib.NRTDocument;
                if (docFromCache != null)
                {
                    if (this._miscUtil.CheckedOutToCurrentUser(docFromCache))
                    {
                        bVersionAllowed = true;
                    }
                    else
                    {
                        int nAutoVersionSetting = this._miscUtil.GetDocumentVersionControlInfo((weldaVoLib.IManDocument)docFromCache);

                        // For example, a setting of 1 or 2 refuses the new version, while 0 or any
                        // other value allows it.
                        if (nAutoVersionSetting == 2 || nAutoVersionSetting == 1)
                        {
                            //Regardless of the profile setting, these states are never allowed
                            bVersionAllowed = false;
                        }
                        else
                        {
                            bVersionAllowed = true;
                        }
                    }
                }
                else
                {
                    bVersionAllowed = true;//New Unsaved Doc.
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                this._logEvent.LogErrorEvent(ex.ToString());
            }

            return bVersionAllowed;
        }

        private void SetContextItem(ContextItems contextItems, string name, object value)
        {
            // Any existing entry is removed first so that Add does not fail on a duplicate name,
            // and an error from removing an absent key is ignored. Failures of Add itself are
            // published, shown and logged but not rethrown, so the caller continues without that
            // item.
            try
            {
                try
                {
                    contextItems.Remove(name);
                }
                catch { }

                contextItems.Add(name, value);
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                this._logEvent.LogErrorEvent(ex.ToString());
            }
        }

        private object GetContextValue(ContextItems contextItems, string name)
        {
            // Returns null for a missing key or any lookup error, so callers cannot tell an absent
            // entry from a stored null value.
            object oValue = null;
            try
            {
                oValue = contextItems.Item(name);
            }
            catch
            {
                oValue = null;
            }

            return oValue;
        }

        private iManExtInterfaces.ExportApplicationType GetApplicationType()
        {
            // Maps the host object by its runtime type. An unrecognized host, or a null one, stays
            // Unknown because the type tests fail.
            iManExtInterfaces.ExportApplicationType applicationType = iManExtInterfaces.ExportApplicationType.Unknown;
            {
                if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
                {
                    applicationType = iManExtInterfaces.ExportApplicationType.Word;
                }
                else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                {
                    applicationType = iManExtInterfaces.ExportApplicationType.Excel;
                }
                else if (m_applicationObject is PowerPoint.Application)
                {
                    applicationType = iManExtInterfaces.ExportApplicationType.PowerPoint;
                }
            }
            return applicationType;
        }

        private bool GetNewVersionSaveLocation(ref bool Cancel)
        {
            // Uses a fresh file object that carries only the active file's path.
            // SaveVersionWithCommand can then rewrite that path to the new version's location
            // without changing _wsFile.
            AddinInterfaces.IWSFile wsFile = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile();
            wsFile.FullName = this._wsFile.FullName;
            string[] typeExtension = new string[1] { "pdf" };
            // The pdf extension is mapped to a document type name. When the lookup gives null, the
            // type stays empty and SaveVersionWithCommand passes no type to the command.
            string[] paramArray = this._miscUtil.GetTypeExtMap(typeExtension, false);
            string sFileType = "";
            if (paramArray != null)
            {
                sFileType = paramArray[0];
            }
            if (!SaveVersionWithCommand(ref wsFile, false, sFileType, ref Cancel))
            {
                return false;
            }

            // m_wsNewFile is replaced only on success; on failure it keeps the value from any
            // earlier run.
            m_wsNewFile = wsFile;

            return true;
        }

        private bool SaveVersionWithCommand(ref AddinInterfaces.IWSFile wsFile,
                                        bool forceAutoversionAfterClose,
                                        string matchedApplicationType,
                                        ref bool Cancel)
        {
            // Creates a new version of the file's server document through the new-version command.
            // On success it points wsFile at the new version's local file. It returns false, and
            // may set Cancel, when no document can be resolved or the command produces no version.
            bool bOperationSuccess = false;

            try
            {
                ContextItems contextItems = new ContextItemsClass();
                string documentId = this._miscUtil.GetDocumentIDFromPRF(wsFile.FullName);
                // This is a direct cast, so a cached object of another type throws and ends in the
                // catch with false.
                weldaVoLib.NRTDocument nrtDoc = (weldaVoLib.NRTDocument)this._miscUtil.GetObjectByID(this.m_oWSCache, documentId);

                Com.Jaldenex.Worksite.iManExt.ICommand newVersionCmd;

                // check to see if this is an weldaVo like document name; we can't save new versions for documents in these locations
                if ((nrtDoc == null) && this._miscUtil.IsDocumentweldaVoLike(wsFile.FullName, false))
                {
                    // A file with no server document whose path matches the product's naming
                    // pattern gets a warning and returns false without setting Cancel.
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO11, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return bOperationSuccess;
                }

                // For a file without a server document, CreateNewVersionFromNewDocument tries to
                // supply one. If the result is still null, the operation counts as cancelled.
                if (nrtDoc == null)
                {
                    bool fIsNewVersionCheckinCmd = false;
                    nrtDoc = this.CreateNewVersionFromNewDocument(out fIsNewVersionCheckinCmd);
                }

                if (nrtDoc == null)
                {
                    Cancel = true;
                    return bOperationSuccess;
                }

                CustomizedCommand brameZaCmd = new CustomizedCommand();
                // The customized new-version command from brameZaCmd is preferred, and the stock
                // class is created only when none is returned.
                newVersionCmd = (Com.Jaldenex.Worksite.iManExt.ICommand)brameZaCmd.GetNewVersionCommand();

                if (newVersionCmd == null)
                {
                    newVersionCmd = new Com.Jaldenex.Worksite.iManExt.NewVersionCmdClass();
                }

                // The Office document is added before Initialize, and the remaining settings are
                // added to the same context afterwards.
                SetContextItem(contextItems, "Office.Document", wsFile.Object);
                newVersionCmd.Initialize(contextItems);

                // NoCmdUI is true when the profile is not to be shown during check-in as a new
                // version.
                bool noCmdUI = !this._miscUtil.ShowProfileforCheckinAsNewVersion();
                SetContextItem(contextItems, "IManExt.NewVersionCmd.NoCmdUI", noCmdUI);
                if (forceAutoversionAfterClose)
                {
                    SetContextItem(contextItems, "iManO2K.ForceAutoversionAfterClose", forceAutoversionAfterClose);
                }

                // The cache entry named brameZaensibility is notified with the command before the
                // session and document are added.
                AddinInterfaces.brameZaensibility brameZaensibility = this.m_oWSCache.ItemByName("brameZaensibility") as AddinInterfaces.brameZaensibility;
                brameZaensibility.FireOnCreateNewVersion(newVersionCmd);

                // The document's own session is passed as the single selected session, followed by
                // the document itself.
                weldaVoLib.INRTSession session = nrtDoc.Database.Session;
                weldaVoLib.INRTSession[] sessions = new weldaVoLib.INRTSession[1];
                sessions[0] = session;
                SetContextItem(contextItems, "SelectedNRTSessions", sessions);
                SetContextItem(contextItems, "IManExt.NewVersion.Document", nrtDoc);

                if (WSApplication.GetWSApplication().OffSiteDMS != null)
                {
                    SetContextItem(contextItems, "OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
                }

                // Word hosts get no ParentWindow entry, while every other host passes the stored
                // window handle.
                if (!(m_applicationObject is Microsoft.Office.Interop.Word.Application))
                {
                    SetContextItem(contextItems, "ParentWindow", m_hParentWnd);
                }

                if (!string.IsNullOrEmpty(matchedApplicationType))
                {
                    SetContextItem(contextItems, "IManExt.Import.DocType", matchedApplicationType);
                }

                MiscUtil.EnableOfficeWindows(false);
                try
                {
                    // The new-version command runs while the Office windows are disabled, and they
                    // are restored in finally even if it throws.
                    newVersionCmd.Execute();
                }
                finally
                {
                    MiscUtil.EnableOfficeWindows(true);
                }

                // A null result, whether from a cancelled command or a missing entry, sets Cancel
                // and leaves the result false.
                weldaVoLib.NRTDocument newVersion = (weldaVoLib.NRTDocument)GetContextValue(contextItems, "IManExt.NewVersionCmd.Document");

                if (newVersion != null)
                {
                    string originalProfileName = wsFile.FullName;
                    // wsFile now points at the new version's file location, and
                    // originalProfileName keeps the old path for the flag update below.
                    wsFile.FullName = (string)GetContextValue(contextItems, global::Jaldenex.Worksite.Common.WSContextItems.g_bstrNewVerFileLocation);
                    // The file type comes from the previous m_wsNewFile, which is null on the
                    // first run of an instance, so the type is then null.
                    wsFile.FileType = this.m_wsNewFile == null ? null : this.m_wsNewFile.FileType;
                    wsFile.SelectedFileTypeIndex = 0; //Always select the assoiated extension to file new version.

                    bOperationSuccess = true;

                    // With preserve setting 1, the new version's flag is reset and the source
                    // profile is marked as the previous version.
                    if (this._miscUtil.GetPreserveOldVersionInfo() == 1)
                    {
                        this._miscUtil.SetNewVersionFlagOff(wsFile.FullName, true, true);     // Set the newly checked in version - reset new version flag
                        this._miscUtil.SetNewVersionFlagOff(originalProfileName, false, true);  // Set the profile from which a new version was created to indicate the previous version flag
                    }
                }
                else
                {
                    Cancel = true;
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }

            return bOperationSuccess;
        }

        private void browseSearchDlg_OnCancel(object pMyInterface)
        {
            try
            {
                // Clears the pending selection and lets the browse dialog close.
                this.m_selectedDocumentForNewVersion = null;
                ((IManBrowseDlg3)pMyInterface).CloseOnOK = true;
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }

        private void browseSearchDlg_OnOK(object pMyInterface)
        {
            try
            {
                // Takes the first selected object as the document for the new version. If that
                // document is not checked out to the current user, a silent checkout is tried; if
                // that fails, the selection is cleared and CloseOnOK is set to false, so the
                // dialog stays open. m_checkInNecessary records whether this handler performed the
                // checkout.
                IManBrowseDlg3 pInterface = (IManBrowseDlg3)pMyInterface;
                pInterface.CloseOnOK = true;
                // The selection arrives as an object array, and only its first element is used.
                object[] objects = (object[])((IManBrowseDlg)pMyInterface).SelectedObjects;

                if (objects.Length > 0)
                {
                    this.m_selectedDocumentForNewVersion = (weldaVoLib.NRTDocument)objects[0];
                }
                else
                {
                    this.m_selectedDocumentForNewVersion = null;
                }

                if(!this._miscUtil.CheckedOutToCurrentUser(this.m_selectedDocumentForNewVersion))
                {
                    this.CheckOutForNewVersion(this.m_selectedDocumentForNewVersion);
                    if (this._miscUtil.CheckedOutToCurrentUser(this.m_selectedDocumentForNewVersion))
                    {
                        this.m_checkInNecessary = true;
                    }
                    else
                    {
                        this.m_checkInNecessary = false;
                        this.m_selectedDocumentForNewVersion = null;
                        pInterface.CloseOnOK = false;
                    }
                }
                else
                {
                    this.m_checkInNecessary = false;
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }

        private void CheckOutForNewVersion(weldaVoLib.NRTDocument documentToCheckOut)
        {
            try
            {
                // Checks out one document with the command UI and version prompts suppressed.
                // Errors are reported and swallowed, so callers confirm the result by testing the
                // checkout status again.
                ContextItems contextItems = new ContextItemsClass();
                weldaVoLib.NRTDocument[] checkoutDocument = new weldaVoLib.NRTDocument[1];

                checkoutDocument[0] = documentToCheckOut;
                SetContextItem(contextItems, "SelectedNRTDocuments", checkoutDocument);
                SetContextItem(contextItems,"IManExt.CheckoutCmd.NoCmdUI", true);
                SetContextItem(contextItems, "IManExt.CheckoutCmd.NoVersionPrompts", true);
                CheckoutCmdClass checkoutCmd = new CheckoutCmdClass();
                checkoutCmd.Initialize(contextItems);
                checkoutCmd.Execute();
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }

        private bool CheckinAsReplaceOriginal(ref Com.weldaVo.WorkSiteAddinInterfaces.IWSFile wsFile, string strTempFile)
        {
            try
            {
                // Checks the exported file back in. A read-only file, a file with no server
                // document, or a file missing on disk returns false without a check-in.
                if (wsFile.ReadOnly == true)
                {
                    return false;
                }
                weldaVoLib.IManDocument imDoc = MiscUtil.GetDocumentFromFilename(wsFile.FullName) as weldaVoLib.IManDocument;
                if (imDoc == null)
                {
                    // The message shows m_wsNewFile's path in place of %1 and turns literal \n\n
                    // markers into real line breaks.
                    MessageBox.Show(LocalizableResources.IDS_MSG_INFO12.Replace("%1", this.m_wsNewFile.FullName).Replace(@"\n\n", System.Environment.NewLine)
                        , LocalizableResources._WORKSITE
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                    return false;
                }

                if (System.IO.File.Exists(wsFile.FullName) == false)
                {
                    return false;
                }

                // A check-in happens only when the document is checked out, in off-site mode, or
                // online but opened from off-site. Otherwise the method skips ahead to return
                // true.
                if (((imDoc.CheckedOut == true) || (this._appMode == AddinInterfaces.EnumApplicationMode.NetOffSite) ||
                    ((this._appMode == AddinInterfaces.EnumApplicationMode.NetOnline) && MiscUtil.OpenedFromOffSite(wsFile.FullName))))
                {
                    // NoCmdUI  Behavior:  True:   The command is suppressing the command UI.  We always check doc in in this scenario.
                    //                     False:  The command will display its own UI.  That UI should account for the situation where the document being
                    //                              checked in was saved with an unintegrated app while checked out.  In this case, there will be an added (temp) file,
                    //                              which should be removed (checked in, and then deleted?)

                    // If there has been a temp file, say explicitly where the checkin should come from....
                    if ((string.IsNullOrEmpty(strTempFile) == false) && (string.Compare(imDoc.CheckoutPath, strTempFile, StringComparison.OrdinalIgnoreCase) != 0))
                    {
                        // When the export wrote to a different path, the checkout path is
                        // redirected so the check-in takes that file. The comparison ignores case.
                        imDoc.CheckoutPath = strTempFile;
                    }

                    // The document is wrapped in a DispatchWrapper array so that it is passed to
                    // the command context as IDispatch.
                    System.Runtime.InteropServices.DispatchWrapper[] checkinDocumentWrapper = new System.Runtime.InteropServices.DispatchWrapper[1];

                    // The document type is derived again from the file path, and a null result
                    // keeps the current type.
                    weldaVoLib.IManDocumentType docType = imDoc.Database.GetDocumentTypeFromPath(wsFile.FullName);
                    if (docType != null)
                    {
                        imDoc.Type = docType;
                    }

                    checkinDocumentWrapper.SetValue(new DispatchWrapper(imDoc), 0);

                    ContextItems ctxCmd = new ContextItemsClass();
                    ctxCmd.Add("SelectedNRTDocuments", checkinDocumentWrapper);
                    checkinDocumentWrapper.SetValue(null, 0);

                    bool bIsPowerPointWorksiteDoc = MiscUtil.IsValidApplication(this.m_applicationObject, "PowerPoint");
                    // Non-indexable documents are checked in without the command UI.
                    if (imDoc.Indexable == false)
                    {
                        ctxCmd.Add("IManExt.CheckinCmd.NoCmdUI", true);
                    }

                    ctxCmd.Add("IManExt.OpenCmd.Integration.ReadOnly", true);
                    ctxCmd.Add("IManExt.CalledFromIntegration", true);
                    ctxCmd.Add("IManExt.CheckinCmd.NewVersion", wsFile.NewVersionOrDocument);
                    object intValue = null;

                    if ((intValue = WSApplication.GetWSApplication().OffSiteDMS) != null)
                    {
                        ctxCmd.Add("OffsiteDMS", intValue);
                    }

                    bool bDispositionSet = false;
                    // The disposition logic runs only for PowerPoint hosts or files flagged to
                    // force autoversioning, and then only for non-empty documents with preserve
                    // setting 1 or version-control setting 1.
                    if (bIsPowerPointWorksiteDoc || wsFile.ForceAutoversionAfterClose)
                    {
                        if (imDoc.Size > 0) // we don't want to auto-version empty docs because we may have just saved as to a new location and that should be a new 1.0
                        {
                            if ((this._miscUtil.GetPreserveOldVersionInfo() == 1) || (this._miscUtil.GetDocumentVersionControlInfo(imDoc) == 1))
                            {
                                if ((this._appMode == AddinInterfaces.EnumApplicationMode.NetOnline) && MiscUtil.OpenedFromOffSite(wsFile.FullName))
                                {
                                    // Supported mode, don't do anything
                                }
                                else
                                {
                                    string CheckoutPath = imDoc.CheckoutPath;

                                    // An older version checks in as a new version. The latest
                                    // version replaces the original, except that a modified file
                                    // whose new-version flag is still on, with preserve setting 1,
                                    // returns true at once.
                                    if (imDoc.IsLatestVersion == false)
                                    {
                                        // Must be autoversioned
                                        ctxCmd.Add("IManExt.CheckinCmd.CheckInDisposition", weldaVoLib.imCheckinDisposition.imCheckinAsNewVersion);
                                    }
                                    else
                                    {
                                        if (!this._miscUtil.IsNewVersionFlagOff(CheckoutPath))
                                        {
                                            if (_miscUtil.IsFileModified(m_applicationObject, CheckoutPath) &&
                                                _miscUtil.GetPreserveOldVersionInfo() == 1)
                                            {
                                                // Returns success without running any check-in
                                                // command.
                                                return true;
                                            }
                                            ctxCmd.Add("IManExt.CheckinCmd.CheckInDisposition", weldaVoLib.imCheckinDisposition.imCheckinReplaceOriginal);
                                        }
                                        else
                                        {
                                            // This is the first close since the save as, so no C/I case is supported
                                            ctxCmd.Add("IManExt.CheckinCmd.CheckInDisposition", weldaVoLib.imCheckinDisposition.imCheckinReplaceOriginal);
                                        }
                                    }

                                    bDispositionSet = true;
                                }
                            }
                        }
                    }

                    // Every path that set no disposition falls back to replace-original, so the
                    // context carries exactly one disposition entry.
                    if (!bDispositionSet)
                    {
                        ctxCmd.Add("IManExt.CheckinCmd.CheckInDisposition", weldaVoLib.imCheckinDisposition.imCheckinReplaceOriginal);
                    }

                    ctxCmd.Add("IManExt.CheckinCmd.CheckInOption", AddinInterfaces.EnumCheckinOption.OpenAfterCheckIn);

                    CustomizedCommand customizedCommand = new CustomizedCommand();
                    // A customized check-in command comes first, told whether the mode is online.
                    // Otherwise off-site cases get the off-site command, indexable documents the
                    // non-integrated one, and the rest the standard one. isCheckedInOffSite is set
                    // only by the online part of that test.
                    Com.Jaldenex.Worksite.iManExt.ICommand checkinCommand = customizedCommand.GetCheckinCommand((this._appMode == AddinInterfaces.EnumApplicationMode.NetOnline) ? true : false) as Com.Jaldenex.Worksite.iManExt.ICommand;
                    bool isCheckedInOffSite = false;
                    if (checkinCommand == null)
                    {
                        if ((this._appMode == AddinInterfaces.EnumApplicationMode.NetOffSite) ||
                            ((this._appMode == AddinInterfaces.EnumApplicationMode.NetOnline) && (isCheckedInOffSite = MiscUtil.OpenedFromOffSite(wsFile.FullName))))
                        {
                            checkinCommand = new Com.Jaldenex.Worksite.iManExt2.OffSiteCheckinCmdClass();
                        }
                        else if (imDoc.Indexable)
                        {
                            checkinCommand = new Com.Jaldenex.Worksite.iManExt3.NonIntegratedCheckInCmdClass();
                        }
                        else
                        {
                            checkinCommand = new Com.Jaldenex.Worksite.iManExt.CheckinCmdClass();
                        }
                    }

                    if (checkinCommand == null)
                    {
                        return false;
                    }

                    ctxCmd.Add("ParentWindow", m_hParentWnd);
                    // With a null destination, the document's own session is used to choose the
                    // destination folder.
                    SetDestinationObject(null, imDoc as weldaVoLib.NRTDocument, ref ctxCmd);
                    checkinCommand.Initialize(ctxCmd);

                    // The check-in command runs while the Office windows are disabled, and they
                    // are restored in finally even if it throws.
                    MiscUtil.EnableOfficeWindows(false);
                    try
                    {
                        checkinCommand.Execute();
                    }
                    finally
                    {
                        MiscUtil.EnableOfficeWindows(true);
                    }

                    // We just want to intercept this if we are NetOnline (we don't want to check it back in because we're in Mobile Mode)
                    //
                    if ((this._appMode != AddinInterfaces.EnumApplicationMode.NetOffSite) &&
                        (!isCheckedInOffSite)
                        && imDoc.CheckedOut == true) // If NetOnline then we should check once more if we're checked out.  If so then the user may be working with doc in Mobile Mode or some other non-integrated mode
                    {
                        // A document that is still checked out after a non-off-site check-in
                        // counts as not checked in. PowerPoint with an indexable document shows a
                        // cancelled-check-in message and still returns true, while every other
                        // case returns false.
                        if (MiscUtil.IsValidApplication(this.m_applicationObject, "PowerPoint") && imDoc.Indexable)
                        {
                            MessageBox.Show(LocalizableResources.IDS_CANCELLEDPOWERPOINTCHECKIN.Replace(@"\n", System.Environment.NewLine), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    }

                return true;
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.UnHandled, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }

            return false;
        }

        private string SaveAsNewVersionDocument(string strCheckoutPath
                                                       , bool bNoUI
                                                       , bool p
                                                       , ref bool Cancel)
        {
            // Wraps the checkout path in a file object and runs SaveVersionWithCommand with p as
            // the force-autoversion flag. It returns the new version's path, or an empty string
            // when no version was created.
            AddinInterfaces.IWSFile fileForNewVersion = new Com.weldaVo.WorkSiteAddinInterfaces.WSFile();
            fileForNewVersion.FullName = strCheckoutPath;
            fileForNewVersion.ForceAutoversionAfterClose = p;

            if (SaveVersionWithCommand(ref fileForNewVersion, p, string.Empty, ref Cancel))
            {
                return fileForNewVersion.FullName;
            }

            return string.Empty;
        }

        private void SetDestinationObject(object destinationObject, weldaVoLib.NRTDocument originalDocument, ref ContextItems contextItems)
        {
            // Adds a DestinationObject folder to the context when one can be chosen; without an
            // original document, nothing is added.
            if (originalDocument == null)
            {
                return;
            }

            weldaVoLib.IManSession session = null;
            // The session comes from the destination when one is given, using a folder's database,
            // a database, or the session itself. Otherwise it comes from the original document.
            if (destinationObject != null)
            {
                if (destinationObject is weldaVoLib.IManFolder)
                {
                    session = ((weldaVoLib.IManFolder)destinationObject).Database.Session;
                }
                else if (destinationObject is weldaVoLib.IManDatabase)
                {
                    session = ((weldaVoLib.IManDatabase)destinationObject).Session;
                }
                else
                {
                    session = destinationObject as weldaVoLib.IManSession;
                }
            }
            else
            {
                session = originalDocument.Database.Session as weldaVoLib.IManSession;
            }

            if (session != null)
            {
                weldaVoLib.IManDocument document = originalDocument as weldaVoLib.IManDocument;
                weldaVoLib.IManFolder destinationFolder = null;

                // A folder is chosen only when the session's server matches the document's server.
                // A document in exactly one folder uses that folder; otherwise the last token of
                // the profile's location is matched against folder IDs, ignoring case.
                if (session.ServerName == document.Database.Session.ServerName)
                {
                    if (document.Folders.Count == 1)
                    {
                        destinationFolder = document.Folders.ItemByIndex(1);
                    }
                    else
                    {
                        string lastLocationToken = string.Empty;
                        string pCmsLocation = string.Empty;

                        pCmsLocation = this._miscUtil.GetLocationFromProfile(document.CheckoutPath);
                        if (!string.IsNullOrEmpty(pCmsLocation))
                        {
                            lastLocationToken = this.LastLocationToken(pCmsLocation);
                        }

                        if (!string.IsNullOrEmpty(lastLocationToken))
                        {
                            foreach (weldaVoLib.IManFolder folder in document.Folders)
                            {
                                if (folder.ObjectID.Equals(lastLocationToken, StringComparison.OrdinalIgnoreCase))
                                {
                                    destinationFolder = folder;
                                    break;
                                }
                            }
                        }
                    }
                }

                // When no folder matched, the context is left without a destination entry.
                if (destinationFolder != null)
                {
                    this.SetContextItem(contextItems, "DestinationObject", destinationFolder);
                }
            }
        }

        private string LastLocationToken(string strLocation)
        {
            // Returns the text after the last backslash, so a\b\c gives c. A string without a
            // backslash comes back whole, and a trailing backslash gives an empty string, because
            // Split yields at least one element.
            string lastLocationToken = string.Empty;

            string[] tokens = null;

            tokens = strLocation.Split(new char[] { '\\' });

            if (tokens.GetUpperBound(0) - tokens.GetLowerBound(0) + 1 > 0)
            {
                lastLocationToken = tokens[tokens.GetUpperBound(0)];
            }

            return lastLocationToken;
        }

        private bool SaveAsFixedFormatDocument(string strFullName, ref bool bOpenAfterExport, ref bool bSendLink)
        {
            // The defaults are to send a link and not to open the file after export; the registry
            // can change the first one below.
            bSendLink = true;
            bOpenAfterExport = false;

            object oOutputFileName = strFullName;
            iManExtInterfaces.IExportAsFixedFormat wsExportAsFixedFormat = new dortaLia.ExportAsFixedFormat();
            Com.weldaVo.WorkSiteAddinInterfaces.WSCache wsc = this.m_oWSCache;
            // ShowSaveAsOption places ExportParams in the cache. Without that entry nothing is
            // exported and the method returns true, so Execute goes on to send a link.
            object oParams = wsc.ItemByName("ExportParams");

            if (oParams != null)
            {
                iManExtInterfaces.IExportAsFixedFormatParams exportParam = oParams as iManExtInterfaces.IExportAsFixedFormatParams;
                // The output path is set to the new version's file, so the conversion writes into
                // it.
                exportParam.OutputFileName = oOutputFileName;
                // The active Word document, Excel workbook or PowerPoint presentation is exported.
                // For any other host this returns false before exporting, and the cached params
                // stay in place.
                object activeDoc = this.GetActiveFile();
                if (activeDoc == null)
                {
                    return false;
                }
                string fileName = "";
                // The converted file's path returned here becomes the source of the check-in
                // below.
                fileName = wsExportAsFixedFormat.ConvertDocumentWithParams(activeDoc, exportParam);
                bOpenAfterExport = exportParam.OpenAfterExport;
                {
                    // A SendLink value of N under the current user's export settings switches the
                    // caller to sending a copy, while any other or missing value keeps the link.
                    // CreateSubKey opens the key and creates it when absent.
                    using (Microsoft.Win32.RegistryKey skey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"software\jaldenex\worksite\8.0\imanext\ExportAsFixedFormat\general"))
                    {
                        if (skey != null)
                        {
                            if ((skey.GetValue("SendLink", "Y") as string) == "N")
                            {
                                bSendLink = false;
                            }
                        }
                    }
                }

                // The parameters are removed after use, so a later run needs the options dialog
                // again before it can export.
                wsc.RemoveByName("ExportParams");

                // The method's result is the check-in result for m_wsNewFile, with the converted
                // file as its source.
                return this.CheckinAsReplaceOriginal(ref this.m_wsNewFile, fileName);
            }

            return true;
        }

        private object GetActiveFile()
        {
            // Returns the active document, workbook or presentation of a Word, Excel or PowerPoint
            // host, and null for any other host.
            Microsoft.Office.Interop.Word.Application objWordApplication = this.m_applicationObject as Microsoft.Office.Interop.Word.Application;
            if (objWordApplication != null)
            {
                return objWordApplication.ActiveDocument;
            }
            Microsoft.Office.Interop.Excel.Application objExcelApplication = this.m_applicationObject as Microsoft.Office.Interop.Excel.Application;
            if (objExcelApplication != null)
            {
                return objExcelApplication.ActiveWorkbook;
            }
            PowerPoint.Application objPowerPointApplication = this.m_applicationObject as PowerPoint.Application;
            if (objPowerPointApplication != null)
            {
                return objPowerPointApplication.ActivePresentation;
            }

            return null;

        }
        #region Member Variables

        private string m_caption;
        private bool m_enabled;
        /// <summary>
        /// Shared cache that carries ExportParams from the options dialog to the export and holds
        /// the brameZaensibility entry.
        /// </summary>
        private AddinInterfaces.WSCache m_oWSCache;

        /// <summary>
        /// Window handle passed as ParentWindow to the new-version command for hosts other than
        /// Word and to the check-in command.
        /// </summary>
        private int m_hParentWnd;
        /// <summary>
        /// The host application object. Its runtime type selects the export type, the active file
        /// and the ParentWindow handling.
        /// </summary>
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;

        private string m_sImage;
        private string m_sMask;
        // WorkSite Sepecific Options
        private AddinInterfaces.WSOptions _wsOptions;
        /// <summary>
        /// Mode supplied by the host; Execute may derive it again after OnSnapConnect runs.
        /// </summary>
        private AddinInterfaces.EnumApplicationMode _appMode;

        private global::Jaldenex.Worksite.Common.WSApplication _wsApp;

        private AddinInterfaces.IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private Com.weldaVo.WorkSiteLib.FileUtil _fileUtil;
        private Com.weldaVo.WorkSiteLib.LogEvent _logEvent;
        private AddinInterfaces.EnumAttemptFileOperation m_enumAttFileOps;

        // override command ui
        private bool m_bNoCmdUI;

        private string m_helpFile;
        private string m_helpID;

        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        /// <summary>
        /// File object for the new version created during Execute; its path is both the PDF output
        /// and the send target.
        /// </summary>
        private AddinInterfaces.IWSFile m_wsNewFile;
        /// <summary>
        /// Set by the browse dialog OK handler to record whether that handler checked the document
        /// out.
        /// </summary>
        private bool m_checkInNecessary;
        /// <summary>
        /// Document picked in the browse dialog for the new version; it is cleared on cancel or
        /// when checkout fails.
        /// </summary>
        private weldaVoLib.NRTDocument m_selectedDocumentForNewVersion;

        #endregion
    }
}
