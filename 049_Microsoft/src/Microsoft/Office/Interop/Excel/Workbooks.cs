/*
 * Declares the Excel Workbooks collection, read by GetWorkbookCount for the number of open
 * workbooks.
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
    /// No InterfaceType attribute is given, so the COM interop default of a dual interface applies.
    /// </summary>
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("_Default")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("000208DB-0000-0000-C000-000000000046")]
    public interface Workbooks : IEnumerable {
        
        /// <summary>
        /// Count shares DispId 118 with ProtectedViewWindows.Count.
        /// </summary>
        [DispIdAttribute(118)]
        int Count {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
