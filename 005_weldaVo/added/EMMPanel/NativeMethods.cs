// EMMPanel.NativeMethods and EMMPanel.Debug: the Win32 calls the add-in makes on
// Outlook's windows, the shell's autocomplete interfaces, and the shared log under the panel's name.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

namespace EMMPanel
{
    /// <summary>
    /// The add-in's log under the panel's name: EMMPanel.Debug.Log is the shared log (Debug.Log) that Connect sets at
    /// connection and the classes without a log of their own write to.
    /// </summary>
    internal class Debug : weldaVo.Worksite.Common.EmailAssist.Debug
    {
    }

    /// <summary>Raised by a WrapperClass with its Id when the wrapped object closes.</summary>
    public delegate void WrapperClosedDelegate(Guid id);

    internal static class NativeMethods
    {
        internal const int WM_COPYDATA = 0x004A;
        internal const uint MOUSEEVENTF_MOVE = 0x0001;
        internal const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
        internal const uint MOUSEEVENTF_LEFTUP = 0x0004;
        internal const uint MOUSEEVENTF_ABSOLUTE = 0x8000;

        [StructLayout(LayoutKind.Sequential)]
        internal struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        internal static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32.dll")]
        internal static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        internal static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        internal static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        internal static extern bool GetCursorPos(out POINT lpPoint);

        [DllImport("user32.dll")]
        internal static extern IntPtr WindowFromPoint(POINT Point);

        [DllImport("kernel32.dll")]
        internal static extern int GetThreadLocale();

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>The window's rectangle in screen coordinates (empty when the call fails).</summary>
        internal static System.Drawing.Rectangle GetWindowRectange(IntPtr hWnd)
        {
            RECT r;
            if (!GetWindowRect(hWnd, out r))
                return System.Drawing.Rectangle.Empty;
            return System.Drawing.Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
        }

        /// <summary>Top-level windows by class and caption.</summary>
        internal static class EnumDesktopWindows
        {
            private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

            [DllImport("user32.dll")]
            private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            private static extern int GetWindowTextLength(IntPtr hWnd);

            internal static string GetWindowText(IntPtr hWnd)
            {
                int len = GetWindowTextLength(hWnd);
                StringBuilder sb = new StringBuilder(len + 1);
                GetWindowText(hWnd, sb, sb.Capacity);
                return sb.ToString();
            }

            /// <summary>
            /// Handles of the top-level windows of class className whose caption contains caption (every
            /// window of the class when caption is empty).
            /// </summary>
            internal static ArrayList GetDesktopWindowsHandles(string className, string caption, weldaVo.Worksite.Common.EmailAssist.Debug log)
            {
                ArrayList handles = new ArrayList();
                try
                {
                    EnumWindows(delegate (IntPtr hWnd, IntPtr lParam)
                    {
                        StringBuilder cls = new StringBuilder(256);
                        GetClassName(hWnd, cls, cls.Capacity);
                        if (string.Equals(cls.ToString(), className, StringComparison.OrdinalIgnoreCase)
                            && (string.IsNullOrEmpty(caption) || GetWindowText(hWnd).Contains(caption)))
                        {
                            handles.Add(hWnd);
                        }
                        return true;
                    }, IntPtr.Zero);
                }
                catch (Exception e)
                {
                    if (log != null)
                        log.Add(weldaVo.Worksite.Common.EmailAssist.LogType.Error, e.Message, "NativeMethods.GetDesktopWindowsHandles");
                }
                return handles;
            }
        }

        [ComImport]
        [Guid("00bb2762-6a77-11d0-a535-00c04fd7d062")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IAutoComplete
        {
            [PreserveSig]
            int Init(HandleRef hwndEdit, System.Runtime.InteropServices.ComTypes.IEnumString punkACL, string pwszRegKeyPath, string pwszQuickComplete);

            void Enable(bool fEnable);
        }

        [ComImport]
        [Guid("EAC04BC0-3791-11d2-BB95-0060977B464C")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IAutoComplete2
        {
            [PreserveSig]
            int Init(HandleRef hwndEdit, System.Runtime.InteropServices.ComTypes.IEnumString punkACL, string pwszRegKeyPath, string pwszQuickComplete);

            void Enable(bool fEnable);

            void SetOptions(uint dwFlag);

            void GetOptions(out uint pdwFlag);
        }

        [ComImport]
        [Guid("3CD141F4-3C6A-11d2-BCAA-00C04FD929DB")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IAutoCompleteDropDown
        {
            void GetDropDownStatus(out uint pdwFlags, [MarshalAs(UnmanagedType.LPWStr)] out System.Text.StringBuilder ppwszString);

            void ResetEnumerator();
        }
    }
}
