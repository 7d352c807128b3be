using System;
using System.Runtime.InteropServices;

namespace RenreDex
{
    /// <summary>
    /// COM interop interface for reading a named value as an unsigned 32-bit number or a string;
    /// each query takes the value name and a default of the matching type, with strings marshalled
    /// as BSTR.
    /// </summary>
    [ComImport]
    [Guid("56982A5B-0A43-4c3e-9F55-60C821E91F0D")]
    [TypeIdentifier]
    public interface IRegReadWrapper
    {
        [DispId(1)]
        uint QueryDWORDValue([MarshalAs(UnmanagedType.BStr), In]string bstrValueName, [In]uint dwDefaultValue);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryStringValue([MarshalAs(UnmanagedType.BStr), In]string bstrValueName, 
                                [MarshalAs(UnmanagedType.BStr), In]string bstrDefaultValue);
    }
}
