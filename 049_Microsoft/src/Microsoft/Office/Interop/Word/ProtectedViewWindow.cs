/*
 * Declares the Word protected view window that WordO14Patcher reads to find the active window and
 * turn it into an editable document. Edit takes its three optional password arguments by reference
 * as VARIANTs, and Active is a plain bool, unlike PowerPoint's tri-state value.
 */
namespace Microsoft.Office.Interop.Word {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.CustomMarshalers;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// ComImport, Guid and TypeIdentifier let the runtime treat this as equivalent to any other
    /// interface with the same GUID; Caption is the default member.
    /// </summary>
    [CompilerGeneratedAttribute()]
    [DefaultMemberAttribute("Caption")]
    [TypeIdentifierAttribute()]
    [ComImport()]
    [GuidAttribute("F743EDD0-9B97-4B09-89CC-77BE19B51481")]
    public interface ProtectedViewWindow {
        
        /// <param name="PasswordTemplate">
        /// [MarshalAsAttribute(UnmanagedType.Struct), Input, Optional]
        ///  System.Object
        /// </param>
        /// <param name="WritePasswordDocument">
        /// [MarshalAsAttribute(UnmanagedType.Struct), Input, Optional]
        ///  System.Object
        /// </param>
        /// <param name="WritePasswordTemplate">
        /// [MarshalAsAttribute(UnmanagedType.Struct), Input, Optional]
        ///  System.Object
        /// </param>
        /// <returns>
        /// [MarshalAsAttribute(UnmanagedType.Interface)]
        ///  Document
        /// </returns>
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [DispIdAttribute(101)]
        [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        Document Edit([InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] [OptionalAttribute()] ref object PasswordTemplate, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] [OptionalAttribute()] ref object WritePasswordDocument, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] [OptionalAttribute()] ref object WritePasswordTemplate);
        
        /// <summary>
        ///   Gets the Caption value.
        /// </summary>
        [DispIdAttribute(0)]
        string Caption {
            // Caption has DispId 0, the default value, and is read as a BSTR.
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            // The setter takes the new caption in as a BSTR; the patcher never sets it.
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }
        
        /// <summary>
        /// DispId 7; EnableSaving and IsProtectedViewActivated test this directly and stop at the
        /// first window where it is true.
        /// </summary>
        [DispIdAttribute(7)]
        bool Active {
            [MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
