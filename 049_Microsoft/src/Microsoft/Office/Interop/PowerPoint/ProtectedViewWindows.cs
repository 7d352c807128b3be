/*
 * Declares the PowerPoint collection of protected view windows, which PowerPointO14Patcher
 * enumerates with foreach.
 */
namespace Microsoft.Office.Interop.PowerPoint {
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
    [GuidAttribute("BA72E559-4FF5-48F4-8215-5505F990966F")]
    public interface ProtectedViewWindows : Collection {
        
        /// <summary>
        /// DispId -4 is the standard new-enumerator id; EnumeratorToEnumVariantMarshaler wraps the
        /// returned IEnumVARIANT as the IEnumerator that the patcher's foreach loops consume.
        /// </summary>
        [DispIdAttribute(-4)]
        [return: MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// GetPresentationCount adds this Count to the presentation count.
        /// </summary>
        [DispIdAttribute(11)]
        int Count {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
