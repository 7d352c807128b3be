/*
 * Declares the events that ServerConnectionDlgClass names as its COM source, with a delegate for
 * each event. The dialog fires OK, cancel and init through IDispatch by dispatch id. Each event
 * carries one IDispatch-marshaled object.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// These delegates are ComVisible(false) and serve managed subscribers only.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _IServerConnectionDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _IServerConnectionDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _IServerConnectionDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    /// <summary>
    /// The ids are 1 for OK, 2 for cancel and 3 for init, which matches the first three ids of
    /// _IDialogEvents. This interface declares no OnChange.
    /// </summary>
    [ComImport()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("8F8943B3-F7B3-46EA-B717-B523FE54000A")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    public interface _IServerConnectionDlgEvents {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
}
