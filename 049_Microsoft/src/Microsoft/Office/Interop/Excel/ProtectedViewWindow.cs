/*
 * Declares the Excel protected view window interface used by ExcelO14Patcher, whose members are
 * reached through COM by their DispIds.
 */
namespace Microsoft.Office.Interop.Excel {
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// TypeIdentifier together with ComImport and the Guid lets the runtime treat this interface as
    /// equivalent to any other with the same GUID.
    /// </summary>
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("_Default")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("000244CD-0000-0000-C000-000000000046")]
    public interface ProtectedViewWindow {
        
        /// <summary>
        /// UnmanagedType.Struct marshals each optional argument as a VARIANT, which is how
        /// Missing.Value from the patcher reaches Excel as an omitted argument.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [DispIdAttribute(562)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        Workbook Edit([InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] [OptionalAttribute()] object WriteResPassword, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] [OptionalAttribute()] object UpdateLinks);
        
        /// <summary>
        ///   Gets the _Default value.
        /// </summary>
        [DispIdAttribute(0)]
        string _Default {
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
