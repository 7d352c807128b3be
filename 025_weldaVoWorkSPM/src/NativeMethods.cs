/*
 * Declares P/Invoke signatures for writing to the Windows debug output and for reading and
 * permitting the foreground window.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.Work.SPM
{
    class NativeMethods
    {
        [DllImport("kernel32.dll")]
        public static extern void OutputDebugString(string lpOutputString);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool AllowSetForegroundWindow(uint procId);
    }
}
