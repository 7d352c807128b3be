/*
 * Declares the dispatch-only event interface raised by dialog coclasses such as
 * WorkspaceSearchDlgClass, with one managed delegate per event. OnOK, OnCancel and OnInitDialog
 * pass only the dialog. OnChange also passes the changed field as an AttributeID, the same type
 * WorkspaceSearchDlgClass uses to read and write values.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComVisible(false)]
    public delegate void _IDialogEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IDialogEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _IDialogEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// The delegate keeps the same two parameters, in the same order, as the OnChange event.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDialogEvents_OnChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, Com.Jaldenex.WorkSite.weldaVo.AttributeID field);

    [Guid("FAB05274-EC51-11D2-AD20-00C04F6803D0"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IDialogEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        /// <summary>
        /// This is the only event here with a second parameter, and DispId 4 follows the three
        /// DispIds shared with the other dialog event interfaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
    }
	
}
