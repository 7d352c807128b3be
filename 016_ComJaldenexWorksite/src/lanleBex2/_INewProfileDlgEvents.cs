/*
 * Declares the dispatch-only event interface for a profile dialog, with one managed delegate per
 * event. It carries the same OnOK, OnCancel, OnInitDialog and OnChange events as _IDialogEvents
 * under the same DispIds 1 to 4, and adds PostOnInitDialog as DispId 5. Events arrive through
 * IDispatch::Invoke, so the DispIds, not member order, select the handler.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnOKEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnCancelEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    /// <summary>
    /// Also passes the AttributeID of the changed field after the dialog pointer.
    /// </summary>
    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_OnChangeEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, Com.Jaldenex.WorkSite.weldaVo.AttributeID field);

    [ComVisible(false)]
    public delegate void _INewProfileDlgEvents_PostOnInitDialogEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [Guid("1E6A8843-54C8-11D2-A6E2-0060083A942D"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _INewProfileDlgEvents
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

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnChange([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface, Com.Jaldenex.WorkSite.weldaVo.AttributeID field);

        /// <summary>
        /// Has the same name and signature as the single event of _IImportCmdExtraEvents, but there
        /// it has DispId 1, so the two interfaces are not interchangeable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void PostOnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }
	
}
