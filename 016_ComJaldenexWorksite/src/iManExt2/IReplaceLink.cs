/*
 * Declares a dual COM interface, reachable by vtable or IDispatch, whose single method passes two
 * paths and an object to the COM implementation.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("B288E462-1501-42F2-81AB-572F0214E85C")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    public interface IReplaceLink
    {
        /// <summary>
        /// Both paths are marshaled as BSTRs and newVal as an IDispatch pointer; all three go in
        /// only, and nothing is returned.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReplaceLinks([MarshalAs(UnmanagedType.BStr)] [In] string CompoundFilePath, [In] [MarshalAs(UnmanagedType.BStr)] string IniFilePath, [MarshalAs(UnmanagedType.IDispatch)] [In] object newVal);
    }
}
