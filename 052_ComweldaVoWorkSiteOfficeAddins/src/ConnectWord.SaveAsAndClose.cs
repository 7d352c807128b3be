/*
 * Handles Word's Save As and document-close events for documents kept in WorkSite. For each
 * document it chooses between saving as a new WorkSite document, as a new version, or replacing
 * the original. OnFileSaveAs and OnCloseDocument dispatch by state: they skip protected view, an
 * empty document list, documents hosted in another container, passive mode and read-only
 * connection mode, then route on whether the document has no path, is a WorkSite document, or (on
 * close) is read-only. The three-argument save entry points and the Save As handlers refresh the
 * connection, give the event back to Word when not online, wrap the document in a WSFile, and pass
 * it to an overload that gets a target path, saves in a chosen format, checks in and requests
 * closing of the old file. CancelDefault and handled are set to true at entry and reset only when
 * control goes back to Word. Exceptions are logged and become a false result or a cancelled close.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using Office_Interop_Word = Microsoft.Office.Interop.Word;
using Com.weldaVo.WorkSiteLib;
using dortaLia;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        #region "Save Events"
        /// <summary>
        /// Entry point for saving as a new WorkSite document. It claims the event by setting both
        /// flags to true, so Word's own save is suppressed. When the mode read after SnapConnect is
        /// not ONLINE_MODE, both flags go back to false and Word performs its normal save.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewDocument(Microsoft.Office.Interop.Word.Document document, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
                if (connectionMode != EnumApplicationMode.ONLINE_MODE)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                // The WSFile carries the document's current path, its COM object and its read-only
                // state into the command manager calls.
                WSFile wsCurrentFile = new WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                IWSCheckinDocument wsCheckinDoc = null;
                // A null checkin object and a save-as type index of -1 are passed by ref, so the
                // overload's path request can fill both in.
                int lSaveAsTypesIndex = -1;
                return this.SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);

            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
            // Reached only after an exception. Both flags are still true, so Word's default save
            // stays suppressed even though nothing was saved.
            return false;
        }

        /// <summary>
        /// Asks for a new-document path, saves the Word document there, checks it in, and schedules
        /// the old file to close. On success it points the checkin object at the new file and
        /// refreshes the UI and the global cache.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewDocument(Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSFile wsNewFile = new WSFile();
                Boolean bCancel = false;
                // A false return and a user cancel both abort. The WSFile's Object is cleared
                // first, dropping its reference to the Word document.
                if (!_wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref bCancel) || bCancel)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                // wsCheckinDoc must be non-null here, so this relies on GetFilePathForNewDocument
                // setting it when null was passed in. The format comes from the chosen type index
                // together with the native file type.
                int wdSaveFormat = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                bool bSaved = this.SaveDocumentAs(document, wsNewFile.FullName, wdSaveFormat);
                // Cleared whether or not the save succeeded.
                wsCurrentFile.Object = null;
                if (!bSaved)
                {
                    return false;
                }

                // If the object does not implement IWSCheckinDocument2, the cast gives null, the
                // next call throws, and the catch below logs it.
                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bCancel = false;
                // The check-in result is acted on only after the saved time and close request are
                // recorded, so that bookkeeping happens even when check-in fails.
                bool bChecked = wsCheckinDoc2.CheckinNewDocument(ref bCancel);
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);

                // Any earlier close request for the old path is dropped before a new one is added
                // below.
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                // The third RequestClose argument is true in four cases: the old file was an
                // existing WorkSite document, the option is as-new-document, or the option is
                // as-new-version and either IsWorkSiteFileModified returns 0 or the new-version
                // flag is on. Example: option as-new-version, modified result 1, flag off gives
                // false.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == VersionControlInfo.EXISTING_WORKSITE_DOCUMENT ||
                    _miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_DOCUMENT ||
                    (_miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_VERSION &&
                        _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0) ||
                    (_miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_VERSION && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))
                    //Close using original file name
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                else
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);

                // On failed check-in the document remains saved locally under the new name.
                // Auxiliary files for that name are deleted and the user is told to add it
                // manually.
                if (!bChecked)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string strMsgFmt = "New document was not added to WorkSite and saved locally as '{0}'. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(strMsgFmt, document.Name),
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // Only after successful check-in does the checkin object switch to the new file,
                // the caption and UI refresh, the changed status clear, and its cache reach the
                // global cache.
                wsCheckinDoc.ActiveFile = (IWSFile)wsNewFile;
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
            return false;
           
        }

        /// <summary>
        /// Entry point for saving as a new version. It has the same connection check and WSFile
        /// setup as the new-document entry and then continues in the version overload.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewVersion(Document document, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
                if (connectionMode != EnumApplicationMode.ONLINE_MODE)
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
                return this.SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Like the new-document overload, but it may first replace the original, and it requests a
        /// version path and checks in with CheckinNewVersion.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewVersion(Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // When the option is new version, the local file differs from the stored one, and
                // the new-version flag is off, the original is first replaced without saving again
                // (bSaveDoc false); if that replace fails, no new version is made. The entry point
                // without a checkin object gets one set up here as for replacing the original.
                if (_miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_VERSION &&
                    _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == (int)FileVersionModified.EXISTING_WORKSITE_DOCUMENT_MODIFIED &&
                    _miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName) &&
                    ((wsCheckinDoc == null && _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != EnumCheckinDisposition.CHECKIN_DISPOSITION_REPLACE_ORIGINAL) ||
                     !SaveWorkSiteReplaceOriginal(document, false, wsCheckinDoc, ref CancelDefault, ref handled)))
                {
                    return false;
                }

                // By this point wsCheckinDoc may already be filled, either by the caller or by
                // GetDocumentReplaceOriginalOption in the condition above.
                WSFile wsNewFile = new WSFile();
                Boolean bCancel = false;
                if (!_wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref bCancel) || bCancel)
                {
                    wsCurrentFile.Object = null;
                    return false;
                }

                // The same format derivation as the new-document path. It needs wsCheckinDoc set
                // by the path request.
                int wdSaveFormat = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);

                bool bSaved = this.SaveDocumentAs(document, wsNewFile.FullName, wdSaveFormat);
                wsCurrentFile.Object = null;
                if (!bSaved)
                {
                    return false;
                }

                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bCancel = false;
                // bCancel is reset so a value left over from the path dialog does not reach the
                // check-in.
                bool bChecked = wsCheckinDoc2.CheckinNewVersion(ref bCancel);

                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                // Uses the same four-case close rule as the new-document overload. The old path is
                // closed with the third argument true in those cases.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == VersionControlInfo.EXISTING_WORKSITE_DOCUMENT ||
                    _miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_DOCUMENT ||
                    (_miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_VERSION &&
                        _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0) ||
                    (_miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_VERSION && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))
                    //Close using original file name
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                else
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);

                // A failed version check-in leaves the local copy, removes its auxiliary files,
                // and tells the user.
                if (!bChecked)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    string strMsgFmt = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(strMsgFmt, document.Name),
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // Success: the checkin object follows the new file, the UI is refreshed and the
                // cache is published.
                wsCheckinDoc.ActiveFile = (IWSFile)wsNewFile;
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
            return false;
        }

        #endregion
        

        /// <summary>
        /// Entry point for replacing the original. Any disposition other than
        /// CHECKIN_DISPOSITION_REPLACE_ORIGINAL returns false with both flags still true, so
        /// neither WorkSite nor Word saves.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Microsoft.Office.Interop.Word.Document document, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;
            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
                if (connectionMode != EnumApplicationMode.ONLINE_MODE)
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
                EnumCheckinDisposition checkinDisposition = _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc);
                if (checkinDisposition != EnumCheckinDisposition.CHECKIN_DISPOSITION_REPLACE_ORIGINAL)
                {
                    return false;
                }

                // bSaveDoc true makes the overload save the Word document to its current path
                // before checking in.
                return SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Replaces the stored original with the local file. It sets the check-in option to mark
        /// the version final and the disposition to replace the original before calling
        /// CheckinReplaceOriginal. With bSaveDoc false, the file is checked in as it already is on
        /// disk, with no Word save.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Document document, Boolean bSaveDoc, IWSCheckinDocument wsCheckinDoc, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;
            try
            {
                if (bSaveDoc)
                    document.Save();

                // Both properties are set before the check-in call that reads the checkin object.
                wsCheckinDoc.FileCheckinOption = EnumCheckinOption.CHECKIN_OPTION_MARK_VERSION_FINAL;
                wsCheckinDoc.FileSaveDisposition = EnumCheckinDisposition.CHECKIN_DISPOSITION_REPLACE_ORIGINAL;

                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;
                Boolean bCancel = false;
                bool bChecked = wsCheckinDoc2.CheckinReplaceOriginal(ref bCancel);
                // A failed replace leaves the local file as saved and returns false, which also
                // stops the new-version path that calls this.
                if (!bChecked)
                {
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.",
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // The saved time is recorded against the unchanged path, because replacing keeps
                // the same file name.
                _wsCmdMgr.SetLastLocalSavedTime(document.FullName);
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
            return false;
        }

        #region "File Save As Event"

        /// <summary>
        /// Returns true as soon as any protected-view window is active. An empty collection gives
        /// false.
        /// </summary>
        internal virtual bool IsProtectedViewActivated()
        {
            bool _bProtectedView = false;
            foreach (ProtectedViewWindow window in m_wdApp.ProtectedViewWindows)
            {
                if (window.Active)
                {
                    _bProtectedView = true;
                    break;
                }
            }

            return _bProtectedView;
        }

        /// <summary>
        /// Save As dispatcher. The guard returns leave CancelDefault and handled at the caller's
        /// values, so Word's own Save As goes ahead untouched.
        /// </summary>
        internal virtual void OnFileSaveAs(ref Boolean CancelDefault, ref Boolean handled)
        {
            try
            {
                if (IsProtectedViewActivated())
                    return;

                if (m_wdApp.Documents.Count == 0)
                    return;
                if (IsOperatingInsideOtherContainer(m_wdApp.ActiveDocument))
                    return;

                if (_miscUtils.IsPassiveMode())
                    return;

                // Only read-only mode is rejected here. Offline mode is checked later, inside each
                // save method, where it hands control back to Word.
                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.READONLY_MODE)
                {
                    return;
                }

                // An empty Path means the document has never been saved to disk, so it is treated
                // as blank.
                if (string.IsNullOrEmpty(m_wdApp.ActiveDocument.Path))
                {
                    SaveBlankToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                }
                else if (_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName))
                {
                    SaveWorkSiteDocumentAs(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                }
                else
                {
                    // A local document either goes through the Save As disposition choice or
                    // straight to a WorkSite save, depending on this option.
                    if (_miscUtils.AllowSaveNewDocumentsAsNewVersions())
                        SaveLocalDocumentAs(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                    else
                        SaveLocalToWorkSite(m_wdApp.ActiveDocument, ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
        }

        /// <summary>
        /// Asks GetDocumentSaveAsOption for a disposition, checkin object and type index. It passes
        /// them on to the overload for that disposition, which reuses them rather than starting
        /// with null and -1.
        /// </summary>
        internal virtual void SaveWorkSiteDocumentAs(Microsoft.Office.Interop.Word.Document document, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
                if (connectionMode != EnumApplicationMode.ONLINE_MODE)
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
                bool bCancel = false;
                EnumCheckinDisposition checkinDisposition = _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref bCancel);
                // On cancel the event stays claimed (both flags true), so Word does not save
                // either.
                if (bCancel)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                // Any disposition outside these three does nothing, and both flags stay true.
                if (checkinDisposition == EnumCheckinDisposition.CHECKIN_DISPOSITION_AS_NEW_DOCUMENT)
                {
                    SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
                else if (checkinDisposition == EnumCheckinDisposition.CHECKIN_DISPOSITION_REPLACE_ORIGINAL)
                {
                    SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
                }
                else if (checkinDisposition == EnumCheckinDisposition.CHECKIN_DISPOSITION_AS_NEW_VERSION)
                {
                    SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
        }

        /// <summary>
        /// Save As for a local document when new documents may be saved as versions. The
        /// as-new-document disposition goes to SaveWorkSiteReplaceOriginal with bSaveDoc true. The
        /// as-new-version disposition goes to SaveLocalAsNewVersion. Other dispositions leave both
        /// flags true and do nothing.
        /// </summary>
        internal virtual void SaveLocalDocumentAs(Microsoft.Office.Interop.Word.Document document, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                _wsCmdMgr.SnapConnect(false);
                EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
                if (connectionMode != EnumApplicationMode.ONLINE_MODE)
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
                bool bCancel = false;
                EnumCheckinDisposition checkinDisposition = _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref bCancel);
                if (bCancel)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                if (checkinDisposition == EnumCheckinDisposition.CHECKIN_DISPOSITION_AS_NEW_DOCUMENT)
                {
                    SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
                }
                else if (checkinDisposition == EnumCheckinDisposition.CHECKIN_DISPOSITION_AS_NEW_VERSION)
                {
                    SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
        }

        /// <summary>
        /// A version save for a local file. Unlike SaveWorkSiteAsNewVersion, it has no
        /// replace-original step and does not remove or add close requests for the old path.
        /// </summary>
        internal virtual bool SaveLocalAsNewVersion(Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref Boolean CancelDefault, ref Boolean handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSFile wsNewFile = new WSFile();
                Boolean bCancel = false;
                if (!_wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref bCancel) || bCancel)
                {
                    wsCurrentFile.Object = null;
                    return false;
                } 
                // The same derivation as the other paths. wsCheckinDoc must have been filled by
                // the caller or by GetFilePathForNewVersion.
                int wdSaveFormat = GetWordFileSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                bool oSaved = this.SaveDocumentAs(document, wsNewFile.FullName, wdSaveFormat);
                wsCurrentFile.Object = null;
                if (!oSaved)
                {
                    return false;
                }

                IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as IWSCheckinDocument2;

                bCancel = false;
                bool bChecked = wsCheckinDoc2.CheckinNewVersion(ref bCancel);
                if (!bChecked)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);
                    String strMsgFmt = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(String.Format(strMsgFmt, document.Name),
                        LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // Here the saved time is recorded only after a successful check-in, unlike the
                // WorkSite paths, which record it before checking the result.
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);

                wsCheckinDoc.ActiveFile = (IWSFile)wsNewFile;
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
            }
            return false;
        }

        #endregion

        #region "Document Closing Event"

        /// <summary>
        /// Close handler. handled is set to true at entry. The protected-view, empty-list,
        /// container and hidden-document returns keep it true. Passive mode and read-only mode
        /// reset it to false. It routes blank, WorkSite and read-only local documents, and lets
        /// other local documents close without action.
        /// </summary>
        internal virtual void OnCloseDocument(Microsoft.Office.Interop.Word._Document Doc, ref Boolean CancelClose, ref Boolean handled)
        {
            handled = true;

            try
            {
                if (IsProtectedViewActivated())
                    return;

                if (m_wdApp.Documents.Count == 0)
                    return;
                if (IsOperatingInsideOtherContainer(Doc))
                    return;
                if (_miscUtils.IsPassiveMode())
                {
                    handled = false;
                    return;
                }

                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.READONLY_MODE)
                {
                    handled = false;
                    return;
                }

                // Hidden documents return with handled still true and no prompt.
                if (!IsDocumentVisible(Doc))
                    return;

                if (string.IsNullOrEmpty(Doc.Path))
                {
                    CloseBlankDocument(Doc, ref CancelClose, ref handled);                    
                }
                else if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                {
                    CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
                }
                else if (Doc.ReadOnly)
                {
                    CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.COM, ex, string.Empty);
                // Any exception keeps the document open rather than risk closing it unsaved.
                CancelClose = true;
            }
        }

        /// <summary>
        /// Closes an unsaved blank document through WorkSite. Saved documents close without a
        /// prompt, and when the connection is not online handled is reset so Word prompts as usual.
        /// Cancel keeps the document open. No marks it saved so Word closes it without asking. Yes
        /// or OK saves it to WorkSite and requests the close, and a failed save keeps the document
        /// open.
        /// </summary>
        internal virtual void CloseBlankDocument(Office_Interop_Word._Document Doc, ref Boolean CancelClose, ref Boolean handled)
        {
            if (Doc.Saved)
                return;

            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
            if (connectionMode != EnumApplicationMode.ONLINE_MODE)
            {
                handled = false;
                return;
            }

            // When AutoRecovery is on, an extra autorecovery message is passed to the prompt.
            // Otherwise null is passed.
            DialogResult res = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
            if (res == DialogResult.Cancel)
            {
                CancelClose = true;
            }
            else if (res == DialogResult.No)
            {
                Doc.Saved = true;
            }
            else if (res == DialogResult.Yes || res == DialogResult.OK)
            {
                // The local canceldefault is discarded. Only the save's boolean result decides
                // whether the close goes ahead.
                Boolean canceldefault = false;
                if (!SaveBlankToWorkSite(Doc as Office_Interop_Word.Document, ref canceldefault, ref handled))
                {
                    CancelClose = true;
                    return;
                }

                _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
            }
        }

        /// <summary>
        /// Same prompt flow as CloseBlankDocument, but a Yes or OK answer saves the read-only local
        /// document through SaveLocalToWorkSite.
        /// </summary>
        internal virtual void CloseReadonlyDocument(Office_Interop_Word._Document Doc, ref Boolean CancelClose, ref Boolean handled)
        {
            if (Doc.Saved)
                return;

            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
            if (connectionMode != EnumApplicationMode.ONLINE_MODE)
            {
                handled = false;
                return;
            }

            DialogResult res = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
            if (res == DialogResult.Cancel)
            {
                CancelClose = true;
            }
            else if (res == DialogResult.No)
            {
                Doc.Saved = true;
            }
            else if (res == DialogResult.Yes || res == DialogResult.OK)
            {
                Boolean canceldefault = false;
                if (!SaveLocalToWorkSite(Doc as Office_Interop_Word.Document, ref canceldefault, ref handled))
                {
                    CancelClose = true;
                    return;
                }

                _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
            }
        }

        /// <summary>
        /// Closes a WorkSite document. Unsaved edits go through the save prompt. An unchanged
        /// document under the as-new-version option with the flag on is still saved as a new
        /// version when the file on disk differs. Afterwards options are synced, the cost recovery
        /// caption may be set, and a close is requested.
        /// </summary>
        internal virtual void CloseWorkSiteDocument(Office_Interop_Word._Document Doc, ref Boolean CancelClose, ref Boolean handled)
        {
            _wsCmdMgr.SnapConnect(false);
            EnumApplicationMode connectionMode = _wsCmdMgr.GetConnectionMode();
            if (connectionMode != EnumApplicationMode.ONLINE_MODE)
            {
                handled = false;
                return;
            }

            if (!Doc.Saved)
            {
                CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);
                // CancelClose here comes from the prompt (Cancel) or from a failed save in
                // CloseModifiedWorkSiteDocument.
                if (CancelClose)
                {
                    return;
                }
            }
            else
            {
                if (_miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_VERSION &&
                    !_miscUtils.IsNewVersionFlagOff(Doc.FullName))
                {
                    Boolean canceldefault = false;
                    // Short-circuit: SaveWorkSiteAsNewVersion runs only when
                    // IsWorkSiteFileModified returns a positive value, and its failure keeps the
                    // document open.
                    if (_fileUtil.IsWorkSiteFileModified(Doc.FullName) > 0 &&
                        !SaveWorkSiteAsNewVersion(Doc as Office_Interop_Word.Document, ref canceldefault, ref handled))
                    {
                        CancelClose = true;
                        return;
                    }
                }
            }

            // Options are copied from the command manager before IsCostRecoveryEnabled reads them.
            _miscUtils.SetWSOptions(_wsCmdMgr.GetWSOptions());
            if (_miscUtils.IsCostRecoveryEnabled())
                SetCostRecoveryCaption(Doc);
            _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
        }

        /// <summary>
        /// Prompts for a modified WorkSite document. Cancel sets CancelClose. No discards changes
        /// by marking the document saved. Yes or OK saves in the way the document and options call
        /// for.
        /// </summary>
        internal virtual void CloseModifiedWorkSiteDocument(Office_Interop_Word._Document Doc, ref Boolean CancelClose, ref Boolean handled)
        {
            DialogResult res = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
            if (res == DialogResult.Cancel)
            {
                CancelClose = true;
                return;
            }

            if (res == DialogResult.No)
            {
                // When the document has inline shapes, fields or shapes, a No answer still runs
                // close-time link handling, touches and reverts the content, and then marks the
                // document saved.
                if (Doc.InlineShapes.Count > 0 || Doc.Fields.Count > 0 || Doc.Shapes.Count > 0)
                {
                    if (Doc.Saved == false)
                    {
                        UpdateLinks(Doc.FullName, EnumUpdateFrom.UPDATE_FROM_ON_CLOSE);
                        _wsCmdMgr.OnCloseLinks(Doc.FullName, Doc);
                        //Hack. Setting text to itself should create new DocumentContentChanged event.
                        try
                        {
                            Doc.Range(ref missing, ref missing).Text = Doc.Range(ref missing, ref missing).Text;
                        }
                        catch
                        {
                            // ignore
                        }
                        // Undo reverts the last edit, so the text reassignment above leaves the
                        // content as it was.
                        Doc.Undo(ref missing);
                        Doc.Saved = true;
                        return;
                    }      
                }
                Doc.Saved = true;
            }
            else if (res == DialogResult.Yes || res == DialogResult.OK)
            {
                // A read-only document is saved as a new WorkSite document. Otherwise the
                // as-new-version option with the flag on makes a new version. In all other cases a
                // plain Word Save writes to the current path, and the caller then requests the
                // close.
                if (Doc.ReadOnly)
                {
                    Boolean canceldefault = false;
                    if (!SaveWorkSiteAsNewDocument(Doc as Office_Interop_Word.Document, ref canceldefault, ref handled))
                    {
                        CancelClose = true;
                        return;
                    }
                }
                else if (_miscUtils.GetPreserveOldVersionInfo() == (int)CheckinOption.CHECKIN_OPTION_AS_NEW_VERSION &&
                    !_miscUtils.IsNewVersionFlagOff(Doc.FullName))
                {
                    Boolean canceldefault = false;
                    if (!SaveWorkSiteAsNewVersion(Doc as Office_Interop_Word.Document, ref canceldefault, ref handled))
                    {
                        CancelClose = true;
                        return;
                    }
                }
                else
                {
                    Doc.Save();
                }
            }
        }

        #endregion
    }
}
