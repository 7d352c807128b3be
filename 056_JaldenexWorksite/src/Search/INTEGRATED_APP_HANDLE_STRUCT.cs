/*
 * Sequential-layout interop record pairing an integer handle with an application name and a
 * destination file path.
 */
using System.Runtime.InteropServices;

namespace Jaldenex.Worksite.Search
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct INTEGRATED_APP_HANDLE_STRUCT
    {
        public int handle;
        public string strDDEAppName;   // MSWord, Wordpft6
        public string strDestFile;     // c:\dms\WorkSite\41\2419108_1.DOC, c:\dms\WorkSite\41\26189474.WP
    }
}
