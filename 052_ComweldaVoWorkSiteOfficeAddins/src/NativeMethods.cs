/*
 * Declares Win32 entry points from user32, kernel32, shell32 and iphlpapi, with the constants,
 * enum and structures they use. The nested CustomWindow registers a window class, creates a hidden
 * zero-size window of that class, and keeps its message delegate reachable while native code can
 * call it; Dispose destroys the window. The adapter structures mirror the native layout that
 * GetAdaptersInfo writes, with Next pointers linking the entries into lists.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal sealed class NativeMethods
    {
        /// <summary>
        /// Win32 message and command values. A WM_SYSCOMMAND message with SC_CLOSE in wParam asks a
        /// window to close as if from its system menu.
        /// </summary>
        public const int WM_SYSCOMMAND = 274;
        public const int SC_CLOSE = 61536;

        /// <summary>
        /// pBufOutLen carries the buffer size in. When the buffer is too small, the call returns
        /// ERROR_BUFFER_OVERFLOW and writes the size it needs, so it is usually called twice.
        /// CharSet.Ansi matches the single-byte strings in the adapter structures.
        /// </summary>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        public static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref Int32 pBufOutLen);

        /// <summary>
        /// Returns the length copied without the terminator. If cchBuffer is too small, it returns
        /// the size needed including the terminator; 0 means failure, with the cause in
        /// GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint GetLongPathName([In] string lpszShortPath, [Out] StringBuilder lpszLongPath, uint cchBuffer);

        #region Already Functions USed by Other Modules
        /// <summary>
        /// Returns 0 when no top-level window matches the class and title.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern Int32 FindWindow(String lpClassName, String lpWindowName);

        /// <summary>
        /// Passing IntPtr.Zero for hwndChildAfter starts the search at the first child.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName);

        /// <summary>
        /// The return value is the thread id, and the process id is written through the ref
        /// argument.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hwnd, ref uint lpdwProcessId);
        #endregion

        /// <summary>
        /// Returns the previous parent, or IntPtr.Zero on failure.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// OpenClipboard must succeed before EmptyClipboard can be called. While the clipboard is
        /// open other windows cannot open it, so each successful open needs a CloseClipboard.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool OpenClipboard(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool CloseClipboard();

        [DllImport("user32.dll")]
        public static extern bool EmptyClipboard();


        /// <summary>
        /// The managed shape of a window procedure. A marshaled instance becomes a native function
        /// pointer that stays valid only while the delegate is reachable.
        /// </summary>
        public delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Owns one hidden window. Instances that share a class name share the registered class.
        /// </summary>
        public class CustomWindow : IDisposable
        {
            /// <summary>
            /// The error RegisterClass reports when a class with that name already exists in the
            /// process; it is treated as reuse, not failure.
            /// </summary>
            protected const int ERROR_CLASS_ALREADY_EXISTS = 1410;

            /// <summary>
            /// CharSet.Unicode matches the W entry points. Fields left zero mean no icon, cursor,
            /// background brush or menu, and a zero hInstance.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            protected struct WNDCLASS
            {
                public uint style;
                [MarshalAs(UnmanagedType.FunctionPtr)]
                public WndProc lpfnWndProc;
                public int cbClsExtra;
                public int cbWndExtra;
                public IntPtr hInstance;
                public IntPtr hIcon;
                public IntPtr hCursor;
                public IntPtr hbrBackground;
                [MarshalAs(UnmanagedType.LPTStr)]
                public string lpszMenuName;
                [MarshalAs(UnmanagedType.LPTStr)]
                public string lpszClassName;
            }

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            protected static extern UInt16 RegisterClass([In] ref WNDCLASS lpWndClass);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            protected static extern IntPtr CreateWindowEx(
               uint dwExStyle,
               string lpClassName,
               string lpWindowName,
               uint dwStyle,
               int x,
               int y,
               int nWidth,
               int nHeight,
               IntPtr hWndParent,
               IntPtr hMenu,
               IntPtr hInstance,
               IntPtr lpParam
               );

            /// <summary>
            /// Zero until CreateWindowEx succeeds and again after Dispose. A failed creation is not
            /// reported and also leaves it zero.
            /// </summary>
            IntPtr m_hwnd = IntPtr.Zero;

            private bool m_disposed = false;
            /// <summary>
            /// Keeps this instance's delegate reachable for as long as the instance lives.
            /// </summary>
            private WndProc m_WndProc;

            /// <summary>
            /// Procedures given to registered classes are kept for the life of the process, because
            /// the classes stay registered that long.
            /// </summary>
            private static readonly System.Collections.Generic.List<WndProc> s_ClassProcs = new System.Collections.Generic.List<WndProc>();

            /// <summary>
            /// Throws on a null or empty name. The first instance for a name registers the class
            /// with the static CustomWndProc; later ones get ERROR_CLASS_ALREADY_EXISTS and use the
            /// class already registered. The window has no parent, style 0 and zero size, so it is
            /// never shown.
            /// </summary>
            public CustomWindow(string class_name)
            {
                if (class_name == null)
                {
                    throw new Exception("class_name is null");
                }
                if (class_name == String.Empty)
                {
                    throw new Exception("class_name is empty");
                }

                // Set up a callback for the custom window.
                m_WndProc = new WndProc(CustomWndProc);

                WNDCLASS wnd_class = new WNDCLASS();
                wnd_class.lpszClassName = class_name;
                wnd_class.lpfnWndProc = m_WndProc;

                UInt16 class_atom = RegisterClass(ref wnd_class);

                // Read straight after the call, before another call can overwrite it. SetLastError
                // = true is what makes the value available.
                int last_error = Marshal.GetLastWin32Error();

                if (class_atom == 0 && last_error != ERROR_CLASS_ALREADY_EXISTS)
                {
                    throw new Exception("Could not register window class");
                }
                // Only the delegate from a successful registration is kept for good, because only
                // that one is stored in the class.
                if (class_atom != 0)
                {
                    lock (s_ClassProcs) { s_ClassProcs.Add(m_WndProc); }
                }

                //Create window
                m_hwnd = CreateWindowEx(
                    0,
                    class_name,
                    LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                    0,
                    0,
                    0,
                    0,
                    0,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero);
            }

            /// <summary>
            /// Follows the same flow as the other constructor, but with a caller-supplied procedure
            /// and the class name as the caption.
            /// </summary>
            public CustomWindow(string class_name, WndProc CustomWindowProc)
            {
                if (class_name == null)
                {
                    throw new Exception("class_name is null");
                }
                if (class_name == String.Empty)
                {
                    throw new Exception("class_name is empty");
                }

                // Set up a callback for the custom window.
                m_WndProc = new WndProc(CustomWindowProc);

                WNDCLASS wnd_class = new WNDCLASS();
                wnd_class.lpszClassName = class_name;
                wnd_class.lpfnWndProc = m_WndProc;

                UInt16 class_atom = RegisterClass(ref wnd_class);

                int last_error = Marshal.GetLastWin32Error();

                if (class_atom == 0 && last_error != ERROR_CLASS_ALREADY_EXISTS)
                {
                    throw new Exception("Could not register window class");
                }
                if (class_atom != 0)
                {
                    lock (s_ClassProcs) { s_ClassProcs.Add(m_WndProc); }
                }

                //Create window
                m_hwnd = CreateWindowEx(
                    0,
                    class_name,
                    class_name,
                    0,
                    0,
                    0,
                    0,
                    0,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero);

                // The class may carry another instance's procedure, so this window is given its own.
                if (class_atom == 0 && m_hwnd != IntPtr.Zero)
                {
                    // Replacing GWLP_WNDPROC changes only this window; the class and its other
                    // windows keep their procedures.
                    SetWndProc(m_hwnd, m_WndProc);
                }
            }

            /// <summary>
            /// The GetWindowLong index that selects the window procedure.
            /// </summary>
            private const int GWLP_WNDPROC = -4;

            /// <summary>
            /// 64-bit user32 exports SetWindowLongPtrW, while on 32-bit that name is only a header
            /// macro for SetWindowLongW. SetWndProc therefore chooses the entry point by pointer
            /// size.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
            private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, WndProc dwNewLong);

            [DllImport("user32.dll", EntryPoint = "SetWindowLongW", SetLastError = true)]
            private static extern IntPtr SetWindowLong32(IntPtr hWnd, int nIndex, WndProc dwNewLong);

            private static void SetWndProc(IntPtr hWnd, WndProc proc)
            {
                if (IntPtr.Size == 8)
                    SetWindowLongPtr64(hWnd, GWLP_WNDPROC, proc);
                else
                    SetWindowLong32(hWnd, GWLP_WNDPROC, proc);
            }

            /// <summary>
            /// Supplies Windows' default handling for any message a procedure does not handle
            /// itself.
            /// </summary>
            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern IntPtr DefWindowProc(
               IntPtr hWnd,
               uint msg,
               IntPtr wParam,
               IntPtr lParam);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern bool DestroyWindow(IntPtr hWnd);

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Repeated calls do nothing once m_hwnd is zero. DestroyWindow succeeds only on the
            /// thread that created the window, so Dispose belongs on that thread.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (!m_disposed)
                {
                    if (m_hwnd != IntPtr.Zero)
                    {
                        DestroyWindow(m_hwnd);
                        m_hwnd = IntPtr.Zero;
                    }
                }
            }

            /// <summary>
            /// Static, so it captures no instance. It forwards every message to default handling.
            /// </summary>
            static IntPtr CustomWndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
            {
                return DefWindowProc(hWnd, msg, wParam, lParam);
            }
        }

        /// <summary>
        /// Returns the number of characters copied, or 0 on failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint GlobalGetAtomName(
           ushort nAtom,
           StringBuilder lpBuffer,
           int nSize
           );

        /// <summary>
        /// Lowers the atom's reference count. It returns 0 on success and the atom itself on
        /// failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern Int16 GlobalDeleteAtom(
           UInt16 nAtom
           );

        /// <summary>
        /// Aliases share values, for example SW_NORMAL and SW_SHOWNORMAL are both 1, and SW_MAX
        /// equals the highest command.
        /// </summary>
        public enum ShowCommands : int
        {
            SW_HIDE                 = 0,
            SW_SHOWNORMAL           = 1,
            SW_NORMAL               = 1,
            SW_SHOWMINIMIZED        = 2,
            SW_SHOWMAXIMIZED        = 3,
            SW_MAXIMIZE             = 3,
            SW_SHOWNOACTIVATE       = 4,
            SW_SHOW                 = 5,
            SW_MINIMIZE             = 6,
            SW_SHOWMINNOACTIVE      = 7,
            SW_SHOWNA               = 8,
            SW_RESTORE              = 9,
            SW_SHOWDEFAULT          = 10,
            SW_FORCEMINIMIZE        = 11,
            SW_MAX                  = 11
        }

        /// <summary>
        /// A return value greater than 32 means success; smaller values are error codes.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

        #region Functions moved from APPHelpRes
        [DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);

        public struct IP_ADDRESS_STRING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Address;
        }

        /// <summary>
        /// Base sizes from the native header. The name and description fields below add 4 to them,
        /// as the native arrays do.
        /// </summary>
        private const Int32 MAX_ADAPTER_NAME_LENGTH = 256;
        private const Int32 MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
        private const Int32 MAX_ADAPTER_ADDRESS_LENGTH = 8;

        /// <summary>
        /// The first entry is embedded in the adapter structure. Next points to the following
        /// entry, or is zero at the end of the list.
        /// </summary>
        public struct IP_ADDR_STRING
        {
            public IntPtr Next;
            public IP_ADDRESS_STRING IpAddress;
            public IP_ADDRESS_STRING Mask;
            public Int32 Context;
        }

        /// <summary>
        /// No CharSet is given, so the ByValTStr fields marshal as single-byte characters, matching
        /// the native char arrays.
        /// </summary>
        public struct IP_ADAPTER_INFO
        {
            public IntPtr Next;
            public UInt32 ComboIndex;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (MAX_ADAPTER_NAME_LENGTH + 4))]
            public string AdapterName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (MAX_ADAPTER_DESCRIPTION_LENGTH + 4))]
            public string AdapterDescription;
            public UInt32 AddressLength;
            /// <summary>
            /// A fixed 8 bytes; AddressLength tells how many of them hold the hardware address.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
            public Byte[] Address;
            public UInt32 Index;
            public UInt32 Type;
            public UInt32 DhcpEnabled;
            public IntPtr CurrentIpAddress;
            public IP_ADDR_STRING IpAddressList;
            public IP_ADDR_STRING GatewayList;
            public IP_ADDR_STRING DhcpServer;
            /// <summary>
            /// A Boolean field marshals by default as a 4-byte Win32 BOOL, which matches the native
            /// field.
            /// </summary>
            public Boolean HaveWins;
            public IP_ADDR_STRING PrimaryWinsServer;
            public IP_ADDR_STRING SecondaryWinsServer;
            public UInt32 LeaseObtained;
            public UInt32 LeaseExpires;
        }
        #endregion

    }
}
