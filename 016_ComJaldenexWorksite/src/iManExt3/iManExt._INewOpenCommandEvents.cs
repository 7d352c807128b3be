/*
 * Declares an event dispinterface for a new/open command, along with one managed delegate per
 * event. It has the same four-event shape as _ICommandEvents, except that id 4 is
 * DocumentBeforeOpen rather than OnInitDialog. Each event passes an IDispatch-marshaled object.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The delegates are ComVisible(false), so they exist only for managed subscribers. Each
    /// matches one event signature.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _INewOpenCommandEvents_DocumentBeforeOpenEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _INewOpenCommandEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _INewOpenCommandEvents_PostOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _INewOpenCommandEvents_PreOnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    /// <summary>
    /// Because this is a pure dispinterface, the event source invokes members by id. Method order
    /// is irrelevant, but the ids are binding.
    /// </summary>
    [ComImport()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("889BC754-7EB0-46D0-B220-ADF932E2F746")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    public interface _INewOpenCommandEvents {
        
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
        /// Takes dispatch id 4, the id that _ICommandEvents assigns to OnInitDialog.
        /// </summary>
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeOpen([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
