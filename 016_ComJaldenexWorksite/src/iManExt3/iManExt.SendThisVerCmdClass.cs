/*
 * Wraps a COM command object; creating SendThisVerCmdClass instantiates the coclass with the GUID
 * above, and each extern member forwards to it. The source-interface string is a null-separated
 * list of type names, so its trailing \0 ends a list with a single entry, _ICommandEvents.
 * Initialize, Update and Execute carry the same dispatch ids as in the other command classes.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [GuidAttribute("E38E757F-4C22-445B-B965-EDF76A212DAF")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0")]
    public partial class SendThisVerCmdClass : ICommand, SendThisVerCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// The dispatch ids 15 to 17 are fixed by the type library. Renumbering them breaks
        /// late-bound calls while early-bound calls still work, so the failure shows up only in
        /// scripting callers.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        
        /// <summary>
        /// The object argument is marshaled as IDispatch, so whatever is passed must be reachable
        /// through that interface.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
