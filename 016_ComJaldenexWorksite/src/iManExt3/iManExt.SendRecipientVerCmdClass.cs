/*
 * Wraps a COM command object so managed code can create and call it. Constructing
 * SendRecipientVerCmdClass creates the coclass whose GUID is given above, and the runtime forwards
 * each extern method to that object. Initialize, Update and Execute are reached by dispatch id.
 * OnOK, OnCancel and OnInitDialog each receive one IDispatch-marshaled object. The object raises
 * its events through _ICommandEvents.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [GuidAttribute("B3E193CC-4F2C-4F50-8FF9-078D025B1B84")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0")]
    public partial class SendRecipientVerCmdClass : ICommand, SendRecipientVerCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// Dispatch ids 15, 16 and 17 must keep matching the COM type library, because late-bound
        /// callers invoke by id. A changed number would reach a different method or none. The
        /// context collection is passed in only, as a COM interface pointer.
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
        /// Declares no dispatch id of its own. The argument crosses as a raw IDispatch pointer, the
        /// same marshaling used by OnCancel and OnInitDialog below.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
