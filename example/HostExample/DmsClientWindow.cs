// The DMS desktop client beside Outlook (a plain stand-in, not rebuilt): its hidden message window (class NRTWindow,
// title NRTMSGHiddenWin, made through the user32 stand-in, libuser32standin.so, which the add-in's calls reach too).
// The add-in's Show Contents sends it a DMS folder's moniker (WM_COPYDATA); the client shows that folder's contents,
// here reported: `DMS client: contents of <moniker>`.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace HostExample
{
    internal static class DmsClientWindow
    {
        private const uint WM_COPYDATA = 0x004A;

        private delegate IntPtr WindowProcedure(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct WNDCLASS
        {
            public uint style;
            public WindowProcedure lpfnWndProc;
            public int cbClsExtra, cbWndExtra;
            public IntPtr hInstance, hIcon, hCursor, hbrBackground;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpszMenuName;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpszClassName;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [DllImport("libuser32standin.so", CharSet = CharSet.Unicode)]
        private static extern ushort RegisterClassW(ref WNDCLASS windowClass);

        [DllImport("libuser32standin.so", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowExW(uint exStyle, string className, string windowName, uint style, int x, int y,
            int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        private static WindowProcedure s_procedure;
        private static TextWriter s_output;

        /// <summary>The client is running: its window is there (made once), reporting to this run's output.</summary>
        public static void Open(TextWriter output)
        {
            s_output = output;
            if (s_procedure != null)
                return;
            s_procedure = (hwnd, msg, wParam, lParam) =>
            {
                if (msg != WM_COPYDATA)
                    return IntPtr.Zero;
                var data = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                s_output.WriteLine("DMS client: contents of " + Marshal.PtrToStringAnsi(data.lpData));
                return (IntPtr)1;
            };
            var windowClass = new WNDCLASS { lpfnWndProc = s_procedure, lpszClassName = "NRTWindow" };
            RegisterClassW(ref windowClass);
            CreateWindowExW(0, "NRTWindow", "NRTMSGHiddenWin", 0, 0, 0, 0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
