using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Lorrono.weldaVo.WorkSite.Windows.Common;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class ErrorHandling
    {
        #region Import
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern System.IntPtr GetDesktopWindow();
        #endregion

        #region Exception Handling
        /// <summary>
        /// Report a C# exception to the User.
        /// </summary>
        ///<param name="exceptionToReport">C# exception to report</param>
        static public void ReportError(System.Exception exceptionToReport)
        {
            try
            {
                string strMessage;

                // Captured here so the report can name the caller of this method.
                System.Diagnostics.StackTrace myStackTrace = new System.Diagnostics.StackTrace();

                strMessage = exceptionToReport.Message + System.Environment.NewLine;
                // TargetSite is null when the exception was never thrown, and the resulting
                // NullReferenceException sends control to the generic message in the catch block.
                strMessage += "call: " + exceptionToReport.TargetSite.DeclaringType.Name + "." + exceptionToReport.TargetSite.Name + System.Environment.NewLine;
                // Frame 0 is this method, so frame 1 names the method that called ReportError, not
                // the one that threw.
                strMessage += "in: [" + myStackTrace.GetFrame(1).GetMethod().DeclaringType.Name + "]" + "[" + myStackTrace.GetFrame(1).GetMethod().Name + "]";

                MessageBox.Show(strMessage, WSSearchCommonLocalizableResources.IDS_MSGBOX_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                // Used when the detailed message cannot be built, so the user still sees that an
                // error occurred.
                MessageBox.Show(WSSearchCommonLocalizableResources.IDS_ERROR_HANDLING_EXCEPTION, WSSearchCommonLocalizableResources.IDS_MSGBOX_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Report a COM (Interop) exception to the User.
        /// </summary>
        ///<param name="exceptionToReport">COM exception to report</param>
        static public void ReportError(System.Runtime.InteropServices.COMException exceptionToReport)
        {
            try
            {
                string strMessage;

                System.Diagnostics.StackTrace myStackTrace = new System.Diagnostics.StackTrace();

                strMessage = exceptionToReport.Message + System.Environment.NewLine;
                // ErrorCode is the HRESULT, written in decimal; failure codes come out negative.
                strMessage += "number: " + exceptionToReport.ErrorCode.ToString() + System.Environment.NewLine;
                // TargetSite can be null here as well, in which case the catch block shows the
                // generic message instead.
                strMessage += "call: " + exceptionToReport.TargetSite.DeclaringType.Name + "." + exceptionToReport.TargetSite.Name + System.Environment.NewLine;
                // Frame 1 is the caller of this ReportError overload.
                strMessage += "in: [" + myStackTrace.GetFrame(1).GetMethod().DeclaringType.Name + "][" + myStackTrace.GetFrame(1).GetMethod().Name + "]";

                MessageBox.Show(strMessage, WSSearchCommonLocalizableResources.IDS_MSGBOX_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                MessageBox.Show(WSSearchCommonLocalizableResources.IDS_ERROR_HANDLING_EXCEPTION, WSSearchCommonLocalizableResources.IDS_MSGBOX_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Display an error message.
        /// </summary>
        ///<param name="parentWindow">Parent window for the dialog.</param>
        ///<param name="message">Error message</param>
        static public void DisplayError(System.IntPtr parentWindow, string message)
        {
            // An empty details string makes the dialog show only an OK button.
            DisplayMessage(parentWindow, message, string.Empty, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Display an error message.
        /// </summary>
        ///<param name="parentWindow">Parent window for the dialog.</param>
        ///<param name="message">Error message</param>
        ///<param name="details">Details</param>
        static public void DisplayError(System.IntPtr parentWindow, string message, string details)
        {
            DisplayMessage(parentWindow, message, details, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Display a warning message.
        /// </summary>
        ///<param name="parentWindow">Parent window for the dialog.</param>
        ///<param name="message">Warning message</param>
        static public void DisplayWarning(System.IntPtr parentWindow, string message)
        {
            DisplayMessage(parentWindow, message, string.Empty, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Display a warning message.
        /// </summary>
        ///<param name="parentWindow">Parent window for the dialog.</param>
        ///<param name="message">Warning message</param>
        ///<param name="details">Details</param>
        static public void DisplayWarning(System.IntPtr parentWindow, string message, string details)
        {
            DisplayMessage(parentWindow, message, details, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Display an error or warning message.
        /// </summary>
        ///<param name="parentWindow">Parent window for the dialog.</param>
        ///<param name="message">Message</param>
        ///<param name="details">Details (optional)</param>
        ///<param name="icon">tells you whether to display an error or warning</param>
        private static void DisplayMessage(IntPtr parentWindow, string message, string details, MessageBoxIcon icon)
        {
            try
            {
                Com.Jaldenex.Worksite.iManExt.MessageDlgClass msgBox = new Com.Jaldenex.Worksite.iManExt.MessageDlgClass();
                msgBox.Caption = WSSearchCommonLocalizableResources.IDS_MSGBOX_CAPTION;
                // Every icon other than Warning, including Information, is shown as Error.
                msgBox.Icon = icon == MessageBoxIcon.Warning ? Com.Jaldenex.Worksite.iManExt.MessageDlgIcon.Warning : Com.Jaldenex.Worksite.iManExt.MessageDlgIcon.Error;
                msgBox.Message = message;
                // Only an exact empty string hides the Details button; a null details value takes
                // the else branch and is assigned to Details.
                if (details == string.Empty)
                {
                    msgBox.Buttons = Com.Jaldenex.Worksite.iManExt.MessageDlgButton.Ok;
                }
                else
                {
                    msgBox.Buttons = Com.Jaldenex.Worksite.iManExt.MessageDlgButton.Details | Com.Jaldenex.Worksite.iManExt.MessageDlgButton.Ok;
                    msgBox.Details = details;
                }
                // A zero handle is replaced by the desktop window so the dialog always has an
                // owner. ToInt32 throws OverflowException on 64-bit if the handle does not fit in
                // 32 bits, and the empty catch then hides it.
                msgBox.Show(parentWindow == IntPtr.Zero ? GetDesktopWindow().ToInt32() : parentWindow.ToInt32());
            }
            catch { }
        }


        #endregion
    }
}
