/*
 * Declares the dialog event dispinterface and a matching delegate for each of its four events.
 * Events are delivered through IDispatch by the ids given here. Every event passes an
 * IDispatch-marshaled object, and OnChange adds the attribute that changed.
 */
namespace Com.Jaldenex.Worksite.iManExt3 {
    using Com.Jaldenex.Worksite.iManExt;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComVisibleAttribute(false)]
    public delegate void _IDialogEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    /// <summary>
    /// OnChange alone takes a second argument, an AttributeID from the weldaVo namespace, naming
    /// which field changed.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _IDialogEvents_OnChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    
    [ComVisibleAttribute(false)]
    public delegate void _IDialogEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    [ComVisibleAttribute(false)]
    public delegate void _IDialogEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    
    /// <summary>
    /// The numbering differs from _ICommandEvents: here OnOK and OnCancel are ids 1 and 2, while
    /// there ids 1 and 2 are PreOnOK and PostOnOK and OnCancel is 3. Ids therefore cannot be
    /// carried over between the two interfaces.
    /// </summary>
    [ComImport()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("FAB05274-EC51-11D2-AD20-00C04F6803D0")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    public interface _IDialogEvents {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        
        /// <summary>
        /// Id 4 is OnChange; a handler bound to id 4 of _ICommandEvents would receive OnInitDialog
        /// instead.
        /// </summary>
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }
}
