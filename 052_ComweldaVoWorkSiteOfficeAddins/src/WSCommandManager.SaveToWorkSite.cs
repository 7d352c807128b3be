/*
 * Handles a save request that the host application routes into the document repository. After
 * connecting, it lets extensibility handlers and the save-options step decide how to save, writes
 * the document locally, and then checks it in through the supplied IWSCheckinDocument. Two ref
 * flags report back to the host: CancelDefault says whether the host's own save is suppressed, and
 * Cancel says whether a handler, dialog or check-in aborted. A repository document saved under a
 * new path may first have its original checked in, and afterwards that original is closed through
 * FileClose or FileCloseNewVersion. Word mail-merge sources that point at the saved file are
 * detached during the save and restored after it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Returns true only when the document was written, or was already clean, and any required
        /// check-in succeeded; every other exit and every caught exception ends in false.
        /// saveAsTypeIndex is a by-value parameter that is remapped locally. onClose is only used
        /// negated, as an argument to FileClose and FileCloseNewVersion.
        /// </summary>
        internal virtual bool SaveToWorkSite(WSFile wsCurrentFile,
                                     EnumCheckinDisposition checkinType,
                                     EnumCheckinOption checkinOption,
                                     IWSCheckinDocument wsCheckinDoc,
                                     int saveAsTypeIndex,
                                     ref bool CancelDefault,
                                     ref bool Cancel,
                                     bool onClose)
        {
            try
            {
                // The connection step runs ahead of the mode test, so it happens even when the
                // method then returns false for an unusable mode.
                SnapConnect(false);

                // For an unknown or undefined mode the method returns false before CancelDefault
                // is touched, so the flag keeps whatever value the caller passed in.
                if (_enumApplicationMode == EnumApplicationMode.Unknown ||
                                                _enumApplicationMode == EnumApplicationMode.Undefined)
                    {
                        return false;
                }

                // From this point on the host's built-in save is suppressed. The paths that give
                // the save back to the host are the sync-save branch for a plain local file and
                // the billOverrun branch, which reset this flag to false.
                CancelDefault = true;

                // If the helper refuses the save, both Cancel and CancelDefault are left true, so
                // neither the host nor this method saves the document.
                if (!_applicationHelper.IsSaveAllowed(LocalizableResources.IDS_NO_ACTIVE_DOCUMENT_SAVE, true))
                {
                    Cancel = true;
                    return false;
                }

                // A null file or one with an empty Name is replaced by the active document,
                // because the lines that follow read wsCurrentFile.FullName and
                // wsCurrentFile.Object.
                if (wsCurrentFile == null || wsCurrentFile.Name.Length == 0)
                {
                    _applicationHelper.GetActiveDocumentFullName(ref wsCurrentFile);
                }

                // The path is captured before anything is written, so the sync-save test checks
                // the path the document was opened from.
                string strCurrentFullName = wsCurrentFile.FullName;

                LogHelper.Debug("WSCommandManager.SaveToWorkSite m_bSaveSync=" + m_bSaveSync.ToString());

                // In sync-save mode only documents that already come from the repository are
                // handled here. A plain local file is left to the host's own save.
                if (m_bSaveSync)
                {
                    bool bolWorkSiteFile = _fileUtil.IsWorkSiteDocument(strCurrentFullName);
                    if (!bolWorkSiteFile)
                    {
                        CancelDefault = false;
                        return false;
                    }
                }

                // The current format is passed by ref into GetSaveOptionBeforeCheckin, which may
                // change it before SaveDocumentWatchFormatInstalled writes the file in that
                // format.
                int nCurDocFileFormat = _applicationHelper.GetDocumentFileFormat(wsCurrentFile.Object);
                string strLocalFolder = null;

                // Cancel is cleared, so a value left by the caller cannot stop the handlers. From
                // here on it is set only by handlers, the options step and the check-ins.
                Cancel = false;

               
                bool billOverrun = false;
                // Both before-save events share billOverrun and either can set it. The second
                // event also receives the options and the global cache, and it can set Cancel.
                GetWSExtensibility().FireDocumentBeforeSaveAsOptions(wsCurrentFile.Object, ref billOverrun);

                //new global event handler
                GetWSExtensibility().FireDocumentBeforeSaveAsOptions2(wsCurrentFile.Object, GetWSOptions(), g_GlobalCache, ref billOverrun, ref Cancel);
                if (Cancel) return false;
                
                // A handler that sets billOverrun hands the save back to the host by clearing
                // CancelDefault, and no repository work is done.
                if (billOverrun)
                {
                    CancelDefault = false;
                    return false;
                }
                
                // Compare source documents are closed. The save-as index is then translated into
                // the host's format value before the options step uses it.
                _applicationHelper.CloseCompareSourceDocuments();
                saveAsTypeIndex = _applicationHelper.GetDocumentSaveAsFileFormat(saveAsTypeIndex);
                WSFile wsNewFile = new WSFile();
                LogHelper.Debug("WSCommandManager.SaveToWorkSite before GetSaveOptionBeforeCheckin");
                // GetSaveOptionBeforeCheckin fills in the disposition, check-in object, format,
                // local folder and wsNewFile, the local target path. If it returns false or sets
                // Cancel, control skips to the final return false with CancelDefault still true.
                if (GetSaveOptionBeforeCheckin(wsCurrentFile, ref checkinType, ref wsCheckinDoc,
                                               saveAsTypeIndex, ref nCurDocFileFormat, ref strLocalFolder,
                                               ref wsNewFile, ref Cancel) && !Cancel)
                {
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite Got Save Option");
                    // An Unknown disposition passes the save to HandleLocalFileSaveAs with a null
                    // file, and its result is returned directly; no check-in follows.
                    if (checkinType == EnumCheckinDisposition.Unknown)
                    {
                        return HandleLocalFileSaveAs(null, ref Cancel);
                    }

                    // The saved state before writing is kept, so that a failed write can restore
                    // it at the exit a few steps below.
                    bool boolWasFileSaved = _applicationHelper.IsDocumentFileSaved(wsCurrentFile.Object);
                    bool boolMailMergeDataSourcePointsCurrentFile = false;

                    // The Data Source specified for a Mail Merge document can't be the document itself.
                    WdMailMergeMainDocType mainDoctype = WdMailMergeMainDocType.wdNotAMergeDocument;
                    string strDataSourceName = null;
                    string strHeaderSourceName = null;
                    // boolOriginalFileUploaded starts true and is not changed later in this
                    // method, so the close handling near the end always takes its first branch.
                    bool boolOriginalFileUploaded = true;

                    LogHelper.Debug("WSCommandManager.SaveToWorkSite wsNewFile.FullName=" + wsNewFile.FullName);
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite wsCurrentFile.FullName=" + wsCurrentFile.FullName);

                    // When the target path differs from the current one (case-insensitive), the
                    // current document is marked saved if IsSetSaved is on, and the pending close
                    // request for the old path is removed.
                    if (string.Compare(wsNewFile.FullName, wsCurrentFile.FullName, true) != 0)
                    {
                        if (IsSetSaved == true)
                        {
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite SetDocumentFileSaved");
                            _applicationHelper.SetDocumentFileSaved(wsCurrentFile.Object, true);
                        }

                        LogHelper.Debug("WSCommandManager.SaveToWorkSite RemoveCloseRequest" + wsCurrentFile.FullName);
                        RemoveCloseRequest(wsCurrentFile.FullName);
                    }

                    // Writes the document to wsNewFile.FullName in nCurDocFileFormat under
                    // strLocalFolder. On success wsNewFile takes the path the host now reports for
                    // the document object, and the local save time is recorded against that path.
                    bool boolDocumentSaved = SaveDocumentWatchFormatInstalled(wsCurrentFile.Object, wsNewFile.FullName, nCurDocFileFormat, strLocalFolder);
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite SaveDocumentWatchFormatInstalled returned = " + boolDocumentSaved.ToString());
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite after SaveDocumentWatchFormatInstalled: wsNewFile.FullName=" + wsNewFile.FullName);
                    LogHelper.Debug("WSCommandManager.SaveToWorkSite after SaveDocumentWatchFormatInstalled: wsCurrentFile.FullName=" + wsCurrentFile.FullName);
                    if (boolDocumentSaved)
                    {
                        wsNewFile.FullName = _applicationHelper.GetDocumentFullNameFromObject(wsCurrentFile.Object);
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite wsNewFile.FullName=" + wsNewFile.FullName);
                        SetLastLocalSavedTime(wsNewFile.FullName);
                    }

                    // _boolDocumentChangingNames is cleared whether or not the write succeeded.
                    _boolDocumentChangingNames = false;
                    // Stops only when the write failed and the document had unsaved changes, and
                    // puts its saved flag back to false. If the write failed but the document was
                    // clean, the check-in continues with the file already on disk.
                    if (!boolDocumentSaved && !boolWasFileSaved)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite the document was not saved. exit");
                        _applicationHelper.SetDocumentFileSaved(wsCurrentFile.Object, boolWasFileSaved);
                        return false;
                    }

                    // For Word, the merge type and both source names are recorded so that they can
                    // be put back near the end of the method.
                    if (wordApplication != null)
                    {
                        Document activeDocument = wsCurrentFile.Object as Document;
                        // MailMerge can't be Closed if the File opened is Main Document Source
                        mainDoctype = activeDocument.MailMerge.MainDocumentType;
                        strDataSourceName = activeDocument.MailMerge.DataSource.Name;
                        strHeaderSourceName = activeDocument.MailMerge.DataSource.HeaderSourceName;
                        // TFS BTRACK# 45732 Mail Merge documents - comparision of DataSource.Name and wsNewFile.FullName fixed -

                        if (mainDoctype != WdMailMergeMainDocType.wdNotAMergeDocument)
                        {
                            // If the data source or the header source is the very file being saved
                            // (case-insensitive), the merge type is cleared for the save and the
                            // flag schedules the restore. An example is a merge document whose
                            // DataSource.Name equals wsNewFile.FullName.
                            if (string.Compare(strDataSourceName, wsNewFile.FullName, true) == 0 || string.Compare(strHeaderSourceName, wsNewFile.FullName, true) == 0)
                            {
                                boolMailMergeDataSourcePointsCurrentFile = true;
                                activeDocument.MailMerge.MainDocumentType = WdMailMergeMainDocType.wdNotAMergeDocument;
                            }
                        }
                    }

                    // Values 1 and 2 of preserveOldVersion change the flow below. For any other
                    // value, a repository document saved under a new path first has its original
                    // checked in as ReplaceOriginal.
                    int preserveOldVersion = _miscUtils.GetPreserveOldVersionInfo();
                    bool bolWorkSiteFile = _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName);
                    if (bolWorkSiteFile)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite it is a worksite document");
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite preserveOldVersion = " + preserveOldVersion.ToString());
                        if (preserveOldVersion != 1 && preserveOldVersion != 2)
                        {
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite wsNewFile.FullName=" + wsNewFile.FullName);
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite wsCurrentFile.FullName=" + wsCurrentFile.FullName);

                            // Path changed: the original is checked in through the caller's
                            // check-in object, with CheckDocumentVersionControlInfo switched on
                            // only for this call. The properties set here are overwritten again
                            // before the main check-in.
                            if (string.Compare(wsNewFile.FullName, wsCurrentFile.FullName, true) != 0)
                            {
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite  Upload the old version of the file if server version editing is on ");
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite call wsCheckinDoc for current file " + wsCurrentFile.FullName);


                                // checkin close the original document
                                wsCheckinDoc.CheckDocumentVersionControlInfo = true;
                                // ReadOnly is refreshed from the file system, so the check-in and
                                // the later close arguments use the file's current state.
                                wsCurrentFile.ReadOnly = _applicationHelper.FileReadOnly(wsCurrentFile.FullName);
                                wsCheckinDoc.ActiveFile = wsCurrentFile;
                                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.SaveAs;
                                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.ReplaceOriginal;
                                wsCheckinDoc.ApplicationObject = applicationObject;
                                wsCheckinDoc.ParentWindowHandle = _miscUtils.GetHWnd();

                                wsCheckinDoc.WSOptions = _wsOptions;
                                wsCheckinDoc.WSCache = g_GlobalCache;

                                wsCheckinDoc.StatusChanged = false;
                                // Each Execute is bracketed by FirePreCommandExecute and
                                // FirePostCommandExecute, and the post event receives the Cancel
                                // value that Execute produced.
                                FirePreCommandExecute(wsCheckinDoc);
                                wsCheckinDoc.Execute(ref Cancel);
                                FirePostCommandExecute(Cancel, wsCheckinDoc);
                                wsCheckinDoc.CheckDocumentVersionControlInfo = false;
                            }
                            else if (checkinType == EnumCheckinDisposition.ReplaceOriginal && _miscUtils.AlwaysUploadOnReplaceOriginal())
                            {
                                // TFS BTRACK# 52748
                                // Upload the new version of the file if server version editing is on and Upload is set to ALWAYS
                                LogHelper.Debug("WSCommandManager.SaveToWorkSite checkinType = CheckinReplaceOriginal");

                                // Reached when the path is unchanged, the disposition is
                                // ReplaceOriginal and AlwaysUploadOnReplaceOriginal is on. Unlike
                                // the branch above, ReadOnly is not refreshed and
                                // CheckDocumentVersionControlInfo is not switched.
                                wsCheckinDoc.ActiveFile = wsCurrentFile;
                                wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.SaveAs;
                                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.ReplaceOriginal;
                                wsCheckinDoc.ApplicationObject = applicationObject;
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

                    // With _bNoZeroByteCreation set, new documents and new versions use the
                    // IWSCheckinDocument2 calls instead of Execute. The object is cast with as, so
                    // a check-in object without that interface makes the call throw into the catch
                    // blocks below.
                    if (_bNoZeroByteCreation && checkinType == EnumCheckinDisposition.CheckinNewDocument)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite NoZeroByteCreation && CheckinNewDocument");
                        IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                        bool boolCheckinNewDocument = wsCheckinDoc2.CheckinNewDocument(ref Cancel);
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite CheckinNewDocument returned " + boolCheckinNewDocument.ToString());
                        // The local save time is recorded even when the check-in fails. On failure
                        // the auxiliary files for the new path are deleted, the user sees an
                        // error, and the method returns false.
                        SetLastLocalSavedTime(wsNewFile.FullName);
                        if (!boolCheckinNewDocument)
                        {
                            _miscUtils.DeleteWorkSiteAuxiliarFiles(wsNewFile.FullName);
                            MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                                            LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else if (_bNoZeroByteCreation && checkinType == EnumCheckinDisposition.CheckinNewVersion)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite NoZeroByteCreation && CheckinNewVersion");
                        IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                        // Cancel is cleared before CheckinNewVersion, and the old path's close
                        // request is removed before a new one is registered below.
                        Cancel = false;
                        bool boolCheckinNewVersion = wsCheckinDoc2.CheckinNewVersion(ref Cancel);
                        SetLastLocalSavedTime(wsNewFile.FullName);
                        RemoveCloseRequest(wsCurrentFile.FullName);

                        // The third RequestClose argument is true when the version control info is
                        // 1, when preserveOldVersion is 2, or when it is 1 and the file reports 0
                        // from IsWorkSiteFileModified or its new-version flag is not off. For
                        // example, with info not 1, preserveOldVersion 1, a nonzero modified
                        // result and the flag off, it is false.
                        if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1 ||
                            (_miscUtils.GetPreserveOldVersionInfo() == 2) ||
                            ((_miscUtils.GetPreserveOldVersionInfo() == 1) && (_fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)) ||
                            (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))
                            RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                        else
                            RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);

                        LogHelper.Debug("WSCommandManager.SaveToWorkSite CheckinNewVersion returned " + boolCheckinNewVersion.ToString());
                        // The close request above is registered before this result is checked. On
                        // failure the auxiliary files of the current path are deleted and the
                        // message names the document by its Name.
                        if (!boolCheckinNewVersion)
                        {
                            _miscUtils.DeleteWorkSiteAuxiliarFiles(wsCurrentFile.FullName);
                            string strMessage = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                            MessageBox.Show(string.Format(strMessage, wsCurrentFile.Name),
                                    LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else if (_miscUtils.AlwaysUploadNewDocuments() || preserveOldVersion == 1
                        || preserveOldVersion == 2
                        || !_miscUtils.OptimizeVersionEditingUpload())
                    {
                        // no overwrite set and server version edition or new version checked in
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite AlwaysUploadNewDocuments && don't OptimizeVersionEditingUpload");
                        // This check-in runs when new documents are always uploaded, when
                        // preserveOldVersion is 1 or 2, or when upload optimization is off;
                        // otherwise no check-in happens here. The original path is placed in the
                        // global cache under ImportOriginalFileName for the check-in and removed
                        // after the post event.
                        g_GlobalCache.Add("ImportOriginalFileName", wsCurrentFile.FullName);
                        // The new local copy, not the open document, is what gets checked in,
                        // using the caller's disposition and option.
                        wsCheckinDoc.ActiveFile = wsNewFile;
                        wsCheckinDoc.FileSaveDisposition = checkinType;
                        wsCheckinDoc.FileCheckinOption = checkinOption;
                        wsCheckinDoc.ApplicationMode = _enumApplicationMode;
                        wsCheckinDoc.WSCache = g_GlobalCache;
                        wsCheckinDoc.WSOptions = _wsOptions;
                        wsCheckinDoc.WSNewFile = wsNewFile;
                        Cancel = false;
                        FirePreCommandExecute(wsCheckinDoc);
                        bool boolResult = wsCheckinDoc.Execute(ref Cancel);
                        FirePostCommandExecute(Cancel, wsCheckinDoc);
                        g_GlobalCache.RemoveByName("ImportOriginalFileName");
                        // A failed or cancelled check-in returns false, and the document stays
                        // written locally.
                        if (!boolResult || Cancel)
                            return false;
                    }

                    LogHelper.Debug("WSCommandManager.SaveToWorkSite 101");
                    // The check-in object may hold a different WSNewFile after Execute. If that
                    // property is not a WSFile, the local copy is used as the result path.
                    WSFile updatedFile = wsCheckinDoc.WSNewFile as WSFile;
                    if (updatedFile == null)
                        updatedFile = wsNewFile;

                    // The caption and UI are refreshed, and then the check-in object's cache is
                    // merged into the global cache.
                    _applicationHelper.UpdateWindowCaption();
                    OnStartUpdateUI();

                    wsCheckinDoc.StatusChanged = false;
                    UpdateGlobalCache(wsCheckinDoc.WSCache);

                    // When the result path differs from the original and OLE linking is on, the
                    // file-save handler runs with the name the host now reports for the document.
                    if ((string.Compare(updatedFile.FullName, wsCurrentFile.FullName, true) != 0) && _miscUtils.IsOLELinkingEnabled())
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite OLELinkingEnabled");
                        string docFullName = _applicationHelper.GetDocumentFullNameFromObject(wsCurrentFile.Object);
                        OnFileSaveDocument(docFullName, wsCurrentFile.Object);
                    }

                    if (_applicationHelper.IsPowerPointAvailable || _applicationHelper.IsVisioAvailable)
                    {
                        // Close the file explicitly as an exception to make sure file handles are released
                        RequestClose(updatedFile.FullName, _fileUtil.IsReadOnly(updatedFile.FullName), false, false,
                                        false);
                    }
                    // A plain Save whose result is not a repository document is added to the
                    // shutdown cleanup list, passed with 1.
                    if (checkinOption == EnumCheckinOption.Save && !_fileUtil.IsWorkSiteDocument(updatedFile.FullName))
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite AddFileToCleanupOnShutdownList " + updatedFile.FullName);
                        AddFileToCleanupOnShutdownList(updatedFile.FullName, 1);
                    }

                    //TFS Bug# 61453 Restoring the original type of the document in WorkSite's WebConnect
                    if (boolMailMergeDataSourcePointsCurrentFile && wordApplication != null)
                    {
                        // The merge type and both source names saved earlier are restored. missing
                        // fills every optional COM parameter of the two open calls.
                        Document activeDocument = wsCurrentFile.Object as Document;
                        activeDocument.MailMerge.MainDocumentType = mainDoctype;
                        activeDocument.MailMerge.OpenDataSource(strDataSourceName, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing);
                        activeDocument.MailMerge.OpenHeaderSource(strHeaderSourceName, ref missing, ref missing, ref missing, ref missing,
                            ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    }

                    if (wordApplication != null)
                    {
                        // For Word the document is marked saved, so the host treats the content
                        // just written and checked in as having no unsaved changes.
                        _applicationHelper.SetDocumentFileSaved(wsCurrentFile.Object, true);
                    }

                    if (boolOriginalFileUploaded)
                    {
                        LogHelper.Debug("WSCommandManager.SaveToWorkSite boolOriginalFileUploaded is true");

                        // Close the original file and Open a new version if the following conditions are true:

                        if (string.Compare(wsCurrentFile.FullName, updatedFile.FullName, true) != 0)
                        {
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite boolOriginalFileUploaded is true");
                        }

                        //if server version editing on - we need to close the original file, new version of the document will be opened automaticaly after checkin
                        if (string.Compare(wsCurrentFile.FullName, updatedFile.FullName, true) != 0 && _fileUtil.IsWorkSiteDocument(wsCurrentFile.FullName))
                        {
                            // Reached when the result path differs from an original that is a
                            // repository document. A writable original whose preserve setting is 1
                            // or 2, or whose version control info is 1, goes to FileClose; any
                            // other goes to FileCloseNewVersion. In both calls the read-only
                            // argument is the cached flag when it is true, and otherwise the file
                            // system state.
                            int nPreserveOldVersion = _miscUtils.GetPreserveOldVersionInfo();
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite nPreserveOldVersion = " + nPreserveOldVersion.ToString());
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite GetDocumentVersionControlInfo = " + wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName).ToString());
                            LogHelper.Debug("WSCommandManager.SaveToWorkSite IsReadOnly = " + _fileUtil.IsReadOnly(wsCurrentFile.FullName).ToString());
                            if (!_fileUtil.IsReadOnly(wsCurrentFile.FullName) && (nPreserveOldVersion == 1 ||
                                                nPreserveOldVersion == 2 ||
                                                wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1))
                            {
                                LogHelper.Debug(string.Format("SaveToWorkSite - close {0}", wsCurrentFile.FullName));
                                FileClose(wsCurrentFile.FullName,
                                               wsCurrentFile.ReadOnly ? wsCurrentFile.ReadOnly : _fileUtil.IsReadOnly(wsCurrentFile.FullName),
                                               true, true, !onClose, false, false);
                            }
                            else
                            {
                                //if server version editing off - we need to close the original file and open a new version of the document
                                //fix #48901: no license consumed to close original file
                                //fix #56311: force closing original file
                                LogHelper.Debug(string.Format("SaveToWorkSite - close new version {0}", wsCurrentFile.FullName));
                                FileCloseNewVersion(wsCurrentFile.FullName,
                                             wsCurrentFile.ReadOnly ? wsCurrentFile.ReadOnly : _fileUtil.IsReadOnly(wsCurrentFile.FullName),
                                             false, true, !onClose, false);
                            }
                        }
                    }
                    else
                    {
                        LogHelper.Debug(string.Format("WSCommandManager.SaveToWorkSite - {0} boolOriginalFileUploaded = false", wsCurrentFile.FullName));
                    }


                    LogHelper.Debug("WSCommandManager.SaveToWorkSite return true");
                    return true;
                }
            }
            catch (COMException ex)
            {
                // COM errors with this one code are dropped without a log entry or message. Any
                // other COM error, and any other exception below, is logged and shown with its
                // full stack trace before the method returns false.
                if (ex.ErrorCode != -2146827284)
                {
                    LogHelper.PublishException(ExceptionType.Error_group4, ex, string.Empty);
                    // The localized error text gets the file path in place of %1 before it is
                    // shown.
                    string strMessage = LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile.FullName);
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(strMessage + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                    ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error_group4, ex, string.Empty);
                string strMessage = LocalizableResources.ERROR_SAVETOWORKSITE.Replace("%1", wsCurrentFile.FullName);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strMessage + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            // Every path that does not return true inside the try, including the handled
            // exceptions, ends here with false.
            return false;
        }        
    }
}
