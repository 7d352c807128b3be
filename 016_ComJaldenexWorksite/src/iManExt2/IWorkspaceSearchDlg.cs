/*
 * Declares a dual COM interface for a dialog: Show takes a parent window value, attributes are
 * read and written by AttributeID as VARIANTs, and ClearAll takes no input.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::Com.Jaldenex.WorkSite.weldaVo;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [Guid("F5D33B90-11A2-4305-8B61-A2884D386F5B")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    public interface IWorkspaceSearchDlg
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Show([In] int ParentWindow);

        /// <summary>
        /// The DispIds here are 1, 6, 7 and 12, not consecutive, and late-bound callers depend on
        /// these exact numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributeByID([In] AttributeID field);

        /// <summary>
        /// newVal is marshaled in as a VARIANT alongside a bool flag, and nothing is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void SetAttributeValueByID([In] AttributeID field, [MarshalAs(UnmanagedType.Struct)] [In] object newVal, [In] bool flag);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearAll();
    }
}
