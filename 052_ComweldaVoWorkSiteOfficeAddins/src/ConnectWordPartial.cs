/*
 * Word add-in handlers that save an open document under a new path and format, and that save a
 * converted WorkSite document as a new version. SaveDocumentAs updates links when the target path
 * changes and may convert the document to the current format first. It then calls Word's SaveAs
 * and reports any failure in a message box, never by throwing. OnPostActionConvert runs after a
 * conversion and delegates to SaveWorkSiteAsNewVersion only when three option and document checks
 * all pass.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.CSharp.RuntimeBinder;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : DWordApplicationEvents, IDisposable
    {
        #region methods

        /// <summary>
        /// Returns true only when every step through the save completes; each exception path leaves
        /// the result false.
        /// </summary>
        internal virtual bool SaveDocumentAs(Document document, string NewFileName, int fileFormat)
        {
            bool bRetVal = false;
            object oFalse = false;
            object fileName = NewFileName;
            object format = fileFormat;

            try
            {
                // Captured before SaveAs, because a successful save changes the document's
                // FullName to the new path.
                string oldFullName = document.FullName;
                //Update LinkIn and LinkTo if save into a new file
                if (string.Compare(oldFullName, NewFileName, true) != 0)
                    UpdateLinks(document.FullName.ToString(), Com.weldaVo.WorkSiteAddinInterfaces.EnumUpdateFrom.SAVEAS);

                //only needed under WOSO. but no harm if the user has office 2007
                string maintain2003Compatibility = _miscUtils.GetOptionValue("INTEGRATION",
                                              "MaintainCompatibilityWith97And2003", null);
                if (!string.IsNullOrEmpty(maintain2003Compatibility))
                {
                    // Conversion happens only when the option is exactly zero and the chosen
                    // format code passes FileFormatCodeIs2007In2007; an empty or missing option
                    // skips it. Text that is not a number makes ToInt32 throw, which the general
                    // catch handles.
                    if ((Convert.ToInt32(maintain2003Compatibility) == 0) && FileFormatCodeIs2007In2007(fileFormat))
                    {
                        document.Convert();
                    }
                }
    
                // Only the file name, the format and the fifth argument (AddToRecentFiles, set to
                // false) are supplied; all other SaveAs arguments use the missing value.
                document.SaveAs(ref fileName, ref format, ref missing, ref missing,
                                ref oFalse, ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing, ref missing);
                LogHelper.Debug(string.Format("new file size: {0}", _miscUtils.GetFileSize(NewFileName)));
                // Only a diagnostic: a lock still held on the old file is logged and does not
                // change the result.
                if (_fileUtil.IsFileInUse(oldFullName))
                {
                    LogHelper.Debug(string.Format("*** document {0} is not released by Word after save as.", oldFullName));
                }
                bRetVal = true;
            }
            catch (COMException ex)
            {
                LogHelper.PublishException(ExceptionType.FILE, ex, string.Empty);
                // Errors with this code get a short warning; any other COM error shows the
                // localized message with the new path in place of %1, followed by the full
                // exception text.
                if (ex.ErrorCode == ERR_COMMAND_FAILED)
                {   // 0x800A1066 
                    MessageBox.Show(LocalizableResources.IDS_SAVEAS_COMMAND_FAILED,
                            LocalizableResources._WORKSITE,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    using (EnableThemingInScope enableTheming = new EnableThemingInScope(true))
                    {
                        string error = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                        MessageBox.Show(error + System.Environment.NewLine + ex.ToString(), LocalizableResources._WORKSITE,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.FILE, ex, string.Empty);
                using (EnableThemingInScope enableTheming = new EnableThemingInScope(true))
                {
                    string error = LocalizableResources.ERROR_DOCSAVEAS.Replace("%1", NewFileName);
                    // Non-COM failures show the exception type and message, with the complete
                    // stack trace as a separate argument.
                    WSMessageBox.Show(error, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }

            }

            return bRetVal;
        }


        internal virtual void OnPostActionConvert()
        {
            try
            {

                // All three conditions must hold: the active document is a WorkSite document, the
                // preserve-old-version option equals 1, and its new-version flag is not off.
                if (_fileUtil.IsWorkSiteDocument(m_wdApp.ActiveDocument.FullName) && _miscUtils.GetPreserveOldVersionInfo() == 1 && !_miscUtils.IsNewVersionFlagOff(m_wdApp.ActiveDocument.FullName))
                {
                    // Both flags are passed by reference and start as true;
                    // SaveWorkSiteAsNewVersion may change them.
                    Boolean SaveAsDesktop = true;
                    Boolean OpenVersion = true;
                    SaveWorkSiteAsNewVersion(m_wdApp.ActiveDocument, ref SaveAsDesktop, ref OpenVersion);
                }
            }
            catch
            {
                // do nothing here, we cannot cancel the operation
            }
        }

        #endregion methods
    }
}
