/*
 * Declares a dual COM interface whose single Show method is reachable by vtable or IDispatch once
 * a COM object is cast to the interface GUID.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [Guid("589AA0F2-F4E7-4C48-8066-725F444A0A13")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    public interface IShortcutPropertiesDlg
    {
        /// <summary>
        /// Unlike the other Show methods in this document, the parameter has no [In] attribute, but
        /// it is still a by-value int, so nothing is copied back.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show(int hwndParent);
    }
}
