/*
 * Declares an event dispinterface for a protected-open command, with one delegate for each event.
 * Its methods and ids are the same as in _INewOpenCommandEvents, but it has its own GUID. A
 * connection point is chosen by interface id, so a sink registered for one of the two interfaces
 * does not receive the other's events.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComVisible(false) hides these delegates from COM. They only type managed handlers for the
    /// four events.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _IProtectedOpenCommandEvents_DocumentBeforeOpenEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _IProtectedOpenCommandEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _IProtectedOpenCommandEvents_PostOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _IProtectedOpenCommandEvents_PreOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    /// <summary>
    /// The events are dispatched through IDispatch by id, so ids 1 to 4 must match what the source
    /// fires.
    /// </summary>
    [ComImport()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("161DB88F-4AA0-487B-B6C5-0A6CA1DE85C4")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    public interface _IProtectedOpenCommandEvents {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void PreOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void PostOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// DocumentBeforeOpen occupies id 4 here, as it does in the new/open event interface.
        /// </summary>
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeOpen([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
