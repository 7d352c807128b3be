/*
 * Exposes a few Win32 calls through P/Invoke so managed code can find a top-level window, check
 * whether it is minimized, show or restore it, bring it to the foreground, or pause the current
 * thread.
 */
using System;
using System.Runtime.InteropServices;

namespace EmailFiler
{
    public class Win32Helper
    {
        /// <summary>
        /// Win32 show command that restores a minimized or maximized window to its normal size,
        /// passed as nCmdShow to ShowWindow or ShowWindowAsync.
        /// </summary>
        public const int SW_RESTORE = 9;
        
        [DllImport("kernel32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern void Sleep(int dwMilliseconds);

        [DllImport("user32", EntryPoint = "FindWindowA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern int IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        [ DllImport( "user32.dll" ) ]
        public static extern bool ShowWindowAsync( IntPtr hWnd, int nCmdShow );
    }
}
