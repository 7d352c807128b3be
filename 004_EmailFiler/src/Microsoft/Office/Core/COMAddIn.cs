using Microsoft.Office.Core;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// COM interop view of an Office add-in object. Description is the default member, ProgId is
    /// read-only, and Object gets or sets the automation object an add-in exposes to other code.
    /// Strings are marshalled as BSTR, and each accessor is runtime-implemented, so calls go
    /// straight to COM dispatch ids 0, 3 and 7.
    /// </summary>
    [ComImport, DefaultMember("Description"), Guid("000C033A-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface COMAddIn : _IMsoDispObj
    {
        [DispId(0)]
        string Description { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: 
               MarshalAs(UnmanagedType.BStr)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
               [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        
        [DispId(3)]
        string ProgId { [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Marshalled as IDispatch in both directions, so any value assigned must be a COM-visible
        /// object.
        /// </summary>
        [DispId(7)]
        object Object { [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
                         [return: MarshalAs(UnmanagedType.IDispatch)] get; [DispId(7), MethodImpl(MethodImplOptions.InternalCall,
                         MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.IDispatch)] set; }
    }
}
