/*
 * Implements the document-close, auto-versioning, pending-close, print and command-bar handling of
 * WSCommandManager. HandleAutoVersioning fills in the shared _wsFileCloseHandler and passes it
 * through the extensibility hooks: before auto-versioning, before getting the check-in path, then
 * after the path on cancel or on OK. It then saves the document under the chosen name and executes
 * the check-in. AddFileToPendingCloseList and RemoveCloseRequest share m_objPendingDocsHash and
 * m_objPendingDocs under _pendingLock. Both stop _startTimer on entry and restart it only when
 * entries remain. Handlers looked up in _wsEvents by WorkSite id are created through
 * _miscUtils.CreateInstance and run between FirePreCommandExecute and FirePostCommandExecute.
 */
using Microsoft.Office.Core;
using System;
using System.IO;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections;
using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Reflection;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Returns true when no auto-versioning applies, when no close handler exists, when no new
        /// file was chosen, or when the check-in succeeded. Returns false when an extension or the
        /// user cancels, or when the path step or Execute fails. Cancel is reset to false before
        /// each stage, so it reflects only the latest stage.
        /// </summary>
        internal virtual bool HandleAutoVersioning(object objDocumentBeingClosed, String strDocumentBeingClosed, ref bool Cancel)
        {
            if (LogHelper.IsDebugEnabled)
                LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #1", _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));

            // Initialisation is attempted once; the flag stops a retry on later closes even if
            // InitFileCloseHandler left the handler null.
            if (_wsFileCloseHandler == null && !_bInitlizeFileCloseHandler)
            {
                InitFileCloseHandler();
                _bInitlizeFileCloseHandler = true;
            }

            bool bAutoVersioningHandled = true;
            // Only the value 1 enables the auto-versioning branch below.
            int nPreserveOldVersion = _miscUtils.GetPreserveOldVersionInfo();
            String strDebug = "HandleAutoVersioning";
            if (LogHelper.IsDebugEnabled)
            {
                strDebug += " - PreserveOldVersion: " + nPreserveOldVersion;
                strDebug += " - Application mode(0 - Online, 1 - Portable, 2 - Local, 3 - Intermediate, 4 - Mobile) : " + _enumApplicationMode;
                strDebug += " - Document name to be closed : " + strDocumentBeingClosed;
                strDebug += " - Continue if both the names are same";
                strDebug += " - Document activeness : " + _applicationHelper.IsActiveDocument(objDocumentBeingClosed);
                LogHelper.Debug(strDebug);
            }

            // The branch runs only in Portable mode, for a WorkSite document whose path matches
            // the open document's full name case-insensitively, and whose modified state is
            // exactly 1.
            if (nPreserveOldVersion == 1
                && _fileUtil.IsWorkSiteFileModified(strDocumentBeingClosed) != 0
                && _enumApplicationMode == EnumApplicationMode.Portable
                && String.Compare(strDocumentBeingClosed, _applicationHelper.GetFileFullName(objDocumentBeingClosed), true) == 0
                && _fileUtil.IsWorkSiteDocument(strDocumentBeingClosed)
                && _fileUtil.IsWorkSiteFileModified(strDocumentBeingClosed) == 1)
            {
                Cancel = false;
                String suggestedPath = strDocumentBeingClosed;
                // An extension can veto by setting Cancel, or redirect by changing suggestedPath;
                // only a null, empty or unchanged path continues, and any other path falls through
                // and returns true with no check-in.
                GetWSExtensibility().FireDocumentBeforeAutoVersioning(objDocumentBeingClosed, GetWSOptions(), g_GlobalCache, ref suggestedPath, ref Cancel);

                if (Cancel)
                {
                    LogHelper.Debug("Cancelled after FireDocumentBeforeAutoVersioning");
                    return false;
                }
                if (String.IsNullOrEmpty(suggestedPath) || String.Compare(suggestedPath, strDocumentBeingClosed, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Without a close handler the close goes ahead as if auto-versioning had been
                    // handled.
                    if (_wsFileCloseHandler == null)
                    {
                        LogHelper.Debug("_wsFileCloseHandler == null");
                        return bAutoVersioningHandled;
                    }
                    WSFile wsFile = new WSFile();
                    wsFile.FullName = strDocumentBeingClosed;
                    wsFile.UndoCheckout = true;

                    // nSaveas starts at -1 until GetDocumentSaveAsTypes fills it with the
                    // document's current save-as index.
                    int nSaveas = -1;
                    String strNewFileType = null;
                    bool bEdableNativeTypes = true;
                    string[] sNativeExtensions = null;

                    // The handler is shared between closes, so each input property is reset here;
                    // WSNewFile set to null lets the later null check tell whether the path step
                    // produced a new file.
                    _wsFileCloseHandler.ActiveFile = wsFile;
                    _wsFileCloseHandler.AttemptFileOperation = EnumAttemptFileOperation.None;
                    _wsFileCloseHandler.WSCache = g_GlobalCache;
                    _wsFileCloseHandler.ApplicationMode = _enumApplicationMode;
                    _wsFileCloseHandler.WSOptions = _wsOptions;
                    _wsFileCloseHandler.ApplicationObject = applicationObject;
                    _wsFileCloseHandler.ApplicationName = _applicationHelper.GetApplicationName();
                    _wsFileCloseHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    _wsFileCloseHandler.ApplicationMode = _enumApplicationMode;
                    _wsFileCloseHandler.StatusChanged = false;
                    _wsFileCloseHandler.FileSaveDisposition = EnumCheckinDisposition.None;
                    _wsFileCloseHandler.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(strDocumentBeingClosed, ref sNativeExtensions, ref nSaveas, ref bEdableNativeTypes);
                    _wsFileCloseHandler.NativeSaveAsTypeIndex = nSaveas;
                    _wsFileCloseHandler.EnableNativeSaveAsTypeSelection = bEdableNativeTypes;
                    _wsFileCloseHandler.IsOperatingInOffice2007OrLater = true;
                    _wsFileCloseHandler.NativeSaveAsTypeExtensions = sNativeExtensions;
                    // Keeps the index from before the path step, because NativeSaveAsTypeIndex is
                    // read back afterwards as the chosen type.
                    _wsFileCloseHandler.OriginalNativeSaveAsTypeIndex = nSaveas;
                    _wsFileCloseHandler.WSNewFile = null;

                    Cancel = false;
                    // The handler is passed as its base interface so an extension may swap the
                    // object; the cast back with "as" yields null if the replacement does not
                    // implement IWSFileCloseHandler.
                    IWSBaseInterface ICheckinDoc = _wsFileCloseHandler;
                    GetWSExtensibility().FireCommandPreGetFileCheckinPath(ICheckinDoc);
                    _wsFileCloseHandler = ICheckinDoc as IWSFileCloseHandler;
                    if (LogHelper.IsDebugEnabled)
                        LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #2", _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
                    // The switch manager is suspended only for the duration of the path selection
                    // and resumed straight after it.
                    WSApplication.GetWSApplication().SuspendSwitchManager();
                    bAutoVersioningHandled = _wsFileCloseHandler.GetFilePathForCheckin(ref Cancel);
                    WSApplication.GetWSApplication().ResumeSwitchManager();
                    if (LogHelper.IsDebugEnabled)
                        LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #3", _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
                    // On user cancel only the OnCancel hook fires, and the close is reported as
                    // not handled.
                    if (Cancel)
                    {
                        ICheckinDoc = _wsFileCloseHandler;
                        GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(ICheckinDoc);
                        _wsFileCloseHandler = ICheckinDoc as IWSFileCloseHandler;
                        LogHelper.Debug("Cancel2 == true");
                        return false;
                    }
                    // A failed path step without a cancel returns false without firing either
                    // post-path hook.
                    if (!bAutoVersioningHandled)
                    {
                        LogHelper.Debug("bAutoVersioningHandled is 0");
                        return bAutoVersioningHandled;
                    }

                    ICheckinDoc = _wsFileCloseHandler;
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(ICheckinDoc);
                    _wsFileCloseHandler = ICheckinDoc as IWSFileCloseHandler;

                    UpdateGlobalCache(g_GlobalCache);
                    if (LogHelper.IsDebugEnabled)
                        LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #4", _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
                    // A status change triggers a UI refresh, then the flag is cleared so the next
                    // close starts from false.
                    if (_wsFileCloseHandler.StatusChanged)
                    {
                        LogHelper.Debug("file close handler status changed");
                    }
                    if (_wsFileCloseHandler.StatusChanged)
                    {
                        OnStartUpdateUI();
                    }
                    _wsFileCloseHandler.StatusChanged = false;
                    EnumCheckinDisposition fileSaveDisposition = _wsFileCloseHandler.FileSaveDisposition;
                    nSaveas = _wsFileCloseHandler.NativeSaveAsTypeIndex;
                    // Maps the chosen save-as index and the handler's native file type to the
                    // numeric type and type string used for saving below.
                    int nFileType = _applicationHelper.GetFileSaveAsType(nSaveas, _wsFileCloseHandler.NativeFileType, ref strNewFileType);
                    wsFile = (WSFile)_wsFileCloseHandler.WSNewFile;
                    // A null WSNewFile means no new file was chosen, so no save or check-in
                    // happens and the method returns true.
                    if (wsFile != null)
                    {
                        if (LogHelper.IsDebugEnabled)
                            LogHelper.Debug(string.Format("document activeness: {0}, checkpoint #5", _applicationHelper.IsActiveDocument(objDocumentBeingClosed)));
                        // Saves the open document to the new path first; the last local saved time
                        // is recorded only when the format watch reports it installed.
                        bool bFormatInstalled = SaveDocumentWatchFormatInstalled(objDocumentBeingClosed, wsFile.FullName, nFileType, strNewFileType);
                        Cancel = false;
                        String strNew = wsFile.FullName; //the file name we had suggested.
                        if (bFormatInstalled)
                        {
                            SetLastLocalSavedTime(wsFile.FullName);
                        }
                        // In this mode the new version is checked in before Execute runs the
                        // check-in or release.
                        if (_bNoZeroByteCreation)
                        {
                            _wsFileCloseHandler.CheckinNewVersion(ref Cancel);
                        }
                        FirePreCommandExecute(_wsFileCloseHandler);
                        LogHelper.Debug("check-in or release WorkSite document");
                        bAutoVersioningHandled = _wsFileCloseHandler.Execute(ref Cancel);
                        LogHelper.Debug(string.Format("operation result: {0}", bAutoVersioningHandled));
                        // The cache is refreshed from the handler's own cache after Execute,
                        // whether or not it succeeded.
                        UpdateGlobalCache(_wsFileCloseHandler.WSCache);
                        if (!bAutoVersioningHandled)
                        {
                            // Auto-versioning failed, prompt the user to take manual recovery                            
                            LogHelper.Debug(string.Format("*** auto-versioning failed, prompt the user to manual recovery"));
                            // Builds the label shown to the user, e.g. "C:\docs\1234_2.doc" gives
                            // "1234_2", then "1234v2", then "#1234v2".
                            string strDocVer = Path.GetFileNameWithoutExtension(wsFile.FullName).Replace('_', 'v').Insert(0, "#");
                            string strDesc = LocalizableResources.IDS_AUTOVERSIONING_ERROR.Replace("%1", strDocVer);
                            MessageBox.Show(strDesc, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return bAutoVersioningHandled;
                        }
                        // Execute may change the file name; if it differs case-insensitively from
                        // the saved name, the document is saved again under the new name and the
                        // saved time is recorded again.
                        if (!wsFile.FullName.ToLower().Equals(strNew.ToLower()))
                        {
                            LogHelper.Debug(string.Format("after check-in or release, document file name changed from {0} to {1}", strNew, wsFile.FullName));
                            strNew = wsFile.FullName;
                            bFormatInstalled = SaveDocumentWatchFormatInstalled(objDocumentBeingClosed, strNew, nFileType, strNewFileType);
                            if (bFormatInstalled)
                            {
                                SetLastLocalSavedTime(strNew);
                            }
                        }
                        // The post-command hook fires only on this success path, since a failed
                        // Execute has already returned.
                        FirePostCommandExecute(Cancel, _wsFileCloseHandler);
                    }
                }
            }
            strDebug = "HandleAutoVersioning";
            strDebug += " - Returns : " + bAutoVersioningHandled.ToString();
            LogHelper.Debug(strDebug);
            return bAutoVersioningHandled;
        }

        /// <summary>
        /// Queues a close request keyed by full name. The timer is stopped first so its tick cannot
        /// work on the lists while they change. InitFileCloseHandler must create _startTimer,
        /// because the timer is used straight after it.
        /// </summary>
        internal virtual void AddFileToPendingCloseList(string FileFullName, PendingDoc _pendingDoc)
        {
            LogHelper.Debug("AddFileToPendingCloseList " + FileFullName);
            if (_startTimer == null)
            {
                InitFileCloseHandler();
                _bInitlizeFileCloseHandler = true;
            }
            _startTimer.Stop();
            // A null pending document returns with the timer left stopped.
            if (_pendingDoc == null)
            {
                return;
            }
            LogHelper.Debug("AddFileToPendingCloseList lock");
            lock (_pendingLock)
            {
                // Both collections are created lazily under the lock so concurrent callers do not
                // each create one.
                if (m_objPendingDocsHash == null)
                {
                    m_objPendingDocsHash = new Hashtable();
                }
                if (m_objPendingDocs == null)
                {
                    m_objPendingDocs = new ArrayList();
                }
            }
            // Files with no name or no WorkSite profile are not queued; any existing request under
            // that name is dropped, and the timer restarts only if other entries remain.
            if (FileFullName == null || FileFullName.Length == 0 || !_fileUtil.DocumentHasProfile(FileFullName))
            {
                if (!string.IsNullOrEmpty(FileFullName))
                {
                    RemoveCloseRequest(FileFullName);
                }
                if (m_objPendingDocsHash.Count > 0)
                {
                    _startTimer.Start();
                }
                return;
            }
            LogHelper.Debug("AddFileToPendingCloseList lock");
            lock (_pendingLock)
            {
                // Duplicate names keep the first PendingDoc; the table and the list are changed
                // together so they stay in step.
                if (!m_objPendingDocsHash.Contains(FileFullName))
                {
                    m_objPendingDocsHash.Add(FileFullName, _pendingDoc);
                    m_objPendingDocs.Add(_pendingDoc);
                    LogHelper.Debug(string.Format("AddFileToPendingCloseList {0} is added to pending list ", FileFullName ?? string.Empty));
                }
                else
                {
                    LogHelper.Debug(string.Format("AddFileToPendingCloseList {0} already in the pending list ", FileFullName ?? string.Empty));
                }
            }
            // The timer is restarted after every successful lookup, including a duplicate name.
            _startTimer.Start();
        }

        /// <summary>
        /// Records a file to clean up at shutdown; empty names are ignored and duplicates are added
        /// once, with the name as both key and value. The default reason 1 only records the file.
        /// Reason 0 also marks it as a protected version and starts a 100 ms timer to request its
        /// close.
        /// </summary>
        internal virtual void AddFileToCleanupOnShutdownList(string FileFullName, int nReason = 1)
        {
            if (FileFullName == null || (FileFullName != null && FileFullName.Length == 0))
                return;
            if (m_FilesToCleanupOnClose == null)
            {
                m_FilesToCleanupOnClose = new Hashtable();
            }
            if (m_FilesToCleanupOnClose.Contains(FileFullName) == false)
            {
                m_FilesToCleanupOnClose.Add(FileFullName, FileFullName);
            }
            if (nReason == 0)
            {
                if (m_ProtectedFilesToClose == null)
                {
                    m_ProtectedFilesToClose = new Hashtable();
                }
                if (m_ProtectedFilesToClose.Contains(FileFullName) == false)
                {
                    m_ProtectedFilesToClose.Add(FileFullName, FileFullName);
                }

                //close protected versions
                if (_requestClosePVTimer == null)
                {
                    // The timer and its Tick handler are created once; later calls only reset the
                    // interval and start it again.
                    _requestClosePVTimer = new System.Windows.Forms.Timer();
                    _requestClosePVTimer.Tick += new EventHandler(_requestCloseFileTimer_Tick);
                }
                _requestClosePVTimer.Interval = 100;
                _requestClosePVTimer.Start();
            }
        }

        /// <summary>
        /// Returns true only if a request for the name was found and removed. The early returns
        /// leave _startTimer stopped; otherwise it restarts only while entries remain.
        /// </summary>
        internal virtual bool RemoveCloseRequest(string FileFullName)
        {
            LogHelper.Debug("RemoveCloseRequest for " + FileFullName);
            if (_startTimer == null)
            {
                InitFileCloseHandler();
                _bInitlizeFileCloseHandler = true;
            }
            _startTimer.Stop();
            if (m_objPendingDocsHash == null)
            {
                return false;
            }
            if (m_objPendingDocs == null)
            {
                return false;
            }
            if (FileFullName == null || FileFullName.Length == 0)
            {
                return false;
            }

            bool foundDoc = false;
            LogHelper.Debug("RemoveCloseRequest lock");
            lock (_pendingLock)
            {
                if (m_objPendingDocsHash.Contains(FileFullName))
                {
                    //Make sure that the temp PDL is deleted
                    try
                    {
                        // Derives the temporary file next to the document, e.g.
                        // "C:\docs\1234_2.doc" gives "C:\docs\1234_2.tmp"; a name without a dot
                        // makes Substring throw, which the catch absorbs, skipping the delete.
                        String strFileNameWithoutExtension = FileFullName.Substring(0, FileFullName.LastIndexOf("."));
                        String tempPdlFile = strFileNameWithoutExtension + ".tmp";
                        if (File.Exists(tempPdlFile))
                            File.Delete(tempPdlFile);
                    }
                    catch
                    {
                        //ignore the error
                    }

                    // The entry is removed from both the table and the list so the two stay in
                    // step.
                    var foundPendingDoc = m_objPendingDocsHash[FileFullName] as PendingDoc;
                    m_objPendingDocsHash.Remove(FileFullName);
                    m_objPendingDocs.Remove(foundPendingDoc);
                    foundDoc = true;
                }
            }
            // Count is read outside the lock; the timer restarts only when requests remain.
            if (m_objPendingDocsHash.Count > 0)
            {
                _startTimer.Start();
            }
            return foundDoc;
        }

        /// <summary>
        /// Runs a new local-save command each call. bEnableInvokeBuildInOp is true only while
        /// Execute runs, and an exception leaves success false. The post-command hook fires either
        /// way; the global cache is updated only on success.
        /// </summary>
        internal virtual bool ShowLocalSave(ref bool Cancel)
        {
            Cancel = false;
            WSLocalSave _localSave = new WSLocalSave();
            _localSave.ApplicationObject = applicationObject;
            _localSave.ParentWindowHandle = _miscUtils.GetHWnd();
            _localSave.ApplicationMode = _enumApplicationMode;
            _localSave.WSCache = g_GlobalCache;
            _localSave.WSOptions = _wsOptions;
            FirePreCommandExecute(_localSave);

            bool success = false;
            try //special case, handled specifically
            {
                bEnableInvokeBuildInOp = true;
                success = _localSave.Execute(ref Cancel);
            }
            catch { }
            bEnableInvokeBuildInOp = false;

            FirePostCommandExecute(Cancel, _localSave);
            if (success)
            {
                UpdateGlobalCache(_localSave.WSCache);
            }
            return success;
        }

        /// <summary>
        /// Only in Portable mode, builds a WSFile with every listed flag false and passes it to
        /// AttemptToUpdateWSFile; in other modes nothing happens.
        /// </summary>
        internal virtual void ReleaseWorkSiteDocument(string fileFullName)
        {
            LogHelper.Debug(string.Format("ReleaseWorkSiteDocument - {0}", fileFullName));
            if (_enumApplicationMode == EnumApplicationMode.Portable)
            {
                WSFile file = new WSFile();
                file.FullName = fileFullName;
                file.ReadOnly = false;
                file.UndoCheckout = false;
                file.NewVersionOrDocument = false;
                file.ForceAutoversionAfterClose = false;
                file.SyncFileModifyTime = false;
                AttemptToUpdateWSFile(ref file);
            }
        }
        internal virtual bool IsDocumentChangingNames()
        {
            return _boolDocumentChangingNames;
        }

        /// <summary>
        /// Creates a new selector from the "MailMergeDataHeaderSource" event on each call and
        /// returns false if none is registered or it has the wrong type. owner must be a Form;
        /// otherwise the cast throws and the catch shows an error and returns false. The return
        /// value is Execute's result, so true does not by itself mean FileName was set.
        /// </summary>
        internal virtual bool SelectDataHeaderSourceDocument(object owner, string strSelectionDialogCaption, ref string FileName, ref bool bReadOnly)
        {
            IWSSelectMailMergeSource _selectMergeSourceDoc = null;
            bool result = false;
            try
            {
                IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("MailMergeDataHeaderSource");
                if (wsEvent != null)
                {
                    object instance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                    if (instance is IWSSelectMailMergeSource)
                    {
                        _selectMergeSourceDoc = instance as IWSSelectMailMergeSource;
                    }
                }
                if (_selectMergeSourceDoc == null)
                {
                    return false;
                }
                else
                {
                    // Nothing runs unless at least one document is open; result then stays false.
                    if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) > 0)
                    {
                        SnapConnect();
                        //set the properties
                        Form frm = (Form)owner;
                        _selectMergeSourceDoc.ApplicationObject = applicationObject;
                        _selectMergeSourceDoc.ApplicationName = _applicationHelper.GetApplicationName();
                        _selectMergeSourceDoc.WSCache = g_GlobalCache;
                        _selectMergeSourceDoc.ParentWindowHandle = frm.Handle.ToInt32();
                        _selectMergeSourceDoc.ApplicationMode = _enumApplicationMode;
                        _selectMergeSourceDoc.FormCaption = strSelectionDialogCaption;
                        _selectMergeSourceDoc.WSOptions = _wsOptions;
                        _selectMergeSourceDoc.StatusChanged = false;
                        bool cancel = false;

                        FirePreCommandExecute(_selectMergeSourceDoc);
                        result = _selectMergeSourceDoc.Execute(ref cancel);
                        FirePostCommandExecute(cancel, _selectMergeSourceDoc);

                        // FileName and bReadOnly are changed only on success without cancel and
                        // with a selected file; the file is queued for shutdown cleanup with the
                        // default reason, so no protected-close timer starts.
                        if (result && !cancel && _selectMergeSourceDoc.SelectedFile != null)
                        {
                            IWSFile wsFile;
                            wsFile = _selectMergeSourceDoc.SelectedFile;
                            FileName = wsFile.FullName;
                            bReadOnly = _fileUtil.IsReadOnly(FileName);
                            AddFileToCleanupOnShutdownList(FileName);
                        }
                        if (_selectMergeSourceDoc.StatusChanged)
                        {
                            OnStartUpdateUI();
                            _selectMergeSourceDoc.StatusChanged = false;
                        }
                    }
                }
                return result;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.SerialAssistant, exp, string.Empty);
                string strMessage = LocalizableResources.ERROR_MAILMERGE;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage + System.Environment.NewLine, exp.GetType().ToString() + System.Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return false;
        }
        /// <summary>
        /// Creates the print handler from the "WSRecordFilePrint" event on first use and caches it
        /// in _filePrintHandler; returns whether a handler is available. An instance that is not an
        /// IWSFileHandler makes the cast throw, which is reported and leaves the handler null.
        /// </summary>
        internal virtual bool GetFilePrintHandler()
        {
            try
            {
                if (_filePrintHandler == null && !_bInitlizeFilePrintHandler)
                {
                    if (_wsEvents != null)
                    {
                        IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WSRecordFilePrint");
                        if (wsEvent != null)
                        {
                            object instance = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, false);
                            _filePrintHandler = (IWSFileHandler)instance;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.SerialAssistant, exp, string.Empty);
                string strMessage = LocalizableResources.ERROR_FILEPRINTHANDLER;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage + System.Environment.NewLine, exp.GetType().ToString() + System.Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            if (_filePrintHandler != null)
            {
                return true;
            }
            return false;
        }

        private void m_FilePrintBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            OnFilePrint(ref CancelDefault);
        }

        /// <summary>
        /// Only in Portable mode; returns true when the application's print dialog info is
        /// obtained, with the page count and CancelDefault filled in by that call.
        /// </summary>
        protected virtual bool FilePrint(string fileName, ref int nNumberOfPages, ref bool CancelDefault)
        {
            if (_enumApplicationMode != EnumApplicationMode.Portable)
                return false;

            if (_applicationHelper.GetFilePrintDialogInfo(ref nNumberOfPages, ref CancelDefault))
                return true;

            return false;
        }

        /// <summary>
        /// Hands the printed page count to the print handler through the file's FileType as text,
        /// e.g. 3 becomes "3". Returns false when no handler exists or no document is open.
        /// </summary>
        internal virtual bool FilePrintOut(string FileName, int printedPages)
        {
            bool Success = false;
            try
            {
                if (GetFilePrintHandler() == false)
                {
                    return Success;
                }

                if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT) > 0)
                {
                    WSFile wsFile = new WSFile();
                    wsFile.FullName = FileName;
                    wsFile.FileType = printedPages.ToString();

                    _filePrintHandler.ApplicationObject = applicationObject;
                    _filePrintHandler.ApplicationName = _applicationHelper.GetApplicationName();
                    _filePrintHandler.WSCache = g_GlobalCache;
                    _filePrintHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                    _filePrintHandler.ApplicationMode = _enumApplicationMode;
                    _filePrintHandler.ActiveFile = wsFile;
                    _filePrintHandler.WSOptions = _wsOptions;
                    _filePrintHandler.StatusChanged = false; ;

                    bool cancel = false;
                    FirePreCommandExecute(_filePrintHandler);
                    Success = _filePrintHandler.Execute(ref cancel);
                    FirePostCommandExecute(cancel, _filePrintHandler);

                    if (_filePrintHandler.StatusChanged)
                    {
                        OnStartUpdateUI();
                        _filePrintHandler.StatusChanged = false;
                    }
                }
                return Success;
            }
            catch (Exception exp)
            {
                LogHelper.PublishException(ExceptionType.SerialAssistant, exp, string.Empty);
                // The message names the handler, which is non-null here because the earlier check
                // returned when it was missing.
                string strMessage = LocalizableResources.ERROR_FILEHANDLER.Replace("%1", _filePrintHandler.Name);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage + System.Environment.NewLine, exp.GetType().ToString() + System.Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true for a WorkSite document outside another container. When not in Portable
        /// mode and prompting is requested, SnapConnect is tried and false is returned unless the
        /// mode becomes Portable. Without prompting, the mode is not checked. boolContinuePrinting_
        /// is set to true on every path.
        /// </summary>
        internal virtual bool IsHandlePrintJobRequired(Object doc, bool boolPromptIfNotConnected_, ref bool boolContinuePrinting_)
        {
            bool boolRetVal = false;
            boolContinuePrinting_ = true;
            if (doc == null)
            {
                return boolRetVal;
            }
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                return boolRetVal;
            }
            string strFullName = _applicationHelper.GetDocumentFullNameFromObject(doc);
            if (_fileUtil.IsWorkSiteDocument(strFullName))
            {
                if (_enumApplicationMode != EnumApplicationMode.Portable)
                {
                    if (boolPromptIfNotConnected_)
                    {
                        SnapConnect();
                        if (_enumApplicationMode != EnumApplicationMode.Portable)
                        {
                            return boolRetVal;
                        }
                    }
                }
                boolRetVal = true;
            }
            return boolRetVal;
        }
        /// <summary>
        /// Does nothing under the ribbon. Groups with a toolbar id and no IdMso only have their
        /// toolbar visibility set, hidden inside another container; other groups go through
        /// UpdateCommandGroup. The loop stops at the first group for which it returns null.
        /// </summary>
        internal virtual void UpdateCommandbarGroups(CommandBarPopup cmdBar, WSCommandGroups wsGroups)
        {
            if (wsGroups == null)
            {
                return;
            }
            if (_applicationHelper.IsRibbonControl())
            {
                return;
            }
            bool boolInsideOtherContainer = _applicationHelper.IsOperatingInsideOtherContainer();
            for (int nIndex = 0; nIndex < wsGroups.Count; nIndex++)
            {
                WSCommandGroup wsGroup = (WSCommandGroup)wsGroups.ItemByIndex(nIndex);
                if (wsGroup.CommandbarId != null && wsGroup.IdMso == null)
                {
                    CommandBar _CommandBar;
                    _CommandBar = _cmdBarHelper.GetCommandBar(wsGroup.CommandbarId);
                    _CommandBar.Visible = !boolInsideOtherContainer;
                }
                else
                {
                    CommandBarControl _CommandBar = UpdateCommandGroup(cmdBar, wsGroup);
                    if (_CommandBar == null)
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Recurses back into UpdateCommandbarGroups for nested groups, so a group tree is walked
        /// depth-first; a group with an Id and no IdMso only has its visibility set and its
        /// subgroups are not visited.
        /// </summary>
        protected virtual CommandBarControl UpdateCommandGroup(CommandBarPopup cmdBar, WSCommandGroup wsGroup)
        {
            if (_applicationHelper.IsRibbonControl())
            {
                return null;
            }
            bool boolInsideOtherContainer = _applicationHelper.IsOperatingInsideOtherContainer();
            CommandBarPopup cmdPopupBar = _cmdBarHelper.GetorCreateCommandBar(cmdBar, wsGroup, true);
            if (cmdPopupBar != null)
            {
                if (wsGroup.Id != null && wsGroup.IdMso == null)
                {
                    cmdPopupBar.Visible = !boolInsideOtherContainer;
                }
                else
                {
                    WSCommandGroups wsGroups = (WSCommandGroups)wsGroup.WSCommandGroups;
                    if (wsGroups != null)
                    {
                        UpdateCommandbarGroups(cmdPopupBar, wsGroups);
                    }
                }
            }
            return cmdPopupBar;
        }
        internal virtual void OnRibbonLoaded(Microsoft.Office.Core.IRibbonUI ribbon)
        {
            _wsRibbon = ribbon;
        }
        /// <summary>
        /// Ribbon callback forwarding the control Id; the CancelDefault result is discarded.
        /// </summary>
        internal virtual void OnWorkSiteAction(Microsoft.Office.Core.IRibbonControl ribbonControl)
        {
            bool CancelDefault = false;
            OnWorkSiteAction(ribbonControl.Id, ref CancelDefault);
        }
        /// <summary>
        /// Unknown ids are ignored; known ones are dispatched by the event's assembly name and
        /// action.
        /// </summary>
        internal virtual void OnWorkSiteAction(string ID, ref bool CancelDefault)
        {
            IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId(ID);
            if (wsEvent == null)
            {
                return;
            }
            OnWorkSiteAction(wsEvent.AssemblyName, wsEvent.OnAction, ID, ref CancelDefault);
        }

    }
}
