/*
 * Declares the PowerPoint Presentations collection, read by GetPresentationCount for the number of
 * open presentations.
 */
namespace Microsoft.Office.Interop.PowerPoint {
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("Item")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("91493462-5A91-11CF-8700-00AA0060263B")]
    public interface Presentations : Collection {
        
        /// <summary>
        /// Count is DispId 11 here, the same id that PowerPoint's ProtectedViewWindows uses for its
        /// count.
        /// </summary>
        [DispIdAttribute(11)]
        int Count {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
