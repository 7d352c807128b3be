/*
 * Declares the PowerPoint protected view window that PowerPointO14Patcher uses to find the active
 * window and open it for editing.
 */
namespace Microsoft.Office.Interop.PowerPoint {
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("Caption")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("BA72E55A-4FF5-48F4-8215-5505F990966F")]
    public interface ProtectedViewWindow {
        
        /// <summary>
        /// Active is an MsoTriState rather than a bool, so callers compare it against msoTrue.
        /// </summary>
        [DispIdAttribute(2004)]
        Microsoft.Office.Core.MsoTriState Active {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// ModifyPassword is marshaled as a BSTR and defaults to an empty string, the same value
        /// EnableSaving passes explicitly.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [DispIdAttribute(2014)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        Presentation Edit([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string ModifyPassword=@"");
        
        /// <summary>
        ///   Gets the Caption value.
        /// </summary>
        [DispIdAttribute(0)]
        string Caption {
            // Caption carries DispId 0, the default value member named by DefaultMemberAttribute.
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
