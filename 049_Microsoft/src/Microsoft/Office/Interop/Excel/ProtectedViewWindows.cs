/*
 * Declares the Excel collection of protected view windows; ExcelO14Patcher reads only its Count.
 */
namespace Microsoft.Office.Interop.Excel {
    using System.Diagnostics.CodeAnalysis;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Marked dual, so calls can go through either the vtable or IDispatch.
    /// </summary>
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("_Default")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("000244CC-0000-0000-C000-000000000046")]
    public interface ProtectedViewWindows : System.Collections.IEnumerable {
        
        /// <summary>
        /// DispId 118 names Count for late-bound calls; GetWorkbookCount adds the result to the
        /// workbook count.
        /// </summary>
        [DispIdAttribute(118)]
        int Count {
            [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
