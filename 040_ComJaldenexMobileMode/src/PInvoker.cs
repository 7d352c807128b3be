/*
 * Declares Win32 functions from user32 and kernel32 for finding and enumerating windows, posting
 * messages to them and adding or deleting global atoms.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace Com.Jaldenex.MobileMode
{
    public class PInvoker
    {
        /// <summary>
        /// EnumWindows calls this once for each top-level window, and returning false stops the
        /// enumeration early.
        /// </summary>
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// PostMessage only queues the message and returns without waiting for the target window to
        /// handle it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(
          int hWnd,               // handle to destination window
          int Msg,                // message
          int wParam,             // first message parameter
          int lParam              // second message parameter
          );

        /// <summary>
        /// Returns zero when no window matches, and a null argument matches any class or title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string className, string windowName);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        public static extern bool EnumWindows(EnumWindowsProc callPtr, IntPtr lPar);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        public static extern int GetWindowThreadProcessId(
           IntPtr hWnd,				// Handle To Window
           out int lpdwProcessId	// Process Id
       );

        /// <summary>
        /// The StringBuilder must already have room for nMaxCount characters, and the return value
        /// is the number of characters copied.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetClassName")]
        public static extern int GetClassName(
           IntPtr hWnd,			// handle to window
           StringBuilder ClassName,	// class name buffer
           int nMaxCount			// size of class name buffer
       );

        /// <summary>
        /// Each add raises the atom's reference count, so every call needs a matching
        /// GlobalDeleteAtom.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GlobalAddAtom")]
        public static extern int GlobalAddAtom(string str);

        [DllImport("kernel32.dll", EntryPoint = "GlobalDeleteAtom")]
        public static extern int GlobalDeleteAtom(int atom);
    }
}
