// The file-search calls WSSession uses to size a folder: kernel32's
// FindFirstFile/FindNextFile/FindClose with the WIN32_FIND_DATA record they fill.
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class FindData
    {
        public int fileAttributes;
        public System.Runtime.InteropServices.ComTypes.FILETIME creationTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME lastAccessTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME lastWriteTime;
        public int nFileSizeHigh;
        public int nFileSizeLow;
        public int dwReserved0;
        public int dwReserved1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string fileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string alternateFileName;
    }

    internal static class WIN32
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindFirstFile(string fileName, [In, Out] FindData findFileData);

        /// <summary>Non-zero when a next file was found (the caller tests the value as a pointer).</summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindNextFile(IntPtr hFindFile, [In, Out] FindData findFileData);

        [DllImport("kernel32.dll")]
        internal static extern bool FindClose(IntPtr hFindFile);
    }
}
