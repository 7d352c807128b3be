using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;

namespace Jaldenex.Worksite.Search
{
    /// <summary>
    /// Class to handle error
    /// </summary>
    public class ErrorHandling
    {
        #region Get Desk top windows handle
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetDesktopWindow();
        #endregion

        /// <summary>
        /// Displays the error
        /// </summary>
        /// <param name="exceptionToReport">Exception information</param>
        static public void ReportError(System.Exception exceptionToReport)
        {
            try
            {
                string strMessage1 = "";

                StackTrace trace = new StackTrace();

                strMessage1 = exceptionToReport.Message + System.Environment.NewLine;
                // TargetSite is null for exceptions that were never thrown. The resulting failure
                // falls to the catch, which shows the generic message instead.
                strMessage1 = strMessage1 + "call: " + exceptionToReport.TargetSite.DeclaringType.Name + "." + exceptionToReport.TargetSite.Name + System.Environment.NewLine;
                // Frame 1 is the method that called ReportError. Frame 0 is ReportError itself.
                strMessage1 = strMessage1 + "in: [" + trace.GetFrame(1).GetMethod().DeclaringType.Name + "][" + trace.GetFrame(1).GetMethod().Name + "]";

                MessageBox.Show(strMessage1,
                        Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_MSGBOX_CAPTION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                MessageBox.Show(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_ERROR_HANDLING_EXCEPTION,
                                   Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_MSGBOX_CAPTION,
                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Displays the error
        /// </summary>
        /// <param name="exceptionToReport">Exception information</param>
        static public void ReportError(System.Runtime.InteropServices.COMException exceptionToReport)
        {
            try
            {
                string strMessage1 = "";

                StackTrace trace = new StackTrace();

                strMessage1 = exceptionToReport.Message + System.Environment.NewLine;
                // ErrorCode is the HRESULT carried by the COM exception, printed as a signed
                // decimal.
                strMessage1 = strMessage1 + "number: " + exceptionToReport.ErrorCode.ToString() + System.Environment.NewLine;
                strMessage1 = strMessage1 + "call: " + exceptionToReport.TargetSite.DeclaringType.Name + "." + exceptionToReport.TargetSite.Name + System.Environment.NewLine;
                strMessage1 = strMessage1 + "in: [" + trace.GetFrame(1).GetMethod().DeclaringType.Name + "][" + trace.GetFrame(1).GetMethod().Name + "]";

                MessageBox.Show(strMessage1,
                        Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_MSGBOX_CAPTION,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                MessageBox.Show(Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_ERROR_HANDLING_EXCEPTION,
                                   Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_MSGBOX_CAPTION,
                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Display as error message
        /// </summary>
        /// <param name="parentWindow">The parent window for this modal MessageBox object -- not used in Integration Dialogs version</param>
        /// <param name="message">The Message to be displayed</param>
        public static void DisplayError(IntPtr parentWindow, string message)
        {
            DisplayMessage(parentWindow, message, string.Empty, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Display as error message
        /// </summary>
        /// <param name="parentWindow"> The parent window for this modal MessageBox object -- not used in Integration Dialogs version</param> 
        /// <param name="message">The Message to be displayed</param>
        /// <param name="details">More details about the error</param>
        public static void DisplayError(IntPtr parentWindow, string message, string details)
        {
            DisplayMessage(parentWindow, message, details, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Display as Warning message
        /// </summary>
        /// <param name="parentWindow"> The parent window for this modal MessageBox object -- not used in Integration Dialogs version</param> 
        /// <param name="message">The Message to be displayed</param>
        public static void DisplayWarning(IntPtr parentWindow, string message)
        {
            DisplayMessage(parentWindow, message, string.Empty, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Display as Warning message
        /// </summary>
        /// <param name="parentWindow"> The parent window for this modal MessageBox object -- not used in Integration Dialogs version</param> 
        /// <param name="message">The Message to be displayed</param>
        /// <param name="details">More details about the warning</param>
        public static void DisplayWarning(IntPtr parentWindow, string message, string details)
        {
            DisplayMessage(parentWindow, message, details, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Display error message using weldaVo Message Dialog
        /// </summary>
        /// <param name="parentWindow"> The parent window for this modal MessageBox object -- not used in Integration Dialogs version</param> 
        /// <param name="message">The Message to be displayed</param>
        /// <param name="details">More details about the error</param>
        /// <param name="icon">The Icon to be displayed with message</param>
        static void DisplayMessage(IntPtr parentWindow, string message, string details, MessageBoxIcon icon)
        {
            try
            {
                MessageDlgClass msgDlg = new MessageDlgClass();
                msgDlg.Caption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_MSGBOX_CAPTION;                 
                msgDlg.Icon = icon == MessageBoxIcon.Warning ? Com.Jaldenex.Worksite.iManExt.MessageDlgIcon.iMWARNING : Com.Jaldenex.Worksite.iManExt.MessageDlgIcon.iMERROR;
                msgDlg.Message = message;

                // Only an exact empty string hides the details. A null details value still adds
                // the more button.
                if (details == string.Empty)
                    msgDlg.Buttons = Com.Jaldenex.Worksite.iManExt.MessageDlgButton.iMOK;
                else
                {
                    msgDlg.Buttons = Com.Jaldenex.Worksite.iManExt.MessageDlgButton.iMOK | Com.Jaldenex.Worksite.iManExt.MessageDlgButton.iMDISPLAYMOREBUTTON;
                    msgDlg.Details = details;
                }
                // With no owner window, the desktop window becomes the parent. The handle is
                // narrowed with ToInt32, which throws on a 64-bit handle above the 32-bit range.
                msgDlg.Show(parentWindow == IntPtr.Zero ? GetDesktopWindow().ToInt32() : parentWindow.ToInt32());
            }
            catch
            {
            }
        }

    }
}
