// The Windows API calls the add-in commands make (window handles, shell, COM activation, atoms, locales). This
// assembly has its own because 046's NativeMethods is internal to its own assembly.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    internal static class NativeMethods
    {
        internal enum ShowCommands { SW_HIDE = 0, SW_SHOWNORMAL = 1, SW_SHOW = 5 }

        [Flags]
        internal enum CLSCTX { CLSCTX_INPROC_SERVER = 0x1, CLSCTX_INPROC_HANDLER = 0x2, CLSCTX_LOCAL_SERVER = 0x4 }

        internal enum GetWindowLongOffsets { HINSTANCE = -6 }

        internal delegate bool Win32Callback(IntPtr hwnd, IntPtr lParam);

        internal delegate bool EnumThreadDelegate(IntPtr hwnd, IntPtr lParam);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindExecutable(string lpFile, string lpDirectory, StringBuilder lpResult);

        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        internal static extern int CLSIDFromProgID(string lpszProgID, ref Guid pclsid);

        [DllImport("ole32.dll", ExactSpelling = true, PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.Interface)]
        internal static extern object CoCreateInstance([In] ref Guid rclsid, [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, CLSCTX dwClsContext, [MarshalAs(UnmanagedType.LPStruct)] Guid riid);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hWnd, GetWindowLongOffsets nIndex);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern uint GetModuleFileName(int hModule, StringBuilder lpFilename, int nSize);

        [DllImport("user32.dll")]
        internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll")]
        internal static extern bool EnumThreadWindows(uint dwThreadId, EnumThreadDelegate lpfn, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern bool EnumChildWindows(IntPtr hWndParent, Win32Callback lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        internal static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern ushort GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll")]
        internal static extern ushort GlobalDeleteAtom(ushort nAtom);

        [DllImport("user32.dll")]
        internal static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int LocaleNameToLCID(string lpName, uint dwFlags);
    }
}
