/*
 * Lets managed code instantiate a COM command through new, which looks up the class under the
 * GUID, and drive it through ICommand, ICommand2, ICommand3 and ICommandCPSink. Command events are
 * exposed to managed subscribers through _ICommandEvents_Event, bound by the runtime to the
 * _ICommandEvents source interface. Setting ClassInterfaceType.None means callers use these
 * interfaces and get no class interface.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("9C8B85CC-E85E-11D2-A6F0-0060083A942D")]
    public partial class SendDocLinkCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, Com.Jaldenex.Worksite.iManExt.SendDocLinkCmd, Com.Jaldenex.Worksite.iManExt._ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommand3, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// The ContextItems argument crosses into COM as an interface pointer; DispId 15 identifies
        /// the method for calls made through IDispatch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        /// <summary>
        /// DispId 16; the extern InternalCall body is provided by the runtime, not by managed code.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        /// <summary>
        /// Late-bound callers invoke Execute by the number 17.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// pMyInterface is handed to COM as an IDispatch pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Declared without a DispId, like the other two pMyInterface callbacks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// The three pMyInterface callbacks appear in each command class here that lists
        /// ICommandCPSink, and in none that lacks it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
    }
}
