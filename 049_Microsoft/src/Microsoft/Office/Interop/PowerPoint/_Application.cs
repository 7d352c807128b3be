/*
 * Declares the PowerPoint application members read by PowerPointO14Patcher, the Presentations and
 * ProtectedViewWindows collections, with Name as the default member at DispId 0.
 */
namespace Microsoft.Office.Interop.PowerPoint {
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// TypeIdentifier plus ComImport and the Guid make this interface type-equivalent to any other
    /// declaration carrying the same GUID.
    /// </summary>
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("Name")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("91493442-5A91-11CF-8700-00AA0060263B")]
    public interface _Application {
        
        /// <summary>
        /// GetPresentationCount reads Count straight from this property without keeping the wrapper
        /// in a local.
        /// </summary>
        [DispIdAttribute(2001)]
        Presentations Presentations {
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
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
        ///   Gets the ProtectedViewWindows value.
        /// </summary>
        [DispIdAttribute(2063)]
        ProtectedViewWindows ProtectedViewWindows {
            // Used both for counting and for the foreach loops that look for the active window.
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
