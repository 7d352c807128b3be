/*
 * Declares the Word collection of protected view windows, enumerated by WordO14Patcher and counted
 * by GetDocumentCount.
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
    [GuidAttribute("FD0A74E8-C719-49F6-BA1B-F6D9839D1AB9")]
    public interface ProtectedViewWindows : IEnumerable {
        
        /// <summary>
        /// DispId -4 is the standard new-enumerator id; EnumeratorToEnumVariantMarshaler turns the
        /// IEnumVARIANT that COM returns into the IEnumerator that foreach consumes.
        /// </summary>
        [DispIdAttribute(-4)]
        [return: MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Count is DispId 1 on this collection and is added to Documents.Count.
        /// </summary>
        [DispIdAttribute(1)]
        int Count {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
