/*
 * Runs the add-in's close, unlock, check-in path selection and local save-as flows, and most of
 * them end in one shared file-close handler or a check-in dialog object. FileClose and
 * OnWorkSiteFileUnlock build a WSFile and pass it to AttemptToUpdateWSFile. That method creates
 * _wsFileCloseHandler once, loads it with application state and the global cache, and runs it
 * between pre- and post-execute events. RequestClose queues files that cannot be handled right
 * away as PendingDoc entries. FileClose and AttemptToUpdateWSFile remove those entries under
 * _pendingLock, from both m_objPendingDocsHash and m_objPendingDocs, when the handler has not
 * reported the document as saved. HandleLocalFileSaveAs runs a local save-as and may then close
 * the WorkSite document it replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Com.weldaVo.Office2007.WSO2007Helper;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteO12.Patcher;
using VisioWrapper = Com.weldaVo.Office2007.WSO2007Helper.VisioWrapper;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        #region Methods - WSCommandManager.Commands
        /// <summary>
        /// Fills the check-in object with application state, shows its path dialog, and reports
        /// through the ref parameters the chosen disposition, the new target file and whether the
        /// user cancelled. It returns true only when a usable target came back; the caller's
        /// wsNewFile may then have had its name shortened.
        /// </summary>
        internal bool GetPortableDocSaveOptionBeforeCheckin(WSFile wsFile, ref EnumCheckinDisposition checkinType, ref IWSCheckinDocument wsCheckinDoc, ref int SaveAsFormat, ref string FormatID, ref WSFile wsNewFile, ref bool Cancel)
        {
            try
            {
                // Both early exits return false before anything is set on the check-in object, and
                // they leave every ref argument untouched.
                if (wsCheckinDoc == null)
                    return false;
                if (wsFile.FullName == null || wsFile.FullName.Length == 0)
                    return false;
                // The description goes on the WSFile before that file is attached as ActiveFile,
                // so the dialog sees it.
                wsFile.DefaultDescription = _applicationHelper.GetActiveDocumentDefaultDescription();
                    string[] nativeSaveAsTypeExtensions = null;
                    wsCheckinDoc.ActiveFile = wsFile;
                    wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                    wsCheckinDoc.FileSaveDisposition = checkinType;
                    int nSaveAsIndex = 0;
                    // The helper returns the fixed-format export types and fills the matching
                    // extensions and the default index through the ref arguments; the extensions
                    // are attached below.
                    wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentExportAsFixedFormatTypes(ref nativeSaveAsTypeExtensions, ref nSaveAsIndex);
                    wsCheckinDoc.NativeSaveAsTypeIndex = nSaveAsIndex;
                    wsCheckinDoc.WSCache = g_GlobalCache;
                    wsCheckinDoc.WSOptions = _wsOptions;
                    wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                    wsCheckinDoc.ApplicationObject = applicationObject;
                    wsCheckinDoc.ApplicationName = _applicationHelper.GetApplicationName();
                    wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
                    wsCheckinDoc.NativeSaveAsTypeExtensions = nativeSaveAsTypeExtensions;

                    object objActiveFile = _applicationHelper.GetActiveFile();

                    // DispatchWrapper makes COM interop marshal the active document as an
                    // IDispatch when it is handed to the check-in object.
                    DispatchWrapper dawActiveFile = new DispatchWrapper(objActiveFile);
                    wsCheckinDoc.ActiveOfficeDocObject = dawActiveFile;
                   
                    // Extensibility receives the object through its base interface and it is cast
                    // back afterwards, so later steps keep working on the same check-in object.
                    IWSBaseInterface wsBase = wsCheckinDoc;
                    GetWSExtensibility().FireCommandPreGetFileCheckinPath(wsBase);
                    wsCheckinDoc = wsBase as IWSCheckinDocument;
                    
                    // The switch manager is suspended only while the dialog runs, and the finally
                    // block resumes it even if GetFilePathForCheckin throws.
                    WSApplication.GetWSApplication().SuspendSwitchManager();
                    bool bRet;
                    try
                    {
                        bRet = wsCheckinDoc.GetFilePathForCheckin(ref Cancel);
                    }
                    finally
                    {
                        WSApplication.GetWSApplication().ResumeSwitchManager();
                    }

                    wsBase = wsCheckinDoc;
                    // Only one post event fires: the cancel event when the dialog set Cancel,
                    // otherwise the OK event.
                    if (Cancel)
                        GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(wsBase);
                    else
                        GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(wsBase);
                    wsCheckinDoc = wsBase as IWSCheckinDocument;

                    // The dialog may change the disposition, so it is copied back into the
                    // caller's checkinType before the target is checked.
                    checkinType = wsCheckinDoc.FileSaveDisposition;
                    // wsNewFile is replaced only when the dialog returned true; otherwise it keeps
                    // whatever the caller passed in, which the check below may then reject as
                    // null.
                    if (bRet)
                        wsNewFile = wsCheckinDoc.WSNewFile as WSFile;

                    //Get back from the cache it which might have been modified for the next command execute or other commands downstream.
                    UpdateGlobalCache(wsCheckinDoc.WSCache);                    

                    // Cancel, no new file object at all, or a replace, new-version or new-document
                    // disposition that came back with no target path, ends the check-in. Other
                    // dispositions go on with whatever wsNewFile holds.
                    if (Cancel || wsNewFile == null ||
                        (string.IsNullOrEmpty(wsNewFile.Path) && (checkinType == EnumCheckinDisposition.wsdReplaceDocument || 
                        checkinType == EnumCheckinDisposition.wsdCreateNewVersion || checkinType == EnumCheckinDisposition.wsdCreateNewDoc)))
                    {
                        return false;
                    }
                   
                    // The split uses the last dot, so "C:\d\a.b.docx" gives ext ".docx" and base
                    // "C:\d\a.b". A dot at position 0 fails the index > 0 test and leaves the
                    // whole name as the base.
                    int index = wsNewFile.FullName.LastIndexOf(".");
                    string ext = "";
                    string FileName = wsNewFile.FullName;
                    if (index > 0)
                    {
                        ext = wsNewFile.FullName.Substring(index);
                        FileName = wsNewFile.FullName.Substring(0, index);
                    }
                    // With a limit of L, any base longer than L keeps its first L-1 characters and
                    // gets the extension put back, so the extension itself is never cut.
                    if (FileName.Length > WSMPEXT_MAX_FILEPATH)
                    {
                        string tmpFileName = FileName.Substring(0, WSMPEXT_MAX_FILEPATH - 1); //arbitarily chosen path
                        if (tmpFileName != null && tmpFileName.Length > 0)
                            wsNewFile.FullName = tmpFileName + ext;
                    }

                    return true;
                
            }
            catch (System.Exception exp)
            {
                // Any exception is logged and shown with its type, message and full stack trace,
                // and the method then returns false.
                LogHelper.PublishException(ExceptionType.Error, exp);
                string strMsg = LocalizableResources.ERROR_SAVEOPTION;
                using (new EnableThemingInScope(true)) WSMessageBox.Show(strMsg + System.Environment.NewLine, exp.GetType().ToString() + System.Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
            }
            return false;
        }

        /// <summary>
        /// Unlocks a file by routing it through the same close handler as a normal close, with
        /// undo-checkout set and the caller's operation flags passed through.
        /// </summary>
        internal virtual bool OnWorkSiteFileUnlock(string fileName, bool NoCmdUI, EnumAttemptFileOperation enumFileOp, ref bool Cancel)
        {
            // A null or empty name is logged and rejected before any WSFile is built.
            if (string.IsNullOrEmpty(fileName))
            {
                LogHelper.Debug("file name is null");
                return false;
            }
            LogHelper.Debug(string.Format("OnWorkSiteFileUnlock - {0}", fileName));
            try
            {
                WSFile wsFile = new WSFile();
                wsFile.FullName = fileName;
                wsFile.UndoCheckout = true;
                // The read-only state is read from the file on disk and is not supplied by the
                // caller.
                wsFile.ReadOnly = _fileUtil.IsReadOnly(fileName);
                return AttemptToUpdateWSFile(ref wsFile, enumFileOp);
            }
            catch (System.Exception exp)
            {
                LogHelper.PublishException(ExceptionType.Error, exp);
                string strMsg = LocalizableResources.ERROR_DOCUNLOCK.Replace("%1", fileName);
                using (new EnableThemingInScope(true)) WSMessageBox.Show(strMsg + System.Environment.NewLine, exp.GetType().ToString() + System.Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
            }
            return false;
        }

        /// <summary>
        /// The application mode picks the path. Offline only checks the clipboard and then still
        /// goes on to the close handler. Local or unknown mode only drops the pending entry and
        /// returns early. Any other mode goes straight to the close handler.
        /// </summary>
        protected virtual void FileClose(string FileFullName, bool ReadOnly, bool bUndoCheckout, bool bNewVersionOrDocument, bool bResetClipboard, bool boolForceAutoversionAfterClose_, bool SyncFileModifyTime)
        {
            LogHelper.Debug(string.Format("FileClose starts - {0}", FileFullName));

            if (_enumApplicationMode == EnumApplicationMode.wsOffline)
            {
                if (bResetClipboard)
                {
                    // The Boolean result is ignored here; the call is made for its effect on the
                    // clipboard.
                    RequireResetClipboardOnFileClose(FileFullName);
                }
            }
            else if (_enumApplicationMode == EnumApplicationMode.wsUnknown || _enumApplicationMode == EnumApplicationMode.wsLocal)
            {
                if (m_objPendingDocsHash != null && m_objPendingDocs != null)
                {
                    LogHelper.Debug("FileClose lock");
                    // _pendingLock keeps the hash and the list in step with each other while an
                    // entry is removed from both.
                    lock (_pendingLock)
                    {
                        // Nothing is removed unless the close handler already exists and its last
                        // run did not report DocumentSaved.
                        if (_wsFileCloseHandler != null && _wsFileCloseHandler.FileStatus != EnumFileStatus.DocumentSaved)
                        {
                            if (m_objPendingDocsHash.Contains(FileFullName))
                            {
                                try
                                {
                                    // The temp file sits beside the document with ".tmp" in place
                                    // of the last extension, so "C:\w\doc.docx" maps to
                                    // "C:\w\doc.tmp". A name with no dot makes Substring throw,
                                    // the empty catch swallows it, and the pending entry is still
                                    // removed.
                                    string strTmpFile = FileFullName.Substring(0, FileFullName.LastIndexOf("."));
                                    strTmpFile = strTmpFile + ".tmp";
                                    if (System.IO.File.Exists(strTmpFile))
                                        System.IO.File.Delete(strTmpFile); //delete wsm file with tmp pf extension
                                }
                                catch
                                {

                                }
                                // The entry is looked up before it is removed from the hash,
                                // because the same PendingDoc object is needed to remove it from
                                // the list.
                                PendingDoc doc = (PendingDoc)m_objPendingDocsHash[FileFullName];

                                m_objPendingDocsHash.Remove(FileFullName);
                                m_objPendingDocs.Remove(doc);
                                LogHelper.Debug(string.Format("FileClose {0} removed from pending as application mode is wsLocal or wsUnknown", FileFullName));
                            }
                        }
                    }
                    
                }
                return;
            }

            WSFile wsFile = new WSFile();
            wsFile.FullName = FileFullName;
            wsFile.ReadOnly = ReadOnly;
            wsFile.UndoCheckout = bUndoCheckout;
            wsFile.NewVersionOrDocument = bNewVersionOrDocument;
            wsFile.ForceAutoversionAfterClose = boolForceAutoversionAfterClose_;
            wsFile.SyncFileModifyTime = SyncFileModifyTime;
            LogHelper.Debug(string.Format("FileClose ReadOnly:{0}, UndoCheckout:{1}, NewVersionOrDocument:{2} ", ReadOnly.ToString(), bUndoCheckout.ToString(), bNewVersionOrDocument.ToString()));

            // The boolean result is discarded. Failures are already logged and shown to the user
            // inside AttemptToUpdateWSFile.
            AttemptToUpdateWSFile(ref wsFile);
        }

        protected virtual bool AttemptToUpdateWSFile(ref WSFile wsFile)
        {
            // The default operation asks for check-in, the read-only state and editor notification
            // together, as one combined flags value.
            return AttemptToUpdateWSFile(ref wsFile, (EnumAttemptFileOperation.wsCheckIn | EnumAttemptFileOperation.wsGetReadOnly | EnumAttemptFileOperation.wsNotifyEditors));
        }

        protected virtual bool AttemptToUpdateWSFile(ref WSFile wsFile, EnumAttemptFileOperation enumFileOp)
        {
            try
            {
                // The close command must be registered as the "OnWSFileClose" event. The method
                // throws if that event is missing, or if an earlier call already tried to set up
                // the handler and it is still null.
                IWSEvent WSFileCloseEvent = _wsEvents.ItemByWorkSiteId("OnWSFileClose");
                if (WSFileCloseEvent == null || (_wsFileCloseHandler == null && _bInitlizeFileCloseHandler))
                {
                    throw new System.Exception(LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", "OnWSFileClose"));
                }
                // The handler is created at most once. The flag is set after InitFileCloseHandler,
                // so a handler that could not be set up makes every later call throw at the check
                // above.
                if (_wsFileCloseHandler == null && !_bInitlizeFileCloseHandler)
                {
                    InitFileCloseHandler();
                    _bInitlizeFileCloseHandler = true;
                }
                _wsFileCloseHandler.ActiveFile = wsFile;
                // The handler is reused between calls, so the new file from the previous run is
                // cleared and the check-in option is reset before each execution.
                _wsFileCloseHandler.WSNewFile = null;
                _wsFileCloseHandler.AttemptFileOperation = enumFileOp;
                string[] NativeSaveAsTypesExt = null;
                // The index starts at -1 and the selection flag starts at true.
                // GetDocumentSaveAsTypes can overwrite both through the ref arguments.
                int nSaveAsIndex = -1;
                bool EnableNativeSaveAsTypeSelection = true; 
                _wsFileCloseHandler.FileCheckinOption = EnumCheckinOption.wsCheckinCurrentVersion;

                _wsFileCloseHandler.WSCache = g_GlobalCache;
                _wsFileCloseHandler.WSOptions = _wsOptions;
                _wsFileCloseHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                _wsFileCloseHandler.ApplicationObject = applicationObject;
                _wsFileCloseHandler.ApplicationName = _applicationHelper.GetApplicationName();
                _wsFileCloseHandler.ApplicationMode = _enumApplicationMode;
                _wsFileCloseHandler.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName, ref NativeSaveAsTypesExt, ref nSaveAsIndex, ref EnableNativeSaveAsTypeSelection);
                _wsFileCloseHandler.NativeSaveAsTypeIndex = nSaveAsIndex;
                _wsFileCloseHandler.EnableNativeSaveAsTypeSelection = EnableNativeSaveAsTypeSelection;

                wsFile.DefaultDescription = _applicationHelper.GetActiveDocumentDefaultDescription();

                // The original index and the current index are both set from the helper's value,
                // so before Execute the two are equal.
                _wsFileCloseHandler.OriginalNativeSaveAsTypeIndex = nSaveAsIndex;
                _wsFileCloseHandler.NativeSaveAsTypeExtensions = NativeSaveAsTypesExt;
                _wsFileCloseHandler.IsOperatingInOffice2007OrLater = true;
                bool Cancel = false;
                // Listeners get the pre-event, then Execute runs, then the post-event follows with
                // the Cancel value that Execute produced.
                FirePreCommandExecute(_wsFileCloseHandler);
                bool bRet = (_wsFileCloseHandler.Execute(ref Cancel));
                FirePostCommandExecute(Cancel, _wsFileCloseHandler);
                // This is the same pending-entry cleanup FileClose does in local mode, applied
                // here after every run in which the document was not reported as saved.
                if (m_objPendingDocsHash != null && m_objPendingDocs != null && _wsFileCloseHandler.FileStatus != EnumFileStatus.DocumentSaved)
                {
                    /* / If the document is not available for preprending because app
                     * // doesn't support cross instance or other reason
                     * // then we will check the pending document list here and remove it
                     */
                    LogHelper.Debug("AttemptToUpdateWSFile lock");
                    lock (_pendingLock)
                    {
                        if (m_objPendingDocsHash.Contains(wsFile.FullName))
                        {
                            try
                            {
                                string strTmpFile = wsFile.FullName.Substring(0, wsFile.FullName.LastIndexOf("."));
                                strTmpFile = strTmpFile + ".tmp";
                                if (System.IO.File.Exists(strTmpFile))
                                    System.IO.File.Delete(strTmpFile); //delete wsm file with tmp pf extension
                            }
                            catch
                            {

                            }
                            LogHelper.Debug("AttemptToUpdateWSFile removing pending document " + wsFile.FullName);
                            PendingDoc doc = (PendingDoc)m_objPendingDocsHash[wsFile.FullName];

                            m_objPendingDocsHash.Remove(wsFile.FullName);
                            m_objPendingDocs.Remove(doc);
                        }
                    }
                }
                // The UI is refreshed only when the run changed the status. The flag is then
                // cleared so that the next call refreshes only if its own run changes it again.
                if (_wsFileCloseHandler.StatusChanged)
                {
                    OnStartUpdateUI();
                    _wsFileCloseHandler.StatusChanged = false;
                }
                // True means only that no exception was thrown; the result of Execute and the
                // Cancel value do not affect it.
                return true;
            }
            catch (System.Exception exp)
            {
                LogHelper.PublishException(ExceptionType.Error, exp);
                // The error message names the file being closed; the placeholder "%1" in the
                // resource is replaced with its full name.
                string strMsg = LocalizableResources.ERROR_DOCCHECKINREPLACEORIGINAL.Replace("%1", wsFile.FullName);
                using (new EnableThemingInScope(true)) WSMessageBox.Show(strMsg + System.Environment.NewLine, exp.GetType().ToString() + System.Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
            }
            return false;
        }

        /// <summary>
        /// Short-circuit order matters: the helper is asked to reset the clipboard only for a file
        /// that is both in use and a WorkSite document.
        /// </summary>
        protected virtual bool RequireResetClipboardOnFileClose(string FileFullName)
        {
            return ( 
                _fileUtil.IsFileInUse(FileFullName) && 
                _fileUtil.IsWorkSiteDocument(FileFullName) && 
                _applicationHelper.RequestResetClipboardOnFileClose(FileFullName)
                );
        }
        #endregion

        #region Methods - WSCommandManager.Misc

        /// <summary>
        /// Returns false when no withhold request was ever made or the name is empty. Keys compare
        /// with Hashtable's default equality, so the case of the name must match.
        /// </summary>
        internal virtual bool IsDocumentRequestedToWithhold(string strFileToInquire)
        {
            if (m_colWithholdDocuments == null) return false;
            if (string.IsNullOrEmpty(strFileToInquire)) return false;

            return (m_colWithholdDocuments.ContainsKey(strFileToInquire));
        }

        internal virtual void RequestWithholdRequestClose(string strActiveDocumentFullName)
        {
            // The table is created on the first request only.
            if (m_colWithholdDocuments == null)
            {
                m_colWithholdDocuments = new Hashtable();
            }
            // Hashtable.Add throws for a null name, and for a name that is already present. A
            // second request for the same file must therefore come after
            // RemoveWithholdRequestClose.
            m_colWithholdDocuments.Add(strActiveDocumentFullName, strActiveDocumentFullName);
        }

        internal virtual void RemoveWithholdRequestClose(string strFileToRemoveWithholdRequest)
        {
            if (m_colWithholdDocuments == null) return;

            if (IsDocumentRequestedToWithhold(strFileToRemoveWithholdRequest))
            {
                m_colWithholdDocuments.Remove(strFileToRemoveWithholdRequest);
            }

        }

        /// <summary>
        /// This short form queues the close with NewVersionOrDocument false and ResetClipboard
        /// true.
        /// </summary>
        internal virtual void RequestClose(string strFileName, bool ReadOnly, bool UndoCheckout, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose)
        {
            RequestClose(strFileName, ReadOnly, UndoCheckout, bSyncFileModifyTime, boolForceAutoversionAfterClose, false, true);
        }

        /// <summary>
        /// Records every close option on a PendingDoc and hands it to the pending list, so the
        /// close can be carried out later with the same settings.
        /// </summary>
        internal virtual void RequestClose(string strFileName, bool bReadOnly, bool UndoCheckout, bool bSyncFileModifyTime, bool bForceAutoversionAfterClose, bool bNewVersionOrDocument, bool bResetClipboard)
        {
            LogHelper.Debug(string.Format("RequestClose - file name: {0}", strFileName));
            PendingDoc newDoc = new PendingDoc();
            newDoc.FullName = strFileName;
            newDoc.ReadOnly = bReadOnly;
            newDoc.UndoCheckout = UndoCheckout;
            newDoc.NewVersionOrDocument = bNewVersionOrDocument;
            newDoc.ResetClipboard = bResetClipboard;
            newDoc.SyncFileModifyTime = bSyncFileModifyTime;
            newDoc.ForceAutoversionAfterClose = bForceAutoversionAfterClose;

            AddFileToPendingCloseList(strFileName, newDoc);
            LogHelper.Debug("RequestClose - queued the file for close");
        }

        protected virtual bool HandleLocalFileSaveAs(object oLocalSave, ref bool Cancel)
        {
            // Inside another container the save-as is refused with a warning, and Cancel is set so
            // the built-in command does not run either.
            if (_applicationHelper.IsOperatingInsideOtherContainer())
            {
                MessageBox.Show(LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Cancel = true;
                LogHelper.Debug("IsOperatingInsideOtherContainer is true");
                return false;
            }
            // When no document is open, the method returns without setting Cancel.
            if (_applicationHelper.GetDocumentCount(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE) == 0)
            {
                LogHelper.Debug("GetDocumentCount() = 0");
                return false;
            }
            // The saved flag and the old name are captured before anything changes. They are used
            // afterwards to restore the flag and to tell an in-place save from a save under a new
            // name.
            bool bIsActiveFileSaved = _applicationHelper.IsActiveFileSaved();
            string oldFileName = "";
            object oErrorInfo;
            _applicationHelper.GetActiveDocumentFullName(ref oldFileName, out oErrorInfo);
            object objFile = _applicationHelper.GetActiveFile();

            // A handler passed in is used as it is. Only a newly created handler is loaded here
            // with the application, window, mode, cache and options.
            WSLocalSave localSaveHandler = oLocalSave as WSLocalSave;
            if (localSaveHandler == null)
            {
                localSaveHandler = AddinsFactory.NewWSLocalSave();
                localSaveHandler.ApplicationObject = applicationObject;
                localSaveHandler.ApplicationName = _applicationHelper.GetApplicationName();
                localSaveHandler.ParentWindowHandle = _miscUtils.GetHWnd();
                localSaveHandler.ApplicationMode = _enumApplicationMode;
                localSaveHandler.WSCache = g_GlobalCache;
                localSaveHandler.WSOptions = _wsOptions;
            }

            _applicationHelper.SetActiveFileSaved(true);
            bool bDocumentDescriptionInFileCache = false;
            // The description is cached only for a WorkSite document with a non-empty description.
            // It is removed after Execute only when this call added it.
            if (_fileUtil.IsWorkSiteDocument(oldFileName))
            {
                string strDocumentDescription = _fileUtil.GetDocumentDescription(oldFileName);
                if (!string.IsNullOrEmpty(strDocumentDescription))
                {
                    g_GlobalCache.Add("DocumentDescription", strDocumentDescription);
                    bDocumentDescriptionInFileCache = true;
                }
            }
            FirePreCommandExecute(localSaveHandler);
            GetWSExtensibility().FireBeforeLocalSaveAs(oErrorInfo);
            bool ret = false;
            try
            {
                // bEnableInvokeBuildInOp is true only while Execute runs. Both the normal path and
                // the catch path set it back to false.
                bEnableInvokeBuildInOp = true;
                ret = localSaveHandler.Execute(ref Cancel);
                bEnableInvokeBuildInOp = false;
            }
            catch (System.Exception exp)
            {
                bEnableInvokeBuildInOp = false;
                // An exception is treated as a cancel, so the failure branch below restores the
                // saved flag and the caption.
                Cancel = true;
                LogHelper.PublishException(ExceptionType.Error, exp);
                MessageBox.Show(LocalizableResources.ERROR_LOCAL_FILESAVE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The after-save event receives the active file as it is after the save, which may be
            // a different document from the one captured before it.
            GetWSExtensibility().FireAfterLocalSaveAs(_applicationHelper.GetActiveFile());
            FirePostCommandExecute(Cancel, localSaveHandler);

            if (bDocumentDescriptionInFileCache)
            {
                g_GlobalCache.RemoveByName("DocumentDescription");
            }

            if (ret && !Cancel)
            {
                OnUpdateLinks(oldFileName, EnumUpdateFrom.enumUpdateFromSave);
                UpdateGlobalCache(localSaveHandler.WSCache);
                string strSavedFileName = "";
                // This will return the FileName of the document saved 
                // if Save command was called on New Document else it will return 
                // the file name of the documne associated with the SaveCommand
                _applicationHelper.GetActiveDocumentFullName(ref strSavedFileName, out oErrorInfo);

                // The names are compared case-insensitively. An equal name means the file was
                // saved in place, so the earlier saved flag is restored and saving is enabled
                // again.
                if (oldFileName.ToLower().Equals(strSavedFileName.ToLower()))
                {
                    
                    LogHelper.Debug(string.Format("HandleLocalFileSaveAs - sOriFullName {0} SavedFileName {1}", oldFileName, strSavedFileName));
                    _applicationHelper.SetActiveFileSaved(bIsActiveFileSaved);
                    _applicationHelper.EnableSaveActiveFile();
                }
                else if (_fileUtil.IsWorkSiteDocument(oldFileName))
                {
                    if (_enumApplicationMode == EnumApplicationMode.wsOnline ||
                    _enumApplicationMode == EnumApplicationMode.wsOffline)
                    {
                        int nPreserveOldVersion = _miscUtils.GetPreserveOldVersionInfo();
                        // The original WorkSite file is fully closed with undo-checkout when the
                        // preserve setting is 2, or when it is 1 and IsWorkSiteFileModified
                        // returns 0. In every other case it goes through FileCloseNewVersion
                        // without undo-checkout.
                        if (nPreserveOldVersion == 2 ||
                            (nPreserveOldVersion == 1 && _fileUtil.IsWorkSiteFileModified(oldFileName) == 0))
                        {
                            LogHelper.Debug(string.Format("HandleLocalFileSaveAs - close {0}", oldFileName));
                            // Arguments in order: read-only state from disk, undo-checkout true,
                            // new version or document true, reset clipboard true, forced
                            // autoversion false and modify-time sync false.
                            FileClose(oldFileName, _fileUtil.IsReadOnly(oldFileName), true, true, true, false, false);
                            
                        }
                        else
                        {
                            LogHelper.Debug(string.Format("HandleLocalFileSaveAs - close new version {0}", oldFileName));
                            FileCloseNewVersion(oldFileName, _fileUtil.IsReadOnly(oldFileName), false, true, true, false);
                            
                        }
                    }
                }                
            }
            // On cancel or failure, the saved flag captured at the start is put back and the
            // window caption is refreshed.
            if (Cancel || !ret)
            {
                _applicationHelper.SetActiveFileSaved(bIsActiveFileSaved);
                _applicationHelper.UpdateWindowCaption();
                LogHelper.Debug("Cancel == true || ret == false");
                return false;
            }
            return false;
        }

        /// <summary>
        /// Closes a file right away, or queues the close while the application is printing in the
        /// background.
        /// </summary>
        protected virtual void FileCloseNewVersion(string strFileName, bool bReadOnly, bool bUndoCheckout, bool bNewVersionOrDocument, bool bResetClipboard, bool boolForceAutoversionAfterClose_)
        {
            try
            {
                // if the application is in the background printing then
                // reset clipboard and queue the document for later check in.
                bool bBkgndPrint = _applicationHelper.IsBackgroundPrint();
                if (bBkgndPrint)
                {
                    if (bResetClipboard)
                    {
                        RequireResetClipboardOnFileClose(strFileName);
                    }
                    // The queued close comes from the short overload. It gets NewVersionOrDocument
                    // false, ResetClipboard true, sync false and forced autoversion false,
                    // whatever this method's own flag arguments say.
                    RequestClose(strFileName, bReadOnly, bUndoCheckout, false, false);
                }
                else
                {
                    LogHelper.Debug(string.Format("FileCloseNewVersion - {0}", strFileName));
                    // Modify-time sync is always false on this path; every other flag is passed
                    // through unchanged.
                    FileClose(strFileName, bReadOnly, bUndoCheckout, bNewVersionOrDocument, bResetClipboard, boolForceAutoversionAfterClose_, false);
                }
            }
            catch (System.Exception exp)
            {
                // The message names the file; "%1" in the resource is replaced with strFileName.
                LogHelper.PublishException(ExceptionType.Error, exp);
                string strMsg = LocalizableResources.ERROR_DOCCLOSE.Replace("%1", strFileName);
                using (new EnableThemingInScope(true)) WSMessageBox.Show(strMsg + System.Environment.NewLine, exp.GetType().ToString() + System.Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
            }            
        }
        #endregion

        #region WatchDocument Interface
        /// <summary>
        /// A null or empty target name returns false without calling the helper.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat, string FormatID)
        {
            if (NewFileName == null || NewFileName.Length == 0) return false;
            return _applicationHelper.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, FormatID);
        }

        /// <summary>
        /// Same as the overload above, but the caller names the document object explicitly instead
        /// of leaving it to the helper.
        /// </summary>
        internal virtual bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat, string FormatID)
        {
            if (NewFileName == null || NewFileName.Length == 0) return false;
            return _applicationHelper.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat, FormatID);
        }

        #endregion

    }
}
