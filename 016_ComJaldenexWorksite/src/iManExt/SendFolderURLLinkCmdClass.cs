/*
 * Wraps a COM command object that managed code constructs with new; the runtime instantiates the
 * class registered under the GUID and routes calls through the command interfaces named on the
 * declaration. Events from the command reach managed handlers through _ICommandEvents_Event, which
 * the runtime links to the _ICommandEvents source interface. With ClassInterfaceType.None there is
 * no class interface, so members are used through those interfaces.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("978EAAE4-92E2-11D3-80D7-00C04F610E2C")]
    public partial class SendFolderURLLinkCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, Com.Jaldenex.Worksite.iManExt.SendFolderURLLinkCmd, Com.Jaldenex.Worksite.iManExt._ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommand3, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// ContextItems goes to COM as an interface pointer; DispId 15 lets IDispatch callers
        /// invoke the method by number.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        /// <summary>
        /// DispId 16; the body is runtime-supplied, so no managed code runs before the COM call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        /// <summary>
        /// DispId 17, the last of the numbered command methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// The argument becomes an IDispatch pointer on the COM side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Like OnOK, this callback carries no DispId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// The IDispatch marshalling of the argument matches the other two callbacks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
    }
}
