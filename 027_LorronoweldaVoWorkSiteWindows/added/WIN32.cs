// Windows API declarations the grid library calls (user32, gdi32, kernel32).
// Under Mono on Linux these libraries do not exist: a call throws DllNotFoundException.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class WIN32
    {
        public enum DeviceCap
        {
            LOGPIXELSX = 88,
            LOGPIXELSY = 90,
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("kernel32.dll")]
        public static extern int MulDiv(int nNumber, int nNumerator, int nDenominator);
    }
}
