/*
 * Wraps a creatable COM command object for managed callers. Calling new makes the runtime create
 * the COM object registered under the class GUID, and each extern method forwards to it, since C#
 * allows only extern members in a ComImport class. Initialize, Update and Execute are the command
 * members at DispIds 15 to 17, and OnOK, OnCancel and OnInitDialog are dialog callbacks. Events
 * come through _ICommandEvents, and the trailing null ends that source-interface list.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.Worksite.iManExt;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7CC5D64D-0CA8-48A0-8A1C-92989ECF47D7")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    public partial class IManMoveFolderCmdClass : ICommand, IManMoveFolderCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// Context crosses as a COM interface pointer and is marshaled into the call only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Initialize([In] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void Update();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void Execute();

        /// <summary>
        /// pMyInterface is marshaled as IDispatch, and these three callbacks carry no DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
