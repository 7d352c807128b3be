/*
 * Saves the active Office document as a fixed-format export into the document management system,
 * and asks the check-in command where a save should go before a check-in.
 * SaveFixedFormatDocToWorkSite first runs the extensibility hooks, then asks for a save target. If
 * it gets one, it exports through SaveAsFixedFormatDocument, runs the check-in command, relates
 * the new file to its source and can open the result through OpenFixedFormatTypeDocument. If no
 * target is chosen during a new-version save in edit mode, it checks in the edits, exports a copy,
 * imports that copy as a new version and reopens the original for reading. The global cache
 * carries "ExportParams" and "Doc-ID" between these steps, and the pending-document hash and list
 * are changed together under _pendingLock. GetSaveOptionBeforeCheckin fills the check-in command,
 * shows its path dialog while the switch manager is suspended, and hands back the chosen
 * disposition, target file and save-as format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.IManExProfile;
using Com.Jaldenex.Worksite.iManExt;
using Jaldenex.Worksite.Common;
using Microsoft.Win32;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        #region save as fixed format functions
        /// <summary>
        /// Returns true only when a save target was chosen and that branch finishes. Every other
        /// path returns false, including a fallback new-version save that succeeds and any handled
        /// exception. CancelDefault and Cancel are outputs for the caller: CancelDefault tells the
        /// host whether to skip its own save, and Cancel records a user or extension cancel.
        /// </summary>
        internal bool SaveFixedFormatDocToWorkSite(WSFile wsCurrentFile, EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool Cancel)
        {
            try
            {
                SnapConnect(false); // if this is called before anything has been established
                // In these two modes the method returns before CancelDefault is touched, so the
                // host's own save goes ahead unchanged.
                if (_enumApplicationMode == EnumApplicationMode.AggControl || _enumApplicationMode == EnumApplicationMode.None)
                {
                    return false;
                }
                // From here on the host's built-in save is suppressed, unless an extension asks
                // for it back through doNotSave.
                CancelDefault = true;
                // wsCurrentFile is passed by ref, so a missing or unnamed file is replaced by the
                // active document's file before its FullName is read.
                if (wsCurrentFile == null || wsCurrentFile.Name.Length == 0)
                    _applicationHelper.GetActiveDocumentFullName(ref wsCurrentFile);
                String strFullPath = wsCurrentFile.FullName;
                // appInt is passed by ref into the save-option call below, which can change it
                // before it is used for the export.
                int appInt = _applicationHelper.GetActiveDocumentFileFormat(); // format to save as
                string strFormat = null;

                Cancel = false;
                bool doNotSave = false;

                // Both hooks write the same doNotSave flag, and only the second can also set
                // Cancel; the checks below run after both hooks have fired.
                GetWSExtensibility().FireDocumentBeforeSaveAsOptions(wsCurrentFile.Object, ref doNotSave);
                GetWSExtensibility().FireDocumentBeforeSaveAsOptions2(wsCurrentFile.Object, GetWSOptions(), g_GlobalCache, ref doNotSave, ref Cancel);

                // A cancel keeps CancelDefault true, so neither this save nor the host's save
                // takes place.
                if (Cancel)
                {
                    return false;
                }
                if (doNotSave)
                {
                    // The extension declined the custom save, so CancelDefault is cleared to let
                    // the host save the document normally.
                    CancelDefault = false;
                    return false;
                }

                // Read before the dialog and used only in the fallback branch, where 0 allows the
                // checked-out edits to be checked in.
                int preserveOldVersion = _miscUtils.GetPreserveOldVersionInfo();
                WSFile wsNewFile = new WSFile();
                // This call can replace checkinType, wsCheckinDoc, appInt, strFormat and
                // wsNewFile. A true result with no cancel means a target path was chosen.
                if (GetPortableDocSaveOptionBeforeCheckin(wsCurrentFile, ref checkinType, ref wsCheckinDoc, ref appInt, ref strFormat, ref wsNewFile, ref Cancel) && !Cancel)
                {
                    // The path comparison ignores case. When the export target differs from the
                    // open file, the active file is marked as saved.
                    if (String.Compare(wsNewFile.FullName, wsCurrentFile.FullName, true) != 0)
                    {
                        _applicationHelper.SetActiveFileSaved(true);
                    }

                    bool bOpenDocument = false;
                    // bOpenDocument is set from the export parameters' OpenAfterExport flag; it
                    // stays false when no export parameters were cached.
                    bool bResult = SaveAsFixedFormatDocument(wsNewFile.FullName, appInt, strFormat, ref bOpenDocument);
                    String strDocumentID = null;

                    String strTempPath = wsNewFile.FullName;
                    int prevVersionInfo = _miscUtils.GetPreserveOldVersionInfo();
                    // The exported file's profile provides the document id used to open it later;
                    // when that id is empty, the Doc-ID cache entry can supply it below.
                    ExProfileClass profile = new ExProfileClass();
                    profile.LoadFromFile(strTempPath, false);
                    strDocumentID = profile.DocId;

                    IWSFixedFormat wsFixedFormat;
                    // The check-in command runs if any one of these holds: new documents are
                    // always uploaded, the version setting is 1 or 2, or upload optimization for
                    // version editing is off. Otherwise only the cache update and the
                    // relate/history step below run.
                    if (_miscUtils.AlwaysUploadNewDocuments() || prevVersionInfo == 1 || prevVersionInfo == 2 || !_miscUtils.OptimizeVersionEditingUpload())
                    {
                        wsCheckinDoc.ActiveFile = wsNewFile;
                        wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.ReplaceOriginal;
                        wsCheckinDoc.FileCheckinOption = checkinOption;
                        wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.WSOptions = _wsOptions;
                        wsCheckinDoc.WSNewFile = wsNewFile;
                        Cancel = false;
                        FirePreCommandExecute(wsCheckinDoc);
                        bool bOK = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);
                    }
                    WSFile newFileInfo = wsCheckinDoc.WSNewFile as WSFile;
                    if (newFileInfo == null)
                        newFileInfo = wsNewFile;
                    OnStartUpdateUI();
                    wsCheckinDoc.StatusChanged = false;
                    // Copies the command's cache back into the global cache, so values the command
                    // set can be seen by later steps such as the Doc-ID lookup.
                    UpdateGlobalCache(wsCheckinDoc.WSCache);
                    // The check-in command must also implement IWSFixedFormat. If it does not, the
                    // as-cast yields null and the next call throws into the general catch, which
                    // shows the save error.
                    wsFixedFormat = wsCheckinDoc as IWSFixedFormat;
                    wsFixedFormat.RelateAndHistory(wsCurrentFile.FullName, wsNewFile.FullName);

                    if (bOpenDocument)
                    {
                        // The cached Doc-ID is used only when the profile had no id and the
                        // no-zero-byte-creation option is set. It is removed once read, so the id
                        // opens one document and is then gone from the cache.
                        if (String.IsNullOrEmpty(strDocumentID) && _bNoZeroByteCreation)
                        {
                            WSCache wsGlobalCache = GetGlobalWSCache();
                            Object oDocId = wsGlobalCache.ItemByName("Doc-ID");
                            if (oDocId != null)
                            {
                                wsGlobalCache.RemoveByName("Doc-ID");
                                strDocumentID = oDocId.ToString();
                            }
                        }
                        OpenFixedFormatTypeDocument(strDocumentID);
                    }
                    return true;
                }
                // Fallback when no target was chosen: it runs only for a new-version save in edit
                // mode that was not cancelled.
                if (!Cancel && checkinType == EnumCheckinDisposition.AlwaysSaveNewVersion && _enumApplicationMode == EnumApplicationMode.Edit)
                {
                    bool bOK = true;

                    String strActiveDocumentFullName = String.Empty;
                    object oActiveDocument = null;
                    // The active document is saved natively first, so the edits checked in and the
                    // export made below both hold its current content.
                    _applicationHelper.GetActiveDocumentFullName(ref strActiveDocumentFullName, out oActiveDocument);
                    _applicationHelper.SaveDocument(oActiveDocument);

                    // New version case
                    if (preserveOldVersion == 0 && _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                    {
                        // Checks the checked-out file's edits in over the original. WSNewFile and
                        // NativeSaveAsTypes are cleared so values from the earlier dialog do not
                        // carry into this check-in.
                        wsCurrentFile.NewVersionOrDocument = false;
                        wsCheckinDoc.ActiveFile = wsCurrentFile;   // the checked out file
                        wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.ReplaceOriginal;
                        wsCheckinDoc.FileCheckinOption = EnumCheckinOption.CheckinEdits;
                        wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.WSOptions = _wsOptions;
                        wsCheckinDoc.WSNewFile = null;
                        wsCheckinDoc.NativeSaveAsTypes = null;
                        FirePreCommandExecute(wsCheckinDoc);
                        bOK = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);
                    }

                    // bOK is still true when the edit check-in above was skipped, so the export
                    // runs in that case too.
                    if (bOK)
                    {
                        //Export a copy as pdf or xps file
                        String[] exts = null;
                        int saveAsTypesIndex = 0;
                        // exts and saveAsTypesIndex come back by ref from the application helper;
                        // the returned types are stored on the command for its later use.
                        wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentExportAsFixedFormatTypes(ref exts, ref saveAsTypesIndex);

                        string pdfExt = ".pdf";
                        // Example: exts {"pdf","xps"} with index 1 gives ".xps". The helper may
                        // return extensions without a dot, so one is added. An empty list or an
                        // index past its end keeps the ".pdf" default.
                        if (exts.Length != 0 && saveAsTypesIndex < exts.Length)
                        {
                            pdfExt = exts[saveAsTypesIndex];
                            if ((pdfExt.Length > 0) && (pdfExt[0] != '.'))
                            {
                                pdfExt = "." + pdfExt;
                            }
                        }

                        string fileName = "";
                        // Example: a checked-out "...\Memo.docx" exports to "...\Memo.docx.pdf",
                        // which keeps the original extension. Any other file exports to the
                        // configured directory as "Memo.pdf".
                        if (_fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                        {
                            fileName = wsCurrentFile.FullName + pdfExt;
                        }
                        else
                        {
                            fileName = _miscUtils.GetNetRightPdfDirectoryPath() + @"\" + Path.GetFileNameWithoutExtension(wsCurrentFile.Name) + pdfExt;
                        }

                        bool bOpenDocument = false;
                        // The export reuses appInt and strFormat from the earlier steps; strFormat
                        // is still null unless the save-option call set it.
                        bool exportResult = SaveAsFixedFormatDocument(fileName, appInt, strFormat, ref bOpenDocument);

                        // For a file from the repository, the export is checked in as a new
                        // version of the current document without checking in edits. WSNewFile
                        // points at the export path and carries the source file's Object.
                        if (exportResult && _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                        {
                            #region import the new version from the pdf/xps file

                            // Uses the command's own WSNewFile if it holds a WSFile, and otherwise
                            // falls back to the blank WSFile created earlier.
                            WSFile wsNewFileInfo = wsCheckinDoc.WSNewFile as WSFile;
                            if (wsNewFileInfo == null)
                                wsNewFileInfo = wsNewFile;

                            wsNewFileInfo.FullName = fileName;
                            wsNewFileInfo.Object = wsCurrentFile.Object;

                            wsCheckinDoc.ActiveFile = wsCurrentFile;
                            wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.AlwaysSaveNewVersion;
                            wsCheckinDoc.FileCheckinOption = EnumCheckinOption.DoNotCheckinEdits;
                            wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                            wsCheckinDoc.WSCache = g_GlobalCache;
                            wsCheckinDoc.WSOptions = _wsOptions;
                            wsCheckinDoc.WSNewFile = wsNewFileInfo;
                            FirePreCommandExecute(wsCheckinDoc);
                            bOK = wsCheckinDoc.Execute(ref Cancel);
                            FirePostCommandExecute(Cancel, wsCheckinDoc);

                            #endregion
                        }
                        else if (exportResult) // save as without checkout, import a new document
                        {
                            // For a file from outside the repository, the user picks a target
                            // document in a single-selection open dialog. The export is then
                            // imported as a new version of that document.
                            ICommand cmd = new Com.Jaldenex.Worksite.iManExt2.IManFileOpenCmdClass();
                            ContextItems contextItems = new ContextItemsClass();
                            contextItems.Add("IManExt2.MultiFileSelection", false);
                            contextItems.Add("ParentWindow", _miscUtils.GetHWnd());

                            contextItems.Add("NRTDMS", WSApplication.GetWSApplication().DMS);
                            contextItems.Add("OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
                            cmd.Initialize(contextItems);
                            cmd.Execute();

                            // Only the first selected item is used, and a shortcut is resolved to
                            // the content it points to. If nothing is selected, mdoc stays null,
                            // nothing is imported and the export file is left on disk.
                            object selectedvalue = contextItems.Item("SelectedIManObjects");
                            IManDocument mdoc = null;
                            object[] contentOut = selectedvalue as object[];
                            if (contentOut != null)
                            {
                                object objValue = contentOut.GetValue(0);
                                IManContentShortcut scut = objValue as IManContentShortcut;
                                if (scut != null)
                                {
                                    Com.Jaldenex.WorkSite.weldaVo.IManContent objm = scut.Resolve();
                                    mdoc = objm as IManDocument;
                                }
                                else
                                {
                                    mdoc = objValue as IManDocument;
                                }
                            }
                            if (mdoc != null)
                            {
                                contextItems = new ContextItemsClass();
                                ICommand newCmd = new ImportNewVersionCmdClass();
                                contextItems.Add("IManExt.Import.Filename", fileName);
                                contextItems.Add("NRTDocument", mdoc);
                                newCmd.Initialize(contextItems);
                                newCmd.Execute();
                                // The local export is deleted after the import; if the delete
                                // fails, the error is ignored and the file stays.
                                try
                                {
                                    File.Delete(fileName);
                                }
                                catch { }
                            }
                        }
                    }

                    // Reopening runs only for repository documents and only when the last check-in
                    // or the skipped edit step left bOK true.
                    if (bOK && _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                    {
                        #region normal checkin processing

                        if (wsCheckinDoc.WSNewFile != null && String.Compare(wsCheckinDoc.WSNewFile.FullName, wsCurrentFile.FullName, true) != 0)
                        {
                            _applicationHelper.SetActiveFileSaved(true);
                        }

                        // The host's copy is closed before the file's attributes are checked or
                        // changed and before it is reopened.
                        _applicationHelper.CloseProtectedFile(wsCurrentFile.FullName);

                        // Runs only when the local file still exists and is not read-only.
                        if (System.IO.File.Exists(wsCurrentFile.FullName) && (System.IO.File.GetAttributes(wsCurrentFile.FullName) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                        {
                            LogHelper.Debug("SaveFixedFormatDocToWorkSite lock m_objPendingDocs");
                            // The document is removed from the hash and from the list inside the
                            // same lock, so the two pending collections stay in step.
                            lock (_pendingLock)
                            {
                                if (m_objPendingDocsHash.Count > 0)
                                {
                                    if (m_objPendingDocsHash.Contains(wsCurrentFile.FullName))
                                    {
                                        //Pending Doc
                                        LogHelper.Debug("SaveFixedFormatDocToWorkSite removing pending document " + wsCurrentFile.FullName);
                                        PendingDoc pendingDoc = (PendingDoc)m_objPendingDocsHash[wsCurrentFile.FullName];
                                        m_objPendingDocsHash.Remove(wsCurrentFile.FullName);
                                        m_objPendingDocs.Remove(pendingDoc);
                                    }
                                }
                            }
                            // If the document id from the path resolves to an object, a silent
                            // open command with no version prompts runs, overwriting the local
                            // file, and the file is reopened for reading.
                            string strDocId = MiscUtils.GetDocIDFromPath(wsCurrentFile.FullName);
                            IManObject objDoc = MiscUtils.GetObjectByID(strDocId) as IManObject;
                            if (objDoc != null)
                            {
                                ICommand cmd = new OpenCmdClass();
                                ContextItems contextItems = new ContextItemsClass();
                                // The object is wrapped in a DispatchWrapper array, so the command
                                // receives it as an IDispatch reference.
                                System.Runtime.InteropServices.DispatchWrapper[] selFolders = new System.Runtime.InteropServices.DispatchWrapper[1];
                                selFolders.SetValue(new System.Runtime.InteropServices.DispatchWrapper(objDoc), 0);
                                contextItems.Add("SelectedNRTDocuments", selFolders);
                                selFolders.SetValue(null, 0);

                                contextItems.Add("IManExt.OpenCmd.Integration", true);
                                contextItems.Add("IManExt.CheckoutCmd.OverwriteExistingFile", true);
                                contextItems.Add("IManExt.CheckoutCmd.NoVersionPrompts", true);
                                contextItems.Add("IManExt.CheckoutCmd.NoCheckOutVersionPrompts", true);
                                contextItems.Add("IManExt.OpenCmd.NoCmdUI", true);
                                // The offsite DMS is added to the context only when one exists.
                                if (WSApplication.GetWSApplication().OffSiteDMS != null)
                                {
                                    contextItems.Add("OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
                                }
                                contextItems.Add("ParentWindow", this._miscUtils.GetHWnd());
                                contextItems.Add("IManExt.OpenCmd.SilentOK", true);
                                cmd.Initialize(contextItems);
                                cmd.Execute();

                                WSFiles files = new WSFiles();
                                files.Add(wsCurrentFile);
                                IWSFiles wsSelectedFiles = files;
                                _applicationHelper.OpenFileInApplication(wsSelectedFiles, EnumFileOpenType.FileOpenForRead, ref Cancel);
                            }
                            else
                            {
                                // When the id does not resolve, the local file is marked read-only
                                // on disk and in the WSFile before it is reopened read-only.
                                wsCurrentFile.ReadOnly = true;
                                System.IO.File.SetAttributes(wsCurrentFile.FullName, FileAttributes.ReadOnly);

                                WSFiles files = new WSFiles();
                                files.Add(wsCurrentFile);
                                IWSFiles wsSelectedFiles = files;
                                _applicationHelper.OpenFileInApplication(wsSelectedFiles, EnumFileOpenType.FileOpenForReadOnly, ref Cancel);
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (COMException comException)
            {
                // This one COM error code is dropped without a log entry or a message. Every other
                // COM error is logged and shown with the file's path.
                if (comException.ErrorCode != unchecked((int)0x800A03EC))
                {
                    LogHelper.PublishException(ExceptionType.Normal, comException, string.Empty);
                    string strErrorMessage = Properties.LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile.FullName);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strErrorMessage + Environment.NewLine, comException.GetType().ToString() + Environment.NewLine + comException.Message, ExceptionHelper.GetCompleteStackTrace(comException));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Normal, ex, string.Empty);
                string strErrorMessage = Properties.LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrorMessage + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return false;
        }

        /// <summary>
        /// Exports the active document only when "ExportParams" is in the global cache. With no
        /// parameters it exports nothing and still returns true; it returns false only when
        /// parameters exist but no document is active. The parameters are removed after a
        /// successful conversion, so each set is used for one export.
        /// </summary>
        private bool SaveAsFixedFormatDocument(String strFullName, int nFileFormat, String FormatID, ref bool bOpenDocument)
        {
            bOpenDocument = false;
            Object oFileName = strFullName;
            iManExtInterfaces.IExportAsFixedFormat wsExporttoDocFormat = new dortaLia.ExportAsFixedFormat();
            WSCache objGlobalWSCache = GetGlobalWSCache();
            Object objItem = objGlobalWSCache.ItemByName("ExportParams");
            if (objItem != null)
            {
                iManExtInterfaces.IExportAsFixedFormatParams exportFFParams = objItem as iManExtInterfaces.IExportAsFixedFormatParams;
                exportFFParams.OutputFileName = oFileName;
                Object activeDocument = _applicationHelper.GetActiveFile();
                if (activeDocument == null)
                {
                    return false;
                }
                string returnString = wsExporttoDocFormat.ConvertDocumentWithParams(activeDocument, exportFFParams);
                bOpenDocument = exportFFParams.OpenAfterExport;
                objGlobalWSCache.RemoveByName("ExportParams");
            }
            return true;
        }

        /// <summary>
        /// Looks up the "ViewWSDocument" event registration and creates its handler from the
        /// assembly and action named there. It returns without doing anything if the registration
        /// or the instance is missing or the instance is not an IViewWSDocument; otherwise the
        /// handler gets the viewer path and the document id.
        /// </summary>
        private void OpenFixedFormatTypeDocument(String strDocId)
        {
            string acrobatApp = _miscUtils.GetAcrobatApplicationPath();
            string viewWSDocId = "ViewWSDocument";
            IWSEvent viewWSDocEvent = _wsEvents.ItemByWorkSiteId(viewWSDocId);
            if (viewWSDocEvent == null) return;

            Object objCmdObj = _miscUtils.CreateInstance(viewWSDocEvent.AssemblyName, viewWSDocEvent.OnAction, true);
            if (objCmdObj == null) return;

            if (objCmdObj is IViewWSDocument)
            {
                IViewWSDocument wsViewDoc = (IViewWSDocument)objCmdObj;
                wsViewDoc.ApplicationPath = acrobatApp;
                wsViewDoc.OpenDocument(strDocId);
            }
        }
        #endregion

        /// <summary>
        /// Does nothing here; a derived class can override it to act on the Word document.
        /// </summary>
        protected virtual void RewriteAllWordOLELinks(Microsoft.Office.Interop.Word.Document objActiveDocument)
        {
        }

        /// <summary>
        /// Fills the check-in command and shows its path dialog, then returns the chosen
        /// disposition, target file, save-as format and format ID through the ref parameters. It
        /// returns true only when a target exists and the host allows that file type. Any exception
        /// is logged and shown, and the method returns false.
        /// </summary>
        internal virtual bool GetSaveOptionBeforeCheckin(WSFile wsFile, ref EnumCheckinDisposition checkinType, ref IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref int SaveAsFormat, ref String FormatID, ref WSFile wsNewFile, ref bool Cancel)
        {
            try
            {
                // When no command is passed in, one is created from the "WSSaveDocument" event
                // registration and returned to the caller through the ref parameter. A missing
                // registration returns false, and an instance of the wrong type throws the
                // localized error, which the catch below shows.
                if (wsCheckinDoc == null)
                {
                    IWSEvent wsEvent = _wsEvents.ItemByWorkSiteId("WSSaveDocument");
                    if (wsEvent == null)
                        return false;
                    Object objCmdObj = _miscUtils.CreateInstance(wsEvent.AssemblyName, wsEvent.OnAction, true);
                    if (objCmdObj is IWSCheckinDocument)
                    {
                        wsCheckinDoc = objCmdObj as IWSCheckinDocument;
                    }
                    if (wsCheckinDoc == null)
                    {
                        throw new Exception(Properties.LocalizableResources.IDS_CREATECMD_FAILED.Replace("%1", wsEvent.OnAction));
                    } 
                }
                bool bEnableSaveAsTypeSelection = true;
                // A file with no path returns false before the command is set up or any dialog is
                // shown.
                if (wsFile.FullName == null || wsFile.FullName.Length == 0)
                    return false;

                wsFile.DefaultDescription = _applicationHelper.GetActiveDocumentDefaultDescription();
                string[] extensions = null;

                wsCheckinDoc.ActiveFile = wsFile;
                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                wsCheckinDoc.FileSaveDisposition = checkinType;

                // lSaveAsTypesIndex is updated by ref here. The same index is then stored on the
                // file and as both the current and the original index on the command.
                wsCheckinDoc.NativeSaveAsTypes = _applicationHelper.GetDocumentSaveAsTypes(wsFile.FullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsTypeSelection);
                wsFile.SelectedFileTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.EnableNativeSaveAsTypeSelection = bEnableSaveAsTypeSelection;

                wsCheckinDoc.WSCache = g_GlobalCache;
                wsCheckinDoc.WSOptions = _wsOptions;
                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                wsCheckinDoc.ApplicationObject = applicationObject;
                wsCheckinDoc.ApplicationName = _applicationHelper.GetApplicationName();
                wsCheckinDoc.IsOperatingInOffice2007OrLater = true;
                wsCheckinDoc.OriginalNativeSaveAsTypeIndex = lSaveAsTypesIndex;
                wsCheckinDoc.NativeSaveAsTypeExtensions = extensions;
                // The extension hook gets the command through its base interface and may change
                // it, so the command is cast back afterwards.
                IWSBaseInterface wsBase = (IWSBaseInterface)wsCheckinDoc;
                GetWSExtensibility().FireCommandPreGetFileCheckinPath(wsBase);
                wsCheckinDoc = wsBase as IWSCheckinDocument;
                // The switch manager is suspended while the path dialog is shown and resumed right
                // after it.
                WSApplication.GetWSApplication().SuspendSwitchManager();
                LogHelper.Debug("WSCommandManager.GetSaveOptionBeforeCheckin m_bSaveSync=" + m_bSaveSync.ToString());
                // m_bSaveSync is a one-shot flag: it forces ReplaceOriginal for this call only and
                // is cleared straight away.
                if (m_bSaveSync)
                {
                    wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.ReplaceOriginal;
                    m_bSaveSync = false;
                    LogHelper.Debug("WSCommandManager.GetSaveOptionBeforeCheckin set m_bSaveSync=" + m_bSaveSync.ToString());
                }
                else
                {
                    LogHelper.Debug("WSCommandManager.GetSaveOptionBeforeCheckin doing nothing as m_bSaveSync=" + m_bSaveSync.ToString());
                }
            

                bool bContinueExecute = wsCheckinDoc.GetFilePathForCheckin(ref Cancel);    // the checkin type has changed if required
                WSApplication.GetWSApplication().ResumeSwitchManager();
                // From here wsBase holds the file-close handler rather than the command, so the
                // post-dialog hooks receive that handler and it is stored back below.
                wsBase = _wsFileCloseHandler;
                if (Cancel)
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(wsBase);
                }
                else if (bContinueExecute)
                {
                    GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(wsBase);
                }
                else
                {
                    // Reached when the dialog was neither cancelled nor confirmed. The setting
                    // must be the string "1" and the disposition must be new-version for the edits
                    // to be checked in and the dialog shown again.
                    Object objSettings = g_GlobalCache.ItemByName("VersionEditing");
                    if (objSettings != null && objSettings.ToString() == "1" && wsCheckinDoc.FileSaveDisposition == EnumCheckinDisposition.AlwaysSaveNewVersion)
                    {
                        //Perform a new version command first
                        //If this is cancelled, we can still do a new document, which will be done by the Save dialog when we return
                        wsCheckinDoc.CheckDocumentVersionControlInfo = false;
                        wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                        wsCheckinDoc.FileCheckinOption = EnumCheckinOption.CheckinEdits;
                        wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.ReplaceOriginal;
                        wsCheckinDoc.ApplicationObject = applicationObject;
                        wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                        wsCheckinDoc.WSOptions = _wsOptions;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.StatusChanged = false;
                        FirePreCommandExecute(wsCheckinDoc);
                        bool bOK = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);
                        // Only when that check-in succeeded and was not cancelled is the dialog
                        // shown again, with the file and the new-version disposition restored.
                        if (!Cancel & bOK)
                        {
                            wsCheckinDoc.ActiveFile = wsFile;
                            wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.AlwaysSaveNewVersion;
                            WSApplication.GetWSApplication().SuspendSwitchManager();
                            bContinueExecute = wsCheckinDoc.GetFilePathForCheckin(ref Cancel);    // the checkin type has changed if required
                            WSApplication.GetWSApplication().ResumeSwitchManager();
                            if (Cancel)
                            {
                                GetWSExtensibility().FireCommandPostGetFileCheckinPathOnCancel(wsBase);
                            }
                            else if (bContinueExecute) 
                            {
                                GetWSExtensibility().FireCommandPostGetFileCheckinPathOnOK(wsBase);
                            }
                        }
                    }
                }

                _wsFileCloseHandler = wsBase as IWSFileCloseHandler;
                // The outputs change only when the dialog said to continue; the save-as index is
                // then taken from the chosen file.
                if (bContinueExecute)
                {
                    checkinType = wsCheckinDoc.FileSaveDisposition;
                    wsNewFile = wsCheckinDoc.WSNewFile as WSFile;
                    lSaveAsTypesIndex = wsNewFile.SelectedFileTypeIndex;
                }
                UpdateGlobalCache(wsCheckinDoc.WSCache);
                // Returns false on cancel, or when no target path exists and the disposition is
                // new document, new version or Cancel. ReplaceOriginal goes on without a new path.
                if (Cancel || (((wsNewFile == null) || (String.IsNullOrEmpty(wsNewFile.Path))) && ((checkinType == EnumCheckinDisposition.AlwaysSaveNewDocument) || (checkinType == EnumCheckinDisposition.AlwaysSaveNewVersion) || (checkinType == EnumCheckinDisposition.Cancel))))
                {
                    return false;
                }

                // Splits off the extension only when the last dot is past the first character. If
                // the rest of the path is longer than WSMPEXT_MAX_FILEPATH, it is cut to one
                // character under that limit and the extension is added back. For example, with a
                // limit of 10, a 14-character base path keeps its first 9 characters plus ".pdf".
                int index = wsNewFile.FullName.LastIndexOf(".");
                string szExt = "";
                string szNoExtFullName = wsNewFile.FullName;
                if (index > 0)
                {
                    szExt = wsNewFile.FullName.Substring(index);
                    szNoExtFullName = wsNewFile.FullName.Substring(0, index);
                }
                if (szNoExtFullName.Length > WSMPEXT_MAX_FILEPATH)
                {
                    string szShortenedName = szNoExtFullName.Substring(0, WSMPEXT_MAX_FILEPATH - 1);
                    if (szShortenedName != null && szShortenedName.Length > 0)
                    {
                        wsNewFile.FullName = szShortenedName + szExt; 
                    }
                }

                // Maps the chosen index and the command's native file type to the host's save
                // format; the format ID is returned by ref.
                SaveAsFormat = _applicationHelper.GetFileSaveAsType(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType, ref FormatID);

                // The host helper can refuse to save a non-native type for this file name; in that
                // case no save is done and false is returned.
                if (_applicationHelper.CancelNoneNativeFileTypeSave(SaveAsFormat, wsNewFile.Name))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Normal, ex, string.Empty);
                string strErrorMessage = Properties.LocalizableResources.ERROR_SAVEOPTION;
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrorMessage + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return false;
        }
    }
}
