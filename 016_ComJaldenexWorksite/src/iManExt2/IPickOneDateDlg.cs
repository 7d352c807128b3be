/*
 * Declares a dual COM interface that can be called through its vtable or through IDispatch; the
 * runtime binds it by the interface GUID when a COM object is cast to it.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [ComImport]
    [Guid("62DD7A92-C1C7-425D-B3F8-3E1822F7075F")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    public interface IPickOneDateDlg
    {
        /// <summary>
        /// ParentWindow is passed by value as a 32-bit int.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show([In] int ParentWindow);
    }
}
