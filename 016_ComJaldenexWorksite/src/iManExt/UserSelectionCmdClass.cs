/*
 * Lets managed code instantiate a COM command with new, which creates the class registered under
 * the GUID, and drive it through the command interfaces it implements. Its events reach managed
 * subscribers through _ICommandEvents_Event, which the runtime binds to the _ICommandEvents source
 * named in the attribute. Because ClassInterfaceType.None is set, calls go through the listed
 * interfaces and the class exposes no class interface.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    
    
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iManExt._ICommandEvents\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("1CB4BA40-53EE-11D2-A6E2-0060083A942D")]
    public partial class UserSelectionCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, Com.Jaldenex.Worksite.iManExt.UserSelectionCmd, Com.Jaldenex.Worksite.iManExt._ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommand3, Com.Jaldenex.Worksite.iManExt.ICommandCPSink {
        
        /// <summary>
        /// The ContextItems argument is marshalled as an interface pointer; DispId 15 is its
        /// late-bound identifier.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        /// <summary>
        /// DispId 16; the runtime provides the body and forwards the call to COM.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        /// <summary>
        /// DispId 17, the last of the three numbered command methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// pMyInterface is marshalled as IDispatch, so the object must be one that COM can reach
        /// through that interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Declared with no DispId, like the other pMyInterface callbacks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Its argument is marshalled as an IDispatch pointer, the same as in OnOK and OnCancel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface);
    }
}
