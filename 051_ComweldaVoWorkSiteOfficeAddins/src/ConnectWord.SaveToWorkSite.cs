using System.IO;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using Com.weldaVo.WorkSiteOfficeAddins.Parameters;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using FileDialog = Microsoft.Office.Interop.Word.FileDialog;
using constantsWord3 = Microsoft.Office.Interop.Word.Constants;
using textLogger = Com.weldaVo.WorkSiteLib.LogHelper;
using ProtectedViewWindow = Microsoft.Office.Interop.Word.ProtectedViewWindow;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using System;
    using System.Windows.Forms;

    using Com.weldaVo.WorkSiteOfficeAddins.Enums;

    using IManDMSApp;

    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        #region Public Methods

        /// <summary>
        /// true to  Check if Word auto recovery file was generated
        /// false otherwise.
        /// </summary>
        private bool IsAutoRecoveredFileExisted(_Document Doc)
        {
            // A null document has nothing to recover, so the registry and folder scan are skipped.
            if (Doc == null)
            {
                return false;
            }
            //if the word document is a document synchronized from work site
            //do not ask user if he/she wants to recover.
            //instead, user will be asked either replace original version, add new version or add new document.
            if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
            {
                return false;
            }
            bool isExist = false;
            string autosavePath = null;
            bool Use_Autosave = false;
            // The key path uses Word's own version string, so a Version of "16.0" reads
            // "Software\Microsoft\Office\16.0\Word\Options\" under the current user.
            string regKey = "Software\\Microsoft\\Office\\" + m_wdApp.Version + "\\Word\\Options\\";
            // OpenSubKey returns null when the key is absent. In that case Use_Autosave stays
            // false and the method returns false below. The using block disposes the key before
            // the folder scan.
            using (RegistryKey wordRegKey = Registry.CurrentUser.OpenSubKey(regKey))
            {
                if (wordRegKey != null)
                {
                    //If TRUE, Word will take snapshots of recoverable data at a preset interval.
                    // By default, the interval is ten minutes
                    object useAutoSavObj = wordRegKey.GetValue("AutosaveInterval", WORD2007SAVEFORMATINDEX_TEXT);
                    // Convert.ChangeType accepts the value whether it was stored as a DWORD or as
                    // a numeric string. An interval of 0 or less counts as autosave being off.
                    if (useAutoSavObj!=null && (int)Convert.ChangeType(useAutoSavObj,typeof(int))>0)
                    {
                        // A missing KeepUnsavedChanges value defaults to 1, so only an explicit
                        // value other than 1 turns the check off.
                        object keepAll = wordRegKey.GetValue("KeepUnsavedChanges" ,1);
                        if (keepAll != null &&
                            ((int)Convert.ChangeType(keepAll, typeof(int))) == 1)
                        {
                            Use_Autosave = true;
                        }   
                    }
                    if (Use_Autosave)
                    {
                        // The "as string" cast yields null for a non-string value, which sends the
                        // method to the default folder below.
                        autosavePath = wordRegKey.GetValue("AUTOSAVE-PATH") as string;
                    }
                }
            }

            // Without autosave enabled there can be no recovery file, so the folder is never
            // touched.
            if (!Use_Autosave)
            {
                return false;
            }

            if (string.IsNullOrEmpty(autosavePath))
            {
                // The fallback is the roaming application data folder plus "Microsoft\Word\", for
                // example "...\AppData\Roaming\Microsoft\Word\".
                autosavePath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    @"Microsoft\Word\");
            }

            if (Directory.Exists(autosavePath))
            {
                DirectoryInfo directory = new DirectoryInfo(autosavePath);
                // Holds the document name without its extension plus ".asd". For example,
                // "Report.docx" gives "Report.asd".
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(Doc.Name) + ".asd";
                foreach (FileInfo autoRecoveredFile in directory.EnumerateFiles())
                {
                    // The match is a case-sensitive suffix test, so "AutoRecovery save of
                    // Report.asd" matches "Report.asd". The first match ends the scan.
                    if (autoRecoveredFile.Name.EndsWith(fileNameWithoutExtension))
                    {
                        isExist = true;
                        break;
                    }
                }
            }
            // Stays false when the folder does not exist or no file name ends with the expected
            // name.
            return isExist;
        }

        /// <summary>
        /// Returns true when sExt equals one entry in the comma-separated list from
        /// GetDisableSavePromptOnCloseExt. It returns false when either the list or the extension
        /// is blank.
        /// </summary>
        private bool IsSavePormptDisabled(string sExt)
        {
            bool isDisable = false;
            string extRefusedSavePrompt = GetDisableSavePromptOnCloseExt();
            textLogger.Debug("IsSavePormptDisabled NT-65777 ext excluded:" + extRefusedSavePrompt);
            if (!string.IsNullOrWhiteSpace(extRefusedSavePrompt) && !string.IsNullOrWhiteSpace(sExt))
            {
                // Only an extension that starts with a dot is stripped, trimmed and lowercased, so
                // ".DOCX" becomes "docx". An extension given without a dot is compared exactly as
                // passed in.
                if (sExt.IndexOf(".") == 0) sExt = sExt.Substring(1).Trim().ToLower();
                // Empty entries produced by consecutive commas are skipped inside the loop.
                string[] sExtArray = extRefusedSavePrompt.Split(',');
                foreach (string refusedSaveExt in sExtArray)
                {
                    textLogger.Debug("IsSavePormptDisabled NT-65777 ext:  " + refusedSaveExt);
                    // Once a match sets isDisable, this guard stops any later entry from setting
                    // it back to false.
                    if (!isDisable && !string.IsNullOrEmpty(refusedSaveExt))
                    {
                        // Each list entry is trimmed and lowercased before comparing, so the list
                        // "docx, DOTM" matches "dotm".
                        isDisable = sExt == refusedSaveExt.Trim().ToLower();
                        textLogger.Debug("IsSavePormptDisabled NT-65777 save on close will be excluded for " + sExt);
                    }
                        
                }
                    
            }
            return isDisable;
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Define the behaviors when the user wants access to save command before.
        /// </summary>
        /// <param name="CancelDefault">Indicates that if the cancel the default command.</param>
        /// <param name="handled">Indicates that if handle this event.</param>
        internal virtual void OnFileSave(ref bool CancelDefault, ref bool handled)
        {

            // Every exception is swallowed without logging, and the method returns with the flags
            // as they stood when it was thrown.
            try
            {
                // Each early return leaves handled and CancelDefault as the caller passed them, so
                // the decision stays with the caller and Word.
                if (IsProtectedViewActivated()) return;
                if (m_wdApp.Documents.Count == 0)
                {
                    return;
                }
                // Documents that this check reports as hosted in another container are left to
                // Word's own save.
                if (IsOperatingInsideOtherContainer(m_wdApp.ActiveDocument) == true)
                {
                    return;
                }

                //If we're in passive connection mode, just leave
                if (_miscUtils.IsPassiveMode())
                {
                    return;
                }

                // AttachedEx mode is treated like passive mode: the add-in does not intervene.
                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EnumApplicationModeAttachedEx)
                {
                    return;
                }

                // handled is set before dispatch. A document that has a path and is not read-only
                // reaches neither branch, so it returns with handled true and CancelDefault as
                // passed in.
                handled = true;
                // An empty Path means the document has never been written to disk, so it goes
                // through the new-document flow.
                if (string.IsNullOrEmpty(m_wdApp.ActiveDocument.Path))
                {
                    SaveBlankToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                    return;
                }
                // A read-only local file cannot be saved in place, so it is checked in as a new
                // document instead.
                if (m_wdApp.ActiveDocument.ReadOnly)
                {
                    SaveLocalToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                    return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves a blank document to the WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveBlankToWorkSite(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            // Both flags start as true, so every exit except the not-attached and failed-dialog
            // cases keeps Word's own save suppressed.
            handled = true;
            CancelDefault = true;
            try
            {
                // SnapConnect(false) runs before the mode is read. Only the Attached mode
                // continues.
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode lConnectionStatus = _wsCmdMgr.GetConnectionMode();
                if (lConnectionStatus != EnumApplicationMode.EnumApplicationModeAttached)
                {
                    // Clearing both flags hands the save back to Word when there is no attached
                    // session.
                    CancelDefault = false;
                    handled = false;
                    return false;
                }
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                WSFile wsCheckinNewFile = new WSFile();
                // sk is filled by GetFilePathForNewDocument, and a true value ends the flow just
                // like a false return.
                bool sk = false;
                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile,
                                                        ref wsCheckinDoc,
                                                        ref lSaveAsTypesIndex,
                                                        ref wsCheckinNewFile,
                                                        ref sk) || sk)
                {
                    // The WSFile's reference to the Word document is cleared before returning.
                    // CancelDefault takes the value of sk, so Word's save stays suppressed only
                    // when sk came back true.
                    wsCurrentFile.Object = null;
                    handled = false;
                    CancelDefault = sk;
                    return false;
                }

                // The Word save format is derived from the save-as type index chosen in the dialog
                // and the checkin object's native file type.
                int lFileType = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                // The document is written to the new target path before check-in, so the file
                // exists there when CheckinNewDocument runs.
                var saveResult = SaveDocumentAs(document, wsCheckinNewFile.FullName, lFileType);
                // The document reference is cleared whether or not the write succeeded.
                wsCurrentFile.Object = null;
                if (!saveResult)
                {
                    return false;
                }

                sk = false;
                // sk is reset because the check-in reports through the same flag. The checkin
                // object is cast to IWSCheckinDocument2 for the new-document call.
                if (!(wsCheckinDoc as IWSCheckinDocument2).CheckinNewDocument(ref sk))
                {
                    // On a failed check-in the auxiliary files for the new path are removed and an
                    // error is shown. CancelDefault stays true, so Word does not save again.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(wsCheckinNewFile.FullName);
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }
                // After a successful check-in the checkin object points at the new file. The
                // caption, command UI and shared cache are then refreshed.
                wsCheckinDoc.ActiveFile = wsCheckinNewFile;
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                // Clearing StatusChanged after the check-in stops the same document from being
                // reported as changed.
                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception e)
            {

                // Errors are logged. The method then falls through to return false with the flags
                // as they were when the error was thrown.
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Saves a local document to the WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveLocalToWorkSite(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            // Uses the same connection gate as SaveBlankToWorkSite: only an Attached session
            // continues, otherwise Word saves on its own.
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode lConnectionStatus = _wsCmdMgr.GetConnectionMode();
                if (lConnectionStatus != EnumApplicationMode.EnumApplicationModeAttached)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                // The read-only state is recorded on the WSFile, which the blank-document path
                // does not do.
                wsCurrentFile.ReadOnly = document.ReadOnly;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                // A null checkin object and an index of -1 are passed in.
                // GetFilePathForNewDocument fills both through its ref parameters.
                return this.SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Saves a local document to the WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveLocalToWorkSite(Microsoft.Office.Interop.Word.Document document,
            WSFile wsCurrentFile,
            IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            // Unlike the blank variant, a failed or cancelled dialog here leaves both flags true,
            // so Word's own save stays suppressed.
            handled = true;
            CancelDefault = true;
            try
            {
                WSFile wsCheckinNewFile = new WSFile();
                bool sk = false;
                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile,
                                                        ref wsCheckinDoc,
                                                        ref lSaveAsTypesIndex,
                                                        ref wsCheckinNewFile,
                                                        ref sk) || sk)
                {
                    // Only the document reference is cleared. No file has been written yet at this
                    // point.
                    wsCurrentFile.Object = null;
                    return false;
                }

                // Format selection and the write to the new path follow the same order as in
                // SaveBlankToWorkSite.
                int lFileType = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                var saveResult = SaveDocumentAs(document, wsCheckinNewFile.FullName, lFileType);
                wsCurrentFile.Object = null;
                if (!saveResult)
                {
                    return false;
                }

                sk = false;
                // sk is reused for the check-in call after being reset above.
                if (!(wsCheckinDoc as IWSCheckinDocument2).CheckinNewDocument(ref sk))
                {
                    // On failure the auxiliary files for the new path are deleted, the error is
                    // shown, and false is returned with Word's save still suppressed.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(wsCheckinNewFile.FullName);
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }

                // The last local save time is recorded for the new path only after a successful
                // check-in. The blank-document path does not record it.
                _wsCmdMgr.SetLastLocalSavedTime(wsCheckinNewFile.FullName);
                wsCheckinDoc.ActiveFile = wsCheckinNewFile;
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Saves the document as a new document in WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveWorkSiteAsNewDocument(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            // This is the Save As entry for a new document. It uses the same connection gate and
            // WSFile setup as SaveLocalToWorkSite before delegating.
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode lConnectionStatus = _wsCmdMgr.GetConnectionMode();
                if (lConnectionStatus != EnumApplicationMode.EnumApplicationModeAttached)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                // Passes a null checkin object and an index of -1. The overload can also receive
                // both already filled in by SaveWorkSiteDocumentAs.
                return SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Saves the document as a new document in WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveWorkSiteAsNewDocument(Microsoft.Office.Interop.Word.Document document,
            WSFile wsCurrentFile,
            IWSCheckinDocument wsCheckinDoc,
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            // Shared by the entry above and by SaveWorkSiteDocumentAs, which passes in the checkin
            // object and type index returned by GetDocumentSaveAsOption.
            handled = true;
            CancelDefault = true;
            try
            {
                WSFile wsCheckinNewFile = new WSFile();
                bool sk = false;
                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile,
                                                        ref wsCheckinDoc,
                                                        ref lSaveAsTypesIndex,
                                                        ref wsCheckinNewFile,
                                                        ref sk) || sk)
                {
                    // A failed or cancelled dialog clears the document reference and returns false
                    // with both flags true.
                    wsCurrentFile.Object = null;
                    return false;
                }

                // Format selection and the write to the new path follow the same order as the
                // other new-document paths.
                int lFileType = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                var saveResult = SaveDocumentAs(document, wsCheckinNewFile.FullName, lFileType);
                wsCurrentFile.Object = null;
                if (!saveResult)
                {
                    return false;
                }

                sk = false;
                // The check-in result is stored rather than acted on at once, because the
                // save-time and close bookkeeping below runs whether it succeeded or not.
                bool bCheckinResult = (wsCheckinDoc as IWSCheckinDocument2).CheckinNewDocument(ref sk);
                _wsCmdMgr.SetLastLocalSavedTime(wsCheckinNewFile.FullName);
                // Any pending close request for the old path is removed before a new one is
                // registered for it.
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);
                // The third RequestClose argument is true when any one of these holds: version
                // control info is 1, the preserve option is 2, or the preserve option is 1 and
                // either the file is unmodified (0) or the new-version flag is not off. For
                // example, option 1 with a modified file (1) and the flag off gives false.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1 ||
                         _miscUtils.GetPreserveOldVersionInfo() == 2 ||
                         (_miscUtils.GetPreserveOldVersionInfo() == 1 &&
                             _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0) ||
                         (_miscUtils.GetPreserveOldVersionInfo() == 1 &&
                             !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);
                }
                if (!bCheckinResult)
                {
                    // The failure handling uses document.FullName and document.Name as they stand
                    // after SaveDocumentAs, and the message tells the user the local file name.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string s = "New document was not added to WorkSite and saved locally as '{0}'. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(s, document.Name), 
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                    return false;
                }

                // On success the same refresh sequence as the other paths runs: active file,
                // caption, UI, status flag and global cache.
                wsCheckinDoc.ActiveFile = wsCheckinNewFile;
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Saves the document as a new version in WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveWorkSiteAsNewVersion(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            // This is the Save As entry for a new version. It uses the same connection gate and
            // WSFile setup as the other entries.
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode lConnectionStatus = _wsCmdMgr.GetConnectionMode();
                if (lConnectionStatus != EnumApplicationMode.EnumApplicationModeAttached)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                // Delegates with a null checkin object and an index of -1, which the overload
                // fills later through GetFilePathForNewVersion.
                return this.SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Saves the document as a new version in WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveWorkSiteAsNewVersion(Microsoft.Office.Interop.Word.Document document,
            WSFile wsCurrentFile,
            IWSCheckinDocument wsCheckinDoc,
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            // Both flags are preset to true, so every failure below keeps Word's own save
            // suppressed.
            handled = true;
            CancelDefault = true;
            try
            {
                if (_miscUtils.GetPreserveOldVersionInfo() == 1 &&
                    _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 1 &&
                    _miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName))
                {
                    // bSaveDoc is false here because the document is about to be written again by
                    // SaveDocumentAs under the new version's path. The entry point without a
                    // checkin object gets one set up here as for replacing the original.
                    if ((wsCheckinDoc == null && _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != EnumCheckinDisposition.EnumCheckinDispositionReplaceOriginal)
                        || !SaveWorkSiteReplaceOriginal(document, false, wsCheckinDoc, ref CancelDefault, ref handled))
                    {
                        // Both failure cases end the flow: the replace option not being offered
                        // for a missing checkin object, or the replace itself failing. When a
                        // checkin object was passed in, the option lookup is skipped because of
                        // short-circuit evaluation.
                        return false;
                    }
                }

                WSFile wsCheckinNewFile = new WSFile();
                bool sk = false;
                // The checkin object from the replace step, or the one passed in, goes into
                // GetFilePathForNewVersion by ref and can be replaced there.
                if (!_wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile,
                                                        ref wsCheckinDoc,
                                                        ref lSaveAsTypesIndex,
                                                        ref wsCheckinNewFile,
                                                        ref sk) || sk)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                // Format selection and the write to the new version's path follow the same order
                // as the new-document paths.
                int lFileType = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                var saveResult = SaveDocumentAs(document, wsCheckinNewFile.FullName, lFileType);
                wsCurrentFile.Object = null;
                if (!saveResult)
                {
                    return false;
                }

                sk = false;

                // CheckinNewVersion is used here instead of CheckinNewDocument. Its result is held
                // until the bookkeeping below has run.
                bool bCheckinResult = (wsCheckinDoc as IWSCheckinDocument2).CheckinNewVersion(ref sk);
                _wsCmdMgr.SetLastLocalSavedTime(wsCheckinNewFile.FullName);
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);
                // Uses the same decision as SaveWorkSiteAsNewDocument for the third RequestClose
                // argument, checked against the original path.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1 ||
                    _miscUtils.GetPreserveOldVersionInfo() == 2 ||
                    (_miscUtils.GetPreserveOldVersionInfo() == 1 && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0) ||
                    (_miscUtils.GetPreserveOldVersionInfo() == 1 &&
                     !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);
                }

                if (!bCheckinResult)
                {
                    // A failed version check-in deletes the auxiliary files, tells the user the
                    // document remains only locally under its current name, and returns false.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string s = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(s, document.Name), 
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }

                // On success the checkin object is pointed at the new version's file and the
                // caption, UI, status and cache are refreshed.
                wsCheckinDoc.ActiveFile = wsCheckinNewFile;
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Replaces the original document in WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveWorkSiteReplaceOriginal(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            // This is the entry for replacing the original. It uses the same connection gate as
            // the other handlers.
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode lConnectionStatus = _wsCmdMgr.GetConnectionMode();
                if (lConnectionStatus != EnumApplicationMode.EnumApplicationModeAttached)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                IWSCheckinDocument wsCheckinDoc = null;
                // Determine if replace original is allowed.
                if (_wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != EnumCheckinDisposition.EnumCheckinDispositionReplaceOriginal)
                {
                    // Returns false with both flags still true, so Word's save stays suppressed
                    // when replacing the original is not offered.
                    return false;
                }
                // bSaveDoc is true here, so the overload writes the document in place before the
                // check-in.
                return SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Replaces the original document in WorkSite.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual bool SaveWorkSiteReplaceOriginal(Microsoft.Office.Interop.Word.Document document, bool bSaveDoc, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool handled)
        {
            // Checks the existing file back in over the original. Callers that write the file
            // themselves afterwards pass false for bSaveDoc.
            handled = true;
            CancelDefault = true;
            try
            {
                if (bSaveDoc)
                {
                    // An in-place Save keeps the file at its current path, which is the path that
                    // the replace check-in uses.
                    document.Save();
                }

                // The checkin option and disposition must be set on the object before
                // CheckinReplaceOriginal runs.
                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.EnumCheckinOptionClose;
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.EnumCheckinDispositionReplaceOriginal;

                bool sk = false;
                bool bCheckinResult = (wsCheckinDoc as IWSCheckinDocument2).CheckinReplaceOriginal(ref sk);
                if (!bCheckinResult)
                {
                    // Unlike the new-document paths, a failure here deletes no auxiliary files,
                    // because no new file path was created.
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }
                // The save time is recorded against the document's current path, since replacing
                // the original does not move it.
                _wsCmdMgr.SetLastLocalSavedTime(document.FullName);
                wsCheckinDoc.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Returns true if any protected view window is active, and false when there are none.
        /// </summary>
        internal virtual bool IsProtectedViewActivated()
        {
            bool bActive = false;
            foreach (ProtectedViewWindow window in m_wdApp.ProtectedViewWindows)
            {
                if (window.Active)
                {
                    bActive = true;
                    break;
                }
            }
            return bActive;
        }
        /// <summary>
        /// Define the behaviors when the user wants to save command as before.
        /// </summary>
        /// <param name="CancelDefault">Indicates that if the cancel the default command.</param>
        /// <param name="handled">Indicates that if handle this event.</param>
        internal virtual void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {

            // Unlike OnFileSave, exceptions here are logged. handled is not preset, so every early
            // return leaves both flags as the caller passed them.
            try
            {
                if (IsProtectedViewActivated()) return;
                if (m_wdApp.Documents.Count == 0)
                {
                    return;
                }
                if (IsOperatingInsideOtherContainer(m_wdApp.ActiveDocument) == true)
                {
                    return;
                }
                //If we're in passive connection mode, just leave
                if (_miscUtils.IsPassiveMode())
                {
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.EnumApplicationModeAttachedEx)
                {
                    return;
                }
                // The order of checks matters: unsaved documents go first, then existing DMS
                // documents, then the configuration setting. Any remaining local file is checked
                // in as a new document.
                if (string.IsNullOrEmpty(m_wdApp.ActiveDocument.Path))
                {
                    SaveBlankToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                    return;
                }
                if (_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName))
                {
                    SaveWorkSiteDocumentAs(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                    return;
                }
                // The setting that allows new documents to be saved as new versions sends local
                // files to SaveLocalDocumentAs instead of the new-document flow.
                if (_miscUtils.AllowSaveNewDocumentsAsNewVersions())
                {
                    SaveLocalDocumentAs(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                    return;
                }
                SaveLocalToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
        }

        /// <summary>
        /// Saves a WorkSite document as.
        /// </summary>
        /// <param name="document">The target document.</param>
        internal virtual void SaveWorkSiteDocumentAs(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            // Both flags are preset to true, so a cancelled dialog or an unrecognised disposition
            // returns with Word's Save As suppressed.
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode lConnectionStatus = _wsCmdMgr.GetConnectionMode();
                if (lConnectionStatus != EnumApplicationMode.EnumApplicationModeAttached)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                IWSCheckinDocument wsCheckinDoc = null;
                int lSaveAsTypesIndex = -1;
                bool bUserCanceled = false;
                // GetDocumentSaveAsOption fills the checkin object and the type index by ref.
                // Those values are then passed on unchanged to the overload that is chosen.
                var lSaveAsOption = _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile,
                                                                   ref wsCheckinDoc, ref lSaveAsTypesIndex,
                                                                   ref bUserCanceled);
                // On cancellation the document reference is cleared and the method returns with
                // both flags still true.
                if (bUserCanceled)
                {
                    wsCurrentFile.Object = null;
                    return;
                }
                // Only three dispositions are handled. Any other value falls through without
                // saving.
                if (lSaveAsOption == EnumCheckinDisposition.EnumCheckinDispositionSaveAsNew)
                {
                    SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
                else if (lSaveAsOption == EnumCheckinDisposition.EnumCheckinDispositionReplaceOriginal)
                {
                    // Replacing the original passes true, so the document is saved in place before
                    // the check-in.
                    SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
                }
                else if (lSaveAsOption == EnumCheckinDisposition.EnumCheckinDispositionNewVersion)
                {
                    // The new-version overload may first replace the original, depending on the
                    // preserve settings, before it adds the new version.
                    SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_GENERIC, e, string.Empty);
            }
        }


        #endregion
    }
}
