/*
 * Lets managed code create and drive a COM command object, which the runtime instantiates from the
 * class GUID on new. Every member is extern, so calls go straight to the COM implementation. The
 * command members Initialize, Update and Execute sit at DispIds 15, 16 and 17, and OnOK, OnCancel
 * and OnInitDialog form the dialog sink. Events are raised through _ICommandEvents, which is named
 * in a null-terminated list.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.Worksite.iManExt;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("1075B360-FE3F-4326-B8FC-290E03F170ED")]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Generated Code")]
    public partial class IManNewWorkspaceCmdClass : ICommand, IManNewWorkspaceCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// Late-bound callers find this member by DispId 15, so that number must match the COM
        /// type's.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([MarshalAs(UnmanagedType.Interface)] [In] ContextItems Context);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        /// <summary>
        /// This member has no DispId, and its argument is handed over as an IDispatch pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
