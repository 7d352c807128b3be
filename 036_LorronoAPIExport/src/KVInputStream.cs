// Native record of Lorrono.API.Export (see StreamIO); layout shared with stubs/ExportEngine/kvstream.h.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// A readable stream as the engine sees it: the StreamIO id in the private-data slot and the
    /// entry points the engine calls with a pointer to this record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVInputStream
    {
        internal IntPtr pInputStreamPrivateData;
        internal IntPtr fpOpen;
        internal IntPtr fpRead;
        internal IntPtr fpSeek;
        internal IntPtr fpTell;
        internal IntPtr fpClose;
    }
}
