/*
 * Declares a COM-creatable command coclass for use from .NET. Instantiating the class activates
 * the COM object with the given GUID. Every member is an extern stub whose call the runtime routes
 * to that object, so the behaviour lives in native code. ComSourceInterfaces makes
 * `_ICommandEvents` the event source that the `_ICommandEvents_Event` members subscribe to.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [
	    ComImport,
	    Guid("BC0F70C8-03E0-11d3-AD29-00C04F6803D0"), 
	    TypeLibType(TypeLibTypeFlags.FCanCreate), 
	    ClassInterface(ClassInterfaceType.None), 
	    ComSourceInterfaces(
        "Com.Jaldenex.Worksite.iManExt._ICommandEvents")
    ]
    public partial class LocalAppCmdClass : ICommand, LocalAppCmd,
							        _ICommandEvents_Event, ICommand2, ICommand3, 
							        ICommandCPSink {

        /// <summary>
        /// The In attribute sends the ContextItems pointer one way, into the call. DispIds 15 to 17
        /// must stay as the server defines them for IDispatch callers.
        /// </summary>
        [
		    DispId(15), 
		    MethodImpl(MethodImplOptions.InternalCall, 
		    MethodCodeType=MethodCodeType.Runtime)
        ]
        public virtual extern void Initialize( 
            [MarshalAs(UnmanagedType.Interface), In] ContextItems Context);

        [DispId(16), 
        MethodImpl(MethodImplOptions.InternalCall, 
        MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Update();

        [DispId(17), MethodImpl(MethodImplOptions.InternalCall, 
             MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Execute();
     
        /// <summary>
        /// The three handlers below carry no DispId. Each receives an object that is handed across
        /// as an IDispatch pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, 
         MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall, 
        MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] 
                                                object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall, 
        MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] 
                                                    object pMyInterface);
    }
}
