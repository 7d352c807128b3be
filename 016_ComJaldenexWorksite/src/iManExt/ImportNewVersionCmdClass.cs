/*
 * Wraps a creatable COM command coclass whose members all run in native code. Constructing the
 * class creates the COM object registered under its GUID. The runtime then forwards every extern
 * member shown here to that object. Events come from the `_ICommandEvents` source interface named
 * in ComSourceInterfaces.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    

	[
		ComImport,
		Guid("F3400760-35DA-11D5-9EF4-00C04F093CD7"), 
		ClassInterface(ClassInterfaceType.None), 
		ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents"), 
		TypeLibType(TypeLibTypeFlags.FCanCreate)
	]
	public partial class ImportNewVersionCmdClass : ICommand, ImportNewVersionCmd, _ICommandEvents_Event, 
							                ICommand2, ICommand3, ICommandCPSink  {
    
        
        /// <summary>
        /// Context crosses as a COM interface pointer, and only into the call. Keep DispId 15, like
        /// 16 and 17 below, equal to the server's ids, because IDispatch callers bind by number.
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

        [DispId(17), MethodImpl(MethodImplOptions.InternalCall, 
             MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Execute();
     
        /// <summary>
        /// `pMyInterface` is marshaled as IDispatch, so the native side sees it only through late
        /// binding.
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
