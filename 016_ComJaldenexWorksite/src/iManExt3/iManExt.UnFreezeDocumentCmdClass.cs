/*
 * Wraps a COM command object; instantiating UnFreezeDocumentCmdClass creates the coclass
 * identified by this GUID. The runtime forwards every extern method to it. Its dispatch ids and
 * IDispatch-argument handlers are the same as in the other command classes, and it raises events
 * through _ICommandEvents.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [GuidAttribute("11C1FAC9-1F40-4BA5-8389-ADE144B0E806")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0")]
    public partial class UnFreezeDocumentCmdClass : ICommand, UnFreezeDocumentCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// Late-bound callers find these three methods only by ids 15, 16 and 17, so the numbers
        /// must stay in step with the type library. The context is an in-only interface pointer.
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
        /// The argument is marshaled as IDispatch; OnCancel and OnInitDialog use the same
        /// convention.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
