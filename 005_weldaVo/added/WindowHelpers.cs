// Window helpers the add-in's files name: WindowWrapper (an HWND as a dialog owner)
// and Handles.WindowHandling (the active window of this thread).
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>A native window handle as the owner of a .NET dialog or message box.</summary>
    public class WindowWrapper : IWin32Window
    {
        private readonly IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}

namespace weldaVo.Worksite.Common.EmailAssist.Handles
{
    public static class WindowHandling
    {
        /// <summary>The active window of the calling thread (that of the active form when no native call is possible).</summary>
        public static IntPtr GetActiveWindow()
        {
            try
            {
                return NativeGetActiveWindow();
            }
            catch (Exception)
            {
                Form f = Form.ActiveForm;
                return f != null ? f.Handle : IntPtr.Zero;
            }
        }

        [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
        private static extern IntPtr NativeGetActiveWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(int hWnd, System.Text.StringBuilder lpString, int nMaxCount);
    }
}
