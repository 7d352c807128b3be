/*
 * Exposes a creatable COM coclass, looked up by the CLSID in the Guid attribute, as a .NET class
 * whose extern members the runtime forwards to the COM object. Unlike the other command classes
 * here, its event source is _IRegisterServerDlgEvents, reached through
 * _IRegisterServerDlgEvents_Event. Besides the three handlers that take an IDispatch object, it
 * declares six that take a name string.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    [Guid("9CBA2693-C53C-11D3-AA85-00C04F6803D1")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._IRegisterServerDlgEvents\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public partial class RegisterServerCmdClass : ICommand, RegisterServerCmd, _IRegisterServerDlgEvents_Event, ICommand2, ICommand3, IRegisterServerDlgCPSink
    {

        /// <summary>
        /// ContextItems is handed over as a COM interface pointer; late-bound callers reach this
        /// method with dispatch ID 15.
        /// </summary>
        [DispId(15)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ContextItems Context);
        [DispId(16)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        /// <summary>
        /// Execute sends no arguments. Because PreserveSig is not set, a failure HRESULT from the
        /// COM side surfaces as an exception rather than a return value.
        /// </summary>
        [DispId(17)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        /// <summary>
        /// The object argument of this method and the next two is marshaled as an IDispatch
        /// pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] Object pMyInterface);

        /// <summary>
        /// Each of the six name handlers sends its string as a BSTR, a length-prefixed Unicode
        /// string allocated by COM; a null .NET string goes across as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnAdd([MarshalAs(UnmanagedType.BStr)] String bstrName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnDelete([MarshalAs(UnmanagedType.BStr)] String bstrName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnLogon([MarshalAs(UnmanagedType.BStr)] String bstrServerName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnLogoff([MarshalAs(UnmanagedType.BStr)] String bstrName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnProperties([MarshalAs(UnmanagedType.BStr)] String bstrName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnBeforeLogoff([MarshalAs(UnmanagedType.BStr)] String bstrName);
    }
}
