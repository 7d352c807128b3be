using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WSExpressSearch
{
    /// <summary>
    /// Object that simply returns the foreground window.
    /// This is used in place of "IWin32Window win = null" because older versions
    /// of the .NET Framework treat that a bit wierd: they correctly display a dialog,
    /// but if you cancel the dialog, the app exits because they pick up the invisible
    /// parent window that's stuck behind our dialog.
    /// </summary>
    public class ForegroundWindow : IWin32Window
    {
        #region " Constructor stuff "
        /// <summary>
        /// Returns the foreground window.
        /// </summary>
        static ForegroundWindow _window = new ForegroundWindow();

        /// <summary>
        /// Constructor.
        /// </summary>
        ForegroundWindow() { }

        /// <summary>
        /// Gets a singleton instance of this object.
        /// </summary>
        public static IWin32Window Instance { get { return _window; } }
        #endregion

        #region IWin32Window interface
        //Returns the current foreground window.
        IntPtr IWin32Window.Handle { get { return GetForegroundWindow(); } }

        /// <summary>
        /// Read on every Handle access, so the owner is whichever window is in front when a dialog
        /// opens, not when the singleton was made.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();
        #endregion
    }
}
