/*
 * Declares a dual COM interface with one dialog method, bound by its GUID and callable by vtable
 * or through IDispatch.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("C2DAA974-83CD-4734-B8AF-117CFAA25836")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    public interface IServerSelectionDlg
    {
        /// <summary>
        /// ParentWindow is an [In] 32-bit int, and dispatch callers reach Show as DispId 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Show([In] int ParentWindow);
    }
}
