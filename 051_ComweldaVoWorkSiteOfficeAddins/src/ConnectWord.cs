/*
 * Receives Word application events through a COM connection point and passes print, save,
 * new-document and close handling to the shared command manager _wsCmdMgr. SetupConnection advises
 * the connection point, and RemoveConnection, also reached from Dispose, unadvises it. Most
 * handlers wrap their work in EnterOfficeEventHandling and LeaveOfficeEventHandling on that
 * manager and release the COM arguments Word passed in before leaving. Several behaviours are
 * switched by registry values, read from the current user first and then from the local machine.
 * Closing runs from ActiveModeFileCloseHelper into SaveDirtyDocuments, which prompts, saves,
 * handles versioning and asks the command manager to close the document.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using Microsoft.Office.Core;
    using Microsoft.Win32;
    using WI.iManExt.WorkSite.iManDotNet;
    using WI.ExtLib;//MultiCultureReplacementUtil
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Word = Microsoft.Office.Interop.Word;
    using Jaldenex.Worksite.Common;
    using Com.weldaVo.WorkSiteOfficeAddins.Properties;

	public partial class ConnectWord : DWordApplicationEvents, IDisposable
	{
        /// <summary>
        /// Runs before Word prints doc; setting Cancel to true stops Word's own print. The
        /// extension and FilePrintOut calls are reached only when Word is visible, at least one
        /// document is open, IsWorkSiteDocument accepts the file, print logging is enabled and
        /// IsHandlePrintJobRequired reports that the job needs handling. Each early return leaves
        /// the event-handling bracket itself; every other path ends at OnExit.
        /// </summary>
        public virtual void DocumentBeforePrint(Word._Document doc, ref bool Cancel)
        {
            LogHelper.Debug("Word::DocumentBeforePrint 0 ");
            // This is paired with LeaveOfficeEventHandling on each return and in the OnExit tail,
            // so the manager never stays inside an event.
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            if (doc != null)
                LogHelper.Debug("Word::DocumentBeforePrint 1: is doc saved " + doc.Saved.ToString());
            else
                LogHelper.Debug("Word::DocumentBeforePrint 1: is doc is null ");

            // These flags feed the restore step after OnExit: PrintBackground is written back only
            // when bEnableOverridden is set, and Saved only when bOverrideSaved is set.
            bool bEnableOverridden = false;
            bool bSaved = false;
            bool bOverrideSaved = false;
            bool bPrintBackground = false;

            WSApplication clsWSAppWord = null;

            try
            {
                if (m_wdApp != null)
                    LogHelper.Debug("Word::DocumentBeforePrint m_wdApp: not null ");
                else
                    LogHelper.Debug("Word::DocumentBeforePrint m_wdApp: is null ");

                // With Word hidden, the try block only logs and control falls through to OnExit
                // without touching Cancel.
                if (m_wdApp.Visible == true)
                {
                    if (m_wdApp.Documents != null)
                        LogHelper.Debug("Word::DocumentBeforePrint m_wdApp.Documents: not null ");
                    else
                        LogHelper.Debug("Word::DocumentBeforePrint m_wdApp.Documents: is null ");

                    // With no documents open, the user is told and Word's print is cancelled.
                    if (m_wdApp.Documents.Count == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_PRINT.Replace("%1", LocalizableResources.IDS_DOCUMENT), 
                            LocalizableResources._WORKSITE, MessageBoxButtons.OK,
                             MessageBoxIcon.Asterisk);

                        Cancel = true;
                        if (_wsCmdMgr != null)
                            _wsCmdMgr.LeaveOfficeEventHandling();
                        return;
                    }

                    LogHelper.Debug("Word::DocumentBeforePrint doc.FullName :" + doc.FullName);
                    // A file that IsWorkSiteDocument rejects prints normally, with Cancel left as
                    // Word passed it.
                    if (!_fileUtil.IsWorkSiteDocument(doc.FullName))
                    {
                        if (_wsCmdMgr != null)
                            _wsCmdMgr.LeaveOfficeEventHandling();
                        return;
                    }

                    if (!_miscUtils.IsEnablePrintLogging())
                    {
                        LogHelper.Debug("Word::DocumentBeforePrint IsEnablePrintLogging :");
                        if (_wsCmdMgr != null)
                            _wsCmdMgr.LeaveOfficeEventHandling();
                        return;
                    }

                    // bClientPrintRequired is always the inverse of _bDisableFilePrint;
                    // bClientPrintInfo starts true and may be rewritten by
                    // IsHandlePrintJobRequired.
                    bool bClientPrintInfo = true;
                    string fullName;
                    bool bClientPrintRequired = true;
                    if (_bDisableFilePrint)
                        bClientPrintRequired = false;
                    else
                        bClientPrintRequired = true;
                    fullName = doc.FullName;
                    LogHelper.Debug("Word::DocumentBeforePrint strFileName :" + fullName);
                    // When no handling is required, bClientPrintInfo alone decides the outcome:
                    // true lets Word print, false cancels the print.
                    if (!_wsCmdMgr.IsHandlePrintJobRequired(doc, bClientPrintRequired, ref bClientPrintInfo))
                    {
                        LogHelper.Debug("Word::DocumentBeforePrint IsHandlePrintJobRequired :");
                        if (bClientPrintInfo)
                            Cancel = false;
                        else
                            Cancel = true;
                        if (_wsCmdMgr != null)
                            _wsCmdMgr.LeaveOfficeEventHandling();
                        return;
                    }

                    // The switch manager is resumed before the extension events are raised, and it
                    // is resumed again in the OnExit tail.
                    clsWSAppWord = WSApplication.GetWSApplication();
                    clsWSAppWord.ResumeSwitchManager();

                    // These flags start false and are set only by the two extension calls and the
                    // version check below.
                    bool bIgnoreWorkSitePrint = false;

                    bool bProcessNow = false;
                    LogHelper.Debug("Word::DocumentBeforePrint FireDocumentBeforePrint :");
                    // Extensions are told about the print in two passes. The first may set
                    // bIgnoreWorkSitePrint and Cancel directly. The second gets the options and
                    // the global cache and may set bIgnoreWorkSitePrint and bProcessNow.
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint(doc, ref bIgnoreWorkSitePrint, ref Cancel);
                    LogHelper.Debug("Word::DocumentBeforePrint FireDocumentBeforePrint2 :");
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint2(doc, _wsCmdMgr.GetWSOptions(), 
                        _wsCmdMgr.GetGlobalWSCache(), ref bIgnoreWorkSitePrint, ref bProcessNow);
                    LogHelper.Debug("Word::DocumentBeforePrint after FireDocumentBeforePrint2 :");
                    // On Word 2010 or later, FilePrintOut runs at once with a page count of zero
                    // and the print is then treated as ignored. Because of that, the page-counting
                    // branch below never runs for these versions.
                    if (MiscUtils.IsWord2010OrLater(m_wdApp))
                    {
                        LogHelper.Debug("Word::IsWord2010OrLater :");
                        bIgnoreWorkSitePrint = true;
                        // W2010
                        _wsCmdMgr.FilePrintOut(fullName, 0);
                    }
                    LogHelper.Debug("Word::DocumentBeforePrint x5");
                    // Worked outcomes with _bDisableFilePrint false: ignored gives Cancel false
                    // and clears _bLogPrintHistoryFromDialog. bProcessNow gives Cancel true.
                    // Otherwise the page count goes to FilePrintOut with Cancel false. With
                    // _bDisableFilePrint true and not ignored, control jumps straight to OnExit,
                    // keeping whatever Cancel the extensions set.
                    if (bIgnoreWorkSitePrint)
                    {
                        LogHelper.Debug("Word::bIgnoreWorkSitePrint :");
                        _bLogPrintHistoryFromDialog = false;
                        if (!_bDisableFilePrint)
                            Cancel = false;
                    }
                    else if (_bDisableFilePrint)
                        goto OnExit;
                    LogHelper.Debug("Word::DocumentBeforePrint x6");
                    // bProcessNow overrides the ignored branch above: even after Cancel was set
                    // false there, it becomes true here.
                    if (bProcessNow)
                    {
                        Cancel = true;
                        goto OnExit;
                    }
                    if (!_bDisableFilePrint && !bIgnoreWorkSitePrint)
                    {
                        LogHelper.Debug("Word::bIgnoreWorkSitePrint false :");
                        // ComputeStatistics with wdStatisticPages makes Word count the pages; the
                        // field missing fills the optional argument.
                        int pageCount = doc.ComputeStatistics(Word.WdStatistic.wdStatisticPages, ref missing); ;
                        Cancel = false;
                        _wsCmdMgr.FilePrintOut(fullName, pageCount);

                    }
                }
                LogHelper.Debug("Word::DocumentBeforePrint 2: is doc saved " + doc.Saved.ToString());
            }
            catch (Exception e)
            {
                // Any failure is published and shown with the complete stack trace. Cancel keeps
                // whatever value it had when the exception was thrown, and control continues into
                // OnExit.
                LogHelper.Debug("Word::DocumentBeforePrint Exception :");
                LogHelper.PublishException(ExceptionType.WS_ERROR, e, string.Empty);
                string errMsg = LocalizableResources.ERROR_DOCPRINT.Replace("%1", doc.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errMsg + Environment.NewLine,
                        e.GetType().ToString() + Environment.NewLine + e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

        // Shared tail for the normal path, both goto jumps and the catch. It resumes the switch
        // manager, restores the options the flags mark as overridden, releases doc and leaves the
        // event-handling bracket.
        OnExit:

            clsWSAppWord = WSApplication.GetWSApplication();
            clsWSAppWord.ResumeSwitchManager();
            LogHelper.Debug("Word::DocumentBeforePrint x7");
            if (bEnableOverridden)
                m_wdApp.Options.PrintBackground = bPrintBackground;
            LogHelper.Debug("Word::DocumentBeforePrint 3: is doc saved " + doc.Saved.ToString());
            if (bOverrideSaved)
            {
                doc.Saved = bSaved;
                LogHelper.Debug("Word::DocumentBeforePrint 4: doc saved set to " + doc.Saved.ToString());
            }
            // This releases the runtime wrapper for the document Word passed in, so doc must not
            // be used after this call.
            ComRelease(doc);
            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
            LogHelper.Debug("Word::bIgnoreWorkSitePrint end :");
        }

        /// <summary>
        /// Before Word saves a managed document in a visible session, rewrites its OLE links
        /// through OnFileSaveDocument when OLE linking is enabled. The rewrite is skipped while
        /// boolDocumentChangingNames is set. SaveAsUI and Cancel are only logged, never changed, so
        /// Word's save always goes ahead. SaveSnapshot is called with a begin label and an end
        /// label whatever happens in between.
        /// </summary>
        public virtual void DocumentBeforeSave(Word._Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            SaveSnapshot(Doc, "beforesave_begin");

            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // _miscUtils is fetched from the command manager on first use; when it is still null,
            // this step needs _wsCmdMgr to be set.
            if (_miscUtils == null)
                _miscUtils = _wsCmdMgr.GetMiscUtils();

            // The whole block is skipped when debug logging is off, which also avoids the
            // file-size lookup and the extra COM property reads.
            if (LogHelper.IsDebugEnabled)
            {
                LogHelper.Debug(String.Format("Word::DocumentBeforeSave - Filename: {0}, file size on disk:{1}, is 'Save' cancelled:{2}, start SaveAsUI:{3}.",
                    Doc.FullName, _miscUtils.GetFileSize(Doc.FullName), Cancel, SaveAsUI));
                LogHelper.Debug("Word::DocumentBeforeSave - is Application Visible:" + m_wdApp.Visible.ToString() +
                    ", is document in weldaVo:" + _fileUtil.IsWorkSiteDocument(Doc.FullName) +
                    ", is Document changing names:" + boolDocumentChangingNames +
                    ", is OLE Linking support enabled:" + _miscUtils.IsOLELinkingEnabled());
            }

            try
            {
                if (m_wdApp.Visible == true)
                {
                    WSApplication clsWSAppWord = WSApplication.GetWSApplication();
                    // The switch manager is suspended while links are rewritten. If an exception
                    // is thrown before the resume, the catch resumes it.
                    clsWSAppWord.SuspendSwitchManager();

                    LogHelper.Debug("Word::DocumentBeforeSave x03");
                    if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                    {
                        LogHelper.Debug("Word::DocumentBeforeSave x04");
                        // While boolDocumentChangingNames is set, the links are left as they are.
                        if (!boolDocumentChangingNames)
                        {
                            LogHelper.Debug("Word::DocumentBeforeSave x05");
                            if (_miscUtils == null)
                                _miscUtils = _wsCmdMgr.GetMiscUtils();
                            if (_miscUtils.IsOLELinkingEnabled())
                            {
                                LogHelper.Debug(@"Word::DocumentBeforeSave - Rewrite all Word OLE links");
                                // Rewrite the OLE/external links from the saved reference doc.
                                _wsCmdMgr.OnFileSaveDocument(Doc.FullName, Doc);
                                LogHelper.Debug("Word::DocumentBeforeSave - Rewritten All Word OLE Links");
                            }
                        }
                    }

                    // This resume is reached only when nothing above threw; otherwise the catch
                    // resumes instead, so each suspend gets exactly one resume.
                    clsWSAppWord.ResumeSwitchManager();
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.WS_ERROR, ex, string.Empty);
                WSApplication.GetWSApplication().ResumeSwitchManager();
            }

            SaveSnapshot(Doc, "beforesave_end");
            // Doc is released only after the end snapshot, which still reads it.
            ComRelease(Doc);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// On a new Word document, connects the command manager and starts WorkSiteFileNew. This
        /// happens only when pre-profiling is on and not disabled for new documents.
        /// WorkSiteFileNew is skipped when the manager's _bOIAHandled flag is set.
        /// </summary>
        public virtual void NewDocument(Word._Document doc)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            // DisableOnNewDocument is read only when IsPreProfilingEnabled returns true.
            if (IsPreProfilingEnabled() && !DisableOnNewDocument())
            {
                _wsCmdMgr.SnapConnect();
                if (!_wsCmdMgr._bOIAHandled)
                {
                    _wsCmdMgr.WorkSiteFileNew();
                }
            }

            ComRelease(doc);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }
        /// <summary>
        /// DisableOnNewDocument need to be considered.
        /// </summary>
        protected virtual bool DisableOnNewDocument()
        {
            // Returns true only for a value of Y or y. A non-empty current-user value decides on
            // its own, even when it is N. Because the read defaults to N, a user key that exists
            // without the value also settles on false. The local-machine key is read only when the
            // user key is absent or holds an empty string. Example: user key missing and machine
            // value y gives true; user key present without the value and machine value Y gives
            // false.
            bool strDisableOnNewDoc = false;
            bool bIsHket = true;
            //First check current user setting. If exists, use it, or else use the local machine one.
            using (RegistryKey rk =
                Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word"))
            {
                if (rk != null)
                {
                    string value = rk.GetValue("DisableOnNewDocument", "N") as string;
                    if (value.Length > 0)
                        bIsHket = false;
                    if (value == "Y" || value == "y")
                        strDisableOnNewDoc = true;
                }
            }
            if (bIsHket)
            {
                using (RegistryKey rk =
                    Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word", false))
                {
                    if (rk != null)
                    {
                        string value = rk.GetValue("DisableOnNewDocument", "N") as string;
                        if (value == "Y" || value == "y")
                            strDisableOnNewDoc = true;
                    }
                }
            }
            return strDisableOnNewDoc;
        }
        /// <summary>
        /// bIsHklm is cleared when the current user's key holds the value, so the machine value is
        /// only a fallback. The method returns "" when neither key exists. The
        /// result is the raw string, not a Y/N check.
        /// </summary>
        protected virtual string GetDisableSavePromptOnCloseExt()
        {
            bool bIsHklm = true;
            string strDisablePromptOnClose = "";
            using (RegistryKey rk =
                Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\"))
            {
                if (rk != null)
                {
                    strDisablePromptOnClose = rk.GetValue("DisableSavePromptOnCloseExt", "N") as string;
                    // Reading the value again without a default tells a stored value apart from
                    // the N default. When the user key lacks the value, the N just read stays
                    // unless the machine key exists.
                    bIsHklm = rk.GetValue("DisableSavePromptOnCloseExt") == null;
                }
            }
            if (bIsHklm)
            {
                using (RegistryKey rk =
                    Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\", false))
                {
                    if (rk != null)
                    {
                        strDisablePromptOnClose = rk.GetValue("DisableSavePromptOnCloseExt", "N") as string;
                    }
                }
            }
            return strDisablePromptOnClose;
        }
        /// <summary>
        /// Same lookup order as DisableOnNewDocument, applied to the PreProfile value. A non-empty
        /// current-user value settles the result, including the N default when the user key exists
        /// without the value; otherwise the local-machine key decides. Only Y or y enables
        /// pre-profiling, so for example a user value of "yes" gives false.
        /// </summary>
        protected virtual bool IsPreProfilingEnabled()
        {
            bool bret = false;
            bool bIsHket = true;
            //First check current user setting. If exists, use it, or else use the local machine one.
            using (RegistryKey rk =
                Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word"))
            {
                if (rk != null)
                {
                    string value = rk.GetValue("PreProfile", "N") as string;
                    if (value.Length != 0)
                        bIsHket = false;
                    if (value == "Y" || value == "y")
                        bret = true;
                }
            }
            if (bIsHket)
            {
                using (RegistryKey rk =
                    Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word", false))
                {
                    if (rk != null)
                    {
                        string value = rk.GetValue("PreProfile", "N") as string;
                        if (value == "Y" || value == "y")
                            bret = true;
                    }
                }
            }
            return bret;
        }
        /// <summary>
        /// Activating or deactivating a window only sets _bUpdateMenu to true and releases the
        /// document and window Word passed in.
        /// </summary>
        public virtual void WindowActivate(Word._Document doc, Word.Window wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            if (!_bUpdateMenu)
                _bUpdateMenu = true;

            ComRelease(doc);
            ComRelease(wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        public virtual void WindowDeactivate(Word._Document doc, Word.Window wn)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            _bUpdateMenu = true;

            ComRelease(doc);
            ComRelease(wn);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// The selection and click handlers do nothing beyond the event-handling bracket and
        /// releasing the Selection. Cancel is never changed, so Word's default action always runs.
        /// </summary>
        public virtual void WindowSelectionChange(Word.Selection sel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sel);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Word's right-click menu is shown as usual because Cancel is left alone.
        /// </summary>
        public virtual void WindowBeforeRightClick(Word.Selection sel, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sel);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

        /// <summary>
        /// Word's double-click behaviour is unaffected, because Cancel is left alone.
        /// </summary>
        public virtual void WindowBeforeDoubleClick(Word.Selection sel, ref bool Cancel)
        {
            if (_wsCmdMgr != null)
                _wsCmdMgr.EnterOfficeEventHandling();

            ComRelease(sel);

            if (_wsCmdMgr != null)
                _wsCmdMgr.LeaveOfficeEventHandling();
        }

		/// <summary>
		/// Call this function to start receiving events. Do this as soon as the Word application has been 
		/// created.
		/// </summary>
		/// <param name="app"></param>
        public virtual void SetupConnection(Word.Application app)
		{
			// If we're already receiving events, there's nothing to do.
			if (m_Cookie != 0)
				return;

			// Keep a reference to the Word application.
            m_wdApp = app;

			// Ask the input argument object for an IConnectionPointContainer interface. I'm working with
			// late binding here, in C++ you would just use a QueryInterface.
			// The GUID of the DWordApplicationEvents interface.
            Guid guid = new Guid("{00020A01-0000-0000-C000-000000000046}");

			System.Runtime.InteropServices.ComTypes.IConnectionPointContainer oCPC =
                app as System.Runtime.InteropServices.ComTypes.IConnectionPointContainer;
			oCPC.FindConnectionPoint( ref guid, out m_oConnectionPoint );
			// Advise registers this object as the event sink. The cookie it returns works as the
			// connected flag for both this method and RemoveConnection.
			m_oConnectionPoint.Advise(this, out m_Cookie);
		}

		/// <summary>
		/// Call this to stop sinking events. Strictly speaking this is not needed as the events are 
		/// automatically unadvised when Word is no longer running (and our ConnectionPoint is released),
		/// but it's nice to explicitly release them.
		/// </summary>
		public virtual void RemoveConnection()
		{
			// If not receiving any events, there's nothing to do...
			if (m_Cookie != 0)
			{
				// Stop receiving events and release the ConnectionPoint.
				m_oConnectionPoint.Unadvise(m_Cookie);
                // The connection point is released and both fields are reset, so a later
                // SetupConnection call advises again instead of returning early.
                ComRelease(m_oConnectionPoint);
				m_oConnectionPoint = null;
				m_Cookie = 0;
			}
		}

        /// <summary>
        /// Decrements the runtime wrapper's reference count through Marshal.ReleaseComObject. Null
        /// is skipped, and any exception, for example from an argument that is not a COM object, is
        /// swallowed, so callers never see a failure from a release.
        /// </summary>
        internal virtual void ComRelease(object o)
        {
            try
            {
                if (o != null)
                    Marshal.ReleaseComObject(o);
            }
            catch
            {
            }
            finally
            {
                o = null;
            }
        }

        /// <summary>
        /// Disposal only unadvises the event connection; m_wdApp is not released here.
        /// </summary>
        public virtual void Dispose()
        {
            RemoveConnection();
        }

        /// <summary>
        /// Pushes the command manager's options into _miscUtils and installs the cost-recovery
        /// module when it is enabled. Then, if DocumentOpenCalled is set, it connects when any
        /// document already open is a managed one.
        /// </summary>
        internal virtual void OnStartupComplete()
        {
            _miscUtils.SetWSOptions(_wsCmdMgr.GetWSOptions());
            if (_miscUtils.IsCostRecoveryEnabled())
            {
                _miscUtils.InstallCostRecoveryModule();
            }
            //When 'Application.Documents.Open' occurred before ConnectWord.OnStartupComplete, Could not handle Connect.
            //so if DocumebntOpen called and there is opened doc, Need to Connect Manually.
            if (this.DocumentOpenCalled == true)
            {
                // The loop returns at the first managed document, so SnapConnect runs at most once
                // here.
                foreach (Word.Document d in m_wdApp.Documents)
                {
                    if (_fileUtil.IsWorkSiteDocument(d.FullName))
                    {
                        _wsCmdMgr.SnapConnect();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Marks every loaded template, and Normal, as saved, so Word treats them as unchanged when
        /// it shuts down. It then hands the current options back to _miscUtils and drops the
        /// references to the command manager and to Word. Neither may be used by this object
        /// afterwards.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            foreach (Word.Template objTemplate in m_wdApp.Templates)
            {
                if (!objTemplate.Saved)
                {
                    objTemplate.Saved = true;
                }
            }
            m_wdApp.NormalTemplate.Saved = true;

            // The options must be read before _wsCmdMgr is cleared on the next line.
            _miscUtils.SetWSOptions(_wsCmdMgr.GetWSOptions());
            _wsCmdMgr = null;
            m_wdApp = null;
        }

        /// <summary>
        /// Returns true once a copy has been made. A failure in the plain file copy is logged
        /// and, like a null or non-Word argument,
        /// ends in the general catch, a message box, and false.
        /// </summary>
        internal virtual bool SaveDocumentCopyAs(object objDocument, string newFileName)
        {
            bool bret = false;
            try
            {
                Word.Document objWordDocument = objDocument as Word.Document;

                if (objWordDocument == null)
                    throw new ArgumentNullException();

                // If the file has a saved location, copy it, otherwise try to save a 'copy'
                if (objWordDocument.Saved == true && 
                    !String.IsNullOrEmpty(objWordDocument.Path) && !IsDocEmpty(objWordDocument))
                {
                    // Example: a saved document at C:\docs\a.docx is copied as a file. One whose
                    // name starts with http: or https: is written through IPersistFile.Save
                    // instead, and the method reports true whether or not that interface was
                    // available.
                    string bstrFullPath = objWordDocument.FullName;

                    if (!string.IsNullOrEmpty(bstrFullPath))
                    {
                        // MSO for some reason reports the path to be "\\" for certain URL paths so we have to do some additional checks here
                        if (bstrFullPath.ToLower().StartsWith("https:") || bstrFullPath.ToLower().StartsWith("http:"))
                        {
                            System.Runtime.InteropServices.ComTypes.IPersistFile persist = (objWordDocument as System.Runtime.InteropServices.ComTypes.IPersistFile);
                            if (persist != null)
                            {
                                // Save it to the new file name
                                persist.Save(newFileName, false);
                            }

                            goto OnExit;
                        }
                    }

                    // If the file has already been saved, use a normal file copy operation
                    // as the document object model save is very, very, slow comparatively
                    try
                    {
                        // Overwriting is allowed. Resetting the copy to Normal clears a read-only
                        // attribute copied over from the source.
                        File.Copy(objWordDocument.FullName, newFileName, true);                        
                        File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("Error create a file copy doc.FullName=" + objWordDocument.FullName);
                        LogHelper.PublishException(ExceptionType.WS_WARN, ex, "SaveDocumentAsCopy");
                        throw;
                    }
                }
                else 
                {
                    // First try to use the IPersistFile interface to save a copy
                    try
                    {
                        // Unsaved, pathless or empty documents are written through IPersistFile. A
                        // missing interface is turned into an exception so that the fallback runs.
                        System.Runtime.InteropServices.ComTypes.IPersistFile persist = (objWordDocument as System.Runtime.InteropServices.ComTypes.IPersistFile);
                        if (persist == null)
                            throw new Exception();

                        persist.Save(newFileName, false);
                    }
                    catch
                    {
                        //have to save the file and copy it over the destination.
                        objWordDocument.Save();
                        // The fallback first saves the document to its own location, so the copy
                        // holds the current content. An error here is not caught locally and goes
                        // to the outer handlers.
                        File.Copy(objWordDocument.FullName, newFileName, true);                    
                        File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                }
            OnExit:

                bret = true;

            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // A COMException shows its message as the main text; any other exception shows
                // type and message. In both cases bret stays false.
                LogHelper.PublishException(ExceptionType.WS_WARN, ex, "SaveDocumentAsCopy");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(ex.Message,
                        ex.GetType() + Environment.NewLine + ex.Message,
                        "SaveDocumentAsCopy");
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.WS_WARN, ex, "SaveDocumentAsCopy");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(ex.GetType() + Environment.NewLine + ex.Message,
                        "SaveDocumentAsCopy");
                }
            }
            return bret;
        }
        #region Event Handlers
        /// <summary>
        /// After a menu change, screen updating is switched back on and every template, Normal
        /// included, is flagged as saved.
        /// </summary>
        protected virtual void ConnectWord_ApplicationMenuPostChange()
        {
            if (m_wdApp != null)
            {
                //this is to prevent errors with search context and font boxes when using buttons fro inside the menu
                m_wdApp.ScreenUpdating = true;

                foreach (Word.Template objTemplate in m_wdApp.Templates)
                {
                    if (!objTemplate.Saved)
                    {
                        objTemplate.Saved = true;
                    }
                }
                m_wdApp.NormalTemplate.Saved = true;
            }
        }

        /// <summary>
        /// Only makes sure screen updating is on; neither sender nor the callback is read.
        /// </summary>
        protected virtual void ConnectWord_CommandButtonClick(object sender, ref WorkSiteCommandExecuteCallback e)
        {
            if (m_wdApp != null)
            {
                //this is to prevent errors with search context and font boxes when using buttons fro inside the menu
                m_wdApp.ScreenUpdating = true;
            }
        }

        #endregion //Event Handlers
        /// <summary>
        /// A name without a directory separator, such as the Document1 that Word gives an unsaved
        /// document, counts as new. A full path counts as new only when it is neither a managed
        /// document nor a coauthored file. Example: Document1 gives true, an unmanaged local file
        /// that is not coauthored gives true, and a managed path gives false. A name holding only
        /// forward slashes also counts as new.
        /// </summary>
        protected virtual bool IsDocumentNew(string strFileName)
        {
            LogHelper.Debug("IsDocumentNew 01");
            bool bIsDocNew = false;
            if ((strFileName.IndexOf(Path.DirectorySeparatorChar) >= 0))
            {
                if (_fileUtil.IsWorkSiteDocument(strFileName))
                {
                    bIsDocNew = false;
                }
                else
                {
                    LogHelper.Debug("IsDocumentNew check coauthering");
                    bIsDocNew = !MiscUtils.IsCoauthoredFile(strFileName);
                }
            }
            else
            {
                bIsDocNew = true;
            }           
                
            LogHelper.Debug("IsDocumentNew returns " + bIsDocNew.ToString());
            return bIsDocNew;
        }
        /// <summary>
        /// Chooses how a closing document is handled. A new document that Word reports as saved is
        /// cleared to close. A new, dirty document in solo or not-connected mode gets Cancel false
        /// and returns without setting CanWordClose. Every other case goes through
        /// SaveDirtyDocuments. The method always returns true; the outcome travels in the ref
        /// flags.
        /// </summary>
        protected virtual bool ActiveModeFileCloseHelper(ref bool CanWordClose, ref bool IsDocSaved, ref Word._Document Doc, ref bool Cancel)
        {
            if (_miscUtils == null)
                _miscUtils = _wsCmdMgr.GetMiscUtils();

            string strFileName = Doc.FullName;
            LogHelper.Debug(String.Format("Word::ActiveModeFileCloseHelper: - document Name: {0}", strFileName));

            // If the document was a new document, the application based on property pertaining 
            // to the new document will take action on the document accordingly.
            if (IsDocumentNew(strFileName))
            {
                // If it has never been saved, provide that option now. handle if user wants to save it to disk)
                if (Doc.Saved)
                {
                    // We know we want to close the document
                    CanWordClose = true;
                    IsDocSaved = true;
                    LogHelper.Debug(@"Word::ActiveModeFileCloseHelper: document is new and Doc.Saved to true");
                }
                else
                {
                    // IsDocSaved is only used to close doc in Office process and should be set to false here.
                    // CanWordClose determines if we can close the WORD document
                    IsDocSaved = false;
                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EnumSoloMode ||
                        _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EnumNotConnectedMode)
                    {
                        Cancel = false;
                        LogHelper.Debug(@"Word::ActiveModeFileCloseHelper: - Locally Save the dirty document because weldaVo or Portable is not running.");
                        LogHelper.Debug("Local or Unknown mode");
                        return true;
                    }

                    LogHelper.Debug(@"Word::ActiveModeFileCloseHelper: - Save the new document to weldaVo");

                    // If DMS is running then we have the following path
                    SaveDirtyDocuments(ref CanWordClose, ref IsDocSaved, ref Doc, ref Cancel);
                }
            }
            else
            {
                LogHelper.Debug(@"Word::ActiveModeFileCloseHelper - Document is not new - Save if the document is dirty");
                SaveDirtyDocuments(ref CanWordClose, ref IsDocSaved, ref Doc, ref Cancel);
            }
            return true;
        }
        /// <summary>
        /// Handles the close of one document. It activates the document, prompts when it is dirty,
        /// saves it and runs versioning, then asks the command manager to close it. CanWordClose
        /// and bSavedDoc tell the caller whether the document may close and whether it counts as
        /// saved.
        /// </summary>
        protected virtual void SaveDirtyDocuments(ref bool CanWordClose, ref bool bSavedDoc, ref Word._Document Doc, ref bool Cancel)
        {
            //open file flag
            bool bAutoVersioning = false;
            // Document was closed from word and now we want to close it from weldaVo
            //rewrite the original file name
            string strOrigFileName = Doc.FullName;
            LogHelper.Debug(String.Format("Word::SaveDirtyDocuments: - document Name before save: {0}, is Document Saved: {1}",
                strOrigFileName, Doc.Saved));

            try
            {
                // If the document cannot be made the active document, the close is cancelled.
                // Exceptions from the activation calls are ignored, and processing continues with
                // the flags unchanged.
                Doc.Application.Activate();
                Doc.Activate();
                if (m_wdApp.ActiveDocument != Doc)
                {
                    LogHelper.Debug(@"*** The document window cannot be activated");
                    CanWordClose = false;
                    bSavedDoc = false;
                    Cancel = true;
                    return;
                }
            }
            catch { }
            if (_miscUtils == null)
                _miscUtils = _wsCmdMgr.GetMiscUtils();

            // Kill the current Word document based on whether the document was in weldaVo or Word(new/saved) was the user action.
            if (!Doc.Saved)
            {
                LogHelper.Debug(@"SaveDirtyDocuments::Before Prompt Document Name " + Doc.Name);

                // The prompt carries the auto-recovery text only when IsAutoRecoveryTurnedOn
                // returns true. Results other than OK, Yes, No and Cancel change none of the
                // flags.
                DialogResult ret = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);

                //User wants to save this unsaved file and proceed
                if (ret == DialogResult.OK || ret == DialogResult.Yes)
                {
                    LogHelper.Debug(@"User has selected YES in the save prompt");
                    //Save the document, maybe Save me as
                    FileSaveOnClose(Doc, ref Cancel);
                    LogHelper.Debug(String.Format("Word::SaveDirtyDocuments - After FileSaveOnClose, - document Name:{0}, is document saved:{1}",
                        Doc.Name, Doc.Saved));

                    // Doc.Saved still false after FileSaveOnClose means the save did not finish;
                    // the close is refused and Cancel is left as FileSaveOnClose set it.
                    if (!Doc.Saved)
                    {
                        //Saveas Cancelled or cancelled at autoversioning dialog
                        CanWordClose = false;
                        bSavedDoc = false;
                        return;
                    }
                    else
                    {
                        CanWordClose = true;
                        bSavedDoc = true;
                        // A case-insensitive difference between the old and new full names marks
                        // the document as renamed, for example a.doc saved as a.txt;
                        // RequestCloseBasedOnDocStatus receives that flag.
                        bool renamed = false;
                        // Is saved as - need to rename if autoversioning
                        if (String.Compare(strOrigFileName, Doc.FullName, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            // this document was save as the doc name may have been changed to newname(n).DOC, this may happen when use change extension(such as from .DOC to .TXT in save as dialog)
                            renamed = true;
                        }
                        // When NewVersionRecord accepts the new and original names, the original
                        // is closed through RequestClose, read-only if Word or the file says so,
                        // and the save counts as versioned. Otherwise HandleAutoVersioning decides
                        // and may set Cancel.
                        if (_fileUtil.NewVersionRecord(Doc.FullName, strOrigFileName))
                        {
                            LogHelper.Debug(String.Format("NewVersionRecord fullName: {0}", Doc.FullName));
                            _wsCmdMgr.RequestClose(strOrigFileName, Doc.ReadOnly || _fileUtil.IsReadOnly(strOrigFileName), true, false, false, true, false);

                            bAutoVersioning = true;
                        }
                        else
                        {
                            // Handle the saved document
                            LogHelper.Debug(@"Word::SaveDirtyDocuments - Handle Auto versioning");
                            bAutoVersioning = _wsCmdMgr.HandleAutoVersioning(Doc, strOrigFileName, ref Cancel);
                            LogHelper.Debug(String.Format("Word::SaveDirtyDocuments:  - is AutoVersioning Succeeded: {0}", 
                                bAutoVersioning));
                        }
                        // Only a successful versioning step leads to RequestCloseBasedOnDocStatus.
                        // A failure clears both flags, so the caller is told not to close the
                        // document.
                        if (bAutoVersioning)
                        {
                            RequestCloseBasedOnDocStatus(Doc, renamed, false);
                        }
                        else
                        {
                            CanWordClose = false;
                            bSavedDoc = false;

                        }

                    }
                }
                else if (ret == DialogResult.No)
                {
                    LogHelper.Debug(@"User has selected NO in the first save prompt 'Do you want to save the changes?");
                    // The document has been saved at this point close it in the application.
                    CanWordClose = true;

                    // Choosing No still allows the close. bSavedDoc is false only when an
                    // auto-recovered file exists for the document, and the status-based close
                    // request is passed true as its last argument.
                    if (IsAutoRecoveredFileExisted(Doc))
                    {
                        bSavedDoc = false;
                    }
                    else
                    {
                        bSavedDoc = true;
                    }
                    RequestCloseBasedOnDocStatus(Doc, false, true);

                }
                else if (ret == DialogResult.Cancel)
                {
                    LogHelper.Debug(@"Word::SaveDirtyDocuments:- User has Cancelled the save");
                    // Cancel the close, leave the document visible and active
                    CanWordClose = false;
                    bSavedDoc = false;
                    Cancel = true;
                    return;
                }
            }
            else
            {
                LogHelper.Debug(@"Word::SaveDirtyDocuments - The document is already saved. Handle Auto versioning");
                // A document that is already saved skips the prompt but still goes through
                // HandleAutoVersioning. The flags are set true first and cleared again if
                // versioning fails.
                CanWordClose = true;
                bSavedDoc = true;
                bAutoVersioning = _wsCmdMgr.HandleAutoVersioning(Doc, strOrigFileName, ref Cancel);
                LogHelper.Debug(String.Format("Word::SaveDirtyDocuments:- Is AutoVersioning Succeeded: {0}",
                       bAutoVersioning));
                if (bAutoVersioning)
                {
                    RequestCloseBasedOnDocStatus(Doc);
                }
                else
                {
                    CanWordClose = false;
                    bSavedDoc = false;
                }
            }
        }
        /// <summary>
        /// Returns false here; an override that returns true adds the auto-recovery text to the
        /// save prompt in SaveDirtyDocuments.
        /// </summary>
        protected virtual bool IsAutoRecoveryTurnedOn()
        {
            bool autoRecoveryOn = false;

            return autoRecoveryOn;
        }
	}
}
