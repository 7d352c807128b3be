/*
 * Imports a COM command class so that .NET can create it with `new`, which activates the coclass
 * registered under the GUID. The class declares no .NET logic. Each extern member has a runtime
 * body that forwards the call to the COM object. Handlers for the `_ICommandEvents` source are
 * wired through `_ICommandEvents_Event`.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [
	    ComImport,
	    TypeLibType(TypeLibTypeFlags.FCanCreate), 
	    Guid("C985EC2E-7A82-11d2-A6E4-0060083A942D"), 
	    ClassInterface(ClassInterfaceType.None), 
	    ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents")
    ]
    public partial class LastUserLookupCmdClass : ICommand, LastUserLookupCmd, _ICommandEvents_Event, 
    			                          ICommand2, ICommand3, ICommandCPSink  {
    
        
        /// <summary>
        /// The command context is passed as an interface pointer, inbound only. DispId 15 must not
        /// be renumbered, because late-bound clients invoke by that id.
        /// </summary>
        [
		    DispId(15), 
		    MethodImpl(MethodImplOptions.InternalCall, 
		    MethodCodeType=MethodCodeType.Runtime)
        ]
        public virtual extern void Initialize([MarshalAs(UnmanagedType.Interface), In] ContextItems Context);

        [DispId(16), 
        MethodImpl(MethodImplOptions.InternalCall, 
        MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Update();

        /// <summary>
        /// DispId 17 pairs with 15 and 16 above as the fixed ids for dispatch calls.
        /// </summary>
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall, 
             MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Execute();
     
        /// <summary>
        /// Unlike the three members above, this has no DispId. The argument is passed as an
        /// IDispatch pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, 
        MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall, 
        MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall,
        MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    }

}
