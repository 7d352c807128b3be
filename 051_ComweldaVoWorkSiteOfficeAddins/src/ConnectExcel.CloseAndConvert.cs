/*
 * Closes Excel workbooks that belong to a document server session and asks the user whether to
 * save unsaved changes. Depending on the answer and the workbook's state, the save becomes a
 * local-to-server save, a new document, a new version or a plain save. Each close entry point
 * first refreshes the connection with SnapConnect(false) and clears handled when not Online, so
 * the caller falls back to its own handling. CancelClose and handled are the ref and out results
 * passed back to the close event. SaveDocumentAs does the actual save or save-as and reports
 * failures to the user as a false result; OnPostActionConvert and ProcessFiles handle a version
 * save after conversion and closing a workbook during shutdown.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using Office = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System.Security.Permissions;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Options;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectExcel
    {
        internal virtual void CloseReadonlyDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            // With no unsaved changes nothing is lost, so the method returns without contacting
            // the server or prompting, and leaves both flags as the caller set them.
            if (Doc.Saved == true)
                return;

            // close readonly document won't succeed if no connection to server
            // set UserIdle to false to remind server of connection problem.
            _wsCmdMgr.SnapConnect(false);

            EnumApplicationMode iManState = _wsCmdMgr.GetConnectionMode();
            // When offline, handled=false tells the caller this close was not taken over here.
            if (iManState != EnumApplicationMode.Online)
            {
                handled = false;
                return;
            }

            DialogResult nResult;
            string sAutoRecovered = null;
            // The auto-recovery text is passed to the prompt only when auto-recovery is on;
            // otherwise it stays null.
            if (IsAutoRecoveryTurnedOn()) sAutoRecovered = LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY;

            nResult = _miscUtils.WantToSaveThis(Doc.Name, sAutoRecovered);

            if (nResult == DialogResult.Cancel)
            {
                // Cancel keeps the workbook open.
                CancelClose = true;
                return;
            }
            else if (nResult == DialogResult.No)
            {
                // Marking the workbook Saved stops Excel from asking about the changes again while
                // the close goes ahead.
                Doc.Saved = true;
                return;
            }
            else if (nResult == DialogResult.Yes || nResult == DialogResult.OK)
            {
                bool bAlreadyEnabled = false;
                // If the save fails, the close is cancelled so the unsaved work stays open;
                // handled comes from the save call.
                if (!SaveLocalToWorkSite(Doc as Excel.Workbook, out bAlreadyEnabled, out handled))
                {
                    CancelClose = true;
                    return;
                }

                // The server is asked to close only after a successful save; any other dialog
                // result falls through without a close request.
                _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
            }
        }

        internal virtual void CloseWorkSiteDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            // close readonly document won't succeed if no connection to server
            // set UserIdle to false to remind server of connection problem.
            _wsCmdMgr.SnapConnect(false);

            EnumApplicationMode iManState = _wsCmdMgr.GetConnectionMode();
            if (iManState != EnumApplicationMode.Online)
            {
                handled = false;
                return;
            }

            // Only unsaved workbooks are prompted, and that prompt may set CancelClose.
            if (Doc.Saved == false)
            {
                CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);
            }
            // CancelClose may already be true on entry; either way no close request is sent.
            if (CancelClose)
            {
                return;
            }

            _wsCmdMgr.RequestClose(Doc.FullName, Doc.ReadOnly, false, false, false);
        }

        internal virtual void CloseModifiedWorkSiteDocument(Excel._Workbook Doc, ref bool CancelClose, ref bool handled)
        {
            DialogResult nResult;
            string sAutoRecovered = null;
            if (IsAutoRecoveryTurnedOn()) sAutoRecovered = LocalizableResources.IDS_MSG_PROMPT_AUTORECOVERY;

            nResult = _miscUtils.WantToSaveThis(Doc.Name, sAutoRecovered);

            if (nResult == DialogResult.Cancel)
            {
                CancelClose = true;
                return;
            }
            else if (nResult == DialogResult.No)
            {
                Doc.Saved = true;
                return;
            }
            else if (nResult == DialogResult.Yes || nResult == DialogResult.OK)
            {
                // A read-only workbook is saved as a new document rather than in place.
                if (Doc.ReadOnly)
                {
                    bool bAlreadyEnabled = false;
                    if (!SaveWorkSiteAsNewDocument(Doc as Excel.Workbook, out bAlreadyEnabled, out handled))
                    {
                        CancelClose = true;
                    }
                }
                else if (_miscUtils.GetPreserveOldVersionInfo() == (int)EnumPreserveOldVersion.PreserveAll &&
                    !_miscUtils.IsNewVersionFlagOff(Doc.FullName))
                {
                    // A new version is made only when the setting is PreserveAll and the
                    // per-document new-version flag is not off; all other writable cases use a
                    // plain Save.
                    bool bAlreadyEnabled = false;
                    if (!SaveWorkSiteAsNewVersion(Doc as Excel.Workbook, out bAlreadyEnabled, out handled))
                    {
                        CancelClose = true;
                    }
                }
                else
                {
                    Doc.Save();
                }
            }
        }

        /// <summary>
        /// Returns true only when the save or save-as finished without an exception; every failure
        /// shows a message and returns false.
        /// </summary>
        internal virtual bool SaveDocumentAs(Excel.Workbook document, string NewFileName, int fileFormat)
        {
            var result = false;

            object fSubmit = false;
            object fsFileName = NewFileName;
            object varFileFormat = fileFormat;

            try
            {
                // The original path is kept because FullName changes to the new name after SaveAs,
                // and the old file is checked afterwards.
                string strLongPath = document.FullName;

                // The case-insensitive match on the same path uses Save instead of a SaveAs onto
                // itself.
                if (String.Compare(document.FullName, NewFileName, true) == 0)
                {
                    document.Save();
                }
                else
                {
                    // The access mode is left unchanged, and fSubmit fills the AddToMru slot, so
                    // the file is not added to the recent list.
                    document.SaveAs(NewFileName, varFileFormat, missing, missing, missing, missing,
                                Excel.XlSaveAsAccessMode.xlNoChange, missing, fSubmit, missing, missing, missing);

                    LogHelper.Debug(string.Format("new file size: {0}", _miscUtils.GetFileSize(NewFileName)));

                    // A lock still held on the old file is only logged, and the result is still
                    // true.
                    if (_fileUtil.IsFileInUse(strLongPath))
                    {
                        LogHelper.Debug(string.Format("*** document {0} is not released by Excel after save as.", strLongPath));
                    }
                }

                result = true;
            }
            catch (COMException ex)
            {
                LogHelper.PublishException(ExceptionType.Debug, ex, string.Empty);

                // excel return this error while user interupt saveas by click Cancel on export to PDF dialog
                if (ex.ErrorCode == ERR_EXCEL_SAVE_FAILED_OR_CANCELLED)
                {
                    // Only a warning is shown here, and the result stays false.
                    MessageBox.Show(LocalizableResources.IDS_SAVEAS_COMMAND_FAILED, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    //DO NOT RE_THROW THE EXCEPTION IN THIS CASE
                    //just return false and let caller taking cleaning up actions
                }
                else
                {
                    using (new EnableThemingInScope(true))
                    {
                        // %1 in the message is replaced with the target path.
                        string message = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                        WSMessageBox.Show(message, ex.GetType().ToString() + Environment.NewLine + ex.Message,
                            ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Debug, ex, string.Empty);

                using (new EnableThemingInScope(true))
                {
                    string message = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    WSMessageBox.Show(message, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            return result;
        }

        internal virtual void OnPostActionConvert()
        {
            try
            {
                // An exception, for example with no active workbook, is swallowed, and the save
                // result is ignored.
                if (_fileUtil.IsWorkSiteDocument(m_xlApp.ActiveWorkbook.FullName) &&
                    _miscUtils.GetPreserveOldVersionInfo() == (int)EnumPreserveOldVersion.PreserveAll &&
                    !_miscUtils.IsNewVersionFlagOff(m_xlApp.ActiveWorkbook.FullName))
                {
                    // The starting values are overwritten by the out parameters.
                    bool bAlreadyEnabled = true, bHandled = true;
                    SaveWorkSiteAsNewVersion(m_xlApp.ActiveWorkbook, out bAlreadyEnabled, out bHandled);
                }
            }
            catch // don't throw if exception happens
            {
            }
        }

        /// <summary>
        /// Wraps a workbook so it can be passed by ref to ProcessFiles.
        /// </summary>
        private struct tagProcessFiles
        {
            public Microsoft.Office.Interop.Excel.Workbook objWorkbook;
        }

        private void ProcessFiles(ref tagProcessFiles pt)
        {
            // The flag is set before Close and cleared after the release, so it is true only while
            // this workbook is being closed and released here.
            m_CloseFromShutDown = true;
            // Passing Missing for every argument leaves save-changes, file name and routing to
            // Excel's defaults.
            pt.objWorkbook.Close(missing, missing, missing);
            RecursiveComRelease(pt.objWorkbook);
            m_CloseFromShutDown = false;
        }
    }
}
