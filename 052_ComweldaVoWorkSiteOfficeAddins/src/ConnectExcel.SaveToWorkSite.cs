/*
 * Routes Excel save, save-as and close events for workbooks into WorkSite check-ins: as a new
 * document, as a new version, or replacing the original version. Each entry point first calls
 * SnapConnect and checks the connection mode. If it is not connected, it sets CancelDefault and
 * handled to false so Excel saves or closes by itself. Otherwise it wraps the workbook in a WSFile
 * and passes that to a worker overload. Each worker asks _wsCmdMgr for a target path, saves the
 * workbook there in the chosen format, checks it in through IWSCheckinDocument2, then records the
 * local save time, repoints ActiveFile, refreshes the caption, UI and global cache, and clears
 * StatusChanged. The close handlers pick blank, read-only or WorkSite handling and may prompt to
 * save first. Exceptions in the save paths are logged through LogHelper and turned into a false
 * result.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Microsoft.Win32;

using Excel = Microsoft.Office.Interop.Excel;
using WSAddinInterfaces = Com.weldaVo.WorkSiteAddinInterfaces;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        #region Core save to worksite functions

        /// <summary>
        /// Save this document to WorkSite using save as command.
        /// </summary>
        /// <param name="document">Document to be checked into WorkSite. No need to be worksite document.</param>
        /// <param name="wsCheckinDoc">WSCheckinDocument interface.</param>
        /// <param name="CancelDefault">Cancel the default save command handling.</param>
        /// <param name="handled">True if event is handled.</param>
        /// <returns>True if document is saved to WorkSite successfully, otherwise false.</returns>
        internal virtual bool SaveLocalToWorkSite(Excel.Workbook document, WSAddinInterfaces.WSFile wsCurrentFile, WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            // Both flags are set to true before any work, so every later false return (user
            // cancel, failed write, failed check-in) still stops Excel's own save for this event.
            handled = true;
            CancelDefault = true;

            try
            {
                WSAddinInterfaces.WSFile wsNewFile = new WSAddinInterfaces.WSFile();
                bool bCanceled = false;
                {
                    // Fills wsNewFile with the target path. Through ref it may also replace
                    // wsCheckinDoc and lSaveAsTypesIndex, which the format choice and check-in
                    // below depend on. It returns false or sets bCanceled when no path is chosen.
                    bool bRet = _wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref bCanceled);
                    // The workbook reference is dropped from wsCurrentFile as soon as the path
                    // lookup returns, whatever the result, so the WSFile no longer carries the
                    // live workbook past this point.
                    wsCurrentFile.Object = null;
                    // A failed lookup and a user cancel are treated alike. CancelDefault stays
                    // true, so nothing is saved anywhere.
                    if (!bRet || bCanceled)
                        return false;
                }

                // save as native type if non-native file type was selected
                // 2019-02-04 implement saving other type files
                int lSaveAsFormat = GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                // The format comes from the chosen save-as index and the checkin object's native
                // type. When CancelNoneNativeFileTypeSave returns true for this format and target
                // name, the flow stops before anything is written.
                if (CancelNoneNativeFileTypeSave(lSaveAsFormat, wsNewFile.Name))
                    return false;

                // save in new location
                bool bSaveDocument = SaveDocumentAs(document, wsNewFile.FullName, lSaveAsFormat);
                // Cleared again after the write. This keeps the field null on the success path as
                // well as the early-return paths.
                wsCurrentFile.Object = null;

                // A failed local write stops the flow before any check-in, so WorkSite is left
                // untouched.
                if (!bSaveDocument)
                {
                    return false;
                }

                bCanceled = false;
                // The 'as' cast yields null if the checkin object does not implement
                // IWSCheckinDocument2. The call below would then throw, and the catch block logs
                // it and returns false.
                WSAddinInterfaces.IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as WSAddinInterfaces.IWSCheckinDocument2;
                // If the check-in fails, the cleanup call is given the new target path and an
                // error box is shown. Local save time, ActiveFile and UI are then left as they
                // were.
                if (!wsCheckinDoc2.CheckinNewDocument(ref bCanceled))
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(wsNewFile.FullName);
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }

                //set last saved locally info
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                // From here on the checkin object tracks the newly written file, so later WorkSite
                // operations on this workbook refer to the new location.
                wsCheckinDoc.ActiveFile = wsNewFile;

                // The caption and the add-in UI are refreshed only after ActiveFile is switched,
                // so they reflect the new file.
                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                // Clears the changed status before the checkin object's cache is pushed into the
                // global cache on the next step.
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged with an empty message and ends in false, with
                // CancelDefault still true.
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Entry point for saving a WorkSite workbook as a new WorkSite document. When connected,
        /// it builds the WSFile and delegates with no checkin object and an unset type index.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewDocument(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;
            try
            {
                //no need to support get latest inside save event
                _wsCmdMgr.SnapConnect(false);

                // Only APPLICATION_MODE_CONNECTED continues. Any other mode resets both flags to
                // false, handing the save back to Excel.
                WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
                if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                // prepare WSFile object
                WSAddinInterfaces.WSFile wsCurrentFile = new WSAddinInterfaces.WSFile();
                // The WSFile carries the workbook's current full path, the workbook object itself
                // and its read-only state. The path lookup in the worker reads all three.
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                // get the checkin interface (does not matter which interface if it is a worksite document)
                WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc = null;
                // A null checkin object and index -1 are both passed by ref to
                // GetFilePathForNewDocument in the worker, which fills them in.
                int lSaveAsTypeIndex = -1;

                // The worker resets both flags to true itself, so the value it returns is the
                // final result.
                return SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, 
                    lSaveAsTypeIndex, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Worker for a new WorkSite document. It can also be reached from SaveWorkSiteDocumentAs,
        /// which already holds a checkin object and type index from the save-as dialog.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewDocument(Excel.Workbook document, WSAddinInterfaces.WSFile wsCurrentFile, WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc,
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSAddinInterfaces.WSFile wsNewFile = new WSAddinInterfaces.WSFile();
                bool bCanceled = false;
                {
                    bool bRet = _wsCmdMgr.GetFilePathForNewDocument(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref bCanceled);
                    wsCurrentFile.Object = null;
                    if (!bRet || bCanceled)
                        return false;
                }

                // save as native type if non-native file type was selected
                int lSaveAsFormat = GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                if (CancelNoneNativeFileTypeSave(lSaveAsFormat, wsNewFile.Name))
                    return false;

                // save in new location
                bool bSaveDocument = SaveDocumentAs(document, wsNewFile.FullName, lSaveAsFormat);
                wsCurrentFile.Object = null;

                if (!bSaveDocument)
                {
                    return false;
                }

                bCanceled = false;
                WSAddinInterfaces.IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as WSAddinInterfaces.IWSCheckinDocument2;
                // Unlike SaveLocalToWorkSite, a failed check-in does not return here. The
                // save-time and close-request bookkeeping below runs first, and the failure is
                // reported afterwards.
                bool bChecked = wsCheckinDoc2.CheckinNewDocument(ref bCanceled);

                //set last saved locally info and remove the request
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                // Any pending close request for the original path is removed and then issued again
                // below, with the third argument chosen by the test that follows.
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                // The third RequestClose argument is true if any of these holds: the
                // version-control info for the original path is 1; the preserve-old-version
                // setting is 2; the setting is 1 and the file reports unmodified (0); or the
                // setting is 1 and the new-version flag is not off. Example: setting 1, modified
                // 1, flag off and version info not 1 makes all four false, so false is passed.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1
                    || _miscUtils.GetPreserveOldVersionInfo() == 2
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                { _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false); }

                if (!bChecked)
                {
                    // Cleanup here uses the workbook's current FullName, not wsNewFile. The
                    // message reports document.Name as the local name the user must add by hand.
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);

                    string strMessage = "New document was not added to WorkSite and saved locally as '{0}'. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(strMessage, document.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }

                // Runs only when the check-in succeeded. The remaining steps match the success
                // tail of SaveLocalToWorkSite.
                wsCheckinDoc.ActiveFile = wsNewFile;

                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Entry point for saving a WorkSite workbook as a new version of the same document. It
        /// mirrors the new-document entry point and delegates to the version worker.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewVersion(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                //no need to support get latest inside save event
                _wsCmdMgr.SnapConnect(false);

                // Any mode other than connected gives the save back to Excel by clearing both
                // flags.
                WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
                if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }


                // prepare WSFile object
                WSAddinInterfaces.WSFile wsCurrentFile = new WSAddinInterfaces.WSFile();
                // Same WSFile preparation as for a new document. The version worker also reads
                // FullName for the preserve-old-version checks.
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                // get the checkin interface (does not matter which interface if it is a worksite document)
                WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc = null;
                // 2019-02-04 save as new version for other format
                int lSaveAsTypeIndex = -1;

                // Passing a null checkin object makes the worker's pre-step fetch one through
                // GetDocumentReplaceOriginalOption when that step applies.
                return SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, 
                    lSaveAsTypeIndex, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Worker for a new version. It is reached from the entry point above with a null checkin
        /// object, or from SaveWorkSiteDocumentAs with one already chosen.
        /// </summary>
        internal virtual bool SaveWorkSiteAsNewVersion(Excel.Workbook document, WSAddinInterfaces.WSFile wsCurrentFile, WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc, 
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                // Pre-step: with the preserve-old-version setting 1, a file reporting modified
                // (1), and the new-version flag off, the current content is first checked in as a
                // replacement of the original, and only then is a new version created.
                if (_miscUtils.GetPreserveOldVersionInfo() == 1)
                {
                    if (_fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 1)
                    {
                        // A null checkin object is first obtained through
                        // GetDocumentReplaceOriginalOption, and any answer but CHECKIN_REPLACE
                        // aborts. A supplied object skips that query through short-circuiting.
                        // bSaveDoc is false, so the replace step checks in without writing the
                        // workbook first. It also resets both flags to true.
                        if (_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName))
                        {
                            //need to create an old version automatically before save as new version 
                            // The single-argument entry point hands no checkin object yet, so it is
                            // set up here as for replacing the original.
                            if ((wsCheckinDoc == null && _wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_REPLACE)
                                || !SaveWorkSiteReplaceOriginal(document, false, wsCheckinDoc, ref CancelDefault, ref handled))
                            { return false; }
                        }
                    }
                }

                WSAddinInterfaces.WSFile wsNewFile = new WSAddinInterfaces.WSFile();
                bool bCanceled = false;
                {
                    // Same as the new-document path, except that GetFilePathForNewVersion chooses
                    // the path, and it may update the checkin object and type index through ref.
                    bool bRet = _wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref bCanceled);
                    wsCurrentFile.Object = null;
                    if (!bRet || bCanceled)
                        return false;
                }

                // save as native type if non-native file type was selected
                int lSaveAsFormat = GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                // Stops before writing when CancelNoneNativeFileTypeSave returns true for the
                // chosen format and name.
                if (CancelNoneNativeFileTypeSave(lSaveAsFormat, wsNewFile.Name))
                    return false;

                // save in new location
                bool bSaveDocument = SaveDocumentAs(document, wsNewFile.FullName, lSaveAsFormat);
                // The workbook reference is cleared after the write on every path that reaches
                // this line.
                wsCurrentFile.Object = null;

                if (!bSaveDocument)
                {
                    return false;
                }

                WSAddinInterfaces.IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as WSAddinInterfaces.IWSCheckinDocument2;
                bCanceled = false;
                // bCanceled is reset before the call, because the path lookup may have left it
                // set. The cancel value it returns is not read afterwards; only bChecked decides
                // the outcome.
                bool bChecked = wsCheckinDoc2.CheckinNewVersion(ref bCanceled);

                //set last saved locally info and remove the request
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);
                // As in SaveWorkSiteAsNewDocument, the close request for the original path is
                // removed and re-issued. This happens even when the check-in failed.
                _wsCmdMgr.RemoveCloseRequest(wsCurrentFile.FullName);

                // Same four-way test as in SaveWorkSiteAsNewDocument. It is evaluated after the
                // check-in, so the modified and flag checks read their state at this point.
                if (wsCheckinDoc.GetDocumentVersionControlInfo(wsCurrentFile.FullName) == 1
                    || _miscUtils.GetPreserveOldVersionInfo() == 2
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && _fileUtil.IsWorkSiteFileModified(wsCurrentFile.FullName) == 0)
                    || (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(wsCurrentFile.FullName)))
                {
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, true, false, false);
                }
                else
                    _wsCmdMgr.RequestClose(wsCurrentFile.FullName, wsCurrentFile.ReadOnly, false, false, false);

                // Reported after the close-request bookkeeping. The cleanup is given the
                // workbook's current FullName.
                if (!bChecked)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);

                    string strMessage = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(strMessage, document.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }

                // Runs only on a successful check-in: switches ActiveFile to the new version's
                // file, then refreshes the caption and UI and syncs the cache.
                wsCheckinDoc.ActiveFile = wsNewFile;

                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Entry point for checking the workbook in as a replacement of its original WorkSite
        /// version, after saving it in place.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                //no need to support get latest inside save event
                _wsCmdMgr.SnapConnect(false);

                // A disconnected or other non-connected mode hands the save back to Excel by
                // clearing both flags.
                WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
                if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                // get the checkin replace original interface (does not matter which interface if it is a worksite document)
                WSAddinInterfaces.WSFile wsCurrentFile = new WSAddinInterfaces.WSFile();
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc = null;

                // The option query must confirm CHECKIN_REPLACE and also supplies the checkin
                // object. Any other answer returns false with both flags still true, so Excel does
                // not save either.
                if (_wsCmdMgr.GetDocumentReplaceOriginalOption(wsCurrentFile, ref wsCheckinDoc) != WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_REPLACE)
                    return false;

                // bSaveDoc true makes the worker save the workbook at its current location before
                // checking it in.
                return SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Worker for replace-original. Unlike the other workers, the file path does not change, so
        /// ActiveFile and the window caption are left as they are.
        /// </summary>
        internal virtual bool SaveWorkSiteReplaceOriginal(Excel.Workbook document, bool bSaveDoc, WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc,
            ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;
            try
            {
                // Only callers that pass true write the workbook first. The pre-step in
                // SaveWorkSiteAsNewVersion passes false and checks in without this save.
                if (bSaveDoc)
                {
                    // save in old location
                    document.Save(); //careful go into infinite loop KEEN0153554
                }

                // save in the WorkSite and generate new version id
                wsCheckinDoc.FileCheckinOption = WSAddinInterfaces.EnumCheckinOption.CHECKINOPTION_LASTSAVELOCATION;
                // The check-in option and disposition are set on the checkin object before
                // CheckinReplaceOriginal is called through the IWSCheckinDocument2 cast, which
                // reads them.
                wsCheckinDoc.FileSaveDisposition = WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_REPLACE;

                // A checkin object lacking IWSCheckinDocument2 makes this null and the next call
                // throws. The catch block logs it and returns false.
                WSAddinInterfaces.IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as WSAddinInterfaces.IWSCheckinDocument2;
                bool bCanceled = false;
                bool isReplaced = wsCheckinDoc2.CheckinReplaceOriginal(ref bCanceled);
                // On failure only an error box is shown. No auxiliary-file cleanup runs here,
                // unlike the new-document and new-version paths.
                if (!isReplaced)
                {
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                //set last saved locally info
                _wsCmdMgr.SetLastLocalSavedTime(document.FullName);
                // Follows recording the local save time for the unchanged path. StatusChanged is
                // cleared before the cache is pushed.
                wsCheckinDoc.StatusChanged = false;

                //Update the Global cache here and move to unchanged state.
                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }
        #endregion

        #region Core Event Handlers
        /// <summary>
        /// Reports whether Excel currently has an active protected-view window. The COM reference
        /// is released on both outcomes before the result is returned.
        /// </summary>
        internal virtual bool IsProtectedViewActivated()
        {
            // Starts as false and becomes true only when ActiveProtectedViewWindow returns a
            // window.
            bool isProtectedView = false;
            // Added so to check if file is opened in protected doc.
            Excel.ProtectedViewWindow pWindow = m_xlApp.ActiveProtectedViewWindow;
            if (pWindow != null)
            {
                isProtectedView = true;
            }
            // Released whether or not a window was returned.
            ComRelease(pWindow);
            return isProtectedView;
        }

        /// <summary>
        /// Occurs when a document is saved by a Save or SaveAs operation
        /// handled parameter is used to send the default event value.
        /// </summary>
        /// <param name="CancelDefault">Indicates whether to continue with the default close handling.</param>
        /// <param name="handled"></param>
        internal virtual void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {
            try
            {
                // Each early return below leaves handled and CancelDefault as the caller passed
                // them, so Excel's own Save As proceeds.
                if (IsProtectedViewActivated())
                {
                    return;
                }

                // With no open workbooks, ActiveWorkbook would have nothing to refer to, so the
                // handler stops here.
                if (0 == m_xlApp.Workbooks.Count)
                    return;

                // Workbooks hosted inside another container are left to Excel.
                if (IsOperatingInsideOtherContainer((Excel._Workbook)m_xlApp.ActiveWorkbook))
                    return;

                // In passive mode the add-in does not intercept Save As.
                if (_miscUtils.IsPassiveMode())
                    return;

                // Only the explicit disconnected mode exits here. Other non-connected modes go on
                // to the blank-workbook check.
                if (_wsCmdMgr.GetConnectionMode() == WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_DISCONNECTED)
                    return;

                //not affect local document
                handled = true;
                // handled is set to true before this test. An empty Path means the workbook has
                // never been saved, and only that case is routed to SaveBlankToWorkSite. For a
                // workbook that already has a path, handled is true but CancelDefault is
                // unchanged.
                if (string.IsNullOrEmpty(m_xlApp.ActiveWorkbook.Path))
                    SaveBlankToWorkSite(m_xlApp.ActiveWorkbook, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }
        }

        /// <summary>
        /// Save As for a workbook already in WorkSite. It asks the user for a disposition and
        /// dispatches to the new-document, replace-original or new-version worker.
        /// </summary>
        internal virtual void SaveWorkSiteDocumentAs(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                //no need to support get latest inside save event
                _wsCmdMgr.SnapConnect(false);

                // A non-connected mode gives the event back to Excel by clearing both flags.
                WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
                if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                // prepare WSFile object
                WSAddinInterfaces.WSFile wsCurrentFile = new WSAddinInterfaces.WSFile();
                // The WSFile is built from the live workbook and passed to the save-as dialog and
                // then to the chosen worker.
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                //ask the user for a save option
                WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc = null;
                // 2019-02-07 get save as type
                int lSaveAsTypesIndex = -1;
                bool bCanceled = false;
                // Besides the disposition, the dialog fills the checkin object and save-as type
                // index through ref. The workers then reuse both instead of asking again.
                WSAddinInterfaces.EnumCheckinDisposition eOption = _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref bCanceled);
                // On cancel the workbook reference is dropped and the method returns with both
                // flags still true, so Excel does not save.
                if (bCanceled)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                // A disposition other than these three does nothing, and both flags stay true.
                // Replace-original uses the dialog's checkin object and saves in place first.
                if (eOption == WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_NEW)
                    SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                else if (eOption == WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_REPLACE)
                    SaveWorkSiteReplaceOriginal(document, true, wsCheckinDoc, ref CancelDefault, ref handled);
                else if (eOption == WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_SAMEDOCNUMBER)
                    SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);

            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }
        }

        /// <summary>
        /// Save As for a workbook that is not a WorkSite document. It offers the same dialog as
        /// SaveWorkSiteDocumentAs.
        /// </summary>
        internal virtual void SaveLocalDocumentAs(Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                //no need to support get latest inside save event
                _wsCmdMgr.SnapConnect(false);

                // When not connected, both flags are cleared so Excel handles the Save As.
                WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
                if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
                {
                    CancelDefault = false;
                    handled = false;
                    return;
                }

                // prepare WSFile object
                WSAddinInterfaces.WSFile wsCurrentFile = new WSAddinInterfaces.WSFile();
                // Same WSFile preparation as the WorkSite path, passed to the dialog and then to
                // the chosen worker.
                wsCurrentFile.FullName = document.FullName;
                wsCurrentFile.Object = document;
                wsCurrentFile.ReadOnly = document.ReadOnly;

                //ask the user for an action
                WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc = null;
                // 2019-02-07 get save as type
                int lSaveAsTypesIndex = -1;
                bool bCanceled = false;
                // The dialog supplies the checkin object and type index by ref for the worker.
                WSAddinInterfaces.EnumCheckinDisposition eOption =
                    _wsCmdMgr.GetDocumentSaveAsOption(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref bCanceled);
                // Cancel drops the workbook reference and leaves both flags true, so nothing is
                // saved.
                if (bCanceled)
                {
                    wsCurrentFile.Object = null;
                    return;
                }

                // Only CHECKIN_NEW and CHECKIN_SAMEDOCNUMBER are acted on. Any other result,
                // including CHECKIN_REPLACE, falls through with no save and both flags true.
                if (eOption == WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_NEW)
                    SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
                else if (eOption == WSAddinInterfaces.EnumCheckinDisposition.CHECKIN_SAMEDOCNUMBER)
                    SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }
        }

        /// <summary>
        /// Worker for a new version from a local workbook. It matches SaveWorkSiteAsNewVersion
        /// without the preserve-old-version pre-step and without close-request bookkeeping.
        /// </summary>
        internal virtual bool SaveLocalAsNewVersion(Excel.Workbook document, WSAddinInterfaces.WSFile wsCurrentFile, WSAddinInterfaces.IWSCheckinDocument wsCheckinDoc, 
            int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            handled = true;
            CancelDefault = true;

            try
            {
                WSAddinInterfaces.WSFile wsNewFile = new WSAddinInterfaces.WSFile();
                bool bCanceled = false;
                {
                    // GetFilePathForNewVersion picks the target and may update the checkin object
                    // and type index through ref.
                    bool bRet = _wsCmdMgr.GetFilePathForNewVersion(wsCurrentFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref bCanceled);
                    wsCurrentFile.Object = null;
                    if (!bRet || bCanceled)
                        return false;
                }

                // save as native type if non-native file type was selected
                int lSaveAsFormat = GetExcelWorkBookSaveFormat(lSaveAsTypesIndex, wsCheckinDoc.NativeFileType);
                // A true result from CancelNoneNativeFileTypeSave ends the flow before the
                // workbook is written.
                if (CancelNoneNativeFileTypeSave(lSaveAsFormat, wsNewFile.Name))
                    return false;
                
                // save in new location
                bool bSaveDocument = SaveDocumentAs(document, wsNewFile.FullName, lSaveAsFormat);
                // The workbook reference is cleared after the write.
                wsCurrentFile.Object = null;

                if (!bSaveDocument)
                {
                    return false;
                }

                WSAddinInterfaces.IWSCheckinDocument2 wsCheckinDoc2 = wsCheckinDoc as WSAddinInterfaces.IWSCheckinDocument2;
                // A separate cancel variable is used for the check-in. Its value is not read
                // afterwards.
                bool bCanceled2 = false;
                bool bChecked = wsCheckinDoc2.CheckinNewVersion(ref bCanceled2);
                // Here a failed check-in returns at once, before any save-time or UI update, after
                // cleanup and an error box.
                if (!bChecked)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(document.FullName);

                    string strMessage = "New version was not added to WorkSite and saved locally as {0}. You need manually add it to WorkSite. If problem persists, please report the issue to helpdesk.";
                    MessageBox.Show(string.Format(strMessage, document.Name), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                }


                //set last saved locally info
                _wsCmdMgr.SetLastLocalSavedTime(wsNewFile.FullName);

                // Reached only on success: the checkin object now tracks the new file, and the UI
                // and cache are refreshed in the same order as in the other workers.
                wsCheckinDoc.ActiveFile = wsNewFile;

                UpdateWindowCaption(null);
                _wsCmdMgr.OnStartUpdateUI();
                wsCheckinDoc.StatusChanged = false;

                _wsCmdMgr.UpdateGlobalCache(wsCheckinDoc.WSCache);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Excel, ex, string.Empty);
            }

            return false;
        }

        /// <summary>
        /// Occurs before any open workbook is closed.
        /// </summary>
        /// <param name="Doc">The workbook being closed.</param>
        /// <param name="CancelClose">Indicates whether the event should continue.</param>
        /// <param name="handled">Indicates whether this event has been handled by the implementer.</param>
        internal virtual void OnCloseDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            // handled is set to true at entry. The plain returns below keep it true and leave
            // CancelClose unchanged. Only the passive and disconnected exits set it to false.
            handled = true;
            try
            {
                // Close events from a protected-view window are ignored.
                if (IsProtectedViewActivated())
                {
                    return;
                }
                // With no open workbooks there is nothing to handle.
                if (0 == m_xlApp.Workbooks.Count)
                    return;

                // Reading Container can throw. The empty catch treats that as having no container,
                // and processing continues.
                try
                {
                    object ctrainer = Doc.Container;
                    // A non-null container means the workbook is hosted elsewhere, so the add-in
                    // leaves it alone.
                    if (ctrainer != null)
                        return;
                }
                catch
                { }

                // In passive mode the close is handed back to Excel by clearing handled.
                if (_miscUtils.IsPassiveMode())
                {
                    handled = false; //App-Closing should be handled by default handler

                    return;
                }

                // Only the explicit disconnected mode is handed back here. The per-type handlers
                // check for a connected mode again after SnapConnect.
                if (_wsCmdMgr.GetConnectionMode() == WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_DISCONNECTED)
                {
                    handled = false; //App-Closing should be handled by default handler
                    return;
                }

                //if presenting/workgroup/external/hidden document dont bother

                if (!IsDocumentVisible(Doc))
                    return;

                // IsEmbedded takes the workbook by ref.
                if (IsEmbedded(ref Doc))
                    return;

                //we should save new blank doc
                if (string.IsNullOrEmpty(Doc.Path))
                {
                    // A workbook with no Path has never been saved. CloseBlankDocument decides
                    // whether to prompt and save it to WorkSite.
                    CloseBlankDocument(Doc, ref CancelClose, ref handled);
                    return;
                }


                // WorkSite documents go to CloseWorkSiteDocument. Local workbooks are handled only
                // when read-only, and writable local files close with no further action here.
                if (_fileUtil.IsWorkSiteDocument(Doc.FullName))
                    CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
                else
                {
                    if (Doc.ReadOnly)
                        CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
                }
            }
            catch
            {
                // Any exception during close handling cancels the close, so the workbook stays
                // open.
                CancelClose = true;
            }
        }

        /// <summary>
        /// Returns false when the application is hidden, the workbook is an add-in, it has no
        /// windows, or its first window is hidden.
        /// </summary>
        internal virtual bool IsDocumentVisible(Excel._Workbook Doc)
        {
            if (!Doc.Application.Visible)
                return false;

            if (Doc.IsAddin)
                return false;

            // Defaults to true and is turned false by either the window-count check or the first
            // window's visibility.
            bool bVisible = true;
            Excel.Windows wins = Doc.Windows;
            if (wins.Count == 0)
            {
                bVisible = false;
            }
            else
            {
                // Excel collections are 1-based, so index 1 is the first window. Only that window
                // is checked.
                Excel.Window win = wins[1];
                if (!win.Visible)
                    bVisible = false;
                // Both COM references are released before returning.
                ComRelease(win);
            }
            ComRelease(wins);

            return bVisible;
        }

        /// <summary>
        /// Handles CloseBlankDocument
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="CancelClose"></param>
        /// <param name="handled"></param>
        internal virtual void CloseBlankDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            // A workbook Excel reports as saved needs no prompt and closes normally.
            if (Doc.Saved)
                return;

            //connect with the latest server automatically
            _wsCmdMgr.SnapConnect(false);

            // If still not connected after SnapConnect, handled is cleared so Excel's own close
            // prompt applies.
            WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
            if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
            {
                handled = false;
                return;
            }

            // The prompt adds the auto-recovery message only when IsAutoRecoveryTurnedOn returns
            // true.
            DialogResult dr = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
            // Cancel keeps the workbook open.
            if (dr == DialogResult.Cancel)
            {
                CancelClose = true;
                return;
            }

            // Setting Saved to true marks the workbook unmodified, so Excel closes it without
            // asking again.
            if (dr == DialogResult.No)
            {
                //dont save this file
                Doc.Saved = true;
                return;
            }

            // A local CancelDefault receives the save call's flag, because this is a close event,
            // not a save. A failed save cancels the close. A successful one registers a close
            // request with RequestClose.
            if (dr == DialogResult.Yes || dr == DialogResult.OK)
            {
                //Save blank document. ignore close handled flag
                bool CancelDefault = false;
                if (!SaveBlankToWorkSite(Doc as Excel.Workbook, ref CancelDefault, ref handled))
                {
                    CancelClose = true;
                    return;
                }

                _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
            }

        }

        /// <summary>
        /// Handles CloseReadonlyDocument
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="CancelClose"></param>
        /// <param name="handled"></param>
        internal virtual void CloseReadonlyDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            // An unmodified read-only workbook closes without a prompt.
            if (Doc.Saved)
                return;

            //connect with the latest server automatically
            _wsCmdMgr.SnapConnect(false);

            // When not connected after SnapConnect, Excel's default close handling takes over.
            WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
            if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
            {
                handled = false;
                return;
            }

            // Same prompt as for a blank workbook, with the auto-recovery note when that feature
            // is on.
            DialogResult dr = _miscUtils.WantToSaveThis(Doc.Name, IsAutoRecoveryTurnedOn() ? LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null);
            // Cancel stops the close.
            if (dr == DialogResult.Cancel)
            {
                CancelClose = true;
                return;
            }

            // No discards changes by marking the workbook saved.
            if (dr == DialogResult.No)
            {
                //dont save this file
                Doc.Saved = true;
                return;
            }

            // Yes or OK saves the workbook into WorkSite through the three-argument
            // SaveLocalToWorkSite overload. On failure the close is cancelled; on success
            // RequestClose is registered for the workbook's current path.
            if (dr == DialogResult.Yes || dr == DialogResult.OK)
            {
                //Save local document to WorkSite. ignore close handled flag
                bool CancelDefault = false;
                if (!SaveLocalToWorkSite(Doc as Excel.Workbook, ref CancelDefault, ref handled))
                {
                    CancelClose = true;
                    return;
                }

                _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
            }
        }


        /// <summary>
        /// Handles CloseDocument
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="CancelClose"></param>
        /// <param name="handled"></param>
        internal virtual void CloseWorkSiteDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            //connect with the latest server automatically
            _wsCmdMgr.SnapConnect(false);

            // Every WorkSite document goes through SnapConnect. If the mode is then not connected,
            // handled is cleared and Excel closes it by itself.
            WSAddinInterfaces.EnumApplicationMode enApplicationMode = _wsCmdMgr.GetConnectionMode();
            if (WSAddinInterfaces.EnumApplicationMode.APPLICATION_MODE_CONNECTED != enApplicationMode)
            {
                handled = false;
                return;
            }

            // Only modified workbooks go through CloseModifiedWorkSiteDocument, which can set
            // CancelClose.
            if (!Doc.Saved)
                CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);

            // If the modified-document handling cancelled the close, no close request is
            // registered.
            if (CancelClose)
                return;


            // Reached for unmodified workbooks and for modified ones whose close was not
            // cancelled. The three trailing arguments are all false.
            _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
        }
        #endregion
    }
}
