// Native record of Lorrono.API.Export (see StreamIO); layout shared with stubs/ExportEngine/kvstream.h.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// A writable stream as the engine sees it. pOutputStreamPrivateData carries the StreamIO id,
    /// which Export.fpUserCB reads back to find the managed stream.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVOutputStream
    {
        internal IntPtr pOutputStreamPrivateData;
        internal IntPtr fpOpen;
        internal IntPtr fpWrite;
        internal IntPtr fpSeek;
        internal IntPtr fpTell;
        internal IntPtr fpClose;
    }
}
