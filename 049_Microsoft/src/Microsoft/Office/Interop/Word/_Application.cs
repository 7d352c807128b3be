/*
 * Declares the Word application members read by WordO14Patcher: the Documents and
 * ProtectedViewWindows collections, with Name as the default member.
 */
namespace Microsoft.Office.Interop.Word {
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Treated as a dual interface because no InterfaceType is given, and made type-equivalent by
    /// GUID through TypeIdentifier.
    /// </summary>
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("Name")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("00020970-0000-0000-C000-000000000046")]
    public interface _Application {
        
        /// <summary>
        ///   Gets the Name value.
        /// </summary>
        [DispIdAttribute(0)]
        string Name {
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// Documents.Count is the first term in GetDocumentCount's sum.
        /// </summary>
        [DispIdAttribute(6)]
        Documents Documents {
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// DispId 490; IsProtectedViewActivated and EnableSaving each read it once per loop, and
        /// GetDocumentCount reads it once.
        /// </summary>
        [DispIdAttribute(490)]
        ProtectedViewWindows ProtectedViewWindows {
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
