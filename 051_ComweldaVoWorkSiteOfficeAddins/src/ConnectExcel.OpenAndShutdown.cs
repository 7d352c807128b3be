/*
 * Opens a batch of files as Excel workbooks, closes workbooks and releases Excel COM objects when
 * the add-in shuts down, and converts between Excel file formats and positions in a fixed Save As
 * list. OpenFiles fires two before-open events for each file and lets the user choose repair or
 * extract. It then calls Workbooks.Open and handles Final and read-only results. A file that is
 * cancelled or fails to open may be handed back through ReleaseWorkSiteDocument. OnBeginShutdown
 * drains m_arMonitorMarkedSavedDocuments and closes workbooks based on the connection mode and a
 * registry option. OnDisconnection runs RemoveConnection before ClearAllObjects, because
 * ClearAllObjects nulls m_xlApp and the helper fields. GetExcelWorkbookSaveAsTypes and
 * GetExcelWorkBookSaveFormat share one index order, so a list position maps to the same format in
 * both directions.
 */
using System;
using System.IO;
using System.ComponentModel;

using System.Windows.Forms;
using RenreDex;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using dortaLia;

using Office = Microsoft.Office.Interop.Excel;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, IDisposable
    {
        #region OPEN ROUTINES

        /**
         * @brief: Function to open an weldaVo Document into Excel
         */
        internal virtual void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            // A null or empty collection returns at once, before even the start debug message is
            // logged.
            if (saFiles == null || saFiles.Count == 0)
                return;

            //Debug information
            String strDebugMessage = "Excel::OpenFromweldaVo - Start";
            LogHelper.Debug(strDebugMessage);

            // Declared outside the try so that the outer catch can still name the file that was
            // being processed when the failure happened.
            object sFileName = null;
            bool bReadOnly = false;

            try
            {                
                // Only OpenTypeReadOnly opens read-only; every other open type, ExtractData
                // included, asks Excel for an editable workbook.
                if (wsOpenType == EnumFileOpenType.OpenTypeReadOnly)
                {
                    bReadOnly = true;
                }
                // Boxed to object because the interop Open call takes its optional arguments as
                // object.
                object objReadOnly = Convert.ChangeType(bReadOnly, typeof(object));
                // Shared across loop iterations, but Workbooks.Open either assigns it or throws
                // into the catch, which always leaves the iteration, so the null check below only
                // sees the workbook opened for the current file.
                Office.Workbook objBook = null;
                //Normal Open
               
                for (int i = 0; i < saFiles.Count; i++)
                {
                    // The file collection is indexed from zero here, unlike the one-based Excel
                    // Workbooks collection used later.
                    sFileName = saFiles.ItemByIndex(i).FullName;
                    // Entries with a null or empty full name are skipped silently, with no event,
                    // release or message.
                    if (sFileName != null && sFileName.ToString() != "")
                    {
                        // fix for 4870
                        bool bCancel = false;
                        // Both events receive the same bCancel by reference, so the second handler
                        // sees what the first one set, and the value left after the second call
                        // decides the outcome.
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen(sFileName.ToString(), ref bCancel);
                        _wsCmdMgr.GetWSExtensibility().FireDocumentBeforeOpen2(sFileName.ToString(), _wsCmdMgr.GetWSOptions(), _wsCmdMgr.GetGlobalWSCache(), ref bCancel);
                        // A cancelled file that exists on disk and that IsWorkSiteDocument accepts
                        // is released, and the loop moves on, so cancelling one file does not stop
                        // the others from opening.
                        if (bCancel)
                        {
                            if (File.Exists(sFileName.ToString()) && _fileUtil.IsWorkSiteDocument(sFileName.ToString()))
                            {
                                _wsCmdMgr.ReleaseWorkSiteDocument(sFileName.ToString());
                            }
                            continue;
                        }

                        try
                        {
                            // Normal load is used for every open type except ExtractData, which is
                            // the only case that shows the repair prompt.
                            Office.XlCorruptLoad XlCorrupLoad = Office.XlCorruptLoad.xlNormalLoad;
                            if (wsOpenType == EnumFileOpenType.ExtractData)
                            {
                                // Yes selects repair, No selects data extraction, and Cancel skips
                                // the file after releasing it; any other result keeps the normal
                                // load.
                                DialogResult eResult = ExcelRepairExtractMessageBox.Show();
                                if (eResult == DialogResult.Cancel)
                                {
                                    if (File.Exists(sFileName.ToString()) && _fileUtil.IsWorkSiteDocument(sFileName.ToString()))
                                    {
                                        _wsCmdMgr.ReleaseWorkSiteDocument(sFileName.ToString());
                                    }
                                    continue;
                                }
                                else if (eResult == DialogResult.Yes)
                                {
                                    XlCorrupLoad = Office.XlCorruptLoad.xlRepairFile;
                                }
                                else if (eResult == DialogResult.No)
                                {
                                    XlCorrupLoad = Office.XlCorruptLoad.xlExtractData;
                                }
                            }

                            object objCorruptLoad = Convert.ChangeType(XlCorrupLoad, typeof(object));
                            // Passing false for AddToMru keeps these files out of Excel's recently
                            // used list.
                            object objAddToMru = false;
                            
                            // Workbooks.Open takes its arguments by position, so each Type.Missing
                            // must stay in its slot to keep Excel's default for that parameter;
                            // only ReadOnly, AddToMru and CorruptLoad are set.
                            objBook = m_xlApp.Workbooks.Open(
                                    sFileName.ToString(),
                                    Type.Missing,
                                    objReadOnly,
                                    Type.Missing, //format option
                                    Type.Missing, //password
                                    Type.Missing, //writeResPassword
                                    Type.Missing, //ignoreReadOnlyRecommended
                                    Type.Missing, //origin
                                    Type.Missing, //delimiter
                                    Type.Missing, //editable
                                    Type.Missing, //notify
                                    Type.Missing, //converter
                                    objAddToMru,  //addtoMru
                                    Type.Missing,//Local
                                    objCorruptLoad//CorruptLoad
                                    );

                                LogHelper.Debug("Successfully opened the workbook " + sFileName.ToString());
                        }
                        catch (System.Runtime.InteropServices.COMException cEx)
                        {
                            // This specific COM error code gets a short invalid-content message,
                            // and the loop continues with the next file; any other COM error shows
                            // full details and stops the loop.
                            if (cEx.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                            {
                                string errMessage = LocalizableResources.IDS_INVALID_CONTENT;
                                MessageBox.Show(string.Format(errMessage, Path.GetFileName(sFileName.ToString())),
                                    LocalizableResources._WORKSITE,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);

                                // Unlike the cancel paths above, a failed open releases the file
                                // only when it was requested editable; a read-only request leaves
                                // it untouched.
                                if (File.Exists(sFileName.ToString()) && !bReadOnly && _fileUtil.IsWorkSiteDocument(sFileName.ToString()))
                                {
                                    _wsCmdMgr.ReleaseWorkSiteDocument(sFileName.ToString());
                                }
                                continue;
                            }

                            LogHelper.PublishException(ExceptionType.warning, cEx);
                            string sError = LocalizableResources.ERROR_DOCOPEN.Replace("%1", sFileName.ToString());
                            using (Com.weldaVo.WorkSiteLib.EnableThemingInScope enableTheming = new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                            {
                                Com.weldaVo.WorkSiteLib.WSMessageBox.Show(sError, cEx.GetType().ToString() + Environment.NewLine + cEx.Message, ExceptionHelper.GetCompleteStackTrace(cEx));
                            }
                            if (File.Exists(sFileName.ToString()) && !bReadOnly && _fileUtil.IsWorkSiteDocument(sFileName.ToString()))
                            {
                                _wsCmdMgr.ReleaseWorkSiteDocument(sFileName.ToString());
                            }
                            // Leaves the loop, so the files after this one in saFiles are not
                            // opened.
                            break;                           
                        }

                        if (objBook != null)
                        {
                            // The Final property comes back as object through interop, so it is
                            // cast before testing.
                            if ((bool)objBook.Final)
                            {
                                // The resource text holds literal backslash-n sequences that
                                // become real line breaks, and %1 is filled with the workbook
                                // label.
                                string sWarning = LocalizableResources.MARKED_AS_FINAL.Replace("\\n", Environment.NewLine).Replace("%1", LocalizableResources.IDS_WORKBOOK);
                                // From Excel 2010 on, answering Yes clears the Final mark so the
                                // user can edit; older versions only show an information box.
                                if (MiscUtils.IsExcel2010OrLater(m_xlApp))
                                {
                                    string sEditAnyway = LocalizableResources.FINAL_EDIT_ANYWAY.Replace("\\n", Environment.NewLine);
                                    if (MessageBox.Show(sWarning + sEditAnyway, LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                                    {
                                        objBook.Final = false;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(sWarning, LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                            // In offline mode, this fires when the caller asked for an editable
                            // file that IsWorkSiteDocument accepts, but Excel opened it read-only
                            // because it is read-only recommended; OnWorkSiteFileUnlock is then
                            // asked to unlock it and open it again.
                            if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.OfflineMode && _fileUtil.IsWorkSiteDocument(sFileName.ToString()) && objBook.ReadOnly && objBook.ReadOnlyRecommended && !bReadOnly
                                && sFileName != null && sFileName.ToString().Length > 0)
                            {
                                bool bCancelled = false;
                                _wsCmdMgr.OnWorkSiteFileUnlock(sFileName.ToString(), true, EnumAttemptFileOperation.FileUnLockAndOpen, ref bCancelled);
                            }
                        }
                        }
                    }
                }
            catch (System.Exception ex)
            {
                // Catches anything the inner COM handler does not, such as failures in the events,
                // the prompts or the Final handling; because it sits outside the loop, the
                // remaining files are not opened.
                LogHelper.PublishException(ExceptionType.warning, ex);
                //Error Occurred while opening a Document
                string sError = LocalizableResources.ERROR_DOCOPEN.Replace("%1", sFileName.ToString());
                using (Com.weldaVo.WorkSiteLib.EnableThemingInScope enableTheming = new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                {
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(sError, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }

                if (File.Exists(sFileName.ToString()) && !bReadOnly && _fileUtil.IsWorkSiteDocument(sFileName.ToString()))
                {
                    _wsCmdMgr.ReleaseWorkSiteDocument(sFileName.ToString());
                }
                //Debug information
                strDebugMessage = "Excel::OpenFromweldaVo - Exception(Excel Open Error)";
                strDebugMessage += " - Error Description : " + ex.Message;
                LogHelper.Debug(strDebugMessage);
            }

            //Debug information
            strDebugMessage = "Excel::OpenFromweldaVo - End";
            LogHelper.Debug(strDebugMessage);
            
        }

        #endregion //OPEN ROUTINES

        #region SHUTDOWN ROUTINES

        /**
        * @brief: Function called on Shutdown of the COM addins..
        *         Function to release all the variables held by the addin
        *         Release memory used, close event handles
        *         Remove the Connection from the Commands obtained in the IDTExtensibility
        *         Interface 
        * @param: NA.
        * @return: Nothing.
        */
        internal virtual void OnDisconnection()
        {
            // RemoveConnection must run first, because ClearAllObjects nulls m_xlApp, _wsCmdMgr
            // and the other helpers it may still need.
            RemoveConnection();

            //Clear all objects initialized
            ClearAllObjects();
           

        }

        /// <summary>
        /// Returns true when the passed workbook's active sheet has no non-blank cells and no
        /// shapes. An active sheet that is not a worksheet counts as empty. A null workbook throws.
        /// </summary>
        internal bool IsWorkbookEmpty(Office.Workbook pwb)
        {
            // Starts as empty, so an active sheet that is not a worksheet leaves the result true.
            bool bEmpty = true;

            if (pwb == null) throw new ArgumentNullException();

            Office.Worksheet pws = null;

            // The result is null if the active sheet is a chart sheet rather than a worksheet.
            pws = pwb.ActiveSheet as Office.Worksheet;
            if (pws != null)
            {
                // CountA over UsedRange counts non-blank cells, and Shapes covers drawn objects. A
                // sheet holding only one picture gives CountA 0 and Shapes.Count 1, so it is not
                // empty.
                if (m_xlApp.WorksheetFunction.CountA(pws.UsedRange) > 0 || pws.Shapes.Count > 0)
                    bEmpty = false;
            }

            return bEmpty;
        }

        /// <summary>
        /// Returns true once a copy exists at newFileName and false after an error has been logged
        /// and shown. A null or non-workbook argument throws ArgumentNullException, which the
        /// general catch turns into a message and a false result.
        /// </summary>
        internal virtual bool SaveWorkbookCopyAs(object objWorkbook, string newFileName)
        {
            bool bReturn = false;
            try
            {
                Office.Workbook wb = objWorkbook as Office.Workbook;
                if (wb == null) throw new ArgumentNullException();

                //Bug 2890 Begin Fix
                if (wb.Saved && !String.IsNullOrEmpty(wb.Path) && !IsWorkbookEmpty(wb))
                {
                    // Reached only for a workbook that is saved, has a path and is not empty, so
                    // the file on disk already matches what Excel holds and a plain file copy is
                    // enough.
                    string fullName = wb.FullName;
                    if (!String.IsNullOrEmpty(fullName))
                    {
                        // An http or https full name is not a local path that File.Copy can read,
                        // so SaveCopyAs is tried first. If it fails, the workbook is saved and
                        // then copied.
                        if (fullName.ToLower().StartsWith("https:") || fullName.ToLower().StartsWith("http:"))
                        {
                            try
                            {
                                wb.SaveCopyAs(newFileName);
                            }
                            catch
                            {
                                wb.Save();
                                File.Copy(wb.FullName, newFileName, true);
                                // Clears attributes carried over from the source, such as
                                // read-only, so the copy can be overwritten or deleted later.
                                File.SetAttributes(newFileName, FileAttributes.Normal);
                            }
                        }
                        else
                        {
                            File.Copy(wb.FullName, newFileName, true);
                            File.SetAttributes(newFileName, FileAttributes.Normal);
                        }
                    }
                    else
                    {
                        File.Copy(wb.FullName, newFileName, true);
                        File.SetAttributes(newFileName, FileAttributes.Normal);
                    }                    
                }
                else
                {
                    // Unsaved, unpathed or empty workbooks go through SaveCopyAs, which writes
                    // Excel's current state. The fallback saves the original first, which also
                    // marks it as saved.
                    try
                    {
                        wb.SaveCopyAs(newFileName);
                    }
                    catch
                    {
                        wb.Save();
                        File.Copy(wb.FullName, newFileName, true);
                        File.SetAttributes(newFileName, FileAttributes.Normal);
                    }
                }
                //Bug 2890 End Fix
                bReturn = true;
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // COM failures are logged and shown with their message as the main text; all other
                // exceptions fall through to the general catch.
                LogHelper.PublishException(ExceptionType.error, comEx, "SaveWorkbookCopyAs");
                using (Com.weldaVo.WorkSiteLib.EnableThemingInScope enableTheming = new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                { 
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(comEx.Message, comEx.GetType().ToString() + Environment.NewLine + comEx.Message, "SaveWorkbookCopyAs");
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.PublishException(ExceptionType.error, ex, "SaveWorkbookCopyAs");
                using (Com.weldaVo.WorkSiteLib.EnableThemingInScope enableTheming = new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
                { 
                    Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString() + Environment.NewLine + ex.Message, "SaveWorkbookCopyAs");
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Does nothing in WatchDog or Passive connection mode; otherwise it releases the tracked
        /// workbooks and then closes open ones. Every error is logged rather than rethrown, so
        /// shutdown continues.
        /// </summary>
        internal virtual void OnBeginShutdown()
        {
            try
            {
                if (_wsCmdMgr.GetConnectionMode() != EnumApplicationMode.WatchDog && _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.Passive)
                {
                    // Per Interactive Locator MRU cleanup explained in JIRA ticket WORKSH-2
                    if (m_arMonitorMarkedSavedDocuments.Count > 0)
                    {
                        Office.Workbook pAD = null;
                        // Always takes the item at index 0 and removes it, so the list shrinks by
                        // one per pass. An item that cannot be cast is dropped and skipped, and a
                        // null item ends the loop early.
                        while (m_arMonitorMarkedSavedDocuments.Count > 0)
                        {
                            // Get Next Document
                            try
                            {
                                pAD = (Office.Workbook)m_arMonitorMarkedSavedDocuments[0];
                            }
                            catch
                            {
                                m_arMonitorMarkedSavedDocuments.RemoveAt(0);
                                continue;
                            }
                            // Done if no Document
                            if (pAD == null)
                                break;
                                        
                            // Remove Document from listed documents
                            try
                            {
                                // Remove deletes the first equal element, which is the index 0
                                // item just read.
                                m_arMonitorMarkedSavedDocuments.Remove(pAD);
                            }
                            catch // Extreme measure to keep code from crashing already exiting..
                            {
                                // If removal fails, both collections are emptied so that the loop
                                // ends after this workbook is released.
                                m_arMonitorMarkedSavedDocumentsHash.Clear();
                                m_arMonitorMarkedSavedDocuments.Clear();
                            }
                            // Release Document
                            RecursiveComRelease(pAD);
                        }
                        m_arMonitorMarkedSavedDocumentsHash.Clear();
                        // Set to null only when it had items; an empty list is left as it was.
                        m_arMonitorMarkedSavedDocuments = null;
                    }

                    //disable checking for Excel 2010 and higher, as long as scenario is handled in Excel since version 9
                    bool disableLocalDocsCheckOn_XClose = true;
                    // Any value other than 1, including the default 0 returned when the value is
                    // missing, sets the flag to false, so local workbooks are also closed unless
                    // the registry value is exactly 1.
                    IRegReadWrapper oRegRead = new ReadRegCustomClass();
                    if (oRegRead != null)
                    {
                        uint dwVal = oRegRead.QueryDWORDValue(@"integration\Options\ExcelDisableLocalDocCheckOnXClose", 0);
                        disableLocalDocsCheckOn_XClose = (dwVal == 1) ? true : false;
                    }

                    bool bIsPassiveMode = _miscUtils.IsPassiveMode();
                    // Runs from Count down to 1 because closing a workbook removes it from the
                    // one-based collection; going backwards keeps the indexes still to be visited
                    // valid.
                    for (int i = m_xlApp.Workbooks.Count; i > 0; --i)
                    {
                        // Each workbook has its own try with an empty catch, so a workbook that
                        // fails to close does not stop the others.
                        try
                        {
                            Office.Workbook pAD = m_xlApp.Workbooks[i];
                            bool bIsWSDoc = _fileUtil.IsWorkSiteDocument(pAD.FullName);

                            // Outside passive mode, workbooks accepted by IsWorkSiteDocument
                            // always close and others close only when the local check is not
                            // disabled; in passive mode, only the accepted ones close.
                            if (!bIsPassiveMode)
                            {
                                if (bIsWSDoc)
                                    pAD.Close();
                                else if (!disableLocalDocsCheckOn_XClose)
                                    pAD.Close();
                            }
                            else
                            {
                                if (bIsWSDoc)
                                    pAD.Close();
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
                // Any failure outside the per-workbook handling is written to the event log, and
                // the rest of the shutdown is skipped.
                _logEvent.LogErrorEvent(e.ToString());
            }
        }

        #endregion SHUTDOWN ROUTINES

        #region                             FUNCTIONS USED FOR RELEASING MEMORY, CLEANING UP VARIABLES

        /**
         * @brief: Class function to clear all the variables held by this plug-in..
         *         Release memory used, close event handles.
         * @param: NA.
         * @return: Nothing.
         */
        protected virtual void ClearAllObjects()
        {
            // Release the Excel objects
            // You can try do not to set this Excel Object to null, this will prevent excel from crashing even if you release COM objects.
            // Also based on Microsoft Documentation :
            // You cannot remove an application with Remove COM Object. 
            // To close and release an Excel object that was created by using “New,” use the Quit method first, and then release the object.
            RecursiveComRelease(m_xlApp);

            // Release Global COM Objects
            m_xlApp = null;
            // Any member that uses these helpers after this point would hit a
            // NullReferenceException, so this method has to be the last step of disconnection.
            _wsCmdMgr = null;
            _fileUtil = null;
            _logEvent = null;
        }//End of ClearAllObjects

        #endregion FUNCTIONS USED FOR RELEASING MEMORY, CLEANING UP VARIABLES

        #region                                                                  Excel specific functions

        /**
         * @brief: Function called to obtain all Excel-readable SaveAs Types, 
         * and initialize the list control, assoc.arrays for extension and format.
        */
        internal virtual string[] GetExcelWorkbookSaveAsTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            // Always set to true, whatever file or index the caller passes.
            bEnableSaveAsType = true;
            // The order must match GetExcelWorkBookSaveFormat, which maps the literal indexes 10
            // to 22 in the same format order as the named constants here, from UNICODETEXT through
            // ADDIN_97. Both lists stay aligned only while those constants keep that order.
            string[] fileTypes = new string[EXCEL2007FORMATCOUNT];

            // NOTE: These must observe the ordering used in Excel Workbook Save As
            fileTypes[0] = LocalizableResources.XL_WORKBOOK_12;
            fileTypes[1] = LocalizableResources.XL_MACRO_WB_12;
            fileTypes[2] = LocalizableResources.XL_BINARY_WB_12;
            fileTypes[3] = LocalizableResources.XL_WORKBOOK_97;
            fileTypes[4] = LocalizableResources.WD_SINGLE_WEBPAGE;
            fileTypes[5] = LocalizableResources.XL_HTML;
            fileTypes[6] = LocalizableResources.XL_TEMPLATE_12;
            fileTypes[7] = LocalizableResources.XL_MACRO_TEMPLATE_12;
            fileTypes[8] = LocalizableResources.XL_TEMPLATE_97;
            fileTypes[9] = LocalizableResources.XL_TEXT;
            fileTypes[EXCEL2007FORMATINDEX_UNICODETEXT] = LocalizableResources.XL_UNICODETEXT;
            fileTypes[EXCEL2007FORMATINDEX_XML2003_12] = LocalizableResources.XL_XML2003_12;
            fileTypes[EXCEL2007FORMATINDEX_EXCEL5] = LocalizableResources.XL_EXCEL5;
            fileTypes[EXCEL2007FORMATINDEX_CSV] = LocalizableResources.XL_CSV;
            fileTypes[EXCEL2007FORMATINDEX_TEXT_PRINTER] = LocalizableResources.XL_TEXT_PRINTER;
            fileTypes[EXCEL2007FORMATINDEX_TEXT_MAC] = LocalizableResources.XL_TEXT_MAC;
            fileTypes[EXCEL2007FORMATINDEX_TEXT_MSDOS] = LocalizableResources.XL_TEXT_MSDOS;
            fileTypes[EXCEL2007FORMATINDEX_CSV_MAC] = LocalizableResources.XL_CSV_MAC;
            fileTypes[EXCEL2007FORMATINDEX_CSV_MSDOS] = LocalizableResources.XL_CSV_MSDOS;
            fileTypes[EXCEL2007FORMATINDEX_DIF] = LocalizableResources.XL_DIF;
            fileTypes[EXCEL2007FORMATINDEX_SYLK] = LocalizableResources.XL_SYLK;
            fileTypes[EXCEL2007FORMATINDEX_ADDIN_12] = LocalizableResources.XL_ADDIN_12;
            fileTypes[EXCEL2007FORMATINDEX_ADDIN_97] = LocalizableResources.XL_ADDIN_97;

            // A parallel array: extensions[n] belongs to fileTypes[n], so the caller can look up
            // an extension by the same list position.
            extensions = new string[EXCEL2007FORMATCOUNT];
            extensions[0] = XL_EXTENSION_WORKBOOK_12;
            extensions[1] = XL_EXTENSION_MACRO_WB_12;
            extensions[2] = XL_EXTENSION_BINARY_WB_12;
            extensions[3] = "xls";
            extensions[4] = LocalizableResources.WD_SINGLE_WEBPAGE;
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

            // A default position is worked out only when the caller passes a negative index; a
            // non-negative index is returned unchanged.
            if (lSaveAsTypesIndex < 0)
            {
                // Get the default save format of the document, 
                // if there are no documents opened use the default Excel Save Format..
         
                Office.XlFileFormat findex = Office.XlFileFormat.xlWorkbookDefault;
                // With no workbook open, the format stays xlWorkbookDefault, which ends in the
                // first case of the switch below because it has the same enum value as
                // xlOpenXMLWorkbook.
                Office.Workbook pAD = (m_xlApp.Workbooks.Count > 0) ? m_xlApp.ActiveWorkbook : null;
                if (pAD != null)
                {
                    // When a file name is given and differs, ignoring case, from the active
                    // workbook, the one-based Workbooks collection is searched for it; if there is
                    // no match, the active workbook's format is used.
                    if (m_xlApp.Workbooks.Count > 0 && FileFullName != null && FileFullName.Length > 0 && String.Compare(pAD.FullName, FileFullName, true) != 0)
                    {
                        //active wb is not the wb we want
                        for (int idx = 1; idx <= m_xlApp.Workbooks.Count; ++idx)
                        {
                            if (String.Compare(m_xlApp.Workbooks[idx].FullName, FileFullName, true) == 0)
                            {
                                pAD = m_xlApp.Workbooks[idx];
                                break;
                            }
                        }
                    }
                    if (pAD != null)
                        findex = pAD.FileFormat;
                    // The chosen workbook reference is released once its FileFormat has been read.
                    ComRelease(pAD);
                }

                // XlFileFormat differs from the Save As list order.
                // Need to convert to compatible indexes..
                switch (findex)
                {
                    // Converts the format into a list position. For example, xlCSV becomes
                    // EXCEL2007FORMATINDEX_CSV, the position of the CSV label in fileTypes.
                    case Office.XlFileFormat.xlOpenXMLWorkbook:
                        lSaveAsTypesIndex = 0;
                        break;
                    case Office.XlFileFormat.xlOpenXMLWorkbookMacroEnabled:
                        lSaveAsTypesIndex = 1;
                        break;
                    case Office.XlFileFormat.xlExcel12:
                        lSaveAsTypesIndex = 2;
                        break;
                    case Office.XlFileFormat.xlExcel8:
                        lSaveAsTypesIndex = 3;
                        break;
                    case Office.XlFileFormat.xlWebArchive:
                        lSaveAsTypesIndex = 4;
                        break;
                    case Office.XlFileFormat.xlHtml:
                        lSaveAsTypesIndex = 5;
                        break;
                    case Office.XlFileFormat.xlOpenXMLTemplate:
                        lSaveAsTypesIndex = 6;
                        break;
                    case Office.XlFileFormat.xlOpenXMLTemplateMacroEnabled:
                        lSaveAsTypesIndex = 7;
                        break;
                    case Office.XlFileFormat.xlTemplate:
                        lSaveAsTypesIndex = 8;
                        break;
                    // Both text formats share position 9, so a Windows text workbook maps back to
                    // xlCurrentPlatformText through GetExcelWorkBookSaveFormat.
                    case Office.XlFileFormat.xlCurrentPlatformText:
                    case Office.XlFileFormat.xlTextWindows:
                        lSaveAsTypesIndex = 9;
                        break;
                    case Office.XlFileFormat.xlUnicodeText:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_UNICODETEXT;
                        break;
                    case Office.XlFileFormat.xlXMLSpreadsheet:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_XML2003_12;
                        break;
                    case Office.XlFileFormat.xlExcel5:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_EXCEL5;
                        break;
                    case Office.XlFileFormat.xlCSV:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_CSV;
                        break;
                    case Office.XlFileFormat.xlTextPrinter:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_TEXT_PRINTER;
                        break;
                    case Office.XlFileFormat.xlTextMac:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_TEXT_MAC;
                        break;
                    case Office.XlFileFormat.xlTextMSDOS:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_TEXT_MSDOS;
                        break;
                    case Office.XlFileFormat.xlCSVMac:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_CSV_MAC;
                        break;
                    case Office.XlFileFormat.xlCSVMSDOS:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_CSV_MSDOS;
                        break;
                    case Office.XlFileFormat.xlDIF:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_DIF;
                        break;
                    case Office.XlFileFormat.xlSYLK:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_SYLK;
                        break;
                    case Office.XlFileFormat.xlOpenXMLAddIn:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_ADDIN_12;
                        break;
                    case Office.XlFileFormat.xlAddIn:
                        lSaveAsTypesIndex = EXCEL2007FORMATINDEX_ADDIN_97;
                        break;
                    // Any format not listed selects position 0, the standard workbook entry.
                    default:
                        lSaveAsTypesIndex = 0;
                        break;
                }
            }
            return (fileTypes);
        }

        /// <summary>
        /// Reverses the Save As list position back into an XlFileFormat value and returns it as an
        /// int. Positions outside 0 to 22, negatives included, give xlWorkbookDefault, the same as
        /// position 0.
        /// </summary>
        internal virtual int GetExcelWorkBookSaveFormat(int lSaveAsTypesIndex, string fileType)
        {
            Office.XlFileFormat idx = Office.XlFileFormat.xlWorkbookDefault;
            switch (lSaveAsTypesIndex)
            {
                case 0:
                    idx = Office.XlFileFormat.xlWorkbookDefault;
                    break;
                case 1:
                    idx = Office.XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
                    break;
                case 2:
                    idx = Office.XlFileFormat.xlExcel12;
                    break;
                case 3:
                    idx = Office.XlFileFormat.xlExcel8;
                    break;
                case 4:
                    idx = Office.XlFileFormat.xlWebArchive;
                    break;
                case 5:
                    idx = Office.XlFileFormat.xlHtml;
                    break;
                case 6:
                    idx = Office.XlFileFormat.xlOpenXMLTemplate;
                    break;
                case 7:
                    idx = Office.XlFileFormat.xlOpenXMLTemplateMacroEnabled;
                    break;
                case 8:
                    idx = Office.XlFileFormat.xlTemplate;
                    break;
                case 9:
                    // Position 9 always gives xlCurrentPlatformText, even when the list position
                    // was chosen from an xlTextWindows workbook.
                    idx = Office.XlFileFormat.xlCurrentPlatformText;
                    break;
                case 10:
                    idx = Office.XlFileFormat.xlUnicodeText;
                    break;
                case 11:
                    idx = Office.XlFileFormat.xlXMLSpreadsheet;
                    break;
                case 12:
                    idx = Office.XlFileFormat.xlExcel5;
                    break;
                case 13:
                    idx = Office.XlFileFormat.xlCSV;
                    break;
                case 14:
                    idx = Office.XlFileFormat.xlTextPrinter;
                    break;
                case 15:
                    idx = Office.XlFileFormat.xlTextMac;
                    break;
                case 16:
                    idx = Office.XlFileFormat.xlTextMSDOS;
                    break;
                case 17:
                    idx = Office.XlFileFormat.xlCSVMac;
                    break;
                case 18:
                    idx = Office.XlFileFormat.xlCSVMSDOS;
                    break;
                case 19:
                    idx = Office.XlFileFormat.xlDIF;
                    break;
                case 20:
                    idx = Office.XlFileFormat.xlSYLK;
                    break;
                case 21:
                    idx = Office.XlFileFormat.xlOpenXMLAddIn;
                    break;
                case 22:
                    idx = Office.XlFileFormat.xlAddIn;
                    break;
                default:
                    idx = Office.XlFileFormat.xlWorkbookDefault;
                    break;
            }
            return (int)idx;
        }

        #endregion                                                                 Excel specific functions




    }
}
