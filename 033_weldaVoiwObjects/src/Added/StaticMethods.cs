using System;
using System.Runtime.InteropServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Window and atom calls used to notify the classic client's windows. Where the Windows
    /// libraries are absent there is no such window: FindWindow then finds none.
    /// </summary>
    internal static class StaticMethods
    {
        [DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode)]
        private static extern IntPtr NativeFindWindow(string lpClassName, string lpWindowName);

        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            try
            {
                return NativeFindWindow(lpClassName, lpWindowName);
            }
            catch (DllNotFoundException)
            {
                return IntPtr.Zero;
            }
            catch (EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern ushort GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll")]
        public static extern ushort GlobalDeleteAtom(ushort nAtom);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
    }
}
