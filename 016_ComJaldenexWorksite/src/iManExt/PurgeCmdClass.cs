/*
 * Stands for the COM coclass whose CLSID is in the Guid attribute: creating an instance creates
 * that COM object. Its extern methods have no managed body, so the runtime hands each call to the
 * object. Code reaches it through the listed interfaces, since ClassInterfaceType.None suppresses
 * a class interface, and _ICommandEvents is named as its outgoing event interface.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    [Guid("5C65DA6E-9154-11D2-A6E6-0060083A942D")]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public partial class PurgeCmdClass : ICommand, PurgeCmd, _ICommandEvents_Event, ICommand2, ICommand3, ICommandCPSink
    {

        /// <summary>
        /// Context crosses the boundary as a COM interface pointer. Late-bound calls reach this
        /// method with dispatch ID 15.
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
        /// The object argument of this handler and the next two is marshaled as IDispatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
    }
}
