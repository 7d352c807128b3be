/*
 * Takes over an Office save so the active document is checked in to the document repository
 * instead of being saved only by Office. The single method first checks the application mode and
 * whether saving is allowed, lets extensibility handlers cancel the save or handle it themselves,
 * and asks the user for a save option. It then writes a local copy in the chosen format and runs
 * one of several check-in routes, chosen by the no-zero-byte setting, the check-in disposition and
 * the preserve-old-version option. Afterwards it refreshes the caption, the UI and the shared
 * global cache, restores any Word mail-merge links it detached, and closes or queues the original
 * file. The ref flags CancelDefault and Cancel tell the Office event whether Office's own save
 * should still run and whether the operation was cancelled.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using System;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft_Office_Interop_Word = Microsoft.Office.Interop.Word;
    using Microsoft_Office_Interop_Excel = Microsoft.Office.Interop.Excel;
    using Microsoft_Office_Interop_PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using System.Runtime.InteropServices;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteLib.LockWait;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteOfficeAddins.Properties;
    using Microsoft.Win32;
    using iManExtManagedUtil.MFCDialogs;
    using System.ComponentModel;
    using iManExtManagedUtil.weldaVoManager;
    using System.Timers;
    using System.Xml.Xsl;

    public partial class WSCommandManager
    {
        #region SaveToWorkSite

        /// <summary>
        /// Returns true only when a save option was chosen and every later step finished; every
        /// other path, including a caught exception, returns false. The caller's saveAsTypeIndex is
        /// replaced by its mapped value before use. onClose only changes one argument passed to
        /// FileClose or FileCloseNewVersion at the end.
        /// </summary>
        internal virtual bool SaveToWorkSite(
            WSFile wsCurrentFile,
            EnumCheckinDisposition checkinType,
            EnumCheckinOption checkinOption,
            IWSCheckinDocument wsCheckinDoc,
            int saveAsTypeIndex,
            ref bool CancelDefault,
            ref bool Cancel, bool onClose)
        {
            try
            {
                // Called before the mode check, so it runs even when the method returns early for
                // Outlook or for no mode.
                SnapConnect(false);

                // These modes return before CancelDefault is touched, so Office's own save goes
                // ahead with whatever value the caller passed in.
                if (this._enumApplicationMode == EnumApplicationMode.OUTLOOK || this._enumApplicationMode == EnumApplicationMode.NONE)
                {
                    return false;
                }

                // From this point on, Office's own save is suppressed. Every later false return
                // has to reset CancelDefault itself if Office should save after all; only the
                // save-sync and macro paths do that.
                CancelDefault = true;

                // When saving is refused, Cancel is set and CancelDefault is already true, so
                // neither Office nor this method saves anything.
                if (!_applicationHelper.IsSaveAllowed(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, true))
                {
                    Cancel = true;
                    return false;
                }

                // With no file or an empty name, the helper fills wsCurrentFile by ref from the
                // active document. FullName is read next without a null check, so the helper has
                // to supply a file here.
                if ((wsCurrentFile == null) || (wsCurrentFile.Name.Length == 0))
                {
                    _applicationHelper.GetActiveDocumentFullName(ref wsCurrentFile);
                }
                string ItemFullName = wsCurrentFile.FullName;

                LogHelper.Debug("WSCommandManager.SaveToWorkSite m_bSaveSync=" + m_bSaveSync.ToString());
                // With save-sync on, only documents already in the repository are taken over. A
                // plain local file gets CancelDefault set back to false, so Office saves it
                // normally.
                if (m_bSaveSync)
                {
                    bool bIsWorkSiteDocument = _fileUtil.IsWorkSiteDocument(ItemFullName);
                    if (!bIsWorkSiteDocument)
                    {
                        CancelDefault = false;
                        return false;
                    }
                }
                // This is the document's format before the save dialog. It is passed by ref to
                // GetSaveOptionBeforeCheckin, which can change it, and is then used as the format
                // of the local copy.
                int initialFileFormat = _applicationHelper.GetDocumentFileFormat(wsCurrentFile.Object);

                string tempNewFileName = null;
                // Cancel is cleared before the extensibility events so that a value left over from
                // the caller cannot abort the save.
                Cancel = false;

                bool bHandledByMacro = false;
                // Both events share bHandledByMacro. The second event also receives the options,
                // the global cache and Cancel.
                GetWSExtensibility()
                        .FireDocumentBeforeSaveAsOptions(wsCurrentFile.Object, ref bHandledByMacro);

                GetWSExtensibility()
                        .FireDocumentBeforeSaveAsOptions2(wsCurrentFile.Object, GetWSOptions(), g_GlobalCache, ref bHandledByMacro, ref Cancel);
                // A cancel from a handler leaves CancelDefault true, so nothing is saved.
                if (Cancel)
                {
                    return false;
                }
                // A handler took over the save, so Office's own save is turned back on.
                if (bHandledByMacro)
                {
                    CancelDefault = false;
                    return false;
                }

                _applicationHelper.CloseCompareSourceDocuments();

                saveAsTypeIndex = _applicationHelper.GetDocumentSaveAsFileFormat(saveAsTypeIndex);

                // GetSaveOptionBeforeCheckin fills this by ref. Its FullName is the target local
                // path that is compared with the current path below.
                WSFile wsNewFile = new WSFile();

                LogHelper.Debug("WSCommandManager.SaveToWorkSite before GetSaveOptionBeforeCheckin");
                // If no option comes back or Cancel is set, the whole block is skipped and the
                // method falls through to the final return false, with CancelDefault still true.
                if(GetSaveOptionBeforeCheckin(wsCurrentFile, ref checkinType, ref wsCheckinDoc, saveAsTypeIndex, ref initialFileFormat, ref tempNewFileName, ref wsNewFile, ref Cancel) && !Cancel)
                {
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite Got Save Option");
                    // Saving as the original file is handed to HandleLocalFileSaveAs, whose result
                    // is returned directly.
                    if (checkinType == EnumCheckinDisposition.CheckinOriginalFile)
                    {
                        return HandleLocalFileSaveAs(null, ref Cancel);
                    }

                    // The saved state is captured before the local copy is written, so it can be
                    // put back if nothing ends up being saved.
                    bool isSaved = _applicationHelper.IsDocumentFileSaved(wsCurrentFile.Object);
                    bool bIsMailMerge = false;
                    WdMailMergeMainDocType mailMergeMainType = WdMailMergeMainDocType.wdNotAMergeDocument;
                    string mailMergeSourceDoc = null;
                    string mailMergeSourceHeaderDoc = null;

                    bool boolOriginalFileUploaded = true;

                    LogHelper.Debug("WSCommandManager.SaveToWorkSite wsNewFile.FullName=" + wsNewFile.FullName);
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite wsCurrentFile.FullName=" + wsCurrentFile.FullName);
                    // The comparison ignores case, so C:\Docs\a.docx and c:\docs\A.DOCX count as
                    // the same path. Only a real change of path marks the old document as saved
                    // (when IsSetSaved) and removes its close request.
                    if (String.Compare(wsNewFile.FullName, wsCurrentFile.FullName, true) != 0)
                    {
                        if (IsSetSaved == true)
                        {
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite SetDocumentFileSaved");
                            _applicationHelper.SetDocumentFileSaved(wsCurrentFile.Object, true);
                        }

                        LogHelper.Debug("WSCommandManager.SaveToWorkSite RemoveCloseRequest" + wsCurrentFile.FullName);
                        RemoveCloseRequest(wsCurrentFile.FullName);
                    }


                    // Writes the document to the new path using the initial format and the
                    // temporary name. When this returns true, the new path is read back from the
                    // live document object and its local save time is recorded.
                    bool bSaveCopyAs = SaveDocumentWatchFormatInstalled(wsCurrentFile.Object, wsNewFile.FullName, initialFileFormat, tempNewFileName);
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite SaveDocumentWatchFormatInstalled returned = " + bSaveCopyAs.ToString());

                    LogHelper.Debug("WSCommandManager.SaveToWorkSite after SaveDocumentWatchFormatInstalled: wsNewFile.FullName=" + wsNewFile.FullName);
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite after SaveDocumentWatchFormatInstalled: wsCurrentFile.FullName=" + wsCurrentFile.FullName);

                    if (bSaveCopyAs)
                    {
                        wsNewFile.FullName = _applicationHelper.GetDocumentFullNameFromObject(wsCurrentFile.Object);
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite wsNewFile.FullName=" + wsNewFile.FullName);

                        SetLastLocalSavedTime(wsNewFile.FullName);
                    }

                    // The name-change flag is cleared after the local write, whatever its result.
                    _boolDocumentChangingNames = false;

                    // No copy was written and the document was not saved before, so the original
                    // unsaved flag is put back and the method exits.
                    if (!bSaveCopyAs && !isSaved)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite the document was not saved. exit");
                        _applicationHelper.SetDocumentFileSaved(wsCurrentFile.Object, isSaved);
                        return false;
                    }
                    // Word only. If the new path equals the mail-merge data source or header
                    // source, the document is detached by setting it to not a merge document. The
                    // saved type and source names are used to restore the merge after the
                    // check-in.
                    if (wordApplication != null)
                    {
                        Microsoft.Office.Interop.Word.Document wordDocument = wsCurrentFile.Object as Microsoft.Office.Interop.Word.Document;
                        mailMergeMainType = wordDocument.MailMerge.MainDocumentType;
                        mailMergeSourceDoc = wordDocument.MailMerge.DataSource.Name;
                        mailMergeSourceHeaderDoc = wordDocument.MailMerge.DataSource.HeaderSourceName;

                        if (mailMergeMainType != WdMailMergeMainDocType.wdNotAMergeDocument)
                        {
                            if (String.Compare(mailMergeSourceDoc, wsNewFile.FullName, true) == 0 || String.Compare(mailMergeSourceHeaderDoc, wsNewFile.FullName, true) == 0)
                            {
                                bIsMailMerge = true;
                                wordDocument.MailMerge.MainDocumentType = WdMailMergeMainDocType.wdNotAMergeDocument;
                            }
                        }

                    }

                    // The preserve-old-version setting is read once here for the in-place upload
                    // and the route choice below. Later checks read it again.
                    int preserveOldVersion = _miscUtils.GetPreserveOldVersionInfo();

                    bool bIsWorkSiteDocument = _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName);
                    if (bIsWorkSiteDocument)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite it is a worksite document");
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite preserveOldVersion = " + preserveOldVersion.ToString());

                        // An in-place upload of the current file happens only when the setting is
                        // neither ONLY_WHEN_CHECKED_OUT nor ALWAYS_PRESERVE_OLD_VERSION.
                        if (preserveOldVersion != (int)EnumPreserveOldVersion.ONLY_WHEN_CHECKED_OUT && preserveOldVersion != (int)EnumPreserveOldVersion.ALWAYS_PRESERVE_OLD_VERSION)
                        {
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite wsNewFile.FullName=" + wsNewFile.FullName);
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite wsCurrentFile.FullName=" + wsCurrentFile.FullName);

                            if (String.Compare(wsNewFile.FullName, wsCurrentFile.FullName, true) != 0)
                            {
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite  Upload the old version of the file if server version editing is on ");
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite call wsCheckinDoc for current file " + wsCurrentFile.FullName);
                                // The version-control check is turned on for this one check-in
                                // only (replace original, keep the checkout) and is turned off
                                // again right after it.
                                wsCheckinDoc.CheckDocumentVersionControlInfo = true;
                                // Read-only is refreshed from disk here. RequestClose and
                                // FileClose later use this value.
                                wsCurrentFile.ReadOnly = _applicationHelper.FileReadOnly(wsCurrentFile.FullName);
                                wsCheckinDoc.ActiveFile = wsCurrentFile;
                                wsCheckinDoc.ApplicationMode = this._enumApplicationMode;
                                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.CheckinRetainCheckout;
                                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.CheckinReplaceOriginal;
                                wsCheckinDoc.ApplicationObject = this.applicationObject;
                                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                                wsCheckinDoc.WSOptions = _wsOptions;
                                wsCheckinDoc.WSCache = g_GlobalCache;
                                wsCheckinDoc.StatusChanged = false;
                                FirePreCommandExecute(wsCheckinDoc);

                                // The Cancel result of this check-in is not tested here. Later
                                // routes either pass it on or reset it.
                                wsCheckinDoc.Execute(ref Cancel);

                                FirePostCommandExecute(Cancel, wsCheckinDoc);
                                wsCheckinDoc.CheckDocumentVersionControlInfo = false;
                            }
                            else if (checkinType == EnumCheckinDisposition.CheckinReplaceOriginal)
                            {
                                if (_miscUtils.AlwaysUploadOnReplaceOriginal())
                                {
                                    LogHelper.Debug("WSCommandManager.SaveToWorkSite checkinType = CheckinReplaceOriginal");
                                    wsCheckinDoc.ActiveFile = wsCurrentFile;
                                    wsCheckinDoc.ApplicationMode = this._enumApplicationMode;
                                    wsCheckinDoc.FileCheckinOption = EnumCheckinOption.CheckinRetainCheckout;
                                    wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.CheckinReplaceOriginal;
                                    wsCheckinDoc.ApplicationObject = this.applicationObject;
                                    wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();
                                    wsCheckinDoc.WSOptions = _wsOptions;
                                    wsCheckinDoc.WSCache = g_GlobalCache;
                                    wsCheckinDoc.StatusChanged = false;
                                    FirePreCommandExecute(wsCheckinDoc);
                                    wsCheckinDoc.Execute(ref Cancel);
                                    FirePostCommandExecute(Cancel, wsCheckinDoc);

                                }
                            }
                        }
                    }
                    // There are three exclusive upload routes: no-zero-byte new document,
                    // no-zero-byte new version, or the general Execute. If none of their
                    // conditions hold, nothing is uploaded here and the finishing steps still run.
                    if (_bNoZeroByteCreation && (checkinType == EnumCheckinDisposition.CheckinNewDocument))
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite NoZeroByteCreation && CheckinNewDocument");
                        // The check-in object is used through its second interface for the
                        // dedicated new-document and new-version calls.
                        IWSCheckinDocument2 WSCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                        // Check the return value and abort processing if call has returned false (probably the upload could not happen).
                        bool returnVal = WSCheckinDoc2.CheckinNewDocument(ref Cancel);
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite CheckinNewDocument returned " + returnVal.ToString());
                        // The local save time is recorded whether or not the upload worked. On
                        // failure, the helper files for the new path are removed and the method
                        // returns false with CancelDefault still true.
                        SetLastLocalSavedTime(wsNewFile.FullName);
                        if (returnVal == false)
                        {
                            _miscUtils.DeleteWorkSiteAuxiliarFiles(wsNewFile.FullName);
                            System.Windows.Forms.MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else if (_bNoZeroByteCreation && (checkinType == EnumCheckinDisposition.CheckinNewVersion))
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite NoZeroByteCreation && CheckinNewVersion");
                        IWSCheckinDocument2 WSCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                        Cancel = false; // Ensure that the folder selection is displayed.
                        // Check the return value and abort processing if call has returned false (probably the upload could not happen).
                        bool returnVal = WSCheckinDoc2.CheckinNewVersion(ref Cancel);
                        SetLastLocalSavedTime(wsNewFile.FullName);
                        // The current path's close request is removed before it is registered
                        // again by RequestClose below with the chosen third argument.
                        RemoveCloseRequest(wsCurrentFile.FullName);
                        // If the preserve older version is only for already checked out or  of the doc is only modified(no server changes) only, 
                        // then we would want to do RequestClose kind of function rather than FileClose as close is not required. 
                        int nVersionControlInfo = wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName);
                        // The third RequestClose argument is true when the version is already
                        // updated, when the setting is ALWAYS, or when it is ONLY_WHEN_CHECKED_OUT
                        // and either the file is unmodified (modified check returns 0) or the
                        // new-version flag is not off.
                        if (nVersionControlInfo == (int)EnumVersionControl.ALREADY_UPDATED
                            || _miscUtils.GetPreserveOldVersionInfo() == (int)EnumPreserveOldVersion.ALWAYS_PRESERVE_OLD_VERSION
                            || (_miscUtils.GetPreserveOldVersionInfo() == (int)EnumPreserveOldVersion.ONLY_WHEN_CHECKED_OUT
                                    && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)
                            || (_miscUtils.GetPreserveOldVersionInfo() == (int)EnumPreserveOldVersion.ONLY_WHEN_CHECKED_OUT &&
                                    _miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName) == false))
                        {
                            RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                        }
                        else
                        {
                            RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);
                        }
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite CheckinNewVersion returned " + returnVal.ToString());
                        // RequestClose has already run by this point. On failure, the helper files
                        // for the current path are removed and the user is told to add the version
                        // by hand.
                        if (returnVal == false)
                        {
                            _miscUtils.DeleteWorkSiteAuxiliarFiles(wsCurrentFile.FullName);
                            string message = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                            System.Windows.Forms.MessageBox.Show(string.Format(message, wsCurrentFile.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;

                        }
                    }
                    else if (_miscUtils.AlwaysUploadNewDocuments()
                    || ((preserveOldVersion == (int)EnumPreserveOldVersion.ONLY_WHEN_CHECKED_OUT) || (preserveOldVersion == (int)EnumPreserveOldVersion.ALWAYS_PRESERVE_OLD_VERSION))
                    || !(_miscUtils.OptimizeVersionEditingUpload()))
                    {
                        // The general route runs when new documents are always uploaded, when the
                        // setting is either preserving value, or when the version-editing upload
                        // optimization is off. It checks in the new file using the caller's
                        // disposition and option.
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite AlwaysUploadNewDocuments && don't OptimizeVersionEditingUpload");
                        // The original path is made available to the check-in through the global
                        // cache under this key and is removed once Execute returns.
                        g_GlobalCache.Add("ImportOriginalFileName", wsCurrentFile.FullName);
                        wsCheckinDoc.ActiveFile = wsNewFile;
                        wsCheckinDoc.FileSaveDisposition = checkinType;
                        wsCheckinDoc.FileCheckinOption = checkinOption;
                        wsCheckinDoc.ApplicationMode = this._enumApplicationMode;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.WSOptions = this._wsOptions;
                        wsCheckinDoc.WSNewFile = wsNewFile;
                        // Cleared so that a cancel left by the earlier in-place upload does not
                        // carry into this check-in.
                        Cancel = false;

                        FirePreCommandExecute(wsCheckinDoc);
                        bool breturnVal = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);
                        g_GlobalCache.RemoveByName("ImportOriginalFileName");
                        // A failed or cancelled check-in returns before the caption, UI and close
                        // steps, and CancelDefault stays true.
                        if (!breturnVal || Cancel)
                            return false;
                    }

                    LogHelper.Debug("WSCommandManager.SaveToWorkSite 101");

                    // The check-in may set WSNewFile to the file it actually stored. If that is
                    // null or not a WSFile, the locally written new file is used instead.
                    WSFile wsNewlySavedFile = wsCheckinDoc.WSNewFile as WSFile;

                    if (wsNewlySavedFile == null)
                        wsNewlySavedFile = wsNewFile;

                    _applicationHelper.UpdateWindowCaption();

                    OnStartUpdateUI();

                    wsCheckinDoc.StatusChanged = false;
                    // The status flag is cleared first, and then the check-in's cache is merged
                    // into the shared global cache.
                    UpdateGlobalCache(wsCheckinDoc.WSCache);

                    /*****************************************************************************/
                    // If it is linking document, we have to physically save the document regardless 
                    // the preferences.
                    /*****************************************************************************/
                    if (String.Compare(wsNewlySavedFile.FullName, wsCurrentFile.FullName, true) != 0 && _miscUtils.IsOLELinkingEnabled())
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite OLELinkingEnabled");
                        // When the path changed and OLE linking is on, the original document is
                        // also saved through OnFileSaveDocument, using the path read from the live
                        // object.
                        string systemFullName = _applicationHelper.GetDocumentFullNameFromObject(wsCurrentFile.Object);
                        OnFileSaveDocument(systemFullName, wsCurrentFile.Object);
                    }

                    if (_applicationHelper.IsPowerPointAvailable)
                    {
                        // PowerPoint: the saved file is registered with its read-only state taken
                        // from disk. It is not marked dirty, not closed, and shows no dialog.
                        RequestClose(wsNewlySavedFile.FullName, _fileUtil.IsReadOnly(wsNewlySavedFile.FullName), false /* isdirty */, false /* bclose */, false /* boption dialog */);
                    }

                    // When the checkout is not kept and the saved file is not a repository
                    // document, it is queued for cleanup at shutdown.
                    if (checkinOption == EnumCheckinOption.CheckinDoNotRetainCheckout)
                    {
                        if (_fileUtil.IsWorkSiteDocument(wsNewlySavedFile.FullName) == false)
                        {
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite AddFileToCleanupOnShutdownList " + wsNewlySavedFile.FullName);
                            AddFileToCleanupOnShutdownList(wsNewlySavedFile.FullName, 1);
                        }
                    }
                    // Restores the merge type removed before the save and reopens the recorded
                    // data and header sources. The missing value fills the optional COM
                    // parameters.
                    if (bIsMailMerge && wordApplication != null)
                    {
                        Microsoft.Office.Interop.Word.Document wordDocument = wsCurrentFile.Object as Microsoft.Office.Interop.Word.Document;
                        wordDocument.MailMerge.MainDocumentType = mailMergeMainType;
                        wordDocument.MailMerge.OpenDataSource(mailMergeSourceDoc, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                        wordDocument.MailMerge.OpenHeaderSource(mailMergeSourceHeaderDoc, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    }

                    // Word only: after a completed check-in, the current document is marked as
                    // saved.
                    if (wordApplication != null)
                    {
                        _applicationHelper.SetDocumentFileSaved(wsCurrentFile.Object, true);
                    }
                    

                    if (boolOriginalFileUploaded)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite boolOriginalFileUploaded is true");
                        // The original is closed only when the saved path differs from it and the
                        // original is itself a repository document.
                        if (String.Compare(wsCurrentFile.FullName, wsNewlySavedFile.FullName, true) != 0)
                        {
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite boolOriginalFileUploaded is true");
                        }
                        if (String.Compare(wsCurrentFile.FullName, wsNewlySavedFile.FullName, true) != 0)
                        {
                            if (_fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                            {
                                int nPreserveOldVersion =  _miscUtils.GetPreserveOldVersionInfo();
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite nPreserveOldVersion = " + nPreserveOldVersion.ToString());
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite GetDocumentVersionControlInfo = " + wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName).ToString());
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite IsReadOnly = " + _fileUtil.IsReadOnly(wsCurrentFile.FullName).ToString());
                                bool bFileClosed = false;
                                // A writable original is closed with FileClose when the setting is
                                // either preserving value or its version info is ALREADY_UPDATED.
                                // In every other case, including a read-only original,
                                // FileCloseNewVersion closes it.
                                if (!_fileUtil.IsReadOnly(wsCurrentFile.FullName))
                                {
                                    if (nPreserveOldVersion == (int)EnumPreserveOldVersion.ONLY_WHEN_CHECKED_OUT 
                                        || nPreserveOldVersion == (int)EnumPreserveOldVersion.ALWAYS_PRESERVE_OLD_VERSION ||
                                        wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == (int)EnumVersionControl.ALREADY_UPDATED)
                                    {
                                        LogHelper.Debug(string.Format("SaveToWorkSite - close {0}", wsCurrentFile.FullName));
                                        // The read-only argument is the cached flag when that flag
                                        // is true, and otherwise the state on disk. The fifth
                                        // argument is the opposite of onClose.
                                        FileClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly?wsCurrentFile.ReadOnly:_fileUtil.IsReadOnly(wsCurrentFile.FullName), true, true, (onClose ? false:true), false, false);
                                        bFileClosed = true;
                                    }
                                }
                                if (!bFileClosed)
                                {
                                    LogHelper.Debug(string.Format("SaveToWorkSite - close new version {0}", wsCurrentFile.FullName));
                                    FileCloseNewVersion(wsCurrentFile.FullName, wsCurrentFile.ReadOnly ? wsCurrentFile.ReadOnly : _fileUtil.IsReadOnly(wsCurrentFile.FullName), false, true, (onClose ? false:true), false);
                                }
                            }
                        }
                    }
                    else
                    {
                        LogHelper.Debug(string.Format("WSCommandManager.SaveToWorkSite - {0} boolOriginalFileUploaded = false", wsCurrentFile.FullName));
                    }

                    LogHelper.Debug("WSCommandManager.SaveToWorkSite return true");
                    // This is the only return true, reached after the check-in and closing steps.
                    return true;
                }
            }
            catch (System.Runtime.InteropServices.COMException cexp)
            {
                // COM errors with this code are swallowed without a log or a message. All other
                // COM errors are logged and shown.
                if (cexp.ErrorCode != -2146827284)
                {
                    LogHelper.PublishException(ExceptionType.CATCH_THROW, cexp, string.Empty);
                    // %1 in the localized message is replaced by the file path, or by an empty
                    // string when there is no file.
                    string sMessage = LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile != null ? wsCurrentFile.FullName : string.Empty);
                    using (EnableThemingInScope enableThemeingScope = new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(sMessage + Environment.NewLine, cexp.GetType().ToString() + Environment.NewLine + cexp.Message , ExceptionHelper.GetCompleteStackTrace(cexp));
                    }
                }
            }
            catch (System.Exception exp)
            {
                // Any other exception is logged and shown in the same way as a COM error,
                // including the full stack trace.
                LogHelper.PublishException(ExceptionType.CATCH_THROW, exp, string.Empty);
                string sMessage = LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile != null ? wsCurrentFile.FullName : string.Empty);
                using (EnableThemingInScope enableThemeingScope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(sMessage + Environment.NewLine, exp.GetType().ToString() + Environment.NewLine + exp.Message, ExceptionHelper.GetCompleteStackTrace(exp));
                }
            }
            // Reached after a caught exception or when no save option was chosen. CancelDefault
            // keeps whatever value it had when control left the try block.
            return false;
        }

        #endregion
        
    }
}
