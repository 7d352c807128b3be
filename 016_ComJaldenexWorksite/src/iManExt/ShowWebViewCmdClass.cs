/*
 * Makes a COM command object available to managed code: new creates the class registered under the
 * GUID, and calls pass through ICommand, ICommand2, ICommand3 and ICommandCPSink. Handlers
 * attached through _ICommandEvents_Event receive the command's events, which the runtime routes
 * from the _ICommandEvents source interface. Because ClassInterfaceType.None is set, the class
 * exposes no class interface of its own.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("50A7AD70-1C74-41AD-815F-18064773FC56")]
    public partial class ShowWebViewCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, Com.Jaldenex.Worksite.iManExt.ShowWebViewCmd, Com.Jaldenex.Worksite.iManExt._ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommand3, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// Context is handed over as a ContextItems interface pointer; dispatch identifier 15 names
        /// the method for IDispatch calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        /// <summary>
        /// Dispatch identifier 16; the runtime, not managed code, supplies the body.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        /// <summary>
        /// Dispatch identifier 17 places Execute after Initialize and Update.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// The argument crosses as an IDispatch pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Declared without a dispatch identifier.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Uses the same IDispatch marshalling of pMyInterface as OnOK and OnCancel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
    }
}
