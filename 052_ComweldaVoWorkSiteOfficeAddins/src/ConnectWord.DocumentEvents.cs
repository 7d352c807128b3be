/*
 * Handles Word application events for the add-in: printing, saving, new documents and window
 * changes, plus connecting to and disconnecting from Word's event source, copy-saving a document
 * and deciding what happens when a document closes. Each event handler brackets its work between
 * _wsCmdMgr.EnterOfficeEventHandling and LeaveOfficeEventHandling and passes the COM arguments it
 * received to ComRelease. SetupConnection has to run before any event arrives, and
 * RemoveConnection or Dispose undoes it. The handlers share m_wdApp, _wsCmdMgr, _fileUtil and
 * _miscUtils; several methods fetch _miscUtils from _wsCmdMgr on first use. On close,
 * ActiveModeFileCloseHelper calls IsDocumentNew and then SaveDirtyDocuments, which calls
 * FileSaveOnClose. The registry helpers read the per-user key first and read the machine key only
 * as a fallback.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// Word raises this before printing, and setting Cancel to true stops the print. For
        /// documents that _fileUtil.IsWorkSiteDocument accepts, and only when print logging is
        /// enabled, it runs the extensibility hooks and records the job through
        /// _wsCmdMgr.FilePrintOut. Every early return calls LeaveOfficeEventHandling itself,
        /// because the shared tail at the label "after" does not run on those paths.
        /// </summary>
        public virtual void DocumentBeforePrint(_Document doc, ref bool Cancel)
        {
            LogHelper.Debug("Word::DocumentBeforePrint 0 ");
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            if (doc != null)
            {
                LogHelper.Debug("Word::DocumentBeforePrint 1: is doc saved " + doc.Saved.ToString());
            }
            else
            {
                LogHelper.Debug("Word::DocumentBeforePrint 1: is doc is null ");
            }

            bool bModifiedInMemory = false;
            bool savedOrig = false;

            bool restorePrintBackground = false;
            bool oldPrintBackground = false;

            try
            {
                if (m_wdApp != null)
                {
                    LogHelper.Debug("Word::DocumentBeforePrint m_wdApp: not null ");
                }
                else
                {
                    LogHelper.Debug("Word::DocumentBeforePrint m_wdApp: is null ");
                }

                if (m_wdApp.Visible)
                {
                    if (m_wdApp.Documents != null)
                    {
                        LogHelper.Debug("Word::DocumentBeforePrint m_wdApp.Documents: not null ");
                    }
                    else
                    {
                        LogHelper.Debug("Word::DocumentBeforePrint m_wdApp.Documents: is null ");
                    }
                    // With no open documents, the user is told there is nothing to print and the
                    // print is cancelled.
                    if (m_wdApp.Documents.Count == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_PRINT.Replace("%1", LocalizableResources.IDS_DOCUMENT), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        Cancel = true;
                        _wsCmdMgr?.LeaveOfficeEventHandling();
                        return;
                    }

                    LogHelper.Debug("Word::DocumentBeforePrint doc.FullName :" + doc.FullName);
                    // Documents outside the document store are left to print normally, with Cancel
                    // untouched.
                    if (!_fileUtil.IsWorkSiteDocument(doc.FullName))
                    {
                        _wsCmdMgr?.LeaveOfficeEventHandling();
                        return;
                    }

                    if (!_miscUtils.IsEnablePrintLogging())
                    {
                        LogHelper.Debug("Word::DocumentBeforePrint IsEnablePrintLogging :");
                        _wsCmdMgr?.LeaveOfficeEventHandling();
                        return;
                    }

                    bool bHandPrint = true;
                    bool bCheck = true;
                    string strFileName = String.Empty;

                    // bHandPrint is the inverse of _bDisableFilePrint, and
                    // IsHandlePrintJobRequired receives it.
                    if (_bDisableFilePrint)
                    {
                        bHandPrint = false;
                    }
                    else
                    {
                        bHandPrint = true;
                    }
                    strFileName = doc.FullName;

                    LogHelper.Debug("Word::DocumentBeforePrint strFileName :" + strFileName);
                    // When the command manager reports that no print handling is needed, bCheck
                    // decides the outcome. A true bCheck lets the print go ahead; a false bCheck
                    // cancels it.
                    if (!_wsCmdMgr.IsHandlePrintJobRequired(doc, bHandPrint, ref bCheck))
                    {
                        LogHelper.Debug("Word::DocumentBeforePrint IsHandlePrintJobRequired :");
                        if (bCheck)
                        {
                            Cancel = false;
                        }
                        else
                        {
                            Cancel = true;
                        }
                        _wsCmdMgr?.LeaveOfficeEventHandling();
                        return;
                    }
                    // Resumes the switch manager before the extensibility hooks run. The tail at
                    // the label "after" resumes it again.
                    WSApplication wsapp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                    wsapp.ResumeSwitchManager();

                    bool bIgnoreWorkSitePrint = false;
                    bool bCancel = false;
                    LogHelper.Debug("Word::DocumentBeforePrint FireDocumentBeforePrint :");
                    // The first hook writes straight into Word's Cancel flag. The second hook
                    // reports through the local bCancel, which is applied further down.
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint(doc, ref bIgnoreWorkSitePrint, ref Cancel);
                    LogHelper.Debug("Word::DocumentBeforePrint FireDocumentBeforePrint2 :");
                    _wsCmdMgr.GetWSExtensibility().FireDocumentBeforePrint2(doc, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bIgnoreWorkSitePrint, ref bCancel);
                    LogHelper.Debug("Word::DocumentBeforePrint after FireDocumentBeforePrint2 :");
                    // On Word 2010 or later the job is logged here with a page count of 0, and
                    // bIgnoreWorkSitePrint is forced to true. As a result the page-counting branch
                    // below never runs on those versions.
                    if (MiscUtils.IsWord2010OrLater(m_wdApp))
                    {
                        LogHelper.Debug("Word::IsWord2010OrLater :");
                        bIgnoreWorkSitePrint = true;
                        _wsCmdMgr.FilePrintOut(strFileName, 0);
                    }
                    LogHelper.Debug("Word::DocumentBeforePrint x5");
                    // Trace: Word 2010+, printing not disabled, hooks leave bCancel false.
                    // FilePrintOut(name, 0) runs, _bLogPrintHistoryFromDialog is cleared, Cancel
                    // becomes false, and the final branch is skipped because bIgnoreWorkSitePrint
                    // is true.
                    if (bIgnoreWorkSitePrint)
                    {
                        LogHelper.Debug("Word::bIgnoreWorkSitePrint :");
                        _bLogPrintHistoryFromDialog = false;
                        if (!_bDisableFilePrint)
                        {
                            Cancel = false;
                        }
                    }
                    else if (_bDisableFilePrint)
                    {
                        goto after;
                    }
                    LogHelper.Debug("Word::DocumentBeforePrint x6");
                    // A cancel request from the second hook overrides everything and skips
                    // logging.
                    if (bCancel)
                    {
                        Cancel = true;
                        goto after;
                    }
                    if (!_bDisableFilePrint && !bIgnoreWorkSitePrint)
                    {
                        LogHelper.Debug("Word::bIgnoreWorkSitePrint false :");
                        // Word is asked for the document's page count so that FilePrintOut can
                        // record how many pages were printed. Cancel is then cleared so that Word
                        // prints.
                        int iNumPages = doc.ComputeStatistics(WdStatistic.wdStatisticPages, ref missing);
                        Cancel = false;
                        _wsCmdMgr.FilePrintOut(strFileName, iNumPages);
                    }
                }
                LogHelper.Debug("Word::DocumentBeforePrint 2: is doc saved " + doc.Saved.ToString());
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user with the document name and full
                // stack trace. Cancel stays as it was when the exception was thrown.
                LogHelper.Debug("Word::DocumentBeforePrint Exception :");
                LogHelper.PublishException(ExceptionType.ERROR, ex, "");
                string strMsg = LocalizableResources.ERROR_DOCPRINT.Replace("%1", doc.FullName);
                using (new EnableThemingInScope(true)) //Bug 1680136
                {
                    WSMessageBox.Show(strMsg + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message , ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            after:
            WSApplication wsapp2 = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
            wsapp2.ResumeSwitchManager();

            LogHelper.Debug("Word::DocumentBeforePrint x7");
            // restorePrintBackground and bModifiedInMemory are only set where they are declared,
            // so these two restores depend on those initial values.
            if (restorePrintBackground)
            {
                m_wdApp.Options.PrintBackground = oldPrintBackground;
            }

            LogHelper.Debug("Word::DocumentBeforePrint 3: is doc saved " + doc.Saved.ToString());
            if (bModifiedInMemory)
            {
                doc.Saved = savedOrig;
                LogHelper.Debug("Word::DocumentBeforePrint 4: doc saved set to " + doc.Saved.ToString());
            }


            // Releases the runtime wrapper that Word's event argument holds, then leaves event
            // handling.
            ComRelease(doc);
            //Bug 1722799 - Added this function : Word 2010 64bit VSTO : print hangs intermittently in the Word add-in
            _wsCmdMgr?.LeaveOfficeEventHandling();
            LogHelper.Debug("Word::bIgnoreWorkSitePrint end :");
        }
        /// <summary>
        /// Runs before Word saves. For a visible application and a stored document whose name is
        /// not changing, it asks _wsCmdMgr.OnFileSaveDocument to rewrite the document's OLE links,
        /// but only when OLE linking is enabled. SaveSnapshot is called at the start and at the
        /// end, so the two snapshots bracket the handler's own effects.
        /// </summary>
        public virtual void DocumentBeforeSave(_Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            SaveSnapshot(Doc, "beforesave_begin");
            _wsCmdMgr?.EnterOfficeEventHandling();
            // The debug logging below dereferences _miscUtils, so it is fetched before that
            // logging.
            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }
            if (LogHelper.IsDebugEnabled)
            {
                LogHelper.Debug(string.Format("Word::DocumentBeforeSave - Filename: {0}, file size on disk:{1}, is 'Save' cancelled:{2}, start SaveAsUI:{3}.", Doc.FullName, _miscUtils.GetFileSize(Doc.FullName), Cancel, SaveAsUI));
                LogHelper.Debug(string.Format("Word::DocumentBeforeSave - is Application Visible:{0}, is document in weldaVo:{1}, is Document changing names:{2}, is OLE Linking support enabled:{3}", m_wdApp.Visible, _fileUtil.IsWorkSiteDocument(Doc.FullName), boolDocumentChangingNames, _miscUtils.IsOLELinkingEnabled()));
            }
            //Commit point for the document
            try
            {
                if (m_wdApp.Visible)
                {
                    WSApplication wsapp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
                    // The switch manager is suspended while links are rewritten. If the rewrite
                    // throws, the catch resumes it.
                    wsapp.SuspendSwitchManager();
                    LogHelper.Debug("Word::DocumentBeforeSave x03");
                    if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                    {
                        LogHelper.Debug("Word::DocumentBeforeSave x04");
                        // boolDocumentChangingNames skips the link rewrite while the document is
                        // being renamed.
                        if (!boolDocumentChangingNames)
                        {
                            LogHelper.Debug("Word::DocumentBeforeSave x05");
                            if (_miscUtils == null)
                            {
                                _miscUtils = _wsCmdMgr.GetMiscUtils();
                            }
                            if (_miscUtils.IsOLELinkingEnabled())
                            {
                                LogHelper.Debug("Word::DocumentBeforeSave - Rewrite all Word OLE links");
                                _wsCmdMgr.OnFileSaveDocument(Doc.FullName, Doc);
                                LogHelper.Debug("Word::DocumentBeforeSave - Rewritten All Word OLE Links");
                            }
                        }
                    }
                    wsapp.ResumeSwitchManager();
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ERROR, ex, "");
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
            }
            SaveSnapshot(Doc, "beforesave_end");
            ComRelease(Doc);
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }
        /// <summary>
        /// This event gets fired when a new document and is created from within Word application.
        /// This is not for "File: New from Existing".
        /// </summary>
        /// <param name="doc"></param>
        public virtual void NewDocument(_Document doc)
        {
            // Creates a new profiled document in the store when Word creates a blank document,
            // provided pre-profiling is on and the DisableOnNewDocument switch is off. SnapConnect
            // runs first. WorkSiteFileNew is skipped when _wsCmdMgr._bOIAHandled is already set.
            _wsCmdMgr?.EnterOfficeEventHandling();
            if (IsPreProfilingEnabled() && !DisableOnNewDocument())
            {
                _wsCmdMgr.SnapConnect();
                if(!_wsCmdMgr._bOIAHandled)
                    _wsCmdMgr.WorkSiteFileNew();
            }
            ComRelease(doc);
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }
        /// <summary>
        /// Reads the DisableOnNewDocument switch. Only "Y" or "y" counts as true, so a value such
        /// as "yes" reads as false.
        /// </summary>
        protected virtual bool DisableOnNewDocument()
        {
            bool DisableOnNewDocumentValue = false;
            bool Current_User = true;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word"))
            {
               if (key != null)
               {
                  string DisableOnNewDocumentKeyValue = key.GetValue("DisableOnNewDocument", "N") as String;
                  // When the user key exists, its value defaults to "N" and so is normally
                  // non-empty. That makes the user setting win and skips the machine key. The
                  // machine key is consulted only when the user key is missing, or when the value
                  // is not a string or is blank.
                  if (DisableOnNewDocumentKeyValue.Length > 0)
                  {
                     Current_User = false;
                  }
                  if ((DisableOnNewDocumentKeyValue == "Y") || (DisableOnNewDocumentKeyValue == "y"))
                  {
                     DisableOnNewDocumentValue = true;
                  }
               }
            }

            if (Current_User)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word", false))
                {
                    if (key != null)
                    {
                        string DisableOnNewDocumentKeyValue = key.GetValue("DisableOnNewDocument", "N") as String;
                        if ((DisableOnNewDocumentKeyValue == "Y") || (DisableOnNewDocumentKeyValue == "y"))
                        {
                            DisableOnNewDocumentValue = true;
                        }
                    }
                }
            }
            return DisableOnNewDocumentValue;
        }
        //CQ#673334 Add registry key to control auto-save on close
        protected virtual string GetDisableSavePromptOnCloseExt()
        {
            bool Current_User = true;
            string DisableSavePromptOnCloseExtKeyValue = String.Empty;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\"))
            {
                if (key != null)
                {
                    DisableSavePromptOnCloseExtKeyValue = key.GetValue("DisableSavePromptOnCloseExt", "N") as String;
                    // Current_User stays true only when the user key lacks the named value.
                    // Example: the user key exists without the value, so "N" is read first and
                    // then replaced by the machine value if that key exists.
                    Current_User = key.GetValue("DisableSavePromptOnCloseExt") == null;
                }
            }

            // The machine key is read only when the current-user key does not hold the value.
            if (Current_User)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\", false))
                {
                    if (key != null)
                    {
                        DisableSavePromptOnCloseExtKeyValue = key.GetValue("DisableSavePromptOnCloseExt", "N") as String;
                    }
                }
            }
            return DisableSavePromptOnCloseExtKeyValue;
        }
        /// <summary>
        /// Reads the PreProfile switch with the same precedence as DisableOnNewDocument: a present
        /// user key normally decides, otherwise the machine key does, and only "Y" or "y" enables
        /// it.
        /// </summary>
        protected virtual bool IsPreProfilingEnabled()
        {
            bool PreProfilingValue = false;
            bool Current_User = true;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word"))
            {
               if (key != null)
               {
                  string PreProfilingKeyValue = key.GetValue("PreProfile", "N") as String;
                  if (PreProfilingKeyValue.Length > 0)
                  {
                     Current_User = false;
                  }
                  if ((PreProfilingKeyValue == "Y") || (PreProfilingKeyValue == "y"))
                  {
                     PreProfilingValue = true;
                  }
               }
            }

            if (Current_User)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\Integration\\Preprofiling\\Word", false))
                {
                    if (key != null)
                    {
                        string PreProfilingKeyValue = key.GetValue("PreProfile", "N") as String;
                        if ((PreProfilingKeyValue == "Y") || (PreProfilingKeyValue == "y"))
                        {
                            PreProfilingValue = true;
                        }
                    }
                }
            }
            return PreProfilingValue;
        }
        /// <summary>
        /// Both activation and deactivation set _bUpdateMenu, which marks the menu as needing a
        /// refresh. The window and document arguments are then released.
        /// </summary>
        public virtual void WindowActivate(_Document doc, Microsoft.Office.Interop.Word.Window wn)
        {
            _wsCmdMgr?.EnterOfficeEventHandling();
            if (!_bUpdateMenu)
            {
                _bUpdateMenu = true;
            }

            ComRelease(doc);
            ComRelease(wn);
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }
        public virtual void WindowDeactivate(_Document doc, Microsoft.Office.Interop.Word.Window wn)
        {
            _wsCmdMgr?.EnterOfficeEventHandling();
            _bUpdateMenu = true;
            ComRelease(doc);
            ComRelease(wn);
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }
        /// <summary>
        /// These selection and click handlers do no work of their own. They keep the enter/leave
        /// bracket and release the Selection wrapper Word passed in, and they leave Cancel
        /// unchanged.
        /// </summary>
        public virtual void WindowSelectionChange(Selection sel)
        {
            _wsCmdMgr?.EnterOfficeEventHandling();
            ComRelease(sel);
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }
        public virtual void WindowBeforeRightClick(Selection sel, ref bool Cancel)
        {
            _wsCmdMgr?.EnterOfficeEventHandling();
            ComRelease(sel);
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }
        public virtual void WindowBeforeDoubleClick(Selection sel, ref bool Cancel)
        {
            _wsCmdMgr?.EnterOfficeEventHandling();
            ComRelease(sel);
            _wsCmdMgr?.LeaveOfficeEventHandling();
        }
        /// <summary>
        /// A non-zero m_Cookie means this object is already advised, so repeated calls are ignored.
        /// Otherwise the application is cast to IConnectionPointContainer, the connection point for
        /// the given interface GUID is located, and this object is registered as the sink. The
        /// returned cookie is kept for Unadvise.
        /// </summary>
        public virtual void SetupConnection(Microsoft.Office.Interop.Word.Application app)
        {
            if (m_Cookie != 0)
                return;

            m_wdApp = app;
        	//Advise for word application events
        	System.Guid guid = new System.Guid("{00020A01-0000-0000-C000-000000000046}");
        	System.Runtime.InteropServices.ComTypes.IConnectionPointContainer oIConnectionPointContainer;
        	oIConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wdApp;
        	oIConnectionPointContainer.FindConnectionPoint(ref guid, out m_oConnectionPoint);
        	m_oConnectionPoint.Advise(this, out m_Cookie);

            
        }
        /// <summary>
        /// Unregisters the sink using the stored cookie and releases the connection point. m_Cookie
        /// is reset to 0 so that SetupConnection can advise again later.
        /// </summary>
        public virtual void RemoveConnection()
        {
            if (m_Cookie == 0)
                return;
            m_oConnectionPoint.Unadvise(m_Cookie);
            ComRelease(m_oConnectionPoint);
            m_oConnectionPoint = null;
            m_Cookie = 0;
        }

        //When a COM object is passed to a method,  an RCW(Runtime Callable Wrapper) object will 
        //have been created at this layer, which holds a reference. This reference is created by 
        //the RCW() layer. 
        //Only way to get that object to be destroyed by RCW is to unreference it, means: I want my
        //RCW object to get destroyed. We use this function to do it
        //You basically call Marshal.FinalReleaseComObject if you don't need the COM object. 
        //This will decrement the RCW reference count to zero 
        //and it drops the reference and leads to garbage collection and finalization of your COM object.
        //Applications can help guarantee release of RCWs occurs by setting any variables that reference them to
        //null and calling ReleaseComObject.
        internal virtual void ComRelease(Object o)
        {
            // ReleaseComObject lowers the wrapper's reference count by one. It throws
            // ArgumentException for objects that are not COM wrappers, and this method swallows
            // that and any other failure.
            try
            {
                if (o != null)
                {
                    Marshal.ReleaseComObject(o);
                }
            }
            catch
            {
            }
            finally
            {
                o = null;
            }
        }
        public virtual void Dispose()
        {
            RemoveConnection();
        }
        /// <summary>
        /// Pushes the current options into _miscUtils and installs the cost-recovery module when
        /// that feature is enabled. It then snap-connects once if a document opened before startup
        /// belongs to the store. The break keeps SnapConnect to a single call even when several
        /// open documents qualify.
        /// </summary>
        internal virtual void OnStartupComplete()
        {
            _miscUtils.SetWSOptions(_wsCmdMgr.GetWSOptions());
            if (_miscUtils.IsCostRecoveryEnabled())
                _miscUtils.InstallCostRecoveryModule();

            // DocumentOpenCalled check was added for bug 485186 - Suppress snap connect if opened by another instance of Word due to MS eDiscovery - sequenced before NewDocument/WindowActivate (which is the same as Document open)
            if (DocumentOpenCalled)
            {
#pragma warning disable 618
                foreach (Microsoft.Office.Interop.Word._Document doc in m_wdApp.Documents)
#pragma warning restore 618
                {
                    if (_fileUtil.IsWorkSiteDocument(doc.FullName))
                    {
                        _wsCmdMgr.SnapConnect();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Marks every template, including Normal, as saved so that Word does not prompt to save
        /// them on exit. It pushes the options into _miscUtils a final time, then drops the
        /// references to the command manager and the application.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            foreach (Microsoft.Office.Interop.Word.Template tmp in m_wdApp.Templates)
            {
                if (!tmp.Saved)
                {
                    tmp.Saved = true;
                }
            }

            m_wdApp.NormalTemplate.Saved = true;
            _miscUtils.SetWSOptions(_wsCmdMgr.GetWSOptions());
            _wsCmdMgr = null;
            m_wdApp = null;
        }
        /// <summary>
        /// Writes a copy of the document to newFileName and returns true only if no exception
        /// escapes. COM errors and all other errors are logged and shown to the user, and false is
        /// returned. A non-Document argument raises ArgumentNullException, which lands in the
        /// general handler.
        /// </summary>
        internal virtual bool SaveDocumentCopyAs(object objDocument, string newFileName)
        {
            bool retVal = false;
            try
            {
                Microsoft.Office.Interop.Word.Document doc = objDocument as Microsoft.Office.Interop.Word.Document;
                if (doc == null)
                {
                    throw new ArgumentNullException();
                }
                // A saved, non-empty document that has a path can be copied from its stored form.
                // Unsaved, pathless or empty documents take the IPersistFile route in the else
                // branch.
                if ((doc.Saved == true) && (string.IsNullOrEmpty(doc.Path) == false) && (IsDocEmpty(doc) == false))
                {
                    string DocumentFullName = doc.FullName;
                    // A web-hosted document has a URL rather than a file path, so File.Copy cannot
                    // read it. Its content is written through IPersistFile instead.
                    if (!string.IsNullOrEmpty(DocumentFullName) && (DocumentFullName.ToLower().StartsWith("https:") || DocumentFullName.ToLower().StartsWith("http:")))
                    {
                        System.Runtime.InteropServices.ComTypes.IPersistFile persFiler = doc as System.Runtime.InteropServices.ComTypes.IPersistFile;
                        if (persFiler != null)
                        {
                            // Passing false as the second argument to IPersistFile.Save means Word
                            // keeps its current file name instead of switching to the copy.
                            persFiler.Save(newFileName, false);
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Copy(doc.FullName, newFileName, true);
                            // Setting the attributes to Normal clears any read-only flag that
                            // File.Copy carried over from the source.
                            File.SetAttributes(newFileName, FileAttributes.Normal);
                        }
                        catch (Exception exCopy)
                        {
                            LogHelper.Error("Error create a file copy doc.FullName=" + doc.FullName);
                            LogHelper.PublishException(ExceptionType.INFO, exCopy, "SaveDocumentAsCopy");
                            throw;
                        }
                    }
                }
                else
                {
                    try
                    {
                        System.Runtime.InteropServices.ComTypes.IPersistFile pFile = doc as System.Runtime.InteropServices.ComTypes.IPersistFile;
                        if (pFile == null)
                        {
                            // Throwing here sends a document without IPersistFile to the same
                            // fallback as a failed Save. That fallback saves the document in place
                            // first and then copies the file from disk.
                            throw new Exception();
                        }
                        pFile.Save(newFileName, false);
                    }
                    catch
                    {
                        doc.Save();
                        File.Copy(doc.FullName, newFileName, true);
                        File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                }
                retVal = true;
            }
            catch (COMException comEx)
            {
                LogHelper.PublishException(ExceptionType.INFO,comEx, "SaveDocumentAsCopy");
                using (new EnableThemingInScope(true)) //Bug 1680136
                {
                    WSMessageBox.Show(comEx.Message, comEx.GetType() + Environment.NewLine + comEx.Message, "SaveDocumentAsCopy");
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.INFO,ex, "SaveDocumentAsCopy");
                using (new EnableThemingInScope(true)) //Bug 1680136
                {
                    WSMessageBox.Show(ex.GetType() + Environment.NewLine + ex.Message,  "SaveDocumentAsCopy");
                }
            }
            return retVal;
        }
        /// <summary>
        /// Turns screen updating back on and marks the templates as saved, so that menu changes do
        /// not leave Word prompting to save templates.
        /// </summary>
        protected virtual void ConnectWord_ApplicationMenuPostChange()
        {
            if (m_wdApp != null)
            {
                m_wdApp.ScreenUpdating = true;
                foreach (Microsoft.Office.Interop.Word.Template tmp in m_wdApp.Templates)
                {
                    if (!tmp.Saved)
                    {
                        tmp.Saved = true;
                    }
                }
                m_wdApp.NormalTemplate.Saved = true;
            }
        }
        /// <summary>
        /// Turns screen updating back on after an add-in command button has run.
        /// </summary>
        protected virtual void ConnectWord_CommandButtonClick(object sender, ref WorkSiteCommandExecuteCallback e)
        {
            if (m_wdApp != null)
            {
                m_wdApp.ScreenUpdating = true;
            }
        }
        /// <summary>
        /// Treats a name without a directory separator as new. Word's unsaved names, such as
        /// "Document1", have none. A path is not new when it is a stored document; otherwise it is
        /// new unless MiscUtils.IsCoauthoredFile reports it as co-authored. Example:
        /// "C:\\a\\b.docx", not stored and not co-authored, gives true.
        /// </summary>
        protected virtual bool IsDocumentNew(string strFileName)
        {
            LogHelper.Debug("IsDocumentNew 01");
            bool bIsNew = false;

            if (strFileName.IndexOf(Path.DirectorySeparatorChar) >= 0)
            {
                if (_fileUtil.IsWorkSiteDocument(strFileName))
                {
                    bIsNew = false;
                }
                else
                {
                    LogHelper.Debug("IsDocumentNew check coauthering");
                    bIsNew = !MiscUtils.IsCoauthoredFile(strFileName);
                }
            }
            else
            {
                bIsNew = true;
            }

            LogHelper.Debug("IsDocumentNew returns " + bIsNew.ToString());
            return bIsNew;
        }
        /// <summary>
        /// Decides how a closing document is handled and always returns true; its outcome is
        /// carried in the ref flags. A new document that is already saved can close. A dirty new
        /// document in Portable or LocalMachine mode is left for Word to save locally, with Cancel
        /// false. Every other case goes through SaveDirtyDocuments.
        /// </summary>
        protected virtual bool ActiveModeFileCloseHelper(ref bool CanWordClose, ref bool IsDocSaved, ref _Document Doc, ref bool Cancel)
        {
            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }

            string fullName = Doc.FullName;

            LogHelper.Debug(string.Format("Word::ActiveModeFileCloseHelper: - document Name: {0}", fullName));
            if (IsDocumentNew(fullName))
            {
                if (Doc.Saved == true)
                {
                    CanWordClose = true;
                    IsDocSaved = true;
                    LogHelper.Debug("Word::ActiveModeFileCloseHelper: document is new and Doc.Saved to true");
                }
                else
                {
                    IsDocSaved = false;
                    if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.Portable || _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.LocalMachine)
                    {
                        Cancel = false;
                        LogHelper.Debug("Word::ActiveModeFileCloseHelper: - Locally Save the dirty document because weldaVo or Portable is not running.");
                        LogHelper.Debug("Local or Unknown mode");
                        {
                            return true;
                        }
                    }
                    else
                    {
                        LogHelper.Debug("Word::ActiveModeFileCloseHelper: - Save the new document to weldaVo");
                        SaveDirtyDocuments(ref CanWordClose, ref IsDocSaved, ref Doc, ref Cancel);
                    }
                }
            }
            else
            {
                LogHelper.Debug("Word::ActiveModeFileCloseHelper - Document is not new - Save if the document is dirty");
                //'Not a new Doc, Save dirty document prompt user first
                SaveDirtyDocuments(ref CanWordClose, ref IsDocSaved, ref Doc, ref Cancel);
            }
            return true;
        }
        /// <summary>
        /// Prompts for and performs the save on close, then requests the close from the command
        /// manager. CanWordClose and bSavedDoc report the outcome to the caller. The document is
        /// activated first, and if Word cannot make it the active document the close is cancelled.
        /// Exceptions raised while activating are ignored.
        /// </summary>
        protected virtual void SaveDirtyDocuments(ref bool CanWordClose, ref bool bSavedDoc, ref _Document Doc, ref bool Cancel)
        {
            bool bAutoVersioningHandled = false;

            string strFullName = Doc.FullName;

            LogHelper.Debug(string.Format("Word::SaveDirtyDocuments: - document Name before save: {0}, is Document Saved: {1}", strFullName, Doc.Saved));

            try
            {
                //At this point Word does not allow to save and keep the document opened
                //Bug 994899 Word hangs when try to close a dirty document, only the opened document is activated
                Doc.Application.Activate();
                Doc.Activate();
                if (m_wdApp.ActiveDocument != Doc)
                {
                    LogHelper.Debug("*** The document window cannot be activated");
                    CanWordClose = false;
                    bSavedDoc = false;
                    Cancel = true;
                    return;
                }
            }
            catch
            {
            }

            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }

            // Only a dirty document gets the save prompt. An already-saved document goes straight
            // to auto-versioning in the else branch.
            if (Doc.Saved == false)
            {
                LogHelper.Debug("SaveDirtyDocuments::Before Prompt Document Name " + Doc.Name);
                DialogResult dlgResult = _miscUtils.WantToSaveThis(Doc.Name, (IsAutoRecoveryTurnedOn()) ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
                if (dlgResult == DialogResult.OK || dlgResult == DialogResult.Yes) //prompt
                {
                    LogHelper.Debug("User has selected YES in the save prompt");
                    //Bug 1280774: In checked-out-with-autoversion scenario, this call will make Save Dialog come up again though we should not
                    //because we do the AV later in this function.  So just modify the FileSaveOnClose method.
                    FileSaveOnClose(Doc, ref Cancel);

                    LogHelper.Debug(string.Format("Word::SaveDirtyDocuments - After FileSaveOnClose, - document Name:{0}, is document saved:{1}", Doc.Name, Doc.Saved));

                    // If the save did not complete, for example because the user backed out, the
                    // close is refused and the remaining steps are skipped.
                    if (Doc.Saved == false)
                    {
                        CanWordClose = false;
                        bSavedDoc = false;
                        return;
                    }

                    CanWordClose = true;
                    bSavedDoc = true;

                    //this is needed to close native odma file as wordpostit.dll only handles vdoc
                    bool bSavedAs = false;
                    // A change of full name, compared without regard to case, means the document
                    // was saved under a new name. That flag is passed on to
                    // RequestCloseBasedOnDocStatus.
                    if (String.Compare(strFullName, Doc.FullName, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        bSavedAs = true;
                    }

                    // When the save produced a new version record, the original name is closed
                    // through RequestClose and counts as versioned. Otherwise HandleAutoVersioning
                    // decides, and a failure there refuses the close.
                    if (_fileUtil.NewVersionRecord(Doc.FullName, strFullName))
                    {
                        LogHelper.Debug(string.Format("NewVersionRecord fullName: {0}",Doc.FullName));
                        _wsCmdMgr.RequestClose(strFullName, (Doc.ReadOnly || _fileUtil.IsReadOnly(strFullName)), true, false, false, true, false);
                        bAutoVersioningHandled = true;
                    }
                    else
                    {
                        //Bug 1280774: In checked-out-with-autoversion scenario, FileSaveOnClose does not do AV.
                        LogHelper.Debug("Word::SaveDirtyDocuments - Handle Auto versioning");
                        bAutoVersioningHandled = _wsCmdMgr.HandleAutoVersioning(Doc, strFullName, ref Cancel);
                        LogHelper.Debug(string.Format("Word::SaveDirtyDocuments:  - is AutoVersioning Succeeded: {0}", bAutoVersioningHandled));
                    }
                    if (bAutoVersioningHandled)
                    {
                        RequestCloseBasedOnDocStatus(Doc, bSavedAs, false);
                    }
                    else
                    {
                        CanWordClose = false;
                        bSavedDoc = false;
                    }
                }
                else if (dlgResult == DialogResult.No) // No
                {
                    LogHelper.Debug("User has selected NO in the first save prompt 'Do you want to save the changes?");
                    CanWordClose = true;
                    // Declining the save still lets Word close. bSavedDoc is false only when an
                    // auto-recovered copy of the document exists.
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
                else if (dlgResult == DialogResult.Cancel)
                {
                    // Cancel refuses the close. Dialog results other than OK, Yes, No and Cancel
                    // leave every flag unchanged.
                    LogHelper.Debug("Word::SaveDirtyDocuments:- User has Cancelled the save");
                    CanWordClose = false;
                    bSavedDoc = false;
                    Cancel = true;
                }//User has cancelled the operation
            }
            else // document is already saved, no prompt
            {
                LogHelper.Debug("Word::SaveDirtyDocuments - The document is already saved. Handle Auto versioning");
                CanWordClose = true;
                bSavedDoc = true;

                bAutoVersioningHandled = _wsCmdMgr.HandleAutoVersioning(Doc, strFullName, ref Cancel);
		        LogHelper.Debug(string.Format("Word::SaveDirtyDocuments:- Is AutoVersioning Succeeded: {0}", bAutoVersioningHandled));

                if (bAutoVersioningHandled)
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
        /// Returns false here, so WantToSaveThis receives null instead of the auto-recovery prompt
        /// text unless an override returns true.
        /// </summary>
        protected virtual bool IsAutoRecoveryTurnedOn()
        {
            return false;
        }
        /// <summary>
        /// Wraps the document in a WSFile and acts on EnableSaveActiveDocument. A result of 0
        /// checks it into the store as a new document. A result of -1 warns the user and sets
        /// Cancel. Any other value leaves Cancel false and saves nothing.
        /// </summary>
        protected virtual void FileSaveOnClose(_Document Document, ref bool Cancel)
        {
            if (_miscUtils == null)
            {
                _miscUtils = _wsCmdMgr.GetMiscUtils();
            }
            WSFile wsFile = new WSFile();

            wsFile.FullName = Document.FullName;
            wsFile.ReadOnly = Document.ReadOnly;
            wsFile.Object = Document;

            Cancel = false;

            //CQ#673334 Add registry key to control auto-save on close
            int iActDocSave = EnableSaveActiveDocument(Document);
            if (iActDocSave == 0)
            {
                bool IsMoved = false;
                LogHelper.Debug(string.Format("Save {0} as a new document to WorkSite", Document.FullName));
                _wsCmdMgr.SaveToWorkSiteOnClose(wsFile, EnumCheckinDisposition.CHECKIN_NEW_DOCUMENT, EnumCheckinOption.CHECKIN_SAVE, null, -1, ref IsMoved, ref Cancel);
            }
            else if (iActDocSave == -1)
            {
                MessageBox.Show(LocalizableResources.IDS_FILE_CLOSE_WARNING, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Cancel = true;
                LogHelper.Debug(string.Format("Failed to save {0}, set Cancel flag to true", Document.FullName));
            }
        }
    }
}
