/*
 * Represents a creatable COM coclass, identified by the Guid attribute's CLSID, so new creates the
 * COM object. All its methods are extern InternalCall members that the runtime forwards to that
 * object. ClassInterfaceType.None leaves callers with the listed interfaces only. _ICommandEvents
 * is declared as the outgoing event interface.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    [Guid("25788508-989C-11D4-8106-00C04F610E2C")]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public partial class SaveAsOptionCmdClass : ICommand, SaveAsOptionCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {

        /// <summary>
        /// Context is marshaled as an interface pointer; 15 is the dispatch ID late-bound callers
        /// use.
        /// </summary>
        [DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ContextItems Context);
        [DispId(16)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [DispId(17)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        /// <summary>
        /// Like the next two, this takes its argument as an IDispatch pointer and has no DispId of
        /// its own here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
    }
}
