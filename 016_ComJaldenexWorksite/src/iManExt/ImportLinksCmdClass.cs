/*
 * Lets .NET create and drive a COM command object. `new ImportLinksCmdClass()` creates the COM
 * object registered under the class GUID. Every method shown is extern with a body supplied by the
 * runtime, so each call is forwarded to that COM object instead of running in .NET.
 * `_ICommandEvents` is named as the COM event source behind the `_ICommandEvents_Event` interface.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [
	    ComImport,
	    Guid("8348B4F1-0485-11d6-BB9D-00C04F610D7A"), 
	    ClassInterface(ClassInterfaceType.None), 
	    ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ICommandEvents"), 
	    TypeLibType(TypeLibTypeFlags.FCanCreate)
    ]
    public partial class ImportLinksCmdClass : ICommand, ImportLinksCmd, _ICommandEvents_Event, 
                                     ICommand2, ICommand3, ICommandCPSink  {
    
        
        /// <summary>
        /// DispIds 15, 16 and 17 are the ids that late-bound callers dispatch by, so they must
        /// match the server's type library. The In attribute marshals Context into the call only.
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
        /// This and the next two handlers have no DispId. Each hands the caller's object across as
        /// a raw IDispatch pointer.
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
