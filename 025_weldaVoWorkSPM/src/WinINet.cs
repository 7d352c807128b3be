/*
 * Declares the WinINet cookie read and write functions for a URL, plus the HTTP-only flag value
 * that makes InternetGetCookieEx include cookies marked HttpOnly.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace weldaVo.Work.SPM
{
    class WinINet
    {
        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref int size, Int32 dwFlags, IntPtr lpReserved);

        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookieEx(string lpszUrlName, string lpszCookieName, string lpszCookieData, UInt32 dwFlags, IntPtr dwReserved);

        internal const int InternetCookieHttponly = 0x00002000;
    }
}
