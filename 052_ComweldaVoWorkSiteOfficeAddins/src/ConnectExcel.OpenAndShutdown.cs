/*
 * Opens documents in Excel, tears down on disconnect and shutdown, copies workbooks to a new file,
 * and converts between save-as list positions and Excel file formats. OpenFiles runs each
 * requested file through the before-open extensibility events and an optional corrupt-file dialog,
 * then calls Workbooks.Open; on cancel or failure it hands the document back through
 * _wsCmdMgr.ReleaseWorkSiteDocument. OnBeginShutdown empties the monitored saved-document list and
 * then checks in open workbooks, based on a registry value and passive mode.
 * GetExcelWorkbookSaveAsTypes and GetExcelWorkBookSaveFormat share one index layout, so the two
 * must change together.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

using Excel = Microsoft.Office.Interop.Excel;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        /// <summary>
        /// Opens each file in saFiles in order. A cancelled or failed file is skipped. One error
        /// class in the inner catch stops the rest of the batch, and so does any exception that
        /// reaches the outer catch.
        /// </summary>
        internal virtual void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            // A null or empty collection returns before anything is logged, so there are no Start
            // or End entries for it.
            if (saFiles == null || saFiles.Count == 0)
            {
                return;
            }

            string LogMsg = "Excel::OpenFromweldaVo - Start";
            LogHelper.Debug(LogMsg);

            string strDstFileName = null;
            // bUpdateCache is true only for the NRL open type. It is passed as the third
            // positional argument of Workbooks.Open, which is ReadOnly, so NRL opens are
            // read-only. Every later release check requires it to be false, so a document opened
            // this way is never released here.
            bool bUpdateCache = false;
            try
            {
                if (wsOpenType == EnumFileOpenType.wsFileOpenFromNRL)
                {
                    bUpdateCache = true;
                }
                // Workbooks.Open takes its optional arguments as object, so the flag is boxed once
                // before the loop and reused for every file.
                object bUpdateCacheObject = Convert.ChangeType(bUpdateCache, typeof(object));

                Excel.Workbook objWorkBook = null;
                // ItemByIndex is indexed from zero here, so the loop covers 0 through Count-1.
                for (int i = 0; i < saFiles.Count; i++)
                {
                    strDstFileName = saFiles.ItemByIndex(i).FullName;
                    // A null or empty FullName skips the file without any event, dialog or log
                    // entry.
                    if (null != strDstFileName && strDstFileName.Length > 0)
                    {
                        bool bCancel = false;
                        // Both before-open events get the same bCancel by ref. The second event
                        // sees whatever the first left in it, so the final value decides.
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen(strDstFileName, ref bCancel);
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen2(strDstFileName, _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bCancel);

                        // On cancel the document is released only if the file exists locally and
                        // _fileUtil recognises it. In every cancel case nothing is opened, and the
                        // loop moves on.
                        if (bCancel == true)
                        {
                            if (File.Exists(strDstFileName) && _fileUtil.IsWorkSiteDocument(strDstFileName))
                            {
                                _wsCmdMgr.ReleaseWorkSiteDocument(strDstFileName.ToString());
                                continue;
                            }
                        }
                        else
                        {
                            try
                            {
                                // Normal load is the default. Only the corrupt open type can
                                // change it, through the dialog below.
                                Excel.XlCorruptLoad xlCorruptLood = Excel.XlCorruptLoad.xlNormalLoad;

                                // For corrupt opens the dialog result picks the load mode: Cancel
                                // releases the document and skips it, Yes repairs, and No extracts
                                // data. Any other result keeps normal load.
                                if (wsOpenType == EnumFileOpenType.wsFileOpenCorrupt)
                                {
                                    DialogResult result = ExcelRepairExtractMessageBox.Show();
                                    if (result == DialogResult.Cancel)
                                    {
                                        if (File.Exists(strDstFileName) && _fileUtil.IsWorkSiteDocument(strDstFileName))
                                        {
                                            _wsCmdMgr.ReleaseWorkSiteDocument(strDstFileName.ToString());
                                        }
                                        continue;
                                    }
                                    else if (result == DialogResult.Yes)
                                    {
                                        xlCorruptLood = Excel.XlCorruptLoad.xlRepairFile;
                                    }
                                    else if (result == DialogResult.No)
                                    {
                                        xlCorruptLood = Excel.XlCorruptLoad.xlExtractData;
                                    }
                                }

                                // The load mode is boxed for the CorruptLoad parameter, which is
                                // the fifteenth positional argument.
                                object xlCorruptLoodObject = Convert.ChangeType(xlCorruptLood, typeof(object));
                                // By position in Workbooks.Open, this false lands on AddToMru, the
                                // thirteenth argument, so the file is not added to Excel's recent
                                // list. Read-only comes only from bUpdateCacheObject.
                                object bReadOnlyFalse = false;

                                //Note: Dont set read-only if the intention is to correct the corruption in the document
                                objWorkBook = m_xlApp.Workbooks.Open(strDstFileName, missing, bUpdateCacheObject, missing, missing, missing, missing, missing, missing, missing, missing, missing, bReadOnlyFalse, missing, xlCorruptLoodObject);

                                LogHelper.Debug("Successfully opened the workbook " + strDstFileName);
                            }
                            catch (COMException runExcelException)
                            {
                                // This error code gets a short invalid-content message. The
                                // document is released unless it was an NRL open, and the loop
                                // continues with the next file.
                                if (runExcelException.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                                {
                                    string strErrorMsg = Properties.LocalizableResources.IDS_INVALID_CONTENT;
                                    MessageBox.Show(String.Format(strErrorMsg, Path.GetFileName(strDstFileName.ToString())), Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                    if (File.Exists(strDstFileName) && bUpdateCache == false && _fileUtil.IsWorkSiteDocument(strDstFileName))
                                    {
                                        _wsCmdMgr.ReleaseWorkSiteDocument(strDstFileName.ToString());
                                    }
                                    continue;
                                }
                                else
                                {
                                    // Any other COM error is logged and shown with its stack
                                    // trace. The document is released unless it was an NRL open,
                                    // and the break below abandons every remaining file in
                                    // saFiles.
                                    LogHelper.PublishException(ExceptionType.General, runExcelException, string.Empty);
                                    string errorMsg = Properties.LocalizableResources.ERROR_DOCOPEN.Replace("%1", strDstFileName.ToString());

                                    using (new EnableThemingInScope(true))
                                    {
                                        WSMessageBox.Show(errorMsg, runExcelException.GetType().ToString() + Environment.NewLine + runExcelException.Message, ExceptionHelper.GetCompleteStackTrace(runExcelException));
                                    }

                                    if (File.Exists(strDstFileName) && bUpdateCache == false && _fileUtil.IsWorkSiteDocument(strDstFileName))
                                    {
                                        _wsCmdMgr.ReleaseWorkSiteDocument(strDstFileName.ToString());
                                    }

                                    break;
                                }
                            }

                            // Reached only after a successful Open, because each failure path
                            // above either continues or breaks.
                            if (objWorkBook != null)
                            {
                                //Check for 'Mark as final'
                                if (objWorkBook.Final == true)
                                {
                                    // The resource text holds literal backslash-n sequences, which
                                    // are turned into real line breaks. %1 is filled with the
                                    // localised word for a workbook.
                                    string strErrorMsg = Properties.LocalizableResources.MARKED_AS_FINAL.Replace("\\n", Environment.NewLine).Replace("%1", Properties.LocalizableResources.IDS_WORKBOOK);
                                    // On Excel 2010 or later the user may answer Yes to clear
                                    // Final and edit anyway. On older versions the message is only
                                    // informational and Final stays set.
                                    if (MiscUtils.IsExcel2010OrLater(m_xlApp))
                                    {
                                        if (MessageBox.Show(strErrorMsg + Properties.LocalizableResources.FINAL_EDIT_ANYWAY.Replace("\\n", Environment.NewLine), Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                                        {
                                            objWorkBook.Final = false;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(strErrorMsg, Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }
                                }

                                // The unlock runs only when all of these hold: online mode, a
                                // recognised document, a workbook opened read-only with read-only
                                // recommended, and not an NRL open. The request is made with
                                // afoSave.
                                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.enumOnlineMode
                                    && _fileUtil.IsWorkSiteDocument(strDstFileName)
                                    && objWorkBook.ReadOnly
                                    && objWorkBook.ReadOnlyRecommended
                                    && bUpdateCache == false
                                    && strDstFileName != null
                                    && strDstFileName.Length > 0)
                                {
                                    bool bWSResult = false;
                                    _wsCmdMgr.OnWorkSiteFileUnlock(strDstFileName, true, EnumAttemptFileOperation.afoSave, ref bWSResult);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches exceptions from outside the inner try, such as those raised by the
                // extensibility events or the final checks, and also any non-COM exception from
                // Open. It ends the whole batch. strDstFileName still names the file that was
                // being processed.
                LogHelper.PublishException(ExceptionType.General, e, string.Empty);

                string errorMsg = Properties.LocalizableResources.ERROR_DOCOPEN.Replace("%1", strDstFileName.ToString());

                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(errorMsg, e.GetType().ToString() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }

                // Uses the same release rule as the COM error paths: the file exists, it was not
                // an NRL open, and it is recognised.
                if (File.Exists(strDstFileName) && bUpdateCache == false && _fileUtil.IsWorkSiteDocument(strDstFileName))
                {
                    _wsCmdMgr.ReleaseWorkSiteDocument(strDstFileName.ToString());
                }

                LogMsg = "Excel::OpenFromweldaVo - Exception(Excel Open Error)";
                LogMsg = LogMsg + " - Error Description : " + e.Message;
                LogHelper.Debug(LogMsg);
            }

            LogMsg = "Excel::OpenFromweldaVo - End";
            LogHelper.Debug(LogMsg);
        }

        /// <summary>
        /// RemoveConnection runs first. ClearAllObjects then releases Excel and sets _wsCmdMgr,
        /// _fileUtil, _logEvent and m_xlApp to null. After this, any method here that dereferences
        /// those fields throws NullReferenceException.
        /// </summary>
        internal virtual void OnDisconnection()
        {
            RemoveConnection();

            ClearAllObjects();

        }

        /// <summary>
        /// Returns true when the active sheet has no non-blank cells and no shapes. The check reads
        /// the active sheet of pwb, so the result describes pwb. Throws ArgumentNullException for
        /// a null pwb.
        /// </summary>
        internal bool IsWorkbookEmpty(global::Microsoft.Office.Interop.Excel.Workbook pwb)
        {
            // set to empty by default
            bool bIsEmpty = true;

            // The null check comes before any COM access, so a null pwb never reaches ActiveSheet.
            if (pwb == null)
                throw new ArgumentNullException();

            // A chart sheet is not a Worksheet, so the as-cast gives null and the workbook is
            // reported as empty.
            Excel.Worksheet pws = pwb.ActiveSheet as Excel.Worksheet;

            // CountA returns a double count of non-blank cells in UsedRange, hence the comparison
            // with 0.0. For example, one text cell and no shapes makes it not empty.
            if (pws != null)
            {
                // First check if it has texts will return true or false.
                if (m_xlApp.WorksheetFunction.CountA(pws.UsedRange) > 0.0
                    || pws.Shapes.Count > 0) // If there is no text but there are any objects in the excel like images
                    bIsEmpty = false;
            }

            return bIsEmpty;
        }

        /// <summary>
        /// Writes a copy of the workbook to newFileName and returns true only when every step
        /// succeeds. Every failure is logged, shown to the user and returned as false, and no
        /// exception leaves the method.
        /// </summary>
        internal virtual bool SaveWorkbookCopyAs(Object objWorkbook, string newFileName)
        {
            bool bRet = false;

            try
            {
                Excel.Workbook workbook = objWorkbook as Excel.Workbook;

                // Anything that is not an Excel.Workbook, null included, raises
                // ArgumentNullException. The general catch below turns it into a message box and a
                // false return.
                if (workbook == null)
                    throw new ArgumentNullException();

                // When the workbook is saved, has a path and is not empty, the file on disk
                // matches Excel's copy. Its bytes can then be copied directly, except for http or
                // https locations, which File.Copy cannot read.
                if (workbook.Saved && !String.IsNullOrEmpty(workbook.Path) && !IsWorkbookEmpty(workbook))
                {
                    string pwSrcFileName = workbook.FullName;
                    // The check uses ToLower, so "HTTPS:" and "Http:" both take the SaveCopyAs
                    // route.
                    if (String.IsNullOrEmpty(pwSrcFileName) == false
                        && (pwSrcFileName.ToLower().StartsWith("https:") || pwSrcFileName.ToLower().StartsWith("http:")))
                    {
                        try
                        {
                            workbook.SaveCopyAs(newFileName);
                        }
                        catch
                        {
                            //if SaveCopyAs fails as this was a TeamSite url based document, herein we shall use the local path..
                            workbook.Save();
                            // By this point Save has updated the file named by FullName. Overwrite
                            // is true, so an existing newFileName is replaced.
                            File.Copy(workbook.FullName, newFileName, true);
                            // Resetting the attributes to Normal clears read-only and other
                            // attributes copied from the source, so the new file can be written or
                            // deleted later.
                            File.SetAttributes(newFileName, FileAttributes.Normal);
                        }
                    }
                    else
                    {
                        // A local saved file is copied byte for byte without going through Excel,
                        // and its attributes are reset the same way.
                        File.Copy(workbook.FullName, newFileName, true);
                        File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                }
                else
                {
                    // Unsaved, never-saved or empty workbooks go through Excel's SaveCopyAs. If
                    // that throws, the fallback saves the workbook in place first and then copies
                    // the resulting file.
                    try
                    {
                        workbook.SaveCopyAs(newFileName);
                    }
                    catch
                    {
                        workbook.Save();
                        File.Copy(workbook.FullName, newFileName, true);
                        File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                }

                // Set only when no exception occurred, including exceptions from the fallback
                // paths inside the nested catches.
                bRet = true;
            }
            catch (COMException eSaveCopyAs)
            {
                // COM failures are logged under InteropServices and show the COM message as the
                // main text.
                LogHelper.PublishException(ExceptionType.InteropServices, eSaveCopyAs, "SaveWorkbookCopyAs");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(eSaveCopyAs.Message, eSaveCopyAs.GetType() + Environment.NewLine + eSaveCopyAs.Message, "SaveWorkbookCopyAs");
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.InteropServices, e, "SaveWorkbookCopyAs");
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(e.GetType() + Environment.NewLine + e.Message, "SaveWorkbookCopyAs");
                }
            }

            return bRet;
        }


        /// <summary>
        /// Runs before Excel shuts down. All of its work is skipped in export/import mode and in
        /// unknown mode, and exceptions are logged rather than thrown.
        /// </summary>
        internal virtual void OnBeginShutdown()
        {
            try
            {
                // The cleanup and check-in below are skipped in export/import mode and in
                // unknown mode.
                if (_wsCmdMgr.GetConnectionMode() != EnumApplicationMode.enumExportImportMode && _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.enumUnknownMode)
                {
                    // Drains the monitored list from the front, releasing each workbook's COM
                    // reference. An entry that fails the cast is dropped, and the loop moves on. A
                    // null entry breaks the loop, and the lines after it discard what remains.
                    if (m_arMonitorMarkedSavedDocuments.Count > 0)
                    {
                        Excel.Workbook objWorkbook = null;
                        while (m_arMonitorMarkedSavedDocuments.Count > 0)
                        {
                            try
                            {
                                // Entries are taken from index 0 each time, so progress depends on
                                // removing that entry before the next pass.
                                objWorkbook = (Excel.Workbook)m_arMonitorMarkedSavedDocuments[0];
                            }
                            catch
                            {
                                m_arMonitorMarkedSavedDocuments.RemoveAt(0);
                                continue;
                            }

                            if (objWorkbook == null)
                                break;

                            try
                            {
                                // Removes by value rather than by index. If that throws, both the
                                // list and its hash are cleared, which ends the while loop after
                                // the release below.
                                m_arMonitorMarkedSavedDocuments.Remove(objWorkbook);
                            }
                            catch
                            {
                                m_arMonitorMarkedSavedDocumentsHash.Clear();
                                m_arMonitorMarkedSavedDocuments.Clear();
                            }

                            RecursiveComRelease(objWorkbook);
                        }
                        // After draining, the list field is set to null, so any later code that
                        // reads m_arMonitorMarkedSavedDocuments must expect null.
                        m_arMonitorMarkedSavedDocumentsHash.Clear();
                        m_arMonitorMarkedSavedDocuments = null;
                    }

                    // Stays true only when the registry value read is exactly 1. Any other value
                    // read sets it to false, and then non-recognised workbooks are checked in too
                    // when not in passive mode.
                    bool bKeepExcelCheckOutIfLocalSave = true;

                    // get disable local save excel/word checkout from registry
                    RenreDex.IRegReadWrapper pRegReadWrapper = new RenreDex.ReadRegCustomClass();

                    if (pRegReadWrapper != null)
                    {
                        uint dwValue = pRegReadWrapper.QueryDWORDValue("integration\\Options\\ExcelDisableLocalDocCheckOnXClose", 0);
                        bKeepExcelCheckOutIfLocalSave = (dwValue == 1);
                    }

                    // Passive mode narrows the check-in loop below to recognised documents only,
                    // whatever the registry value is.
                    bool bPassiveMode = _miscUtils.IsPassiveMode();

                    // Excel's Workbooks collection is indexed from 1, so the loop runs from Count
                    // down to 1. Counting down keeps the remaining indexes valid if a workbook
                    // leaves the collection during the loop.
                    for (int iBookIndex = m_xlApp.Workbooks.Count; iBookIndex > 0; iBookIndex--)
                    {
                        try
                        {
                            Excel.Workbook objWorkbook = m_xlApp.Workbooks[iBookIndex];

                            bool bIsWSDocument = _fileUtil.IsWorkSiteDocument(objWorkbook.FullName);

                            // Example: in non-passive mode with the registry value 0, both
                            // recognised and other workbooks are checked in. With the value 1, or
                            // in passive mode, only recognised ones are checked in.
                            if (bPassiveMode == false)
                            {
                                if (bIsWSDocument)
                                {
                                    checkInOpenWSDocument(objWorkbook);
                                }
                                else if (bKeepExcelCheckOutIfLocalSave == false)
                                {
                                    checkInOpenWSDocument(objWorkbook);
                                }
                            }
                            else if (bIsWSDocument)
                            {
                                checkInOpenWSDocument(objWorkbook);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // _logEvent is still set here, because ClearAllObjects, which sets it to null,
                // runs from OnDisconnection.
                _logEvent.LogErrorEvent(e.ToString());
            }
        }

        /// <summary>
        /// Releases the Excel application COM object before setting the field to null, then drops
        /// the helper references. It is virtual so that subclasses can extend the teardown.
        /// </summary>
        protected virtual void ClearAllObjects()
        {
            RecursiveComRelease(m_xlApp);
            m_xlApp = null;

            _wsCmdMgr = null;
            _fileUtil = null;
            _logEvent = null;
        }

        /// <summary>
        /// Returns the localised save-as display names and fills extensions with a parallel array
        /// of the same length. Positions 0–9 are literals and the rest come from the
        /// EXCEL2007FORMATINDEX constants. When lSaveAsTypesIndex comes in negative, it is set to
        /// the position matching the target workbook's current format.
        /// </summary>
        internal virtual string[] GetExcelWorkbookSaveAsTypes(string FileFullName, ref string[] extensions,
                                                                ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            // Always set to true, so the caller's incoming value is never kept.
            bEnableSaveAsType = true;
            string[] saFileTypes = new string[EXCEL2007FORMATCOUNT];

            saFileTypes[0] = Properties.LocalizableResources.XL_WORKBOOK_12;
            saFileTypes[1] = Properties.LocalizableResources.XL_MACRO_WB_12;
            saFileTypes[2] = Properties.LocalizableResources.XL_BINARY_WB_12;
            saFileTypes[3] = Properties.LocalizableResources.XL_WORKBOOK_97;
            saFileTypes[4] = Properties.LocalizableResources.WD_SINGLE_WEBPAGE;
            saFileTypes[5] = Properties.LocalizableResources.XL_HTML;
            saFileTypes[6] = Properties.LocalizableResources.XL_TEMPLATE_12;
            saFileTypes[7] = Properties.LocalizableResources.XL_MACRO_TEMPLATE_12;
            saFileTypes[8] = Properties.LocalizableResources.XL_TEMPLATE_97;
            saFileTypes[9] = Properties.LocalizableResources.XL_TEXT;
            saFileTypes[EXCEL2007FORMATINDEX_UNICODETEXT] = Properties.LocalizableResources.XL_UNICODETEXT;
            saFileTypes[EXCEL2007FORMATINDEX_XML2003_12] = Properties.LocalizableResources.XL_XML2003_12;
            saFileTypes[EXCEL2007FORMATINDEX_EXCEL5] = Properties.LocalizableResources.XL_EXCEL5;
            saFileTypes[EXCEL2007FORMATINDEX_CSV] = Properties.LocalizableResources.XL_CSV;
            saFileTypes[EXCEL2007FORMATINDEX_TEXT_PRINTER] = Properties.LocalizableResources.XL_TEXT_PRINTER;
            saFileTypes[EXCEL2007FORMATINDEX_TEXT_MAC] = Properties.LocalizableResources.XL_TEXT_MAC;
            saFileTypes[EXCEL2007FORMATINDEX_TEXT_MSDOS] = Properties.LocalizableResources.XL_TEXT_MSDOS;
            saFileTypes[EXCEL2007FORMATINDEX_CSV_MAC] = Properties.LocalizableResources.XL_CSV_MAC;
            saFileTypes[EXCEL2007FORMATINDEX_CSV_MSDOS] = Properties.LocalizableResources.XL_CSV_MSDOS;
            saFileTypes[EXCEL2007FORMATINDEX_DIF] = Properties.LocalizableResources.XL_DIF;
            saFileTypes[EXCEL2007FORMATINDEX_SYLK] = Properties.LocalizableResources.XL_SYLK;
            saFileTypes[EXCEL2007FORMATINDEX_ADDIN_12] = Properties.LocalizableResources.XL_ADDIN_12;
            saFileTypes[EXCEL2007FORMATINDEX_ADDIN_97] = Properties.LocalizableResources.XL_ADDIN_97;

            // The extensions array is replaced, not filled in place, so any array the caller
            // passed is discarded. Its positions must stay aligned with saFileTypes.
            extensions = new string[EXCEL2007FORMATCOUNT];

            extensions[0] = XL_EXTENSION_WORKBOOK_12;
            extensions[1] = XL_EXTENSION_MACRO_WB_12;
            extensions[2] = XL_EXTENSION_BINARY_WB_12;
            extensions[3] = "xls";
            extensions[4] = Properties.LocalizableResources.WD_SINGLE_WEBPAGE;
            extensions[5] = XL_EXTENSION_HTML;
            extensions[6] = XL_EXTENSION_TEMPLATE_12;
            extensions[7] = XL_EXTENSION_MACRO_TEMPLATE_12;
            extensions[8] = XL_EXTENSION_TEMPLATE_97;
            extensions[9] = "txt";
            extensions[EXCEL2007FORMATINDEX_UNICODETEXT] = "txt";
            extensions[EXCEL2007FORMATINDEX_XML2003_12] = "xls";
            extensions[EXCEL2007FORMATINDEX_EXCEL5] = "xls";
            extensions[EXCEL2007FORMATINDEX_CSV] = "csv";
            extensions[EXCEL2007FORMATINDEX_TEXT_PRINTER] = XL_EXTENSION_TEXT_PRINTER;
            extensions[EXCEL2007FORMATINDEX_TEXT_MAC] = "txt";
            extensions[EXCEL2007FORMATINDEX_TEXT_MSDOS] = "txt";
            extensions[EXCEL2007FORMATINDEX_CSV_MAC] = "csv";
            extensions[EXCEL2007FORMATINDEX_CSV_MSDOS] = "csv";
            extensions[EXCEL2007FORMATINDEX_DIF] = XL_EXTENSION_DIF;
            extensions[EXCEL2007FORMATINDEX_SYLK] = XL_EXTENSION_SYLK;
            extensions[EXCEL2007FORMATINDEX_ADDIN_12] = XL_EXTENSION_ADDIN_12;
            extensions[EXCEL2007FORMATINDEX_ADDIN_97] = XL_EXTENSION_ADDIN_97;

            // A caller's non-negative index is returned unchanged. Only a negative value triggers
            // format detection.
            if (lSaveAsTypesIndex < 0)
            {
                // With no open workbooks, the default format xlOpenXMLWorkbook maps to index 0.
                Excel.XlFileFormat currentWorkbookFormat = Excel.XlFileFormat.xlOpenXMLWorkbook;

                // We want to set the lSaveAsTypesIndex based on current document's file format
                Excel.Workbook workBook = m_xlApp.Workbooks.Count > 0 ? m_xlApp.ActiveWorkbook : null;

                // check if we need to use correct workbook
                if (workBook != null)
                {
                    // If the active workbook is not FileFullName (compared ignoring case), the
                    // open workbooks are searched by full name from index 1. If none matches, the
                    // active workbook's format is used.
                    if (m_xlApp.Workbooks.Count > 0
                        && FileFullName != null
                        && FileFullName.Length > 0
                        && string.Compare(workBook.FullName, FileFullName, true) != 0)
                    {
                        // try to find correct workbook using name
                        for (int iBookIndex = 1; iBookIndex <= m_xlApp.Workbooks.Count; iBookIndex++)
                        {
                            if (string.Compare(m_xlApp.Workbooks[iBookIndex].FullName, FileFullName, true) == 0)
                            {
                                workBook = m_xlApp.Workbooks[iBookIndex];
                                break;
                            }
                        }
                    }

                    if (workBook != null)
                    {
                        currentWorkbookFormat = workBook.FileFormat;
                    }

                    // The reference is released after its FileFormat has been read, and the switch
                    // uses only that stored enum value.
                    ComRelease(workBook);
                }

                // Example: an .xls workbook reports xlExcel8, which maps to index 3. Position 3
                // lists the 97 workbook name with extension "xls", and
                // GetExcelWorkBookSaveFormat(3) gives back xlExcel8.
                switch (currentWorkbookFormat)
                {
                    case Excel.XlFileFormat.xlOpenXMLWorkbook:
                        lSaveAsTypesIndex = 0;
                        break;
                    case Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled:
                        lSaveAsTypesIndex = 1;
                        break;
                    case Excel.XlFileFormat.xlExcel12:
                        lSaveAsTypesIndex = 2;
                        break;
                    case Excel.XlFileFormat.xlExcel8:
                        lSaveAsTypesIndex = 3;
                        break;
                    case Excel.XlFileFormat.xlWebArchive:
                        lSaveAsTypesIndex = 4;
                        break;
                    case Excel.XlFileFormat.xlHtml:
                        lSaveAsTypesIndex = 5;
                        break;
                    case Excel.XlFileFormat.xlOpenXMLTemplate:
                        lSaveAsTypesIndex = 6;
                        break;
                    case Excel.XlFileFormat.xlOpenXMLTemplateMacroEnabled:
                        lSaveAsTypesIndex = 7;
                        break;
                    case Excel.XlFileFormat.xlTemplate:
                        lSaveAsTypesIndex = 8;
                        break;
                    case Excel.XlFileFormat.xlTextWindows:
                    // Both text formats map to index 9, but index 9 maps back only to
                    // xlCurrentPlatformText. A workbook in xlTextWindows therefore round-trips as
                    // xlCurrentPlatformText.
                    case Excel.XlFileFormat.xlCurrentPlatformText:
                        lSaveAsTypesIndex = 9;
                        break;
                    case Excel.XlFileFormat.xlUnicodeText:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_UNICODETEXT;
                        break;
                    case Excel.XlFileFormat.xlXMLSpreadsheet:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_XML2003_12;
                        break;
                    case Excel.XlFileFormat.xlExcel5:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_EXCEL5;
                        break;
                    case Excel.XlFileFormat.xlCSV:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_CSV;
                        break;
                    case Excel.XlFileFormat.xlTextPrinter:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_TEXT_PRINTER;
                        break;
                    case Excel.XlFileFormat.xlTextMac:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_TEXT_MAC;
                        break;
                    case Excel.XlFileFormat.xlTextMSDOS:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_TEXT_MSDOS;
                        break;
                    case Excel.XlFileFormat.xlCSVMac:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_CSV_MAC;
                        break;
                    case Excel.XlFileFormat.xlCSVMSDOS:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_CSV_MSDOS;
                        break;
                    case Excel.XlFileFormat.xlDIF:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_DIF;
                        break;
                    case Excel.XlFileFormat.xlSYLK:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_SYLK;
                        break;
                    case Excel.XlFileFormat.xlOpenXMLAddIn:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_ADDIN_12;
                        break;
                    case Excel.XlFileFormat.xlAddIn:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_ADDIN_97;
                        break;
                    // These legacy formats, and any format not listed, fall back to index 0, the
                    // Open XML workbook. xlCSVWindows, for example, maps to 0, not to the CSV
                    // position.
                    case Excel.XlFileFormat.xlCSVWindows:
                    case Excel.XlFileFormat.xlWJ2WD1:
                    case Excel.XlFileFormat.xlWK1:
                    case Excel.XlFileFormat.xlWK1ALL:
                    case Excel.XlFileFormat.xlWK1FMT:
                    case Excel.XlFileFormat.xlWK3:
                    case Excel.XlFileFormat.xlWK3FM3:
                    case Excel.XlFileFormat.xlWK4:
                    case Excel.XlFileFormat.xlWJ3:
                    case Excel.XlFileFormat.xlWJ3FJ3:
                    case Excel.XlFileFormat.xlExcel3:
                    case Excel.XlFileFormat.xlWorks2FarEast:
                    case Excel.XlFileFormat.xlExcel4:
                    case Excel.XlFileFormat.xlExcel4Workbook:
                    case Excel.XlFileFormat.xlIntlMacro:
                    case Excel.XlFileFormat.xlExcel9795:
                    case Excel.XlFileFormat.xlDBF2:
                    case Excel.XlFileFormat.xlDBF3:
                    case Excel.XlFileFormat.xlDBF4:
                    default:
                        lSaveAsTypesIndex = 0;
                        break;
                }
            }

            return saFileTypes;
        }

        /// <summary>
        /// Inverse of the switch in GetExcelWorkbookSaveAsTypes: it turns a save-as list position
        /// back into an Excel file format. Any index outside the known positions, including a
        /// negative one, gives xlOpenXMLWorkbook.
        /// </summary>
        internal virtual int GetExcelWorkBookSaveFormat(int lSaveAsTypesIndex, string fileType)
        {
            Excel.XlFileFormat XlFileType = Excel.XlFileFormat.xlOpenXMLWorkbook;

            switch (lSaveAsTypesIndex)
            {
                case 0:
                    XlFileType = Excel.XlFileFormat.xlOpenXMLWorkbook;
                    break;
                case 1:
                    XlFileType = Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
                    break;
                case 2:
                    XlFileType = Excel.XlFileFormat.xlExcel12;
                    break;
                case 3:
                    XlFileType = Excel.XlFileFormat.xlExcel8;
                    break;
                case 4:
                    XlFileType = Excel.XlFileFormat.xlWebArchive;
                    break;
                case 5:
                    XlFileType = Excel.XlFileFormat.xlHtml;
                    break;
                case 6:
                    XlFileType = Excel.XlFileFormat.xlOpenXMLTemplate;
                    break;
                case 7:
                    XlFileType = Excel.XlFileFormat.xlOpenXMLTemplateMacroEnabled;
                    break;
                case 8:
                    XlFileType = Excel.XlFileFormat.xlTemplate;
                    break;
                case 9:
                    // Index 9 becomes xlCurrentPlatformText rather than xlTextWindows, even though
                    // both map to 9 in the other direction.
                    XlFileType = Excel.XlFileFormat.xlCurrentPlatformText;
                    break;
                case EXCEL2007FORMATINDEX_UNICODETEXT:
                    XlFileType = Excel.XlFileFormat.xlUnicodeText;
                    break;
                case EXCEL2007FORMATINDEX_XML2003_12:
                    XlFileType = Excel.XlFileFormat.xlXMLSpreadsheet;
                    break;
                case EXCEL2007FORMATINDEX_EXCEL5:
                    XlFileType = Excel.XlFileFormat.xlExcel5;
                    break;
                case EXCEL2007FORMATINDEX_CSV:
                    XlFileType = Excel.XlFileFormat.xlCSV;
                    break;
                case EXCEL2007FORMATINDEX_TEXT_PRINTER:
                    XlFileType = Excel.XlFileFormat.xlTextPrinter;
                    break;
                case EXCEL2007FORMATINDEX_TEXT_MAC:
                    XlFileType = Excel.XlFileFormat.xlTextMac;
                    break;
                case EXCEL2007FORMATINDEX_TEXT_MSDOS:
                    XlFileType = Excel.XlFileFormat.xlTextMSDOS;
                    break;
                case EXCEL2007FORMATINDEX_CSV_MAC:
                    XlFileType = Excel.XlFileFormat.xlCSVMac;
                    break;
                case EXCEL2007FORMATINDEX_CSV_MSDOS:
                    XlFileType = Excel.XlFileFormat.xlCSVMSDOS;
                    break;
                case EXCEL2007FORMATINDEX_DIF:
                    XlFileType = Excel.XlFileFormat.xlDIF;
                    break;
                case EXCEL2007FORMATINDEX_SYLK:
                    XlFileType = Excel.XlFileFormat.xlSYLK;
                    break;
                case EXCEL2007FORMATINDEX_ADDIN_12:
                    XlFileType = Excel.XlFileFormat.xlOpenXMLAddIn;
                    break;
                case EXCEL2007FORMATINDEX_ADDIN_97:
                    XlFileType = Excel.XlFileFormat.xlAddIn;
                    break;
                default:
                    // Unknown indexes fall back to the same Open XML workbook format as index 0.
                    XlFileType = Excel.XlFileFormat.xlOpenXMLWorkbook;
                    break;
            }

            // return as type int as some file types come out to be negative
            return (int)XlFileType;
        }

    }
}
