/*
 * Gives managed code a creatable COM dialog object. The runtime creates it from the class GUID,
 * each extern member forwards to it, and events come through _IDialogEvents. Show opens it, and
 * attributes are read or written by AttributeID as boxed VARIANT values or as text.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.Worksite.iManExt;
    using global::Com.Jaldenex.WorkSite.weldaVo;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [Guid("01C1292B-9C7C-40DA-B53A-77387CF6FACE")]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IDialogEvents\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Generated Code")]
    public partial class IManNewWorkspaceDlgClass : IIManNewWorkspaceDlg, IManNewWorkspaceDlg, _IDialogEvents_Event, ICommandDialogExtra, INRTHelp
    {
        /// <summary>
        /// ParentWindow is passed by value as a 32-bit int.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] int ParentWindow);

        /// <summary>
        /// Struct marshaling turns the returned VARIANT into a boxed object, so callers cast it to
        /// the expected type.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([In] AttributeID field);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAttributeValueByID([In] AttributeID field, [MarshalAs(UnmanagedType.Struct)] [In] object newVal, [In] bool flag);

        /// <summary>
        /// The attribute comes back as a BSTR, which is converted to a managed string.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAttributeTextByID([In] AttributeID field);
    }
}
