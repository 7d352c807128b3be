// Native record of Lorrono.API.Export; layout shared with stubs/ExportEngine.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// Table-of-contents options. Each of the six heading levels points to its own
    /// KVHTMLHeadingInfo block, or is zero when the level is not set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVHTMLTOCOptions
    {
        internal int eHeadingCreateType;
        internal bool bAllowHeadingsInTables;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = HtmlTOCOptionInfo.HeadingLevels)]
        internal IntPtr[] pHeadingInfo = new IntPtr[HtmlTOCOptionInfo.HeadingLevels];
    }
}
