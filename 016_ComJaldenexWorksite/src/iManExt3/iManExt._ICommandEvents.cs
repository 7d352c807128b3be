/*
 * Declares the event contract that the command classes name as their COM source interface, with
 * one managed delegate per event. _ICommandEvents is a pure dispinterface, so the COM object fires
 * each event through IDispatch::Invoke using the ids declared here. Every event carries a single
 * IDispatch-marshaled object.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComVisible(false) keeps these handler delegates out of what is exported to COM. Each one
    /// mirrors the signature of one event method, so managed code can subscribe with a matching
    /// method.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _ICommandEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _ICommandEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _ICommandEvents_PostOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _ICommandEvents_PreOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    /// <summary>
    /// Calls go only through IDispatch by dispatch id, so the order of these methods does not
    /// matter. Changing an id stops that event from arriving.
    /// </summary>
    [ComImport()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("31679F04-3EBD-11D2-A6DD-0060083A942D")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    public interface _ICommandEvents {
        
        /// <summary>
        /// Id 1 is PreOnOK and id 2 is PostOnOK. Handlers are matched by these numbers, not by
        /// name.
        /// </summary>
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void PreOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void PostOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
