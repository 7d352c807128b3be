/*
 * Binds managed callers to a dual COM interface identified by its GUID, so its single method works
 * alike by vtable call or by late-bound IDispatch call.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [Guid("8A4C863C-BB2B-4FBA-86F3-16C10D27F989")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    public interface IPortableDbSelDlg
    {
        /// <summary>
        /// Show passes ParentWindow by value as an int.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show([In] int ParentWindow);
    }
}
