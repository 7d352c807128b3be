// WIN32 (the shell's icon lookup) and LogLevel, which 051's WSCommandManager.BackstageSaveAs.cs uses and neither copy defines.
using System;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal static class WIN32
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [Flags]
        public enum SHGFI : uint
        {
            SHGFI_ICON = 0x000000100,
            SHGFI_SMALLICON = 0x000000001,
            SHGFI_SHELLICONSIZE = 0x000000004,
            SHGFI_USEFILEATTRIBUTES = 0x000000010,
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyIcon(IntPtr hIcon);
    }

    /// <summary>Log levels the add-in names when it publishes an exception (cast to ExceptionType).</summary>
    internal enum LogLevel
    {
        LL_ERROR = ExceptionType.Errors,
    }
}
