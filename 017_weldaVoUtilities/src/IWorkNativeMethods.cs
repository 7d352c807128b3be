/*
 * Exposes Win32 calls declared in NativeMethods as replaceable static members, and each one
 * forwards its arguments unchanged. The calls cover foreground-window control, window lookup and
 * owning-process lookup, reading and writing private profile (INI) strings, keyboard state, and
 * synthetic key events. The nested delegate types exist because Func cannot declare ref or out
 * parameters, so each one mirrors a Func with some arguments passed by reference.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    public class IWorkNativeMethods
    {
        /// <summary>
        /// Generic delegate with five arguments passed by value and a sixth passed by ref.
        /// </summary>
        public delegate TResult Func_T1_T2_T3_T4_T5_refT6<T1, T2, T3, T4, T5, T6, TResult>(
            T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, ref T6 arg6);

        public delegate TResult Func_T1_T2_T3_T4out_TResult<T1, T2, T3, T4, out TResult>(T1 arg1, T2 arg2,
            T3 arg3,
            out T4 arg4);

        public delegate TResult Func_T1_T2_T3out_T4_T5<T1, T2, T3, T4, T5, TResult>(T1 arg1, T2 arg2,
            out T3 arg3, T4 arg4,
            T5 arg5);

        public delegate TResult Func_T1_outT2<T1, T2, TResult>(T1 arg1, out T2 arg2);

        public delegate TResult Func_T1ref_T2_TResult<T1, T2, out TResult>(ref T1 arg1, T2 arg2);

        public static Func<uint, bool> AllowSetForegroundWindow = procId => NativeMethods.AllowSetForegroundWindow(procId);
        public static Func<IntPtr, bool> SetForegroundWindow = hwnd => NativeMethods.SetForegroundWindow(hwnd);
        
        /// <summary>
        /// FindWindow is an auto-property with an initializer, unlike the field members around it.
        /// It is replaced the same way, through its setter.
        /// </summary>
        public static Func<string, string, IntPtr> FindWindow { get; set; }
            = (className, windowName) => NativeMethods.FindWindow(className, windowName);

        public static Func<string, string, string, string, long>
            WritePrivateProfileString =
                (section, key, val, filePath) => NativeMethods.WritePrivateProfileString(section, key, val, filePath);

        /// <summary>
        /// retVal is a caller-supplied character buffer, and size is passed alongside it unchanged.
        /// </summary>
        public static Func<string, string, string, char[], int, string, int>
            GetPrivateProfileString =
                (section, key, def, retVal, size, filePath) => NativeMethods.GetPrivateProfileString(section, key, def,
                    retVal,
                    size, filePath);

        /// <summary>
        /// The lambda types its parameters explicitly because an out parameter cannot be inferred.
        /// The process id comes back through lpdwProcessId and the thread id comes back as the
        /// return value.
        /// </summary>
        public static Func_T1_outT2<IntPtr, uint, uint> GetWindowThreadProcessId = (IntPtr hWnd, out uint lpdwProcessId) => NativeMethods.GetWindowThreadProcessId(hWnd, out lpdwProcessId);

        public static Func<byte[], bool> GetKeyboardState = keys => NativeMethods.GetKeyboardState(keys);

        public static Action<byte, byte, uint, int> keybd_event =
            (bVk, bScan, dwFlags, dwExtraInfo) => NativeMethods.keybd_event(bVk, bScan, dwFlags, dwExtraInfo);
    }
}
