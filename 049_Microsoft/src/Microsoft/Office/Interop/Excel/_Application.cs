/*
 * Declares the Excel application members that ExcelO14Patcher reads: the Workbooks and
 * ProtectedViewWindows collections and the active protected window. Each getter returns a COM
 * interface that the patcher releases after use.
 */
namespace Microsoft.Office.Interop.Excel {
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// No InterfaceType attribute is given, so it is treated as dual.
    /// </summary>
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("_Default")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("000208D5-0000-0000-C000-000000000046")]
    public interface _Application {
        
        /// <summary>
        /// GetWorkbookCount stores the returned wrapper in a local so it can be released after
        /// Count is read.
        /// </summary>
        [DispIdAttribute(572)]
        Workbooks Workbooks {
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        ///   Gets the _Default value.
        /// </summary>
        [DispIdAttribute(0)]
        string _Default {
            // DispId 0 is the default value member, matching DefaultMemberAttribute on the
            // interface.
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        ///   Gets the ProtectedViewWindows value.
        /// </summary>
        [DispIdAttribute(2783)]
        ProtectedViewWindows ProtectedViewWindows {
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        ///   Gets the ActiveProtectedViewWindow value.
        /// </summary>
        [DispIdAttribute(2784)]
        ProtectedViewWindow ActiveProtectedViewWindow {
            // Null when no protected view window is active; both IsProtectedViewActivated and
            // EnableSaving rely on that.
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
