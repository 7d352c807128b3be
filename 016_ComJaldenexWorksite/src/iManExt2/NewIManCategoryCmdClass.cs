/*
 * Exposes a COM command object that managed code can create with new; the runtime instantiates it
 * from the class GUID, and every extern member forwards to the COM implementation without managed
 * logic. Initialize, Update and Execute answer to DispIds 15, 16 and 17, and OnOK, OnCancel and
 * OnInitDialog are dialog callbacks. Events are sourced from _ICommandEvents.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.Worksite.iManExt;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [Guid("1777E218-DB6B-46FE-B5F4-A2E0ED9FB1ED")]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Generated Code")]
    public partial class NewIManCategoryCmdClass : ICommand, NewIManCategoryCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink
    {
        /// <summary>
        /// Context is marshaled in as a COM interface pointer and is not returned to the caller.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        /// <summary>
        /// Renumbering this DispId would break callers that bind by dispatch ID.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        /// <summary>
        /// The argument must be reachable through IDispatch, and no DispId is declared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
