/*
 * Declares a dual COM interface that takes a font and receives dialog callbacks, with each member
 * forwarded to the COM object behind it.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::Com.Jaldenex.WorkSite.weldaVo;
    using global::stdole;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("7FE807AE-17FA-4124-8ECE-078688C250EB")]
    [ComImport]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    public interface ISearchDescriptor
    {
        /// <summary>
        /// SpecialName and the let_ prefix mark a property put. DispId -512 is the standard
        /// dispatch ID for the Font property, and the font arrives as an stdole IFontDisp.
        /// </summary>
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-512)]
        void let_Font([MarshalAs(UnmanagedType.Interface)] [In] [ComAliasName("stdole.IFontDisp")] IFontDisp ppFont);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        /// <summary>
        /// The AttributeID enum value is passed by value alongside the IDispatch argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, AttributeID attrID);
    }
}
