/*
 * Exports the active Office document to a fixed format (the fallback extension is ".pdf") and
 * checks the result into the document store through an IWSCheckinDocument command.
 * SaveFixedFormatDocToWorkSite drives the flow: it fires the before-save-as extensibility events
 * and gets a target file, format and format id from GetPortableDocSaveOptionBeforeCheckin. It then
 * exports through SaveAsFixedFormatDocument, runs the checkin command, and may open the result
 * through OpenFixedFormatTypeDocument. A separate mail-integration Save As branch saves the native
 * file, may check it in as a new version, exports it and reopens the original.
 * GetSaveOptionBeforeCheckin fills a checkin command from the active file, asks it for a checkin
 * path, and derives the save format and target file. The methods share g_GlobalCache, _wsOptions,
 * _enumApplicationMode and the pending-document tables.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

using MSWord = Microsoft.Office.Interop.Word;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Returns true only when the fixed-format branch completes; the mail Save As branch and
        /// both exception handlers end at the final return false. CancelDefault is set to true once
        /// the mode check passes, and it goes back to false only when an extension handler sets
        /// bCancelDefault.
        /// </summary>
        internal bool SaveFixedFormatDocToWorkSite(WSFile wsCurrentFile, EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool Cancel)
        {
            try
            {
                SnapConnect(false);

                // In command-line protect and permission modes the method returns false without
                // touching CancelDefault or Cancel.
                if (_enumApplicationMode == EnumApplicationMode.ModeCommandLineProtect ||
                    _enumApplicationMode == EnumApplicationMode.ModePermission)
                {
                    return false;
                }

                CancelDefault = true;
                // When no file is passed, or its name is empty, the helper fills wsCurrentFile by
                // reference with the active document's full name.
                if (wsCurrentFile == null || wsCurrentFile.Name.Length == 0)
                {
                    _applicationHelper.GetActiveDocumentFullName(ref wsCurrentFile);
                }

                string strPath = wsCurrentFile.FullName;
                int nFileFormat = _applicationHelper.GetActiveDocumentFileFormat();
                string formatId = null;
                Cancel = false;
                bool bCancelDefault = false;
                // Both the older and the extended before-save-as events write to the same
                // bCancelDefault, so a handler of either can set it; only the extended event can
                // also set Cancel.
                GetWSExtensibility().FireDocumentBeforeSaveAsOptions(wsCurrentFile.Object, ref bCancelDefault);
                GetWSExtensibility().FireDocumentBeforeSaveAsOptions2(wsCurrentFile.Object, GetWSOptions(), g_GlobalCache, ref bCancelDefault, ref Cancel);
                // Cancel is checked before bCancelDefault, so a handler that sets both leaves
                // CancelDefault true.
                if (Cancel)
                {
                    return false;
                }

                // Gives the save back to the host: CancelDefault becomes false and nothing is
                // exported here.
                if (bCancelDefault)
                {
                    CancelDefault = false;
                    return false;
                }

                
                // Read before any export; the mail Save As branch bases its new-version checkin on
                // this earlier value, while the fixed-format branch reads the value again after
                // exporting.
                int nPrevVersionInfo = _miscUtils.GetPreserveOldVersionInfo();
                WSFile wsTempFile = new WSFile();
                // The fixed-format branch runs only when the helper returns true and leaves Cancel
                // false; otherwise control falls to the mail Save As check below, with Cancel and
                // checkinType as the helper left them.
                if (GetPortableDocSaveOptionBeforeCheckin(wsCurrentFile, ref checkinType, ref wsCheckinDoc, ref nFileFormat, ref formatId, ref wsTempFile, ref Cancel) && !Cancel)
                {
                    // The comparison ignores case; a target that differs from the native file's
                    // path marks the active file as saved.
                    if (String.Compare(wsTempFile.FullName, wsCurrentFile.FullName, true) != 0)
                    {
                        _applicationHelper.SetActiveFileSaved(true);
                    }

                    bool bOpenDocument = false;
                    // bOpenDocument comes back true only when cached export parameters asked for
                    // the file to be opened after export.
                    bool bSuccess = SaveAsFixedFormatDocument(wsTempFile.FullName, nFileFormat, formatId, ref bOpenDocument);
                    string strFilePath = wsTempFile.FullName;

                    // Need to check this value after SaveAsFixedFormat so that
                    // we know if zero-byte file was created in WorkSite.
                    int preserveOldVersionFlag = _miscUtils.GetPreserveOldVersionInfo();

                    // get the doc id just in case zero-byte checkin already occurred earlier.
                    Com.Jaldenex.Worksite.IManExProfile.ExProfileClass profile = new Com.Jaldenex.Worksite.IManExProfile.ExProfileClass();
                    profile.LoadFromFile(strFilePath, false);
                    // An empty docID is taken later from the "Doc-ID" cache entry, but only when
                    // the document is to be opened and zero-byte creation is off.
                    string docID = profile.DocId;

                    // The checkin runs when new documents are always uploaded, when the preserve
                    // flag is 1 or 2, or when optimized version-editing upload is off. For
                    // example, flag 0 with optimization on and always-upload off skips Execute
                    // entirely.
                    if (_miscUtils.AlwaysUploadNewDocuments() || preserveOldVersionFlag == 1 || preserveOldVersionFlag == 2
                        || !_miscUtils.OptimizeVersionEditingUpload())
                    {
                        // The exported temp file serves as both the active file and the new file,
                        // and it is checked in with Save disposition and the caller's checkin
                        // option.
                        wsCheckinDoc.ActiveFile = wsTempFile;
                        wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinSave;
                        wsCheckinDoc.FileCheckinOption = checkinOption;
                        wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.WSOptions = _wsOptions;
                        wsCheckinDoc.WSNewFile = wsTempFile;
                        Cancel = false;
                        // The pre and post events bracket Execute; the post event receives the
                        // Cancel value that Execute set.
                        FirePreCommandExecute(wsCheckinDoc);
                        bool bExecuted = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);
                    }

                    WSFile wsNewFile = wsCheckinDoc.WSNewFile as WSFile;
                    if (wsNewFile == null)
                    {
                        wsNewFile = wsTempFile;
                    }

                    // UI updating starts and the command's status flag is cleared before its cache
                    // is passed to UpdateGlobalCache.
                    OnStartUpdateUI();
                    wsCheckinDoc.StatusChanged = false;
                    UpdateGlobalCache(wsCheckinDoc.WSCache);

                    // The checkin command must also implement IWSFixedFormat; RelateAndHistory
                    // receives the native path first and the exported path second.
                    IWSFixedFormat wsFixedFormat = wsCheckinDoc as IWSFixedFormat;
                    wsFixedFormat.RelateAndHistory(wsCurrentFile.FullName, wsTempFile.FullName);

                    if (bOpenDocument)
                    {
                        // When the profile gave no id and zero-byte creation is off, the id comes
                        // from the "Doc-ID" cache entry. The entry is then removed so a later
                        // export cannot pick it up again.
                        if (String.IsNullOrEmpty(docID) && _bNoZeroByteCreation)
                        {
                            WSCache cache = GetGlobalWSCache();
                            object cachedDocID = cache.ItemByName("Doc-ID");
                            if (cachedDocID != null)
                            {
                                cache.RemoveByName("Doc-ID");
                                docID = cachedDocID.ToString();
                            }
                        }

                        // The document is opened by id even when docID is still null or empty; the
                        // value is passed on unchanged to the viewer handler.
                        OpenFixedFormatTypeDocument(docID);
                    }
                    return true;
                }

                // Reached when the fixed-format helper returned false without cancelling, and only
                // for Save As in mail-integration mode. This branch never returns true.
                if (!Cancel && checkinType == EnumCheckinDisposition.EnumCheckinSaveAs &&
                    _enumApplicationMode == EnumApplicationMode.ModeMailIntegration)
                {
                    bool bApply = true;
                    string strLocalPath = String.Empty;
                    object objDocument = null;
                    // The active document object is fetched and saved natively before any checkin
                    // or export takes place.
                    _applicationHelper.GetActiveDocumentFullName(ref strLocalPath, out objDocument);

                    _applicationHelper.SaveDocument(objDocument);
                    // A new-version checkin of the native file runs only when the preserve value
                    // read before export was 0 and the path is a stored document. bApply then
                    // takes Execute's result; otherwise it stays true.
                    if (nPrevVersionInfo == 0 &&  _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                    {
                        wsCurrentFile.NewVersionOrDocument = false;
                        wsCheckinDoc.ActiveFile = wsCurrentFile;
                        wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinSave;
                        wsCheckinDoc.FileCheckinOption = EnumCheckinOption.eIMAN_NEWVERSION; 
                        wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.WSOptions = _wsOptions;
                        // WSNewFile and NativeSaveAsTypes are cleared so that nothing set on the
                        // command by an earlier use carries over into this checkin.
                        wsCheckinDoc.WSNewFile = null;
                        wsCheckinDoc.NativeSaveAsTypes = null;
                        FirePreCommandExecute(wsCheckinDoc);
                        bApply = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);
                    }

                    if (bApply)
                    {
                        string[] strExtensions = null;
                        int dwExportIndex = 0;
                        // The export type list is stored on the command; the extension list and
                        // the selected index come back by reference.
                        wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentExportAsFixedFormatTypes(ref strExtensions, ref dwExportIndex);
                        string exportedFileExt = ".pdf";
                        // Falls back to ".pdf" when the list is empty or the index is out of
                        // range. An extension without a leading dot gets one, for example "xps"
                        // becomes ".xps", while an empty entry stays empty.
                        if (strExtensions.Length > 0 && dwExportIndex < strExtensions.Length)
                        {
                            exportedFileExt = strExtensions[dwExportIndex];
                            if (exportedFileExt.Length > 0 && exportedFileExt[0] != '.')
                            {
                                exportedFileExt = "." + exportedFileExt;
                            }
                        }
                        
                        string strSaveAsPDFPath = "";
                        // For a stored document the extension is appended to the full name, so
                        // "memo.docx" becomes "memo.docx.pdf" beside it. Otherwise the export goes
                        // into the GetNetRightPdfDirectoryPath directory under the base name, for
                        // example "memo.pdf".
                        if (_fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                        {
                            strSaveAsPDFPath = wsCurrentFile.FullName + exportedFileExt;
                        }
                        else
                        {
                            strSaveAsPDFPath = _miscUtils.GetNetRightPdfDirectoryPath() + "\\" + 
                                                Path.GetFileNameWithoutExtension(wsCurrentFile.Name) + exportedFileExt;
                        }

                        bool bExport = false;
                        // Uses the nFileFormat and formatId left by the earlier helper call.
                        // SaveAsFixedFormatDocument converts only when "ExportParams" is cached,
                        // yet it returns true in either case.
                        bool bSuccess = SaveAsFixedFormatDocument(strSaveAsPDFPath, nFileFormat, formatId, ref bExport);
                        if (bSuccess && _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                        {
                            // Reuses the command's new file, or else the empty wsTempFile, and
                            // points it at the export and the native document object. The export
                            // is then checked in as Save As with the same-version option.
                            WSFile wsNewFile = wsCheckinDoc.WSNewFile as WSFile;
                            if (wsNewFile == null)
                            {
                                wsNewFile = wsTempFile;
                            }
                            wsNewFile.FullName = strSaveAsPDFPath;
                            wsNewFile.Object = wsCurrentFile.Object;
                            wsCheckinDoc.ActiveFile = wsCurrentFile;
                            wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinSaveAs;
                            wsCheckinDoc.FileCheckinOption = EnumCheckinOption.eIMAN_SAVE_SAME_VERSION;
                            wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                            wsCheckinDoc.WSCache = g_GlobalCache;
                            wsCheckinDoc.WSOptions = _wsOptions;
                            wsCheckinDoc.WSNewFile = wsNewFile;
                            FirePreCommandExecute(wsCheckinDoc);
                            bApply = wsCheckinDoc.Execute(ref Cancel);
                            FirePostCommandExecute(Cancel, wsCheckinDoc);
                        }
                        else if(bSuccess)
                        {
                            //off-line scenario handling. Post attachment to WorkSite.
                            Com.Jaldenex.Worksite.iManExt.ICommand objResolveCmd = new Com.Jaldenex.Worksite.iManExt2.IManFileOpenCmdClass();
                            // Runs the file-open command with multi-selection off, the host window
                            // as parent, and both the online and offsite sessions. The chosen
                            // objects are then read back from the "SelectedIManObjects" context
                            // item.
                            Com.Jaldenex.Worksite.iManExt.ContextItems objICItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                            objICItems.Add("IManExt2.MultiFileSelection", false);
                            objICItems.Add("ParentWindow", _miscUtils.GetHWnd());
                            objICItems.Add("NRTDMS", WSApplication.GetWSApplication().DMS);
                            objICItems.Add("OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
                            objResolveCmd.Initialize(objICItems);
                            objResolveCmd.Execute();

                            object selectedIManObjects = objICItems.Item("SelectedIManObjects");
                            Com.Jaldenex.WorkSite.weldaVo.IManDocument imanDocument = null;
                            object[] objects = selectedIManObjects as object[];
                            // Only the first selected object is used, and a content shortcut is
                            // resolved to its target before the document cast. If the selection is
                            // not an object array, imanDocument stays null and nothing is
                            // imported.
                            if (objects is object[])
                            {
                                object theObject = objects.GetValue(0);

                                IManContentShortcut shortcut = theObject as IManContentShortcut;
                                if (shortcut != null)
                                {
                                    IManContent resolvedContent = shortcut.Resolve();
                                    imanDocument = resolvedContent as IManDocument;
                                }
                                else
                                {
                                    imanDocument = theObject as IManDocument;
                                }
                            }

                            if (imanDocument is IManDocument)
                            {
                                // The export is imported as a new version of the chosen document
                                // through a fresh context. The local copy is then deleted, and a
                                // failed delete is ignored.
                                objICItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                                objResolveCmd = new Com.Jaldenex.Worksite.iManExt.ImportNewVersionCmdClass();
                                objICItems.Add("IManExt.Import.Filename", strSaveAsPDFPath);
                                objICItems.Add("NRTDocument", imanDocument);
                                objResolveCmd.Initialize(objICItems);
                                objResolveCmd.Execute();

                                try
                                {
                                    File.Delete(strSaveAsPDFPath);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    // Runs for stored documents when the last Execute in this branch succeeded or
                    // when no Execute ran; it closes the original and reopens it.
                    if (bApply && _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                    {
                        if (wsCheckinDoc.WSNewFile != null && String.Compare(wsCheckinDoc.WSNewFile.FullName, wsCurrentFile.FullName, true) != 0)
                        {
                            _applicationHelper.SetActiveFileSaved(true);
                        }

                        _applicationHelper.CloseProtectedFile(wsCurrentFile.FullName);
                        // Reopening needs the local file to exist without the read-only attribute;
                        // otherwise the file is only closed.
                        if (File.Exists(wsCurrentFile.FullName) && (File.GetAttributes(wsCurrentFile.FullName) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                        {
                            LogHelper.Debug("SaveFixedFormatDocToWorkSite lock m_objPendingDocs");
                            // Under _pendingLock the path is removed from both the pending hash
                            // and the pending list. The hash lookup supplies the PendingDoc object
                            // that the list removal needs.
                            lock (_pendingLock)
                            {
                                if (m_objPendingDocsHash.Count > 0 && m_objPendingDocsHash.Contains(wsCurrentFile.FullName))
                                {
                                    LogHelper.Debug("SaveFixedFormatDocToWorkSite removing pending document " + wsCurrentFile.FullName);
                                    PendingDoc objPendingDoc = (PendingDoc)m_objPendingDocsHash[wsCurrentFile.FullName];
                                    m_objPendingDocsHash.Remove(wsCurrentFile.FullName);
                                    m_objPendingDocs.Remove(objPendingDoc);
                                }
                            }
                            // The id is derived from the local path. If it resolves to an object,
                            // the open command fetches it again with prompts suppressed and
                            // overwrite on, and the host then shows the file.
                            string id = MiscUtils.GetDocIDFromPath(wsCurrentFile.FullName);
                            IManObject document = MiscUtils.GetObjectByID(id) as IManObject;
                            if (document != null)
                            {
                                Com.Jaldenex.Worksite.iManExt.ICommand objOpenCmd = new Com.Jaldenex.Worksite.iManExt.OpenCmdClass();
                                Com.Jaldenex.Worksite.iManExt.ContextItems objICItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                                // The document is passed as a one-element DispatchWrapper array so
                                // that COM receives it as an array of dispatch pointers.
                                DispatchWrapper[] objNRTDocs = new DispatchWrapper[1];
                                objNRTDocs.SetValue(new DispatchWrapper(document), 0);
                                objICItems.Add("SelectedNRTDocuments", objNRTDocs);
                                objNRTDocs.SetValue(null, 0);
                                objICItems.Add("IManExt.OpenCmd.Integration", true);
                                objICItems.Add("IManExt.CheckoutCmd.OverwriteExistingFile", true);
                                objICItems.Add("IManExt.CheckoutCmd.NoVersionPrompts", true);
                                objICItems.Add("IManExt.CheckoutCmd.NoCheckOutVersionPrompts", true);
                                objICItems.Add("IManExt.OpenCmd.NoCmdUI", true);
                                // The offsite session is added only when one exists.
                                if (WSApplication.GetWSApplication().OffSiteDMS != null)
                                {
                                    objICItems.Add("OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
                                }
                                objICItems.Add("ParentWindow", _miscUtils.GetHWnd());
                                objICItems.Add("IManExt.OpenCmd.SilentOK", true);
                                objOpenCmd.Initialize(objICItems);
                                objOpenCmd.Execute();

                                WSFiles wsFiles = new WSFiles();
                                wsFiles.Add(wsCurrentFile);
                                IWSFiles objIWSFiles = wsFiles;
                                _applicationHelper.OpenFileInApplication(objIWSFiles, EnumFileOpenType.EnumFileOpenShow, ref Cancel);
                            }
                            else
                            {
                                // File.SetAttributes replaces every attribute with ReadOnly alone;
                                // the file is then reopened read-only in the host.
                                wsCurrentFile.ReadOnly = true;
                                File.SetAttributes(wsCurrentFile.FullName, FileAttributes.ReadOnly);

                                WSFiles wsFiles = new WSFiles();
                                wsFiles.Add(wsCurrentFile);
                                IWSFiles objIWSFiles = wsFiles;
                                _applicationHelper.OpenFileInApplication(objIWSFiles, EnumFileOpenType.EnumFileOpenRO, ref Cancel);
                            }
                        }
                    }
                }
            }
            catch (COMException comException)
            {
                // COM errors with this one HRESULT are dropped without a message. Other COM errors
                // are logged and shown with the file path put in place of %1, and both cases fall
                // through to return false.
                if (comException.ErrorCode != unchecked((int)0x800A03EC))
                {
                    LogHelper.PublishException(ExceptionType.iXC, comException, string.Empty);
                    string strMessage = LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile.FullName);
                    // The message box is shown inside a theming scope that is disposed when the
                    // using block ends.
                    using (EnableThemingInScope enableThemingOn = new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strMessage + Environment.NewLine, comException.GetType().ToString() + Environment.NewLine + comException.Message, ExceptionHelper.GetCompleteStackTrace(comException));
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.iXC, exception, string.Empty);
                string strMessage = LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile.FullName);
                using (EnableThemingInScope enableThemingOn = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage + Environment.NewLine, exception.GetType().ToString() + Environment.NewLine + exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }
            return false;

        }
        
        /// <summary>
        /// Converts only when the cache holds an "ExportParams" object: it sets the output name,
        /// converts the active file, copies OpenAfterExport and removes the entry, so a second call
        /// without fresh parameters does nothing. Returns false only when parameters exist but
        /// there is no active file, and in that case the entry stays cached.
        /// </summary>
        private bool SaveAsFixedFormatDocument(string strFullName, int nFileFormat, string FormatID, ref bool bOpenDocument)
        {
            bOpenDocument = false;
            object objFullName = (object)strFullName;
            iManExtInterfaces.IExportAsFixedFormat objExportAsFixedFormatHandler = new dortaLia.ExportAsFixedFormat();

            WSCache cache = GetGlobalWSCache();
            object objExportParams = cache.ItemByName("ExportParams");
            if (objExportParams != null)
            {
                iManExtInterfaces.IExportAsFixedFormatParams ExportParams = objExportParams as iManExtInterfaces.IExportAsFixedFormatParams;
                ExportParams.OutputFileName = objFullName;
                object objActiveDoc = _applicationHelper.GetActiveFile();
                if (objActiveDoc == null)
                    return false;
                string hResult = objExportAsFixedFormatHandler.ConvertDocumentWithParams(objActiveDoc, ExportParams);
                bOpenDocument = ExportParams.OpenAfterExport;
                cache.RemoveByName("ExportParams");
            }
            return true;
        }

        /// <summary>
        /// Silently returns when the "ViewWSDocument" event is not registered or its handler cannot
        /// be created. A handler that is not an IViewWSDocument is created but does nothing.
        /// </summary>
        private void OpenFixedFormatTypeDocument(string strDocId)
        {
            string strAcrobatAppPath = _miscUtils.GetAcrobatApplicationPath();

            //WSEvent
            string eventId = "ViewWSDocument";
            IWSEvent evt = _wsEvents.ItemByWorkSiteId(eventId);
            if (evt == null)
            {
                return;
            }
            object objMemberObj = _miscUtils.CreateInstance(evt.AssemblyName, evt.OnAction, true);
            if (objMemberObj == null)
            {
                return;
            }
            if (objMemberObj is IViewWSDocument)
            {
                IViewWSDocument viewWSDoc = objMemberObj as IViewWSDocument;
                viewWSDoc.ApplicationPath = strAcrobatAppPath;
                viewWSDoc.OpenDocument(strDocId);
            }
        }

        /// <summary>
        /// An empty virtual hook; overrides receive the active Word document.
        /// </summary>
        protected virtual void RewriteAllWordOLELinks(MSWord.Document objActiveDocument)
        {
        }
        /// <summary>
        /// Returns true only when a target file was chosen and the host accepts its format. The
        /// chosen disposition, new file, save format and format id come back through the ref
        /// parameters.
        /// </summary>
        internal virtual bool GetSaveOptionBeforeCheckin(WSFile wsFile, ref EnumCheckinDisposition checkinType,
            ref IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex,
            ref int SaveAsFormat, ref string FormatID, ref WSFile wsNewFile, ref bool Cancel)
        {
            try
            {
                // With no command supplied, one is created from the "WSSaveDocument" event. A
                // missing event returns false, and an object of the wrong type throws, which the
                // catch below reports as ERROR_SAVEOPTION.
                if (wsCheckinDoc == null)
                {
                    //WSEvent
                    string eventId = "WSSaveDocument";
                    IWSEvent evt = _wsEvents.ItemByWorkSiteId(eventId);
                    if (evt == null)
                    {
                        return false;
                    }
                    object objMemberObj = _miscUtils.CreateInstance(evt.AssemblyName, evt.OnAction, true);
                    if (objMemberObj is IWSCheckinDocument)
                    {
                        wsCheckinDoc = objMemberObj as IWSCheckinDocument;
                    }

                    if (wsCheckinDoc == null)
                    {
                        throw new Exception(LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", evt.OnAction));
                    }
                }

                bool bNativeSaveAs = true;

                // A file without a path returns false before the command is filled, although a
                // newly created command is already handed back through wsCheckinDoc.
                if (wsFile.FullName == null || wsFile.FullName.Length == 0)
                {                    
                    return false;
                }

                wsFile.DefaultDescription = _applicationHelper.GetActiveDocumentDefaultDescription();

                string[] strSaveAsTypeExtensions = null;

                wsCheckinDoc.ActiveFile = wsFile;
                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                wsCheckinDoc.FileSaveDisposition = checkinType;
                // GetDocumentSaveAsTypes can change the type index and bNativeSaveAs by reference.
                // The updated index is then stored on the file and as both the current and the
                // original index on the command.
                wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName,
                    ref strSaveAsTypeExtensions, ref lSaveAsTypesIndex, ref bNativeSaveAs);

                wsFile.SelectedFileTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.EnableNativeSaveAsTypeSelection = bNativeSaveAs;
                wsCheckinDoc.WSCache = g_GlobalCache;
                wsCheckinDoc.WSOptions = _wsOptions;
                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                wsCheckinDoc.ApplicationObject = applicationObject;
                wsCheckinDoc.ApplicationName = _applicationHelper.GetApplicationName();

                wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
                wsCheckinDoc.OriginalNativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeExtensions = strSaveAsTypeExtensions;

                IWSBaseInterface objBase = wsCheckinDoc as IWSBaseInterface;
                // The command goes to the pre-path event through its base interface and is cast
                // back afterwards.
                GetWSExtensibility().FireCommandPreGetFileCheckinPath(objBase);
                wsCheckinDoc = objBase as IWSCheckinDocument;
                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();

                LogHelper.Debug("WSCommandManager.GetSaveOptionBeforeCheckin m_bSaveSync=" + m_bSaveSync.ToString());
                // m_bSaveSync acts once: when set, it forces Save disposition for this prompt and
                // then clears itself, so only one call is affected.
                if (m_bSaveSync)
                {
                    wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinSave;

                    m_bSaveSync = false;
                    LogHelper.Debug("WSCommandManager.GetSaveOptionBeforeCheckin set m_bSaveSync=" + m_bSaveSync.ToString());
                }
                else
                {
                    LogHelper.Debug("WSCommandManager.GetSaveOptionBeforeCheckin doing nothing as m_bSaveSync=" + m_bSaveSync.ToString());
                }

                bool bWSOK = wsCheckinDoc.GetFilePathForCheckin(ref Cancel);

                global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                // The post-path events receive _wsFileCloseHandler rather than the command; the
                // handler is stored back after the events run.
                objBase = _wsFileCloseHandler as IWSBaseInterface;
                if (Cancel)
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(objBase);
                }
                else if (bWSOK)
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(objBase);
                }
                else
                {
                    // When neither Cancel nor OK resulted, version editing is "1" and the
                    // disposition is Save As, the file is first checked in as a new version with
                    // Save disposition. If that runs without cancelling, Save As is restored and
                    // the path is requested again.
                    object objVersionEditing = g_GlobalCache.ItemByName("VersionEditing");
                    if (objVersionEditing != null 
                        && objVersionEditing.ToString() == "1"
                        && wsCheckinDoc.FileSaveDisposition == EnumCheckinDisposition.EnumCheckinSaveAs)
                    {
                        wsCheckinDoc.CheckDocumentVersionControlInfo = false;
                        wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                        wsCheckinDoc.FileCheckinOption = EnumCheckinOption.eIMAN_NEWVERSION;
                        wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinSave;
                        wsCheckinDoc.ApplicationObject = applicationObject;
                        wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                        wsCheckinDoc.WSOptions = _wsOptions;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.StatusChanged = false;

                        FirePreCommandExecute(wsCheckinDoc);
                        bool bExecuted = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);

                        if (!Cancel && bExecuted)
                        {
                            wsCheckinDoc.ActiveFile = wsFile;
                            wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinSaveAs;

                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                            bWSOK = wsCheckinDoc.GetFilePathForCheckin(ref Cancel);
                            global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                            if (Cancel)
                            {
                                GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(objBase);
                            }
                            else if (bWSOK)
                            {
                                GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(objBase);
                            }
                        }
                    }
                }
                _wsFileCloseHandler = objBase as IWSFileCloseHandler;

                // The outputs are updated only on OK; the type index is read back from the new
                // file so that the format lookup uses the user's choice.
                if (bWSOK)
                {
                    checkinType = wsCheckinDoc.FileSaveDisposition;
                    wsNewFile = wsCheckinDoc.WSNewFile as WSFile;
                    lSaveAsTypesIndex = wsNewFile.SelectedFileTypeIndex;
                }

                UpdateGlobalCache(wsCheckinDoc.WSCache);
                // Returns false when cancelled, or when Close, Save As or New has no new file
                // path; a plain Save passes through with wsNewFile as it was supplied.
                if (Cancel ||
                    ((wsNewFile == null || String.IsNullOrEmpty(wsNewFile.Path)) &&
                        (checkinType == EnumCheckinDisposition.EnumCheckinClose ||
                        checkinType == EnumCheckinDisposition.EnumCheckinSaveAs ||
                        checkinType == EnumCheckinDisposition.EnumCheckinNew)))
                {
                    return false;
                }

                // Splits at the last dot, so "C:\a\b.docx" gives "C:\a\b" and ".docx". For an
                // extensionless name such as "C:\v1.2\memo" the split falls inside the folder
                // name, giving "C:\v1" and ".2\memo".
                int nExtLoc = wsNewFile.FullName.LastIndexOf(".");
                string strIManExtention = "";
                string strIManPathOnly = wsNewFile.FullName;
                if (nExtLoc > 0)
                {
                    strIManExtention = wsNewFile.FullName.Substring(nExtLoc);
                    strIManPathOnly = wsNewFile.FullName.Substring(0, nExtLoc);
                }

                // A stem longer than WSMPEXT_MAX_FILEPATH is cut to one character less than that
                // limit, and the extension is attached again.
                if (strIManPathOnly.Length > WSMPEXT_MAX_FILEPATH)
                {
                    string strIManPathOnly2 = strIManPathOnly.Substring(0, (WSMPEXT_MAX_FILEPATH - 1));
                    if (strIManPathOnly2 != null && strIManPathOnly2.Length > 0)
                    {
                        wsNewFile.FullName = strIManPathOnly2 + strIManExtention;
                    }
                }

                // The save format comes from the chosen index and the command's native file type,
                // and the format id comes back by reference.
                SaveAsFormat = _applicationHelper.GetFileSaveAsType(lSaveAsTypesIndex,
                        wsCheckinDoc.NativeFileType, ref FormatID);
                // The helper can refuse saving a non-native type under the target name, which
                // returns false.
                if (_applicationHelper.CancelNoneNativeFileTypeSave(SaveAsFormat, wsNewFile.Name))
                {
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                // Any failure is logged and shown to the user, and the method returns false.
                LogHelper.PublishException(ExceptionType.iXC, exception, string.Empty);
                string strMessage = LocalizableResources.ERROR_SAVEOPTION;
                using (EnableThemingInScope enableThemingOn = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage + Environment.NewLine, exception.GetType().ToString() + Environment.NewLine + exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }
            return false;
        }
	}
}
