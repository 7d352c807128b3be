/*
 * Collects Win32 P/Invoke declarations for user32, kernel32, shell32 and iphlpapi. It also
 * provides structs that mirror the IP Helper adapter records and a CustomWindow class that
 * registers a window class and owns one zero-size native window. The adapter structs form native
 * linked lists through their Next pointers, which callers walk in the buffer filled by
 * GetAdaptersInfo. CustomWindow keeps its window-procedure delegate referenced for as long as the
 * object lives, and destroys its window on Dispose.
 */
using System;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal sealed class NativeMethods
    {
        /// <summary>
        /// Sending WM_SYSCOMMAND with wParam SC_CLOSE through SendMessage asks a window to close,
        /// as if Close had been chosen from its system menu.
        /// </summary>
        public const int WM_SYSCOMMAND = 274;
        public const int SC_CLOSE = 61536;

        /// <summary>
        /// retrieves adapter information for the local computer
        /// </summary>
        /// <param name="pAdapterInfo">address of a block of memory that receives the adapter information.</param>
        /// <param name="pBufOutLen">[in][out] A pointer to a variable that contains the size, in bytes, of the buffer pointed to by the pAdapterInfo parameter.</param>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
        public extern static int GetAdaptersInfo(IntPtr pAdapterInfo, ref Int32 pBufOutLen);

        //http://support.microsoft.com/kb/142982/en-us/
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern uint GetLongPathName(string lpszShortPath,
  [Out] StringBuilder lpszLongPath,
  uint cchBuffer);

        /// <summary>
        /// Declared to return int, which matches the int hWnd of this SendMessage overload; the
        /// result is 0 when no window matches.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Searches the children of hwndParent that come after hwndChildAfter, and returns
        /// IntPtr.Zero when none match.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName);

        /// <summary>
        /// The return value is the thread id; the process id is written into lpdwProcessId.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hwnd, ref uint lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern System.IntPtr SetParent(System.IntPtr hWndChild, System.IntPtr hWndNewParent);

        /// <summary>
        /// EmptyClipboard works only while the clipboard is open, so the calls run open, empty,
        /// close; closing releases the clipboard for other applications.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool OpenClipboard(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool CloseClipboard();

        [DllImport("user32.dll")]
        public static extern bool EmptyClipboard();

        //return the no of chars copied to the specified string buffer.
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint GlobalGetAtomName(ushort nAtom, StringBuilder lpBuffer, int nSize);

        /// <summary>
        /// Returns zero on success and the atom itself on failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern short GlobalDeleteAtom(ushort nAtom);

        /// <summary>
        /// A return value greater than 32 means success; smaller values are error codes.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern IntPtr ShellExecute(IntPtr hwnd, String lpOperation, String lpFile, String lpParameters, String lpDirectory, ShowCommands nShowCmd);

        //these constants are taken from the winuser.h file.
        //Passed to other Win32 functions to indicate
        //how a window should be displayed.
        public enum ShowCommands : int
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            /// <summary>
            /// Aliases share values with other members, such as SW_SHOWNORMAL and SW_NORMAL, or
            /// SW_FORCEMINIMIZE and SW_MAX, so converting a value back to a name can give either
            /// alias.
            /// </summary>
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_MAXIMIZE = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9,
            SW_SHOWDEFAULT = 10,
            SW_FORCEMINIMIZE = 11,
            SW_MAX = 11
        }

        [DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// Signature of the native window procedure; delegates of this type are marshalled as
        /// function pointers in WNDCLASS.
        /// </summary>
        public delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Each instance owns one native window. The window receives messages on the thread that
        /// created it, and Dispose destroys it.
        /// </summary>
        public class CustomWindow : IDisposable
        {
            /// <summary>
            /// The Win32 error for an already registered class; both constructors treat it as
            /// success.
            /// </summary>
            protected const int ERROR_CLASS_ALREADY_EXISTS = 1410;

            /// <summary>
            /// The field order and Unicode layout must match the native WNDCLASS, because
            /// RegisterClass reads the struct directly; fields not set keep zero.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            protected struct WNDCLASS
            {
                public uint style;
                /// <summary>
                /// Marshalled as a native callback pointer. The delegate must stay reachable, which
                /// is why the instance also keeps it in m_WndProc.
                /// </summary>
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
                UInt32 dwExStyle, string lpClassName, string lpWindowName,
                UInt32 dwStyle, Int32 x, Int32 y, Int32 nWidth, Int32 nHeight,
                IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern IntPtr DefWindowProc(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            static extern bool DestroyWindow(IntPtr hWnd);

            /// <summary>
            /// Stays IntPtr.Zero if CreateWindowEx fails, and Dispose then skips DestroyWindow.
            /// </summary>
            IntPtr m_hwnd = IntPtr.Zero;
            private bool m_disposed = false;
            /// <summary>
            /// Keeps the delegate alive for the object's lifetime, so the garbage collector cannot
            /// free the callback while the window still uses it.
            /// </summary>
            private WndProc m_WndProc;

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (!m_disposed)
                {
                    if (m_hwnd != IntPtr.Zero)
                    {
                        DestroyWindow(m_hwnd);
                        // Clearing the handle makes any later Dispose call skip DestroyWindow.
                        m_hwnd = IntPtr.Zero;
                    }
                }
            }

            /// <summary>
            /// Rejects a null or empty name, then registers the class with CustomWndProc. It
            /// creates a window with no style, zero size, no parent and a localized caption.
            /// </summary>
            public CustomWindow(string class_name)
            {
                if (class_name == null)
                {
                    throw new Exception("class_name is null");
                }
                if (class_name == string.Empty)
                {
                    throw new Exception("class_name is empty");
                }
                m_WndProc = new WndProc(CustomWndProc);

                WNDCLASS wndclass = new WNDCLASS();
                wndclass.lpszClassName = class_name;
                wndclass.lpfnWndProc = m_WndProc;
                UInt16 regResult = RegisterClass(ref wndclass);

                // Read immediately after RegisterClass, because another P/Invoke with SetLastError
                // could overwrite the captured error.
                int lastError = Marshal.GetLastWin32Error();
                // When the class already exists, RegisterClass returns 0 with error 1410. Creation
                // proceeds, and the window uses the window procedure from the earlier
                // registration.
                if (regResult == 0 && lastError != ERROR_CLASS_ALREADY_EXISTS)
                {
                    throw new Exception("Could not register window class");
                }

                m_hwnd = CreateWindowEx(
                    0,
                    class_name,
                    Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION,
                    0,
                    0, 0, 0, 0,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero);
            }

            public CustomWindow(string class_name, NativeMethods.WndProc CustomWindowProc)
            {
                if (class_name == null)
                {
                    throw new Exception("class_name is null");
                }
                if (class_name == string.Empty)
                {
                    throw new Exception("class_name is empty");
                }
                // Wraps the caller's procedure; keeping the wrapper in m_WndProc also keeps the
                // caller's delegate target reachable.
                m_WndProc = new WndProc(CustomWindowProc);

                WNDCLASS wndclass = new WNDCLASS();
                wndclass.lpszClassName = class_name;
                wndclass.lpfnWndProc = m_WndProc;
                UInt16 regResult = RegisterClass(ref wndclass);

                int lastError = Marshal.GetLastWin32Error();
                if (regResult == 0 && lastError != ERROR_CLASS_ALREADY_EXISTS)
                {
                    throw new Exception("Could not register window class");
                }

                // Unlike the other constructor, this one uses the class name as the window
                // caption.
                m_hwnd = CreateWindowEx(
                    0,
                    class_name,
                    class_name,
                    0,
                    0, 0, 0, 0,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero);
            }

            static IntPtr CustomWndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
            {
                // Every message gets default handling, so the window does nothing beyond what
                // DefWindowProc provides.
                return DefWindowProc(hWnd, msg, wParam, lParam);
            }
        }

        //http://technet.microsoft.com/en-us/library/cc784332(WS.10).aspx
        [StructLayout(LayoutKind.Sequential)]
        public struct IP_ADDRESS_STRING
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Address;
        }

        //http://technet.microsoft.com/en-us/library/cc784332(WS.10).aspx
        [StructLayout(LayoutKind.Sequential)]
        public struct IP_ADDR_STRING
        {
            /// <summary>
            /// Points to the next IP_ADDR_STRING in the native buffer. IntPtr.Zero ends the list;
            /// otherwise it is read with Marshal.PtrToStructure.
            /// </summary>
            public IntPtr Next; //struct _IP_ADDR_STRING *Next;
            public IP_ADDRESS_STRING IpAddress;
            public IP_ADDRESS_STRING Mask;
            public Int32 Context;
        }

        //http://technet.microsoft.com/en-us/library/cc784463(WS.10).aspx
        [StructLayout(LayoutKind.Sequential)]
        public struct IP_ADAPTER_INFO
        {
            //struct _IP_ADAPTER_INFO* Next;
            public IntPtr Next;
            public UInt32 ComboIndex;
            private const Int32 MAX_ADAPTER_NAME_LENGTH = 256;
            private const Int32 MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
            private const Int32 MAX_ADAPTER_ADDRESS_LENGTH = 8;
            /// <summary>
            /// The fixed sizes are 256 + 4 = 260 and 128 + 4 = 132 characters, matching the native
            /// arrays so the following fields line up.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_NAME_LENGTH + 4)]
            public string AdapterName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_DESCRIPTION_LENGTH + 4)]
            public string AdapterDescription;
            public UInt32 AddressLength;
            /// <summary>
            /// Always 8 bytes are marshalled; AddressLength says how many are in use, for example 6
            /// for an Ethernet MAC address.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
            public Byte[] Address;
            public UInt32 Index;
            public UInt32 Type;
            public UInt32 DhcpEnabled;
            public IntPtr CurrentIpAddress; //PIP_ADDR_STRING pCurrentIpAddress;
            /// <summary>
            /// The first entry is embedded in the struct; further entries are reached through its
            /// Next pointer.
            /// </summary>
            public IP_ADDR_STRING IpAddressList;
            public IP_ADDR_STRING GatewayList;
            public IP_ADDR_STRING DhcpServer;
            /// <summary>
            /// A Boolean field marshals by default as a 4-byte Win32 BOOL, matching the native
            /// field size.
            /// </summary>
            public Boolean HaveWins;
            public IP_ADDR_STRING PrimaryWinsServer;
            public IP_ADDR_STRING SecondaryWinsServer;
            public UInt32 LeaseObtained;
            public UInt32 LeaseExpires;
        }
    }
}
