/*
 * Wraps a COM command object: constructing ServerConnectionCmdClass creates the coclass with this
 * GUID, and its extern methods are forwarded by the runtime. It follows the same command shape as
 * the other command classes here, Initialize then Update and Execute by dispatch id. It raises
 * _ICommandEvents events.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [GuidAttribute("F0928A6A-5E4F-491F-A472-DBA89B91F96C")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt3._ICommandEvents\0")]
    public partial class ServerConnectionCmdClass : ICommand, ServerConnectionCmd, _ICommandEvents_Event, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// Ids 15 to 17 must match the type library's numbering. The context is marshaled in only,
        /// as an interface pointer.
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
        /// OnOK, OnCancel and OnInitDialog set no dispatch id here. Each passes its argument as an
        /// IDispatch pointer.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
