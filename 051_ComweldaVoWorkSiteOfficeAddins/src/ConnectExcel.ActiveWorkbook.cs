/*
 * Provides the Excel side of the ConnectExcel add-in class, working on the host application held
 * in m_xlApp: inspecting the active or a given workbook (count, name, file format, embedded state,
 * active status), saving it with Save or SaveAs, setting its window caption, and pasting a picture
 * file into the active sheet. A save of a never-saved workbook runs OnFileSave, then
 * SaveBlankToWorkSite, which asks _wsCmdMgr for a destination, confirms non-native formats through
 * CancelNoneNativeFileTypeSave, writes the file with SaveDocumentAs and then checks it in. Shared
 * state is m_xlApp, _wsCmdMgr, _fileUtil, _miscUtils and _bDisableFilePrint. Errors are mostly
 * logged through LogHelper and shown with WSMessageBox inside an EnableThemingInScope block.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;

using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Patcher;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14,IDisposable
    {
        /// <summary>
        /// Returns true when the save should be cancelled. FileSaveAsType is cast to XlFileFormat.
        /// Only the twelve text-like formats listed below (text, CSV, SYLK, DIF, printer text,
        /// Unicode text) trigger prompts, and the user can cancel at either of two dialogs. Any
        /// other format falls to default and returns false without a prompt.
        /// </summary>
        bool CancelNoneNativeFileTypeSave(int FileSaveAsType, string strFileName)
        {
            bool bCancel = false;

			switch ((Microsoft.Office.Interop.Excel.XlFileFormat)FileSaveAsType) {
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlCurrentPlatformText:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlSYLK:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlDIF:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMac:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextWindows:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextMSDOS:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMac:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVWindows:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlCSVMSDOS:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlTextPrinter:
			case Microsoft.Office.Interop.Excel.XlFileFormat.xlUnicodeText:
                    {
                        // The resource text stores line breaks as a literal backslash-n, so they
                        // are turned into Environment.NewLine before display. Cancel stops the
                        // save here and the second dialog is skipped.
                        DialogResult dr = MessageBox.Show(LocalizableResources.XL_NONNATIVE_FORMAT_WARNING1.Replace(@"\n", Environment.NewLine), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                        if (dr == DialogResult.Cancel)
                        {
                            bCancel = true;
                        }
                        else
                        {
                            XlFileFormat fileType = (XlFileFormat)FileSaveAsType;

                            string strType = string.Empty;
                            // Maps the format to a localized display name for the second dialog.
                            // xlCSV and xlCSVWindows share XL_CSV, and xlCurrentPlatformText and
                            // xlTextWindows share XL_TEXT. Every format that reaches this switch
                            // has a case, so strType is filled in.
                            switch (fileType)
                            {
                                case XlFileFormat.xlCSV:
                                    {
                                        strType = LocalizableResources.XL_CSV;
                                        break;
                                    }
                                case XlFileFormat.xlCSVWindows:
                                    {
                                        strType = LocalizableResources.XL_CSV;
                                        break;
                                    }
                                case XlFileFormat.xlCSVMac:
                                    {
                                        strType = LocalizableResources.XL_CSV_MAC;
                                        break;
                                    }
                                case XlFileFormat.xlCSVMSDOS:
                                    {
                                        strType = LocalizableResources.XL_CSV_MSDOS;
                                        break;
                                    }
                                case XlFileFormat.xlCurrentPlatformText:
                                    {
                                        strType = LocalizableResources.XL_TEXT;
                                        break;
                                    }
                                case XlFileFormat.xlDIF:
                                    {
                                        strType = LocalizableResources.XL_DIF;
                                        break;
                                    }
                                case XlFileFormat.xlSYLK:
                                    {
                                        strType = LocalizableResources.XL_SYLK;
                                        break;
                                    }
                                case XlFileFormat.xlTextMac:
                                    {
                                        strType = LocalizableResources.XL_TEXT_MAC;
                                        break;
                                    }
                                case XlFileFormat.xlTextMSDOS:
                                    {
                                        strType = LocalizableResources.XL_TEXT_MSDOS;
                                        break;
                                    }
                                case XlFileFormat.xlTextPrinter:
                                    {
                                        strType = LocalizableResources.XL_TEXT_PRINTER;
                                        break;
                                    }
                                case XlFileFormat.xlTextWindows:
                                    {
                                        strType = LocalizableResources.XL_TEXT;
                                        break;
                                    }
                                case XlFileFormat.xlUnicodeText:
                                    {
                                        strType = LocalizableResources.XL_UNICODETEXT;
                                        break;
                                    }
                            }
                            // %1 becomes the target file name and %2 the type name, so saving
                            // "Book1.csv" as xlCSV shows "Book1.csv" with the XL_CSV text.
                            // Answering No cancels, and Yes leaves bCancel false.
                            dr = MessageBox.Show(LocalizableResources.XL_NONNATIVE_FORMAT_WARNING2.Replace(@"\n", Environment.NewLine).Replace("%1", strFileName).Replace("%2", strType), LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (dr == DialogResult.No)
                            {
                                bCancel = true;
                            }
                        }
                        break;
                    }
			default:
			    break;
            }
            return bCancel;
        }

        /// <summary>
        /// Returns the number of open workbooks. When there are none, it shows NoDocumentOpenedMeg
        /// as a warning with %1 replaced by IDS_WORKBOOK and returns 0. A null or empty message
        /// suppresses the dialog, so callers can use it as a silent check.
        /// </summary>
        int GetWorkbooksCount(string NoDocumentOpenedMeg)
        {
			Microsoft.Office.Interop.Excel._Application xlApp = null;
            xlApp = m_xlApp;

            if (xlApp.Workbooks.Count > 0)
                return xlApp.Workbooks.Count;

            if (NoDocumentOpenedMeg != null && NoDocumentOpenedMeg.Length > 0)
                MessageBox.Show(NoDocumentOpenedMeg.Replace("%1", LocalizableResources.IDS_WORKBOOK), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return 0;
        }

        /// <summary>
        /// Checks the active workbook. Returns false when no workbook is open or when reading
        /// ActiveWorkbook throws, because the catch swallows the error.
        /// </summary>
        bool IsOperatingInsideOtherContainer()
        {
			Microsoft.Office.Interop.Excel._Application xlApp = null;
			xlApp = m_xlApp;

            if (xlApp.Workbooks.Count == 0)
            {
                return false;
            }
            try
            {
                return IsOperatingInsideOtherContainer(xlApp.ActiveWorkbook);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// A workbook counts as hosted in another container when Excel reports it as in-place
        /// (IsInplace) or when its name begins with the IDS_WORKSHEETIN label. A null workbook
        /// returns false.
        /// </summary>
        bool IsOperatingInsideOtherContainer(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            if (Wb == null)
            {
                return false;
            }

            if (Wb.IsInplace)
            {
                return true;
            }

            // An embedded workbook's name starts with the label.
            if (Wb.Name.IndexOf(LocalizableResources.IDS_WORKSHEETIN) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when wsFile is null, no workbook is open, or the file is missing, and it
        /// gives no message in those cases. Work is done only when the operation equals the
        /// EXCEL2007FORMATINDEX_XML2003_12 constant cast to the enum, so other operation values
        /// return without inserting anything.
        /// </summary>
        void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation) 
        {
            if (wsFile == null)
            {
                return;
            }

            if (m_xlApp.Workbooks.Count == 0)
                return;
            if (File.Exists(wsFile.FullName))
            {
                try
                {
                    if (enumAttemptFileOperation == (EnumAttemptFileOperation)EXCEL2007FORMATINDEX_XML2003_12)
                    {
                        object oFalse = false;
                        object oTrue = true;
                        Image objImage = null;
                        try
                        {
                            // A file that Image.FromFile cannot load is reported with
                            // IDS_NOTAPICTURE. The method then returns before the clipboard is
                            // touched.
                            objImage = Image.FromFile(wsFile.FullName);
                        }
                        catch
                        {
                            MessageBox.Show(LocalizableResources.IDS_NOTAPICTURE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        // The picture goes in through the clipboard because Worksheet.Paste with
                        // missing arguments pastes the current clipboard contents onto the active
                        // sheet.
                        Clipboard.SetDataObject(objImage);

                        Microsoft.Office.Interop.Excel.Worksheet activeSheet = (Microsoft.Office.Interop.Excel.Worksheet)(m_xlApp.ActiveSheet);
                        activeSheet.Paste(missing, missing);
                        activeSheet.Select(oTrue);
                        // The clipboard is cleared only after the paste. The Image is disposed
                        // last, which releases the file that Image.FromFile keeps open.
                        Clipboard.Clear();
                        objImage.Dispose();
                    }
                }
                catch (Exception e)
                {
                    // Covers failures after the image loads, including the cast of ActiveSheet to
                    // Worksheet and the paste itself. Each failure is logged and the message names
                    // the file.
                    LogHelper.PublishException(ExceptionType.INFRA_LOG_ERROR, e);
                    string strMessage = LocalizableResources.ERROR_INSERTPICTURE.Replace("%1", wsFile.FullName);
                    using (EnableThemingInScope t = new EnableThemingInScope(true)) WSMessageBox.Show(strMessage, e.GetType() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
        }

        /// <summary>
        /// Passing null makes the three-argument overload fall back to the active workbook.
        /// </summary>
        bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat)
        {
            return SaveDocumentWatchFormatInstalled(null, NewFileName, fileFormat);
        }

        /// <summary>
        /// Returns true only when no exception escapes. If NewFileName matches the workbook's
        /// FullName case-insensitively it calls Save, otherwise it calls SaveAs with fileFormat.
        /// For example, FullName "C:\a\Book1.xlsx" and NewFileName "c:\A\book1.xlsx" compare equal,
        /// so the workbook is saved in place.
        /// </summary>
        bool SaveDocumentWatchFormatInstalled(Object objDocument, string NewFileName, int fileFormat)
        {
            bool bRetVal = false;
            // isReadOnly is passed in the ninth SaveAs position, which is AddToMru, so false keeps
            // the new path off Excel's recent files list.
            Object isReadOnly = false;
            Object fileName = NewFileName;
            Object fileFormatObj = fileFormat;
            try
            {
                // A null objDocument, or one that is not a Workbook, makes the method use the
                // active workbook.
                Workbook Wb = objDocument as Workbook;

                if (Wb == null)
                {
                    Wb = m_xlApp.ActiveWorkbook;
                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("document to be closed is {0}", Wb.FullName));
                    }
                }

                // Captured before SaveAs because FullName then changes to the new path. The debug
                // check below needs the old path to test whether the previous file is still
                // locked.
                string docFullName = Wb.FullName;
                if (string.Compare(Wb.FullName, NewFileName, true) == 0)
                {
                    LogHelper.Debug(string.Format("Before save '{0}' ", NewFileName));
                    Wb.Save();
                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("After save '{0}' ", Wb.FullName));
                    }
                }
                else
                {
                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("save '{0}' as '{1}'", Wb.FullName, NewFileName));
                    }
                    
                    // AccessMode xlNoChange keeps the workbook's current sharing mode. The other
                    // options stay at Excel defaults through missing.
                    Wb.SaveAs(fileName, fileFormatObj, missing, missing, missing,
                        missing, XlSaveAsAccessMode.xlNoChange, missing, isReadOnly, missing, missing, missing);
                    if (LogHelper.IsDebugEnabled)
                    {
                        LogHelper.Debug(string.Format("new file size: {0}", _miscUtils.GetFileSize(NewFileName)));
                    }

                    if (LogHelper.IsDebugEnabled)
                    {
                        if (_fileUtil.IsFileInUse(docFullName))
                        {
                            LogHelper.Debug(string.Format("*** document {0} is not released by Office app after save as new version.", docFullName));
                            LogHelper.Debug(string.Format("file {0} is in use after save as op.", docFullName));
                        }
                    }
                }
                
                // Wb is handed to ComRelease on both paths, whether it came from the caller or
                // from ActiveWorkbook.
                ComRelease(Wb);
                bRetVal = true;
            }
            catch (System.Runtime.InteropServices.COMException COMexc)
            {
                LogHelper.PublishException(ExceptionType.INFRA_LOG_ERROR, COMexc);
                // Only the error code ERR_EXCEL_SAVE_FAILED_OR_CANCELLED gets this handling: a
                // warning, then removal of the file at NewFileName through OnDeleteDoc. bRetVal
                // stays false.
                if (COMexc.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                {
                    MessageBox.Show(LocalizableResources.IDS_SAVEAS_COMMAND_FAILED, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    //xls save as has just created a zero byte document on the server. Attemp to remove it.
                    LogHelper.Debug("attemp to remove the zero byte document from the server");
                    
                    Workbook Wb = objDocument as Workbook;
                    if (Wb == null)
                    {
                        Wb = m_xlApp.ActiveWorkbook;
                    }

                    // Compares the same way as the save branch, so a failed in-place Save never
                    // deletes the workbook's own file.
                    if (string.Compare(Wb.FullName, NewFileName, true) != 0)
                    // do not remove the orginal document
                    {
                        _wsCmdMgr.OnDeleteDoc(NewFileName, Wb, true);  // remove extra check-in version
                    }

                    ComRelease(Wb);
                }
                else
                {
                    // Any other COM error shows ERROR_DOCSAVEAS with %1 set to the target name,
                    // along with the full stack trace.
                    using (EnableThemingInScope t = new EnableThemingInScope(true))
                    {
                        string strTemp = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                        WSMessageBox.Show(strTemp, COMexc.GetType() + Environment.NewLine + COMexc.Message, ExceptionHelper.GetCompleteStackTrace(COMexc));
                    }
                }
            }
            catch (System.Exception e)
            {
                LogHelper.PublishException(ExceptionType.INFRA_LOG_ERROR, e);
                using (EnableThemingInScope t = new EnableThemingInScope(true))
                {
                    string strTemp = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(strTemp, e.GetType() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            LogHelper.Debug(string.Format("SaveDocumentWatchFormatInstalled - {0}", bRetVal ? "succeeded" : "failed"));

            return bRetVal;
        }

        /// <summary>
        /// When the active workbook is embedded or in-place, both outputs are cleared ("" and
        /// null), so callers treat it as having no document. With no active workbook the outputs
        /// are "" and null. Otherwise oFile is the workbook and strFileName is its FullName.
        /// </summary>
        void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            Workbook doc = m_xlApp.ActiveWorkbook;
            if (doc != null && IsOperatingInsideOtherContainer(doc)) 
            {
                oFile = null;
                strFileName = "";
            }
            else
            {
                oFile = doc;
                strFileName = doc == null ? "" : doc.FullName;
            }

            ComRelease(doc);
        }

        /// <summary>
        /// Builds the full name as Path, the application's PathSeparator, then Name. For example,
        /// "C:\Docs" plus "\" plus "a.xlsx" gives "C:\Docs\a.xlsx". A never-saved workbook has an
        /// empty Path, so only its Name, such as "Book1", is returned. A non-null object that is
        /// not a Workbook makes the cast throw.
        /// </summary>
        string GetDocumentFullNameFromObject(object doc)
        {
            string strFileName = "";

            Microsoft.Office.Interop.Excel.Workbook xlWB = (Microsoft.Office.Interop.Excel.Workbook)doc;
            if (xlWB == null)
            {
                return "";
            }

            if (xlWB.Path.Length > 0)
            {
                strFileName = xlWB.Path + xlWB.Application.PathSeparator + xlWB.Name;
            }
            else
            {
                strFileName = xlWB.Name;
            }

            return strFileName;
        }
        
        /// <summary>
        /// Walks the 1-based Workbooks collection and returns GetCustomFullName of the first
        /// workbook that _fileUtil.IsWorkSiteDocument accepts. Returns null when Excel is not set,
        /// no workbook matches, or an error occurs, and in the error case only after the message is
        /// shown.
        /// </summary>
        string GetFirstOpenWorkSiteWorkbookName()
        {
            try
            {
                if (m_xlApp != null && m_xlApp.Workbooks.Count > 0)
                {
                    for (int iDoc = 1; iDoc <= m_xlApp.Workbooks.Count; iDoc++)
                    {
                        // The interop indexer takes an object, so the loop index is boxed before
                        // the lookup.
                        object iDoc2 = iDoc;
                        Microsoft.Office.Interop.Excel.Workbook xlWB = m_xlApp.Workbooks[iDoc2];

                        if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(xlWB)))
                        {
                            return GetCustomFullName(xlWB);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.INFRA_LOG_ERROR, e);

                using (EnableThemingInScope t = new EnableThemingInScope(true))
                {
                    string strMessage = LocalizableResources.ERROR_WORKSITEDOCOPEN;
                    WSMessageBox.Show(strMessage, e.GetType() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }
            
            return null;
        }

        /// <summary>
        /// Returns the active workbook's name without its last extension, so "Q3 report.v2.xlsx"
        /// becomes "Q3 report.v2". A name with no dot, or whose only dot is at position 0, is kept
        /// whole. With no active workbook the result is an empty string. On an exception it is
        /// whatever was assigned before the failure, which is null if nothing was.
        /// </summary>
        string GetActiveDocumentDefaultDescription()
        {
            string strDefaultDesc = null;
            try
            {
                Microsoft.Office.Interop.Excel.Workbook doc = (Microsoft.Office.Interop.Excel.Workbook)GetActiveWorkbook;
                if (doc == null)
                {
                    return string.Empty;
                }

                strDefaultDesc = doc.Name;
                // Only Name is needed, so the workbook is released before the string work.
                ComRelease(doc);
                int pos = strDefaultDesc.LastIndexOf(".");
                if (pos > 0)
                {
                    strDefaultDesc = strDefaultDesc.Substring(0, pos);
                }
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.INFRA_LOG_ERROR, e);

                using (EnableThemingInScope t = new EnableThemingInScope(true))
                {
					string strMessage = LocalizableResources.ERROR_DOCDEFAULTDESCRIPTION;
					WSMessageBox.Show(strMessage, e.GetType() + Environment.NewLine + e.Message, ExceptionHelper.GetCompleteStackTrace(e));
                }
            }

            return strDefaultDesc;
        }

        /// <summary>
        /// Does nothing when no workbook is open. A null Wb means the active workbook. The title
        /// comes from _wsCmdMgr.OnOpenDocument, and an empty title leaves Excel's caption
        /// unchanged. Read-only and compatibility-mode tags are appended before the cut to
        /// MAX_EXCEL_CAPTION characters, so the end of a long caption, tags first, is what gets
        /// cut.
        /// </summary>
        void UpdateWindowCaption(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            if (m_xlApp.Workbooks.Count > 0)
            {
                if (Wb == null)
                {
                    Wb = m_xlApp.ActiveWorkbook;
                }

                string strTitle = _wsCmdMgr.OnOpenDocument(GetCustomFullName(Wb), Wb, true);

                if (!string.IsNullOrEmpty(strTitle))
                {
                    if (Wb.ReadOnly)
                    {
                        strTitle = strTitle + " [" + LocalizableResources.IDS_READ_ONLY + "]";
                    }

                    if (Wb.Excel8CompatibilityMode)
                    {
                        strTitle = strTitle + " [" + LocalizableResources.COMPATIBILITY_MODE + "]";
                    }

                    if (strTitle.Length > MAX_EXCEL_CAPTION)
                    {
                        strTitle = strTitle.Substring(0, MAX_EXCEL_CAPTION);
                    }

                    Microsoft.Office.Interop.Excel.Windows ws = Wb.Windows;
                    if (ws.Count > 0 || Wb.IsAddin)
                    {
                        // Excel's Windows collection is 1-based, so index 1 is the workbook's
                        // first window.
                        Microsoft.Office.Interop.Excel.Window wd = ws[1];
                        wd.Caption = strTitle;
                        ComRelease(wd);
                        ComRelease(ws);
                    }
                    ComRelease(ws);
                }
            }
        }

        /// <summary>
        /// Returns true when no workbook is open, or when the active workbook uses one of the six
        /// OpenXML or Excel12 formats listed. Any other format, or a failure reading FileFormat,
        /// returns false.
        /// </summary>
        bool IsActiveDocumentIn2007Format()
        {
            if (m_xlApp.Workbooks.Count == 0)
            {
                return true;
            }
            try
            {
                XlFileFormat xlFormat = m_xlApp.ActiveWorkbook.FileFormat;
                if ((xlFormat == XlFileFormat.xlOpenXMLWorkbook) 
                    || (xlFormat == XlFileFormat.xlOpenXMLWorkbookMacroEnabled)
                    || (xlFormat == XlFileFormat.xlOpenXMLAddIn)
                    || (xlFormat == XlFileFormat.xlOpenXMLTemplate)
                    || (xlFormat == XlFileFormat.xlOpenXMLTemplateMacroEnabled)
                    || (xlFormat == XlFileFormat.xlExcel12)
                    )
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

		/// <summary>
		/// _bDisableFilePrint is set around the preview of the selected sheets. It is cleared after
		/// the preview whether or not the preview throws, because the catch is empty. CancelDefault
		/// is always set to true so Excel's own preview command does not run as well.
		/// </summary>
		void OnPrintPreview(ref bool CancelDefault)
		{//only handle this method in Excel.
			_bDisableFilePrint = true;
			try
			{
				object ob = missing;
				m_xlApp.ActiveWindow.SelectedSheets.PrintPreview(ob);
			}
			catch
			{
			}
			_bDisableFilePrint = false;

			CancelDefault = true;				
		}
		
		/// <summary>
		/// Finds an open workbook by a case-insensitive FullName match. Returns null for a null or
		/// empty name, or when nothing matches.
		/// </summary>
		object GetOfficeObjectByFileName(string fileName)
		{
			Microsoft.Office.Interop.Excel.Workbook retVal = null;
			if (!string.IsNullOrEmpty(fileName))
			{
				foreach (Microsoft.Office.Interop.Excel.Workbook Wb in m_xlApp.Workbooks)
				{
					if (string.Compare(Wb.FullName, fileName, true) == 0)
					{
						retVal = Wb;
						break;
					}
				}
			}
			return retVal;
		}

        /// <summary>
        /// check if saving is allowed
        /// </summary>
        /// <param name="msgNoDocumentOpened"></param>
        /// <param name="promptEnableEditing">whether prompt to enable editing if in protected mode</param>
        /// <returns></returns>
        bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            // Excel 2010 and later go through the protected-view check. Older versions only
            // require at least one open workbook, and show msgNoDocumentOpened when there is none.
            if (MiscUtils.IsExcel2010OrLater(m_xlApp))
            {
                return IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
            }

            if (GetWorkbooksCount(msgNoDocumentOpened) <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// In protected view, saving is allowed only if promptEnableEditing is set, the user
        /// answers OK, and ExcelO14Patcher.EnableSaving succeeds. Outside protected view it fails
        /// only when no workbook is open, in which case GetWorkbooksCount shows the message.
        /// </summary>
        protected bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            bool retVal = true;

            if (ExcelO14Patcher.IsProtectedViewActivated(m_xlApp))
            {
                if (promptEnableEditing && MessageBox.Show(
                            LocalizableResources.IDS_PROTECTEDVIEW_SAVE,
                            LocalizableResources._WORKSITE,
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    if (!ExcelO14Patcher.EnableSaving(m_xlApp))
                    {
                        retVal = false;
                    }
                }
                else
                {
                    retVal = false;
                }
            }
            else if (GetWorkbooksCount(msgNoDocumentOpened) == 0)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Returns false in every case.
        /// </summary>
        protected bool IsAutoRecoveryTurnedOn()
        {
            return false;
        }

        /// <summary>
        /// Returns 1 when the workbook is the active one by reference comparison, 0 when it is not,
        /// and -1 when the argument is not a Workbook or reading ActiveWorkbook throws.
        /// </summary>
        int IsActiveDocument(object workbook)
        {
            int retVal = -1;

            Microsoft.Office.Interop.Excel.Workbook Wb = workbook as Microsoft.Office.Interop.Excel.Workbook;
            if (Wb != null)
            {
                try
                {
                    if (object.ReferenceEquals(m_xlApp.ActiveWorkbook, Wb))
                    {
                        retVal = 1;
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
                catch
                {
                }
            }

            return retVal;
        }


        /// <summary>
        /// check whether auto-recovered file is existed
        /// </summary>
        /// <param name="Wb"></param>
        /// <returns></returns>
        private bool IsAutoRecoveredFileExisted(Microsoft.Office.Interop.Excel._Workbook Wb)
        {
            // Returns true only when AutoRecover is on for the workbook,
            // _fileUtil.IsWorkSiteDocument rejects it, the KeepUnsavedChanges option is 1, and the
            // AutoRecover folder holds a "~ar*.xar" file. A saved workbook also needs a subfolder
            // whose name starts with its encoded name.
            if (Wb == null || !Wb.EnableAutoRecover)
            {
                //when AutoRecover is disabled, no auto-recovered file will be generated.
                return false;
            }

            if (_fileUtil.IsWorkSiteDocument(GetCustomFullName(Wb)))
            {
                return false;
            }

            /*When AutoRecover is enabled, Excel does create a .xar folder in the AutoRecover directory, 
             For Example, test2%20-%20Copy.xar, but does NOT keep a copy of the Unsaved file.
             When Excel crashes, the folder does not show up in the App Data directory, and no~ar*.xar file is in the folder, 
             so the PreserveSaveAsFileName does not work well.
             Instead, if AutoRecover is enabled, the content of a unsaved file always stays in a folder whose name is formatted in FILENAME.xar and starts up with "~ar" format, such as ~ar123.tmp
            */
            bool arFolderExisted = false;
            bool tmpFileExisted = false;
            string autoRecoverPath = null;
            bool keepUnsavedChanges = false;

            // The key path uses Excel's version string. For example, Version "14.0" gives
            // Software\Microsoft\Office\14.0\Excel\Options\ under HKEY_CURRENT_USER.
            string keyrootPath = @"Software\Microsoft\Office\" + m_xlApp.Version + @"\Excel\Options\";
            using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyrootPath, false))
            {
                if (regKey != null)
                {
                    // A missing value defaults to 1, so the option counts as on unless it is
                    // stored with another value. Convert.ChangeType accepts a DWORD or a numeric
                    // string.
                    object val = regKey.GetValue("KeepUnsavedChanges", 1);
                    if (val != null)
                    {
                        if ((int)Convert.ChangeType(val, typeof(int)) == 1)
                        {
                            keepUnsavedChanges = true; //has no effect if AutoRecover is disabled.
                        }
                    }
                    
                    if (keepUnsavedChanges)
                    {
                        // Read only when the option is on. A missing or non-string value leaves
                        // the path null, which triggers the default below.
                        autoRecoverPath = regKey.GetValue("AutoRecoverPath") as string;
                    }
                }
            }

            if (!keepUnsavedChanges)
            {
                //When AutoRecover is enabled, but you unselect the Keep the last 'savedversion of this workbook' RadioButton, Excel will not generate the "~ar*.xar" folders
                return false;
            }

            if (string.IsNullOrEmpty(autoRecoverPath))
            {
                // The fallback folder is the roaming application data folder followed by
                // Microsoft\Excel\.
                autoRecoverPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Excel\");
            }
            if (Directory.Exists(autoRecoverPath))
            {
                DirectoryInfo autoRecoverDir = new DirectoryInfo(autoRecoverPath);

                //search *.xar folders
                if (!string.IsNullOrEmpty(Wb.Path))
                {
                    // Spaces become %20 to match the folder naming, so "test2 - Copy.xlsx" is
                    // searched as a folder prefix "test2%20-%20Copy". This check runs only for a
                    // workbook that has been saved.
                    string fileName = Path.GetFileNameWithoutExtension(Wb.Name).Replace(" ", "%20");
                    foreach (System.IO.DirectoryInfo dir in autoRecoverDir.EnumerateDirectories())
                    {
                        if (dir.Name.StartsWith(fileName))
                        {
                            arFolderExisted = true;
                            break;
                        }
                    }
                }

                //search ~ar* files
                foreach (System.IO.FileInfo file in autoRecoverDir.EnumerateFiles())
                {
                    // The name prefix check and the ".xar" extension check are both
                    // case-sensitive.
                    if (file.Name.StartsWith("~ar") && file.Extension == ".xar")
                    {
                        tmpFileExisted = true;
                        break;
                    }
                }
            }
            
            // An unsaved workbook, with an empty Path, needs only the "~ar" file. A saved workbook
            // needs both the matching folder and the "~ar" file.
            if (string.IsNullOrEmpty(Wb.Path) & tmpFileExisted)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(Wb.Path) & arFolderExisted & tmpFileExisted)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Each early return leaves CancelDefault and handled untouched, so Excel saves normally.
        /// This happens in protected view, with no workbook open, when embedded, in passive mode,
        /// or with a FAKE connection. Exceptions are swallowed with the same effect.
        /// </summary>
        void OnFileSave(ref bool CancelDefault, ref bool handled)
        {
            try
            {
                if (IsProtectedViewActivated())
                {
                    return;
                }
                if (m_xlApp.Workbooks.Count == 0)
                {
                    return;
                }

                if (IsOperatingInsideOtherContainer(m_xlApp.ActiveWorkbook)) {
                    return;
				}

                if (_miscUtils.IsPassiveMode())
                {
                    return;
                }
                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.FAKE)
                {
                    return;
                }

                // A never-saved workbook has an empty Path and goes through the new-document path.
                // A read-only one goes through SaveLocalToWorkSite. Any other workbook is left to
                // Excel's own save.
                if (string.IsNullOrEmpty(m_xlApp.ActiveWorkbook.Path))
                {
                    SaveBlankToWorkSite(m_xlApp.ActiveWorkbook, ref CancelDefault, ref handled);
                }
                else if (m_xlApp.ActiveWorkbook.ReadOnly)
                {
                    SaveLocalToWorkSite(m_xlApp.ActiveWorkbook, ref CancelDefault, ref handled);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Save a blank newly created doc to worksite if user is working online
        /// </summary>
        protected bool SaveBlankToWorkSite(Microsoft.Office.Interop.Excel.Workbook document, ref bool CancelDefault, ref bool handled)
        {
            // Both flags start as true, so an exception caught below leaves Excel's own save
            // cancelled and the event marked handled.
            handled = true;

            CancelDefault = true; //always set to true to cancel system default saving for xl, handled judges the actual behavior
            try
            {
                // Connects before the mode is read. Any mode other than ONLINE hands the save back
                // to Excel by clearing both flags.
                _wsCmdMgr.SnapConnect(false);

                EnumApplicationMode mode = _wsCmdMgr.GetConnectionMode();
                
                if (mode != EnumApplicationMode.ONLINE)
                {
                    CancelDefault = false;
                    handled = false;
                    return false;
                }

                //save new document to the local cache and check it in to WorkSite
                    WSFile wsFile = new WSFile();
                    wsFile.FullName = document.FullName;
                    wsFile.Object = document;
                    IWSCheckinDocument checkinDocument = null;
                    int fileFormat = -1;
                WSFile destFile = new WSFile();
                    bool bShowAttributeDialog = false;

                // Fills checkinDocument, fileFormat, destFile and bShowAttributeDialog. If no
                // location dialog is needed, or an attribute dialog is requested, handled becomes
                // false, and CancelDefault stays true only in the attribute-dialog case.
                bool needShowFileLocationDialog = _wsCmdMgr.GetFilePathForNewDocument(wsFile, ref checkinDocument, ref fileFormat, ref destFile, ref bShowAttributeDialog);
                    wsFile.Object = null;

                if (!needShowFileLocationDialog || bShowAttributeDialog)
                    {
                    handled = false;
                    CancelDefault = bShowAttributeDialog ? true : false;
                    return false;
                }
                
                // The Excel save format is derived from the chosen fileFormat and the document's
                // native type. The same value drives the non-native prompt and SaveAs.
                int NameIndex = GetExcelWorkBookSaveFormat(fileFormat, checkinDocument.NativeFileType);
                // A cancel at either prompt returns with both flags still true, so neither Excel
                // nor this method saves the workbook.
                if (this.CancelNoneNativeFileTypeSave(NameIndex, destFile.Name))
                {
                    return false;
                }

                bool canSave = this.SaveDocumentAs(document, destFile.FullName, NameIndex);
                wsFile.Object = null;
                if (!canSave)
                {
                    return false;
                }
                bShowAttributeDialog = false;

                IWSCheckinDocument2 checkinDocument2 = checkinDocument as IWSCheckinDocument2;
                // Check-in runs only after the local save succeeded. On failure the auxiliary
                // files for destFile are deleted and a fixed message is shown.
                bool bCheckInRet = checkinDocument2.CheckinNewDocument(ref bShowAttributeDialog);
                if (!bCheckInRet)
                {
                    _miscUtils.DeleteWorkSiteAuxiliarFiles(destFile.FullName);
                    MessageBox.Show("Document cannot be saved to WorkSite this time. If problem persists, please report the issue to helpdesk.", LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;

                }
                // After a successful check-in, destFile becomes the active file. The caption is
                // refreshed for the active workbook through the null argument, and the UI update
                // starts. The status flag is then cleared and the document's cache is copied into
                // the global cache.
                checkinDocument.ActiveFile = destFile;
                UpdateWindowCaption(null);

                // Update commandbars
                _wsCmdMgr.OnStartUpdateUI();

                checkinDocument.StatusChanged = false;
                _wsCmdMgr.UpdateGlobalCache(checkinDocument.WSCache);
	    
                return true;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.INFRA_LOG_ERROR, e);
            }
           return false;
        }
    }

    
}
