/*
 * Declares the Word Documents collection, read by GetDocumentCount for the number of open
 * documents.
 */
namespace Microsoft.Office.Interop.Word {
    using System.Diagnostics.CodeAnalysis;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("Item")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("0002096C-0000-0000-C000-000000000046")]
    public interface Documents : IEnumerable {
        
        /// <summary>
        /// Count is DispId 2 here, unlike DispId 1 on Word's ProtectedViewWindows, so each member
        /// is looked up by its own id.
        /// </summary>
        [DispIdAttribute(2)]
        int Count {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
