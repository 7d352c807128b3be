/*
 * Handles the closing of Excel workbooks tied to WorkSite. It asks whether to save a dirty
 * workbook, saves it either in place or to WorkSite as a new document, and then hands the close to
 * the WorkSite command manager along with read-only, modify-time and auto-versioning flags.
 * SaveDirtyWorkbooks and CorporateFileCloseHelper are two close paths that report back through ref
 * flags (may Excel close, was the workbook saved, and Cancel); each ends in
 * RequestCloseBasedOnDocStatus. FileSaveOnClose acts on the three-way result of
 * EnableSaveActiveWorkbook: 0 saves to WorkSite as a new document, 1 means already saved, and -1
 * warns and cancels. GetCustomFullName returns null instead of throwing, and callers pass that
 * name on.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Linq;
using System.Windows.Forms;


using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using WSCOMMON = Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        #region virtual methods
        /// <summary>
        /// Prompts user about an unsaved workbook before it is closed and requests the close
        /// of the document from WorkSite.
        /// </summary>
        /// <param name="Wb">object representing active workbook</param>
        /// <param name="Cancel">parameter to cancel file closing event</param>
        protected virtual void SaveDirtyWorkbooks(ref bool CanExcelClose, ref bool bSavedDoc, Excel._Workbook Wb, ref bool Cancel)
        {
            // Set by either the new-version-record path or auto-versioning; if it stays false, the
            // close is refused and the saved flag is cleared.
            bool bVersioned = false;
            // Captured before any save so it can be compared afterwards with the post-save name; a
            // different name means the workbook was saved to another path.
            string strFileName = GetCustomFullName(Wb);
            if (Wb.Saved == true)
            {
                LogHelper.Debug("Workbook " + strFileName + " is NOT dirty");
            }
            else
            {
                LogHelper.Debug("Workbook " + strFileName + " is dirty. Prompt to save");
            }
            // Built and logged whether or not debug logging is enabled, unlike the guarded blocks
            // further down.
            string debugString = "Excel::SaveDirtyWorkbooks";
            debugString = debugString + " - Workbook Name before save: " + strFileName;
            debugString = debugString + " - Is workbook Saved : " + Wb.Saved.ToString();
            LogHelper.Debug(debugString);
            if (Wb.Saved == false)
            {
                // wb doesnt allow dialog boxes to pop up on close. workaround is to ask IF they want to save
                DialogResult result;
                // Add-in workbooks are never prompted and are handled as if the user answered No,
                // so their changes are discarded and the close is still requested.
                if (Wb.IsAddin)
                {
                    result = DialogResult.No;
                }
                else
                {
                    try
                    {
                        // The FileInfo is only used to show the short file name in the prompt; if
                        // the full name is null or not a valid path, the constructor throws and
                        // the catch prompts with Wb.Name instead.
                        FileInfo fileInfo = new FileInfo(GetCustomFullName(Wb));
                        // During shutdown, when an auto-recovered copy exists, the prompt is
                        // skipped and Excel may close with the saved flag set; no WorkSite close
                        // is requested on this path.
                        if (IsAutoRecoveredFileExisted(Wb) && m_CloseFromShutDown )
                        {
                            result = DialogResult.No;
                            CanExcelClose = true;
                            bSavedDoc = true;                            
                            return;
                        }
                        // The autorecovery text is added to the prompt only when autorecovery is
                        // on; otherwise null is passed.
                        result = _miscUtils.WantToSaveThis(fileInfo.Name, (IsAutoRecoveryTurnedOn() ? Properties.LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null));
                    }
                    catch (Exception ex)
                    {
                        LogHelper.PublishException(ExceptionType.EXCEPTION_SYSTEM, ex, string.Empty);
                        result = _miscUtils.WantToSaveThis(Wb.Name, (IsAutoRecoveryTurnedOn() ? Properties.LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null));
                    }
                }

                if (result == DialogResult.Yes)
                {
                    LogHelper.Debug("User has selected YES in the save prompt");
                    // May set Cancel, either through the WorkSite save or when the in-place save
                    // fails; both outcomes are checked just below.
                    FileSaveOnClose(Wb, ref Cancel);
                    if (LogHelper.IsDebugEnabled)
                    {
                       debugString = "Excel::SaveDirtyWorkbooks - After FileSaveOnClose";
                       debugString = debugString + " - Workbook Name : " + GetCustomFullName(Wb);
                       debugString = debugString + " - Is workbook saved : " + Wb.Saved.ToString();
                       LogHelper.Debug(debugString);
                    }
                    // The close is refused when the save was cancelled or Excel still reports
                    // unsaved changes, for example after a failed save.
                    if (Cancel == true || Wb.Saved == false)
                    {
                        CanExcelClose = false;
                        bSavedDoc = false;
                        return;
                    }
                    else
                    {
                        CanExcelClose = true;
                        bSavedDoc = true;
                        debugString = "Excel::SaveDirtyWorkbooks";
                        debugString = debugString + " FileNameBeforeSave {0} " + strFileName;
                        LogHelper.Debug(debugString);
                        bool bSyncFileModifyTime;
                        // Case-insensitive compare: "C:\a\Book1.xlsx" before and "C:\b\Book1.xlsx"
                        // after gives true; "C:\A\book1.xlsx" against "c:\a\BOOK1.xlsx" gives
                        // false.
                        if (string.Compare(strFileName, GetCustomFullName(Wb), StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            bSyncFileModifyTime = true;
                        }
                        else
                        {
                            bSyncFileModifyTime = false;
                        }
                        // Receives the post-save full name and the pre-save name; on true, a close
                        // is requested for the old name right away, using a seven-argument
                        // overload.
                        if (_fileUtil.NewVersionRecord(Wb.FullName, strFileName) == true )
                        {
                            _wsCmdMgr.RequestClose(strFileName, (Wb.ReadOnly || _fileUtil.IsReadOnly(strFileName)), true, false, false, true, false);
                            // Setting this also sends the flow through
                            // RequestCloseBasedOnDocStatus below, in the same way as the
                            // auto-versioning branch.
                            bVersioned = true;
                        }
                        else
                        {
                            debugString = "Excel::SaveDirtyWorkbooks";
                            debugString += " - Handle Auto versioning";
                            LogHelper.Debug(debugString);
                            // Versions the document under its pre-save name and may set Cancel.
                            bVersioned = _wsCmdMgr.HandleAutoVersioning(Wb, strFileName, ref Cancel);
                            debugString = "Excel::SaveDirtyWorkbooks";
                            debugString = debugString + " - Is AutoVersioning Succeeded : " + bVersioned.ToString();
                            LogHelper.Debug(debugString);
                        }
                        if (bVersioned == true)
                        {
                            RequestCloseBasedOnDocStatus(ref Wb, bSyncFileModifyTime, false);
                        }
                        else
                        {
                            CanExcelClose = false;
                            bSavedDoc = false;
                            return;
                        }
                    }
                }
                else if (result == DialogResult.No)
                {
                    LogHelper.Debug("User has selected NO in the save prompt");
                    // With an auto-recovered copy present the workbook is reported as not saved;
                    // in both cases Excel may close.
                    if (IsAutoRecoveredFileExisted(Wb))
                    {
                        bSavedDoc = false;
                    }
                    else
                    {
                        bSavedDoc = true;
                    }
                    CanExcelClose = true;
                    // Diagnostic only; runs only with debug logging on and when
                    // IsWorkSiteFileModified returns less than 1.
                    if (LogHelper.IsDebugEnabled == true && _fileUtil.IsWorkSiteFileModified(GetCustomFullName(Wb)) < 1)
                    {
                        LogHelper.Debug("#5***Changes are discarded by the user and the workbook is not saved earlier " + GetCustomFullName(Wb));
                    }
                    // The changes are discarded, so no modify-time sync is asked for, but
                    // auto-versioning after close is forced.
                    RequestCloseBasedOnDocStatus(ref Wb, false, true);
                }
                else
                {
                    // Any answer other than Yes or No, such as Cancel, keeps the workbook open and
                    // cancels Excel's close.
                    CanExcelClose = false;
                    bSavedDoc = false;
                    Cancel = true;
                    return;
                }
            }
            else
            {
                // A clean workbook closes without a prompt; the close still depends on
                // auto-versioning succeeding.
                CanExcelClose = true;
                LogHelper.Debug("close the document silently.");
                bSavedDoc = true;
                bVersioned = _wsCmdMgr.HandleAutoVersioning(Wb, Wb.FullName, ref Cancel);
                debugString = "Excel::SaveDirtyWorkbooks";
                debugString = debugString + " - Is AutoVersioning Succeeded : " + bVersioned.ToString();
                LogHelper.Debug(debugString);
                if (bVersioned == true)
                {
                    RequestCloseBasedOnDocStatus(ref Wb, false, false);
                }
                else
                {
                    // Cancel is not set here; it holds whatever HandleAutoVersioning left in it.
                    CanExcelClose = false;
                    bSavedDoc = false;
                }
            }
        }

        /// <summary>
        /// If document exists in work site and dirty, prompt for user to to save the document before closing.
        /// </summary>
        /// <param name="Wb">Represents Excel Workbook Object</param>
        /// <param name="Cancel">Determines whetehr close event is to be cancelled or not</param>
        protected virtual void FileSaveOnClose(Excel._Workbook Wb, ref bool Cancel)
        {
            Excel.XlFileFormat lWkFileFrmt;
            string strFileName = GetCustomFullName(Wb);
            lWkFileFrmt = Wb.FileFormat;
            // Returns without saving and leaves Cancel unchanged, so the caller decides on
            // Wb.Saved, which is still false.
            if (CancelNoneNativeFileTypeSave((int)lWkFileFrmt, strFileName))
            {
                LogHelper.Debug("CancelNoneNativeFileTypeSave is true");
                return;
            }
            // Kept so the dirty state can be restored if the save attempt fails.
            bool tmp = Wb.Saved;
            LogHelper.Debug(" Before EnableSaveActiveWorkbook in FileSaveClose()");
            // 0 means a new or read-only workbook that goes to WorkSite as a new document, 1 means
            // saved with nothing more to do, and -1 means the save failed.
            int condition = EnableSaveActiveWorkbook(Wb);
            if (condition == 0)
            {
                WSFile wsFile = new WSFile();
                wsFile.FullName = GetCustomFullName(Wb);
                wsFile.ReadOnly = Wb.ReadOnly;
                wsFile.Object = Wb;
                // Passed by ref as the call requires; its value afterwards is not used.
                bool boolShowStatusBox = false;
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.Debug(string.Format("Save {0} as a new document to WorkSite",wsFile.FullName));
                }
                // Checked in as a new document and not left checked out; the call may set Cancel.
                _wsCmdMgr.SaveToWorkSiteOnClose(wsFile, EnumCheckinDisposition.CHECKIN_NEW_DOC,
                    EnumCheckinOption.CHECKIN_DONT_CHECKOUT_AFTER, null, 0, ref boolShowStatusBox, ref Cancel);
            }
            else if (condition == -1)
            {
                MessageBox.Show(Properties.LocalizableResources.IDS_FILE_CLOSE_WARNING, Properties.LocalizableResources._WORKSITE,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Restores the flag read before the attempt and cancels the close, so the workbook
                // stays open with its unsaved changes.
                Wb.Saved = tmp;
                Cancel = true;
                if (LogHelper.IsDebugEnabled)
                {
                    LogHelper.Debug(string.Format("Failed to save {0}, set Cancel flag to true", Wb.FullName));
                }
            }
        }

        /// <summary>
        /// The body is empty, so calling this has no effect unless a derived class overrides it.
        /// </summary>
        protected virtual void SaveAsExcelWorkbookWithFormatChecks(Excel.Workbook Wb, string strFileName,
            Excel.XlFileFormat lFileFormat, bool boolPerformExcelFormatChecks)
        {           

        }
        /// <summary>
        /// Handles the closing of a workbook: prompts to save a dirty workbook and requests the close
        /// of WorkSite documents.
        /// </summary>
        /// <param name="Wb">Indicates the Active workbook getting closed.</param>
        /// <param name="Cancel">Indicates if Cancel the event</param>
        protected virtual void CorporateFileCloseHelper(
            ref bool CanExcelClose, ref bool isWorkbookSaved, ref Excel._Workbook Wb, ref bool Cancel)
        {
            bool bVersioned;
            string fileToClose = Wb.FullName;
            if (Wb.Saved == false)
            {
                DialogResult result;
                // As in SaveDirtyWorkbooks, add-ins skip the prompt and are treated as No.
                if (Wb.IsAddin)
                {
                    result = DialogResult.No;
                }
                else
                {
                    try
                    {
                        // If building FileInfo throws, the catch prompts with the short Wb.Name
                        // and does not log the error.
                        FileInfo fileInfo = new FileInfo(GetCustomFullName(Wb));
                        result = _miscUtils.WantToSaveThis(fileInfo.Name, (IsAutoRecoveryTurnedOn() ? Properties.LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null));
                    }
                    catch
                    {
                        result = _miscUtils.WantToSaveThis(Wb.Name, (IsAutoRecoveryTurnedOn() ? Properties.LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : null));
                    }
                }
                // Yes and OK both count as a request to save.
                if (result == DialogResult.Yes || result == DialogResult.OK)
                {
                    // A workbook never saved to disk returns here with Cancel false, leaving
                    // CanExcelClose and isWorkbookSaved as the caller passed them.
                    if (IsDocumentNew(GetCustomFullName(Wb)))
                    {
                        Cancel = false;
                        return;
                    }
                    // Saves in the workbook's current format, but format prompts may switch the
                    // format or cancel the save.
                    SaveExcelWorkbookWithFormatChecks(Wb, Wb.FileFormat, true);
                    // Saved is still false when a format prompt was cancelled or the save raised a
                    // COM error.
                    if (Wb.Saved == true)
                    {
                        CanExcelClose = true;
                        isWorkbookSaved = true;
                        // Only WorkSite documents are versioned and close-requested; other files
                        // simply close.
                        if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                        {
                            bVersioned = _wsCmdMgr.HandleAutoVersioning(Wb, Wb.FullName, ref Cancel);
                            if (bVersioned == true)
                            {
                                RequestCloseBasedOnDocStatus(ref Wb, false, false);
                            }
                            else
                            {
                                CanExcelClose = false;
                                isWorkbookSaved = false;
                                return;
                            }
                        }
                    }
                    else
                    {
                        CanExcelClose = false;
                        isWorkbookSaved = false;
                        return;
                    }
                }
                else if (result == DialogResult.No)
                {
                    // Discarding changes always allows the close; the workbook is reported as
                    // saved only when no auto-recovered copy exists.
                    CanExcelClose = true;
                    if (IsAutoRecoveredFileExisted(Wb))
                    {
                        isWorkbookSaved = false;
                    }
                    else
                    {
                        isWorkbookSaved = true;
                    }
                    if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                    {
                        // Forces auto-versioning after the close, as the No branch of
                        // SaveDirtyWorkbooks does.
                        RequestCloseBasedOnDocStatus(ref Wb, false, true);
                    }

                }
                else if (result == DialogResult.Cancel)
                {
                    // Only an explicit Cancel sets Cancel; any other answer falls through and
                    // leaves the caller's flags unchanged.
                    CanExcelClose = false;
                    isWorkbookSaved = false;
                    Cancel = true;
                    return;
                }
            }
            else
            {
                // Clean workbook: may close and counts as saved unless auto-versioning of a
                // WorkSite document fails.
                CanExcelClose = true;
                isWorkbookSaved = true;
                if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
                {
                    bVersioned = _wsCmdMgr.HandleAutoVersioning(Wb, Wb.FullName, ref Cancel);
                    if (bVersioned == true)
                    {
                        RequestCloseBasedOnDocStatus(ref Wb, false, false);
                    }
                    else
                    {
                        CanExcelClose = false;
                        isWorkbookSaved = false;
                    }
                }
            }
        }

        protected virtual void RequestCloseBasedOnDocStatus(
            ref Excel._Workbook Workbook, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose_)
        {
           
         
            // Starts from Excel's view of read-only and then corrects it against the file's
            // attribute on disk.
            bool bIsReadOnly = Workbook.ReadOnly;
            String sPath = GetCustomFullName(Workbook);
            if (!bIsReadOnly)
            {
                // Example: opened writable, but the file now carries the ReadOnly attribute; it is
                // then treated as read-only, and modify-time sync is forced on whatever the caller
                // passed.
                if (File.Exists(sPath) && ((File.GetAttributes(sPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly))
                {
                    bIsReadOnly = true;
                    bSyncFileModifyTime = true;
                }
            }
            else if (File.Exists(sPath) == true && (File.GetAttributes(sPath) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
            {
                // Opened read-only by Excel, but the file on disk is writable, so it is treated as
                // writable; the sync flag is left as passed.
                bIsReadOnly = false;
            }
            // Uses the five-argument overload, with the third argument always false on this path.
            _wsCmdMgr.RequestClose(sPath, (bIsReadOnly), false, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
        }

        /// <summary>
        /// Wraper around SaveAs to take care of file format checks
        /// </summary>
        /// <param name="objWorkbookToSave_"></param>
        /// <param name="xlFileFormat"></param>
        /// <param name="boolPerformFormatChecks_"></param>

        protected virtual void SaveExcelWorkbookWithFormatChecks(Excel._Workbook objWorkbookToSave_,
            Excel.XlFileFormat xlFileFormat, bool boolPerformFormatChecks_)
        {
            // One flag per warning prompt; the save goes ahead only if neither prompt was
            // cancelled.
            bool boolCancel = false;
            Excel.XlFileFormat excelFileFormat = xlFileFormat;
            bool cancel2 = false;
            if (boolPerformFormatChecks_)
            {
                // May change excelFileFormat to xlWorkbookNormal; the sheet check below then tests
                // the possibly changed format. Both prompts run even after the first one is
                // cancelled.
                cancel2 = WarnOfLatestFormat(objWorkbookToSave_, ref excelFileFormat);
                boolCancel = WarnOfMultipleSheetIncompatibilities(objWorkbookToSave_,excelFileFormat);
            }
            if (cancel2 == false && boolCancel == false)
            {
                // When the format is unchanged, a plain Save is used, with the application's
                // DefaultSaveFormat set temporarily and restored after Save returns.
                if (excelFileFormat == objWorkbookToSave_.FileFormat)
                {
                    Excel.XlFileFormat savedFormat = m_xlApp.DefaultSaveFormat;
                    m_xlApp.DefaultSaveFormat = excelFileFormat;
                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("Before save with FormatChecks '{0}' ", objWorkbookToSave_.FullName));
                    }
                    objWorkbookToSave_.Save();
                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("After save with FormatChecks DefaultFormat '{0}' ", savedFormat.ToString()));
                    }
                    m_xlApp.DefaultSaveFormat = savedFormat;
                }
                else
                {
                    try
                    {
                        // When the format changed, the workbook is saved to its own path in the
                        // new format; the false argument is AddToMru, so it is kept off the
                        // recent-files list.
                        objWorkbookToSave_.SaveAs(objWorkbookToSave_.FullName, excelFileFormat, missing, missing, missing, missing, Excel.XlSaveAsAccessMode.xlNoChange, missing, false, missing, missing, missing);
                    }
                    catch (COMException cExcp)
                    {
                        // COM errors are shown to the user and not rethrown, so the caller sees
                        // Wb.Saved still false; an error code of 0 shows nothing.
                        if (cExcp.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                        {
                            System.Windows.Forms.MessageBox.Show(cExcp.Message,
                                Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else if (cExcp.ErrorCode != 0)
                        {
                            MessageBox.Show(cExcp.Message,
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the WorkBook has more then one sheet and the format of the workbook is Excel95 97 or macintosh
        /// hence display the approprate msg. 
        /// </summary>
        /// <param name="objWorkbookToCheck_"></param>
        /// <returns></returns>
        protected virtual bool WarnOfMultipleSheetIncompatibilities(Excel._Workbook objWorkbookToCheck_, 
            Excel.XlFileFormat lngPreviousFormat_)
        {
            bool boolCancel = false;
            // Only workbooks with more than one sheet are checked, and only against the formats
            // listed in the switch.
            if (objWorkbookToCheck_.Sheets.Count > 1)
            {
                switch (lngPreviousFormat_)
                {
                    case Excel.XlFileFormat.xlExcel2:
                    case Excel.XlFileFormat.xlExcel3:
                    case Excel.XlFileFormat.xlExcel4:
                    case Excel.XlFileFormat.xlCurrentPlatformText:
                        DialogResult dlgMulResult = MessageBox.Show(Properties.LocalizableResources.IDS_SAVEASWITH_MULTIPLESHEETS,
                            Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        // OK returns false and lets the save go ahead; Cancel stops it.
                        if (dlgMulResult == DialogResult.Cancel)
                        {
                            boolCancel = true;
                        }
                        break;
                }
            }
            return boolCancel;
        }

        /// <summary>
        /// Checks the WorkBook has more then one sheet and the format of the workbook is Excel95 97 or macintosh
        /// hence display the approprate msg. 
        /// </summary>
        /// <param name="objWorkbookToSave_"></param>
        /// <returns></returns>
        protected virtual bool WarnOfLatestFormat(Excel._Workbook objWorkbookToSave_, 
            ref Excel.XlFileFormat lngFormatToSave_)
        {
            bool boolCancel = false;
            // Applies only to multi-sheet workbooks in the Excel 2, 3 or 4 formats; every other
            // case returns false without a prompt.
            if (objWorkbookToSave_.Sheets.Count > 1)
            {
                if (lngFormatToSave_ == Excel.XlFileFormat.xlExcel2 || lngFormatToSave_ == Excel.XlFileFormat.xlExcel3
                    || lngFormatToSave_ == Excel.XlFileFormat.xlExcel4)
                {
                    string strFormatMsg = "";
                    if (lngFormatToSave_ == Excel.XlFileFormat.xlExcel2)
                    {
                        strFormatMsg = Properties.LocalizableResources.XL_EXCEL2;
                    }
                    else if (lngFormatToSave_ == Excel.XlFileFormat.xlExcel3)
                    {
                        strFormatMsg = Properties.LocalizableResources.XL_EXCEL3;
                    }
                    else if (lngFormatToSave_ == Excel.XlFileFormat.xlExcel4)
                    {
                        strFormatMsg = Properties.LocalizableResources.XL_EXCEL4;
                    }
                    DialogResult dlgResult;
                    string strWarnLatestFormat = Properties.LocalizableResources.IDS_WARNOFLATESTFORMAT;
                    // %1 becomes the workbook name and %2 the format label chosen above.
                    strWarnLatestFormat = strWarnLatestFormat.Replace("%1", objWorkbookToSave_.Name);
                    strWarnLatestFormat = strWarnLatestFormat.Replace("%2", strFormatMsg);
                    dlgResult = MessageBox.Show(strWarnLatestFormat, Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Cancel stops the save; Yes switches the ref format to xlWorkbookNormal; No
                    // keeps the old format and returns false.
                    if (dlgResult == DialogResult.Cancel)
                    {
                        boolCancel = true;
                    }
                    else if (dlgResult == DialogResult.Yes)
                    {
                        lngFormatToSave_ = Excel.XlFileFormat.xlWorkbookNormal;
                    }
                }
            }
            return boolCancel;
        }

        /// <summary>
        /// Returns the full name of the workbook, or null when it cannot be read
        /// </summary>
        /// <param name="objWorkbookForFullName"></param>
        /// <returns></returns>
        protected virtual string GetCustomFullName(Excel._Workbook objWorkbookForFullName)
        {
            // Stays null when reading FullName throws; the exception is logged and not rethrown.
            string strFullname = null;
            try
            {
                strFullname = objWorkbookForFullName.FullName;
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_SYSTEM, ex, string.Empty);
            }            
            return strFullname;
        }

        /// <summary>
        /// Checks if the workbook is newly created only via. File -> New
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        protected virtual bool  IsDocumentNew(string strFileName)
        {
            bool boolDocNew = false;
            // Any slash or backslash means a path on disk; a bare name such as "Book1" means the
            // workbook has never been saved, so this returns true.
            if (strFileName.IndexOfAny(new char[] { '/', '\\' }) >= 0)
            {
                boolDocNew = false;
            }
            else
            {
                boolDocNew = true;
            }                         
            return boolDocNew;
        }
        #endregion
        internal virtual Object GetActiveWorkbook
        {
            get
            {
                // Returns null when there is no application object or no workbook is open.
                if (m_xlApp != null && m_xlApp.Workbooks.Count > 0 )
                {
                    return m_xlApp.ActiveWorkbook;
                }
                return null;
            }
        }

        internal virtual int EnableSaveActiveWorkbook()
        {
            // The as cast yields null for anything that is not a _Workbook, and a null workbook
            // makes the callee return 1.
            return EnableSaveActiveWorkbook(GetActiveWorkbook as Excel._Workbook);
        }

        #region Internal Methods
        internal virtual int EnableSaveActiveWorkbook(Excel._Workbook wb)
        {
            int excptnCode = 0;
            int retVal = EnableSaveActiveWorkbook(wb, ref excptnCode);
            // in order to avoid the message from appearing multiple times
            if (excptnCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
            {
                // Turned into 1 so that FileSaveOnClose neither saves to WorkSite nor sets Cancel
                // after the inner method has already told the user.
                retVal = 1;
            }
            return retVal;
        }

      /// <summary>
      /// Returns 1 for a null workbook, a successful save, or a text-like format; 0 for a workbook
      /// with no path or a read-only one; and -1 when the workbook is still dirty or any exception
      /// occurs. excptnCode is set only for COM errors.
      /// </summary>
      internal virtual int EnableSaveActiveWorkbook(Excel._Workbook wb, ref int excptnCode)
        {
            Excel._Workbook workbook = null;
            try
            {
                workbook = wb;
                LogHelper.Debug(string.Format("Inside EnableSaveActiveWorkbook Workbook name {0}",wb==null ? "" :wb.FullName));
                if (workbook == null)
                {
                    return 1;
                }

                // An empty Path in the check below means the workbook has never been saved to
                // disk.
                String fileName = GetCustomFullName(workbook);
                LogHelper.Debug(string.Format("Inside EnableSaveActiveWorkbook CustomFullName {0}", fileName ));
                // If the workbook is a new document or if it's downloaded copy belongs to another user
                if (workbook.Path == "" || workbook.ReadOnly || _fileUtil.IsReadOnly(fileName))
                {
                    LogHelper.Debug("return EnableSaveActiveWorkbook");
                    // 0 tells FileSaveOnClose to save to WorkSite as a new document instead of
                    // saving in place.
                    return 0;
                }

                string debugString = " In EnableSaveActiveWorkbook Before Save (): FullName " + fileName;
                LogHelper.Debug(debugString);
                // Saves in place to the existing path.
                workbook.Save();
                debugString = " In EnableSaveActiveWorkbook After Save() : Saved Flag " + workbook.Saved.ToString();
                LogHelper.Debug(debugString);
                // store format has it's own UI mechanism, so don't want to respond to flag from Office
                switch(workbook.FileFormat)
                {
                    case Excel.XlFileFormat.xlCurrentPlatformText:
                    case Excel.XlFileFormat.xlDIF:
                    case Excel.XlFileFormat.xlSYLK:
                    case Excel.XlFileFormat.xlTextMac:
                    case Excel.XlFileFormat.xlTextWindows:
                    case Excel.XlFileFormat.xlTextMSDOS:
                    case Excel.XlFileFormat.xlCSVMac:
                    case Excel.XlFileFormat.xlCSVWindows:
                    case Excel.XlFileFormat.xlCSVMSDOS:
                    case Excel.XlFileFormat.xlTextPrinter:
                    case Excel.XlFileFormat.xlUnicodeText:
                    case Excel.XlFileFormat.xlCSV:
                        // For these formats, Saved is forced true, so the method returns 1 even if
                        // Excel still reports unsaved changes.
                        workbook.Saved = true;
                        break;
                }
                return workbook.Saved == true ? 1 : -1;
            }
            catch (COMException cExcp)
            {
                // Recorded so the one-argument overload can detect the save-failed-or-cancelled
                // code.
                excptnCode = cExcp.ErrorCode;
                if (cExcp.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                {
                    System.Windows.Forms.MessageBox.Show(Properties.LocalizableResources.IDS_SAVE_OPERATION_FAILURE,
                        Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Other COM errors are logged and shown with their full stack trace, then fall
                    // through to return -1.
                    LogHelper.PublishException(ExceptionType.EXCEPTION_SYSTEM, cExcp, string.Empty);
                    string errmsg = Properties.LocalizableResources.ERROR_DOCSAVE.Replace("%1",
                        ((workbook == null) ? string.Empty : workbook.FullName));
                    using (new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(errmsg + Environment.NewLine, cExcp.GetType().ToString() +
                            Environment.NewLine + cExcp.Message, ExceptionHelper.GetCompleteStackTrace(cExcp));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.EXCEPTION_SYSTEM, ex, string.Empty);
                string strErrorMessage = Properties.LocalizableResources.ERROR_DOCSAVE.Replace("%1",
                    ((workbook == null) ? string.Empty : workbook.FullName));
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrorMessage + Environment.NewLine, ex.GetType().ToString() 
                        + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            // Reached only after a caught exception; every normal outcome returns inside the try.
            return -1;
        }

        internal virtual bool FileReadOnly(string filePathToCheck)
        {
            // Starts as true, so an exception from IsReadOnly or Path.GetFileName makes the method
            // report read-only.
            bool readOnly = true;

            try
            {
                if (_fileUtil.IsReadOnly(filePathToCheck))
                {
                    readOnly = true;
                }
                else
                {                    
                    // The lookup uses only the file name, so an open workbook with the same name
                    // in a different folder matches: "C:\a\Book.xlsx" finds an open
                    // "D:\b\Book.xlsx".
                    string fileName = Path.GetFileName(filePathToCheck);
                    Excel.Workbook wb = null;
                    try
                    {
                        // Workbooks are looked up by file name. A workbook that is not open makes
                        // the lookup throw. That is treated as not open, and the path counts as
                        // writable.
                        wb = m_xlApp.Workbooks.get__Default(fileName);
                    }
                    catch
                    {
                        wb = null;
                    }
                    if (wb != null)
                    {
                        // When the workbook is open, Excel's own read-only state decides the
                        // result.
                        readOnly = wb.ReadOnly;
                    }
                    else
                    {
                        readOnly = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and shown, and the method still returns the default of true.
                LogHelper.PublishException(ExceptionType.EXCEPTION_SYSTEM, ex, string.Empty);
                string strErrorMessage = Properties.LocalizableResources.ERROR_FILEREADONLY.Replace("%1", filePathToCheck);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(strErrorMessage + Environment.NewLine, ex.GetType().ToString()
                       + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            return readOnly;
        }

        #endregion
    }
}
