/*
 * Declares a dual COM interface with two queries that take a database object and extension input
 * and return either a VARIANT or a string.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("6C2B6B31-3243-41E0-895A-A02AC1AAFCE3")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    public interface ITypeExtMapMan
    {
        /// <summary>
        /// Database goes as IDispatch and extensionList as a VARIANT, and the VARIANT result comes
        /// back boxed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(1)]
        object GetTypeList([MarshalAs(UnmanagedType.IDispatch)] [In] object Database, [In] [MarshalAs(UnmanagedType.Struct)] object extensionList);

        /// <summary>
        /// Overloads rather than hides object.GetType, since the parameter lists differ, so a
        /// two-argument call reaches the COM method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(2)]
        string GetType([MarshalAs(UnmanagedType.IDispatch)] [In] object Database, [MarshalAs(UnmanagedType.BStr)] [In] string extension);
    }
}
