/*
 * Handles closing, saving-as and post-convert saving of Excel workbooks that WorkSite manages.
 * When a modified workbook closes, the user's answer to a save prompt decides whether to cancel,
 * discard, or save. A save goes to a new document if the workbook is read-only, to a new version
 * when old-version preservation applies, or in place otherwise. SaveDocumentAs writes a workbook
 * to a path and reports failures in dialogs instead of throwing. OnPostActionConvert saves the
 * active workbook as a new version after a convert step.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;


using Microsoft.Office.Interop.Excel;
using iManExt.WorkSite.Interop;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel : IExcelAppEvents14, System.IDisposable
    {
        /// <summary>
        /// CancelClose and handled are ref flags owned by the caller. CancelClose is set true when
        /// the user cancels or a WorkSite save fails, which keeps the workbook open.
        /// </summary>
        internal virtual void CloseModifiedWorkSiteDocument(_Workbook Doc, ref bool CancelClose, ref bool handled)
        {

            // The auto-recovery note is passed to the prompt only when auto recovery is on;
            // otherwise the extra text is null.
            DialogResult result = _miscUtils.WantToSaveThis(Doc.Name,
                IsAutoRecoveryTurnedOn() ? WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY : (string)null);

            if (result == DialogResult.Cancel)
            {
                CancelClose = true;
                return;
            }
            else if (result == DialogResult.No)
            {
                // Marking the workbook saved drops the changes so Excel closes it without asking
                // again.
                Doc.Saved = true;
                return;
            }
            else if (result == DialogResult.Yes || result == DialogResult.OK)
            {
                // A read-only workbook can't be saved in place, so its changes go to a new
                // WorkSite document.
                if (Doc.ReadOnly)
                {
                    bool checkInChanges = false;
                    if (!SaveWorkSiteAsNewDocument(Doc as Workbook, ref checkInChanges, ref handled))
                    {
                        CancelClose = true;
                        return;
                    }
                }
                else if (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(Doc.FullName))
                {
                    // This path is taken when the preservation setting is 1 and the new-version
                    // flag isn't off for this file, so the edits become a new version instead of
                    // overwriting.
                    bool checkInChanges = false;
                    if (!SaveWorkSiteAsNewVersion(Doc as Workbook, ref checkInChanges, ref handled))
                    {
                        CancelClose = true;
                        return;
                    }
                }
                else
                    Doc.Save();
            }
        }

        /// <summary>
        /// Returns true only if Save or SaveAs completes. Any exception is logged and shown, then
        /// false is returned.
        /// </summary>
        internal virtual bool SaveDocumentAs(Microsoft.Office.Interop.Excel.Workbook document, string NewFileName, int fileFormat)
        {
            bool bReturn = false;
            // This false is passed in SaveAs's AddToMru position, so the new file is not added to
            // Excel's recent list.
            Object saveAsAccessMode = (object)false;
            Object saveFileName = NewFileName;
            Object xlWorkbookType = fileFormat;
            try
            {
                // The old path is read before SaveAs, because FullName reports the new path
                // afterwards.
                string sOldName = document.FullName;

                // the old Client will not have same case, but it is same file.

                if (string.Compare(document.FullName, NewFileName, true) == 0)
                {
                    // The comparison ignores case, so "C:\A.xlsx" and "c:\a.xlsx" take this plain
                    // Save and keep the current format.
                    document.Save();
                }
                else
                {
                    document.SaveAs(
                      (string)saveFileName,
                      xlWorkbookType,
                      missing,
                      missing,
                      missing,
                      missing,
                      Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                      missing,
                      saveAsAccessMode,
                      missing,
                      missing,
                      missing);

                    LogHelper.Debug(string.Format("new file size: {0}", _miscUtils.GetFileSize(NewFileName)));
                    // A lock still held on the old file is only logged, and the method still
                    // returns true.
                    if (_fileUtil.IsFileInUse(sOldName))
                    {
                        LogHelper.Debug(string.Format("*** document {0} is not released by Excel after save as.", sOldName));
                    }
                }

                bReturn = true;
            }
            catch (COMException cr)
            {
                LogHelper.PublishException(ExceptionType.dortaLia, cr, string.Empty);
                // This COM error code gets a short warning. Any other COM error gets a detailed
                // dialog with its type, message and stack trace.
                if (cr.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                {
                    MessageBox.Show(WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_SAVEAS_COMMAND_FAILED,
                        WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    using (new EnableThemingInScope(true))
                    {
                        // The "%1" placeholder in the resource text is replaced by the target
                        // path.
                        string _msg = WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                        WSMessageBox.Show(_msg, cr.GetType().ToString() + Environment.NewLine + cr.Message, ExceptionHelper.GetCompleteStackTrace(cr));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.dortaLia, ex, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    string _msg = WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(_msg, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return bReturn;
        }

        // If we cannot save the document, silient failure.
        internal virtual void OnPostActionConvert()
        {
            try
            {
                // Only workbooks that WorkSite recognises are saved here.
                if (_fileUtil.IsWorkSiteDocument(m_xlApp.ActiveWorkbook.FullName))
                {
                    if (_miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(m_xlApp.ActiveWorkbook.FullName))
                    {
                        // Both flags start true here, unlike in the close path, and the save
                        // result is ignored.
                        bool checkInChanges = true;
                        bool handled = true;
                        SaveWorkSiteAsNewVersion(m_xlApp.ActiveWorkbook, ref checkInChanges, ref handled);
                    }
                }
            }
            catch { }
        }
    }
}
