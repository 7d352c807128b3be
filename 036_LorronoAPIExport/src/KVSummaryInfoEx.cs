// Native record of Lorrono.API.Export, written from its callers (GetSummaryInfo).
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>nElem KVSumInfoElemEx entries back to back from pElem, owned by the engine.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVSummaryInfoEx
    {
        internal int nElem;
        internal IntPtr pElem;
    }

    /// <summary>
    /// One summary element. For KV_Int4 and KV_Bool the value is carried in data itself; for the
    /// other types data points to it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct KVSumInfoElemEx
    {
        internal int isValid;
        internal int type;
        internal IntPtr data;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string pcType;
    }
}
