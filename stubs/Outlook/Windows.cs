// Stands in for Outlook's inspector windows: each inspector (an item open in its own window) has a top-level window of
// Outlook's window class, titled with the inspector's caption, made through user32 (on Mono the user32 stand-in,
// libuser32standin.so, mapped by Microsoft.Office.Interop.Outlook.dll.config), which becomes the active window as it
// opens and goes when the inspector closes. Where no user32 is reachable the inspector has no window.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    internal static class OutlookWindows
    {
        // The class of Outlook's explorer and inspector windows.
        internal const string WindowClass = "rctrl_renwnd32";

        delegate IntPtr WndProc(IntPtr hwnd, uint msg, IntPtr wparam, IntPtr lparam);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct WNDCLASS
        {
            public uint style;
            public WndProc lpfnWndProc;
            public int cbClsExtra, cbWndExtra;
            public IntPtr hInstance, hIcon, hCursor, hbrBackground;
            public string lpszMenuName, lpszClassName;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)] static extern ushort RegisterClassW(ref WNDCLASS wc);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr CreateWindowExW(uint exStyle, string className, string windowName, uint style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);
        [DllImport("user32.dll")] static extern IntPtr DefWindowProcW(IntPtr hwnd, uint msg, IntPtr wparam, IntPtr lparam);
        [DllImport("user32.dll")] static extern bool SetForegroundWindow(IntPtr hwnd);
        [DllImport("user32.dll")] static extern bool DestroyWindow(IntPtr hwnd);

        static readonly WndProc windowProc = DefWindowProcW;
        static bool registered;

        /// <summary>Opens a window of Outlook's class with that title and makes it the active window.</summary>
        internal static IntPtr Open(string title)
        {
            try
            {
                if (!registered)
                {
                    var wc = new WNDCLASS { lpfnWndProc = windowProc, lpszClassName = WindowClass };
                    RegisterClassW(ref wc);
                    registered = true;
                }
                IntPtr hwnd = CreateWindowExW(0, WindowClass, title, 0, 0, 0, 800, 600, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                SetForegroundWindow(hwnd);
                return hwnd;
            }
            catch (DllNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        internal static void Close(IntPtr hwnd)
        {
            if (hwnd != IntPtr.Zero)
                DestroyWindow(hwnd);
        }
    }
}
