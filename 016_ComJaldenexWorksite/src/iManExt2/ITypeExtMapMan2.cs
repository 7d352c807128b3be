/*
 * Declares a second dual COM interface with two more queries keyed on a database object passed as
 * IDispatch, each returning a VARIANT boxed as object.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    [Guid("D1CCC377-C6E1-4310-8F4C-8364819B61B9")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    public interface ITypeExtMapMan2
    {
        /// <summary>
        /// Takes the same argument shapes as GetTypeList: an IDispatch database and a VARIANT
        /// extension list.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object ReBuildAndGetTypeList([MarshalAs(UnmanagedType.IDispatch)] [In] object Database, [In] [MarshalAs(UnmanagedType.Struct)] object extensionList);

        /// <summary>
        /// Takes only the database and returns a VARIANT, which the caller unboxes.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object GetExtWithMultipleTypes([MarshalAs(UnmanagedType.IDispatch)] [In] object Database);
    }
}
